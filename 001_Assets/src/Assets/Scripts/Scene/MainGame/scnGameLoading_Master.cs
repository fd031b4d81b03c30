/*
 * Prepares one song for play: it decides whether the song's file has to be fetched, loads the
 * audio and chart through loadManager, parses the chart into a note list and sets up the skin
 * before handing off to the next level. Control runs through the states registered in Initialize,
 * starting at ST_LIVE_IN, which branches to the download request or to ST_READY_TO_LOAD. The ready
 * state fills m_lLoadingData, the music state queues those entries, starts the load coroutine and
 * polls its progress, and the skin state may wait on a WWW request. Any failure records
 * m_errorType and moves to ST_P_ERROR. Results go into midetorGameData for the scenes that follow.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using LitJson;


public class scnGameLoading_Master : midetorUnity
{
	// Public Members

	// Property Setting (Scene Section)
	private string packName = "DontCry";

	// Property Setting (GameObject Section)
	public GUIText loadingPercent;
	public midetorLoadManager loadManager;
	public midetorNetworkManager netManager;

	// Private Members

	// Scene Load Prepare
	private float m_loadingCount;
	/// <summary>
	/// Keyed by "MusicPack_Embed_MP3" and "MusicPack_Embed_BMS" for embedded songs, or "MusicPack"
	/// otherwise; written in st_ready_to_load and read back by the same keys in st_live_load_music,
	/// so the strings must match in both places.
	/// </summary>
	private Dictionary<string, midetorLoadingData> m_lLoadingData;
	private int m_iLoadStep;

	// Network Process
	private string m_nextScene = string.Empty;

	/// <summary>
	/// Chooses the level loaded in st_live_out; as an enum field it starts as MAIN_GAME, its first
	/// member.
	/// </summary>
	private NEXT_SCENE m_nextScene_Enum;
	/// <summary>
	/// Set just before each switch to ST_P_ERROR, recording which step failed.
	/// </summary>
	private ERROR_TYPE m_errorType;

	private bool m_bDownloaded;
	private bool m_bFree;

	/// <summary>
	/// Sent with the download packet in st_p_downloading.
	/// </summary>
	private string m_musicFileURL = string.Empty;

	private int m_musicPoint;

	private string m_MID;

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

		ST_P_REQUEST_DOWNLOAD,
		ST_P_DOWNLOADING,

		ST_READY_TO_LOAD,
		ST_LIVE_LOAD_MUSIC,
		ST_LIVE_LOAD_SKIN,

		ST_P_REQUEST_USE_POINT,
		ST_P_COMPLETE_USE_POINT,

		ST_P_ERROR,
		ST_LIVE_OUT,
	}

	// Scene Initialize
	protected override void Initialize()
	{
		// Cut the Menu Sound
		midetorSoundManager.I.SetMenuBgmStop();

		// Create a Load Info Dictionary for Scene Loading
		m_lLoadingData = new Dictionary<string, midetorLoadingData>();

		// Invoke Blocking Drawing.
		SetModalOption(true);

		// Clear playing data
		midetorGameData.I.InitPlayData();

		// Create a State and Register Update logic(method).
		AddState((int)STATE.ST_LIVE_IN, new STATE_FUNC(st_live_in));

		AddState((int)STATE.ST_P_REQUEST_DOWNLOAD, new STATE_FUNC(st_p_request_download));
		AddState((int)STATE.ST_P_DOWNLOADING, new STATE_FUNC(st_p_downloading));

		AddState((int)STATE.ST_READY_TO_LOAD, new STATE_FUNC(st_ready_to_load));
		AddState((int)STATE.ST_LIVE_LOAD_MUSIC, new STATE_FUNC(st_live_load_music));
		AddState((int)STATE.ST_LIVE_LOAD_SKIN, new STATE_FUNC(st_live_load_skin));

		AddState((int)STATE.ST_P_REQUEST_USE_POINT, new STATE_FUNC(st_p_request_use_point));
		AddState((int)STATE.ST_P_COMPLETE_USE_POINT, new STATE_FUNC(st_p_complete_use_point));

		AddState((int)STATE.ST_P_ERROR, new STATE_FUNC(st_p_error));

		AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));

		// Start State
		SetStartState((int)STATE.ST_LIVE_IN);
	}

	// In state
	private void st_live_in()
	{
		if (m_bFirstFrame)
		{
			midetorApplication.I.NATIVE.ShowLoadingIndicator();

			// the song to play and whether its file is here already (embedded, or in Documents and up to date)
			m_MID = midetorGameData.I.GetMusicID();
			// An embedded song counts as present whatever is on disk; otherwise the pack file must
			// exist in Documents and not be flagged for download. For example, a file that is
			// present but flagged still gives false and leads to the download request.
			m_bDownloaded = midetorGameData.I.GetMusicResSrcType() == (int) RES_SRC_TYPE.EMBED ||
							( midetorResource.I.IsFileExistInDocumentsFolder(midetorGameData.I.GetFileNamePack()) && !midetorGameData.I.IsMusicNeedDownload() );

			if ( m_bDownloaded == true )
			{
				ChangeObjState((int)STATE.ST_READY_TO_LOAD);
			}
			else
			{
				ChangeObjState((int)STATE.ST_P_REQUEST_DOWNLOAD);
			}

			// Load할 데이터 셋팅
			midetorResource.I.ClearAllDownloadResources();
		}
	}

	// Request Download
	private void st_p_request_download()
	{
		if (m_bFirstFrame)
		{
			// Issued only in the m_bFirstFrame branch, so the request is not repeated while the
			// state stays active.
			netManager.CreatePacket__REQUEST_MUSIC_DOWNLOAD(m_MID);
		}
	}

	// Downloading Process
	private void st_p_downloading()
	{
		if (m_bFirstFrame)
		{
			netManager.CreatePacket__MUSIC_DOWNLOAD(m_musicFileURL);
		}
	}

	// Ready Music Data Load
	private void st_ready_to_load()
	{
		if (m_bFirstFrame)
		{
			// Init
			m_loadingCount = 0f;

			// Music Data
			if ( midetorGameData.I.GetMusicResSrcType() == (int) RES_SRC_TYPE.EMBED )
			{
				// Embedded songs use two entries under "EmbedMusicPack/", one for the audio and
				// one for the chart, each carrying the song's source and pack type.
				m_lLoadingData.Add("MusicPack_Embed_MP3", new midetorLoadingData("EmbedMusicPack/" + midetorGameData.I.GetFileNameBGM(), midetorGameData.I.GetMusicResSrcType(), midetorGameData.I.GetMusicResPackType()));
				m_lLoadingData.Add("MusicPack_Embed_BMS", new midetorLoadingData("EmbedMusicPack/" + midetorGameData.I.GetFileNameBMS(), midetorGameData.I.GetMusicResSrcType(), midetorGameData.I.GetMusicResPackType()));
			}
			else
			{
				// Downloaded songs use a single pack entry; st_live_load_music later opens it as
				// an AssetBundle and pulls both assets out by name.
				m_lLoadingData.Add("MusicPack", new midetorLoadingData(midetorGameData.I.GetFileNamePack(), midetorGameData.I.GetMusicResSrcType(), midetorGameData.I.GetMusicResPackType()));
			}

			// 본 씬의 로딩에 관한 이벤트
			loadingPercent.text = "Now Loading";

			// Load할 데이터 셋팅
			midetorResource.I.ClearAllDownloadResources();
		}

		// Outside the first-frame block, so the state moves to music loading on the same update
		// that finished this setup.
		ChangeObjState((int)STATE.ST_LIVE_LOAD_MUSIC);
	}

	// Motion - In
	private void st_live_load_music()
	{
		try
		{
			if (m_bFirstFrame)
			{
				// Load 등록
				if ( midetorGameData.I.GetMusicResSrcType() == (int) RES_SRC_TYPE.EMBED )
				{
					// Audio is queued before the chart; the parse step reads GetLoadedObject(0) as
					// audio and GetLoadedObject(1) as chart, so swapping these calls would break
					// the casts.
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
				loadingPercent.text = "Load : 0%";
			}
			else
			{
				// Polled on each later update: success parses the chart, failure goes to the error
				// state, and anything else just refreshes the percentage text.
				if ((int)loadManager.GetLoadResult().m_progress == (int)LOAD_RESULT_PROGRESS.Success)
				{
					// Stops the load coroutine along with any other coroutine running on this
					// component.
					StopAllCoroutines();

					// Parse Cut File
					midetorBMSReader br = new midetorBMSReader();
					midetorNoteList nl = new midetorNoteList();

					// For MERGE packs, embedded songs read the two loaded objects directly, while
					// downloaded ones load both assets by file name from the bundle at index 0.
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

						// The chart must both load and parse; because of &&, Parse is skipped when
						// Load fails, and either failure counts as a music load error.
						if ( br.Load(textBMS) == (int)READER_PROCESS.SUCCESS &&
							 nl.Parse(br) == (int)READER_PROCESS.SUCCESS)
						{
							midetorGameData.I.SetNoteList(nl);

							// Change State - Load Resource
							ChangeObjState((int)STATE.ST_LIVE_LOAD_SKIN);
							loadingPercent.text = "Parsing Note Complete";
						}
						else
						{
							m_errorType = ERROR_TYPE.LOAD_FAIL__MUSIC;
							ChangeObjState((int)STATE.ST_P_ERROR);
						}
					}
					else
					{
						// Set BGM Clip
						midetorGameData.I.SetBGMSource((AudioClip)loadManager.GetLoadedObject(0));

						// Load Chart Text
						TextAsset textBMS = (TextAsset)loadManager.GetLoadedObject(1);

						// Outside MERGE the loaded objects are taken as-is: index 0 as the
						// AudioClip and index 1 as the chart text.
						if ( br.Load(textBMS) == (int)READER_PROCESS.SUCCESS &&
							 nl.Parse(br) == (int)READER_PROCESS.SUCCESS )
						{
							midetorGameData.I.SetNoteList(nl);

							// Change State - Load Resource
							ChangeObjState((int)STATE.ST_LIVE_LOAD_SKIN);
							loadingPercent.text = "Parsing Note Complete";
						}
						else
						{
							m_errorType = ERROR_TYPE.LOAD_FAIL__MUSIC;
							ChangeObjState((int)STATE.ST_P_ERROR);
						}
					}
				}
				else if ( loadManager.GetLoadResult().m_progress == LOAD_RESULT_PROGRESS.Failure )
				{
					// Load Fail
					loadingPercent.text = "Loading Error";
					m_errorType = ERROR_TYPE.LOAD_FAIL__MUSIC;
					ChangeObjState((int)STATE.ST_P_ERROR);
					return;
				}
				else
				{
					// The percentage is truncated by the int cast, so 42.7 shows as "Load : 42%".
					loadingPercent.text = "Load : " + (int)loadManager.GetLoadPercent() + "%";
				}
			}
		}
		catch (System.Exception e)
		{
			// Any exception here, such as a failed cast of a loaded object, is shown in full in
			// the text and treated as a music load failure.
			loadingPercent.text = "Error : " + e.ToString();
			m_errorType = ERROR_TYPE.LOAD_FAIL__MUSIC;
			ChangeObjState((int)STATE.ST_P_ERROR);
			return;
		}
	}

	// Motion - Donwload/Load
	private void st_live_load_skin()
	{
		if ( m_bFirstFrame )
		{
			// Skip to Load Skin if Embeded Skin
			midetorFileSkinUnit unitSkin = midetorFileSkinPack.I.GetSkinUnit(0);
			// Skin unit 0 is copied into game data; IsEmbededSkin and GetSkinSceneName below read
			// what is set here.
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
			m_nextScene = midetorGameData.I.GetSkinSceneName();

			// m_bFree decides whether the point-use request is skipped and the main game is
			// entered directly.
			if ( m_bFree )
			{
				m_nextScene_Enum = NEXT_SCENE.MAIN_GAME;
				ChangeObjState((int)STATE.ST_LIVE_OUT);
			}
			else
			{
				ChangeObjState((int)STATE.ST_P_REQUEST_USE_POINT);
			}
		}
		else
		{
			// Extra Skin (Waiting for Network)
			if ( midetorGameData.I.GetWWW_Skin() != null && midetorGameData.I.GetWWW_Skin().isDone )
			{
				// Reached only once the request isDone, so this state keeps polling until then; a
				// null error means the skin arrived and CompleteLoadSkin can finalize it.
				if ( midetorGameData.I.GetWWW_Skin().error == null )
				{
					midetorGameData.I.CompleteLoadSkin();

					m_nextScene = midetorGameData.I.GetSkinSceneName();

					if ( m_bFree )
					{
						m_nextScene_Enum = NEXT_SCENE.MAIN_GAME;
						ChangeObjState((int)STATE.ST_LIVE_OUT);
					}
					else
					{
						ChangeObjState((int)STATE.ST_P_REQUEST_USE_POINT);
					}
				}
				else
				{
					m_errorType = ERROR_TYPE.LOAD_FAIL__SKIN;
					ChangeObjState((int)STATE.ST_P_ERROR);
				}
			}
		}
	}

	// Request - Use Point
	private void st_p_request_use_point()
	{
	}

	// Complete - Use Point
	private void st_p_complete_use_point()
	{
	}

	// Process - Error
	private void st_p_error()
	{
	}

	private void st_live_out()
	{
		if ( m_bFirstFrame )
		{
			midetorApplication.I.NATIVE.HideAllView();

			// Any value other than MAIN_GAME leads to music selection.
			if ( m_nextScene_Enum == NEXT_SCENE.MAIN_GAME )
			{
				midetorApplication.I.ChangeAppState(this, midetorDefine.LEVEL__MAIN_GAME);
			}
			else
			{
				midetorApplication.I.ChangeAppState(this, midetorDefine.LEVEL__SELECT_MUSIC);
			}
		}
	}
}

/// <summary>
/// Describes one resource to queue with loadManager.AddResource: a file name or path plus its
/// source and pack type.
/// </summary>
public class midetorLoadingData
{
	public string m_fileName;
	public int m_srcType;
	public int m_packType;

	public midetorLoadingData(string fileName, int srcType, int packType)
	{
		m_fileName = fileName;
		m_srcType = srcType;
		m_packType = packType;
	}
}
