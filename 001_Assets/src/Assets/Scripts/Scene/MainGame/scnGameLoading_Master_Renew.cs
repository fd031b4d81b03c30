/*
 * Loading screen that shows the chosen song's details, fetches its music pack when needed, loads
 * and parses it, prepares the skin and then switches the app level. Initialize registers one
 * handler per STATE. The normal path is ST_LIVE_IN, then ST_READY_TO_DOWNLOAD and ST_DOWNLOADING
 * when a download is needed, then ST_READY_TO_LOAD, ST_LOAD_MUSIC, ST_LOAD_SKIN and ST_LIVE_OUT.
 * Song data and results pass through midetorGameData.I, and the music data through loadManager.
 * Progress appears as a row of loadingMark objects driven by SetLoadingMark, which only moves
 * forward and weights download against processing when a download took place. Load failures go to
 * ST_ERROR, which shows a popup and then returns to song select, while UpdateBeyondState rotates
 * the tip text.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using LitJson;


public class scnGameLoading_Master_Renew : midetorUnity
{
	// Public Members

	// Property Setting (Scene Section)
	public midetorSceneSystem sceneSystem;
	public midetorLoadManager loadManager;

	public midetorGUIBaseController bg_easy;
	public midetorGUIBaseController bg_normal;
	public midetorGUIBaseController bg_hard;

	public midetorGUIBaseController textTitle;
	public midetorGUIBaseController textSinger;
	public midetorGUIBaseController textHighScore;
	public midetorGUIBaseController textHighCombo;
	public midetorGUIBaseController textLoadingStatus;
	public midetorGUIBaseController textRemainPlayCount;

	public Color colorTextColor_Title;
	public Color colorTextColor_Singer;
	public Color colorTextColor_HighScore;
	public Color colorTextColor_HighCombo;
	public Color colorTextColor_LoadingStatus;
	public Color colorTextColor_RemainPlayCount;

	public midetorGUIBaseController textTip;

	/// <summary>
	/// Level icons; st_live_in shows only the one at index level minus one.
	/// </summary>
	public midetorGUIBaseController[]	icon_level = new midetorGUIBaseController[10];

	// Property Setting (GameObject Section)
	public midetorGUIBaseController[]	loadingMark = new midetorGUIBaseController[8];

	// Private Members

	// Transition
	private float m_tLoadingCount;
	/// <summary>
	/// Length in seconds of the timed bar animation; StartLoadingProcess_ForFile sets it to 3.
	/// </summary>
	private float m_tLoadingCount_Length;

	// Scene Load Prepare
	private Dictionary<string, midetorLoadingData> m_lLoadingData;

	// Loading Mark
	private int m_prevLoadingStep;
	/// <summary>
	/// Set in st_live_in when the pack must be fetched; it makes SetLoadingMark count download
	/// progress as 70% of the bar.
	/// </summary>
	private bool m_bNeedToDownloadProcess;
	/// <summary>
	/// The highest bar position reached so far, in mark units rather than percent. It only
	/// increases, so marks never go backwards.
	/// </summary>
	private float m_curProcess;

	// Tip
	private float m_tChangeTip;
	/// <summary>
	/// Seconds between tip changes in UpdateBeyondState.
	/// </summary>
	private float m_tChangeTip_Length = 5f;

	// Force Change Scene
	private NEXT_SCENE m_nextScene;

	// Proper
	private string m_nextSceneName;
	private ERROR_TYPE m_errorType;

	// Define State
	private enum ERROR_TYPE
	{
		DOWNLOAD_NO_FILE,
		DOWNLOAD_FAIL,
		LOAD_FAIL__MUSIC,
		LOAD_FAIL__SKIN,
		POINT_PROCESS_FAIL,
	}

	private enum NEXT_SCENE
	{
		MAIN_GAME,
		SELECT_MUSIC,
	}

	private enum STATE
	{
		ST_LIVE_IN,

		ST_READY_TO_DOWNLOAD,
		ST_DOWNLOADING,

		ST_READY_TO_LOAD,
		ST_LOAD_MUSIC,
		ST_LOAD_SKIN,

		ST_ERROR,
		ST_LIVE_OUT,
	}

	// Scene Initialize
	protected override void Initialize()
	{
		// Cut the Menu Sound
		midetorSoundManager.I.SetMenuBgmStop();

		// Request System Garbage Collect for minimize memory size.
		System.GC.Collect();

		// Create a Load Info Dictionary for Scene Loading
		m_lLoadingData = new Dictionary<string, midetorLoadingData>();

		// Invoke Blocking Drawing.
		SetModalOption(true);

		// Clear playing data
		midetorGameData.I.InitPlayData();

		// Create a State and Register Update logic(method).
		AddState((int)STATE.ST_LIVE_IN,				new STATE_FUNC(st_live_in));

		AddState((int)STATE.ST_READY_TO_DOWNLOAD,	new STATE_FUNC(st_ready_to_download));
		AddState((int)STATE.ST_DOWNLOADING,			new STATE_FUNC(st_downloading));

		AddState((int)STATE.ST_READY_TO_LOAD,		new STATE_FUNC(st_ready_to_load));
		AddState((int)STATE.ST_LOAD_MUSIC,			new STATE_FUNC(st_load_music));
		AddState((int)STATE.ST_LOAD_SKIN,			new STATE_FUNC(st_load_skin));
		AddState((int)STATE.ST_ERROR,				new STATE_FUNC(st_error));

		AddState((int)STATE.ST_LIVE_OUT,			new STATE_FUNC(st_live_out));

		// Start State
		SetStartState((int)STATE.ST_LIVE_IN);
	}

	// In state
	private void st_live_in()
	{
		// All setup runs on the first frame: background by difficulty, level icon, texts and
		// colours, the first tip, and the download decision.
		if ( m_bFirstFrame )
		{
			#region - 새로운 배경 처리
			// A difficulty other than EASY, NORMAL or HARD matches no case and leaves all three
			// backgrounds as they were.
			switch ( midetorGameData.I.GetCurrentBMSDifficulty() )
			{
				case BMS_DIFFICULTY.EASY:
				{
					bg_easy.Show();
					bg_normal.Hide();
					bg_hard.Hide();
				}
				break;

				case BMS_DIFFICULTY.NORMAL:
				{
					bg_easy.Hide();
					bg_normal.Show();
					bg_hard.Hide();
				}
				break;

				case BMS_DIFFICULTY.HARD:
				{
					bg_easy.Hide();
					bg_normal.Hide();
					bg_hard.Show();
				}
				break;
			}
			#endregion


			#region - 새로운 타이틀/가수 정보 처리
			// The level is clamped to 1..10 before an icon is picked: 12 shows icon_level[9], and
			// 0 shows icon_level[0].
			int iLevel = midetorGameData.I.GetMusicLevel();
			if ( iLevel > 10 ) iLevel = 10;
			if ( iLevel < 1 ) iLevel = 1;

			for ( int i = 0; i < icon_level.Length; i++ )
			{
				if ( i == iLevel - 1 )
				{
					icon_level[i].Show();
				}
				else
				{
					icon_level[i].Hide();
				}
			}


			textTitle.SetText(midetorFunc.GetSubStringLengthBasedKorean(midetorGameData.I.GetMusicTitle(), 17));
			textSinger.SetText(midetorFunc.GetSubStringLengthBasedKorean(midetorGameData.I.GetMusicSinger(), 15));
			textHighScore.SetText("" + midetorGameData.I.GetPlay_ExistHighestScore());
			textHighCombo.SetText("" + midetorGameData.I.GetPlay_ExistHighestCombo());
			// A negative remaining count is shown as a string-table text instead of a number.
			if ( midetorGameData.I.GetMusicRemainedPlayCount() < 0 )
			{
				textRemainPlayCount.SetText("[" + midetorStringTable.I.GetText("플레이로딩_무제한플레이") + "]");
			}
			else
			{
				textRemainPlayCount.SetText("[" + midetorGameData.I.GetMusicRemainedPlayCount() + "]");
			}

			textLoadingStatus.SetText(midetorStringTable.I.GetText("플레이로딩_로딩중"));

			// All marks start hidden; SetLoadingMark shows them as progress grows.
			foreach ( midetorGUIBaseController i in loadingMark )
			{
				i.Hide();
			}

			textTitle.SetTextColor(colorTextColor_Title);
			textSinger.SetTextColor(colorTextColor_Singer);
			textHighScore.SetTextColor(colorTextColor_HighScore);
			textHighCombo.SetTextColor(colorTextColor_HighCombo);
			textLoadingStatus.SetTextColor(colorTextColor_LoadingStatus);
			textRemainPlayCount.SetTextColor(colorTextColor_RemainPlayCount);
			#endregion


			// Tip
			textTip.SetText(midetorFunc.GetTipText());

			bool bDownload = false;
			// Embedded music never downloads. Otherwise a missing pack file is downloaded, and an
			// existing one flagged by IsMusicNeedDownload is deleted first and then downloaded
			// again.
			if ( midetorGameData.I.GetMusicResSrcType() != (int) RES_SRC_TYPE.EMBED )	// 모두 임베디드가 아니라면,
			{
				// 해당 파일이 없는 경우
				if ( !midetorResource.I.IsFileExistInDocumentsFolder(midetorGameData.I.GetFileNamePack()) )
				{
					bDownload = true;
					m_bNeedToDownloadProcess = true;
				}
				// 해당 파일이 다운로드가 필요한 경우
				else if ( midetorResource.I.IsFileExistInDocumentsFolder(midetorGameData.I.GetFileNamePack()) && midetorGameData.I.IsMusicNeedDownload() )
				{
					midetorResource.I.DeleteExistFileInDocumentsFolder(midetorGameData.I.GetFileNamePack());
					bDownload = true;
					m_bNeedToDownloadProcess = true;
				}
			}

			if ( bDownload )
			{
				ChangeObjState((int)STATE.ST_READY_TO_DOWNLOAD);
			}
			else
			{
				ChangeObjState((int)STATE.ST_READY_TO_LOAD);
			}

			#region - 새로운 배경 처리
			// Hides the two backgrounds that don't match the difficulty again; the matching one
			// keeps the state set at the start of this method.
			switch ( midetorGameData.I.GetCurrentBMSDifficulty() )
			{
				case BMS_DIFFICULTY.EASY:
				{
					bg_normal.Hide();
					bg_hard.Hide();
				}
				break;

				case BMS_DIFFICULTY.NORMAL:
				{
					bg_easy.Hide();
					bg_hard.Hide();
				}
				break;

				case BMS_DIFFICULTY.HARD:
				{
					bg_easy.Hide();
					bg_normal.Hide();
				}
				break;
			}
			#endregion

			// Load할 데이터 셋팅
			midetorResource.I.ClearAllDownloadResources();
		}
	}

	// Ready to Load
	private void st_ready_to_download()
	{
		// Load할 데이터 셋팅
		midetorResource.I.ClearAllDownloadResources();

		// Loading Step Mark
		SetLoadingMark(0f, 0f);
		// This state has no first-frame guard. In one call it resets the bar to the start of the
		// download, sets the status text and moves on to ST_DOWNLOADING.
		textLoadingStatus.SetText(midetorStringTable.I.GetText("플레이로딩_파일다운로드준비"));

		ChangeObjState((int)STATE.ST_DOWNLOADING);
	}

	// Downloading Process
	private void st_downloading()
	{
		if ( m_bFirstFrame )
		{
			// The native download starts once, keyed by the music ID; every frame after that polls
			// the native loading status.
			midetorApplication.I.NATIVE.StartDownload_MusicFile(midetorGameData.I.GetMusicID());
		}

		if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE)
		{
			// Loading Step Mark
			SetLoadingMark(0f, 100f);
			textLoadingStatus.SetText(midetorStringTable.I.GetText("플레이로딩_파일다운로드완료"));

			ChangeObjState((int)STATE.ST_READY_TO_LOAD);
		}
		else if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL)
		{
			// A failed download skips ST_ERROR and its popup and returns straight to song select.
			m_nextScene = NEXT_SCENE.SELECT_MUSIC;
			ChangeObjState((int)STATE.ST_LIVE_OUT);
		}
		else
		{
			// Loading Step Mark
			SetLoadingMark(0f, midetorApplication.I.NATIVE.GetProcessPercent(midetorGameData.I.GetFileNamePack()));
			// The percent is truncated for the text, e.g. 63.8 shows as [63%], while the bar gets
			// the raw value with processing at 0.
			textLoadingStatus.SetText(midetorStringTable.I.GetText("플레이로딩_파일다운로드중") + " [" + (int)midetorApplication.I.NATIVE.GetProcessPercent(midetorGameData.I.GetFileNamePack()) + "%]");
		}
	}

	// Ready Music Data Load
	private void st_ready_to_load()
	{
		// Setup is guarded because Dictionary.Add throws on a repeated key; the change to
		// ST_LOAD_MUSIC at the end runs on every call. After a download, SetLoadingMark(0, 0) here
		// leaves the bar unchanged because m_curProcess never decreases.
		if (m_bFirstFrame)
		{
			// Init
			m_tLoadingCount = 0f;

			// Loading Step Mark
			SetLoadingMark(0f, 0f);

			// Music Data
			if ( midetorGameData.I.GetMusicResSrcType() == (int) RES_SRC_TYPE.EMBED )
			{
				// Embedded audio and chart are two assets under EmbedMusicPack/; st_load_music
				// registers them in that order and reads them back as loaded objects 0 and 1.
				m_lLoadingData.Add("MusicPack_Embed_MP3", new midetorLoadingData("EmbedMusicPack/" + midetorGameData.I.GetFileNameBGM(), midetorGameData.I.GetMusicResSrcType(), midetorGameData.I.GetMusicResPackType()));
				m_lLoadingData.Add("MusicPack_Embed_BMS", new midetorLoadingData("EmbedMusicPack/" + midetorGameData.I.GetFileNameBMS(), midetorGameData.I.GetMusicResSrcType(), midetorGameData.I.GetMusicResPackType()));
			}
			else
			{
				m_lLoadingData.Add("MusicPack", new midetorLoadingData(midetorGameData.I.GetFileNamePack(), midetorGameData.I.GetMusicResSrcType(), midetorGameData.I.GetMusicResPackType()));
			}

			// Load할 데이터 셋팅
			midetorResource.I.ClearAllDownloadResources();

			// 본 씬의 로딩에 관한 이벤트
			textLoadingStatus.SetText(midetorStringTable.I.GetText("플레이로딩_곡정보로드"));
		}

		ChangeObjState((int)STATE.ST_LOAD_MUSIC);
	}

	// Motion - In
	private void st_load_music()
	{
		try
		{
			// The first frame queues the resources and starts both the loadManager coroutine and
			// the 3-second bar animation. Later frames advance the animation, which follows time
			// and not loadManager's progress, and poll the load result. Any exception, such as a
			// missing key or a failed cast, becomes LOAD_FAIL__MUSIC.
			if (m_bFirstFrame)
			{
				// Load 등록
				if ( midetorGameData.I.GetMusicResSrcType() == (int) RES_SRC_TYPE.EMBED )
				{
					loadManager.AddResource(m_lLoadingData["MusicPack_Embed_MP3"]);
					loadManager.AddResource(m_lLoadingData["MusicPack_Embed_BMS"]);
				}
				else
				{
					loadManager.AddResource(m_lLoadingData["MusicPack"]);
				}

				// Start Load
				StartCoroutine(loadManager.LoadStart());


				// 본 씬의 로딩에 관한 이벤트
				textLoadingStatus.SetText(midetorStringTable.I.GetText("플레이로딩_곡정보로드"));


				// 로딩 시간을 표현할 가짜 프로세스
				StartLoadingProcess_ForFile();
			}
			else
			{
				// 로딩 시간을 표현할 가짜 프로세스
				CalculateLoading_ForFile();

				// on success
				if ((int)loadManager.GetLoadResult().m_progress == (int)LOAD_RESULT_PROGRESS.Success)
				{
					// Stops LoadStart and every other coroutine on this behaviour once loading has
					// succeeded.
					StopAllCoroutines();

					// Parse Cut File
					midetorBMSReader br = new midetorBMSReader();
					midetorNoteList nl = new midetorNoteList();

					// MERGE packs: embedded data gives the audio and chart as objects 0 and 1;
					// otherwise object 0 is an AssetBundle from which both are loaded by file
					// name.
					if ( midetorGameData.I.GetMusicResPackType() == (int) RES_PACK_TYPE.MERGE )
					{
						AudioClip clipBGM = null;

						UnityEngine.Object objMusicMP3 = null;
						UnityEngine.Object objMusicBMS = null;

						if ( midetorGameData.I.GetMusicResSrcType() == (int) RES_SRC_TYPE.EMBED )
						{
							objMusicMP3 = loadManager.GetLoadedObject(0);
							objMusicBMS = loadManager.GetLoadedObject(1);
						}
						else
						{
							objMusicMP3 = ((AssetBundle)loadManager.GetLoadedObject(0)).Load(midetorGameData.I.GetFileNameBGM());
							objMusicBMS = ((AssetBundle)loadManager.GetLoadedObject(0)).Load(midetorGameData.I.GetFileNameBMS());
						}

						clipBGM = (AudioClip)objMusicMP3;

						midetorGameData.I.SetBGMSource(clipBGM);

						TextAsset textBMS = (TextAsset)objMusicBMS;

						// && skips Parse when Load fails, and either failure reports
						// LOAD_FAIL__MUSIC.
						if ( br.Load(textBMS) == (int)READER_PROCESS.SUCCESS &&
							 nl.Parse(br) == (int)READER_PROCESS.SUCCESS)
						{
							midetorGameData.I.SetNoteList(nl);

							ChangeObjState((int)STATE.ST_LOAD_SKIN);
							textLoadingStatus.SetText(midetorStringTable.I.GetText("플레이로딩_게임화면준비"));
						}
						else
						{
							m_errorType = ERROR_TYPE.LOAD_FAIL__MUSIC;
							ChangeObjState((int)STATE.ST_ERROR);
						}
					}
					else
					{
						// Set BGM Clip
						midetorGameData.I.SetBGMSource((AudioClip)loadManager.GetLoadedObject(0));

						// Load Chart Text
						TextAsset textBMS = (TextAsset)loadManager.GetLoadedObject(1);

						// Non-MERGE packs take object 0 as the clip and object 1 as the chart,
						// with the same parse rule.
						if ( br.Load(textBMS) == (int)READER_PROCESS.SUCCESS &&
							 nl.Parse(br) == (int)READER_PROCESS.SUCCESS )
						{
							midetorGameData.I.SetNoteList(nl);

							// Change State - Load Resource
							ChangeObjState((int)STATE.ST_LOAD_SKIN);
							textLoadingStatus.SetText(midetorStringTable.I.GetText("플레이로딩_게임화면준비"));
						}
						else
						{
							m_errorType = ERROR_TYPE.LOAD_FAIL__MUSIC;
							ChangeObjState((int)STATE.ST_ERROR);
						}
					}
				}
				else if ( loadManager.GetLoadResult().m_progress == LOAD_RESULT_PROGRESS.Failure )
				{
					// Load Fail
					m_errorType = ERROR_TYPE.LOAD_FAIL__MUSIC;
					ChangeObjState((int)STATE.ST_ERROR);
				}
			}
		}
		catch (System.Exception)
		{
			m_errorType = ERROR_TYPE.LOAD_FAIL__MUSIC;
			ChangeObjState((int)STATE.ST_ERROR);
		}
	}

	// Motion - Donwload/Load
	private void st_load_skin()
	{
		if ( m_bFirstFrame )
		{
			// Skip to Load Skin if Embeded Skin
			midetorFileSkinUnit unitSkin = midetorFileSkinPack.I.GetSkinUnit(0);
			midetorGameData.I.SetGameSkinData(unitSkin.m_SID, unitSkin.m_fileName, unitSkin.GetSkinSceneName(), unitSkin.m_bEmbed);

			if ( !midetorGameData.I.IsEmbededSkin() )
			{
				// Remove Previous Skin
				midetorGameData.I.ClearSkin();

				// Start Skin Download
				midetorGameData.I.SetWWW_Skin(WWW.LoadFromCacheOrDownload("file://" + midetorApplication.I.DocumentPath + "/" + unitSkin.m_fileName + ".unity3d", 6));
			}
		}

		//Skip the Progress of Waiting.
		if (midetorGameData.I.IsEmbededSkin())
		{
			// Embedded Skin (The Scene has to contain the prefab that has the same name to this skin id)
			m_nextSceneName = midetorGameData.I.GetSkinSceneName();
	
			// Filling the bar with 100/100 lights every mark before leaving: with eight marks,
			// (100 + 6.25) / 12.5 = 8.5, which truncates to 8.
			SetLoadingMark(100f, 100f);
			m_nextScene = NEXT_SCENE.MAIN_GAME;
			ChangeObjState((int)STATE.ST_LIVE_OUT);
		}
		else
		{
			// Extra Skin (Waiting for Network)
			if ( midetorGameData.I.GetWWW_Skin() != null && midetorGameData.I.GetWWW_Skin().isDone )
			{
				// Reached only once isDone is true; a null error completes the skin, and any other
				// value becomes LOAD_FAIL__SKIN.
				if ( midetorGameData.I.GetWWW_Skin().error == null )
				{
					midetorGameData.I.CompleteLoadSkin();

					m_nextSceneName = midetorGameData.I.GetSkinSceneName();

					SetLoadingMark(100f, 100f);
					m_nextScene = NEXT_SCENE.MAIN_GAME;
					ChangeObjState((int)STATE.ST_LIVE_OUT);
				}
				else
				{
					m_errorType = ERROR_TYPE.LOAD_FAIL__SKIN;
					ChangeObjState((int)STATE.ST_ERROR);
				}
			}
		}
	}

	// Process - Error
	private void st_error()
	{
		// Alert
		if ( m_bFirstFrame )
		{
			// Music failures also flip the song's play-fail flag through SetPlayFailToggle and
			// save the music pack, and a null unit skips that step. Error types other than music
			// and skin get the generic message.
			if ( m_errorType == ERROR_TYPE.LOAD_FAIL__MUSIC )
			{
				midetorFileMusicUnit unit = midetorFileMusicPack.I.GetMusicUnit(midetorGameData.I.GetMusicID());
				if ( unit != null )
				{
					unit.SetPlayFailToggle();
					midetorFileMusicPack.I.Save();
				}

				midetorApplication.I.NATIVE.Create_Popup_Info(midetorStringTable.I.GetText("플레이로딩_에러_제목"), midetorStringTable.I.GetText("플레이로딩_에러_음악파일"), midetorStringTable.I.GetText("공통_확인"));
			}
			else if ( m_errorType == ERROR_TYPE.LOAD_FAIL__SKIN )
			{
				midetorApplication.I.NATIVE.Create_Popup_Info(midetorStringTable.I.GetText("플레이로딩_에러_제목"), midetorStringTable.I.GetText("플레이로딩_에러_스킨파일"), midetorStringTable.I.GetText("공통_확인"));
			}
			else
			{
				midetorApplication.I.NATIVE.Create_Popup_Info(midetorStringTable.I.GetText("플레이로딩_에러_제목"), midetorStringTable.I.GetText("플레이로딩_에러_에러발생"), midetorStringTable.I.GetText("공통_확인"));
			}
		}

		// Checked every frame: once the native popup reports anything other than PROCESSING, the
		// screen leaves for song select.
		if ( midetorApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING )
		{
			m_nextScene = NEXT_SCENE.SELECT_MUSIC;
			ChangeObjState((int)STATE.ST_LIVE_OUT);
		}
	}

	private void st_live_out()
	{
		// m_nextScene defaults to MAIN_GAME, the enum's zero value, and each path that enters
		// ST_LIVE_OUT assigns it first.
		if ( m_bFirstFrame )
		{
			midetorApplication.I.NATIVE.HideAllView();

			if ( m_nextScene == NEXT_SCENE.MAIN_GAME )
			{
				midetorApplication.I.ChangeAppState(this, midetorDefine.LEVEL__MAIN_GAME);
			}
			else
			{
				midetorApplication.I.ChangeAppState(this, midetorDefine.LEVEL__SELECT_MUSIC);
			}
		}
	}

	private void SetLoadingMark(float processPercent, float downloadPercent)
	{
		// Converts a percent to marks. divide is the percent per mark and point is half of it, so
		// a mark lights once progress is halfway into its slot; with eight marks, 30% gives (30 +
		// 6.25) / 12.5 = 2.9, so two marks show.
		float divide = 100f / loadingMark.Length;
		float point = divide / 2f;

		float tempProcess = processPercent;

		if ( m_bNeedToDownloadProcess == true )
		{
			// With a download, processing counts 30% and download 70%: download 50 and process 0
			// give 35, which shows three marks.
			tempProcess = tempProcess * 0.3f + downloadPercent * 0.7f;
		}

		float temp = (tempProcess + point) / divide;

		// Lower values are ignored, so later calls with smaller percents never hide marks.
		if ( m_curProcess < temp )
		{
			m_curProcess = temp;

			int pos = (int)m_curProcess;
			// Keeps pos within the array for inputs past 100%.
			if ( pos > loadingMark.Length ) pos = loadingMark.Length;

			// Show and Hide are only redone when the number of lit marks changes.
			if ( pos != m_prevLoadingStep )
			{
				for ( int i = 0; i < loadingMark.Length; i++ )
				{
					if ( i < pos )
					{
						loadingMark[i].Show();
					}
					else
					{
						loadingMark[i].Hide();
					}
				}

				m_prevLoadingStep = pos;
			}
		}
	}

	private void StartLoadingProcess_ForFile()
	{
		m_tLoadingCount = 0f;
		m_tLoadingCount_Length = 3f;
	}

	private void CalculateLoading_ForFile()
	{
		// Ramps the process percent from 30 to 80 over 3 seconds of frame time, with download
		// passed as 100. At 1.5 s it is 55, which shows four marks without a download ((55 + 6.25)
		// / 12.5 = 4.9) or seven with one (55 × 0.3 + 70 = 86.5). Once the timer passes the length
		// it sets 80 and stops updating.
		if ( m_tLoadingCount < m_tLoadingCount_Length )
		{
			m_tLoadingCount += Time.deltaTime;

			if ( m_tLoadingCount < m_tLoadingCount_Length )
			{
				SetLoadingMark((m_tLoadingCount / m_tLoadingCount_Length) * 50f + 30f, 100f);
			}
			else
			{
				SetLoadingMark(80f, 100f);
			}
		}
	}

	protected override void UpdateBeyondState()
	{
		base.UpdateBeyondState();

		// After the base update, frame time is added; past 5 s the timer resets to 0, dropping any
		// overshoot, and a new tip is shown.
		m_tChangeTip += Time.deltaTime;

		if ( m_tChangeTip > m_tChangeTip_Length )
		{
			m_tChangeTip = 0f;
			
			// Tip
			textTip.SetText(midetorFunc.GetTipText());
		}
	}
}
