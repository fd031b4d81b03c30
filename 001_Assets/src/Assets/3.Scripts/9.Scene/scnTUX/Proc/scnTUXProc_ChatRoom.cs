/*
 * Runs the multiplayer waiting-room screen as a frame-driven state machine: it plays an intro
 * animation, enters a live state, and from there branches to chat input, a lock state, popups, or
 * the exit animation. While live, it keeps the player slots, ready marks, selected song and chat
 * bubbles in step with the shared room and user lists. It refreshes when a timed poll detects a
 * change in slot UIDs, song or difficulty, or when a flag is set by chat, ready-sync or
 * state-change callbacks. It sends the local ready flag when pressed and again every few seconds.
 * A result of 1 from the ready sync loads the song data and starts the game. It exits to the room
 * list on disconnect, kick, a missing host or a confirmed quit.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Screen processor for the multiplayer waiting room; the base class drives the STATE functions
/// registered below once per frame.
/// </summary>
public class scnTUXProc_ChatRoom : rsqTUX_ProcBase
{
	/// <summary>
	/// Each member is mapped to a handler in InitializeProcState; ST_READY is the start state and
	/// does nothing until StartLiveInAni or StartDirect moves it on.
	/// </summary>
	private enum STATE
	{
		ST_READY,
		ST_ANI_IN,
		ST_LIVE,
		ST_LIVE_ENTER_THE_GAME,
		ST_INPUT_CHAT,
		ST_LOCK,
		ST_ANI_OUT,
		ST_LIVE_OUT,
		ST_POPUP,
	};

	#region editable fields

	/// <summary>
	/// Also serves as the lock object for ReloadRoomData's refresh block.
	/// </summary>
	[SerializeField] public rsqTUX_GroupBase								readyBtnGroup;
	[SerializeField] public rsqTUX_Graphic									readyBtnBorder_1;
	[SerializeField] public rsqTUX_Graphic									readyBtnBorder_2;
	[SerializeField] public rsqTUX_ButtonGroup								button_Ready;
	/// <summary>
	/// All these graphics get the host or guest ready texture when the intro starts, chosen by
	/// whether the local user sits in slot 0.
	/// </summary>
	[SerializeField] public rsqTUX_Graphic[]								buttonGraphic_Ready;
	[SerializeField] public Texture2D										readyImg__Host;
	[SerializeField] public Texture2D										readyImg__Guest;

	[SerializeField] public rsqTUX_GroupBase								chatGroup;
	[SerializeField] public rsqTUX_ButtonGroup								button_ChatText;
	[SerializeField] public rsqTUX_ButtonGroup								button_ChatSend;
	[SerializeField] public rsqTUX_Text										chatText;

	[SerializeField] public rsqTUX_GroupBase								selectedMusicGroup;
	[SerializeField] public rsqTUX_GroupBase								topBGGroup;
	[SerializeField] public rsqTUX_Graphic									notSelectedMusic_TitleImage;
	[SerializeField] public rsqTUX_Graphic									notSelectedMusic_HandIcon;
	[SerializeField] public rsqTUX_Graphic									musicAlbum_Border;
	[SerializeField] public rsqTUX_ButtonGroup								button_MusicSelect;
	[SerializeField] public rsqTUX_Graphic									musicInfo_Album;
	/// <summary>
	/// One entry per difficulty index; only the entry equal to the room's difficulty index is
	/// shown.
	/// </summary>
	[SerializeField] public rsqTUX_Graphic[]								musicInfo_Difficylty = new rsqTUX_Graphic[3];
	/// <summary>
	/// Ten level icons; the first N are shown, where N is the song's level clamped to 1..10.
	/// </summary>
	[SerializeField] public rsqTUX_Graphic[]								musicInfo_Level = new rsqTUX_Graphic[10];
	[SerializeField] public rsqTUX_Text										musicInfo_Title;
	[SerializeField] public rsqTUX_Text										musicInfo_Singer;
	/// <summary>
	/// Indexed by the clamped level minus one, so level 1 uses index 0 and level 10 uses index 9.
	/// </summary>
	[SerializeField] public Color[]											color_LevelIcon_Base = new Color[10];
	[SerializeField] public Color[]											color_LevelIcon_Hue = new Color[10];

	[SerializeField] public Color											color_Player_Live;
	[SerializeField] public Color											color_Player_Out;

	[SerializeField] public rsqTUX_GroupBase								downloadInfoGroup;
	[SerializeField] public rsqTUX_Graphic									downloadInfoMark;
	[SerializeField] public rsqTUX_Graphic									downloadInfoBG;
	[SerializeField] public rsqTUX_Text										downloadInfoText;

	[SerializeField] public float											timeAni_UserInOut = 0.3f;
	/// <summary>
	/// Per-slot arrays are indexed by room slot 0..3; slot 0 is treated as the host throughout.
	/// </summary>
	[SerializeField] public rsqTUX_GroupBase[]								playerGroup = new rsqTUX_GroupBase[4];
	[SerializeField] public rsqTUX_Graphic[]								player_Profile = new rsqTUX_Graphic[4];
	[SerializeField] public rsqTUX_Text[]									player_NickName = new rsqTUX_Text[4];
	[SerializeField] public rsqTUX_Text[]									player_Level = new rsqTUX_Text[4];
	[SerializeField] public rsqTUX_Text[]									player_Chat = new rsqTUX_Text[4];
	[SerializeField] public rsqTUX_Graphic[]								player_ReadyMark = new rsqTUX_Graphic[4];
	/// <summary>
	/// Three buttons mapped to guest slots 1, 2 and 3 in ButtonEvent_Kick; the host slot has no
	/// kick button.
	/// </summary>
	[SerializeField] public rsqTUX_ButtonGroup[]							play_GuestKick = new rsqTUX_ButtonGroup[3];

	[SerializeField] public rsqTUX_Proc_MainToolBar							mainToolBar;


	#endregion editable fields

	/// <summary>
	/// Local ready flag; it is overwritten from the user list on every ReloadRoomData and sent to
	/// the server on press and periodically.
	/// </summary>
	private bool											m_bReady;
	/// <summary>
	/// Copied from speaker.IsHost in ReloadRoomData and used to pick popup texts, kick permission
	/// and the no-song hints.
	/// </summary>
	private bool											m_bHost;
	/// <summary>
	/// Difficulty seen at the last poll; a change triggers a room refresh.
	/// </summary>
	private BMS_DIFFICULTY									m_Diff_Prev;

	#region chat
	/// <summary>
	/// Text being typed; it is mirrored from the keyboard while in ST_INPUT_CHAT and cleared after
	/// sending.
	/// </summary>
	private string											m_strChat = string.Empty;
	/// <summary>
	/// At most one entry per slot, because AddChatData overwrites an existing entry for the same
	/// user number.
	/// </summary>
	private List<scnTUXSubProc_ChatRoom_ChatData>			m_lChat = new List<scnTUXSubProc_ChatRoom_ChatData>();
	/// <summary>
	/// Seconds a chat bubble lives; UpdateLive drops entries whose elapsed time exceeds this.
	/// </summary>
	private float											m_tChatRemained = 20f;
	#endregion chat

	/// <summary>
	/// Accumulates frame time; the room is polled for changes each time it passes
	/// m_tRefreshCheck_Length (2 s).
	/// </summary>
	private float											m_tRefreshCheck;
	/// <summary>
	/// Set by chat, expiry, polling and sync callbacks; UpdateLive consumes it and rebuilds the UI
	/// once.
	/// </summary>
	private bool											m_bUpdateRoomData;
	/// <summary>
	/// Liveness of each slot as of the last ReloadRoomData.
	/// </summary>
	private bool[]											m_bUserLive_Prev = new bool[4];
	/// <summary>
	/// Slot UIDs at the last poll, compared to detect joins and leaves.
	/// </summary>
	private int[]											m_UID_Prev = new int[4];
	/// <summary>
	/// Starts as "none" so the first poll against a real song id registers a change.
	/// </summary>
	private string											m_MID_Prev = "none";
	/// <summary>
	/// Set by the ready-sync result 1; st_live sees it on its next frame and leaves for the game.
	/// </summary>
	private bool											m_bEnterGame;
	private float											m_tRefreshCheck_Length = 2f;

	private bool											m_bSelectedMusic;
	/// <summary>
	/// Song id already handled; a different room song triggers a new download request in
	/// ReloadRoomData.
	/// </summary>
	private string											m_prevMID = string.Empty;

	/// <summary>
	/// Accumulates time between download checks while m_bDownloading is set; checked every
	/// m_tCheckDownload_Length seconds.
	/// </summary>
	private float											m_tCheckDownload;
	private float											m_tCheckDownload_Length = 1f;
	private bool											m_bDownloading;

	/// <summary>
	/// Room slot chosen for kicking; read when the kick confirmation is answered.
	/// </summary>
	private int												m_iKickUser;
	private string											m_nick_Kickuser = string.Empty;


	/// <summary>
	/// Selects both the popup built on st_popup's first frame and how its answer is handled.
	/// </summary>
	private enum POPUP_MSG
	{
		QUIT_BY_GUEST,
		QUIT_BY_HOST,
		NOT_DOWNLOADED,
		NOT_GUEST_READY,
		KICK_NOT_GUEST,
		KICK_REALLY,
		KICKED,
		DISCONNECTED,
	}
	/// <summary>
	/// Set right before every switch to ST_POPUP.
	/// </summary>
	private POPUP_MSG										m_popupMsg = POPUP_MSG.NOT_DOWNLOADED;
	/// <summary>
	/// File name of the current room song, polled in UpdateBeyondState until it appears in the
	/// documents folder.
	/// </summary>
	private string											m_prevMusicFileName;

	/// <summary>
	/// Time since ST_LIVE was entered; the connection checks start after 5 s and then run every
	/// frame because it is not reset again.
	/// </summary>
	private float											m_tDelay;

	#region Ready Send Delay
	/// <summary>
	/// Accumulates time so the ready flag is resent every m_tSendReady_Length (3 s) while live.
	/// </summary>
	private float											m_tSendReady;
	private float											m_tSendReady_Length = 3f;
	#endregion Ready_Send_Delay

	#region Button Control
	/// <summary>
	/// Debounce: a press clears m_bBtnPressable, and UpdateBeyondState sets it again after more
	/// than 1 s.
	/// </summary>
	private float											m_tBtnDelay;
	private bool											m_bBtnPressable;
	#endregion Button Control

	#region processor callback
	/// <summary>
	/// Binds each STATE value to its per-frame handler; the integer cast is how the base class keys
	/// states.
	/// </summary>
	protected override void InitializeProcState()
	{
		AddState( (int)STATE.ST_READY				, new STATE_FUNC(st_ready) );
		AddState( (int)STATE.ST_ANI_IN				, new STATE_FUNC(st_ani_in) );
		AddState( (int)STATE.ST_LIVE				, new STATE_FUNC(st_live) );
		AddState( (int)STATE.ST_LIVE_ENTER_THE_GAME	, new STATE_FUNC(st_live_enter_the_game) );
		AddState( (int)STATE.ST_INPUT_CHAT			, new STATE_FUNC(st_input_chat) );
		AddState( (int)STATE.ST_LOCK				, new STATE_FUNC(st_lock) );
		AddState( (int)STATE.ST_ANI_OUT				, new STATE_FUNC(st_ani_out) );
		AddState( (int)STATE.ST_LIVE_OUT			, new STATE_FUNC(st_live_out) );
		AddState( (int)STATE.ST_POPUP				, new STATE_FUNC(st_popup) );
		
		SetStartState( (int)STATE.ST_READY );
	}


	/// <summary>
	/// Idle start state; nothing happens until a base-class callback changes state.
	/// </summary>
	private void st_ready()
	{
	}


	/// <summary>
	/// Intro state: the first frame resets debounce and game-entry flags, hooks the toolbar home
	/// button to the quit flow, and queues fade-ins; then each frame advances the animation until
	/// complete.
	/// </summary>
	private void st_ani_in()
	{
		if(m_bFirstFrame)
		{
			m_tBtnDelay = 0f;
			m_bBtnPressable = false;

			m_bEnterGame = false;
			rsqSoundManager.I.PlayFX( FX_RESOURCE.FX_COME_IN );
			mainToolBar.SetEvent_ReturnHome( ReturnEvent_Back );
			Application.runInBackground = false;
			ClearCustomAni();
			SetAni_LiveIn_Common();

			// Finds the local user by UID; if not found, the ready textures are left unchanged.
			AnyUser_InArena speaker = AnyUserList_InArena.I.GetUser_WithUID( rsqApplication.I.CLIENT.UID );
			if( speaker != null )
			{
				// Slot 0 is the host slot, which selects the host ready texture.
				if( speaker.UserNumber == 0 )
				{
					// host.
					SetAni_LiveIn_Host();
					for(int i = 0; i < buttonGraphic_Ready.Length; ++i)
					{
						buttonGraphic_Ready[i].SetTexture( readyImg__Host );
					}
				}
				else
				{
					SetAni_LiveIn_Guest();
					for(int i = 0; i < buttonGraphic_Ready.Length; ++i)
					{
						buttonGraphic_Ready[i].SetTexture( readyImg__Guest );
					}
				}
			}

			// All ready marks start hidden; ReloadRoomData shows them again from each user's ready
			// flag.
			for(int i = 0; i < player_ReadyMark.Length; ++i)
			{
				player_ReadyMark[i].UnlockRender();
				player_ReadyMark[i].Hide();
			}

			ClearLoopAni();
		}




		// Advances the fade-ins queued by SetAni_LiveIn_Common; m_bAniComplete is expected to turn
		// true once they finish.
		CalculateCustomAnimation( Time.deltaTime );

		// The border graphics are reset to full alpha with zero relative alpha so the live loop
		// animations start from a known look.
		if( m_bAniComplete )
		{
			Stop_AllLoopAni();

			readyBtnBorder_1.UnlockRender();
			readyBtnBorder_1.Show( true );
			readyBtnBorder_1.SetAlpha( 1f );
			readyBtnBorder_1.SetRelativeAlpha( 0f );

			readyBtnBorder_2.UnlockRender();
			readyBtnBorder_2.Show( true );
			readyBtnBorder_2.SetAlpha( 1f );
			readyBtnBorder_2.SetRelativeAlpha( 0f );

			// Forces one UI rebuild on the first live frame.
			m_bUpdateRoomData = true;

			ChangeObjState( (int)STATE.ST_LIVE );
		}
	}


	/// <summary>
	/// Queues 0.2 s delayed, 0.3 s linear fades for the top background, ready area and chat area,
	/// plus title and singer when a song is selected.
	/// </summary>
	private void SetAni_LiveIn_Common()
	{
		topBGGroup.UnlockRender();
		topBGGroup.Show( true );
		AddCustomAni( rsqTUX_AnimationUnit.Create( topBGGroup )
					.AddAni_Alpha( rsqTUX_AnimationUnit.MakeTimer_Linear(0.2f, 0.3f)	, 0f, 1f ) );
		AddCustomAni( rsqTUX_AnimationUnit.Create( readyBtnGroup )
					.AddAni_Alpha( rsqTUX_AnimationUnit.MakeTimer_Linear(0.2f, 0.3f)	, 0f, 1f ) );
		AddCustomAni( rsqTUX_AnimationUnit.Create( chatGroup )
					.AddAni_Alpha( rsqTUX_AnimationUnit.MakeTimer_Linear(0.2f, 0.3f)	, 0f, 1f ) );
		// With a song selected, the no-song hint is hidden and the song text fades in; otherwise
		// all song info is hidden.
		if( m_bSelectedMusic )
		{
			notSelectedMusic_TitleImage.Hide_RenderUnlock();
			notSelectedMusic_HandIcon.Hide_RenderUnlock();
			AddCustomAni( rsqTUX_AnimationUnit.Create( (rsqTUX_ObjectBase)musicInfo_Title )
						.AddAni_Alpha( rsqTUX_AnimationUnit.MakeTimer_Linear(0.2f, 0.3f)	, 0f, 1f ) );
			AddCustomAni( rsqTUX_AnimationUnit.Create( (rsqTUX_ObjectBase)musicInfo_Singer )
						.AddAni_Alpha( rsqTUX_AnimationUnit.MakeTimer_Linear(0.2f, 0.3f)	, 0f, 1f ) );
		}
		else
		{
			musicInfo_Title.Hide_RenderUnlock();
			musicInfo_Singer.Hide_RenderUnlock();

			for(int i = 0; i < musicInfo_Difficylty.Length; ++i)
			{
				musicInfo_Difficylty[i].Hide_RenderUnlock();
			}
			for(int i = 0; i < musicInfo_Level.Length; ++i)
			{
				musicInfo_Level[i].Hide_RenderUnlock();
			}

			// Guests never see the no-song hint since only the host can pick a song.
			if( !m_bHost )
			{
				notSelectedMusic_TitleImage.Hide_RenderUnlock();
				notSelectedMusic_HandIcon.Hide_RenderUnlock();
			}


		}

		if( !m_bHost )
		{
			musicAlbum_Border.Hide_RenderUnlock();
		}
	}


	private void SetAni_LiveIn_Host()
	{

	}


	private void SetAni_LiveIn_Guest()
	{

	}


	/// <summary>
	/// Builds the pulsing ready-button borders: two cosine ping-pong loops of 0.9 s, one growing
	/// and fading out, the other shrinking and fading in.
	/// </summary>
	private void SetAni_LiveLoop_Common()
	{
		AddLoopAni( rsqTUX_LoopAni.Create( (rsqTUX_ObjectBase)readyBtnBorder_1 )
						.AddAni_Scale( rsqTUX_LoopAni.MakerTimer_PingPong_Cos(0.9f)	, 1f, 1.1f )
						.AddAni_Alpha( rsqTUX_LoopAni.MakerTimer_PingPong_Cos(0.9f)	, 1f, 0f ) );

		AddLoopAni( rsqTUX_LoopAni.Create( (rsqTUX_ObjectBase)readyBtnBorder_2 )
						.AddAni_Scale( rsqTUX_LoopAni.MakerTimer_PingPong_Cos(0.9f)	, 1.2f, 0.95f )
						.AddAni_Alpha( rsqTUX_LoopAni.MakerTimer_PingPong_Cos(0.9f)	, 0.3f, 1f ) );

		readyBtnBorder_1.UnlockRender();
		readyBtnBorder_1.Show( true );
		readyBtnBorder_1.SetAlpha( 1f );
		readyBtnBorder_1.SetRelativeAlpha( 0f );

		readyBtnBorder_2.UnlockRender();
		readyBtnBorder_2.Show( true );
		readyBtnBorder_2.SetAlpha( 1f );
		readyBtnBorder_2.SetRelativeAlpha( 0f );
	}


	/// <summary>
	/// Host loop: without a song the hint image and hand icon pulse between alpha 0.2 and 1 every
	/// 0.6 s; the album border always pulses between 0.5 and 1 every 1.3 s.
	/// </summary>
	private void SetAni_LiveLoop_Host(bool bMusicSelected)
	{
		if( !bMusicSelected )
		{
			notSelectedMusic_TitleImage.UnlockRender();
			notSelectedMusic_TitleImage.Show( true );

			notSelectedMusic_HandIcon.Show_RenderUnlock(true);

			AddLoopAni( rsqTUX_LoopAni.Create( (rsqTUX_ObjectBase)notSelectedMusic_TitleImage )
							.AddAni_Alpha( rsqTUX_LoopAni.MakerTimer_PingPong_Cos(0.6f)	, 0.2f, 1f ) );

			AddLoopAni( rsqTUX_LoopAni.Create( (rsqTUX_ObjectBase)notSelectedMusic_HandIcon )
							.AddAni_Alpha( rsqTUX_LoopAni.MakerTimer_PingPong_Cos(0.6f)	, 0.2f, 1f ) );
		}
		else
		{
			notSelectedMusic_TitleImage.UnlockRender();
			notSelectedMusic_TitleImage.Hide();

			notSelectedMusic_HandIcon.UnlockRender();
			notSelectedMusic_HandIcon.Hide();
		}

		musicAlbum_Border.Show_RenderUnlock(true);
		AddLoopAni( rsqTUX_LoopAni.Create( (rsqTUX_ObjectBase)musicAlbum_Border )
						.AddAni_Alpha( rsqTUX_LoopAni.MakerTimer_PingPong_Cos(1.3f)	, 0.5f, 1f ) );
	}


	/// <summary>
	/// Guests get no hint or album border, since they cannot open song selection.
	/// </summary>
	private void SetAni_LiveLoop_Guest()
	{
		notSelectedMusic_TitleImage.UnlockRender();
		notSelectedMusic_TitleImage.Hide();

		notSelectedMusic_HandIcon.UnlockRender();
		notSelectedMusic_HandIcon.Hide();

		musicAlbum_Border.UnlockRender();
		musicAlbum_Border.Hide();
	}


	/// <summary>
	/// Clears all four chat bubbles, then writes each stored chat into the bubble of its sender's
	/// slot, so expired entries disappear on the next call.
	/// </summary>
	private void UpdateUI()
	{
		for(int i = 0; i < 4; ++i)
		{
			player_Chat[i].SetText( string.Empty );
		}

		// m_iUserNumber indexes player_Chat directly, so it must be a slot number 0..3.
		for(int i = 0; i < m_lChat.Count; ++i)
		{
			int iUserNumber = m_lChat[i].m_iUserNumber;
			player_Chat[iUserNumber].UnlockRender();
			player_Chat[iUserNumber].Show( true );
			player_Chat[iUserNumber].SetText( m_lChat[i].m_chat );
			player_Chat[iUserNumber].SetRelativeAlpha( 1f );
			player_Chat[iUserNumber].SetAlpha( 1f );
		}

		// Refreshes slots, ready state and song data after the chat bubbles.
		ReloadRoomData(false);
	}


	/// <summary>
	/// Main live state: the first frame rebuilds room data and loop animations; every frame then
	/// resends the ready flag, updates chat and polls, handles game entry and checks the
	/// connection.
	/// </summary>
	private void st_live()
	{
		if(m_bFirstFrame)
		{
			m_tBtnDelay = 0f;
			ClearLoopAni();
			ReloadRoomData(false);

			Application.runInBackground = false;
			SetAni_LiveLoop_Common();

			AnyUser_InArena speaker = AnyUserList_InArena.I.GetUser_WithUID( rsqApplication.I.CLIENT.m_UID );
			if( speaker != null )
			{
				if( speaker.UserNumber == 0 )
				{
					// host.
					SetAni_LiveLoop_Host(m_bSelectedMusic);
				}
				else
				{
					SetAni_LiveLoop_Guest();
				}
			}

			Play_AllLoopAni();

			rsqApplication.I.CLIENT.SetRoomList_Refresh(false);
			m_tDelay = 0f;
		}

		#region Ready Send Delay
		// Periodic resend; with a 3 s length, a ready flag set at t=0 is sent again once the
		// accumulated time passes 3 s.
		m_tSendReady += Time.deltaTime;
		if( m_tSendReady > m_tSendReady_Length )
		{
			m_tSendReady = 0f;
			rsqApplication.I.CLIENT.Sync_ReadyInLobby( m_bReady );
		}
		#endregion Ready_Send_Delay

		UpdateLoopAnimation();
		UpdateLive();

		// Set by SyncResult_ReadyInLobby; the keyboard is closed first so it does not stay open
		// over the game scene.
		if( m_bEnterGame )
		{
			// Closing the keyboard may throw when none is open; the exception is ignored so game
			// entry still runs.
			try
			{
				rsqKeyboard.I.Close();
			}
			catch(Exception)
			{
			}

			EnterTheGame();
		}


		bool bExitRoom = false;

		// Checks start more than 5 s after entering ST_LIVE; any of: no dedicated connection,
		// local user missing from the list, or host slot not live or with UID <= 0, opens the
		// DISCONNECTED popup.
		m_tDelay += Time.deltaTime;
		if( m_tDelay > 5f )
		{
			if( rsqApplication.I.CLIENT.IsConnected(NET_CONNECT_TYPE.DEDICATED) == false )
			{
				bExitRoom = true;
			}
			else
			{
				AnyUser_InArena aObj = AnyUserList_InArena.I.GetUser_WithUID( rsqApplication.I.CLIENT.m_UID );
				if( aObj == null )
				{
					bExitRoom = true;
				}
				else
				{
					// Slot 0 holds the host; an empty host slot means the room is gone.
					AnyUser_InArena host = AnyUserList_InArena.I.GetUser(0);
					if( host.bLive == false ||
						host.UID <= 0 )
					{
						bExitRoom = true;
					}
				}
			}

			if( bExitRoom )
			{
				m_popupMsg = POPUP_MSG.DISCONNECTED;
				ChangeObjState( (int)STATE.ST_POPUP );
			}
		}

	}

	private void UpdateLive()
	{
		// Ages chat entries, drops expired ones, polls the room every 2 s, and performs at most
		// one UI rebuild per frame when anything changed.
		for(int i = 0; i < m_lChat.Count; ++i)
		{
			m_lChat[i].Update( Time.deltaTime );
		}

		int iOldCount = m_lChat.Count;
		// Example: with m_tChatRemained at 20, an entry whose elapsed time reaches 20.01 is
		// removed, and the count change requests a refresh.
		m_lChat.RemoveAll( a=>a.m_tElapsed > m_tChatRemained );
		if( m_lChat.Count != iOldCount )
		{
			m_bUpdateRoomData = true;
		}

		#region room data refresh
		// Only the poll is timed; flags set by callbacks are honored on the very next frame.
		m_tRefreshCheck += Time.deltaTime;
		if( m_tRefreshCheck > m_tRefreshCheck_Length )
		{
			m_tRefreshCheck = 0f;

			AnyRoomUnit rObj = AnyRoomList.I.GetRoomWithRID( rsqApplication.I.CLIENT.RID );
			if( rObj != null )
			{
				// Comparison is skipped when a refresh is already pending, but the snapshots below
				// are still taken so the next poll compares against current values.
				if( m_bUpdateRoomData == false )
				{
					for(int i = 0; i < 4; ++i)
					{
						if( m_UID_Prev[i] != AnyUserList_InArena.I.GetUser(i).UID )
						{
							m_bUpdateRoomData = true;
							break;
						}
					}
					if( m_MID_Prev != rObj.m_MID )
					{
						m_bUpdateRoomData = true;
					}
					if( m_Diff_Prev != rObj.m_difficulty )
					{
						m_bUpdateRoomData = true;
					}
				}

				// Snapshot is updated only when the room is found; a missing room leaves the old
				// values.
				for(int i = 0; i < 4; ++i)
				{
					m_UID_Prev[i] = AnyUserList_InArena.I.GetUser(i).UID;
				}
				m_MID_Prev = rObj.m_MID;
				m_Diff_Prev = rObj.m_difficulty;
			}
		}
		#endregion room data refresh

		// Clears the flag before rebuilding so a callback setting it during the rebuild is
		// processed next frame.
		if( m_bUpdateRoomData )
		{
			m_bUpdateRoomData = false;
			UpdateUI();
			ChangeObjState( (int)STATE.ST_LIVE );
		}
	}


	private void st_live_enter_the_game()
	{
	}


	/// <summary>
	/// Chat entry state: opens a single-line keyboard with the current text on entry, mirrors its
	/// text each frame and returns to ST_LIVE when the keyboard reports done.
	/// </summary>
	public void st_input_chat()
	{
		if( m_bFirstFrame )
		{
			// Keeps the app running in the background while the system keyboard is up; other
			// states set it back to false.
			Application.runInBackground = true;
			Stop_AllLoopAni();
			chatText.SetText( m_strChat );
			rsqKeyboard.I.Open_BasicSingleLine( m_strChat, KEYBOARD_TYPE.Default );
		}

		rsqKeyboard.I.Update();

		// The draft text follows the keyboard every frame, so it survives leaving this state;
		// sending happens via ButtonEvent_ChatSend.
		m_strChat = rsqKeyboard.I.TEXT;
		chatText.SetText( m_strChat );

		if( rsqKeyboard.I.isDone )
		{
			rsqKeyboard.I.Close();
			ChangeObjState( (int)STATE.ST_LIVE );
		}
	}


	/// <summary>
	/// Held while the main group is locked; MainGroupEvent UNLOCK returns to ST_LIVE.
	/// </summary>
	private void st_lock()
	{

	}


	/// <summary>
	/// Exit animation: releases the toolbar home handler, then runs the base class live-out
	/// animation until it completes.
	/// </summary>
	private void st_ani_out()
	{
		if(m_bFirstFrame)
		{
			mainToolBar.InitEvent_ReturnHome();
			Application.runInBackground = false;
		}

		CalculateBasicAnimation_LiveOut( Time.deltaTime );

		if( m_bAniComplete )
		{
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
	}


	/// <summary>
	/// Terminal state after the exit animation.
	/// </summary>
	private void st_live_out()
	{
		if(m_bFirstFrame)
		{
			
		}
	}


	/// <summary>
	/// Popup state: the first frame opens the native popup chosen by m_popupMsg; later frames wait
	/// until the native layer stops reporting PROCESSING, then act on the answer.
	/// </summary>
	private void st_popup()
	{
		try
		{
			if( m_bFirstFrame )
			{
				switch( m_popupMsg )
				{
				case POPUP_MSG.QUIT_BY_HOST :
					// The host's quit warning differs when at most one user is live (only the room
					// disappears) versus when others are present (all players are disconnected).
					if(AnyUserList_InArena.I.COUNT_LIVE <= 1)
						rsqApplication.I.NATIVE.Create_Popup_Yes_No("나가기", "생성된 방이 사라집니다.\n나가시겠습니까?", "예", "아니오");
					else
						rsqApplication.I.NATIVE.Create_Popup_Yes_No("나가기", "모든 플레이어들의 접속이 끊어집니다.\n나가시겠습니까?", "예", "아니오");
					break;
				case POPUP_MSG.QUIT_BY_GUEST :
					rsqApplication.I.NATIVE.Create_Popup_Yes_No("나가기", "방에서 나가시겠습니까?", "예", "아니오");
					break;
				case POPUP_MSG.NOT_GUEST_READY :
					rsqApplication.I.NATIVE.Create_Popup_Info("준비 안됨", "모든 플레이어가 준비가 되어야 시작할 수 있습니다.", "확인");
					break;
				case POPUP_MSG.NOT_DOWNLOADED :
					rsqApplication.I.NATIVE.Create_Popup_Info("다운로드 중", "가지고 있지 않은 음원입니다.\n현재 다운로드 중입니다.", "확인");
					break;

				case POPUP_MSG.KICK_REALLY :
					rsqApplication.I.NATIVE.Create_Popup_Yes_No("플레이어 강퇴", m_nick_Kickuser + "님을 강퇴하시겠습니까?", "예", "아니오");
					break;
				case POPUP_MSG.KICK_NOT_GUEST :
					rsqApplication.I.NATIVE.Create_Popup_Info("강퇴 불가", "강퇴 권한은 방장이 가지고 있습니다.", "확인");
					break;
				case POPUP_MSG.KICKED :
					rsqApplication.I.NATIVE.Create_Popup_Info("알림", "방장에 의해서 강퇴되었습니다.", "확인");
					break;
				case POPUP_MSG.DISCONNECTED :
					rsqApplication.I.NATIVE.Create_Popup_Info("알림", "접속이 종료되었습니다.\n방에서 나갑니다.", "확인");
					break;


				// Reached only for a value outside the named members; it falls back to the quit
				// confirmation for the local role and rewrites m_popupMsg so the answer is handled
				// as a quit.
				default :
					if( m_bHost )
					{
						m_popupMsg = POPUP_MSG.QUIT_BY_HOST;
						rsqApplication.I.NATIVE.Create_Popup_Yes_No("나가기", "생성된 방이 사라집니다.\n나가시겠습니까?", "예", "아니오");
					}
					else
					{
						m_popupMsg = POPUP_MSG.QUIT_BY_GUEST;
						rsqApplication.I.NATIVE.Create_Popup_Yes_No("나가기", "방에서 나가시겠습니까?", "예", "아니오");
					}
					break;
				}
			}
			else if( rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING )
			{
				// Set when this popup leads out of the room, which skips the return to ST_LIVE.
				bool bReturnNow = false;

				switch( m_popupMsg )
				{
				// Only the first/yes button confirms leaving; any other answer drops to ST_LIVE
				// below.
				case POPUP_MSG.QUIT_BY_GUEST :
				case POPUP_MSG.QUIT_BY_HOST :
					if(rsqApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN1 ||
						rsqApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_YES)
					{
						rsqSoundManager.I.PlayFX( FX_RESOURCE.FX_COME_OUT );
						bReturnNow = true;
						mainToolBar.InitEvent_ReturnHome();
						rsqApplication.I.CLIENT.ExitFromRoom(false);
						rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.MULTI_ROOMLIST, TUX_MENU_MOVE_TOWARD.BACKWARD, TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM_LIST );
					}
					break;
				// Informational exits leave the room whatever button was pressed.
				case POPUP_MSG.KICKED :
				case POPUP_MSG.DISCONNECTED :
					rsqSoundManager.I.PlayFX( FX_RESOURCE.FX_COME_OUT );
					bReturnNow = true;
					mainToolBar.InitEvent_ReturnHome();
					rsqApplication.I.CLIENT.ExitFromRoom(false);
					rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.MULTI_ROOMLIST, TUX_MENU_MOVE_TOWARD.BACKWARD, TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM_LIST );
					break;
				// Confirmed kicks send a request for the UID currently in the chosen slot; an
				// empty slot (UID <= 0) sends nothing.
				case POPUP_MSG.KICK_REALLY :
					if(rsqApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_BTN1 ||
						rsqApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_YES)
					{
						// kick here.
						AnyUser_InArena speaker = AnyUserList_InArena.I.GetUser(m_iKickUser);
						if( speaker != null )
						{
							if( speaker.UID > 0 )
							{
								rsqApplication.I.CLIENT.Request_KickPlayer( speaker.UID );
							}
						}
					}
					break;
				}


				// All info popups and declined confirmations return to the live state.
				if( bReturnNow == false )
				{
					ChangeObjState( (int)STATE.ST_LIVE );
				}
				else
				{
					mainToolBar.InitEvent_ReturnHome();
				}
			}
		}
		catch(Exception)
		{
			throw;
		}
	}
	#endregion processor callback




	#region Object Event
	/// <summary>
	/// Handles lock/unlock from the main group; param[0] carries the event id as a boxed int.
	/// </summary>
	public void MainGroupEvent(params object[] param)
	{
		TUX_MAIN_GROUP_EVENT eventID = (TUX_MAIN_GROUP_EVENT)(int)param[0];

		switch( eventID )
		{
		case TUX_MAIN_GROUP_EVENT.LOCK :
			ChangeObjState( (int)STATE.ST_LOCK );
			break;
		case TUX_MAIN_GROUP_EVENT.UNLOCK :
			// Room data is reloaded on every unlock, but the state only returns to ST_LIVE if it
			// was locked.
			ReloadRoomData(false);
			if( GetObjState() == (int)STATE.ST_LOCK )
			{
				ChangeObjState( (int)STATE.ST_LIVE );
			}
			break;
		default : break;
		}
	}
	#endregion Object Event




	#region ProcBase Callback
	/// <summary>
	/// Resets ready state, chat entries and the chat draft.
	/// </summary>
	public override void InitProc()
	{
		m_bReady = false;
		m_lChat.Clear();
		m_strChat = string.Empty;
	}


	/// <summary>
	/// Called to start showing the screen: clears chat and ready state, forgets previous slot
	/// liveness, builds the screen once with bInit, hides the main group, and enters ST_ANI_IN.
	/// </summary>
	public override void StartLiveInAni()
	{
		m_bBtnPressable = false;

		m_lChat.Clear();
		m_bReady = false;
		for(int i = 0; i < 4; ++i)
		{
			m_bUserLive_Prev[i] = false;
		}
		// bInit also shows the album border for the host, fills chat bubbles and resets the ready
		// borders.
		ReloadRoomData(true);
		// The main group starts fully transparent so the queued fade-ins reveal it.
		m_mainGroup.SetRelativeAlpha( 0f );
		m_strChat = string.Empty;

		ClearCustomAni();
		ClearLoopAni();
		m_bAniComplete = false;
		ChangeObjState( (int)STATE.ST_ANI_IN );
	}


	/// <summary>
	/// m_bAniComplete is cleared so st_ani_out waits for its own animation.
	/// </summary>
	public override void StartLiveOutAni()
	{
		m_bAniComplete = false;
		ChangeObjState( (int)STATE.ST_ANI_OUT );
	}


	/// <summary>
	/// Skips the intro animation and goes straight to the live state.
	/// </summary>
	public override void StartDirect()
	{
		ChangeObjState( (int)STATE.ST_LIVE );
	}


	/// <summary>
	/// One-time wiring: connects button handlers, shows player groups at zero relative alpha,
	/// registers the chat, kick and ready-sync callbacks on the client, and builds the first view.
	/// </summary>
	public override void ReadyProcData()
	{
		button_Ready.SetEventCall( ButtonEvent_Ready );
		button_MusicSelect.SetEventCall( ButtonEvent_SelectMusic );
		button_ChatText.SetEventCall( ButtonEvent_ChatText );
		button_ChatSend.SetEventCall( ButtonEvent_ChatSend );

		#region Player Group Init
		// Groups are made visible but transparent so later alpha changes can reveal them.
		for(int i = 0; i < 4; ++i)
		{
			playerGroup[i].UnlockRender();
			playerGroup[i].Show( true );
			playerGroup[i].SetRelativeAlpha( 0f );
		}

		for(int i = 0; i < play_GuestKick.Length; ++i)
		{
			play_GuestKick[i].SetEventCall( ButtonEvent_Kick );
		}
		#endregion Player Group Init

		m_bHost = false;
		m_bReady = false;

		// These client callbacks feed AddChatLog, OnKickedByHost and SyncResult_ReadyInLobby.
		rsqApplication.I.CLIENT.SetChatEvent( AddChatLog );
		rsqApplication.I.CLIENT.SetKickedEvent( OnKickedByHost );
		rsqApplication.I.CLIENT.SetSync_ReadyInLobbyEvent( SyncResult_ReadyInLobby );

		ReloadRoomData(true);
	}


	/// <summary>
	/// Keeps the ready borders tinted with the global button colour after a theme change.
	/// </summary>
	public override void Event_GlobalColorChange(params object[] param)
	{
		readyBtnBorder_1.SetTintColor( rsqApplication.I.TUX.GLOBAL_COLOR.buttonAuto__Normal );
		readyBtnBorder_2.SetTintColor( rsqApplication.I.TUX.GLOBAL_COLOR.buttonAuto__Normal );
	}


	/// <summary>
	/// Runs every frame regardless of state: polls pending song downloads once per second and
	/// re-enables buttons after the debounce delay.
	/// </summary>
	protected override void UpdateBeyondState()
	{
		base.UpdateBeyondState();

		if( m_bDownloading )
		{
			m_tCheckDownload += Time.deltaTime;
			if( m_tCheckDownload > m_tCheckDownload_Length )
			{
				// Subtracting the length keeps the remainder; e.g. 1.03 s accumulated becomes 0.03
				// s.
				m_tCheckDownload -= m_tCheckDownload_Length;
				LOAD_PROCESS_STATUS status = rsqApplication.I.NATIVE.GetDirectDownloadStatus( m_prevMusicFileName );
				// The file's presence ends the wait; otherwise a FAIL or NOT_START status starts
				// the download again.
				if( rsqResource.I.IsFileExistInDocumentsFolder( m_prevMusicFileName, ".unity3d" ) )
				{
					m_bDownloading = false;
				}
				else if( status == LOAD_PROCESS_STATUS.FAIL ||
						status == LOAD_PROCESS_STATUS.NOT_START )
				{
					// retry...
					rsqApplication.I.NATIVE.ForceDownloadFromBasicURL( m_prevMusicFileName, ".unity3d", FILE_DOWNLOAD_TYPE.ASSETBUNDLE, CheckMusicFileDownload );
				}

				// The download banner is hidden once the file is found.
				if( m_bDownloading == false )
				{
					downloadInfoGroup.UnlockRender();
					downloadInfoGroup.Hide();
				}
			}
		}

		#region Button Control
		// Example: after a press, about one second of frames must pass (total > 1 s) before
		// buttons respond again.
		if( m_bBtnPressable == false )
		{
			m_tBtnDelay += Time.deltaTime;
			if( m_tBtnDelay > 1f )
			{
				m_tBtnDelay = 0f;
				m_bBtnPressable = true;
			}
		}
		#endregion Button Control
	}
	#endregion ProcBase Callback




	#region ButtonEvent
	/// <summary>
	/// Ready toggle: acts only on release in ST_LIVE. It checks the room, requires the song to be
	/// embedded or downloaded, blocks a host ready unless every live guest is ready, updates the
	/// local mark and sends the flag.
	/// </summary>
	public void ButtonEvent_Ready(params object[] param)
	{
		var pThis = param[0] as rsqTUX_ButtonGroup;
		var touchState = (TOUCH_STATE)(int)param[1];

		if( touchState == TOUCH_STATE.UP &&
			GetObjState() == (int)STATE.ST_LIVE )
		{
			// If the room is no longer listed, the client leaves it instead of toggling.
			AnyRoomUnit rObj = AnyRoomList.I.GetRoomWithRID( rsqApplication.I.CLIENT.RID );
			if( rObj == null )
			{
				#region force return to room list
				// Only the client exit is issued here; the screen change is not made in this
				// branch.
				rsqApplication.I.CLIENT.ExitFromRoom(false);
				#endregion force return to room list
			}
			else if( m_bBtnPressable )
			{
				// Consumes the press; further presses are ignored for about one second.
				m_bBtnPressable = false;

				AnyUser_InArena speaker = AnyUserList_InArena.I.GetUser_WithUID( rsqApplication.I.CLIENT.UID );
				rsqFileMusicUnit music = rsqFileMusicPack.I.GetMusicUnit( rObj.m_MID );
				if( music != null )
				{
					m_prevMusicFileName = music.m_fileName;
					// Embedded or already-downloaded songs allow ready to follow the button's
					// toggled state.
					if( music.m_bEmbed )
					{
						m_bDownloading = false;
						downloadInfoGroup.UnlockRender();
						downloadInfoGroup.Hide();
						m_bReady = pThis.IsOn();
					}
					else if( rsqResource.I.IsFileExistInDocumentsFolder(music.m_fileName, ".unity3d") )
					{
						m_bDownloading = false;
						downloadInfoGroup.UnlockRender();
						downloadInfoGroup.Hide();
						m_bReady = pThis.IsOn();
					}
					else
					{
						// A missing song file forces not-ready, starts or retries the download,
						// shows the banner and tells the user via the NOT_DOWNLOADED popup.
						m_prevMID = rObj.m_MID;
						m_bReady = false;
						pThis.Off();

						LOAD_PROCESS_STATUS status = rsqApplication.I.NATIVE.GetDirectDownloadStatus( music.m_fileName );
						if( status == LOAD_PROCESS_STATUS.FAIL ||
							status == LOAD_PROCESS_STATUS.NOT_START )
						{
							// retry...
							rsqApplication.I.NATIVE.ForceDownloadFromBasicURL( music.m_fileName, ".unity3d", FILE_DOWNLOAD_TYPE.ASSETBUNDLE, CheckMusicFileDownload );
						}

						// Download again.
						m_bDownloading = true;
						m_tCheckDownload = 0f;
						downloadInfoGroup.UnlockRender();
						downloadInfoGroup.Show( true );
						downloadInfoText.SetText( "음악 파일을 다운로드 하고 있습니다." );
						m_popupMsg = POPUP_MSG.NOT_DOWNLOADED;
						ChangeObjState( (int)STATE.ST_POPUP );
					}
				}
				else
				{
					m_bReady = false;
					pThis.Off();
				}

				// Host ready acts as the start request, so it is refused when a live guest is not
				// ready or when no guest is live. Example: slot 1 live and ready, slot 2 live and
				// not ready gives bAllReady false.
				if( m_bReady && speaker.UserNumber == 0 )
				{
					// 게스트 중에 있고 준비한 상태가 아니면.
					bool bAllReady = true;
					int iCountLive = 0;
					// Counts from slot 1 because slot 0 is the host.
					for(int i = 1; i < 4; ++i)
					{
						AnyUser_InArena iObj = AnyUserList_InArena.I.GetUser(i);
						if( iObj.bLive )
						{
							iCountLive++;
						}
						if( bAllReady )
						{
							if( iObj.bLive )
							{
								if( iObj.bReady == false )
								{
									bAllReady = false;
								}
							}
						}
					}

					// A room with the host alone (iCountLive 0) cannot start either.
					if( bAllReady == false || iCountLive == 0 )
					{
						#region rsqTUX_Popup
						m_bReady = false;
						pThis.Off();

						m_popupMsg = POPUP_MSG.NOT_GUEST_READY;
						ChangeObjState( (int)STATE.ST_POPUP );
						#endregion rsqTUX_Popup
					}
				}

				// Update Ready Mark.
				if( m_bReady )
				{
					player_ReadyMark[speaker.UserNumber].UnlockRender();
					player_ReadyMark[speaker.UserNumber].Show( true );
				}
				else
				{
					player_ReadyMark[speaker.UserNumber].UnlockRender();
					player_ReadyMark[speaker.UserNumber].Hide();
				}

				// Send Result.
				rsqApplication.I.CLIENT.Sync_ReadyInLobby( m_bReady );
			}
			else
			{
				// During the debounce the button is snapped back to match m_bReady, undoing the
				// toggle the press caused.
				if( m_bReady )
				{
					pThis.On();
				}
				else
				{
					pThis.Off();
				}
			}
		}
	}


	/// <summary>
	/// Host song selection: on release in ST_LIVE, clears and sends ready, releases the toolbar
	/// handler and switches to the song selection menu.
	/// </summary>
	public void ButtonEvent_SelectMusic(params object[] param)
	{
		var pThis = param[0] as rsqTUX_ButtonGroup;
		var touchState = (TOUCH_STATE)(int)param[1];

		if( touchState == TOUCH_STATE.UP &&
			GetObjState() == (int)STATE.ST_LIVE )
		{
			pThis.Off();

			// Ready is withdrawn first so the room is not started while the song is changing.
			m_bReady = false;
			rsqApplication.I.CLIENT.Sync_ReadyInLobby( m_bReady );

			mainToolBar.InitEvent_ReturnHome();
			rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.MULTI_CHAT_ROOM_SELECT_MUSIC, TUX_MENU_MOVE_TOWARD.FORWARD, TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM_LIST );
		}
	}


	/// <summary>
	/// Toolbar home handler set during the intro; in ST_LIVE it drops ready, sends it and opens the
	/// role-specific quit confirmation.
	/// </summary>
	public void ReturnEvent_Back()
	{
		if( GetObjState() == (int)STATE.ST_LIVE &&
			m_bBtnPressable )
		{
			#region Button Control
			m_bBtnPressable = false;
			#endregion Button Control
			// The button is forced off so it matches m_bReady if the user stays.
			button_Ready.Off();
			m_bReady = false;
			rsqApplication.I.CLIENT.Sync_ReadyInLobby( m_bReady );

			if( m_bHost )
			{
				m_popupMsg = POPUP_MSG.QUIT_BY_HOST;
			}
			else
			{
				m_popupMsg = POPUP_MSG.QUIT_BY_GUEST;
			}
			ChangeObjState( (int)STATE.ST_POPUP );
		}
	}


	/// <summary>
	/// Opens chat entry on release in ST_LIVE; the keyboard itself opens in st_input_chat's first
	/// frame.
	/// </summary>
	public void ButtonEvent_ChatText(params object[] param)
	{
		var pThis = param[0] as rsqTUX_ButtonGroup;
		var touchState = (TOUCH_STATE)(int)param[1];

		if( touchState == TOUCH_STATE.UP &&
			GetObjState() == (int)STATE.ST_LIVE )
		{
			chatText.SetText( m_strChat );
			ChangeObjState( (int)STATE.ST_INPUT_CHAT );
		}
	}


	/// <summary>
	/// Sends the draft to the room on release, only in ST_LIVE and only when non-empty.
	/// </summary>
	public void ButtonEvent_ChatSend(params object[] param)
	{
		var pThis = param[0] as rsqTUX_ButtonGroup;
		var touchState = (TOUCH_STATE)(int)param[1];

		if( touchState == TOUCH_STATE.UP )
		{
			// Empty drafts are never broadcast.
			if( m_strChat.Length > 0 &&
				GetObjState() == (int)STATE.ST_LIVE )
			{
				// send chat
				rsqApplication.I.CLIENT.BroadCast_Chat( m_strChat );

				// The draft is cleared locally; the sender's bubble comes back through AddChatLog
				// if the client echoes it.
				m_strChat = string.Empty;
				chatText.SetText( string.Empty );
			}
		}
	}


	/// <summary>
	/// Kick request: in ST_LIVE with buttons pressable, maps the pressed button to guest slot 1..3
	/// and, if that slot is live, asks the host to confirm or tells a guest they cannot kick.
	/// </summary>
	public void ButtonEvent_Kick(params object[] param)
	{
		var pThis = param[0] as rsqTUX_ButtonGroup;
		var touchState = (TOUCH_STATE)(int)param[1];

		if( GetObjState() == (int)STATE.ST_LIVE &&
			m_bBtnPressable )
		{
			#region Button Control
			m_bBtnPressable = false;
			#endregion Button Control

			// Stays -1 when the sender matches none of the kick buttons, which makes the handler
			// do nothing past the debounce.
			int iUserInRoom = -1;
			if( pThis != null )
			{
				if( pThis == play_GuestKick[0] )
					iUserInRoom = 1;
				else if( pThis == play_GuestKick[1] )
					iUserInRoom = 2;
				else if( pThis == play_GuestKick[2] )
					iUserInRoom = 3;

				if( iUserInRoom > 0 )
				{
					AnyUser_InArena iObj = AnyUserList_InArena.I.GetUser(iUserInRoom);
					if( iObj != null )
					{
						if( iObj.bLive )
						{
							if( m_bHost )
							{
								// Slot and nickname are saved for the confirmation text and for
								// the kick request after a yes.
								m_iKickUser = iUserInRoom;
								m_nick_Kickuser = iObj.NickName;
								m_popupMsg = POPUP_MSG.KICK_REALLY;
								ChangeObjState( (int)STATE.ST_POPUP );
							}
							else
							{
								// not host..
								m_popupMsg = POPUP_MSG.KICK_NOT_GUEST;
								ChangeObjState( (int)STATE.ST_POPUP );
							}
						}
					}
				}
			}
		}
	}
	#endregion ButtonEvent




	#region ClientManager Callback
	/// <summary>
	/// Client chat callback; stores the message under the sender's slot.
	/// </summary>
	public void AddChatLog(int senderID, string msg)
	{
		AddChatData( msg, senderID );
	}


	/// <summary>
	/// Client kick callback; shows the kicked notice, which leaves the room when dismissed.
	/// </summary>
	public void OnKickedByHost(int sender, int result)
	{
		m_popupMsg = POPUP_MSG.KICKED;
		ChangeObjState( (int)STATE.ST_POPUP );
	}


	/// <summary>
	/// Client ready-sync callback: 0 asks for a UI refresh, 1 starts the game, 2 returns to the
	/// room list. Exceptions are swallowed so a failed lookup does not break the caller.
	/// </summary>
	public void SyncResult_ReadyInLobby( int sender, int result )
	{
		try
		{
			#region check error.
			// A start signal received by a guest while the host slot is not live sends the guest
			// back to the room list instead.
			if( result == 1 &&
				rsqApplication.I.CLIENT.m_iUserInRoom != 0 )
			{
				if( AnyUserList_InArena.I.GetUser(0).bLive == false )
				{
					rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.MULTI_ROOMLIST, TUX_MENU_MOVE_TOWARD.BACKWARD, TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM_LIST );
					return;
				}
			}
			#endregion check error.

			#region switch result
			switch( result )
			{
			// 0 only refreshes; the rebuild happens on the next UpdateLive.
			case 0 :
				m_bUpdateRoomData = true;
				break;
			case 1 :
				#region Finish
				#region Close Keyboard
				try
				{
					rsqKeyboard.I.Close();
				}
				catch(Exception)
				{
				}
				#endregion Close Keyboard



				// Loads the room's song and difficulty into the game data; iDiff also indexes the
				// per-difficulty score, combo and level arrays.
				AnyRoomUnit rObj = AnyRoomList.I.GetRoomWithRID( rsqApplication.I.CLIENT.RID );
				rsqFileMusicUnit music = rsqFileMusicPack.I.GetMusicUnit( rObj.m_MID );
				rsqGameData.I.SetCurrentBMSDifficulty( rObj.m_difficulty );


				int iEmbed = 0;
				if( music.m_bEmbed )
				{
					iEmbed = 1;
				}

				// The difficulty enum's integer value is used as an array index, e.g. index 2
				// reads m_maxScore[2].
				int iDiff = (int)rObj.m_difficulty;
				rsqGameData.I.SetGameMusicData(	music.GetPackName()		// pack name
												, music.GetMP3FileName()	// mp3 filename
												, music.GetBMSFileName(rObj.m_difficulty)	// bms filename
												, music.GetMID()		// mid
												, iEmbed				// embed
												, 1						// 1
												, music.m_maxScore[iDiff]	// maxScore
												, music.m_maxCombo[iDiff]	// maxCombo
												, music.m_difficulty[iDiff]	// difficulty
												, music.m_title			// title
												, music.m_singer		// singer
												, music.m_appVer		// app ver
												, music.m_category		// category
												, 100					// appRate
												, music.IsNeedToDownload() );			// download

				// Game entry itself happens on the next st_live frame.
				m_bEnterGame = true;

				rsqGameData.I.InitPlayData();

				// A player typing chat is moved to ST_LIVE so the flag above is seen.
				if( GetObjState() == (int)STATE.ST_INPUT_CHAT )
				{
					ChangeObjState( (int)STATE.ST_LIVE );
				}
				#endregion Finish
				break;
			case 2 :
				#region Host Left
				// 2 leaves directly without a popup.
				rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.MULTI_ROOMLIST, TUX_MENU_MOVE_TOWARD.BACKWARD, TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM_LIST );
				#endregion Host Left
				break;
			}
			#endregion switch result
		}
		catch(Exception)
		{
		}
	}
	#endregion ClientManager Callback




	#region Method
	/// <summary>
	/// Prepares and performs the switch to the game scene: collects memory, stops menu music, saves
	/// data, drops cached album images, sets online mode, resets play records and changes app
	/// state.
	/// </summary>
	private void EnterTheGame()
	{
		// Declaring extra memory pressure before the forced collection makes the runtime more
		// inclined to reclaim memory before the game scene loads.
		System.GC.AddMemoryPressure( rsqDefine.MEMORY_COLLETOR_SIZE );
		System.GC.Collect();

		#region Stop Menu BGM
		rsqSoundManager.I.SetMenuBgmStop();
		#endregion Stop Menu BGM

		#region Save
		// Both save stores are written before leaving the menu scene.
		rsqFileSaveData.I.Save();
		rsqFileSystem.I.Save();
		#endregion Save

		rsqFileAlbumImagePack.I.ClearAll();

		#region Change game state
		rsqGameData.I.SetGameMode( GAME_MODE.ONLINE_PLAY );
		#endregion Change game state

		AnyUserList_InArena.I.InitPlayRecord();

		mainToolBar.InitEvent_ReturnHome();
		// The toolbar home handler is released first so it cannot fire into this screen during the
		// game.
		rsqApplication.I.ChangeAppState( this, rsqDefine.LEVEL__MAIN_GAME );
	}


	#region File Downloader
	/// <summary>
	/// Completion callback passed to every download request here; completion is detected by the
	/// polling in UpdateBeyondState.
	/// </summary>
	public void CheckMusicFileDownload(object musicFile, string musicFileName)
	{
	}
	#endregion File Downloader.


	/// <summary>
	/// Async album-image callback: the texture is applied only if its key still equals the room's
	/// song id, so a late image for a previous song is dropped.
	/// </summary>
	private void UpdateMucisThumb(Texture2D texture, object loadKey)
	{
		try
		{
			AnyRoomUnit rObj = AnyRoomList.I.GetRoomWithRID( rsqApplication.I.CLIENT.RID );
			// loadKey is the MID string passed to GetAlbum in ReloadRoomData.
			if( loadKey.ToString() == rObj.m_MID )
			{
				musicInfo_Album.SetTexture( texture );
			}
		}
		catch(Exception)
		{
		}
	}


	/// <summary>
	/// Rebuilds the whole screen from the room and user lists: ready button, chat text, song info
	/// and download status, host controls and the four player slots. Returns false when the room or
	/// local user is missing, true otherwise, even if a section threw.
	/// </summary>
	private bool ReloadRoomData(bool bInit)
	{
		try
		{
			AnyRoomUnit rObj = AnyRoomList.I.GetRoomWithRID( rsqApplication.I.CLIENT.RID );
			AnyUser_InArena speaker = AnyUserList_InArena.I.GetUser_WithUID( rsqApplication.I.CLIENT.UID );

			// Each section has its own try block so a failure in one still lets the later ones
			// run.
			lock( readyBtnGroup )
			{
				try
				{
					#region Room And Speaker Check
					// These returns leave the whole method with false, before anything is shown.
					if( rObj == null )
					{
						return false;
					}
					if( speaker == null )
					{
						return false;
					}
					#endregion Room And Speaker Check


					// Role is taken from the user list on every rebuild.
					m_bHost = speaker.IsHost;


					#region ready
					readyBtnGroup.UnlockRender();
					readyBtnGroup.Show( true );

					// The server's ready flag for the local slot overrides the local one, and the
					// button is toggled only when it disagrees.
					AnyUser_InArena iObj = AnyUserList_InArena.I.GetUser( rsqApplication.I.CLIENT.m_iUserInRoom );
					if( iObj != null )
					{
						// reflect ready button.
						if( iObj.bReady )
						{
							m_bReady = true;
						}
						else
						{
							m_bReady = false;
						}
					}
					if( m_bReady && !button_Ready.IsOn() )
					{
						button_Ready.On();
					}
					else if( !m_bReady && button_Ready.IsOn() )
					{
						button_Ready.Off();
					}
					#endregion ready
				}
				catch(Exception)
				{
				}




				#region chat
				// The chat input shows the current draft on each rebuild.
				chatGroup.UnlockRender();
				chatGroup.Show();
				chatText.SetText( m_strChat );
				#endregion chat




				#region music data
				try
				{
					rsqFileMusicUnit music = rsqFileMusicPack.I.GetMusicUnit( rObj.m_MID );
					int iDiff = (int)rObj.m_difficulty;
					// A newly chosen song triggers a download request for its pack name; m_prevMID
					// prevents repeating it each rebuild.
					if( rObj.m_MID != m_prevMID &&
						music != null )
					{
						#region reset 
						m_prevMID = rObj.m_MID;

						rsqApplication.I.NATIVE.ForceDownloadFromBasicURL( music.GetPackName(), ".unity3d", FILE_DOWNLOAD_TYPE.ASSETBUNDLE, CheckMusicFileDownload );
						#endregion reset 
					}


					#region music
					selectedMusicGroup.UnlockRender();
					selectedMusicGroup.Hide();
					musicInfo_Album.Show( true );

					// "none" is used as the album key when no song is selected.
					string strMID = string.Empty;
					if( music == null )
						strMID = "none";
					else
						strMID = music.GetMID();

					// GetAlbum returns an image now and may later call UpdateMucisThumb with the
					// key.
					musicInfo_Album.SetTexture( rsqFileAlbumImagePack.I.GetAlbum( music, UpdateMucisThumb, (object)strMID ) );

					if( music != null )
					{
						#region if not null
						m_bSelectedMusic = true;

						// Level is clamped to 1..10 to stay inside the ten icons and colour
						// tables; e.g. level 0 shows one icon with colour index 0, level 12 shows
						// ten with index 9.
						int iDifficulty = music.m_difficulty[iDiff];
						if( iDifficulty < 1 )
							iDifficulty = 1;
						if( iDifficulty > 10 )
							iDifficulty = 10;

						// Example: level 4 shows icons 0..3 with colours at index 3 and hides
						// icons 4..9.
						for(int i = 0; i < iDifficulty; ++i)
						{
							musicInfo_Level[i].UnlockRender();
							musicInfo_Level[i].Show( true );
							musicInfo_Level[i].SetColor( color_LevelIcon_Base[ iDifficulty - 1 ] );
							musicInfo_Level[i].SetTintColor( color_LevelIcon_Hue[ iDifficulty - 1 ] );
						}
						for(int i = iDifficulty; i < 10; ++i)
						{
							musicInfo_Level[i].UnlockRender();
							musicInfo_Level[i].Hide();
						}
						// Only the icon matching the room's difficulty index is shown.
						for(int i = 0; i < 3; ++i)
						{
							if( i == iDiff )
								musicInfo_Difficylty[i].Show( true );
							else
								musicInfo_Difficylty[i].Hide();
						}

						musicInfo_Title.Show( true );
						musicInfo_Title.SetText( music.m_title );
						musicInfo_Singer.Show( true );
						musicInfo_Singer.SetText( music.m_singer );

						notSelectedMusic_TitleImage.UnlockRender();
						notSelectedMusic_TitleImage.Hide();
						notSelectedMusic_HandIcon.UnlockRender();
						notSelectedMusic_HandIcon.Hide();

						// Remembered so UpdateBeyondState can poll this file while downloading.
						m_prevMusicFileName = music.m_fileName;
						m_prevMID = rObj.m_MID;
						// Embedded songs need no file; downloaded songs are found in the documents
						// folder; otherwise the download is retried if failed or not started and
						// the banner is shown.
						if( music.m_bEmbed )
						{
							m_bDownloading = false;
							downloadInfoGroup.UnlockRender();
							downloadInfoGroup.Hide();
						}
						else if( rsqResource.I.IsFileExistInDocumentsFolder(music.m_fileName, ".unity3d") )
						{
							m_bDownloading = false;
							downloadInfoGroup.UnlockRender();
							downloadInfoGroup.Hide();
						}
						else
						{
							LOAD_PROCESS_STATUS status = rsqApplication.I.NATIVE.GetDirectDownloadStatus( music.m_fileName );
							if( status == LOAD_PROCESS_STATUS.FAIL ||
								status == LOAD_PROCESS_STATUS.NOT_START )
							{
								// retry...
								rsqApplication.I.NATIVE.ForceDownloadFromBasicURL( music.m_fileName, ".unity3d", FILE_DOWNLOAD_TYPE.ASSETBUNDLE, CheckMusicFileDownload );
							}

							#region show
							m_bDownloading = true;
							m_tCheckDownload = 0f;
							downloadInfoGroup.UnlockRender();
							downloadInfoGroup.Show( true );
							downloadInfoText.SetText( "음악 파일을 다운로드 하고 있습니다." );
							#endregion show
						}
						#endregion if not null
					}
					else
					{
						#region if null
						m_bSelectedMusic = false;

						// The no-song hint is shown only to the host, who can fix it.
						if( m_bHost )
						{
							notSelectedMusic_TitleImage.Show( true );
							notSelectedMusic_TitleImage.SetAlpha( 1f );
							notSelectedMusic_HandIcon.SetAlpha( 1f );
						}
						else
						{
							notSelectedMusic_TitleImage.UnlockRender();
							notSelectedMusic_TitleImage.Hide();
							notSelectedMusic_HandIcon.UnlockRender();
							notSelectedMusic_HandIcon.Hide();
						}

						for(int i = 0; i < 10; ++i)
						{
							musicInfo_Level[i].UnlockRender();
							musicInfo_Level[i].Hide();
						}
						for(int i = 0; i < 3; ++i)
						{
							musicInfo_Difficylty[i].Hide();
						}

						musicInfo_Title.Hide();
						musicInfo_Singer.Hide();
						#endregion if null
					}
					#endregion music
				}
				catch(Exception)
				{
				}
				#endregion music data




				// Only the host may open song selection; for guests the button is hidden and its
				// input locked.
				if( speaker.IsHost )
				{
					button_MusicSelect.UnlockRender();
					button_MusicSelect.UnlockUI();
					button_MusicSelect.Show( true );
					button_MusicSelect.Off();

					if( bInit )
					{
						musicAlbum_Border.Show( true );
						musicAlbum_Border.SetAlpha( 1f );
					}
				}
				else
				{
					button_MusicSelect.UnlockRender();
					button_MusicSelect.Hide( true );
					button_MusicSelect.LockUI();

					musicAlbum_Border.Hide( true );
				}




				#region player group
				// Per slot: a live user gets nickname, level, profile image and ready mark; a
				// non-live or missing user's group is hidden.
				for(int i = 0; i < 4; ++i)
				{
					AnyUser_InArena iObj_01 = AnyUserList_InArena.I.GetUser( i );
					if( iObj_01 != null )
					{
						#region if found.
						// A slot that was live at the previous rebuild is re-shown here before
						// being hidden below if it left.
						if( iObj_01.bLive || m_bUserLive_Prev[i] )
						{
							playerGroup[i].UnlockRender();
							playerGroup[i].Show( true );
						}

						if( iObj_01.bLive )
						{
							player_NickName[i].SetText( iObj_01.NickName );
							player_Level[i].SetText( "Lv. "+iObj_01.Level );
							if( bInit )
							{
								player_Chat[i].SetText( GetChatText( i ) );
							}

							#region player profile image
							if( iObj_01.NickName != null )
							{
								// The nickname's hash is the serial passed with the character code
								// to pick the profile image.
								int iSerial = iObj_01.NickName.GetHashCode();
								switch( i )
								{
								case 0 : player_Profile[0].SetTexture( rsqFileProfileImage.I.GetImage(iObj_01.CharacterCode, iSerial) ); break;
								case 1 : player_Profile[1].SetTexture( rsqFileProfileImage.I.GetImage(iObj_01.CharacterCode, iSerial) ); break;
								case 2 : player_Profile[2].SetTexture( rsqFileProfileImage.I.GetImage(iObj_01.CharacterCode, iSerial) ); break;
								case 3 : player_Profile[3].SetTexture( rsqFileProfileImage.I.GetImage(iObj_01.CharacterCode, iSerial) ); break;
								}
							}
							else
							{
								// Without a nickname the serial falls back to 0.
								int iSerial = 0;
								switch( i )
								{
								case 0 : player_Profile[0].SetTexture( rsqFileProfileImage.I.GetImage(iObj_01.CharacterCode, iSerial) ); break;
								case 1 : player_Profile[1].SetTexture( rsqFileProfileImage.I.GetImage(iObj_01.CharacterCode, iSerial) ); break;
								case 2 : player_Profile[2].SetTexture( rsqFileProfileImage.I.GetImage(iObj_01.CharacterCode, iSerial) ); break;
								case 3 : player_Profile[3].SetTexture( rsqFileProfileImage.I.GetImage(iObj_01.CharacterCode, iSerial) ); break;
								}
							}
							#endregion player profile image
							playerGroup[i].Show( true );

							if( iObj_01.bReady )
							{
								player_ReadyMark[i].UnlockRender();
								player_ReadyMark[i].Show( true );
							}
							else
							{
								player_ReadyMark[i].UnlockRender();
								player_ReadyMark[i].Hide();
							}
						}
						else
						{
							playerGroup[i].Hide();
						}

						// Stored so the next rebuild knows which slots were live before.
						m_bUserLive_Prev[i] = iObj_01.bLive;
						#endregion if found.
					}
					else
					{
						#region if not found
						playerGroup[i].Hide();
						m_bUserLive_Prev[i] = false;
						#endregion if not found
					}
				}
				#endregion player group




				#region background curtain
				// Initial rebuilds reset the ready borders to full alpha and zero relative alpha.
				if( bInit )
				{
					readyBtnBorder_1.UnlockRender();
					readyBtnBorder_1.Show( true );
					readyBtnBorder_1.SetAlpha( 1f );
					readyBtnBorder_1.SetRelativeAlpha( 0f );

					readyBtnBorder_2.UnlockRender();
					readyBtnBorder_2.Show( true );
					readyBtnBorder_2.SetAlpha( 1f );
					readyBtnBorder_2.SetRelativeAlpha( 0f );
				}
				#endregion background curtain
			}
		}
		catch(Exception)
		{
		}

		// Also reached after a swallowed exception, so true does not guarantee every section ran.
		return true;
	}


	#region profile image update
	/// <summary>
	/// Applies a loaded profile image to slot 0 only when the image is non-null and the key is the
	/// one for this slot; the other three work the same way for slots 1..3.
	/// </summary>
	private void UpdatePlayerProfile_1( Texture2D image, int iProfile, object loadKey )
	{
		try
		{
			if( image != null &&
				player_Profile[0] != null &&
				loadKey.ToString() == "ChatRoom_Profile1" )
			{
				player_Profile[0].SetTexture( image );
			}
		}
		catch(Exception)
		{
		}
	}


	private void UpdatePlayerProfile_2( Texture2D image, int iProfile, object loadKey )
	{
		try
		{
			if( image != null &&
				player_Profile[1] != null &&
				loadKey.ToString() == "ChatRoom_Profile2" )
			{
				player_Profile[1].SetTexture( image );
			}
		}
		catch(Exception)
		{
		}
	}


	private void UpdatePlayerProfile_3( Texture2D image, int iProfile, object loadKey )
	{
		try
		{
			if( image != null &&
				player_Profile[2] != null &&
				loadKey.ToString() == "ChatRoom_Profile3" )
			{
				player_Profile[2].SetTexture( image );
			}
		}
		catch(Exception)
		{
		}
	}


	private void UpdatePlayerProfile_4( Texture2D image, int iProfile, object loadKey )
	{
		try
		{
			if( image != null &&
				player_Profile[3] != null &&
				loadKey.ToString() == "ChatRoom_Profile4" )
			{
				player_Profile[3].SetTexture( image );
			}
		}
		catch(Exception)
		{
		}
	}
	#endregion profile image update




	#region chat
	/// <summary>
	/// Stores a chat under the sender's slot: an existing entry for that slot is overwritten with
	/// its timer reset to 0, otherwise a new one is added; a refresh is requested either way.
	/// </summary>
	private void AddChatData(string chat, int chatUID)
	{
		AnyUser_InArena speaker = AnyUserList_InArena.I.GetUser_WithUID(chatUID);

		// chatUID is a user UID; it is converted to the slot number that indexes the chat bubbles.
		scnTUXSubProc_ChatRoom_ChatData cObj = m_lChat.Find(a=>a.m_iUserNumber==speaker.UserNumber);

		if( cObj != null )
		{
			cObj.m_chat = chat;
			cObj.m_iUserNumber = speaker.UserNumber;
			cObj.m_tElapsed = 0f;
		}
		else
		{
			m_lChat.Add( new scnTUXSubProc_ChatRoom_ChatData(chat, speaker.UserNumber) );
		}

		m_bUpdateRoomData = true;
	}


	/// <summary>
	/// Returns the stored chat for a slot, or an empty string when none is stored.
	/// </summary>
	private string GetChatText(int userNumber)
	{
		scnTUXSubProc_ChatRoom_ChatData cObj = m_lChat.Find(a=>a.m_iUserNumber==userNumber);

		if( cObj != null )
		{
			return cObj.m_chat;
		}

		return string.Empty;
	}
	#endregion chat
	#endregion Method
}
