/*
 * Runs one play session as a four-state machine (ready, live, hold, live-out) registered with the
 * base class. Each live frame reads the music time into m_tPlay, which is the one time base for
 * notes, countdown and hit effects. It then drives the countdown labels, blends the background and
 * fog color, and spawns note objects up to five seconds before they arrive. It updates and
 * hit-checks those notes and animates the score display. Hit judging keeps a running touch-delay
 * and accuracy estimate that is loaded in Initialize and written back in GameEnd. GameStart starts
 * the music, resets the note list and switches to live.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class midetorGamePlay : midetorUnity
{
	/// <summary>
	/// Note lifetimes are these fractions of the current seconds-per-bar: appear before arrival
	/// (in), stay hittable after arrival (live), then fade (out). At 2.0 s per bar this gives 0.5
	/// s, 0.25 s and 0.12 s.
	/// </summary>
	public float playNoteLiveInParam = 0.25f;
	public float playNoteLiveParam = 0.125f;
	public float playNoteLiveOutParam = 0.06f;
	/// <summary>
	/// Blend weight between a fixed 2.0 s bar and the real seconds-per-bar when sizing the arrival
	/// animation. At 0.5 the two are averaged, so a 1.0 s bar gives a ratio of 1.5.
	/// </summary>
	public float playNoteRelativeBPMParam = 0.5f;

	/// <summary>
	/// Seconds over which the background and fog color blend to a newly chosen flow or boost color.
	/// </summary>
	public float bgColorChangeTime = 2.0f;

	/// <summary>
	/// Rim power sent to SetGIRimPower when the color target switches to a flow color (Normal) or a
	/// boost color (Boost).
	/// </summary>
	public float cubeRimPower_Normal = 2.0f;
	public float cubeRimPower_Boost = 1.0f;

	public float cubeScaleParam_6Key = 1.3f;
	public float cubeScaleParam_8Key = 1.0f;

	public midetorGameTotalSystem	gameBase;
	public midetorSoundController	BGM;
	/// <summary>
	/// Set from BGM in Initialize; every play, pause, stop, volume and time read goes through this
	/// reference.
	/// </summary>
	midetorSoundController			m_bgm;

	/// <summary>
	/// Currently displayed GI color. m_iColorGI is the target index: 0-based flow indices, or 8 and
	/// above for boost. The -1 start value forces a blend on the first live frame.
	/// </summary>
	Color	m_colorGI = Color.white;
	Color	m_colorGI_Prev;
	Color	m_colorGI_Next;
	float	m_tGIColorChange;
	bool	m_bGIColorChange;
	int		m_iColorGI = -1;

	/// <summary>
	/// Score roll-up state: m_scoreStep holds five values between the old and new score, and
	/// m_iScoreStep advances one entry every m_tScoreIncUnitLength seconds.
	/// </summary>
	int		m_prevScore;
	float	m_tScoreIncUnit;
	float	m_tScoreIncUnitLength = 0.05f;
	int[]	m_scoreStep = new int[5];
	int		m_iScoreStep;
	bool	m_bScoreIncAni;

	int		m_vs_PrevMatch;
	bool	m_vs_bFogDistanceAni;
	float	m_vs_tFogDistanceAni;
	float	m_vs_tFogDistanceAni_Length = 0.5f;
	float	m_vs_fogDistance_Near_Prev;
	float	m_vs_fogDistance_Near_Next;
	float	m_vs_fogDistance_Far_Prev;
	float	m_vs_fogDistance_Far_Next;

	COMBO_BONUS_STEP	m_comboBonusStep;
	/// <summary>
	/// Each flag makes its countdown effect and light change fire only once per run; GameStart
	/// clears them.
	/// </summary>
	bool	m_bCountDownSoundPlay_3;
	bool	m_bCountDownSoundPlay_2;
	bool	m_bCountDownSoundPlay_1;
	bool	m_bCountDownSoundPlay_Start;



	/// <summary>
	/// Live note objects; entries that are null or in object state 200 are dropped each frame
	/// before updating.
	/// </summary>
	List<midetorSquareNotable>	m_lNote;
	/// <summary>
	/// Turned on in st_ready only for online play; st_live then uploads the score on a timer.
	/// </summary>
	bool					m_bSendScoreToServer;
	
	bool					m_bSendPlayTime_Force = true;
	/// <summary>
	/// Dirty flag: UIRefresh runs once on the next live frame, then the flag clears.
	/// </summary>
	bool					m_bUpdateUI = true;

	/// <summary>
	/// Playback position in seconds taken from the music controller each live frame.
	/// </summary>
	float					m_tPlay;

	public bool		isAutoPlay;



	//Send Score To Server
	float				m_tSendScore;
	/// <summary>
	/// Seconds between score uploads while m_bSendScoreToServer is set.
	/// </summary>
	float				m_tSendScore_Length = 3.0f;


	/// <summary>
	/// Callback given panel events from event notes; it may stay null, in which case such events
	/// are dropped.
	/// </summary>
	FUNC_GAME_PANEL_EVENT	m_func_panelEvent;

	/// <summary>
	/// Running estimate of the touch offset, never above m_tTouchDelay_Max, adjusted only by
	/// negative time gaps in CalculateHitResult.
	/// </summary>
	float					m_tTouchDelay;
	float					m_tTouchDelay_Max;
	float					m_tBiasAcc;		//터치 오차율 수치. 작을수록 퍼펙트

	float					m_tDelayMusicSync = 0.2f;

	bool					m_bUpdateBoostAutomatically = true;



	/// <summary>
	/// IsPlayEnd compares the state to 3, so ST_LIVE_OUT must stay the fourth value.
	/// </summary>
	private enum STATE
	{
		ST_READY = 0 ,
		ST_LIVE ,
		ST_HOLD ,
		ST_LIVE_OUT ,
	}

	/// <summary>
	/// Loads the saved touch bias and accuracy before registering the states; ST_READY is the start
	/// state, and only GameStart moves on to ST_LIVE.
	/// </summary>
	protected override void Initialize ()
	{
		m_bgm = BGM;
		m_lNote = new List<midetorSquareNotable> ();

		SetupMusicSync();

		m_bUpdateBoostAutomatically = true;

		m_tTouchDelay		= midetorGameData.I.Get_LastTouchBias();
		m_tTouchDelay_Max	= midetorGameData.I.MAX_TOUCH_BIAS;
		m_tBiasAcc			= midetorGameData.I.Get_LastTouchAccuracy();

		AddState ( (int)STATE.ST_READY , (STATE_FUNC)st_ready );
		AddState ( (int)STATE.ST_LIVE , (STATE_FUNC)st_live );
		AddState ( (int)STATE.ST_HOLD , (STATE_FUNC)st_hold );
		AddState ( (int)STATE.ST_LIVE_OUT , (STATE_FUNC)st_live_out );
		SetStartState ( (int)STATE.ST_READY );
	}

	void st_ready ()
	{
		// Resets play time once on entering ready; online mode also enables score uploads here.
		if ( m_bFirstFrame )
		{
			m_tPlay	= 0.0f;
			m_vs_PrevMatch	= 0;

			if ( midetorGameData.I.GetGameMode () == GAME_MODE.ONLINE_PLAY )
			{
				m_bSendScoreToServer	= true;
			}
		}
	}

	public void st_live ()
	{
		if ( m_bFirstFrame )
		{
			// Shows all eight input squares on entering live, and forces a UI refresh.
			for ( int i=0 ; i<8 ; i++ )
			{
				gameBase.SYS_INPUT.GetSquare(i).Show();
			}
			m_bUpdateUI = true;
			m_bSendPlayTime_Force = true;
		}
		if ( m_bUpdateUI )
		{
			UIRefresh ();
			m_bUpdateUI = false;
		}

		CalculateCurrentTime ();
		
		// Once playback passes the chart's end time the run is marked clear and ends, but the rest
		// of this frame still runs.
		if ( m_tPlay > gameBase.SYS_NOTE.GetNoteList().GetEndTime() )
		{
			//게임 종료
			midetorGameData.I.Play_SetClear ();
			GameEnd ();
		}
		
		if ( gameBase.SYS_NOTE.GetNoteList ().IsCountDownEvent () )
		{
			// Countdown window runs from 0.05 s before the count-3 mark to count-0 plus the
			// offset. Outside it, any count label still visible is hidden.
			if ( m_tPlay > gameBase.SYS_NOTE.GetNoteList ().GetCountDownTime_3 () - 0.05f && m_tPlay < gameBase.SYS_NOTE.GetNoteList ().GetCountDownTime_0 () +  gameBase.SYS_NOTE.GetNoteList ().GetCountDownTimeOffset () )
			{
				CreateCountDownEvent ();
			}
			else
			{
				if ( gameBase.SYS_MAP.u_cutton_Count0.IsVisible () )
				{
					gameBase.SYS_MAP.u_cutton_Count0.Hide();
				}
				if ( gameBase.SYS_MAP.u_cutton_Count1.IsVisible () )
				{
					gameBase.SYS_MAP.u_cutton_Count1.Hide();
				}
				if ( gameBase.SYS_MAP.u_cutton_Count2.IsVisible () )
				{
					gameBase.SYS_MAP.u_cutton_Count2.Hide();
				}
				if ( gameBase.SYS_MAP.u_cutton_Count3.IsVisible () )
				{
					gameBase.SYS_MAP.u_cutton_Count3.Hide();
				}
			}
		}
		gameBase.SYS_NOTE.GetNoteList().CalculateBarParam ( m_tPlay );
		gameBase.SYS_INPUT.SetBaseColorParam ( gameBase.SYS_NOTE.GetNoteList().GetCurrentBarNearParam() );


		// Cube의 Beat 변화 부분
		gameBase.SYS_INPUT.SetBeatScaleParam (gameBase.SYS_NOTE.GetNoteList ().GetCurrentBarNearParam_PerBeat());

		gameBase.SYS_NOTE.GetNoteList().CalculateFlowColor ( m_tPlay);

		int	iColorGI	= 0;
		bool	bFlow	= true;
		// A boost value of 5 or more overrides the music flow color. For example, boost 6 gives
		// index 9, which reads boostColor[1]. Below 5 the current flow color index is used.
		if ( (int)midetorGameData.I.GetPlay_BoostValue () >= 5 )
		{
			bFlow	= false;
			iColorGI	= (int)midetorGameData.I.GetPlay_BoostValue () - 5;
			iColorGI	+= 8;	//boost
		}
		else
		{
			iColorGI	= gameBase.SYS_NOTE.GetNoteList().GetCurrentFlow__Color();
		}

		// A new target restarts the blend from whatever color is showing now, even partway through
		// an earlier blend.
		if ( m_iColorGI != iColorGI )
		{
			m_colorGI_Prev	= m_colorGI;
			if ( bFlow )
			{
				m_colorGI_Next	= gameBase.SYS_MAP.musicFlowColor[iColorGI];
				gameBase.SYS_INPUT.SetGIRimPower ( cubeRimPower_Normal );
			}
			else
			{
				m_colorGI_Next	= gameBase.SYS_MAP.boostColor[iColorGI-8];
				gameBase.SYS_INPUT.SetGIRimPower ( cubeRimPower_Boost );
			}
			m_iColorGI	= iColorGI;
			m_bGIColorChange	= true;
			m_tGIColorChange	= 0.0f;
		}
		if ( m_bGIColorChange )
		{
			m_tGIColorChange	+= Time.deltaTime;
			if ( m_tGIColorChange < bgColorChangeTime )
			{
				// Until bgColorChangeTime elapses the color is interpolated; after that it snaps
				// to the target and blending stops. Both the input squares and the fog get the
				// result.
				m_colorGI = midetorFunc.Interpolation ( m_colorGI_Prev , m_colorGI_Next , m_tGIColorChange , bgColorChangeTime );
			}
			else
			{
				m_colorGI	= m_colorGI_Next;
				m_bGIColorChange	= false;
			}
			gameBase.SYS_INPUT.SetGIColor ( m_colorGI );
			RenderSettings.fogColor = m_colorGI;
		}

		if ( midetorFileSystem.I.GetGameQuality () == GAME_QUALITY_OPT.HIGH || midetorFileSystem.I.GetGameQuality () == GAME_QUALITY_OPT.HIGHEST )
		{
			// Continued flip is computed only on HIGH and HIGHEST quality.
			gameBase.SYS_NOTE.GetNoteList().CalculateContinuedFlip ( m_tPlay , gameBase );
		}

		//게임 이벤트 실행
		if ( gameBase.SYS_NOTE.IsRemainNote () )
		{
				// Spawning happens ahead of the update loop, so notes added this frame are updated
				// in the same frame.
				CheckNextNote ();
		}
		m_lNote.RemoveAll ( delegate ( midetorSquareNotable note ) {
			return note == null || note.GetObjState () == 200;
		}
		);
		
		if ( m_bUpdateBoostAutomatically )
		{
			midetorGameData.I.Play_UpdateBoost ( Time.deltaTime );
		}
		
		// Note rendering is bracketed by InitNoteRender and CompleteNoteRender, and each note
		// updates before it checks for a hit.
		gameBase.SYS_INPUT.InitNoteRender ();
		for ( int i=0 ; i<m_lNote.Count ; i++ )
		{
			m_lNote[i].Update();
			m_lNote[i].CheckHit();
		}
		gameBase.SYS_INPUT.CompleteNoteRender ();
		
		
		UIRefresh_AllTimes ();
		
		// Zero HP ends the run only in story mode outside the tutorial; other modes play on.
		if ( midetorGameData.I.GetPlay_HP () <= 0 )
		{
			if ( midetorGameData.I.GetGameMode () == GAME_MODE.STORY && !midetorGameData.I.IsTutorialMode () )
			{
				GameEnd ();
			}
		}

		//Send Score To Server
		if ( m_bSendScoreToServer )
		{
			m_tSendScore	+= Time.deltaTime;
			if ( m_tSendScore > m_tSendScore_Length	)
			{
				// Subtracting the interval, rather than zeroing, keeps the leftover time so
				// uploads average one per m_tSendScore_Length.
				m_tSendScore	-= m_tSendScore_Length;
				midetorApplication.I.CLIENT.SendCurrentScore ( midetorGameData.I.GetPlay_Score () );
			}
		}
	}

	void st_hold ()
	{

	}

	void st_live_out ()
	{
		m_lNote.Clear ();
	}

	protected override void UpdateBeyondState ()
	{
	}

	/// <summary>
	/// Spawns every pending note whose arrival is within 5 s of m_tPlay. The first time comes from
	/// the pre-calculated value and later ones from GetCurrentNoteTime. The loop stops when the
	/// next note is farther out or NextNote reports no more notes.
	/// </summary>
	private void CheckNextNote ()
	{
		midetorNoteData		nextNote	= gameBase.SYS_NOTE.GetCurrentNote();
		float			tNextNote	= gameBase.SYS_NOTE.GetCurrentNoteTime_PreCalculated();
		
		while ( tNextNote - 5.0f < m_tPlay )
		{
			switch ( nextNote.GetNoteType () )
			{
			case NOTE_TYPE.NORMAL_NOTE:
				AddNote_Normal ( tNextNote , nextNote.GetKey () , nextNote.GetKeyTone () , nextNote.GetNoteEventType () , nextNote.GetColorGroup () );
				break;
			case NOTE_TYPE.FLIP_NOTE:
				AddNote_Flip ( tNextNote , nextNote.GetKey () , nextNote.GetFlipDirection () , nextNote.GetKeyTone () , nextNote.GetColorGroup () );
				break;
			case NOTE_TYPE.LONG_NOTE:
				// A long note's end time is converted from its end bar through the time manager.
				AddNote_Long ( tNextNote , ( float ) midetorTimeMgr.I.GetNoteTime ( ( float ) ( nextNote.GetTotalBar_End () ) ) , nextNote.GetKey () , nextNote.GetKeyTone () , nextNote.GetNoteEventType () , nextNote.GetColorGroup () );
				break;
			case NOTE_TYPE.EVENT:
				AddNote_Event ( tNextNote , nextNote.GetEventValue () );
				break;
			default:
				break;
			}
			if ( !gameBase.SYS_NOTE.NextNote () )
				break;
			nextNote	= gameBase.SYS_NOTE.GetCurrentNote();
			tNextNote	= gameBase.SYS_NOTE.GetCurrentNoteTime();
		}
	}

	private void AddNote_Event ( float tArrive , int param )
	{
		// Only event values of 10 or below go to the panel callback.
		if ( param <= 10 )
		{
			if ( m_func_panelEvent != null )
			{
				m_func_panelEvent ( param , tArrive );
			}
		}
	}

	public void SetPanelEvent ( FUNC_GAME_PANEL_EVENT eventPanel )
	{
		m_func_panelEvent	= eventPanel;
	}
	
	/// <summary>
	/// On EASY, keys 3 and 7 are skipped entirely. For an arrival at 10.0 s with 2.0 s per bar, the
	/// note appears at 9.5, arrives at 10.0, stays live to 10.25 and is gone at 10.37.
	/// </summary>
	private void AddNote_Normal ( float tArrive , int key , int ikeyTone , NOTE_EVENT_TYPE noteEventType , int iColorGroup )
	{
		//EASY 난이도에서는 적색, 황색 노트 플레이 되지 않음
		if ( midetorGameData.I.GetCurrentBMSDifficulty () == BMS_DIFFICULTY.EASY )
		{
			if ( key == 3 || key == 7 )
			{
				return;
			}
		}
		
		midetorSquareNoteNormal	note	= new midetorSquareNoteNormal ();
		float				tNoteLiveIn;
		float				tNoteLive;
		float				tNoteLiveOut;
		float				tArriveAni_In;
		float				tArriveAni_Length;

		tNoteLiveIn		= ( float ) ( midetorTimeMgr.I.GetCurrentSecPerBar () * playNoteLiveInParam );
		tNoteLive		= ( float ) ( midetorTimeMgr.I.GetCurrentSecPerBar () * playNoteLiveParam );
		tNoteLiveOut	= ( float ) ( midetorTimeMgr.I.GetCurrentSecPerBar () * playNoteLiveOutParam );

		
		// Example at 1.0 s per bar: ratio = 2*(0.5) + 1.0*0.5 = 1.5, so the arrival animation
		// starts 0.375 s before arrival and lasts 1.5*0.185 = 0.2775 s.
		float			nBPMRatio			= ( float ) ( 2.0f * ( 1.0f - playNoteRelativeBPMParam ) + midetorTimeMgr.I.GetCurrentSecPerBar () * playNoteRelativeBPMParam );
		
		tArriveAni_In		= nBPMRatio * playNoteLiveInParam;
		tArriveAni_Length	= nBPMRatio * ( playNoteLiveParam + playNoteLiveOutParam );

		note.SetNoteData ( tArrive - tNoteLiveIn , tArrive , tArrive + tNoteLive , tArrive + tNoteLive + tNoteLiveOut , key , ikeyTone , noteEventType , iColorGroup  , tArriveAni_In , tArriveAni_Length , gameBase);
		m_lNote.Add ( ( midetorSquareNotable ) note );
		// The square gets a create color event lasting from the note's appearance until its
		// arrival.
		gameBase.SYS_INPUT.GetSquare(key).AddGameButtonEvent ( tArrive - tNoteLiveIn , tArrive , SQUARE_COLOR_EVENT_TYPE.NORMAL_NOTE_CREATE );
	}
	
	private void AddNote_Flip ( float tArrive , int key , int flipDirection , int ikeyTone , int iColorGroup )
	{
		//EASY 난이도에서는 적색, 황색 노트 플레이 되지 않음
		if ( midetorGameData.I.GetCurrentBMSDifficulty () == BMS_DIFFICULTY.EASY )
		{
			if ( key == 3 || key == 7 )
			{
				return;
			}
		}
			
		midetorSquareNoteFlip	note	= new midetorSquareNoteFlip ();
		if ( note != null )
		{
			float				tNoteLiveIn;
			float				tNoteLive;
			float				tNoteLiveOut;
			float				tArriveAni_In;
			float				tArriveAni_Length;

			tNoteLiveIn		= ( float ) ( midetorTimeMgr.I.GetCurrentSecPerBar () * playNoteLiveInParam );
			tNoteLive		= ( float ) ( midetorTimeMgr.I.GetCurrentSecPerBar () * playNoteLiveParam );
			tNoteLiveOut	= ( float ) ( midetorTimeMgr.I.GetCurrentSecPerBar () * playNoteLiveOutParam );


			float			nBPMRatio			= ( float ) ( 2.0f * ( 1.0f - playNoteRelativeBPMParam ) + midetorTimeMgr.I.GetCurrentSecPerBar () * playNoteRelativeBPMParam );

			tArriveAni_In		= nBPMRatio * playNoteLiveInParam;
			tArriveAni_Length	= nBPMRatio * (playNoteLiveParam+playNoteLiveOutParam);

			// Same timing as a normal note, but the flip direction is set first, the event type is
			// always NONE, and the flip is recorded in the input system's hit data.
			note.SetFlipData ( flipDirection );
			note.SetNoteData ( tArrive - tNoteLiveIn , tArrive , tArrive + tNoteLive , tArrive + tNoteLive + tNoteLiveOut , key , ikeyTone , NOTE_EVENT_TYPE.NONE , iColorGroup  , tArriveAni_In , tArriveAni_Length , gameBase);
			m_lNote.Add ( ( midetorSquareNotable ) note );
			gameBase.SYS_INPUT.GetSquare(key).AddGameButtonEvent ( tArrive - tNoteLiveIn , tArrive , SQUARE_COLOR_EVENT_TYPE.FLIP_NOTE_CREATE );

			gameBase.SYS_INPUT.SetRecordHitData ( key , NOTE_TYPE.FLIP_NOTE , tArrive , flipDirection );
		}		
	}

	/// <summary>
	/// Unlike the other notes, the live window ends at tArrive_End rather than arrival plus live
	/// time, and the color group is always 0.
	/// </summary>
	private void AddNote_Long ( float tArrive , float tArrive_End , int key , int ikeyTone , NOTE_EVENT_TYPE noteEventType , int iColorGroup )
	{
		//EASY 난이도에서는 적색, 황색 노트 플레이 되지 않음
		if ( midetorGameData.I.GetCurrentBMSDifficulty () == BMS_DIFFICULTY.EASY )
		{
			if ( key == 3 || key == 7 )
			{
				return;
			}
		}
			
		midetorSquareNoteLong	note	= new midetorSquareNoteLong ();
		float				tNoteLiveIn;
		float				tNoteLiveOut;
		float				tArriveAni_In;
		float				tArriveAni_Length;

		tNoteLiveIn		= ( float ) ( midetorTimeMgr.I.GetCurrentSecPerBar () * playNoteLiveInParam );
		tNoteLiveOut	= ( float ) ( midetorTimeMgr.I.GetCurrentSecPerBar () * playNoteLiveOutParam );


		float			nBPMRatio			= ( float ) ( 2.0f * ( 1.0f - playNoteRelativeBPMParam ) + midetorTimeMgr.I.GetCurrentSecPerBar () * playNoteRelativeBPMParam );
		
		tArriveAni_In		= nBPMRatio * playNoteLiveInParam;
		tArriveAni_Length	= nBPMRatio * (playNoteLiveParam+playNoteLiveOutParam);

		note.SetNoteData ( tArrive - tNoteLiveIn , tArrive , tArrive_End , tArrive_End + tNoteLiveOut , key , ikeyTone , noteEventType , 0 , tArriveAni_In , tArriveAni_Length , gameBase);
		m_lNote.Add ( ( midetorSquareNotable ) note );
		gameBase.SYS_INPUT.GetSquare(key).AddGameButtonEvent ( tArrive - tNoteLiveIn , tArrive , SQUARE_COLOR_EVENT_TYPE.NORMAL_NOTE_CREATE );
	}

	/// <summary>
	/// Must run after Initialize, because m_bgm is assigned there.
	/// </summary>
	public void GameStart ()
	{
		m_bgm.Play ();
		gameBase.SYS_NOTE.InitNoteList ();
		
		m_bCountDownSoundPlay_3	= false;
		m_bCountDownSoundPlay_2	= false;
		m_bCountDownSoundPlay_1	= false;
		m_bCountDownSoundPlay_Start	= false;
		
		ChangeObjState ( (int)STATE.ST_LIVE );
	}

	/// <summary>
	/// Play followed at once by Pause leaves the music loaded but silent.
	/// </summary>
	public void SoundPreload ()
	{
		m_bgm.Play ();
		m_bgm.Pause ();
	}
	
	public void GamePause ()
	{
		m_bgm.Pause ();
		ChangeObjState ( (int)STATE.ST_HOLD );
	}
	
	public void GameResume ()
	{
		m_bgm.Resume ();
		ChangeObjState ( (int)STATE.ST_LIVE );
	}

	/// <summary>
	/// Stores the adapted touch bias and accuracy so the next session starts from them.
	/// </summary>
	public void GameEnd ()
	{
		m_bgm.Stop ();

		midetorGameData.I.Set_CurTouchBias ( m_tTouchDelay );
		midetorGameData.I.Set_LastTouchAccuracy ( m_tBiasAcc );
		ChangeObjState ( (int)STATE.ST_LIVE_OUT );
	}

	public void CalculateScore ( HIT_RESULT hitResult )
	{
		if ( hitResult == HIT_RESULT.MISS )
		{
			// A miss resets accuracy to the worst value, so IsPredictExcellent fails until later
			// hits pull it back down.
			m_tBiasAcc	= m_tTouchDelay_Max;
		}

		midetorGameData.I.Play_CalculateHitData ( hitResult , 1 , NOTE_TYPE__FOR_HIT_CHECK.NORMAL_NOTE );
		m_bUpdateUI = true;
	}

	/// <summary>
	/// Only negative gaps adapt the bias: delay becomes 0.9*delay - 0.1*gap, and accuracy becomes
	/// 0.7*acc + 0.3*|delay+gap|. If accuracy is below half the delay, the gap is shifted by the
	/// delay and capped at 0. For example, with delay 0.08 and accuracy 0.03, a gap of -0.1 becomes
	/// -0.02. The gap is then tested against the EXCELLENT, GREAT and SLOW/FAST windows in turn;
	/// positive gaps there count as FAST and others as SLOW, and anything outside gives NONE.
	/// </summary>
	public HIT_RESULT CalculateHitResult ( float timeGap , NOTE_TYPE noteType , float tLiveIn , float tLiveOut )
	{
		if ( timeGap < 0 )
		{
			m_tTouchDelay	= m_tTouchDelay * 0.9f - timeGap * 0.1f;
			if ( m_tTouchDelay > m_tTouchDelay_Max )
			{
				m_tTouchDelay	= m_tTouchDelay_Max;
			}
			
			m_tBiasAcc		= m_tBiasAcc * 0.7f + Mathf.Abs ( m_tTouchDelay + timeGap ) * 0.3f;

			if ( m_tBiasAcc < m_tTouchDelay * 0.5f )
			{
				timeGap	+= m_tTouchDelay;
				if ( timeGap > 0 )
				{
					timeGap	= 0;
				}
			}
		}


		if ( midetorGameData.I.GetHitTimeRange_Next_AbsTime ( HIT_RESULT.EXCELLENT , noteType  ) < timeGap &&
			 timeGap < midetorGameData.I.GetHitTimeRange_Prev_AbsTime ( HIT_RESULT.EXCELLENT  , noteType ) )
		{
			return HIT_RESULT.EXCELLENT;
		}
		else if ( midetorGameData.I.GetHitTimeRange_Next_AbsTime ( HIT_RESULT.GREAT  , noteType ) < timeGap &&
				  timeGap < midetorGameData.I.GetHitTimeRange_Prev_AbsTime ( HIT_RESULT.GREAT , noteType ) )
		{
			return HIT_RESULT.GREAT;
		}
		else if ( midetorGameData.I.GetHitTimeRange_Next_AbsTime ( HIT_RESULT.SLOW , noteType ) < timeGap &&
				  timeGap < midetorGameData.I.GetHitTimeRange_Prev_AbsTime ( HIT_RESULT.FAST , noteType  ) )
		{
			if ( timeGap > 0 )
			{
				return HIT_RESULT.FAST;
			}
			return HIT_RESULT.SLOW;
		}
		return HIT_RESULT.NONE;
	}

	/// <summary>
	/// Normal and flip notes are not checked once the gap falls below the SLOW window's lower
	/// bound. Every other note type is always valid.
	/// </summary>
	public bool IsValidToCheckHit ( float timeGap , NOTE_TYPE noteType , float tLiveOut )
	{
		switch ( noteType )
		{
		case NOTE_TYPE.NORMAL_NOTE:
		case NOTE_TYPE.FLIP_NOTE:
			if ( timeGap < midetorGameData.I.GetHitTimeRange_Next_AbsTime ( HIT_RESULT.SLOW , noteType ) )
			{
				return false;
			}
			break;
		}
		return true;
	}

	/// <summary>
	/// Long note body ticks always score as EXCELLENT, counted nHit times.
	/// </summary>
	public void CalculateScore_LongBody ( int nHit )
	{
		midetorGameData.I.Play_CalculateHitData ( HIT_RESULT.EXCELLENT , nHit , NOTE_TYPE__FOR_HIT_CHECK.LONG_NOTE_BODY );
		m_bUpdateUI = true;
	}

	public void SetUIRefresh () { m_bUpdateUI	= true; }

	private void UIRefresh ()
	{
		gameBase.UI_NUMBER_COMBO.SetNumber ( midetorGameData.I.GetPlay_CurrentCombo () );

		if ( m_prevScore < midetorGameData.I.GetPlay_Score () )
		{
			// Fills five roll-up values by interpolating from the previous score to the new one at
			// steps 0 through 4 of 5. The animation restarts only when the score has risen.
			for ( int i=0 ; i<m_scoreStep.Length ; i++ )
			{
				m_scoreStep[i]	= ( int ) midetorFunc.Interpolation ( ( float ) m_prevScore , ( float ) midetorGameData.I.GetPlay_Score () , ( float ) i , ( float ) m_scoreStep.Length );
			}
			m_iScoreStep	= 0;
			m_tScoreIncUnit	= 0;
			m_bScoreIncAni	= true;
			m_prevScore		= midetorGameData.I.GetPlay_Score ();
		}
	}

	/// <summary>
	/// Advances at least one step per elapsed 0.05 s, and several on a long frame. After the last
	/// step, or with no animation running, the real score is shown.
	/// </summary>
	private void UIRefresh_AllTimes ()
	{
		if ( m_bScoreIncAni )
		{
			m_tScoreIncUnit += Time.deltaTime;
			if ( m_tScoreIncUnit > m_tScoreIncUnitLength )
			{
				m_tScoreIncUnit	-= m_tScoreIncUnitLength;
				m_iScoreStep++;
				while ( m_tScoreIncUnit > m_tScoreIncUnitLength )
				{
					m_tScoreIncUnit	-= m_tScoreIncUnitLength;
					m_iScoreStep++;
				}
			}
			if ( m_iScoreStep >= m_scoreStep.Length )
			{
				m_bScoreIncAni	= false;
				gameBase.UI_NUMBER_SCORE.SetNumber ( midetorGameData.I.GetPlay_Score () );
			}
			else
			{
				gameBase.UI_NUMBER_SCORE.SetNumber ( m_scoreStep[m_iScoreStep] );
			}
		}
		else
		{
			gameBase.UI_NUMBER_SCORE.SetNumber ( midetorGameData.I.GetPlay_Score () );
		}
	}

	//Excellent 예측
	public bool IsPredictExcellent ()
	{
		// Uses the same test as the bias correction in CalculateHitResult.
		return m_tBiasAcc < m_tTouchDelay * 0.5f;	//음수라 .

	}

	public void PlaySound_Predict ( int key , HIT_SOUND_TYPE hitSoundType )
	{

	}

	/// <summary>
	/// The hold time of the square's color event depends on the result and note type. Hit sound
	/// plays only for EXCELLENT and GREAT, and only if not already played. A MISS vibrates when the
	/// vibrate option is on.
	/// </summary>
	public void CreateHitEffect_Normal ( HIT_RESULT hitResult , int key , NOTE_TYPE noteType , HIT_EFFECT_TYPE hitEffectType , HIT_SOUND_TYPE hitSoundType , int flipDirection , bool bAlreadyPlaySound	)
	{
		float	delayTime				= 0.2f;
		SQUARE_COLOR_EVENT_TYPE	sceType	= SQUARE_COLOR_EVENT_TYPE.HIT_NONE;
		switch ( hitResult )
		{
		case HIT_RESULT.EXCELLENT:
			sceType		= SQUARE_COLOR_EVENT_TYPE.HIT_EXCELLENT;

			if ( noteType == NOTE_TYPE.FLIP_NOTE )
			{
				gameBase.SYS_INPUT.SetHitBackFeedBack_Hit_WithFlip ( key );
				delayTime	= 0.8f;
			}
			else if ( noteType == NOTE_TYPE.NORMAL_NOTE )
			{
				gameBase.SYS_INPUT.SetHitBackFeedBack_Hit ( key );
				delayTime	= 0.6f;
			}
			if ( hitSoundType != HIT_SOUND_TYPE.NONE )
			{
				if ( !bAlreadyPlaySound )
					gameBase.SYS_SOUND.PlaySound ( hitSoundType , key );
			}
			break;
		case HIT_RESULT.GREAT:
			sceType	= SQUARE_COLOR_EVENT_TYPE.HIT_GREAT;
			if ( noteType == NOTE_TYPE.FLIP_NOTE )
			{
				gameBase.SYS_INPUT.SetHitBackFeedBack_Hit_WithFlip ( key );
				delayTime	= 0.6f;
			}
			else if ( noteType == NOTE_TYPE.NORMAL_NOTE )
			{
				gameBase.SYS_INPUT.SetHitBackFeedBack_Hit ( key );
				delayTime	= 0.4f;
			}
			if ( hitSoundType != HIT_SOUND_TYPE.NONE )
			{
				if ( !bAlreadyPlaySound )
					gameBase.SYS_SOUND.PlaySound ( hitSoundType , key );
			}
			break;
		case HIT_RESULT.FAST:
		case HIT_RESULT.SLOW:
			sceType	= SQUARE_COLOR_EVENT_TYPE.HIT_FAST_SLOW;
			delayTime	= 0.2f;
			if ( noteType == NOTE_TYPE.FLIP_NOTE )
			{
				gameBase.SYS_INPUT.SetHitBackFeedBack_Hit_WithFlip ( key );
			}
			else if ( noteType == NOTE_TYPE.NORMAL_NOTE )
			{
				gameBase.SYS_INPUT.SetHitBackFeedBack_Hit ( key );
			}
			break;
		case HIT_RESULT.MISS:
			sceType	= SQUARE_COLOR_EVENT_TYPE.HIT_MISS;
			delayTime	= 0.6f;
			if ( midetorFileSystem.I.IsVibrate () )
			{
				Handheld.Vibrate ();
			}
			break;
		}
		gameBase.SYS_MAP.u_hitResultManager.ShowHitAnimation ( hitResult ) ; 

		// The color event runs from the current play time for delayTime seconds.
		gameBase.SYS_INPUT.GetSquare ( key ).AddGameButtonEvent ( m_tPlay , m_tPlay + delayTime , sceType );
		
		if ( hitEffectType != HIT_EFFECT_TYPE.NONE )
		{
			gameBase.SYS_INPUT.StartHitEffect ( key , hitEffectType , flipDirection );
		}
	}

	public void CreateHitEffect_Flip ( HIT_RESULT hitResult , int key , int flipDirection	)
	{
		switch ( hitResult )
		{
		case HIT_RESULT.EXCELLENT:
			break;
		case HIT_RESULT.GREAT:
		case HIT_RESULT.FAST:
		case HIT_RESULT.SLOW:
			break;
		case HIT_RESULT.MISS:
			break;
		}
	}

	public void SetVolume ( float volume )
	{
		m_bgm.SetVolume ( volume );
	}
	
	private void CalculateCurrentTime ()
	{
		// Music position is the only clock: pausing the music freezes m_tPlay.
		m_tPlay	= m_bgm.GetCurrentTime ();
	}

	public float GetCurrentTime ()	{	return m_tPlay;	}

	public bool IsPlayEnd () { return GetObjState () == 3; }
	
	/// <summary>
	/// Subtracting the negative offset moves every mark 0.05 s later. Each phase fades its label's
	/// alpha from 1 to 0 across the phase. The first frame in a phase restarts its effect and
	/// changes the main light color.
	/// </summary>
	private void CreateCountDownEvent ()
	{
		//애니매이션에 시간 Offset이 추가 되면서 Offset을 따로 둠
		float	tOffset	= -0.05f;
		if ( m_tPlay > gameBase.SYS_NOTE.GetNoteList().GetCountDownTime_3 () - tOffset )
		{
			float	t,tLength;
			float	tCountDown_3	= gameBase.SYS_NOTE.GetNoteList().GetCountDownTime_3 () - tOffset;
			float	tCountDown_2	= gameBase.SYS_NOTE.GetNoteList().GetCountDownTime_2 () - tOffset;
			float	tCountDown_1	= gameBase.SYS_NOTE.GetNoteList().GetCountDownTime_1 () - tOffset;
			float	tCountDown_0	= gameBase.SYS_NOTE.GetNoteList().GetCountDownTime_0 () - tOffset;
			float	tDelay			= gameBase.SYS_NOTE.GetNoteList().GetCountDownTimeOffset ();
			if ( m_tPlay < tCountDown_2 )
			{
				t		= m_tPlay - tCountDown_3;
				tLength	= tCountDown_2 - tCountDown_3;
				
				gameBase.SYS_MAP.u_cutton_Count3.Show ();
				gameBase.SYS_MAP.u_cutton_Count2.Hide ();
				gameBase.SYS_MAP.u_cutton_Count1.Hide ();
				gameBase.SYS_MAP.u_cutton_Count0.Hide ();
				float		tAlpha		= midetorFunc.Interpolation_Acc ( 1.0f , 0.0f , t , tLength , 0.7f );
				gameBase.SYS_MAP.u_cutton_Count3.SetAlpha( tAlpha );
				if ( !m_bCountDownSoundPlay_3 )
				{
					m_bCountDownSoundPlay_3	= true;
					gameBase.SYS_MAP.u_countDownFX_321.Stop ();
					gameBase.SYS_MAP.u_countDownFX_321.Play ( -1.0f );
					
					gameBase.ChangeNextMainColor ( CUBE_LIGHT_EVENT.COUNT3 );
				}
			}
			else if ( m_tPlay < tCountDown_1 )
			{
				t		= m_tPlay - tCountDown_2;
				tLength	= tCountDown_1 - tCountDown_2;

				gameBase.SYS_MAP.u_cutton_Count3.Hide ();
				gameBase.SYS_MAP.u_cutton_Count2.Show ();
				gameBase.SYS_MAP.u_cutton_Count1.Hide ();
				gameBase.SYS_MAP.u_cutton_Count0.Hide ();
				float		tAlpha		= midetorFunc.Interpolation_Acc ( 1.0f , 0.0f , t , tLength , 0.7f );
				gameBase.SYS_MAP.u_cutton_Count2.SetAlpha( tAlpha );
				if ( !m_bCountDownSoundPlay_2 )
				{
					m_bCountDownSoundPlay_2	= true;
					gameBase.SYS_MAP.u_countDownFX_321.Stop ();
					gameBase.SYS_MAP.u_countDownFX_321.Play (  1.0f );
					
					gameBase.ChangeNextMainColor ( CUBE_LIGHT_EVENT.COUNT2 );
				}
			}
			else if ( m_tPlay < tCountDown_0 )
			{
				t		= m_tPlay - tCountDown_1;
				tLength	= tCountDown_0 - tCountDown_1;

				gameBase.SYS_MAP.u_cutton_Count3.Hide ();
				gameBase.SYS_MAP.u_cutton_Count2.Hide ();
				gameBase.SYS_MAP.u_cutton_Count1.Show ();
				gameBase.SYS_MAP.u_cutton_Count0.Hide ();
				float		tAlpha		= midetorFunc.Interpolation_Acc ( 1.0f , 0.0f , t , tLength , 0.7f );
				gameBase.SYS_MAP.u_cutton_Count1.SetAlpha( tAlpha );
				if ( !m_bCountDownSoundPlay_1 )
				{
					m_bCountDownSoundPlay_1	= true;
					gameBase.SYS_MAP.u_countDownFX_321.Stop ();
					gameBase.SYS_MAP.u_countDownFX_321.Play ( 0.0f );
					
					gameBase.ChangeNextMainColor ( CUBE_LIGHT_EVENT.COUNT1 );
				}
			}
			else if ( m_tPlay < tCountDown_0 + tDelay )
			{
				t		= m_tPlay - tCountDown_0;
				// The final phase lasts exactly the countdown offset after count-0.
				tLength	= tCountDown_0 + tDelay - tCountDown_0;

				gameBase.SYS_MAP.u_cutton_Count3.Hide ();
				gameBase.SYS_MAP.u_cutton_Count2.Hide ();
				gameBase.SYS_MAP.u_cutton_Count1.Hide ();
				gameBase.SYS_MAP.u_cutton_Count0.Show ();
				float		tAlpha		= midetorFunc.Interpolation_Acc ( 1.0f , 0.0f , t , tLength , 0.7f );
				gameBase.SYS_MAP.u_cutton_Count0.SetAlpha( tAlpha );
				if ( !m_bCountDownSoundPlay_Start )
				{
					m_bCountDownSoundPlay_Start	= true;
					gameBase.SYS_MAP.u_countDownFX_Start.Stop ();
					gameBase.SYS_MAP.u_countDownFX_Start.Play ( 0.0f );
					
					gameBase.ChangeNextMainColor ( CUBE_LIGHT_EVENT.BOOST__X1 );
				}
			}
			else
			{
				gameBase.SYS_MAP.u_cutton_Count3.Hide ();
				gameBase.SYS_MAP.u_cutton_Count2.Hide ();
				gameBase.SYS_MAP.u_cutton_Count1.Hide ();
				gameBase.SYS_MAP.u_cutton_Count0.Hide ();
			}
		}
	}

	public void ShowGameUI ()
	{
		// Shows all eight squares and refreshes combo and score, outside the live state's
		// first-frame path.
		for ( int i=0 ; i<8 ; i++ )
		{
			gameBase.SYS_INPUT.GetSquare(i).Show();
		}
		UIRefresh ();
	}

	private void SetupMusicSync ()
	{
		m_tDelayMusicSync	= 0.2f;
	}
}
