/*
 * Runs one play session of the game scene as a state machine. Initialize registers one handler per
 * STATE and starts in ST_LIVE_IN. Each handler sets itself up in its m_bFirstFrame branch and
 * later calls ChangeObjState to move on. The path runs through loading (Crt_LoadGameScene and
 * SetGameObject), rival sync for online play, a curtain fade, a clear-score countdown and a fog
 * blend, then live play with an optional hold, and finally a clear or game-over ending that leaves
 * for another scene. The shared timers m_ctStart and m_ctEnd are reset on entry to each timed
 * state, and OnApplicationPause decides per state and mode whether going to the background pauses
 * or abandons the session.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Relies on rsqUnity for the state table (AddState, ChangeObjState, GetObjState), the
/// m_bFirstFrame flag and coroutines; every handler below takes no arguments and uses m_bFirstFrame
/// to tell its entry call from later ones.
/// </summary>
public class rsqGameTotalSystem
	: rsqUnity
{
	/// <summary>
	/// Scene subsystems set from outside this class; the SYS_ properties near the end are read-only
	/// views of these same fields, and most handlers dereference them without null checks.
	/// </summary>
	public rsqGameInputManager		inputSystem; 
	public rsqGameMapping			mappingSystem; 
	public rsqGameNoteManager		noteSystem; 
	public rsqGamePlay				gameSystem; 
	public rsqSceneSystem			sceneSystem; 
	public rsqGameSoundManager		soundSystem; 

//---------------------------------------------------
	
	private enum STATE
	{
		/// <summary>
		/// ST_LIVE_IN and ST_LOADING prepare the scene, ST_WAIT_RIVAL through ST_START lead up to
		/// play, ST_LIVE and ST_HOLD are play and pause, the two LIVE_OUT states end the session,
		/// and ST_ERROR handles a failed note load.
		/// </summary>
		ST_LIVE_IN,

		ST_LOADING,

		ST_WAIT_RIVAL,
		ST_READY_TO_START,

		ST_INFO_CLEAR_SCORE,
		
		ST_START,
		ST_LIVE,
		ST_HOLD,

		ST_LIVE_OUT,
		ST_LIVE_OUT_FAILED,

		ST_ERROR
	}

	private enum NEXT_STATE
	{
		BY_GAME,
		RESTART,
		SELECT_MUSIC
	}

	/// <summary>
	/// Durations in seconds: the loading-curtain fade in ST_READY_TO_START, the two-phase fog blend
	/// in ST_START (60% then 40% of 1.5 s, so 0.9 s and 0.6 s), and the cap on m_ctStart while
	/// ST_INFO_CLEAR_SCORE runs.
	/// </summary>
	private float						m_tStartLength 						    = 1.0f;
	private float						m_tStartLength_FogEffect 				= 1.5f;
	private float						m_tStartLength_InfoClear 				= 0.9f;

	/// <summary>
	/// m_ctStart is the elapsed-time counter reused by ST_READY_TO_START, ST_INFO_CLEAR_SCORE and
	/// ST_START, each zeroing it on entry; m_ctEnd is shared the same way by ST_LIVE_OUT and
	/// ST_LIVE_OUT_FAILED.
	/// </summary>
	private float						m_ctStart;
	private float						m_ctEnd;
	
	/// <summary>
	/// The clear sequence takes 1.5 s (0.9 s of fog, then 0.6 s of curtain fade), while the
	/// game-over values are cumulative thresholds, so its steps run 0 to 0.5 s, 0.5 to 0.7 s and
	/// 0.7 to 1.0 s.
	/// </summary>
	private float						m_tEndLength_Ani							= 1.5f;
	private float						m_tOverLength_Ani_Step1				= 0.5f;
	private float						m_tOverLength_Ani_Step2				= 0.7f;
	private float						m_tOverLength_Ani_Step3				= 1.0f;
	
	private bool						m_bOverShake;
	private bool						m_bOver_Ani;

	/// <summary>
	/// Fog values captured when a clear ST_LIVE_OUT starts, so the ending blend begins from
	/// whatever the fog was during play.
	/// </summary>
	private Color						m_colorFogPrevEnd;    
	private float						m_colorStartDistance_Prev;
	private float						m_colorEndDistance_Prev;
	
	/// <summary>
	/// Twenty descending score values counted down on the score display before play; at
	/// m_tClearScoreStep_Length of 0.06 s per step, one full pass takes about 1.2 s.
	/// </summary>
	private int[]						m_clearScoreStep							= new int[20];
	private float						m_tClearScoreStep							= 0.0f;
	private float						m_tClearScoreStep_Length				= 0.06f;
	private int							m_iClearScoreStep;
	private int							m_scoreToClear;
	
	private bool						m_bAniClearInfo;
	private float						m_tAniClearInfo							= 0.0f;
	private float						m_tAniClearInfo_Length					= 1.0f;
	
	private bool						m_bClearComplete						= false;
	
	private int							m_scoreHighScore;

	private bool						m_bAniNewRecordInfo;
	private float						m_tAniNewRecordInfo						= 0.0f;
	private float						m_tAniNewRecordInfo_Length				= 1.0f;

	/// <summary>
	/// When true on entry to ST_LIVE in single play, the game is paused and moved to ST_HOLD at
	/// once, and the flag is then cleared so this happens only once.
	/// </summary>
	private bool						m_bHoldAfterStart;

	private bool						m_bAbleToStart_Guest;
	/// <summary>
	/// Time since the last ready message in online ST_WAIT_RIVAL; it is reset to zero after each
	/// resend every 5 s.
	/// </summary>
	private float						m_tStart_Guest;

	private float						m_tOnlineSendReady;
	private float						m_tOnlineSendReadyLength				= 2.0f;

	/// <summary>
	/// m_bLoadUI is raised at the end of SetGameObject, and m_bLoadComplete at the end of
	/// Crt_LoadGameScene; st_loading polls the second to leave ST_LOADING.
	/// </summary>
	private bool 						m_bLoadComplete;
	private bool						m_bLoadUI;
	/// <summary>
	/// Score and combo displays chosen in SetGameObject by single or online mode; they are null
	/// until then.
	/// </summary>
	private rsq3DNumberController 		m_comboNumber;
	private rsq3DNumberController		m_scoreNumber;

	/// <summary>
	/// Index of the last colour picked from each boost colour table, so that ChangeNextMainColor
	/// does not pick the same entry twice in a row when a table has more than one.
	/// </summary>
	private int							m_iMainLight_X1;
	private int							m_iMainLight_X2;
	private int							m_iMainLight_X3;
	private int							m_iMainLight_X4;
	private int							m_iMainLight_X5;

	/// <summary>
	/// Sizes of the boost colour tables, read in ST_LIVE_IN and used as the modulus when picking
	/// the next index.
	/// </summary>
	private int							m_nMainLight_X1								= 1;
	private int							m_nMainLight_X2								= 1;
	private int							m_nMainLight_X3								= 1;
	private int							m_nMainLight_X4								= 1;
	private int							m_nMainLight_X5								= 1;

	/// <summary>
	/// Main-light animation: slot 0 is the bright start colour and slot 1 the resting colour.
	/// UpdateBeyondState eases m_color_MainLight_Cur from one to the other over
	/// m_tChangeMainLight_Length seconds while m_bChangeMainLight is set.
	/// </summary>
	private Color 						m_color_MainLight_Cur;
	private Color[]						m_color_MainLight							= new Color[2];
	private bool 						m_bChangeMainLight;
	private float						m_tChangeMainLight;
	private float						m_tChangeMainLight_Length					= 0.6f;

//---------------------------------------------------
	
	public rsqGameTotalSystem() {}

	/// <summary>
	/// Registers each STATE with its handler before the start state is chosen; a forced garbage
	/// collection runs here, before any note or renderer objects are created.
	/// </summary>
	protected override void Initialize()
	{
		AddState( (int)STATE.ST_LIVE_IN, st_live_in );

		AddState( (int)STATE.ST_LOADING, st_loading );
		AddState( (int)STATE.ST_WAIT_RIVAL, st_wait_rival );
		AddState( (int)STATE.ST_READY_TO_START, st_ready_to_start );
		AddState( (int)STATE.ST_INFO_CLEAR_SCORE, st_info_clear_score );

		AddState( (int)STATE.ST_START, st_start );
		AddState( (int)STATE.ST_LIVE, st_live );
		AddState( (int)STATE.ST_HOLD, st_hold );

		AddState( (int)STATE.ST_LIVE_OUT, st_live_out );
		AddState( (int)STATE.ST_LIVE_OUT_FAILED, st_live_out_failed );

		AddState( (int)STATE.ST_ERROR, st_error );

		System.GC.Collect();
		SetStartState( (int)STATE.ST_LIVE_IN );
	}

//---------------------------------------------------
	
	private void st_live_in()
	{
		if ( m_bFirstFrame )
		{
			// Reset the boost colour indices and size the pickers to the colour tables in the map.
			m_iMainLight_X1 		= 0;
			m_iMainLight_X2 	 	= 0;
			m_iMainLight_X3 	 	= 0;
			m_iMainLight_X4 	 	= 0;
			m_iMainLight_X5 	 	= 0;

			m_nMainLight_X1 		= SYS_MAP.color_MainCubeLight_X1.Length;
			m_nMainLight_X2 		= SYS_MAP.color_MainCubeLight_X2.Length;
			m_nMainLight_X3 		= SYS_MAP.color_MainCubeLight_X3.Length;
			m_nMainLight_X4 		= SYS_MAP.color_MainCubeLight_X4.Length;
			m_nMainLight_X5 	 	= SYS_MAP.color_MainCubeLight_X5.Length;

			// The current light colour seeds the animation, then READY starts an 8x bright flash
			// that settles to the ready colour.
			m_color_MainLight_Cur 	= SYS_MAP.light_mainLight.color;
			m_color_MainLight[0] 	= m_color_MainLight_Cur;
			ChangeNextMainColor( CUBE_LIGHT_EVENT.READY );

			rsqApplication.I.SetForLoading();
			rsqApplication.I.SetFPS_30();
	
			rsqGameData.I.InitPlayData();
			rsqFileSaveData.I.SetQuestEventTag__IsInQuestPage(false);
			
			// The loading curtain starts fully opaque; ST_READY_TO_START fades it out once loading
			// is done.
			SYS_MAP.u_cutton_SceneLoading.SetAlpha(1.0f);
			SYS_MAP.u_cutton_SceneLoading.Show();

			// Fog begins at the scene-start values, which ST_START later blends toward the
			// game-start values.
			RenderSettings.fogColor				= SYS_MAP.color_fogColor_SceneStart;
			RenderSettings.fogStartDistance		= SYS_MAP.length_fogStartDistance_SceneStart;
			RenderSettings.fogEndDistance		= SYS_MAP.length_fogEndDistance_SceneStart;

			// Render queue 3049 for the pause buttons is one above the 3048 of the pause
			// background, so Unity draws the buttons after it and they stay on top; any button
			// sprite that is missing is skipped.
			SYS_MAP.u_pauseBGMesh.transform.renderer.material.renderQueue	= 3048;
			if ( SYS_MAP.u_pauseButton_Resume.button_On != null )
			{
				SYS_MAP.u_pauseButton_Resume.button_On.transform.renderer.material.renderQueue	= 3049;
			}
			if ( SYS_MAP.u_pauseButton_Restart.button_On != null )
			{
				SYS_MAP.u_pauseButton_Restart.button_On.transform.renderer.material.renderQueue	= 3049;
			}
			if ( SYS_MAP.u_pauseButton_SelectMusic.button_On != null )
			{
				SYS_MAP.u_pauseButton_SelectMusic.button_On.transform.renderer.material.renderQueue	= 3049;
			}
			if ( SYS_MAP.u_pauseButton_Resume.button_Off != null )
			{
				SYS_MAP.u_pauseButton_Resume.button_Off.transform.renderer.material.renderQueue	= 3049;
			}
			if ( SYS_MAP.u_pauseButton_Restart.button_Off != null )
			{
				SYS_MAP.u_pauseButton_Restart.button_Off.transform.renderer.material.renderQueue	= 3049;
			}
			if ( SYS_MAP.u_pauseButton_SelectMusic.button_Off != null )
			{
				SYS_MAP.u_pauseButton_SelectMusic.button_Off.transform.renderer.material.renderQueue	= 3049;
			}

			// Pause and game-over buttons start hidden with touch off; ST_HOLD and
			// ST_LIVE_OUT_FAILED enable their own buttons later.
			SYS_MAP.u_pauseButton_Resume.SetTouchDisable();
			SYS_MAP.u_pauseButton_Restart.SetTouchDisable();
			SYS_MAP.u_pauseButton_SelectMusic.SetTouchDisable();
			
			SYS_MAP.u_pauseButton_Resume.Hide();
			SYS_MAP.u_pauseButton_Restart.Hide();
			SYS_MAP.u_pauseButton_SelectMusic.Hide();

			rsqApplication.I.NATIVE.ShowLoadingIndicator();

			// The tile count on the game-over pattern is widened by the aspect ratio so the tiles
			// keep their shape; on a 16:9 screen the ratio is about 1.78, giving roughly 35.6 by
			// 20 tiles.
			float ratio = (float)rsqDefine.SCREEN_WIDTH / (float)rsqDefine.SCREEN_HEIGHT;
			SYS_MAP.u_cutton_GameOver_BG_Lower.SetVector( new Vector4( 20.0f * ratio, 20.0f, 0.0f, 1.0f ), "_PatternTile" );
			SYS_MAP.u_cutton_GameOver_BG_Upper.SetVector( new Vector4( 20.0f * ratio, 20.0f, 0.0f, 1.0f ), "_PatternTile" );
			SYS_MAP.u_cutton_GameOverGroup_Lower.Hide();
			SYS_MAP.u_cutton_GameOverGroup_Upper.Hide();

			SYS_MAP.u_gameoverButton_Retry.SetTouchDisable();
			SYS_MAP.u_gameoverButton_Retry.Hide();
			SYS_MAP.u_gameoverButton_List.SetTouchDisable();
			SYS_MAP.u_gameoverButton_List.Hide();
		}

		else
		{
			// Any call after the entry call moves straight to ST_LOADING.
			ChangeObjState( (int)STATE.ST_LOADING );
		}
	}

//---------------------------------------------------
	
	private void st_loading()
	{
		if ( m_bFirstFrame )
		{
			// On entry, album images and BGM/BMS data are cleared and unused assets are unloaded
			// before the load coroutine starts.
			m_bLoadComplete 	= false;

			rsqFileAlbumImagePack.I.ClearAll();
			rsqGameData.I.ClearBGM_BMS();

			Resources.UnloadUnusedAssets();
			StartCoroutine( Crt_LoadGameScene() );
		}

		// m_bLoadComplete is set by Crt_LoadGameScene only after SetGameObject has run; the note
		// manager is then asked again whether its load succeeded, which chooses between waiting
		// for a rival and the error state.
		if ( m_bLoadComplete )
		{
			if ( SYS_NOTE.IsLoadComplete() )
			{
				ChangeObjState( (int)STATE.ST_WAIT_RIVAL );
			}

			else
			{
				ChangeObjState( (int)STATE.ST_ERROR );
			}
		}
	}

	/// <summary>
	/// Starts the note manager's own load coroutine and polls every 0.1 s until it reports done. On
	/// success it builds the play field, yields one frame and hands the BGM source to the main BGM
	/// player; on failure it leaves for the main menu scene. The final loop waits for m_bLoadUI,
	/// which SetGameObject raises.
	/// </summary>
	public IEnumerator Crt_LoadGameScene()
	{
		rsqResource.I.ClearAllDownloadResources();

		m_bLoadUI		= false;

		if ( SYS_NOTE != null )
		{
			StartCoroutine( SYS_NOTE.SetNoteList() );
		}

		while ( !SYS_NOTE.IsLoadProcessComplete() ) { yield return new WaitForSeconds(0.1f); }

		if ( SYS_NOTE.IsLoadComplete() )
		{
			SetGameObject();
			// In Unity a coroutine that yields a plain value such as true resumes on the next
			// frame, so the renderers exist for one frame before the sound loads.
			yield return true;

			SYS_MAP.u_mainBGM.LoadSound( rsqGameData.I.GetBGMSource() );			
		}

		else
		{
			rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.BACKWARD );
			rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
		}

		while ( !m_bLoadUI ) { yield return new WaitForSeconds(0.1f); }

		m_bLoadComplete = true;
	}

//---------------------------------------------------------

	private void SetGameObject()
	{
		// Each game square gets clones of the note templates as its children: 2 normal, 4 flip
		// (registered with last argument 1, 3, 4, 2 for UP, DOWN, LEFT, RIGHT), 3 long and one hit
		// effect. Each clone gets the chart BPM and is registered with the input manager by square
		// and slot.
		for ( int i = 0; i < SYS_MAP.u_gameSquare.Length; ++i )
		{
			for ( int j = 0; j < 2; ++j )
			{
				rsqSquareRenderNormal newNormalRenderer = (rsqSquareRenderNormal)LoadUnityAndAppend( SYS_MAP.NoteRender_Normal[j], SYS_MAP.u_gameSquare[i] );
				newNormalRenderer.SetBPM( SYS_NOTE.GetBPM() );		
				newNormalRenderer.transform.Translate(SYS_MAP.u_gameSquare[i].transform.position);
				SYS_INPUT.SetRenderer_Normal( i, newNormalRenderer, j ); 
			}
						
			rsqSquareRenderNormal newFlipUP = (rsqSquareRenderNormal)LoadUnityAndAppend( SYS_MAP.NoteRender_FlipUP[0], SYS_MAP.u_gameSquare[i] );
			newFlipUP.SetBPM( SYS_NOTE.GetBPM() );
			newFlipUP.transform.Translate(SYS_MAP.u_gameSquare[i].transform.position);		
			SYS_INPUT.SetRenderer_Flip( i, newFlipUP, 0, 1);

			rsqSquareRenderNormal newFlipDOWN = (rsqSquareRenderNormal)LoadUnityAndAppend( SYS_MAP.NoteRender_FlipDOWN[0], SYS_MAP.u_gameSquare[i] );
			newFlipDOWN.SetBPM( SYS_NOTE.GetBPM() );
			newFlipDOWN.transform.Translate(SYS_MAP.u_gameSquare[i].transform.position);		
			SYS_INPUT.SetRenderer_Flip( i, newFlipDOWN, 0, 3);

			rsqSquareRenderNormal newFlipLEFT = (rsqSquareRenderNormal)LoadUnityAndAppend( SYS_MAP.NoteRender_FlipLEFT[0], SYS_MAP.u_gameSquare[i] );
			newFlipLEFT.SetBPM( SYS_NOTE.GetBPM() );
			newFlipLEFT.transform.Translate(SYS_MAP.u_gameSquare[i].transform.position);		
			SYS_INPUT.SetRenderer_Flip( i, newFlipLEFT, 0, 4);

			rsqSquareRenderNormal newFlipRIGHT = (rsqSquareRenderNormal)LoadUnityAndAppend( SYS_MAP.NoteRender_FlipRIGHT[0], SYS_MAP.u_gameSquare[i] );
			newFlipRIGHT.SetBPM( SYS_NOTE.GetBPM() );
			newFlipRIGHT.transform.Translate(SYS_MAP.u_gameSquare[i].transform.position);		
			SYS_INPUT.SetRenderer_Flip( i, newFlipRIGHT, 0, 2);


			// Long-note templates come from the LEFT or RIGHT set: in beginner charts squares 0, 1
			// and 4 use LEFT, otherwise squares 0, 1, 4 and 5 do, and all other squares use RIGHT.
			// For example square 5 is RIGHT in beginner and LEFT otherwise.
			if ( (int)rsqGameData.I.GetCurrentBMSDifficulty() == (int)TUX_MODE.BEGINNER )
			{
				if ( i == 0 || i == 1 || i == 4 )
				{
					for ( int j = 0; j < 3; ++j )
					{
						rsqSquareRenderLong_Renew newLongRenderer = (rsqSquareRenderLong_Renew)LoadUnityAndAppend( SYS_MAP.NoteRender_Long_LEFT[j], SYS_MAP.u_gameSquare[i] );
						newLongRenderer.SetBPM( SYS_NOTE.GetBPM() );
						newLongRenderer.transform.Translate(SYS_MAP.u_gameSquare[i].transform.position);
						SYS_INPUT.SetRenderer_Long( i, newLongRenderer, j );
					}
				}

				else
				{
					for ( int j = 0; j < 3; ++j )
					{
						rsqSquareRenderLong_Renew newLongRenderer = (rsqSquareRenderLong_Renew)LoadUnityAndAppend( SYS_MAP.NoteRender_Long_RIGHT[j], SYS_MAP.u_gameSquare[i] );
						newLongRenderer.SetBPM( SYS_NOTE.GetBPM() );
						newLongRenderer.transform.Translate(SYS_MAP.u_gameSquare[i].transform.position);
						SYS_INPUT.SetRenderer_Long( i, newLongRenderer, j );
					}
				}
			}

			else
			{
				if ( i == 0 || i == 1 || i == 4 || i == 5 )
				{
					for ( int j = 0; j < 3; ++j )
					{
						rsqSquareRenderLong_Renew newLongRenderer = (rsqSquareRenderLong_Renew)LoadUnityAndAppend( SYS_MAP.NoteRender_Long_LEFT[j], SYS_MAP.u_gameSquare[i] );
						newLongRenderer.SetBPM( SYS_NOTE.GetBPM() );
						newLongRenderer.transform.Translate(SYS_MAP.u_gameSquare[i].transform.position);
						SYS_INPUT.SetRenderer_Long( i, newLongRenderer, j );
					}
				}

				else
				{
					for ( int j = 0; j < 3; ++j )
					{
						rsqSquareRenderLong_Renew newLongRenderer = (rsqSquareRenderLong_Renew)LoadUnityAndAppend( SYS_MAP.NoteRender_Long_RIGHT[j], SYS_MAP.u_gameSquare[i] );
						newLongRenderer.SetBPM( SYS_NOTE.GetBPM() );
						newLongRenderer.transform.Translate(SYS_MAP.u_gameSquare[i].transform.position);
						SYS_INPUT.SetRenderer_Long( i, newLongRenderer, j );
					}
				}
			}

			//최적화 코드
			//--------------------------------------------------------------------
			System.GC.AddMemoryPressure(rsqDefine.MEMORY_COLLETOR_SIZE);
			System.GC.Collect();
			//--------------------------------------------------------------------

			rsqSquareEffect newHitEffectRenderer = (rsqSquareEffect)LoadUnityAndAppend( SYS_MAP.HitEffectRenderer, SYS_MAP.u_gameSquare[i] );
			newHitEffectRenderer.transform.Translate(SYS_MAP.u_gameSquare[i].transform.position);
			SYS_INPUT.SetEffector( i, newHitEffectRenderer ); 
		}

		// Templates are destroyed only after the loop because every square clones from them;
		// destroying them earlier would leave later squares with nothing to copy.
		for ( int i = 0; i < 2; ++i ) { GameObject.DestroyImmediate( SYS_MAP.NoteRender_Normal[i] ); }
		GameObject.DestroyImmediate( SYS_MAP.NoteRender_FlipUP[0] );
		GameObject.DestroyImmediate( SYS_MAP.NoteRender_FlipDOWN[0] );
		GameObject.DestroyImmediate( SYS_MAP.NoteRender_FlipLEFT[0] );
		GameObject.DestroyImmediate( SYS_MAP.NoteRender_FlipRIGHT[0] );
		for ( int i = 0; i < 3; ++i ) { GameObject.DestroyImmediate( SYS_MAP.NoteRender_Long_LEFT[i] ); }
		for ( int i = 0; i < 3; ++i ) { GameObject.DestroyImmediate( SYS_MAP.NoteRender_Long_RIGHT[i] ); }
		GameObject.DestroyImmediate( SYS_MAP.HitEffectRenderer );

		// Single play keeps the standard score display and removes the online UI; online play uses
		// the online score display and removes the single-play score and HP objects. The combo
		// display is the same in both.
		if ( (int)rsqGameData.I.GetGameMode() == (int)GAME_MODE.SINGLE_PLAY )
		{
			m_scoreNumber 	= SYS_MAP.u_scoreNumber;
			m_comboNumber 	= SYS_MAP.u_comboNumber;

			GameObject.DestroyImmediate( SYS_MAP.ScoreNumber_Online );
			GameObject.DestroyImmediate( SYS_MAP.OnlineModeUIGroup );
		}

		else
		{
			m_scoreNumber 	= SYS_MAP.u_scoreNumber_Online;
			m_comboNumber 	= SYS_MAP.u_comboNumber;
	
			GameObject.DestroyImmediate( SYS_MAP.ScoreNumber );
			GameObject.DestroyImmediate( SYS_MAP.SingleModeUI_HPGroup );
			GameObject.DestroyImmediate( SYS_MAP.MainFrame_LeftHP );
		}

		//최적화 코드
		//--------------------------------------------------------------------
		System.GC.AddMemoryPressure(rsqDefine.MEMORY_COLLETOR_SIZE);
		System.GC.Collect();
		//--------------------------------------------------------------------

		if ( (int)rsqGameData.I.GetCurrentBMSDifficulty() == (int)TUX_MODE.BEGINNER )
		{
			// Beginner charts use a six-square layout: squares 3 and 7 are locked, and squares 0,
			// 1, 2, 4, 5, 6 map in order onto 6-key positions 0 to 5, all with the 6-key scale.
			SYS_INPUT.GetSquare(0).SetPos( SYS_MAP.u_gameSquarePos_6Key[0].GetPosition() );
			SYS_INPUT.GetSquare(1).SetPos( SYS_MAP.u_gameSquarePos_6Key[1].GetPosition() );
			SYS_INPUT.GetSquare(2).SetPos( SYS_MAP.u_gameSquarePos_6Key[2].GetPosition() );
			SYS_INPUT.GetSquare(3).SetLock();
			SYS_INPUT.GetSquare(4).SetPos( SYS_MAP.u_gameSquarePos_6Key[3].GetPosition() );
			SYS_INPUT.GetSquare(5).SetPos( SYS_MAP.u_gameSquarePos_6Key[4].GetPosition() );
			SYS_INPUT.GetSquare(6).SetPos( SYS_MAP.u_gameSquarePos_6Key[5].GetPosition() );
			SYS_INPUT.GetSquare(7).SetLock();

			SYS_INPUT.GetSquare(0).SetScaleParam( SYS_GAME.cubeScaleParam_6Key );
			SYS_INPUT.GetSquare(1).SetScaleParam( SYS_GAME.cubeScaleParam_6Key );
			SYS_INPUT.GetSquare(2).SetScaleParam( SYS_GAME.cubeScaleParam_6Key );
			SYS_INPUT.GetSquare(4).SetScaleParam( SYS_GAME.cubeScaleParam_6Key );
			SYS_INPUT.GetSquare(5).SetScaleParam( SYS_GAME.cubeScaleParam_6Key );
			SYS_INPUT.GetSquare(6).SetScaleParam( SYS_GAME.cubeScaleParam_6Key );

			// Ten connecting lines move to seven 6-key anchors. Lines touching a locked square
			// share an anchor with a neighbour: LINE_12 and LINE_23 use anchor 1, LINE_56 and
			// LINE_67 anchor 3, and LINE_26 and LINE_37 anchor 6.
			for ( int i = 0; i < 10; ++i )
			{
				int j = 0;
				
				switch ( (CUBE_CONNECT_LINE_TYPE)i )
				{
				case CUBE_CONNECT_LINE_TYPE.LINE_01: j = 0; break; case CUBE_CONNECT_LINE_TYPE.LINE_12: j = 1; break;
				case CUBE_CONNECT_LINE_TYPE.LINE_23: j = 1; break; case CUBE_CONNECT_LINE_TYPE.LINE_45: j = 2; break;
				case CUBE_CONNECT_LINE_TYPE.LINE_56: j = 3; break; case CUBE_CONNECT_LINE_TYPE.LINE_67: j = 3; break;
				case CUBE_CONNECT_LINE_TYPE.LINE_04: j = 4; break; case CUBE_CONNECT_LINE_TYPE.LINE_15: j = 5; break;
				case CUBE_CONNECT_LINE_TYPE.LINE_26: j = 6; break; case CUBE_CONNECT_LINE_TYPE.LINE_37: j = 6; break;
				}
			
				SYS_MAP.u_pNoteRender_ConnectLine[i].Set6KeyScale( SYS_GAME.cubeScaleParam_6Key );
				SYS_MAP.u_pNoteRender_ConnectLine[i].transform.Translate( SYS_MAP.u_pNoteRender_LinePos_6Key[j].transform.position - SYS_MAP.u_pNoteRender_ConnectLine[i].transform.position );
			}

			// Countdown, hit-result and combo-multiplier displays move to their 6-key spots; the
			// 8-key branch below does the same with the 8-key spots.
			SYS_MAP.u_cutton_Count3.SetPos( SYS_MAP.u_cuttonPos_6Key.GetPosition() );
			SYS_MAP.u_cutton_Count2.SetPos( SYS_MAP.u_cuttonPos_6Key.GetPosition() );
			SYS_MAP.u_cutton_Count1.SetPos( SYS_MAP.u_cuttonPos_6Key.GetPosition() );
			SYS_MAP.u_cutton_Count0.SetPos( SYS_MAP.u_cuttonPos_6Key.GetPosition() );

			SYS_MAP.u_hitResultManager.transform.Translate( SYS_MAP.u_hitResultPos_6Key.position - SYS_MAP.u_hitResultManager.transform.position, Space.World );
			
			SYS_MAP.u_comboMultiplyMesh_X2.SetPos( SYS_MAP.u_comboMultiplyPos_6Key.position );
			SYS_MAP.u_comboMultiplyMesh_X3.SetPos( SYS_MAP.u_comboMultiplyPos_6Key.position );
			SYS_MAP.u_comboMultiplyMesh_X4.SetPos( SYS_MAP.u_comboMultiplyPos_6Key.position );
			SYS_MAP.u_comboMultiplyMesh_X5.SetPos( SYS_MAP.u_comboMultiplyPos_6Key.position );
		}
		
		else
		{
			// Other difficulties use all eight squares at their 8-key positions and scale; the
			// line scale is multiplied, so each line's own scale stays as the base.
			for ( int i = 0; i < 8; ++i )
			{
				SYS_INPUT.GetSquare(i).SetPos( SYS_MAP.u_gameSquarePos_8Key[i].GetPosition() );
				SYS_INPUT.GetSquare(i).SetScaleParam( SYS_GAME.cubeScaleParam_8Key );
			}

			for ( int i = 0; i < 10; ++i )
			{
				SYS_MAP.u_pNoteRender_ConnectLine[i].transform.Translate( SYS_MAP.u_pNoteRender_LinePos_8Key[i].transform.position - SYS_MAP.u_pNoteRender_ConnectLine[i].transform.position );
				SYS_MAP.u_pNoteRender_ConnectLine[i].transform.localScale *= SYS_GAME.cubeScaleParam_8Key;
			}

			SYS_MAP.u_cutton_Count3.SetPos( SYS_MAP.u_cuttonPos_8Key.GetPosition() );
			SYS_MAP.u_cutton_Count2.SetPos( SYS_MAP.u_cuttonPos_8Key.GetPosition() );
			SYS_MAP.u_cutton_Count1.SetPos( SYS_MAP.u_cuttonPos_8Key.GetPosition() );
			SYS_MAP.u_cutton_Count0.SetPos( SYS_MAP.u_cuttonPos_8Key.GetPosition() );

			SYS_MAP.u_hitResultManager.transform.Translate( SYS_MAP.u_hitResultPos_8Key.position - SYS_MAP.u_hitResultManager.transform.position, Space.World );
			
			SYS_MAP.u_comboMultiplyMesh_X2.SetPos( SYS_MAP.u_comboMultiplyPos_8Key.position );
			SYS_MAP.u_comboMultiplyMesh_X3.SetPos( SYS_MAP.u_comboMultiplyPos_8Key.position );
			SYS_MAP.u_comboMultiplyMesh_X4.SetPos( SYS_MAP.u_comboMultiplyPos_8Key.position );
			SYS_MAP.u_comboMultiplyMesh_X5.SetPos( SYS_MAP.u_comboMultiplyPos_8Key.position );	
		}
		
		m_scoreNumber.enabled	= true;
		m_scoreNumber.SetNumber( 100 );
		m_scoreNumber.SetNumber( 0 );
		
		m_comboNumber.enabled	= true;
		m_comboNumber.SetNumber( 100 );
		m_comboNumber.SetNumber( 0 );

		// Read here, after notes are loaded: the score the countdown starts from, and the best
		// previous score.
		m_scoreToClear			= SYS_NOTE.GetNoteList().GetScoreToClear();
		m_scoreHighScore		= rsqGameData.I.GetPlay_ExistHighestScore();

		// Releases the final wait in Crt_LoadGameScene.
		m_bLoadUI				= true;
	}

	private void st_wait_rival()
	{
		// Sounds are preloaded on entry. Single play goes straight on, while online play registers
		// SyncResult_ReadyInGame and sends the first ready message.
		if ( m_bFirstFrame )
		{
			SYS_GAME.SoundPreload();

			if ( (int)rsqGameData.I.GetGameMode() == (int)GAME_MODE.SINGLE_PLAY )
			{
				ChangeObjState( (int)STATE.ST_READY_TO_START );
			}
			else
			{
				rsqApplication.I.CLIENT.SetSync_ReadyInGameEvent( SyncResult_ReadyInGame );
				rsqApplication.I.CLIENT.Sync_ReadyInGame();
			}

			m_tStart_Guest			= 0.0f;
			m_bAbleToStart_Guest = false;

		} else if ( !rsqApplication.I.CLIENT.IsConnected(NET_CONNECT_TYPE.DEDICATED) ) {
			// Losing the dedicated connection while waiting returns to the main menu scene:
			// outside tutorial with a backward menu move, and in tutorial to the multiplayer room
			// list.
			rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
			if ( !rsqGameData.I.IsTutorialMode() )
			{
				rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.BACKWARD );
				
			} else {
				rsqGameData.I.InitPlayData();
				rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.MULTI_ROOMLIST, TUX_MENU_MOVE_TOWARD.BACKWARD, TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM_LIST );
			}
		} else {
			// While connected, the ready message is resent every 5 s until the server answers
			// READY.
			m_tStart_Guest		+= Time.deltaTime;
			if ( m_tStart_Guest > 5.0f ) {
				m_tStart_Guest	= 0.0f;
				rsqApplication.I.CLIENT.Sync_ReadyInGame();
			}
		}
	}

	/// <summary>
	/// Server reply to a ready message. Replies that arrive after the state has moved on, for
	/// example from a resend, are ignored. WAIT changes nothing, so the resend timer keeps running;
	/// READY starts the countdown, NOT_SAME returns to the main menu, and any other result is
	/// ignored.
	/// </summary>
	public void SyncResult_ReadyInGame( int sender, int result )
	{
		if ( GetObjState() == (int)STATE.ST_WAIT_RIVAL )
		{
			switch ( (ERROR_MESSAGE_INGAME)result )
			{
			case ERROR_MESSAGE_INGAME.WAIT:
				{
				}
				break;

			case ERROR_MESSAGE_INGAME.READY :
				{
					ChangeObjState( (int)STATE.ST_READY_TO_START );
				}
				break;

			case ERROR_MESSAGE_INGAME.NOT_SAME :
				{
					rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
					if ( !rsqGameData.I.IsTutorialMode() )
					{
						rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.BACKWARD );
					
					} else {
						rsqGameData.I.InitPlayData();
						rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.FORWARD );
					}
				}
				break;
			}
		}
	}

	private void st_ready_to_start()
	{
		if ( m_bFirstFrame )
		{
			// Entry switches the app to game mode at 30 FPS, hides native views and shows the game
			// UI with the pause buttons still untouchable.
			rsqGameData.I.SetMusicDownloadComplete();
			
			rsqApplication.I.SetForGame();
			rsqApplication.I.SetFPS_30();
			rsqApplication.I.NATIVE.HideAllView();
	
			m_ctStart		= 0.0f;

			SYS_GAME.ShowGameUI();
			SYS_MAP.u_pauseButton_Resume.SetTouchDisable();
			SYS_MAP.u_pauseButton_Restart.SetTouchDisable();
			SYS_MAP.u_pauseButton_SelectMusic.SetTouchDisable();
		}

		// Fades the loading curtain from 1 to 0 over m_tStartLength (1.0 s); when time runs out
		// the curtain is hidden with its alpha set back to 1.
		m_ctStart 			+= Time.deltaTime;
		if ( m_ctStart > m_tStartLength )
		{
			SYS_MAP.u_cutton_SceneLoading.SetAlpha( 1.0f );
			SYS_MAP.u_cutton_SceneLoading.Hide();

			ChangeObjState( (int)STATE.ST_INFO_CLEAR_SCORE );
		}
		else
		{
			float alpha 	= rsqFunc.Interpolation( 1.0f, 0.0f, m_ctStart, m_tStartLength );
			SYS_MAP.u_cutton_SceneLoading.SetAlpha(alpha);
		}
	}

	private void st_info_clear_score()
	{
		if ( m_bFirstFrame )
		{
			// Step i holds scoreToClear × (20 − i) / 20, truncated. With a clear score of 1000 the
			// steps are 1000, 950, 900 … 50, and with 333 step 1 is 316. The display starts at
			// step 0.
			m_ctStart					= 0.0f;

			m_tClearScoreStep				= 0.0f;
			for ( int i = 0; i < m_clearScoreStep.Length; ++i )
			{
				m_clearScoreStep[i]		= (int)((float)m_scoreToClear * ((float)( m_clearScoreStep.Length - i ) / (float)m_clearScoreStep.Length));
			}

			m_iClearScoreStep			= 0;
			m_scoreNumber.SetNumber(m_clearScoreStep[m_iClearScoreStep]);
		}

		// m_ctStart only advances until 0.9 s; leaving this state depends on the score steps
		// below, not on this counter.
		if ( m_ctStart < m_tStartLength_InfoClear )
		{
			m_ctStart 			+= Time.deltaTime;
		}

		//< Scoring
		m_tClearScoreStep		+= Time.deltaTime;
		// Subtracting the step length keeps the leftover time, so steps stay on a 0.06 s grid even
		// when frames are uneven, and at most one step advances per call. After step 19 the
		// display shows 0 and play starts, about 20 × 0.06 = 1.2 s after entry.
		if ( m_tClearScoreStep > m_tClearScoreStep_Length )
		{
			m_tClearScoreStep	-= m_tClearScoreStep_Length;
			++m_iClearScoreStep;

			if ( m_iClearScoreStep < m_clearScoreStep.Length )
			{
				m_scoreNumber.SetNumber(m_clearScoreStep[m_iClearScoreStep]);
			}
			else
			{
				m_scoreNumber.SetNumber(0);
				ChangeObjState( (int)STATE.ST_START );
			}
		}
	}

	private void st_start()
	{
		if ( m_bFirstFrame )
		{
			m_ctStart 			= 0.0f;

			SYS_MAP.u_cutton_SceneLoading.Hide();
		}

		// Fog moves in two phases over 1.5 s. The first 0.9 s eases the distances from the
		// scene-start values toward 20% and 40% of the game-start start distance, and the next 0.6
		// s eases them on to the game-start values. In both phases the colour is blended across
		// the whole 1.5 s.
		m_ctStart 				+= Time.deltaTime;
		if ( m_ctStart < m_tStartLength_FogEffect * 0.6f )
		{	
			float t				= m_ctStart;
			float length		= m_tStartLength_FogEffect * 0.6f;
			
			RenderSettings.fogColor				= rsqFunc.Interpolation( SYS_MAP.color_fogColor_SceneStart, SYS_MAP.color_fogColor_GameStart, m_ctStart, m_tStartLength_FogEffect );
			RenderSettings.fogStartDistance		= rsqFunc.Interpolation_Acc( SYS_MAP.length_fogStartDistance_SceneStart, SYS_MAP.length_fogStartDistance_GameStart * 0.2f, t, length, -1.0f );
			RenderSettings.fogEndDistance		= rsqFunc.Interpolation_Acc( SYS_MAP.length_fogEndDistance_SceneStart, SYS_MAP.length_fogStartDistance_GameStart * 0.4f, t, length, -1.0f );
		}

		else if ( m_ctStart < m_tStartLength_FogEffect ) 
		{
			float t				= m_ctStart - m_tStartLength_FogEffect * 0.6f;
			float length		= m_tStartLength_FogEffect * 0.4f;

			RenderSettings.fogColor				= rsqFunc.Interpolation( SYS_MAP.color_fogColor_SceneStart, SYS_MAP.color_fogColor_GameStart, m_ctStart, m_tStartLength_FogEffect );
			RenderSettings.fogStartDistance		= rsqFunc.Interpolation_Acc( SYS_MAP.length_fogStartDistance_GameStart * 0.2f, SYS_MAP.length_fogStartDistance_GameStart, t, length, 1.0f );
			RenderSettings.fogEndDistance		= rsqFunc.Interpolation_Acc( SYS_MAP.length_fogStartDistance_GameStart * 0.4f, SYS_MAP.length_fogEndDistance_GameStart, t, length, 1.0f );
		}

		else
		{
			// At the end the fog snaps to the exact game-start values, play begins and the state
			// becomes ST_LIVE.
			RenderSettings.fogColor				= SYS_MAP.color_fogColor_GameStart;
			RenderSettings.fogStartDistance		= SYS_MAP.length_fogStartDistance_GameStart;
			RenderSettings.fogEndDistance		= SYS_MAP.length_fogEndDistance_GameStart;

			if ( SYS_GAME != null ) { SYS_GAME.GameStart(); }
			ChangeObjState( (int)STATE.ST_LIVE );
		}
	}

	private void st_live()
	{
		// A pending hold request in single play pauses the game on the first ST_LIVE call; online
		// play is not held by this check.
		if ( m_bFirstFrame && m_bHoldAfterStart && (int)rsqGameData.I.GetGameMode() == (int)GAME_MODE.SINGLE_PLAY )
		{			
			SetPlayHold();
			SYS_GAME.GamePause();
			m_bHoldAfterStart = false;
		}

		// Leaving for the ending depends only on the gameplay system reporting the end of play.
		if ( SYS_GAME.IsPlayEnd() )
		{
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
	}

	private void st_hold()
	{
		if ( m_bFirstFrame )
		{
			// Entry shows the pause background and the three buttons in their off look, with touch
			// state reset before touch is enabled.
			SYS_MAP.u_pauseBGMesh.Show();

			SYS_MAP.u_pauseButton_Resume.Show();
			SYS_MAP.u_pauseButton_Resume.InitTouchState();
			SYS_MAP.u_pauseButton_Resume.Off();
				
			SYS_MAP.u_pauseButton_Restart.Show();
			SYS_MAP.u_pauseButton_Restart.InitTouchState();
			SYS_MAP.u_pauseButton_Restart.Off();	

			SYS_MAP.u_pauseButton_SelectMusic.Show();
			SYS_MAP.u_pauseButton_SelectMusic.InitTouchState();
			SYS_MAP.u_pauseButton_SelectMusic.Off();	

			SYS_MAP.u_pauseButton_Resume.SetTouchEnable();
			SYS_MAP.u_pauseButton_Restart.SetTouchEnable();
			SYS_MAP.u_pauseButton_SelectMusic.SetTouchEnable();
		}

		// Buttons are checked in a fixed order (Resume, Restart, Select Music), and only the first
		// one released is acted on in a call.
		bool isNext = false;
		if ( SYS_MAP.u_pauseButton_Resume.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			SYS_GAME.GameResume();
			SetPlayUnHold();
			isNext = true;
		}

		else if ( SYS_MAP.u_pauseButton_Restart.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			// Restart clears play data and reloads the main game level.
			rsqGameData.I.InitPlayData();
			rsqFileMusicPack.I.SetPlayToggle();
			rsqApplication.I.ChangeAppState( this, rsqDefine.LEVEL__MAIN_GAME );
			isNext = true;
		}

		else if ( SYS_MAP.u_pauseButton_SelectMusic.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			// Leaving for song selection outside tutorial first records the current scores with
			// rank F and both flags false.
			if ( !rsqGameData.I.IsTutorialMode() )
			{
				rsqFileMusicUnit unit = rsqFileMusicPack.I.GetMusicUnit( rsqGameData.I.GetMusicID() );
				rsqFileMusicPack.I.UpdateMusicPlayRecord( unit, rsqGameData.I.GetCurrentBMSDifficulty(), 0, rsqGameData.I.GetPlay_Score(), rsqGameData.I.GetPlay_Score_A(), rsqGameData.I.GetPlay_Score_B(), rsqGameData.I.GetPlay_Score_C(), rsqGameData.I.GetPlay_MaxCombo(), false, false, PLAY_RANK.F );
			}
			
			rsqGameData.I.InitPlayData();
			rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );

			if ( rsqGameData.I.IsTutorialMode() ) { rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.FORWARD ); }
			else								  { rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.BACKWARD ); }

			isNext = true;
		}

		// Any choice tears down the pause UI: hidden, untouchable and with touch state cleared, so
		// the next ST_HOLD starts fresh.
		if ( isNext )
		{
			SYS_MAP.u_pauseBGMesh.Hide();
			SYS_MAP.u_pauseButton_Resume.SetTouchDisable();
			SYS_MAP.u_pauseButton_Restart.SetTouchDisable();
			SYS_MAP.u_pauseButton_SelectMusic.SetTouchDisable();
			
			SYS_MAP.u_pauseButton_Resume.Hide();
			SYS_MAP.u_pauseButton_Resume.InitTouchState();
			SYS_MAP.u_pauseButton_Restart.Hide();
			SYS_MAP.u_pauseButton_Restart.InitTouchState();
			SYS_MAP.u_pauseButton_SelectMusic.Hide();
			SYS_MAP.u_pauseButton_SelectMusic.InitTouchState();
		}
	}

	private void st_live_out()
	{
		if ( m_bFirstFrame )
		{
			// A failed play hands over to ST_LIVE_OUT_FAILED on entry; a clear play shows the
			// clear curtain at alpha 0 and stores the current fog as the blend start.
			if ( !rsqGameData.I.GetPlay_IsClear() ) { ChangeObjState( (int)STATE.ST_LIVE_OUT_FAILED ); }

			else
			{
				m_ctEnd			= 0.0f;

				SYS_MAP.u_cutton_GameClear.SetAlpha( 0.0f );
				SYS_MAP.u_cutton_GameClear.Show();

				m_colorFogPrevEnd					= RenderSettings.fogColor;
				m_colorStartDistance_Prev			= RenderSettings.fogStartDistance;
				m_colorEndDistance_Prev				= RenderSettings.fogEndDistance;
			}
		}
		
		else
		{
			// Clear sequence: for 0.9 s the fog eases from the play values to the end values. For
			// the next 0.6 s the curtain fades in and the fog distances ease to 0, while the
			// colour keeps its blend over the full 1.5 s.
			m_ctEnd += Time.deltaTime;
			if ( m_ctEnd < m_tEndLength_Ani * 0.6f )
			{
				float t				= m_ctEnd;
				float length		= m_tEndLength_Ani * 0.6f;

				RenderSettings.fogColor			= rsqFunc.Interpolation_Acc( m_colorFogPrevEnd, SYS_MAP.color_fogColor_GameEnd, t, length, -1.0f );
				RenderSettings.fogEndDistance	= rsqFunc.Interpolation_Acc( m_colorEndDistance_Prev, SYS_MAP.length_fogEndDistance_GameEnd, t, length, 1.0f );
				RenderSettings.fogStartDistance	= rsqFunc.Interpolation_Acc( m_colorStartDistance_Prev, SYS_MAP.length_fogStartDistance_GameEnd, t, length, 1.0f );
			}

			else if ( m_ctEnd < m_tEndLength_Ani )
			{
				float t				= m_ctEnd - m_tEndLength_Ani * 0.6f;
				float length		= m_tEndLength_Ani * 0.4f;

				float alpha 		= rsqFunc.Interpolation( 0.0f, 1.0f, t, length );
				SYS_MAP.u_cutton_GameClear.SetAlpha( alpha );

				RenderSettings.fogColor			= rsqFunc.Interpolation_Acc( m_colorFogPrevEnd, SYS_MAP.color_fogColor_GameEnd, m_ctEnd, m_tEndLength_Ani, -1.0f );
				RenderSettings.fogEndDistance	= rsqFunc.Interpolation_Acc( SYS_MAP.length_fogEndDistance_GameEnd, 0.0f, t, length, -1.0f );
				RenderSettings.fogStartDistance	= rsqFunc.Interpolation_Acc( SYS_MAP.length_fogStartDistance_GameEnd, 0.0f, t, length, -1.0f );
			}

			else
			{
				// After 1.5 s the curtain is opaque and the fog is set to the end values before
				// leaving. Single non-tutorial play goes to the result level, tutorial to the main
				// menu with a forward move, and online play to the online result scene.
				SYS_MAP.u_cutton_GameClear.SetAlpha( 1.0f );

				RenderSettings.fogColor			= SYS_MAP.color_fogColor_GameEnd;
				RenderSettings.fogEndDistance	= SYS_MAP.length_fogEndDistance_GameEnd;
				RenderSettings.fogStartDistance	= SYS_MAP.length_fogStartDistance_GameEnd;

				if ( rsqGameData.I.GetPlay_IsClear() )
				{
					if ( (int)rsqGameData.I.GetGameMode() == (int)GAME_MODE.SINGLE_PLAY ) 
					{ 
						if ( rsqGameData.I.IsTutorialMode() )
						{
							rsqGameData.I.InitPlayData();
							rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
							rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.FORWARD );

						} else {
							rsqApplication.I.ChangeAppState( this, rsqDefine.LEVEL__GAME_RESULT ); 
						}
					}
					
					else			
					{ 
						rsqApplication.I.ChangeAppState( this, "scnTUX_TestUI_7_OnlineResult" );
					}
				}
		
				else
				{
					rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
					if ( rsqGameData.I.IsTutorialMode() )
					{
						rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.FORWARD );
						rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.BACKWARD );
					}
				}
			}
		}
	}

	private void st_live_out_failed()
	{
		if ( m_bFirstFrame )
		{
			// Entry shows the game-over curtains fully opaque and places both halves at their Prev
			// tags. The Retry and List buttons are shown invisible and untouchable, and
			// m_bOver_Ani then drives the animation.
			SYS_MAP.u_cutton_GameOver_BG_Upper.Show();
			SYS_MAP.u_cutton_GameOver_BG_Lower.Show();
			SYS_MAP.u_cutton_GameOver_Text_Upper.Show();
			SYS_MAP.u_cutton_GameOver_Text_Lower.Show();
			
			SYS_MAP.u_cutton_GameOver_BG_Upper.SetAlpha(1.0f);
			SYS_MAP.u_cutton_GameOver_BG_Lower.SetAlpha(1.0f);
			SYS_MAP.u_cutton_GameOver_Text_Upper.SetAlpha(1.0f);
			SYS_MAP.u_cutton_GameOver_Text_Lower.SetAlpha(1.0f);
			
			SYS_MAP.u_cutton_GameOverGroup_Upper.m_transform.Translate( SYS_MAP.u_cuttonTag_GameOver_Upper_Prev.GetPosition() - SYS_MAP.u_cutton_GameOverGroup_Upper.m_transform.position );
			SYS_MAP.u_cutton_GameOverGroup_Lower.m_transform.Translate( SYS_MAP.u_cuttonTag_GameOver_Lower_Prev.GetPosition() - SYS_MAP.u_cutton_GameOverGroup_Lower.m_transform.position );
			
			m_ctEnd = 0.0f;
			
			SYS_MAP.u_gameoverButton_Retry.SetTouchDisable();
			SYS_MAP.u_gameoverButton_List.SetTouchDisable();
			
			SYS_MAP.u_gameoverButton_Retry.Show();
			SYS_MAP.u_gameoverButton_List.Show();			
			
			SYS_MAP.u_gameoverButton_Retry.SetAlpha( 0.0f );
			SYS_MAP.u_gameoverButton_List.SetAlpha( 0.0f );

			m_bOver_Ani    = true;
		}
		
		else if ( m_bOver_Ani ) 
		{
			// Game-over steps by elapsed time: until 0.5 s both halves ease from the Prev to the
			// Next tags; until 0.7 s they are held at Next while the text colour blends from the
			// given colour to black; until 1.0 s the buttons fade in.
			m_ctEnd += Time.deltaTime;			
			if ( m_ctEnd < m_tOverLength_Ani_Step1 ) 
			{
				SYS_MAP.u_cutton_GameOverGroup_Upper.m_transform.Translate(
					rsqFunc.Interpolation_Acc(
						SYS_MAP.u_cuttonTag_GameOver_Upper_Prev.GetPosition()
						, SYS_MAP.u_cuttonTag_GameOver_Upper_Next.GetPosition()
						, m_ctEnd, m_tOverLength_Ani_Step1, 1.0f ) - SYS_MAP.u_cutton_GameOverGroup_Upper.m_transform.position );
				
				SYS_MAP.u_cutton_GameOverGroup_Lower.m_transform.Translate(
					rsqFunc.Interpolation_Acc(
						SYS_MAP.u_cuttonTag_GameOver_Lower_Prev.GetPosition()
						, SYS_MAP.u_cuttonTag_GameOver_Lower_Next.GetPosition()
						, m_ctEnd, m_tOverLength_Ani_Step1, 1.0f ) - SYS_MAP.u_cutton_GameOverGroup_Lower.m_transform.position );
			}
			
			else if ( m_ctEnd < m_tOverLength_Ani_Step2 )
			{
				if ( !m_bOverShake ) { m_bOverShake = true; }
				
				float t		= m_ctEnd - m_tOverLength_Ani_Step1;
				float d		= m_tOverLength_Ani_Step2 - m_tOverLength_Ani_Step1;
				
				// Positions are re-applied on every call in this step and the next, so the halves
				// stay on the Next tags.
				SYS_MAP.u_cutton_GameOverGroup_Upper.m_transform.Translate( SYS_MAP.u_cuttonTag_GameOver_Upper_Next.GetPosition() - SYS_MAP.u_cutton_GameOverGroup_Upper.m_transform.position );
				SYS_MAP.u_cutton_GameOverGroup_Lower.m_transform.Translate( SYS_MAP.u_cuttonTag_GameOver_Lower_Next.GetPosition() - SYS_MAP.u_cutton_GameOverGroup_Lower.m_transform.position );
				
				Color		start_col = new Color(0.0f, 51.0f / 255.0f, 204.0f / 255.0f);
				Color		end_col = new Color(0.0f, 0.0f, 0.0f);
				
				SYS_MAP.u_cutton_GameOver_Text_Upper.SetColor(
					rsqFunc.Interpolation(start_col, end_col, t, d )
					);
				SYS_MAP.u_cutton_GameOver_Text_Lower.SetColor(
					rsqFunc.Interpolation(start_col, end_col, t, d )
					);
			}
			
			else if ( m_ctEnd < m_tOverLength_Ani_Step3 ) 
			{
				float t		= m_ctEnd - m_tOverLength_Ani_Step2;
				float d		= m_tOverLength_Ani_Step3 - m_tOverLength_Ani_Step2;
				
				SYS_MAP.u_cutton_GameOverGroup_Upper.m_transform.Translate( SYS_MAP.u_cuttonTag_GameOver_Upper_Next.GetPosition() - SYS_MAP.u_cutton_GameOverGroup_Upper.m_transform.position );
				SYS_MAP.u_cutton_GameOverGroup_Lower.m_transform.Translate( SYS_MAP.u_cuttonTag_GameOver_Lower_Next.GetPosition() - SYS_MAP.u_cutton_GameOverGroup_Lower.m_transform.position );
				
				SYS_MAP.u_cutton_GameOver_Text_Upper.SetColor(Color.black);
				SYS_MAP.u_cutton_GameOver_Text_Lower.SetColor(Color.black);
				SYS_MAP.u_cutton_GameOver_Text_Upper.SetAlpha(1.0f);
				SYS_MAP.u_cutton_GameOver_Text_Lower.SetAlpha(1.0f);
				
				
				SYS_MAP.u_gameoverButton_Retry.SetAlpha(
					rsqFunc.Interpolation(0.0f, 1.0f, t, d )
					);
				
				SYS_MAP.u_gameoverButton_List.SetAlpha(
					rsqFunc.Interpolation(0.0f, 1.0f, t, d )
					);
			}
			
			else
			{
				// Animation done: everything is set to its final value and the buttons become
				// touchable, after which the branch below reads them.
				m_bOver_Ani 		= false;
				
				SYS_MAP.u_cutton_GameOverGroup_Upper.m_transform.Translate( SYS_MAP.u_cuttonTag_GameOver_Upper_Next.GetPosition() - SYS_MAP.u_cutton_GameOverGroup_Upper.m_transform.position );
				SYS_MAP.u_cutton_GameOverGroup_Lower.m_transform.Translate( SYS_MAP.u_cuttonTag_GameOver_Lower_Next.GetPosition() - SYS_MAP.u_cutton_GameOverGroup_Lower.m_transform.position );
				
				SYS_MAP.u_cutton_GameOver_Text_Upper.SetAlpha(1.0f);
				SYS_MAP.u_cutton_GameOver_Text_Lower.SetAlpha(1.0f);
				SYS_MAP.u_gameoverButton_Retry.SetAlpha( 1.0f );
				SYS_MAP.u_gameoverButton_List.SetAlpha( 1.0f );
				
				SYS_MAP.u_gameoverButton_Retry.SetTouchEnable();
				SYS_MAP.u_gameoverButton_List.SetTouchEnable();
				
				SYS_MAP.u_gameoverButton_Retry.InitTouchState();
				SYS_MAP.u_gameoverButton_List.InitTouchState();
			}
		}
		
		else
		{
			// Retry reloads the main game level and List returns to the main menu scene; both
			// clear play data first.
			if ( SYS_MAP.u_gameoverButton_Retry.GetButtonTouchState() == TOUCH_STATE.UP )
			{
				rsqGameData.I.InitPlayData();
				rsqFileMusicPack.I.SetPlayToggle();
				rsqApplication.I.ChangeAppState( this, rsqDefine.LEVEL__MAIN_GAME );
			}
			
			else if ( SYS_MAP.u_gameoverButton_List.GetButtonTouchState() == TOUCH_STATE.UP )
			{
				rsqGameData.I.InitPlayData();
				rsqFileMusicPack.I.SetPlayToggle();
				rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
				rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.BACKWARD );
			}
		}
	}

	private void st_error()
	{
		if ( m_bFirstFrame )
		{
			// Entry marks the song unit as failed to play and saves the pack when the unit exists,
			// then shows a native info popup with texts from the string table.
			rsqFileMusicUnit unit	= rsqFileMusicPack.I.GetMusicUnit( rsqGameData.I.GetMusicID() );
			if ( unit != null ) { unit.SetPlayFailToggle(); rsqFileMusicPack.I.Save(); }

			rsqApplication.I.NATIVE.Create_Popup_Info( rsqStringTable.I.GetText( "플레이로딩_에러_제목" ), rsqStringTable.I.GetText( "플레이로딩_에러_음악파일" ), rsqStringTable.I.GetText( "공통_확인" ) );
		}

		// Waits while the popup reports PROCESSING. Once it returns anything else, the play is
		// recorded with rank F outside tutorial and the scene returns to the main menu.
		if ( rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING )
		{
			if ( !rsqGameData.I.IsTutorialMode() )
			{
				rsqFileMusicUnit unit = rsqFileMusicPack.I.GetMusicUnit( rsqGameData.I.GetMusicID() );
				rsqFileMusicPack.I.UpdateMusicPlayRecord( unit, rsqGameData.I.GetCurrentBMSDifficulty(), 0, rsqGameData.I.GetPlay_Score(), rsqGameData.I.GetPlay_Score_A(), rsqGameData.I.GetPlay_Score_B(), rsqGameData.I.GetPlay_Score_C(), rsqGameData.I.GetPlay_MaxCombo(), false, false, PLAY_RANK.F );
			}

			rsqGameData.I.InitPlayData();
			rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
			rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.BACKWARD );
		}
	}

//---------------------------------------

	public void ChangeNextMainColor( CUBE_LIGHT_EVENT cubeEvent )
	{
		
		// Sets a start and an end colour for the main light and restarts its 0.6 s blend in
		// UpdateBeyondState. The start is the end colour scaled by a per-event factor (8 for
		// READY, 2, 3 and 4 for the countdown, 3 or 4 for boosts), which gives a bright flash that
		// settles. Events not listed still restart the blend with the previous pair.
		int i;
		
		switch ( cubeEvent )
		{
		case CUBE_LIGHT_EVENT.READY:	m_color_MainLight[0]	= SYS_MAP.color_MainCubeLight_Ready * 8.0f;
										m_color_MainLight[1]	= SYS_MAP.color_MainCubeLight_Ready;
										break;
			
		case CUBE_LIGHT_EVENT.COUNT3:	m_color_MainLight[0]	= SYS_MAP.color_MainCubeLight_Count3 * 2.0f;
										m_color_MainLight[1]	= SYS_MAP.color_MainCubeLight_Count3;
										break;
										
		case CUBE_LIGHT_EVENT.COUNT2:	m_color_MainLight[0]	= SYS_MAP.color_MainCubeLight_Count2 * 3.0f;
										m_color_MainLight[1]	= SYS_MAP.color_MainCubeLight_Count2;
										break;			

		case CUBE_LIGHT_EVENT.COUNT1:	m_color_MainLight[0]	= SYS_MAP.color_MainCubeLight_Count1 * 4.0f;
										m_color_MainLight[1]	= SYS_MAP.color_MainCubeLight_Count1;
										break;						

		// Boost picks: integer Range(0, 2n) returns 0 to 2n−1 and % n folds that to 0..n−1; a
		// repeat of the last pick steps to the next index with wraparound. With n = 3, last pick 1
		// and a roll of 4, 4 % 3 = 1 repeats, so 2 is used; with n = 1 the index stays 0.
		case CUBE_LIGHT_EVENT.BOOST__X1:		i = m_iMainLight_X1;
											m_iMainLight_X1 = UnityEngine.Random.Range( 0, m_nMainLight_X1 * 2 ) % m_nMainLight_X1;
											if ( i == m_iMainLight_X1 ) { m_iMainLight_X1 = ( m_iMainLight_X1 + 1 ) % m_nMainLight_X1; }
											
											m_color_MainLight[0]	= SYS_MAP.color_MainCubeLight_X1[m_iMainLight_X1] * 4.0f;
											m_color_MainLight[1]	= SYS_MAP.color_MainCubeLight_X1[m_iMainLight_X1];
											break;

		case CUBE_LIGHT_EVENT.BOOST__X2:		i = m_iMainLight_X2;
											m_iMainLight_X2 = UnityEngine.Random.Range( 0, m_nMainLight_X2 * 2 ) % m_nMainLight_X2;
											if ( i == m_iMainLight_X2 ) { m_iMainLight_X2 = ( m_iMainLight_X2 + 1 ) % m_nMainLight_X2; }
											
											m_color_MainLight[0]	= SYS_MAP.color_MainCubeLight_X2[m_iMainLight_X2] * 3.0f;
											m_color_MainLight[1]	= SYS_MAP.color_MainCubeLight_X2[m_iMainLight_X2];
											break;

		case CUBE_LIGHT_EVENT.BOOST__X3:		i = m_iMainLight_X3;
											m_iMainLight_X3 = UnityEngine.Random.Range( 0, m_nMainLight_X3 * 2 ) % m_nMainLight_X3;
											if ( i == m_iMainLight_X3 ) { m_iMainLight_X3 = ( m_iMainLight_X3 + 1 ) % m_nMainLight_X3; }
						
											m_color_MainLight[0]	= SYS_MAP.color_MainCubeLight_X3[m_iMainLight_X3] * 3.0f;
											m_color_MainLight[1]	= SYS_MAP.color_MainCubeLight_X3[m_iMainLight_X3];
											break;

		case CUBE_LIGHT_EVENT.BOOST__X4:		i = m_iMainLight_X4;
											m_iMainLight_X4 = UnityEngine.Random.Range( 0, m_nMainLight_X4 * 2 ) % m_nMainLight_X4;
											if ( i == m_iMainLight_X4 ) { m_iMainLight_X4 = ( m_iMainLight_X4 + 1 ) % m_nMainLight_X4; }
						
											m_color_MainLight[0]	= SYS_MAP.color_MainCubeLight_X4[m_iMainLight_X4] * 4.0f;
											m_color_MainLight[1]	= SYS_MAP.color_MainCubeLight_X4[m_iMainLight_X4];
											break;

		case CUBE_LIGHT_EVENT.BOOST__X5:		i = m_iMainLight_X5;
											m_iMainLight_X5 = UnityEngine.Random.Range( 0, m_nMainLight_X5 * 2 ) % m_nMainLight_X5;
											if ( i == m_iMainLight_X5 ) { m_iMainLight_X5 = ( m_iMainLight_X5 + 1 ) % m_nMainLight_X5; }
						
											m_color_MainLight[0]	= SYS_MAP.color_MainCubeLight_X5[m_iMainLight_X5] * 4.0f;
											m_color_MainLight[1]	= SYS_MAP.color_MainCubeLight_X5[m_iMainLight_X5];
											break;

		}
		m_bChangeMainLight 			= true; 
		m_tChangeMainLight			= 0.0f;
	}

	protected override void UpdateBeyondState()
	{
		// Does not look at the current STATE, so the light keeps blending through loading, play
		// and endings. When time runs out it sets the exact end colour before clearing the flag.
		if ( m_bChangeMainLight )
		{
			m_tChangeMainLight 		+= Time.deltaTime;

			if ( m_tChangeMainLight < m_tChangeMainLight_Length )
			{
				m_color_MainLight_Cur = rsqFunc.Interpolation_Acc( m_color_MainLight[0], m_color_MainLight[1], m_tChangeMainLight, m_tChangeMainLight_Length, 0.5f );
			}

			else
			{
				m_bChangeMainLight = false;
				m_color_MainLight_Cur = m_color_MainLight[1];
			}
	
			SYS_MAP.light_mainLight.color = m_color_MainLight_Cur;
		}
	}

//---------------------------------------------------------

	public rsqGameInputManager		SYS_INPUT 	{ get{ return inputSystem; } }
	/// <summary>
	/// Read-only accessors over the subsystem fields declared at the top of the class.
	/// </summary>
	public rsqGameMapping			SYS_MAP		{ get{ return mappingSystem; } }
	public rsqGameNoteManager		SYS_NOTE	{ get{ return noteSystem; } }
	public rsqGamePlay				SYS_GAME	{ get{ return gameSystem; } }
	public rsqSceneSystem			SYS_SCENE	{ get{ return sceneSystem; } }
	public rsqGameSoundManager		SYS_SOUND	{ get{ return soundSystem; } }

	/// <summary>
	/// Null until SetGameObject chooses the displays.
	/// </summary>
	public rsq3DNumberController	UI_NUMBER_SCORE { get{ return m_scoreNumber; } }
	public rsq3DNumberController	UI_NUMBER_COMBO { get{ return m_comboNumber; } }

	/// <summary>
	/// Reads the gameplay system's auto-play flag directly.
	/// </summary>
	public bool IsAutoPlay()			{ return gameSystem.isAutoPlay; }

	/// <summary>
	/// Only changes state; pausing the gameplay itself is left to callers, and st_live and
	/// OnApplicationPause call GamePause next to it.
	/// </summary>
	public void SetPlayHold() 	
	{ 
		ChangeObjState( (int)STATE.ST_HOLD ); 
	}
	
	/// <summary>
	/// Returns to ST_LIVE; st_hold calls GameResume before this.
	/// </summary>
	public void SetPlayUnHold() 	
	{ 
		ChangeObjState( (int)STATE.ST_LIVE ); 
	}

	/// <summary>
	/// The two queries are mutually exclusive and both false in every loading and ending state.
	/// </summary>
	public bool IsGameHold()	{ return (GetObjState() == (int)STATE.ST_HOLD) ? true : false; }
	public bool IsGamePlaying()	{ return (GetObjState() == (int)STATE.ST_LIVE) ? true : false; }

//* for Android  ---- for iPhone ----*
	void OnApplicationPause( bool pause )
	{
		// Unity calls this with true when the app goes to the background, and only that case is
		// handled. During play, single play pauses into ST_HOLD unless in tutorial, which exits to
		// the main menu, and a game already held is left as is; online play leaves the room and
		// returns to the menu.
		if ( pause )
		{
			if ( IsGamePlaying() || IsGameHold() )
			{
				rsqGameData.I.SetMusicDownloadComplete();

				if ( (int)rsqGameData.I.GetGameMode() == (int)GAME_MODE.SINGLE_PLAY )
				{
					if ( !IsGameHold() )
					{
						if ( rsqGameData.I.IsTutorialMode() )
						{
							rsqGameData.I.InitPlayData();
							rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
							rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.FORWARD );

						} else {
							SYS_GAME.GamePause();
							SetPlayHold();
						}
						
					} else {
					}

				} else {

					rsqGameData.I.InitPlayData();
					rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
					rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.BACKWARD );
					rsqApplication.I.CLIENT.ExitFromRoom( true );
				}

			} else {

				// Outside play the reaction depends on the state. Before play only online sessions
				// are abandoned, and after play the session is closed out as the ending would
				// close it, skipping the animation. The default case, reached here only by
				// ST_ERROR among the STATE values, reloads the main game level in single play
				// through ChangeAppState_ToPauseState.
				switch ( (STATE)GetObjState() )
				{
				case STATE.ST_LIVE_IN:
				case STATE.ST_LOADING:
				case STATE.ST_WAIT_RIVAL:
				case STATE.ST_READY_TO_START:
				case STATE.ST_INFO_CLEAR_SCORE:
				case STATE.ST_START:
					{
						if ( rsqGameData.I.GetGameMode() == GAME_MODE.ONLINE_PLAY )
						{
							rsqGameData.I.InitPlayData();
							rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
							rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.BACKWARD );
							rsqApplication.I.CLIENT.ExitFromRoom( true );
						}
					}
					break;

				case STATE.ST_LIVE_OUT:
					{
						// A clear play jumps to where the clear animation would lead: results for
						// single non-tutorial play and the main menu for tutorial; online play
						// leaves the room instead of showing online results.
						if ( rsqGameData.I.GetPlay_IsClear() )
						{
							rsqGameData.I.SetMusicDownloadComplete();

							if ( (int)rsqGameData.I.GetGameMode() == (int)GAME_MODE.SINGLE_PLAY ) 
							{ 
								if ( rsqGameData.I.IsTutorialMode() )
								{
									rsqGameData.I.InitPlayData();
									rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
									rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.FORWARD );

								} else {
									rsqApplication.I.ChangeAppState( this, rsqDefine.LEVEL__GAME_RESULT ); 
								}
							}
							
							else			
							{ 
								rsqGameData.I.InitPlayData();
								rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
								rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.BACKWARD );
								rsqApplication.I.CLIENT.ExitFromRoom( true );
							}
						}

						else
						{
							rsqGameData.I.SetMusicDownloadComplete();

							if ( (int)rsqGameData.I.GetGameMode() == (int)GAME_MODE.SINGLE_PLAY ) 
							{ 
								rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );

								if ( !rsqGameData.I.IsTutorialMode() )
								{
									rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.BACKWARD );
									
								} else {
									rsqGameData.I.InitPlayData();
									rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.FORWARD );
								}
							}
							
							else			
							{ 
								rsqGameData.I.InitPlayData();
								rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
								rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.BACKWARD );
								rsqApplication.I.CLIENT.ExitFromRoom( true );
							}
						}
					}
					break;

				case STATE.ST_LIVE_OUT_FAILED:
					{
						// Leaves the game-over screen for the main menu, with a backward move
						// outside tutorial and a forward one in tutorial; online play also leaves
						// the room.
						rsqGameData.I.SetMusicDownloadComplete();

						if ( (int)rsqGameData.I.GetGameMode() == (int)GAME_MODE.SINGLE_PLAY ) 
						{ 
							if ( !rsqGameData.I.IsTutorialMode() )
							{
								rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
								rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.BACKWARD );
							}
							
							else
							{
								rsqGameData.I.InitPlayData();
								rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
								rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.FORWARD );
							}
						}
						
						else			
						{ 
							rsqGameData.I.InitPlayData();
							rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
							rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.BACKWARD );
							rsqApplication.I.CLIENT.ExitFromRoom( true );
						}
					}
					break;
				
				default:
					{
						rsqGameData.I.SetMusicDownloadComplete();

						if ( (int)rsqGameData.I.GetGameMode() == (int)GAME_MODE.SINGLE_PLAY ) 
						{ 
							rsqApplication.I.ChangeAppState_ToPauseState( this, rsqDefine.LEVEL__MAIN_GAME  );
						}
							
						else			
						{ 
							rsqGameData.I.InitPlayData();
							rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
							rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.BACKWARD );
							rsqApplication.I.CLIENT.ExitFromRoom( true );
						}
					}
					break;
				}
			}
		}
	}
//	*---------------------------------------------------------*
}
