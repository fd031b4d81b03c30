/*
 * Holds one process-wide game state object with the chosen song's files and metadata, the skin to
 * load, local best records, and the tuning tables for timing windows, scoring, boost and HP. The
 * private constructor fills those tables and hands them to an rsqGameUserData instance, which
 * keeps the running score, combo, boost and HP. Most Play_ and GetPlay_ methods forward to that
 * instance. Song and skin data are stored with SetGameMusicData and SetGameSkinData, the loaded
 * clip, note list and skin bundle are stored later, and the Clear methods release them.
 * InitPlayData resets the per-play counters and flags before a play.
 */
using System.Collections.Generic;
using UnityEngine;

public class rsqGameData
{
	//class constant, variables declare
	private const float MAX_TOUCH_BIAS_TIME = 0.5f;
	
	//sub data class
	rsqGameUserData m_ME;

	//data variable for music, music data
	private int m_nUser; //ai, multi, etc.. 
	private string m_fileName_BGM = string.Empty;
	private string m_fileName_BMS = string.Empty;
	private string m_fileName_MusicPack = string.Empty;
	private int m_resSrcType_Music;
	private int m_resPackType_Music;
	private string m_musicID = string.Empty;
	private int m_musicLevel;
	private string m_musicTitle = string.Empty;
	private string m_musicSinger = string.Empty;
	private int m_musicRemainPlayCount;
	private string m_musicAppVer = string.Empty;
	/// <summary>
	/// Cleared by SetMusicDownloadComplete once the song has been fetched.
	/// </summary>
	private bool m_musicNeedDownload;
	private SONG_CATEGORY m_musicCategory;
	/// <summary>
	/// Filled through SetBGMSource and SetNoteList and released together by ClearBGM_BMS.
	/// </summary>
	private AudioClip m_bgm;
	private rsqNoteList m_noteList;
	
	//skin variable
	private bool m_bEmbedSkin;
	private string m_SID = string.Empty;
	private string m_fileName_Skin = string.Empty;
	private string m_sceneName_Skin = string.Empty;
	/// <summary>
	/// Holds the skin request until CompleteLoadSkin copies its bundle into m_skinBundle; ClearSkin
	/// drops both.
	/// </summary>
	private WWW m_wwwSkin;
	private AssetBundle m_skinBundle;
	
	//play result variable
	private bool m_bClear;
	private bool m_bVSAttacked; //공격을 당했는가?

	//local high score record
	private int m_existHighestScore;
	private int m_existHighestCombo;
	
	//etc
	private GAME_DIFFICULTY m_currentDifficulty;
	private BMS_DIFFICULTY m_currentBMSDifficulty;
	private GAME_MODE m_gameMode;
	private bool m_bTutorialMode;
	
	//boost control const data
	private float[] m_pBoostChargeStep = new float[5];
	private float[] m_ptBoostUseLength = new float[5];
	private float[] m_pBoostChargeStepLength = new float[5];
	
	//for play variable, calculation
	private float m_tTouchBias;
	/// <summary>
	/// Starts at 1 until Set_LastTouchAccuracy stores another value.
	/// </summary>
	private float m_tBiasAcc = 1;
	
	//for play variable
	private Dictionary<HIT_RESULT, Vector2> m_ltHitRangeParam_Normal = new Dictionary<HIT_RESULT, Vector2>();
	private Dictionary<HIT_RESULT, Vector2> m_ltHitRangeParam_Flip = new Dictionary<HIT_RESULT, Vector2>();
	
	/// <summary>
	/// Multiplier on every hit window: EASY at 1.7 widens them and HARD at 0.9 narrows them.
	/// </summary>
	private Dictionary<GAME_DIFFICULTY, float> m_lDiff_HitRangeParam = new Dictionary<GAME_DIFFICULTY, float>();
	private Dictionary<GAME_DIFFICULTY, float> m_lDiff_ScoreBonusParam = new Dictionary<GAME_DIFFICULTY, float>();
	
	/// <summary>
	/// Per-hit rewards keyed by HIT_RESULT; only the five results added in the constructor exist as
	/// keys, so looking up any other value throws KeyNotFoundException.
	/// </summary>
	private Dictionary<HIT_RESULT, int> m_lAddedScore = new Dictionary<HIT_RESULT, int>();
	private Dictionary<HIT_RESULT, float> m_lAddedBoostGauge = new Dictionary<HIT_RESULT, float>();
	private Dictionary<HIT_RESULT, float> m_lAddedBoostRecoverTime = new Dictionary<HIT_RESULT, float>();
	private Dictionary<HIT_RESULT, int> m_lAddedHP = new Dictionary<HIT_RESULT, int>();
	private Dictionary<HIT_RESULT, int> m_lAddedAccurancy = new Dictionary<HIT_RESULT, int>();
	//-combo
	private Dictionary<COMBO_BONUS_STEP, int> m_lComboBonus_Step = new Dictionary<COMBO_BONUS_STEP, int>();
	private Dictionary<COMBO_BONUS_STEP, float> m_lComboBonus_Bonus = new Dictionary<COMBO_BONUS_STEP, float>();
	//-hp	
	private Dictionary<BMS_DIFFICULTY, float> m_lHPWeight_Plus = new Dictionary<BMS_DIFFICULTY, float>();
	private Dictionary<BMS_DIFFICULTY, float> m_lHPWeight_Minus = new Dictionary<BMS_DIFFICULTY, float>();
	private Dictionary<BMS_DIFFICULTY, float> m_lHPWeight_MinusAcc = new Dictionary<BMS_DIFFICULTY, float>();
	

	/// <summary>
	/// Runs once, from the static field initializer of m_instance.
	/// </summary>
	private rsqGameData()
	{		
		//default level
		m_currentDifficulty = GAME_DIFFICULTY.NORMAL;
		m_currentBMSDifficulty = BMS_DIFFICULTY.NORMAL;
		
		//init
		m_ltHitRangeParam_Normal.Add(HIT_RESULT.EXCELLENT, new Vector2(0.09f, -0.09f));
		m_ltHitRangeParam_Normal.Add(HIT_RESULT.GREAT,     new Vector2(0.15f, -0.15f));
		m_ltHitRangeParam_Normal.Add(HIT_RESULT.FAST,      new Vector2(0.50f, -0.70f));
		m_ltHitRangeParam_Normal.Add(HIT_RESULT.SLOW,      new Vector2(0.50f, -0.70f));
		m_ltHitRangeParam_Normal.Add(HIT_RESULT.MISS,      new Vector2(0.60f, -0.80f));

		m_ltHitRangeParam_Flip.Add(HIT_RESULT.EXCELLENT, new Vector2(0.25f, -0.25f));
		m_ltHitRangeParam_Flip.Add(HIT_RESULT.GREAT,     new Vector2(0.60f, -0.60f));
		m_ltHitRangeParam_Flip.Add(HIT_RESULT.FAST,      new Vector2(0.70f, -0.80f));
		m_ltHitRangeParam_Flip.Add(HIT_RESULT.SLOW,      new Vector2(0.70f, -0.80f));
		m_ltHitRangeParam_Flip.Add(HIT_RESULT.MISS,      new Vector2(0.80f, -0.90f));

		m_lDiff_HitRangeParam.Add(GAME_DIFFICULTY.EASY,   1.7f);
		m_lDiff_HitRangeParam.Add(GAME_DIFFICULTY.NORMAL, 1.2f);
		m_lDiff_HitRangeParam.Add(GAME_DIFFICULTY.HARD,   0.9f);
	
		m_lDiff_ScoreBonusParam.Add(GAME_DIFFICULTY.EASY,   0.7f);
		m_lDiff_ScoreBonusParam.Add(GAME_DIFFICULTY.NORMAL, 1.0f);
		m_lDiff_ScoreBonusParam.Add(GAME_DIFFICULTY.HARD,   1.5f);
		

		// Gauge thresholds for levels 1 to 5. The last two are both 400, so the span lengths for
		// levels 4 and 5 come out as 0 and no span lies beyond the top threshold.
		m_pBoostChargeStep[0] = 30;
		m_pBoostChargeStep[1] = 100;
		m_pBoostChargeStep[2] = 220;
		m_pBoostChargeStep[3] = 400;
		m_pBoostChargeStep[4] = 400;
		m_pBoostChargeStepLength[0] = m_pBoostChargeStep[1] - m_pBoostChargeStep[0];//70
		m_pBoostChargeStepLength[1] = m_pBoostChargeStep[2] - m_pBoostChargeStep[1];//120
		m_pBoostChargeStepLength[2] = m_pBoostChargeStep[3] - m_pBoostChargeStep[2];//180
		m_pBoostChargeStepLength[3] = m_pBoostChargeStep[4] - m_pBoostChargeStep[3];//0
		m_pBoostChargeStepLength[4] = m_pBoostChargeStepLength[3];
				
		// Five values handed to m_ME along with the thresholds; this class does not read them
		// itself.
		m_ptBoostUseLength[0] = 7;
		m_ptBoostUseLength[1] = 7;
		m_ptBoostUseLength[2] = 6;
		m_ptBoostUseLength[3] = 5;
		m_ptBoostUseLength[4] = 4;
		
		m_lAddedScore.Add(HIT_RESULT.EXCELLENT, 125);
		m_lAddedScore.Add(HIT_RESULT.GREAT,      75);
		m_lAddedScore.Add(HIT_RESULT.FAST,       24);
		m_lAddedScore.Add(HIT_RESULT.SLOW,       24);
		m_lAddedScore.Add(HIT_RESULT.MISS,        0);

		m_lAddedBoostGauge.Add(HIT_RESULT.EXCELLENT, 7);
		m_lAddedBoostGauge.Add(HIT_RESULT.GREAT,      1.0f);
		m_lAddedBoostGauge.Add(HIT_RESULT.FAST,       0.5f);
		m_lAddedBoostGauge.Add(HIT_RESULT.SLOW,       0.5f);
		m_lAddedBoostGauge.Add(HIT_RESULT.MISS,       0.0f);

		m_lAddedBoostRecoverTime.Add(HIT_RESULT.EXCELLENT, 2);
		m_lAddedBoostRecoverTime.Add(HIT_RESULT.GREAT,     0);
		m_lAddedBoostRecoverTime.Add(HIT_RESULT.FAST,      -0.8f);
		m_lAddedBoostRecoverTime.Add(HIT_RESULT.SLOW,      -0.8f);
		m_lAddedBoostRecoverTime.Add(HIT_RESULT.MISS,      -1.5f);

		m_lAddedHP.Add(HIT_RESULT.EXCELLENT, 5);
		m_lAddedHP.Add(HIT_RESULT.GREAT,     2);
		m_lAddedHP.Add(HIT_RESULT.FAST,      0);
		m_lAddedHP.Add(HIT_RESULT.SLOW,      0);
		m_lAddedHP.Add(HIT_RESULT.MISS,     -10);
		
		m_lAddedAccurancy.Add(HIT_RESULT.EXCELLENT, 100); 
		m_lAddedAccurancy.Add(HIT_RESULT.GREAT,     50);
		m_lAddedAccurancy.Add(HIT_RESULT.FAST,      10);
		m_lAddedAccurancy.Add(HIT_RESULT.SLOW,      10);
		m_lAddedAccurancy.Add(HIT_RESULT.MISS,      0);
		//-combo
		m_lComboBonus_Step.Add(COMBO_BONUS_STEP.NONE,  0);
		m_lComboBonus_Step.Add(COMBO_BONUS_STEP.STEP1, 20);
		m_lComboBonus_Step.Add(COMBO_BONUS_STEP.STEP2, 40);
		m_lComboBonus_Step.Add(COMBO_BONUS_STEP.STEP3, 60);
		m_lComboBonus_Step.Add(COMBO_BONUS_STEP.STEP4, 80);
		m_lComboBonus_Step.Add(COMBO_BONUS_STEP.STEP5, 100);
		
		m_lComboBonus_Bonus.Add(COMBO_BONUS_STEP.NONE,  1.0f);
		m_lComboBonus_Bonus.Add(COMBO_BONUS_STEP.STEP1, 1.1f);
		m_lComboBonus_Bonus.Add(COMBO_BONUS_STEP.STEP2, 1.2f);
		m_lComboBonus_Bonus.Add(COMBO_BONUS_STEP.STEP3, 1.3f);
		m_lComboBonus_Bonus.Add(COMBO_BONUS_STEP.STEP4, 1.4f);
		m_lComboBonus_Bonus.Add(COMBO_BONUS_STEP.STEP5, 1.5f);

		//-hp
		m_lHPWeight_Plus.Add(BMS_DIFFICULTY.EASY,    3.0f);
		m_lHPWeight_Plus.Add(BMS_DIFFICULTY.NORMAL,  1.5f);
		m_lHPWeight_Plus.Add(BMS_DIFFICULTY.HARD,    0.5f);
		m_lHPWeight_Minus.Add(BMS_DIFFICULTY.EASY,   0.3f);
		m_lHPWeight_Minus.Add(BMS_DIFFICULTY.NORMAL, 1.0f);
		m_lHPWeight_Minus.Add(BMS_DIFFICULTY.HARD,   1.5f);
		m_lHPWeight_MinusAcc.Add(BMS_DIFFICULTY.EASY,   0.1f);
		m_lHPWeight_MinusAcc.Add(BMS_DIFFICULTY.NORMAL, 1.0f);
		m_lHPWeight_MinusAcc.Add(BMS_DIFFICULTY.HARD,   2.0f);
		
		
		// The tables go to m_ME first with neutral factors of 1.0; InitPlayData then passes them
		// again with factors chosen from the boost setting and resets the play counters. Any
		// exception thrown in this block is caught and dropped, so the singleton is still created.
		try
		{
			m_ME = new rsqGameUserData();
			m_ME.Init_GameDataTable(m_pBoostChargeStep,     m_ptBoostUseLength,     m_pBoostChargeStepLength,   m_lAddedScore,       m_lAddedBoostGauge, 
			                        m_lAddedBoostRecoverTime,   m_lAddedHP,             m_lComboBonus_Step,         m_lComboBonus_Bonus, 
			                        m_lHPWeight_Plus,           m_lHPWeight_Minus,      m_lHPWeight_MinusAcc,       1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f);
			
			InitMyData();
			m_nUser = 1;
			InitPlayData();
		}
		catch (System.Exception ) {}
	}

	//전역 인스턴스 생성
	private static rsqGameData m_instance = new rsqGameData();
	private static readonly object padlock = new object();
	/// <summary>
	/// The instance already exists from the static initializer; the lock only guards handing back
	/// the reference.
	/// </summary>
	public static rsqGameData I
	{
		get
		{
			lock(padlock)
			{
				return m_instance;
			}
		}
	}
	//______________________________________________________________________	
	/*  musuc file name and database data  */
	
	public string GetFileNamePack()
	{
		return m_fileName_MusicPack;
	}
	
	public string GetFileNameBGM()
	{
		return m_fileName_BGM;
	}

	public string GetFileNameBMS()
	{
		return m_fileName_BMS;
	}

	public int GetMusicResSrcType()
	{
		return m_resSrcType_Music;
	}
	
	public int GetMusicResPackType()
	{	
		return m_resPackType_Music;	
	}
	
	public string GetMusicID()
	{
		return m_musicID;
	}
	
	public int GetMusicLevel()
	{
		return m_musicLevel;	
	}
	
	public string GetMusicTitle()
	{
		return m_musicTitle;	
	}
	
	public string GetMusicSinger()
	{
		return m_musicSinger;	
	}
	
	public int GetMusicRemainedPlayCount()
	{
		return m_musicRemainPlayCount;
	}

	public string GetMusicAppVer()
	{
		return m_musicAppVer;	
	}
	
	public bool IsMusicNeedDownload()
	{
		return m_musicNeedDownload;
	}
	
	public SONG_CATEGORY GetMusicCategory()
	{
		return m_musicCategory;
	}
	
	/// <summary>
	/// Stores all song fields for the next play in one call; the highest score and combo given here
	/// become the baseline that UpdateHighestScore compares against.
	/// </summary>
	public void SetGameMusicData(string fileName_Pack, string fileName_BGM, string fileName_BMS, 
			                     string musicID, int resSrcType, int resPackType, int highestScore, int highestCombo, 
	                             int currentMusicLevel, string musicTitle, string musicSinger, 
	                             string musicAppVer, SONG_CATEGORY musicCategory, int remainPlayCount, 
			                     bool bMusicNeedDownload)
	{
		m_fileName_MusicPack = fileName_Pack;
		m_fileName_BGM = fileName_BGM;
		m_fileName_BMS = fileName_BMS;
		m_resSrcType_Music = resSrcType;
		m_resPackType_Music = resPackType;
		m_musicID = musicID;
		m_existHighestScore = highestScore;
		m_existHighestCombo = highestCombo;
		
		m_musicLevel = currentMusicLevel;
		m_musicTitle = musicTitle;
		m_musicSinger = musicSinger;
		m_musicRemainPlayCount = remainPlayCount;
		m_musicAppVer = musicAppVer;
		m_musicNeedDownload = bMusicNeedDownload;
		m_musicCategory = musicCategory;//current category
	}
	
	public void SetMusicDownloadComplete()
	{
		m_musicNeedDownload = false;
	}
	
	public void SetMusicRemainedPlayCount(int remainCount)
	{
		m_musicRemainPlayCount = remainCount;
	}
	
	/// <summary>
	/// Keeps the larger of stored and new value, separately for score and combo: stored 1000 and 30
	/// with new 800 and 45 gives 1000 and 45. Each call also uses up one play, but the remaining
	/// count only drops while it is positive, so 0 stays 0.
	/// </summary>
	public void UpdateHighestScore(int curScore, int curMaxCombo)
	{
		if (curScore > m_existHighestScore)
		{
			m_existHighestScore = curScore;
		}
		if (curMaxCombo > m_existHighestCombo)
		{
			m_existHighestCombo = curMaxCombo;
		}
		
		if (m_musicRemainPlayCount > 0)
		{
			--m_musicRemainPlayCount;
		}
	}

	public void SetBGMSource(AudioClip audioClip)
	{
		m_bgm = audioClip;
	}

	public void SetNoteList(rsqNoteList noteList)
	{
		m_noteList = noteList;
	}

	public AudioClip GetBGMSource()
	{
		return m_bgm;
	}

	public rsqNoteList GetNoteList()
	{
		return m_noteList;
	}

	/// <summary>
	/// Unloads the clip, drops both references, then adds memory pressure and forces a collection.
	/// The references are nulled before Collect so that the collection can reclaim the released
	/// note list.
	/// </summary>
	public void ClearBGM_BMS()
	{
		if (m_bgm != null)
		{
			Resources.UnloadAsset(m_bgm);
		}
		m_bgm = null;
		m_noteList = null;
		
		System.GC.AddMemoryPressure(rsqDefine.MEMORY_COLLETOR_SIZE);
		System.GC.Collect();
	}

	public BMS_DIFFICULTY GetCurrentBMSDifficulty()
	{
		return m_currentBMSDifficulty;
	}

	public void SetCurrentBMSDifficulty(BMS_DIFFICULTY bmsLevel)
	{
		m_currentBMSDifficulty = bmsLevel;
	}
	
	//last input delay time
	public float Get_LastTouchBias()
	{
		return m_tTouchBias;
	}
	
	public void Set_CurTouchBias(float tTouchBias)
	{
		m_tTouchBias = tTouchBias;
	}
	
	/// <summary>
	/// Read-only view of the 0.5 class constant.
	/// </summary>
	public float MAX_TOUCH_BIAS { get { return MAX_TOUCH_BIAS_TIME; } }

	public float Get_LastTouchAccuracy()
	{
		return m_tBiasAcc;
	}
	
	public void Set_LastTouchAccuracy(float tBiasAcc)
	{
		m_tBiasAcc = tBiasAcc;
	}
		
	//skin load data
	public void SetGameSkinData(string SID, string fileName_skin, string sceneName_skin, bool bEmbed)
	{
		m_SID = SID;
		m_fileName_Skin = fileName_skin;
		m_sceneName_Skin = sceneName_skin;
		m_bEmbedSkin = bEmbed;
	}
	
	public string GetSID()
	{
		return m_SID;
	}

	public string GetSkinFileName()
	{
		return m_fileName_Skin;
	}

	public string GetSkinSceneName()
	{
		return m_sceneName_Skin;
	}
	
	public bool IsEmbededSkin()
	{
		return m_bEmbedSkin;
	}
	
	public void SetWWW_Skin(WWW loadSkin)
	{
		m_wwwSkin = loadSkin;
	}
	
	public WWW GetWWW_Skin()
	{
		return m_wwwSkin;
	}
	
	/// <summary>
	/// Requires SetWWW_Skin to have been given a finished request; its asset bundle is kept in
	/// m_skinBundle for ClearSkin and registered with rsqResource.
	/// </summary>
	public void CompleteLoadSkin()
	{
		m_skinBundle = m_wwwSkin.assetBundle;
		rsqResource.I.AddExternalAssetBundle(m_skinBundle);
	}

	/// <summary>
	/// Unload(true) also destroys objects already loaded from the bundle, so this must run only
	/// once nothing uses skin assets. The WWW reference is then dropped as well.
	/// </summary>
	public void ClearSkin()
	{
		if (m_skinBundle != null)
		{
			m_skinBundle.Unload(true); //dangerous 
			Resources.UnloadAsset(m_skinBundle);
			m_skinBundle = null;
		}
		
		if (m_wwwSkin != null)
		{
			m_wwwSkin = null;
		}
	}
	
	//tutorial mode
	public void SetTutorialMode(bool bTutorial)
	{
		m_bTutorialMode = bTutorial;
	}
	
	public bool IsTutorialMode()
	{
		return m_bTutorialMode;
	}
	
	//game play in data______________________________________________________________________
	public float GetHitTimeRange_Prev_AbsTime(HIT_RESULT hitResult, NOTE_TYPE noteType)
	{		
		return (noteType == NOTE_TYPE.NORMAL_NOTE) ? m_ltHitRangeParam_Normal[hitResult].x * m_lDiff_HitRangeParam[m_currentDifficulty] :  m_ltHitRangeParam_Flip[hitResult].x * m_lDiff_HitRangeParam[m_currentDifficulty];
	}
	
	public float GetHitTimeRange_Next_AbsTime(HIT_RESULT hitResult, NOTE_TYPE noteType)
	{
		return (noteType == NOTE_TYPE.NORMAL_NOTE) ? m_ltHitRangeParam_Normal[hitResult].y * m_lDiff_HitRangeParam[m_currentDifficulty] :  m_ltHitRangeParam_Flip[hitResult].y * m_lDiff_HitRangeParam[m_currentDifficulty];
	}

	/// <summary>
	/// Like the absolute pair, but also scaled by the note's live-in or live-out time: GREAT on a
	/// flip note with tNoteLiveIn 2.0 at NORMAL gives 0.60 * 2.0 * 1.2 = 1.44.
	/// </summary>
	public float GetHitTimeRange_Prev(HIT_RESULT hitResult, float tNoteLiveIn, NOTE_TYPE noteType)
	{		
		return (noteType == NOTE_TYPE.NORMAL_NOTE) ? m_ltHitRangeParam_Normal[hitResult].x * tNoteLiveIn * m_lDiff_HitRangeParam[m_currentDifficulty] :  m_ltHitRangeParam_Flip[hitResult].x * tNoteLiveIn * m_lDiff_HitRangeParam[m_currentDifficulty];
	}
	
	public float GetHitTimeRange_Next(HIT_RESULT hitResult, float tNoteLiveOut, NOTE_TYPE noteType)
	{
		return (noteType == NOTE_TYPE.NORMAL_NOTE) ? m_ltHitRangeParam_Normal[hitResult].y * tNoteLiveOut * m_lDiff_HitRangeParam[m_currentDifficulty] :  m_ltHitRangeParam_Flip[hitResult].y * tNoteLiveOut * m_lDiff_HitRangeParam[m_currentDifficulty];
	}
	
	/// <summary>
	/// With AUTO boost sensitivity the six factors fall from 1.0 to 0.3 (1.0, 0.9, 0.7, 0.5, 0.3,
	/// 0.3); with any other setting all are 1.0. The setting is read and the tables handed over
	/// again on every call, before Init_GameData runs; the clear and attacked flags then return to
	/// false.
	/// </summary>
	public void InitPlayData()
	{
		float f0 = 1.0f;
		float f1 = 1.0f;
		float f2 = 1.0f;
		float f3 = 1.0f;
		float f4 = 1.0f;
		float f5 = 1.0f;
		
		if (rsqFileSystem.I.GetBoostSenseValue() == BOOST_SENSIBILITY.AUTO)
		{
			f0 = 1.0f;
			f1 = 0.9f;
			f2 = 0.7f;
			f3 = 0.5f;
			f4 = 0.3f;
			f5 = 0.3f;

		}
		
		m_ME.Init_GameDataTable(m_pBoostChargeStep,     m_ptBoostUseLength,     m_pBoostChargeStepLength,   m_lAddedScore,       m_lAddedBoostGauge, 
		                        m_lAddedBoostRecoverTime,   m_lAddedHP,             m_lComboBonus_Step,         m_lComboBonus_Bonus, 
		                        m_lHPWeight_Plus,           m_lHPWeight_Minus,      m_lHPWeight_MinusAcc,       f0, f1, f2, f3, f4, f5);

		m_ME.Init_GameData();
		
		m_bClear = false;
		m_bVSAttacked = false;
	}
	
	public void InitMyData()
	{
	}
	
	/// <summary>
	/// Set to 1 by the constructor; nothing else in this class changes it.
	/// </summary>
	public int GetNumOnlineUser()
	{
		return m_nUser;
	}
	
	/// <summary>
	/// Applies one judged hit. Score, combo and boost always change, with the gauge and time deltas
	/// for that result. Long-note body hits stop there; other notes are also added to the hit
	/// tallies, and change HP only in PLAY_BMS mode.
	/// </summary>
	public void Play_CalculateHitData(HIT_RESULT hitResult, int nHit, NOTE_TYPE__FOR_HIT_CHECK noteType)
	{
	    float addedBoostGauge = m_lAddedBoostGauge[hitResult];
		float addedBoostTime  = m_lAddedBoostRecoverTime[hitResult];

		m_ME.AddScore(nHit, hitResult);
		m_ME.AddCombo(nHit, hitResult);
		

		Play_AddBoostGauge(addedBoostGauge, addedBoostTime, noteType, nHit);
		
		if (noteType != NOTE_TYPE__FOR_HIT_CHECK.LONG_NOTE_BODY)
		{
			if (m_gameMode == GAME_MODE.PLAY_BMS)
			{
				m_ME.AddHP(hitResult, m_currentBMSDifficulty);
			}
			
			m_ME.AddHitResult(hitResult);
		}		
	}
	
	public void Play_SetClear()
	{
		m_bClear = true;
	}
	
	//adapt boost change
    public void Play_CompleteBoostAdapt()
	{
		m_ME.SetBoostChangeAdapt();
	}
	
	//boost gauge 
	public void Play_AddBoostGauge(float deltaBoostGauge, float deltaBoostTime, NOTE_TYPE__FOR_HIT_CHECK noteType, int nHit)
	{
		float mulFactor = 1.0f;
		if (noteType == NOTE_TYPE__FOR_HIT_CHECK.LONG_NOTE_BODY)
		{
			mulFactor = 0.5f;
		}
		
		m_ME.AddBoostGauge(deltaBoostGauge, deltaBoostTime, nHit, mulFactor);
	}
	
	/// <summary>
	/// Passes the top threshold, 400, as one hit with factor 1.0 and no change to boost time.
	/// </summary>
	public void Play_AddBoostGauge_Full()
	{
		m_ME.AddBoostGauge(m_pBoostChargeStep[4], 0.0f, 1, 1.0f);
	}
	
	public void Play_UpdateBoost(float tDelta)
	{
		m_ME.UpdateBoost(tDelta);
	}
	
	public bool Play_IsBoostUsable()
	{
		return m_ME.IsBoostUsable();
	}
	
	public bool Play_UseBoost()
	{
		return m_ME.UseBoost();
	}
	
	//boost data 
	public float GetPlay_BoostGaugeRatio()
	{
		return m_ME.GetBoostGauge_Ratio();
	}
	
	public float GetPlay_BoostRemainedTime()
	{
		return m_ME.GetBoostRemainedTime();
	}
	
	public BOOST_VALUE GetPlay_BoostValue()
	{
		return m_ME.GetBoostValue();
	}
	
	public BOOST_VALUE_SUB GetPlay_BoostSubValue()
	{
		return m_ME.GetBoostValue_Sub();
	}
	
	public bool GetPlay_IsSubBoostAvailable()
	{
		return m_ME.IsSubBoostAvailable();
	}
	
	//for ui, graphic representation
	public float GetPlay_BoostGaugePercent_Calculated(BOOST_GAUGE_STATUS stBoost, int curBoost, int curBoost_InBoostStatus, float cBoostGauge, float cBoostGauge_InBoostStatus)
	{		
		if (stBoost == BOOST_GAUGE_STATUS.STATUS_CHARGING)
		{
			switch (curBoost)
			{
			case 1 : return cBoostGauge / m_pBoostChargeStep[0];
			case 2 : return (cBoostGauge - m_pBoostChargeStep[0]) / m_pBoostChargeStepLength[0];
			case 3 : return (cBoostGauge - m_pBoostChargeStep[1]) / m_pBoostChargeStepLength[1];
			case 4 : return (cBoostGauge - m_pBoostChargeStep[2]) / m_pBoostChargeStepLength[2];
			case 5 : return 1;
			default : return 1;
			}
		}
		else
		{
			// While boosting, an in-boost level of 5 shows a full bar.
			if (curBoost_InBoostStatus == 5) return 1.0f;
			// If the in-boost level has not passed curBoost, the in-boost gauge is divided by
			// curBoost's threshold: curBoost 3 with gauge 50 gives 50 / 100 = 0.5. On this path
			// curBoost must be 1 to 5 or the array index is out of range.
			if (curBoost_InBoostStatus <= curBoost)
			{	
				return cBoostGauge_InBoostStatus / m_pBoostChargeStep[curBoost - 1];
			}
			else
			{
				// Otherwise the charging segment formula is applied to the in-boost level and
				// gauge.
				switch (curBoost_InBoostStatus)
				{
				case 1 : return cBoostGauge_InBoostStatus / m_pBoostChargeStep[0];
				case 2 : return (cBoostGauge_InBoostStatus - m_pBoostChargeStep[0]) / m_pBoostChargeStepLength[0];
				case 3 : return (cBoostGauge_InBoostStatus - m_pBoostChargeStep[1]) / m_pBoostChargeStepLength[1];
				case 4 : return (cBoostGauge_InBoostStatus - m_pBoostChargeStep[2]) / m_pBoostChargeStepLength[2];
				case 5 : return 1;
				default : return 1;
				}
			}
		}
	}
	
	/// <summary>
	/// Charging maps levels 1 to 5 to CHARGE_X1 to X5, with X1 for out-of-range values. While
	/// boosting there is no X1, so level 1 and any out-of-range value map to USE_X2.
	/// </summary>
	public BOOST_VALUE GetPlay_BoostValue_Calculated(BOOST_GAUGE_STATUS stBoost, int curBoost)
	{
		if (stBoost == BOOST_GAUGE_STATUS.STATUS_CHARGING)
		{
			switch (curBoost)
			{
			case 1 : return BOOST_VALUE.CHARGE_X1;
			case 2 : return BOOST_VALUE.CHARGE_X2;
			case 3 : return BOOST_VALUE.CHARGE_X3;
			case 4 : return BOOST_VALUE.CHARGE_X4;
			case 5 : return BOOST_VALUE.CHARGE_X5;
			default : return BOOST_VALUE.CHARGE_X1;
			}		
		}
		else
		{
			switch(curBoost)
			{
			case 2 : return BOOST_VALUE.USE_X2;
			case 3 : return BOOST_VALUE.USE_X3;
			case 4 : return BOOST_VALUE.USE_X4;
			case 5 : return BOOST_VALUE.USE_X5;
			default : return BOOST_VALUE.USE_X2;
			}		
				
		}
	}
	
	/// <summary>
	/// No sub value while charging; while boosting, in-boost levels 1 to 5 map to
	/// CHARGE_IN_USING_X1 to X5, with X1 as the fallback.
	/// </summary>
	public BOOST_VALUE_SUB GetPlay_BoostSubValue_Calculated(BOOST_GAUGE_STATUS stBoost, int curBoost_InBoostStatus)
	{
		if (stBoost == BOOST_GAUGE_STATUS.STATUS_CHARGING)
		{
			return BOOST_VALUE_SUB.NONE;		
		}
		else
		{
			switch (curBoost_InBoostStatus)
			{
			case 1 : return BOOST_VALUE_SUB.CHARGE_IN_USING_X1;
			case 2 : return BOOST_VALUE_SUB.CHARGE_IN_USING_X2;
			case 3 : return BOOST_VALUE_SUB.CHARGE_IN_USING_X3;
			case 4 : return BOOST_VALUE_SUB.CHARGE_IN_USING_X4;
			case 5 : return BOOST_VALUE_SUB.CHARGE_IN_USING_X5;
			default : return BOOST_VALUE_SUB.CHARGE_IN_USING_X1;
			}	
		}
	}
	
	//return if user not adapt boost change
	public bool GetPlay_IsBoostChange()
	{
		return m_ME.IsBoostChange();
	}
	
	/// <summary>
	/// Makes the same call as Play_CompleteBoostAdapt.
	/// </summary>
	public void Play_SetBoostChangeInit()
	{
		m_ME.SetBoostChangeAdapt();
	}

	//combo bonus
	public int GetPlay_GetComboBonus()
	{
		return m_ME.GetComboMultipier();
	}
	
	//etc
	public bool IsBoostActive()
	{
		return m_ME.IsBoostActive();
	} 
	
	public int GetNumBoostUse(int iBoost)
	{
		return m_ME.GetNumBoostUse(iBoost);
	}
	
	public int GetPlay_CurrentCombo()
	{
		return m_ME.GetCombo_Current();
	}
	
	public int GetPlay_MaxCombo()
	{
		return m_ME.GetCombo_Max();
	}
	
	public int GetPlay_TotalCombo()
	{
		return m_ME.GetCombo_Acc();
	}
	
	public int GetPlay_Score()
	{		
		return m_ME.GetScore();
	}
	
	public int GetPlay_Score_A()
	{
		return m_ME.GetScore_A();
	}
	
	public int GetPlay_Score_B()
	{
		return m_ME.GetScore_B();
	}

	public int GetPlay_Score_C()
	{
		return m_ME.GetScore_C();
	}
	
	public int GetPlay_HP()
	{
		return m_ME.GetHP();
	}
	
	public float GetPlay_HPRatio()
	{
		return m_ME.GetHPRatio();
	}
	
	public int GetPlay_NumHitResult(HIT_RESULT hitResultType)
	{
		return m_ME.GetNumHit(hitResultType);
	}
	
	public int GetPlay_NumTotalHit()
	{
		return m_ME.GetNumHitTotal();
	}
		
	public bool GetPlay_IsClear()
	{
		return m_bClear;
	}
	
	/// <summary>
	/// Raw table lookups with no difficulty or combo scaling; only the five hit results added in
	/// the constructor are valid keys.
	/// </summary>
	public int GetAddedScore(HIT_RESULT hitResult)
	{
		return m_lAddedScore[hitResult];
	}
	
	public float GetAddedBoostGauge(HIT_RESULT hitResult)
	{
		return m_lAddedBoostGauge[hitResult];
	}
	
	public float GetAddedBoostRecoverTime(HIT_RESULT hitResult)
	{
		return m_lAddedBoostRecoverTime[hitResult];
	}
	
	public int GetAddedHP(HIT_RESULT hitResult)
	{
		return m_lAddedHP[hitResult];
	}
	
	public float GetPlay_ComboBonus()
	{
		return m_ME.GetComboBonusRatio();
	}
	
	public COMBO_BONUS_STEP GetPlay_ComboBonusStep()
	{
		return m_ME.GetComboBonusStep();
	}

	public int GetPlay_ExistHighestScore()
	{
		return m_existHighestScore;
	}
	
	public int GetPlay_ExistHighestCombo()
	{
		return m_existHighestCombo;
	}
	
	public List<HIT_RESULT> GetPlay_HitResultsData()
	{
		return m_ME.GetHitResults();
	}
	
	public void SetGameMode(GAME_MODE gameMode)
	{
		m_gameMode = gameMode;
	}
	
	public GAME_MODE GetGameMode()
	{
		return m_gameMode;
	}
	
	//network data share
	private void NetworkShareProcess()
	{
	}
	
	//etc game info
	//attacked by other(boost attack)
	public void Play_BoostAttacked()
	{
	}
	
	//status
	public bool GetPlay_VS_IsAttacked()
	{
		return m_bVSAttacked;
	}
	
	/// <summary>
	/// Clears the attacked flag; InitPlayData also clears it.
	/// </summary>
	public void SetPlay_VS_AdaptAttacked()
	{
		m_bVSAttacked = false;
	}
	
	/// <summary>
	/// Overwrites the local results with the given values: score, max combo and each of the five
	/// hit counts. Current combo, boost and HP are not touched here.
	/// </summary>
	public void SetPlay_DOUBLE_SetData_FromHost(int score, int combo, int nHit_Excellent, 
												int nHit_Great, int nHit_Fast, int nHit_Slow, int nHit_Miss)
	{
		m_ME.SetScore_Force(score);
		m_ME.SetCombo_Force_Max(combo);
		m_ME.SetNumHit_Force(nHit_Excellent, HIT_RESULT.EXCELLENT);
		m_ME.SetNumHit_Force(nHit_Great, HIT_RESULT.GREAT);
		m_ME.SetNumHit_Force(nHit_Fast, HIT_RESULT.FAST);
		m_ME.SetNumHit_Force(nHit_Slow, HIT_RESULT.SLOW);
		m_ME.SetNumHit_Force(nHit_Miss, HIT_RESULT.MISS);
	}

	//enum
	private enum HP_COUNT_METHOD { REDUCED_HP, ACCURANCY }
}
