/*
 * Drives a network test screen as a state machine: the login, connect and register steps, the room
 * list, a room with chat and a ready toggle, then game loading, play and results. Each STATE value
 * is registered with a handler in Initialize, and OnGUI switches on the same current state to draw
 * the matching screen. The IMGUI buttons send requests through rsqApplication.I.CLIENT and then
 * change state. The state handlers poll the client's GetResult until it leaves PROCESS. Client
 * callbacks registered in st_ready move the machine through the game phases when the server
 * reports a sync result.
 */
using UnityEngine;
using System.Collections.Generic;

public class scnNetTest_Master : rsqUnity
{
	/// <summary>
	/// Each value is both a handler id passed to AddState and a case in OnGUI, so a new state needs
	/// an entry in both places or it draws as "Error".
	/// </summary>
	enum STATE
	{
		ST_READY						= 0,
		ST_CONNECT_BROUTER				= 1,
		ST_REGIST_UID					= 2,
		ST_LIVE_IN_ROOM_LIST			= 3,
		ST_CREATE_ROOM					= 4,
		ST_JOIN_TO_ROOM					= 5,
		ST_LIVE_IN_ROOM					= 6,
		ST_GAME_LOADING					= 7,
		ST_LIVE_IN_GAME					= 8,
		ST_GAME_RESULT					= 9,
		ST_EXIT_FROM_ROOM				= 10,
		ST_EXIT_FROM_BROUTER			= 11,
		ST_LIVE_OUT						= 12,
	};

	/// <summary>
	/// Shows the rolling log that AddDebugText rebuilds on every call.
	/// </summary>
	public GUIText debugText;

	Rect m_rect;

	/// <summary>
	/// Holds at most 20 entries, because AddDebugText drops the oldest one when a 21st is added.
	/// </summary>
	List<string> m_lDebug 			= new List<string>();
	/// <summary>
	/// m_ID and m_NickName are bound to the login text fields and sent by st_regist_uid.
	/// </summary>
	string m_ID						= string.Empty;
	string m_NickName				= string.Empty;
	string m_UID					= string.Empty;

	/// <summary>
	/// Rebuilt at the start of every OnGUI call from the current screen size, so the layout follows
	/// resolution changes.
	/// </summary>
	GUILayoutOption[] m_boxOptions	= new GUILayoutOption[4];
	GUILayoutOption[] m_component	= new GUILayoutOption[2];

	#region Room
	Vector2 m_scroll_RoomList;
	List<string> m_lChat			= new List<string>();
	Vector2 m_scroll_Chat;

	string m_strChat				= string.Empty;

	/// <summary>
	/// The MID text and the difficulty are always broadcast together, so a difficulty button also
	/// resends whatever MID is typed.
	/// </summary>
	string m_nextMID				= string.Empty;
	BMS_DIFFICULTY m_curDiff		= BMS_DIFFICULTY.HARD;
	Vector2 m_scroll_User;

	/// <summary>
	/// Starts true, but st_live_in_room sets it to false when the room is entered. Draw_Room uses
	/// it to choose between the "Ready To Game" and "Cancel Ready" buttons.
	/// </summary>
	bool bReady						= true;
	#endregion

	#region Game
	/// <summary>
	/// Running total for the current game. It is reset to 0 when loading starts and sent in full
	/// after each hit button.
	/// </summary>
	int m_score;
	#endregion

	/// <summary>
	/// Registers one handler per STATE id and starts in ST_READY, where the login form is drawn.
	/// </summary>
	protected override void Initialize()
	{
		useGUILayout = true;
		AddState(	(int)STATE.ST_READY, 					new STATE_FUNC(st_ready));
		AddState(	(int)STATE.ST_CONNECT_BROUTER, 			new STATE_FUNC(st_connect_brouter));
		AddState(	(int)STATE.ST_REGIST_UID, 				new STATE_FUNC(st_regist_uid));
		AddState(	(int)STATE.ST_LIVE_IN_ROOM_LIST, 		new STATE_FUNC(st_live_in_room_list));
		AddState(	(int)STATE.ST_CREATE_ROOM, 				new STATE_FUNC(st_create_room));
		AddState(	(int)STATE.ST_JOIN_TO_ROOM, 			new STATE_FUNC(st_join_to_room));
		AddState(	(int)STATE.ST_LIVE_IN_ROOM, 			new STATE_FUNC(st_live_in_room));
		AddState(	(int)STATE.ST_GAME_LOADING,				new STATE_FUNC(st_game_loading));
		AddState(	(int)STATE.ST_LIVE_IN_GAME, 			new STATE_FUNC(st_live_in_game));
		AddState(	(int)STATE.ST_GAME_RESULT, 				new STATE_FUNC(st_game_result));
		AddState(	(int)STATE.ST_EXIT_FROM_ROOM, 			new STATE_FUNC(st_exit_from_room));
		AddState(	(int)STATE.ST_EXIT_FROM_BROUTER, 		new STATE_FUNC(st_exit_from_brouter));
		AddState(	(int)STATE.ST_LIVE_OUT, 				new STATE_FUNC(st_live_out));

		SetStartState((int)STATE.ST_READY);
	}

	/// <summary>
	/// Registers the chat and sync callbacks on the client. The machine then waits here until the
	/// Connect button in Draw_LoginForm changes state.
	/// </summary>
	void st_ready()
	{
		if( m_bFirstFrame ==true )
		{
			rsqApplication.I.CLIENT.SetChatEvent(new FUNC_CLIENT_EVENT_STRING(AddChatLog));
			
			rsqApplication.I.CLIENT.SetSync_ReadyInLobbyEvent(new FUNC_CLIENT_EVENT_INT(SyncResult_ReadyInLobby));
			rsqApplication.I.CLIENT.SetSync_ReadyInGameEvent(new FUNC_CLIENT_EVENT_INT(SyncResult_ReadyInGame));
			rsqApplication.I.CLIENT.SetSync_ReadyInGameEndEvent(new FUNC_CLIENT_EVENT_INT(SyncResult_ReadyInGameEnd));
			rsqApplication.I.CLIENT.SetSync_ReadyInGameResultEvent(new FUNC_CLIENT_EVENT_INT(SyncResult_ReadyInGameResult));

		}
	}

	/// <summary>
	/// Sends the connect request in the m_bFirstFrame branch and then polls on later calls while
	/// the result is PROCESS. Success moves on to UID registration. Failure or an exception returns
	/// to the login form.
	/// </summary>
	void st_connect_brouter()
	{
		try
		{
			if( m_bFirstFrame ==true )
			{
				rsqApplication.I.CLIENT.ConnectToAnyBrouter();
				AddDebugText("Start Connect To Gateway");
			}
			
			if( rsqApplication.I.CLIENT.GetResult() !=ANY_NET_RESULT.PROCESS )
			{
				if( rsqApplication.I.CLIENT.GetResult() ==ANY_NET_RESULT.SUCCESS )
				{
					AddDebugText("Connect Complete To AnyBrouter");
					ChangeObjState( (int)STATE.ST_REGIST_UID, 0.0f, false );
				}
				else
				{
					AddDebugText("Connect Fail To AnyBrouter");
					ChangeObjState( (int)STATE.ST_READY, 0.0f, false );
				}

				// Clears the consumed result so the next state polls a fresh one and does not act
				// on this connect outcome.
				rsqApplication.I.CLIENT.InitResult();
			}
		}
		catch (System.Exception e)
		{
			// Any exception from the connect call or the polling drops back to the login form,
			// with no debug line.
			ChangeObjState( (int)STATE.ST_READY, 0.0f, false );
		}
	}

	/// <summary>
	/// Registers with the ID and nickname from the login form, using the same poll-then-InitResult
	/// pattern as the connect step. Success leads to the room list and failure to login.
	/// </summary>
	void st_regist_uid()
	{
		if( m_bFirstFrame ==true )
		{
			rsqApplication.I.CLIENT.RegistToAnyBrouter(m_ID, m_NickName);
			AddDebugText("Start Connect To Gateway");
		}

		if( rsqApplication.I.CLIENT.GetResult() !=ANY_NET_RESULT.PROCESS )
		{
			if( rsqApplication.I.CLIENT.GetResult() ==ANY_NET_RESULT.SUCCESS )
			{
				AddDebugText("Connect Complete Regist [UID : " + rsqApplication.I.CLIENT.UID + "]");
				ChangeObjState( (int)STATE.ST_LIVE_IN_ROOM_LIST, 0.0f, false );
			}
			else
			{
				AddDebugText("Connect Fail Regist");
				ChangeObjState( (int)STATE.ST_READY, 0.0f, false );
			}

			rsqApplication.I.CLIENT.InitResult();
		}
	}

	/// <summary>
	/// Does nothing per frame; this state is left only through the Create or Join buttons in
	/// Draw_RoomList.
	/// </summary>
	void st_live_in_room_list()
	{
		if( m_bFirstFrame ==true )
		{
		}
	}

	/// <summary>
	/// Draw_RoomList already sent the create request before switching here, so this state only
	/// polls. Success enters the room; any other non-PROCESS result returns to the list.
	/// </summary>
	void st_create_room()
	{
		if( rsqApplication.I.CLIENT.GetResult() !=ANY_NET_RESULT.PROCESS )
		{
			if( rsqApplication.I.CLIENT.GetResult() ==ANY_NET_RESULT.SUCCESS )
			{
				ChangeObjState( (int)STATE.ST_LIVE_IN_ROOM, 0.0f, false );
			}
			else
			{
				ChangeObjState( (int)STATE.ST_LIVE_IN_ROOM_LIST, 0.0f, false );
			}
		}
	}

	/// <summary>
	/// Mirrors st_create_room for the join request made by a room's Join button.
	/// </summary>
	void st_join_to_room()
	{
		if( rsqApplication.I.CLIENT.GetResult() !=ANY_NET_RESULT.PROCESS )
		{
			if( rsqApplication.I.CLIENT.GetResult() ==ANY_NET_RESULT.SUCCESS )
			{
				ChangeObjState( (int)STATE.ST_LIVE_IN_ROOM, 0.0f, false );
			}
			else
			{
				ChangeObjState( (int)STATE.ST_LIVE_IN_ROOM_LIST, 0.0f, false );
			}
		}
	}

	/// <summary>
	/// On entry, clears the ready flag and the chat log so a new room starts unready with an empty
	/// chat.
	/// </summary>
	void st_live_in_room()
	{
		if( m_bFirstFrame == true )
		{
			bReady				= false;
			m_lChat.Clear();
		}

		// If the dedicated connection is lost while in the room, this returns to the room list,
		// checked on every call.
		if( rsqApplication.I.CLIENT.IsConnected(NET_CONNECT_TYPE.DEDICATED) ==false )
		{
			ChangeObjState( (int)STATE.ST_LIVE_IN_ROOM_LIST, 0.0f, false );
		}
	}

	/// <summary>
	/// Zeroes the score before play so each game's cumulative total starts fresh.
	/// </summary>
	void st_game_loading()
	{
		if( m_bFirstFrame ==true )
		{
			m_score						= 0;
		}
	}

	void st_live_in_game()
	{
	}

	void st_game_result()
	{
	}

	void st_exit_from_room()
	{
	}

	void st_exit_from_brouter()
	{
	}

	void st_live_out()
	{
	}

	void AddDebugText( string addedText )
	{
		m_lDebug.Add(addedText);
		if( m_lDebug.Count >20 )
		{
			m_lDebug.RemoveAt(0);
		}

		debugText.text		= string.Empty;
		for( int i =0; i < m_lDebug.Count; ++i )
		{
			debugText.text	+= m_lDebug[i] + "\n";
		}
	}

	void OnGUI()
	{
		// Insets the layout 60 px from the left and 30 px from the top. On a 1280x720 screen this
		// gives a 1220x690 area, and boxes 1190 px wide.
		m_rect				= new Rect(60f, 30f, Screen.width-60f, Screen.height - 30f);
		m_boxOptions[0]		= GUILayout.MinWidth(m_rect.width-30f);
		m_boxOptions[1]		= GUILayout.MaxWidth(m_rect.width-30f);
		m_boxOptions[2]		= GUILayout.MinHeight(m_rect.height);
		m_boxOptions[3]		= GUILayout.MaxHeight(m_rect.height);

		m_component[0]		= GUILayout.MinHeight(20f);
		m_component[1]		= GUILayout.MaxHeight(40f);

		try
		{
			GUILayout.BeginArea(m_rect);
			GUILayout.BeginVertical(m_boxOptions);

			GUILayout.Space(20f);

			// Chooses the screen from the current state; the states that only wait on the network
			// show a plain message.
			switch((STATE)GetObjState() )
			{
			case STATE.ST_READY:
				Draw_LoginForm(m_rect);
				break;

			case STATE.ST_CONNECT_BROUTER:
				Draw_Msg(m_rect, "Login To AnyBrouter");
				break;

			case STATE.ST_REGIST_UID:
				Draw_Msg(m_rect, "Regist To Brouter");
				break;

			case STATE.ST_LIVE_IN_ROOM_LIST:
				Draw_RoomList(m_rect);
				break;

			case STATE.ST_CREATE_ROOM:
				Draw_Msg(m_rect, "Create Room");
				break;

			case STATE.ST_JOIN_TO_ROOM:
				Draw_Msg(m_rect, "Joint To Room");
				break;

			case STATE.ST_LIVE_IN_ROOM:
				Draw_Room(m_rect);
				break;

			case STATE.ST_GAME_LOADING:
				Draw_Loading(m_rect);
				break;

			case STATE.ST_LIVE_IN_GAME:
				Draw_Game(m_rect);
				break;

			case STATE.ST_GAME_RESULT:
				Draw_Result(m_rect);
				break;

			case STATE.ST_EXIT_FROM_ROOM:
				Draw_Msg(m_rect, "Exit From Room");
				break;

			case STATE.ST_EXIT_FROM_BROUTER:
				Draw_Msg(m_rect, "Exit From Brouter");
				break;

			case STATE.ST_LIVE_OUT:
				Draw_Msg(m_rect, "End");
				break;

			default:
				Draw_Msg(m_rect, "Error");
				break;
			}

			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
		catch (System.Exception e)
		{

		}
	}

	/// <summary>
	/// Text fields edit m_ID and m_NickName in place each frame; Connect only switches state and
	/// the request itself is sent by st_connect_brouter.
	/// </summary>
	void Draw_LoginForm(Rect rect)
	{
		m_ID				= GUILayout.TextField(m_ID, m_component);
		GUILayout.Space(10f);
		m_NickName			= GUILayout.TextField(m_NickName, m_component);
		GUILayout.Space(20f);
		if (GUILayout.Button("Connect", m_component))
		{
			ChangeObjState( (int)STATE.ST_CONNECT_BROUTER );
		}
	}

	void Draw_Msg(Rect rect, string msg)
	{
		GUILayout.Space(50f);
		GUILayout.Label(msg, m_component);
	}

	/// <summary>
	/// Create sends the request first and then enters ST_CREATE_ROOM, which polls its result. Each
	/// listed room gets a Join button that works the same way.
	/// </summary>
	void Draw_RoomList(Rect rect)
	{
		if( GUILayout.Button("Create Room") )
		{
			rsqApplication.I.CLIENT.RequestCreateRoom();
			ChangeObjState( (int)STATE.ST_CREATE_ROOM );
		}

		GUILayout.Space(10f);

		// Gives the list all but 100 px of the area height, leaving room for the Create button and
		// spacing above it.
		GUILayoutOption[] scrollOptions		= new GUILayoutOption[2];
		scrollOptions[0]					= GUILayout.MinHeight(m_rect.height-100f);
		scrollOptions[1]					= GUILayout.MaxHeight(m_rect.height-100f);
		m_scroll_RoomList					= GUILayout.BeginScrollView(m_scroll_RoomList, false, true, scrollOptions);

		// Reads the room count from AnyRoomList on each pass, so the list follows updates from the
		// network as they arrive.
		for( int i =0; i < AnyRoomList.I.GetRoomList().Count; ++i )
		{
			GUILayout.BeginHorizontal(m_component);
			GUILayout.Label("[" + AnyRoomList.I.GetRoom(i).m_iRoom + "] : " + AnyRoomList.I.GetRoom(i).m_name);
			GUILayout.Label(AnyRoomList.I.GetRoom(i).m_stRoom + "/" + AnyRoomList.I.GetRoom(i).m_MID);
			if( GUILayout.Button("Join") )
			{
				rsqApplication.I.CLIENT.RequestJoinToRoom(AnyRoomList.I.GetRoom(i));
				ChangeObjState( (int)STATE.ST_JOIN_TO_ROOM );
			}
			GUILayout.EndHorizontal();
			GUILayout.Space(2f);
		}

		GUILayout.EndScrollView();
	}

	/// <summary>
	/// Draws the current room's header, MID and difficulty controls, the ready toggle, the chat
	/// panel, and a side list of the four user slots.
	/// </summary>
	void Draw_Room(Rect rect)
	{
		AnyRoomUnit curRoom		= AnyRoomList.I.GetRoomWithRID(rsqApplication.I.CLIENT.RID);

		string strRoomName		= "None : " + rsqApplication.I.CLIENT.RID;
		string strMID			= "none";
		BMS_DIFFICULTY diff		= BMS_DIFFICULTY.EASY;

		// When no room matches the client's RID, the header shows "None : " with the RID, MID
		// "none" and EASY.
		if( curRoom !=null )
		{
			strRoomName			= curRoom.m_name;
			strMID				= curRoom.m_MID;
			diff				= curRoom.m_difficulty;
		}

		GUILayoutOption[] chatPosOptions	= new GUILayoutOption[2];
		chatPosOptions[0]					= GUILayout.MinHeight(m_rect.height-130f);
		chatPosOptions[1]					= GUILayout.MaxHeight(m_rect.height-130f);

		GUILayoutOption[] chatLeftOptions	= new GUILayoutOption[2];
		chatLeftOptions[0]					= GUILayout.MinWidth(m_rect.width * 0.7f);
		chatLeftOptions[1]					= GUILayout.MinWidth(m_rect.width * 0.7f);

		GUILayoutOption[] chatScrollOptions	= new GUILayoutOption[2];
		chatScrollOptions[0]				= GUILayout.MinHeight(m_rect.height-170f);
		chatScrollOptions[1]				= GUILayout.MinHeight(m_rect.height-170f);

		GUILayoutOption[] chatInOptions		= new GUILayoutOption[2];
		chatInOptions[0]					= GUILayout.MinHeight(40f);
		chatInOptions[1]					= GUILayout.MinHeight(40f);

		GUILayoutOption[] chatSendOptions	= new GUILayoutOption[3];
		chatSendOptions[0]					= GUILayout.MinWidth(m_rect.width * 0.7f*0.8f);
		chatSendOptions[1]					= GUILayout.MinHeight(40f);
		chatSendOptions[2]					= GUILayout.MinHeight(40f);

		GUILayoutOption[] chatRightOptions	= new GUILayoutOption[2];
		chatRightOptions[0]					= GUILayout.MinWidth(m_rect.width * 0.3f);
		chatRightOptions[1]					= GUILayout.MinWidth(m_rect.width * 0.3f);

		GUILayoutOption[] chatMidOptions	= new GUILayoutOption[1];
		chatMidOptions[0]					= GUILayout.MinWidth(m_rect.width * 0.7f*0.8f);

		GUILayout.Label("<" + strRoomName + "> : " + strMID + "(" + diff + ")");
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal(m_component);
		m_nextMID						= GUILayout.TextField(m_nextMID, chatMidOptions);
		if( GUILayout.Button("MID Change") )
		{
			rsqApplication.I.CLIENT.BroadCast_ChangeRoomData(m_nextMID, m_curDiff);
		}
		GUILayout.Space(5f);
		// Each difficulty button stores the new value before broadcasting, so the broadcast
		// carries the chosen difficulty.
		if( GUILayout.Button("EASY") )
		{
			m_curDiff = BMS_DIFFICULTY.EASY;
			rsqApplication.I.CLIENT.BroadCast_ChangeRoomData(m_nextMID, m_curDiff);
		}
		if( GUILayout.Button("NORMAL") )
		{
			m_curDiff = BMS_DIFFICULTY.NORMAL;
			rsqApplication.I.CLIENT.BroadCast_ChangeRoomData(m_nextMID, m_curDiff);
		}
		if( GUILayout.Button("HARD") )
		{
			m_curDiff = BMS_DIFFICULTY.HARD;
			rsqApplication.I.CLIENT.BroadCast_ChangeRoomData(m_nextMID, m_curDiff);
		}
		GUILayout.EndHorizontal();
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal(m_component);
		if( GUILayout.Button("Exit From Room") )
		{
			rsqApplication.I.CLIENT.ExitFromRoom(false);
		}
		// Flips bReady and sends the new value. The server's reply comes back through
		// SyncResult_ReadyInLobby.
		if( bReady == false )
		{
			if( GUILayout.Button("Ready To Game") )
			{
				bReady			= true;
				rsqApplication.I.CLIENT.Sync_ReadyInLobby(bReady);
			}
		}
		else
		{
			if( GUILayout.Button("Cancel Ready") )
			{
				bReady			= false;
				rsqApplication.I.CLIENT.Sync_ReadyInLobby(bReady);
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.Space(5f);

		GUILayout.Space(10f);
		
		GUILayout.BeginHorizontal(chatPosOptions);

		GUILayout.BeginVertical(chatLeftOptions);

		// Shows every line in m_lChat; AddChatLog fills it and st_live_in_room clears it on entry.
		m_scroll_Chat				= GUILayout.BeginScrollView(m_scroll_Chat, false, true, chatScrollOptions);
		for( int i =0 ; i < m_lChat.Count; ++i )
		{
			GUILayout.Label(m_lChat[i], m_component);
		}
		GUILayout.EndScrollView();

		GUILayout.BeginHorizontal(chatInOptions);
		m_strChat					= GUILayout.TextField(m_strChat, chatSendOptions);
		if( GUILayout.Button("Send") )
		{
			rsqApplication.I.CLIENT.BroadCast_Chat(m_strChat);
		}
		GUILayout.EndHorizontal();

		GUILayout.EndVertical();

		m_scroll_User				= GUILayout.BeginScrollView(m_scroll_User, false, true, chatRightOptions);
		// Walks the four fixed arena slots and lists only those with bLive set, marking ready
		// users.
		for( int i =0 ; i < 4; ++i )
		{
			AnyUser_InArena user	= AnyUserList_InArena.I.GetUser(i);
			if( user.bLive == true )
			{
				if( user.bReady == true )
				{
					GUILayout.Label("[" + i + "] " + user.NickName + "(Ready)");
				}
				else
				{
					GUILayout.Label("[" + i + "] " + user.NickName);
				}
				GUILayout.Space(10f);
			}
		}
		GUILayout.EndScrollView();

		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// "Loading Complete" reports readiness with Sync_ReadyInGame; SyncResult_ReadyInGame moves to
	/// play once the result is 1.
	/// </summary>
	void Draw_Loading(Rect rect)
	{
		GUILayout.Label("Game Loading....");
		GUILayout.Space(10f);
		if( GUILayout.Button("Loading Complete") )
		{
			rsqApplication.I.CLIENT.Sync_ReadyInGame();
		}
		GUILayout.Space(10f);

		for( int i =0 ; i < 4; ++i )
		{
			AnyUser_InArena user	= AnyUserList_InArena.I.GetUser(i);
			if( user.bLive == true )
			{
				if( user.bReady == true )
				{
					GUILayout.Label("[" + user.UserNumber + "] (Loading Complete) " + user.NickName);
				}
				else
				{
					GUILayout.Label("[" + user.UserNumber + "] " + user.NickName);
				}
			}
		}
	}

	/// <summary>
	/// Hit buttons add to the running score and send the new total. "Game End" reports the final
	/// values, and the right column shows live standings.
	/// </summary>
	void Draw_Game(Rect rect)
	{
		GUILayoutOption[] chatPosOptions	= new GUILayoutOption[2];
		chatPosOptions[0]					= GUILayout.MinHeight(m_rect.height-170f);
		chatPosOptions[1]					= GUILayout.MaxHeight(m_rect.height-170f);

		GUILayoutOption[] chatLeftOptions	= new GUILayoutOption[2];
		chatLeftOptions[0]					= GUILayout.MinWidth(m_rect.width * 0.7f);
		chatLeftOptions[1]					= GUILayout.MinWidth(m_rect.width * 0.7f);

		GUILayoutOption[] chatScrollOptions	= new GUILayoutOption[2];
		chatScrollOptions[0]				= GUILayout.MinHeight(40f);
		chatScrollOptions[1]				= GUILayout.MinHeight(40f);

		GUILayoutOption[] chatRightOptions	= new GUILayoutOption[2];
		chatRightOptions[0]					= GUILayout.MinWidth(m_rect.width * 0.3f);
		chatRightOptions[1]					= GUILayout.MinWidth(m_rect.width * 0.3f);

		GUILayoutOption[] chatInOptions		= new GUILayoutOption[2];
		chatInOptions[0]					= GUILayout.MinHeight(40f);
		chatInOptions[1]					= GUILayout.MinHeight(40f);

		GUILayout.BeginHorizontal(chatInOptions);
		if( GUILayout.Button("Exit") )
		{
		}

		if( GUILayout.Button("Game End") )
		{
			// Sends the current total along with fixed rank and number arguments;
			// SyncResult_ReadyInGameEnd handles the reply.
			rsqApplication.I.CLIENT.Sync_ReadyInGameEnd(m_score, PLAY_RANK.C, 9875);
		}
		GUILayout.EndHorizontal();

		GUILayout.Space(10f);

		GUILayout.BeginHorizontal(chatPosOptions);

		GUILayout.BeginVertical(chatLeftOptions);
		// The total is cumulative: Excellent then Great sends 130 and then 230.
		if( GUILayout.Button("Excellent 130") )
		{
			m_score					+= 130;
			rsqApplication.I.CLIENT.SendCurrentScore(m_score);
		}
		if( GUILayout.Button("Great 100") )
		{
			m_score					+= 100;
			rsqApplication.I.CLIENT.SendCurrentScore(m_score);
		}
		if( GUILayout.Button("Fast & Slow 50") )
		{
			m_score					+= 50;
			rsqApplication.I.CLIENT.SendCurrentScore(m_score);
		}
		GUILayout.EndVertical();

		GUILayout.Space(5f);

		GUILayout.BeginVertical(chatRightOptions);

		// The place shown is the slot index plus one in the sorted array; empty slots are skipped
		// but still count toward later places.
		AnyUser_InArena[] sortedUser	= AnyUserList_InArena.I.GetSortedUserList();
		for( int i =0 ; i < 4; ++i )
		{
			if( sortedUser[i].bLive == true )
			{
				GUILayout.Label("[" + (i+1) + "] " + sortedUser[i].NickName + " - " + sortedUser[i].Score);
				GUILayout.Space(5f);
			}
		}

		GUILayout.EndVertical();

		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Sorts the arena users and lists their score, rank and combo rate. "Back To Lobby" sends a
	/// sync that SyncResult_ReadyInGameResult answers.
	/// </summary>
	void Draw_Result(Rect rect)
	{
		GUILayout.Label("Game Result....");
		GUILayout.Space(10f);
		if( GUILayout.Button("Back To Lobby") )
		{
			rsqApplication.I.CLIENT.Sync_ReadyToReturnLobby();
		}
		GUILayout.Space(10f);

		// Sort runs before GetSortedUserList so the places reflect the final scores.
		AnyUserList_InArena.I.Sort();
		AnyUser_InArena[] sortedUser	= AnyUserList_InArena.I.GetSortedUserList();

		for( int i =0 ; i < 4; ++i )
		{
			if( sortedUser[i].bLive == true )
			{
				if( sortedUser[i].bReady == true )
				{
					// ComboRate is shown as its hundreds and remainder joined by a dot, so 4520
					// prints as "45.20".
					GUILayout.Label("[" + (i+1) + "] Ready : " + sortedUser[i].NickName + " - " + sortedUser[i].Score + "[" + sortedUser[i].Rank + " " + sortedUser[i].ComboRate/100 + "." + sortedUser[i].ComboRate%100+ "]");
				}
				else
				{
					GUILayout.Label("[" + (i+1) + "] : " + sortedUser[i].NickName + " - " + sortedUser[i].Score + "[" + sortedUser[i].Rank + " " + sortedUser[i].ComboRate/100 + "." + sortedUser[i].ComboRate%100+ "]");
				}

				GUILayout.Space(5f);
			}
		}
	}

	/// <summary>
	/// Resolves the sender's UID to a nickname through the arena user list and falls back to
	/// "&lt;Unknown&gt;" when the sender is not found.
	/// </summary>
	public void AddChatLog(int senderID, string msg)
	{
		AnyUser_InArena user	= AnyUserList_InArena.I.GetUser_WithUID(senderID);
		if( user !=null )
		{
			m_lChat.Add(user.NickName + " : " + msg);
		}
		else
		{
			m_lChat.Add("<Unknown> : " + msg);
		}
	}

	/// <summary>
	/// Result 1 means all are ready and starts loading, 2 returns to the room list, and 0 or any
	/// other value keeps the current state.
	/// </summary>
	public void SyncResult_ReadyInLobby(int sender, int result)
	{
		switch(result)
		{
		case 0:
			break;

		case 1:
			ChangeObjState( (int)STATE.ST_GAME_LOADING );
			break;

		case 2:
			ChangeObjState( (int)STATE.ST_LIVE_IN_ROOM_LIST );
			break;
		}
	}

	/// <summary>
	/// Result 1 starts play, 2 returns to the room list, and other values are ignored.
	/// </summary>
	public void SyncResult_ReadyInGame(int sender, int result)
	{
		switch(result)
		{
		case 0:
			break;

		case 1:
			ChangeObjState( (int)STATE.ST_LIVE_IN_GAME );
			break;

		case 2:
			ChangeObjState( (int)STATE.ST_LIVE_IN_ROOM_LIST );
			break;
		}
	}

	/// <summary>
	/// Result 1 shows the results screen, 2 returns to the room list, and other values are ignored.
	/// </summary>
	public void SyncResult_ReadyInGameEnd(int sender, int result)
	{
		switch(result)
		{
		case 0:
			break;

		case 1:
			ChangeObjState( (int)STATE.ST_GAME_RESULT );
			break;

		case 2:
			ChangeObjState( (int)STATE.ST_LIVE_IN_ROOM_LIST );
			break;
		}
	}

	/// <summary>
	/// Result 1 returns to the room for another round, 2 returns to the room list, and other values
	/// are ignored.
	/// </summary>
	public void SyncResult_ReadyInGameResult(int sender, int result)
	{
		switch(result)
		{
		case 0:
			break;

		case 1:
			ChangeObjState( (int)STATE.ST_LIVE_IN_ROOM );
			break;

		case 2:
			ChangeObjState( (int)STATE.ST_LIVE_IN_ROOM_LIST );
			break;
		}
	}
}
