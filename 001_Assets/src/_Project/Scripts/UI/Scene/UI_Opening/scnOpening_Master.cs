/*
 * Runs the startup sequence as a state machine. A screen reset goes straight to the exit step.
 * Otherwise any pending event notice is shown as a native popup, a web notice opens if new music
 * exists, and the opening movie plays. The exit step applies the saved quality as a screen
 * resolution. It then opens the main menu, or sets up and launches the tutorial on a first run.
 */
using UnityEngine;

public class scnOpening_Master : rsqUnity
{
	enum STATE
	{
		ST_LIVE_IN = 0,
		ST_EVENT,
		ST_OPENING,
		ST_NOTICE,
		ST_LIVE_OUT,
	};

	#region OPENING
	float m_tWebView;
	#endregion

	/// <summary>
	/// Set only when entering after a screen reset; it makes the main menu transition move backward
	/// instead of forward.
	/// </summary>
	bool m_bResetWindow;

	protected override void Initialize()
	{
		AddState( (int)STATE.ST_LIVE_IN,	new STATE_FUNC(st_live_in));
		AddState( (int)STATE.ST_EVENT,		new STATE_FUNC(st_event));
		AddState( (int)STATE.ST_OPENING,	new STATE_FUNC(st_opening));
		AddState( (int)STATE.ST_NOTICE,		new STATE_FUNC(st_notice));
		AddState( (int)STATE.ST_LIVE_OUT,	new STATE_FUNC(st_live_out));

		SetStartState( (int)STATE.ST_LIVE_IN);
	}

	/// <summary>
	/// Picks the first step: a reset goes directly to ST_LIVE_OUT, an event notice comes before the
	/// new-music notice, and the opening movie is the default.
	/// </summary>
	void st_live_in()
	{
		if( rsqApplication.I.IsResetScreen() == true )
		{
			m_bResetWindow			= true;
			rsqApplication.I.ResetComplete();
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
		else
		{
			m_bResetWindow			= false;
			if( rsqNoticeList.I.IsEventNoticeListExisted() == true )
			{
				ChangeObjState( (int)STATE.ST_EVENT );
			}
			else if( rsqFileNewMusicPack.I.IsNewMusicExisted() == true )
			{
				ChangeObjState( (int)STATE.ST_NOTICE );
			}
			else
			{
				ChangeObjState( (int)STATE.ST_OPENING );
			}
		}
	}

	/// <summary>
	/// Shows the popup and clears the event list on entry, so it is shown once. It then waits until
	/// the native return type leaves PROCESSING before choosing the notice or the movie.
	/// </summary>
	void st_event()
	{
		if( m_bFirstFrame == true )
		{
			string strTitle			= rsqNoticeList.I.GetEventNoticeTitle();
			string strMsg			= rsqNoticeList.I.GetEventNoticeInfo();						
			rsqApplication.I.NATIVE.Create_Popup_Info(strTitle, strMsg, "확인");
			rsqNoticeList.I.ClearEventNoticeList();
		}
		else if( rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING )
		{
			if( rsqFileNewMusicPack.I.IsNewMusicExisted() == true )
			{
				ChangeObjState( (int)STATE.ST_NOTICE );
			}
			else
			{
				ChangeObjState( (int)STATE.ST_OPENING );
			}
		}
	}

	/// <summary>
	/// Opens the notice web view and then moves to the movie once the summed frame time passes 1
	/// second.
	/// </summary>
	void st_notice()
	{
		if( m_bFirstFrame == true )
		{
			m_tWebView				= 0f;
			rsqApplication.I.NATIVE.WebView_Notice();
		}
		else
		{
			m_tWebView				+= Time.deltaTime;
			if( m_tWebView > 1.0f )
			{
				ChangeObjState( (int)STATE.ST_OPENING );
			}
		}
	}

	/// <summary>
	/// Handheld.PlayFullScreenMovie pauses Unity while the movie plays, so the next call comes
	/// after the movie ends or is cancelled by input.
	/// </summary>
	void st_opening()
	{
		if( m_bFirstFrame == true )
		{
			Handheld.PlayFullScreenMovie("OpeningMovie.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
		}
		else
		{
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
	}

	void st_live_out()
	{
		if( m_bFirstFrame == true )
		{
			// Maps each saved quality option to a screen resolution; any other value leaves the
			// resolution unchanged.
			switch( rsqFileSystem.I.GetGameQuality() )
			{
			case GAME_QUALITY_OPT.LOW:
				rsqApplication.I.SetScreenResolution_Game(SCREEN_QUALITY.LOW);
				break;

			case GAME_QUALITY_OPT.MID:
				rsqApplication.I.SetScreenResolution_Game(SCREEN_QUALITY.MEDIUM);
				break;

			case GAME_QUALITY_OPT.HIGH:
				rsqApplication.I.SetScreenResolution_Game(SCREEN_QUALITY.HIGH);
				break;

			case GAME_QUALITY_OPT.HIGHEST:
				rsqApplication.I.SetScreenResolution_Game(SCREEN_QUALITY.HIGHEST);
				break;
			}

			try
			{
				// A player who has already seen the tutorial goes to the main menu; otherwise the
				// tutorial song and mode are set up first.
				if( rsqFileSaveData.I.IsViewTutorial() == true )
				{
					if (!m_bResetWindow)
						rsqApplication.I.TUX.ChangeTUX_OnlyMoveType(TUX_MENU_MOVE_TOWARD.FORWARD);
					else
						rsqApplication.I.TUX.ChangeTUX_OnlyMoveType(TUX_MENU_MOVE_TOWARD.BACKWARD);

					rsqApplication.I.ChangeAppState(this, "scnTUX_Main");
				}
				else
				{
					rsqGameData.I.SetCurrentBMSDifficulty(BMS_DIFFICULTY.NORMAL);
					rsqGameData.I.SetGameMusicData(	"Tutorial", // 곡의 고유 명칭, 중복되지 않게
											"Tutorial_rMP3", // 오디오데이터 패키지 파일명
											"Tutorial_rNORMAL", // 차트데이터 패키지 파일명
											"TUTORIAL", // 차트데이터 내부 곡명
											1, // N
											1, // H
											0, // X
											0, // Y
											1, // bLocked is 0, is not 1
											"리듬스퀘어 튜토리얼", // 타이틀
											"Sample Artist", // 아티스트
											rsqFileSystem.I.GetServicedAppVer(), // 버전
											SONG_CATEGORY.OST, // 장르
											0, // 게시 날짜
											false); // 신곡 여부

					rsqSoundManager.I.SetMenuBgmStop();

					// 팩 앨범 이미지 초기화
					rsqFileAlbumImagePack.I.ClearAll();

					// 게임모드 설정
					rsqGameData.I.SetGameMode(GAME_MODE.SINGLIE_PLAY);

					// 튜토리얼 모드 설정
					rsqGameData.I.SetTutorialMode(true);

					// 튜토리얼 완료했다고 기록함
					rsqFileSaveData.I.SetViewTutorial();
					// The seen flag is saved before the scene change, so the next launch goes to
					// the main menu.
					rsqFileSaveData.I.Save();

					//튜토리얼에 필요한 정보 세팅
					rsqApplication.I.TUX.SetFirstMainHome(rsqTUX_Manager.TUX_MAIN_HOME.SINGLE);
					rsqApplication.I.TUX.ChangeTUX_OnlyMoveType(TUX_MENU_MOVE_TOWARD.FORWARD);

					// 게임씬으로 이동시킴
					rsqApplication.I.ChangeAppState(this, "scnGameTutorial");
				}
			}
			catch (System.Exception e)
			{
				// If any step fails, the player is sent to the main menu with a forward move.
				rsqApplication.I.TUX.ChangeTUX_OnlyMoveType(TUX_MENU_MOVE_TOWARD.FORWARD);
				rsqApplication.I.ChangeAppState(this, "scnTUX_Main");
			}
		}
	}

}
