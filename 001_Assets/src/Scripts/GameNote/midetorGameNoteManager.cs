/*
 * Loads a song's background audio clip and BMS chart, either from a downloaded asset bundle in the
 * documents folder or from embedded resources, then steps through the resulting note list during
 * play. SetNoteList starts LoadMusicFile, which picks the source and waits for that path to set
 * m_bLoadInternal; LoadMusicFile then sets m_bLoadComplete, and SetNoteList finally sets
 * m_bLoadExternal. Parsed notes are stored on midetorGameData and read back from there. Callers
 * should poll IsLoadProcessComplete and then check IsLoadComplete before using the note accessors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/*
 * Class:   midetorGameNoteManager
 * Desc:    실제로 게임에서 플레이하게 되는 BMS 파일을 담당한다
*/
public class midetorGameNoteManager : midetorUnity
{
	#region 변수
	public midetorGameTotalSystem gameBase;
	private midetorNoteList m_noteList;
	private bool m_bRemainNote;							// 남은 노트가 있는지
	private bool m_bRemainNote_Drag;					// 홀드 노트가 남아있는지
	private bool m_bLoad_BGM;							// BGM 읽기 성공유무
	private bool m_bLoad_BMS;							// BMS 읽기 성공유무
	/// <summary>
	/// Set by LoadMusicFile once the chosen loader has finished, whether or not anything loaded.
	/// </summary>
	private bool m_bLoadComplete;						// 손상되지 않은 정상적인 파일을 읽었는지
	/// <summary>
	/// Set at the end of whichever loader path ran, on success or failure.
	/// </summary>
	private bool m_bLoadInternal;
	/// <summary>
	/// Set last by SetNoteList and read by IsLoadProcessComplete.
	/// </summary>
	private bool m_bLoadExternal;
	#endregion
	#region override
	protected override void Initialize()
	{
		m_bRemainNote = true;
		m_bRemainNote_Drag = true;
		// Both registered handlers have empty bodies, so the state machine does no per-state work
		// here.
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));
		SetStartState((int)STATE.ST_LIVE);
	}
	#endregion
	#region inner state
	private void st_live()
	{
	}
	private void st_live_out()
	{

	}
	#endregion
	#region public area
	/// <summary>
	/// Clears every load flag first, so a repeated call waits afresh, then polls every 0.2 seconds
	/// until the loader reports completion.
	/// </summary>
	public IEnumerator SetNoteList()
	{
		m_bLoadExternal = false;
		m_bLoad_BGM = false;
		m_bLoad_BMS = false;
		m_bLoadComplete = false;
		m_bLoadInternal = false;
		StartCoroutine(LoadMusicFile());
		while (m_bLoadComplete == false)
		{
			yield return new WaitForSeconds(0.2f);
		}

		// If either asset failed, m_noteList keeps whatever value it had before, which is null on
		// the first call.
		if(m_bLoad_BMS == true && m_bLoad_BGM == true)
		{ 
			m_noteList = midetorGameData.I.GetNoteList();
			m_noteList.InitNoteIndex();

			// With no long notes, the drag cursor is marked exhausted up front, so NextNote_Drag
			// returns false at once.
			if (m_noteList.GetLongNoteList().Count == 0)
			{
				m_bRemainNote_Drag = false;
			}
		}
		m_bLoadExternal = true;
		yield return new WaitForEndOfFrame();
	}
	public bool IsLoadProcessComplete()
	{
		return m_bLoadExternal;
	}
	public bool IsLoadComplete()
	{
		// Can be false even after IsLoadProcessComplete returns true, because that only means
		// loading ended.
		return m_bLoad_BGM && m_bLoad_BMS;
	}
	/// <summary>
	/// Rewinds both cursors for a replay and, unlike SetNoteList, sets m_bRemainNote_Drag back to
	/// true when long notes exist. It dereferences m_noteList, so a successful load must come
	/// first.
	/// </summary>
	public void InitNoteList()
	{
		m_noteList.InitNoteIndex();
		m_bRemainNote = true;
		if(m_noteList.GetLongNoteList().Count == 0)
		{
			m_bRemainNote_Drag = false;
		}
		else
		{
			m_bRemainNote_Drag = true;
		}
	}
	public bool NextNote()
	{
		// Once this flag is false, later calls return false without advancing the list again.
		if (m_bRemainNote == true)
		{
			// A zero from the list means no next note. Any other value means a current note is
			// available.
			if (m_noteList.NextNote() == 0)
			{
				m_bRemainNote = false;
				return false;
			}

			return true;
		}
		return false;
	}
	public bool NextNote_Drag()
	{
		if(m_bRemainNote_Drag == true)
		{
			if(m_noteList.NextLongNote() == 0)
			{
				m_bRemainNote_Drag = false;
				return false;
			}

			return true;
		}
		return false;
	}
	public bool IsRemainNote()
	{
		return m_bRemainNote;
	}
	public bool IsRemainNote_Drag()
	{
		return m_bRemainNote_Drag;
	}
	public midetorNoteList GetNoteList()
	{
		return m_noteList;
	}
	public midetorNoteData GetCurrentNote()
	{
		return m_noteList.GetCurrentNote();
	}
	public midetorNoteData_Long GetCurrentLongNote()
	{
		return m_noteList.GetCurrentLongNote();
	}
	public float GetBPM()
	{
		return m_noteList.GetBPM();
	}
	public float GetCurrentNoteTime()
	{
		return m_noteList.GetCurrentNoteTime();
	}
	public float GetCurrentNoteTime_PreCalculated()
	{
		return m_noteList.GetCurrentNoteTime_PreCalculated();
	}
	public int GetCurrentBar()
	{
		return m_noteList.GetCurrentBar();
	}
	public float GetCurrentNoteTime_DragHead()
	{
		return m_noteList.GetCurrentLongNoteTime_Head();
	}
	public float GetCurrentNoteTime_DragTail()
	{
		return m_noteList.GetCurrentLongNoteTime_Tail();
	}
	#endregion
	#region inner area
	IEnumerator LoadMusicFile()
	{
		m_bLoadComplete = false;
		// A downloaded bundle in the documents folder takes priority over the embedded copy.
		if (midetorResource.I.IsFileExistInDocumentsFolder(midetorFunc.GetFileName_WithoutExpansion(midetorGameData.I.GetFileNamePack()) + ".unity3d") == true)
		{
			LoadMusicFIleFromDownload();
		}
		else
		{
			StartCoroutine(LoadMusicFIleFromEmbeded());
		}

		while(m_bLoadInternal == false)
		{
			yield return new WaitForSeconds(0.2f);
		}
		m_bLoadComplete = true;
		yield return new WaitForEndOfFrame();
	}
	IEnumerator LoadMusicFIleFromEmbeded()
	{
		// The BGM and the BMS are loaded independently, so a failure of one leaves only its own
		// flag false.
		if(midetorResource.I.Load("EmbedMusicPack/" + midetorFunc.GetFileName_WithoutExpansion(midetorGameData.I.GetFileNameBGM()), midetorGameData.I.GetMusicResSrcType(), midetorGameData.I.GetMusicResPackType()) == midetorResource.RESOURCE_LOAD_RETURN.SUCCESS)
		{
			var musicFile = midetorResource.I.GetLoadObject();
			AudioClip bgm = musicFile as AudioClip;
			if(musicFile != null && bgm != null)
			{
				m_bLoad_BGM = true;
				midetorGameData.I.SetBGMSource(bgm);
			}
		}

		if(midetorResource.I.Load("EmbedMusicPack/" + midetorFunc.GetFileName_WithoutExpansion(midetorGameData.I.GetFileNameBMS()), midetorGameData.I.GetMusicResSrcType(), midetorGameData.I.GetMusicResPackType()) == midetorResource.RESOURCE_LOAD_RETURN.SUCCESS)
		{
			var bmsFile = midetorResource.I.GetLoadObject();
			TextAsset bms = bmsFile as TextAsset;

			midetorBMSReader pBms = new midetorBMSReader();
			midetorNoteList lNote = new midetorNoteList();

			// The note list is stored only when both the reader and the parser report success.
			if (pBms.Load(bms) == (int)midetorBMSReader.RETURN.SUCCESS)
			{
				if (lNote.Parse(pBms) == (int)midetorNoteList.RETURN.SUCCESS)
				{
					m_bLoad_BMS = true;
					midetorGameData.I.SetNoteList(lNote);
				}
			}
		}

		m_bLoadInternal = true;
		yield return new WaitForEndOfFrame();
	}
	/// <summary>
	/// Callback for LoadAssetBundle. Exceptions from bundle access are swallowed, so a missing
	/// asset only leaves its flag false. With a null bundle, both flags stay false.
	/// </summary>
	void UpdateMusicFile(AssetBundle assetBundle, object loadKey)
	{
		AssetBundle pBundle = assetBundle;
		if(pBundle != null)
		{
			try
			{
				if (pBundle.Contains(midetorGameData.I.GetFileNameBGM()) == true)
				{
					var musicFile = pBundle.Load(midetorGameData.I.GetFileNameBGM());
					AudioClip bgm = musicFile as AudioClip;

					if (musicFile != null && bgm != null)
					{
						m_bLoad_BGM = true;
						midetorGameData.I.SetBGMSource(bgm);
					}
				}
			}
			catch(Exception)
			{
			}
			// Stays null if the load throws or the asset is not text.
			TextAsset bms = null;
			try
			{
				var bmsFile = pBundle.Load(midetorGameData.I.GetFileNameBMS());
				bms = bmsFile as TextAsset;
			}
			catch(Exception)
			{
			}

			midetorBMSReader pBms = new midetorBMSReader();
			midetorNoteList lNote = new midetorNoteList();

			if (pBms.Load(bms) == (int)midetorBMSReader.RETURN.SUCCESS)
			{
				if (lNote.Parse(pBms) == (int)midetorNoteList.RETURN.SUCCESS)
				{
					m_bLoad_BMS = true;
					midetorGameData.I.SetNoteList(lNote);
				}
			}
		}

		// Runs even for a null bundle, and m_bLoadInternal is set after it so LoadMusicFile's wait
		// loop can end.
		midetorResource.I.ClearAllDownloadResources_OnlyNotLoaded();
		m_bLoadInternal = true;
	}
	void LoadMusicFIleFromDownload()
	{
		// The bundle loads asynchronously, and UpdateMusicFile receives the result.
		StartCoroutine
		(
			midetorResource.I.LoadAssetBundle
			(
				midetorFunc.GetFileName_WithoutExpansion(midetorGameData.I.GetFileNamePack()),
				midetorGameData.I.GetMusicResSrcType(),
				midetorGameData.I.GetMusicResPackType(),
				new midetorResource.FUNC_UPDATE_ASSETBUNDLE(UpdateMusicFile),
				midetorGameData.I.GetFileNamePack()
			)
		);
	}
	#endregion
	#region data structure
#pragma warning disable
	/// <summary>
	/// Registered in Initialize, with ST_LIVE as the start state.
	/// </summary>
	enum STATE
	{
		ST_LIVE,
		ST_LIVE_OUT,
	}
#pragma warning restore
	#endregion
}
