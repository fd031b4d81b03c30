/*
 * Holds every locally saved player account for the music game, plus device-wide settings, in one
 * shared instance, and turns gameplay results into stored counters, quest progress and level. Load
 * parses rSave.txt through rsqScript: the first record is a header with the last login, play
 * counts and last selection, and each later record is one account unit keyed by user ID. Save
 * writes the same key names back in the same order. Most per-player members go through CUR_USER,
 * which looks up the unit for m_curLoginedUser and creates one on demand. Quest IDs move from
 * opened to passed to cleared. Unlock and quest event flags are kept in memory for the UI and are
 * never written to the file.
 */
using UnityEngine;
using System.Collections.Generic;

public class rsqFileSaveData
{
    /// <summary>
    /// Reader and writer for rSave.txt. Load and Save both open and close it, so only one of them
    /// may use it at a time.
    /// </summary>
    private rsqScript			m_script = null;
    private bool				m_bLoad = false;

    /// <summary>
    /// Account units keyed by user ID. The key "none" is the guest unit, which InitSaveData creates
    /// whenever it is missing.
    /// </summary>
    private Dictionary<string, rsqFileSaveUnit> m_lSaveData = new Dictionary<string, rsqFileSaveUnit>();

    /// <summary>
    /// ID of the active account and the key CUR_USER uses. "none" means no login record, and most
    /// getters then return defaults.
    /// </summary>
    private string              m_curLoginedUser = string.Empty;
    private PLAYER_AUTH_TYPE    m_curLoginAuthType = PLAYER_AUTH_TYPE.NONE;
    /// <summary>
    /// Set only by SetDeviceUnmatchLogout and cleared by InitDeviceUnmatchRecord. It is not saved.
    /// </summary>
    private bool                m_bLogoutByDeviceUnmatch = false;
    /// <summary>
    /// Play counts for the whole device, indexed by difficulty and raised only for cleared plays.
    /// Save and Load store just the EASY, NORMAL and HARD slots.
    /// </summary>
    private int[]				m_nPlay = new int[(int)BMS_DIFFICULTY.MAX];

    /// <summary>
    /// Last chosen difficulty, category and music ID. They are stored in the header record so the
    /// next launch can restore the selection.
    /// </summary>
    private BMS_DIFFICULTY      m_lastPlayedDiff = BMS_DIFFICULTY.EASY;
    private MUSIC_SORT_IN_LIST  m_lastPlayedCategory = MUSIC_SORT_IN_LIST.NEW;
    private string              m_lastPlayedMID = "none";

    /// <summary>
    /// Pending "music unlocked" notice for the UI. SetNewUnlockedMusicEvent raises it and
    /// InitUnlockMusicEvent lowers it.
    /// </summary>
    private bool                m_bUnlockedEvent = false;
    private string              m_unlockedEventMID  = string.Empty;
    private BMS_DIFFICULTY      m_unlockedEventDiff = BMS_DIFFICULTY.EASY;
    /// <summary>
    /// True when the unlock covers every difficulty. In that case m_unlockedEventDiff keeps
    /// whatever it held before.
    /// </summary>
    private bool                m_bUnlockedEventAll = false;

    /// <summary>
    /// Pending quest notice. A passed quest sets m_bNewQuest_IsPassed, and until InitNewQuestEvent
    /// runs, later "opened" notices cannot replace it.
    /// </summary>
    private bool                m_bNewQuestEvent = false;
    private int                 m_iQuestEvent = 0;
    private bool                m_bNewQuest_IsPassed = false;

    /// <summary>
    /// Flag that the UI sets and reads through SetQuestEventTag__IsInQuestPage. InitNewQuestEvent
    /// also clears it.
    /// </summary>
    private bool                m_bQuestEvent_InQuestPage = false;

    /// <summary>
    /// Time.realtimeSinceStartup at the last point play time was credited. CalculatePlayTime adds
    /// the time since this value to the current user.
    /// </summary>
    private float               m_tPlay_PrevCount = 0.0f;

    /// <summary>
    /// Best rank already posted to the news feed in this session. It starts at F and is not saved.
    /// </summary>
    private PLAY_RANK           m_lastMaxRank_NewsFeed = PLAY_RANK.F;
    private bool                m_bLastAllCombo_NewsFeed = false;

    /// <summary>
    /// Profile picture of the current user. LoadUserProfile fills it and both InitSaveData
    /// overloads clear it.
    /// </summary>
    private rsqFileImage        m_curProfile = null;
    private bool                m_bRegistedUser = false;            // authenticated account

    private static readonly object		padlock = new object ();
    /// <summary>
    /// Created once by the static initializer, so the constructor runs before any caller can reach
    /// I.
    /// </summary>
    private static rsqFileSaveData	m_instance = new rsqFileSaveData();

    private rsqFileSaveData()
    {

        m_curLoginedUser = "none";
        m_curLoginAuthType = PLAYER_AUTH_TYPE.NONE;
        m_tPlay_PrevCount = 0.0f;
        m_bLoad = false;

        // The one script object reused for every Open and Close of the save file.
        m_script = new rsqScript();

        m_bRegistedUser = false;

        m_lastMaxRank_NewsFeed = PLAY_RANK.F;
        m_bLastAllCombo_NewsFeed = false;

        for(int i = 0; i < (int)BMS_DIFFICULTY.MAX; i++)
        {
            m_nPlay[i] = 0;
        }

        m_lastPlayedDiff = BMS_DIFFICULTY.EASY;
        m_lastPlayedCategory = MUSIC_SORT_IN_LIST.NEW;
        m_lastPlayedMID = "none";

        m_curProfile = new rsqFileImage();
    }

    /// <summary>
    /// Every caller gets the same instance. The lock covers only the read of the static field and
    /// does not guard the instance's state.
    /// </summary>
    public static rsqFileSaveData I
    {
        get {
            lock(padlock)
            {
                return m_instance;
            }
        }
    }

    //--------------------------------------------------------------------------------

    public void Load()
    {
        try
        {
            // The second argument selects reading. Any result other than 1 means the file could
            // not be opened, so fresh guest data is built and written at once.
            int openSuccess = m_script.Open("rSave.txt", true);
            if(openSuccess != 1)
            {
                this.InitSaveData();
                this.Save();

                m_bLoad = true;
                return;
            }

            // Cleared only after a successful open. On a failed open the accounts already in
            // memory stay and are saved as they are.
            m_lSaveData.Clear();

            // The first record is always the device header. It must come before the account loop,
            // because the loop treats every later record as an account.
            if(m_script.IsEnd() == false)
            {
                m_script.NextParse();

                // last login
                m_curLoginedUser = m_script.GetParsedData("LastID", "none");
                // An absent key falls back to the given default. Each GetParsedData call reads
                // from the record selected by the last NextParse.
                m_curLoginAuthType = (PLAYER_AUTH_TYPE)m_script.GetParsedData_Int("LastType", 3);
                m_nPlay[(int)BMS_DIFFICULTY.EASY] = m_script.GetParsedData_Int("nPlayTotal_Easy", 0);
                m_nPlay[(int)BMS_DIFFICULTY.NORMAL] = m_script.GetParsedData_Int("nPlayTotal_Normal", 0);
                m_nPlay[(int)BMS_DIFFICULTY.HARD] = m_script.GetParsedData_Int("nPlayTotal_Hard", 0);

                // Enum fields are stored as plain integers and cast back here without a range
                // check.
                m_lastPlayedDiff = (BMS_DIFFICULTY)m_script.GetParsedData_Int("lastPlayedDiff", (int)BMS_DIFFICULTY.EASY);
                m_lastPlayedCategory = (MUSIC_SORT_IN_LIST)m_script.GetParsedData_Int("lastPlayedCategory", (int)MUSIC_SORT_IN_LIST.NEW);
                m_lastPlayedMID = m_script.GetParsedData("lastPlayedMID", "none");
                
                //
                // touch delay
                //
                float bias = m_script.GetParsedData_Float("touchDelay", 0.0f);
                // Touch timing is applied straight into rsqGameData and is not kept in this class.
                // Save reads it back from there.
                rsqGameData.I.Set_CurTouchBias(bias);
                float biasAcc = m_script.GetParsedData_Float("biasAcc", 1.0f);
                rsqGameData.I.Set_LastTouchAccuracy(biasAcc);
            }

            // Each remaining record becomes one account unit. The key names here must match those
            // Save writes exactly.
            while(!m_script.IsEnd())
            {
                m_script.NextParse();

                // InitSaveData on the unit sets defaults first, so any key missing from the record
                // leaves that default in place.
                rsqFileSaveUnit resultUnit = new rsqFileSaveUnit();
                resultUnit.InitSaveData();

                resultUnit.m_userID = m_script.GetParsedData("ID", "none");
                resultUnit.m_instanceID = m_script.GetParsedData("InstantID", "none");
                resultUnit.m_userNick = m_script.GetParsedData("Nick", "none");
                resultUnit.m_userImagePath = m_script.GetParsedData("ImagePath", "none");
                resultUnit.m_lastNote = m_script.GetParsedData_Int("lastPoint", 0);
                resultUnit.m_lastCubic = m_script.GetParsedData_Int("lastCubic", 0);
                // Missing player types load as 0, and IS_GUEST_USER counts 0 as a guest.
                resultUnit.m_playerType = (PLAYER_AUTH_TYPE)m_script.GetParsedData_Int("playerType_NS", 0);
                resultUnit.m_birthDate = m_script.GetParsedData("birthDate_NS", "0000");
                resultUnit.m_gender = (PLAYER_GENDER)m_script.GetParsedData_Int("gender_NS", 0);

                resultUnit.m_record_tPlay_Sec_Total = m_script.GetParsedData_Int("recTimeSec", 0);
                resultUnit.m_record_tPlay_Min_Total = m_script.GetParsedData_Int("recTimeMin", 0);
                resultUnit.m_record_tPlay_Hour_Total = m_script.GetParsedData_Int("recTimeHour", 0);
                resultUnit.m_record_TotalNumRank[(int)PLAY_RANK.SSS] = m_script.GetParsedData_Int("recTotalRankSSS", 0);
                resultUnit.m_record_TotalNumRank[(int)PLAY_RANK.SS] = m_script.GetParsedData_Int("recTotalRankSS", 0);
                resultUnit.m_record_TotalNumRank[(int)PLAY_RANK.S] = m_script.GetParsedData_Int("recTotalRankS", 0);
                resultUnit.m_record_TotalNumRank[(int)PLAY_RANK.A] = m_script.GetParsedData_Int("recTotalRankA", 0);
                resultUnit.m_record_TotalNumRank[(int)PLAY_RANK.B] = m_script.GetParsedData_Int("recTotalRankB",0);
                resultUnit.m_record_TotalNumRank[(int)PLAY_RANK.C] = m_script.GetParsedData_Int("recTotalRankC", 0);
                resultUnit.m_record_TotalNumRank[(int)PLAY_RANK.F] = m_script.GetParsedData_Int("recTotalRankF", 0);
                resultUnit.m_record_TotalCombo = m_script.GetParsedData_Int("recTotalCombo", 0);
                resultUnit.m_record_TotalScore = m_script.GetParsedData_Int("recTotalScore", 0);
                resultUnit.m_record_TotalPlay = m_script.GetParsedData_Int("recTotalPlay", 0);
                resultUnit.m_record_TotalClear = m_script.GetParsedData_Int("recTotalClear", 0);
                resultUnit.m_record_TotalGameOver = m_script.GetParsedData_Int("recTotalGameOver", 0);

                resultUnit.m_bViewTutorial = m_script.GetParsedData_Bool("isViewTutorial", false);
                resultUnit.m_nPlayPerDifficulty[(int)BMS_DIFFICULTY.EASY] = m_script.GetParsedData_Int("nPlayEasy", 0);
                resultUnit.m_nPlayPerDifficulty[(int)BMS_DIFFICULTY.NORMAL] = m_script.GetParsedData_Int("nPlayNormal", 0);
                resultUnit.m_nPlayPerDifficulty[(int)BMS_DIFFICULTY.HARD] = m_script.GetParsedData_Int("nPlayHard", 0);
                resultUnit.m_lastPlayDate_Day = m_script.GetParsedData_Int("date_Day_lastPlay", 0);
                resultUnit.m_lastPlayDate_Month = m_script.GetParsedData_Int("date_Month_lastPlay", 0);
                resultUnit.m_lastPlayDate_Year = m_script.GetParsedData_Int("date_Year_lastPlay", 0);
                resultUnit.m_bRecord_1000Combo_InPlay = m_script.GetParsedData_Bool("record_1000Combo", false); 
                resultUnit.m_bRecord_30Miss_InPlay = m_script.GetParsedData_Bool("record_30Miss", false);
                resultUnit.m_bRecord_EnterIntoMySpace = m_script.GetParsedData_Bool("record_MySpace", false);
                resultUnit.m_bRecord_EndWithBoostX5 = m_script.GetParsedData_Bool("record_BoostX5", false);
                resultUnit.m_bRecord_EndWithAllBoost = m_script.GetParsedData_Bool("record_AllBoost", false);

                resultUnit.m_net_VS_Win = m_script.GetParsedData_Int("netVS_Win", 0);
                resultUnit.m_net_VS_Draw = m_script.GetParsedData_Int("netVS_Draw", 0);
                resultUnit.m_net_VS_Lose = m_script.GetParsedData_Int("netVS_Lose", 0);
                resultUnit.m_online_vp = m_script.GetParsedData_Int("online_VP", 0);
                resultUnit.m_bOnline_Use_ProfileFile = m_script.GetParsedData_Bool("online_Profile", false);
                resultUnit.m_curGamerCard = (GAMER_CARD_TYPE)m_script.GetParsedData_Int("online_Card", 5);
                // Parses the packed owned-card string that Save writes from
                // GetGamerCardPackedCode.
                resultUnit.SetGamerCardData(m_script.GetParsedData("online_Card_Own", "0BT"));

                resultUnit.m_exp = m_script.GetParsedData_Int("leveling_exp", 0);
                resultUnit.m_level = m_script.GetParsedData_Int("leveling_level", 1);

                // Each quest list is stored as a count followed by indexed entries. Save writes no
                // entry for a zero ID, so such an index reads back as the default 0 while the
                // count stays the same.
                int nQuestData = m_script.GetParsedData_Int("leveling_nOpenedQuest", 0);
                resultUnit.m_lOpenedQuest.Clear();
                for(int q = 0; q < nQuestData; q++)
                {
                    resultUnit.m_lOpenedQuest.Add(m_script.GetParsedData_Int("leveling_OpenedQuest_" + q, 0));
                }

                int nPassedData = m_script.GetParsedData_Int("leveling_nPassedQuest", 0);
                resultUnit.m_lPassedQuest.Clear();
                for(int p = 0; p < nPassedData; p++)
                {
                    resultUnit.m_lPassedQuest.Add(m_script.GetParsedData_Int("leveling_PassedQuest_" + p, 0));
                }

                int nClearedData = m_script.GetParsedData_Int("leveling_nClearedQuest", 0);
                resultUnit.m_lClearedQuest.Clear();
                for(int c = 0; c < nClearedData; c++)
                {
                    resultUnit.m_lClearedQuest.Add(m_script.GetParsedData_Int("leveling_ClearedQuest_" + c, 0));
                }

                // Save writes index 0 as the newest entry. Reading from 9 down to 0 appends the
                // oldest first, so the list ends with the newest, as SetPlayData expects. "none"
                // padding is loaded too and removed later.
                resultUnit.m_lLastPlayedMID.Clear();
                for(int i = 9; i >= 0; i--)
                {
                    resultUnit.m_lLastPlayedMID.Add(m_script.GetParsedData("lastPlayedMID_" + i, "none"));
                }

                // Same reverse read as the music list, which keeps the records in ascending order,
                // as Save wrote them.
                resultUnit.m_lPlayRecord.Clear();
                for(int r = 9; r >= 0; r--)
                {
                    resultUnit.m_lPlayRecord.Add(new rsqFileSaveUnit_PlayRecord(m_script.GetParsedData_Int("accRecord_Year__" + r, 0),
                                                                                m_script.GetParsedData_Int("accRecord_Month__" + r, 0),
                                                                                m_script.GetParsedData_Int("accRecord_Day__" + r, 0),
                                                                                m_script.GetParsedData_Float("accRecord_Rate__" + r, 0.0f),
                                                                                m_script.GetParsedData_Int("accRecord_Num__" + r, 0)
                                                                                ));
                }
                // Any loaded record whose m_key is 0 is discarded.
                resultUnit.m_lPlayRecord.RemoveAll(a => (a.m_key == 0));        // 잘 못된 데이터는 지운다.

                // When two records share an ID, the first one read is kept and later ones are
                // ignored.
                if(m_lSaveData.ContainsKey(resultUnit.m_userID) == false)
                {
                    m_lSaveData.Add(resultUnit.m_userID, resultUnit);
                }
            }

            m_bLoad = true;
            m_script.Close();

            // fail safe. if no record, init first.
            if(m_lSaveData.Count == 0)
            {
                // An empty account map still gets a "none" guest unit. Unlike the failed-open
                // path, nothing is written here.
                this.InitSaveData();
            }
        }
        catch(System.Exception)
        {
            // On any parse error, units read before the failure stay in m_lSaveData and are
            // written back by the Save below, together with a fresh guest unit.
            m_script.Close();
            this.InitSaveData();
            this.Save();

            m_bLoad = true;
        }
    }

    public void Save()
    {
        try
        {
            // Credits the session time to the current user before writing and resets the timer
            // baseline. This happens even if the open below fails.
            this.CalculatePlayTime();

            // The second argument is false here, unlike in Load. If the open fails, Save returns
            // without writing anything.
            int openSuccess = m_script.Open("rSave.txt", false);
            if(openSuccess != 1)		
            {
                // error
                return;
            }

            // Each record is built in the parsing unit and then committed with WriteParsingUnit.
            // It must be cleared first so keys from the previous record do not carry over.
            m_script.ClearParsingUnit();
            m_script.AddParsingData("LastID", m_curLoginedUser, "none");
            m_script.AddParsingData("LastType", (int)m_curLoginAuthType);
            m_script.AddParsingData("nPlayTotal_Easy", m_nPlay[(int)BMS_DIFFICULTY.EASY]);
            m_script.AddParsingData("nPlayTotal_Normal", m_nPlay[(int)BMS_DIFFICULTY.NORMAL]);
            m_script.AddParsingData("nPlayTotal_Hard", m_nPlay[(int)BMS_DIFFICULTY.HARD]);

            m_script.AddParsingData("lastPlayedDiff", (int)m_lastPlayedDiff);
            m_script.AddParsingData("lastPlayedCategory", (int)m_lastPlayedCategory);
            m_script.AddParsingData("lastPlayedMID", m_lastPlayedMID);

            m_script.AddParsingData("touchDelay", rsqGameData.I.Get_LastTouchBias());
            m_script.AddParsingData("biasAcc", rsqGameData.I.Get_LastTouchAccuracy());

            // The header must be written first, because Load reads the first record as the header.
            m_script.WriteParsingUnit();

            // Dictionary iteration order decides the order of account records. Load does not
            // depend on it, because it keys units by ID.
            foreach(var eachUnit in m_lSaveData.Values)
            {
                m_script.ClearParsingUnit();

                m_script.AddParsingData("ID", eachUnit.m_userID, "none");
                m_script.AddParsingData("InstantID", eachUnit.m_instanceID, "none");
                m_script.AddParsingData("Nick", eachUnit.m_userNick, "nick");
                m_script.AddParsingData("ImagePath", eachUnit.m_userImagePath, "none");
                m_script.AddParsingData("lastPoint", eachUnit.m_lastNote);
                m_script.AddParsingData("lastCubic", eachUnit.m_lastCubic);
                m_script.AddParsingData("playerType_NS", (int)eachUnit.m_playerType);
                m_script.AddParsingData("birthDate_NS", eachUnit.m_birthDate);
                m_script.AddParsingData("gender_NS", (int)eachUnit.m_gender);

                m_script.AddParsingData("recTimeSec", eachUnit.m_record_tPlay_Sec_Total);
                m_script.AddParsingData("recTimeMin", eachUnit.m_record_tPlay_Min_Total);
                m_script.AddParsingData("recTimeHour", eachUnit.m_record_tPlay_Hour_Total);
                m_script.AddParsingData("recTotalRankSSS", eachUnit.m_record_TotalNumRank[(int)PLAY_RANK.SSS]);
                m_script.AddParsingData("recTotalRankSS", eachUnit.m_record_TotalNumRank[(int)PLAY_RANK.SS]);
                m_script.AddParsingData("recTotalRankS", eachUnit.m_record_TotalNumRank[(int)PLAY_RANK.S]);
                m_script.AddParsingData("recTotalRankA", eachUnit.m_record_TotalNumRank[(int)PLAY_RANK.A]);
                m_script.AddParsingData("recTotalRankB", eachUnit.m_record_TotalNumRank[(int)PLAY_RANK.B]);
                m_script.AddParsingData("recTotalRankC", eachUnit.m_record_TotalNumRank[(int)PLAY_RANK.C]);
                m_script.AddParsingData("recTotalRankF", eachUnit.m_record_TotalNumRank[(int)PLAY_RANK.F]);
                m_script.AddParsingData("recTotalCombo", eachUnit.m_record_TotalCombo);
                m_script.AddParsingData("recTotalScore", eachUnit.m_record_TotalScore);
                m_script.AddParsingData("recTotalPlay", eachUnit.m_record_TotalPlay);
                m_script.AddParsingData("recTotalClear", eachUnit.m_record_TotalClear);
                m_script.AddParsingData("recTotalGameOver", eachUnit.m_record_TotalGameOver);

                m_script.AddParsingData("isViewTutorial", eachUnit.m_bViewTutorial);
                m_script.AddParsingData("nPlayEasy", eachUnit.m_nPlayPerDifficulty[(int)BMS_DIFFICULTY.EASY]);
                m_script.AddParsingData("nPlayNormal", eachUnit.m_nPlayPerDifficulty[(int)BMS_DIFFICULTY.NORMAL]);
                m_script.AddParsingData("nPlayHard", eachUnit.m_nPlayPerDifficulty[(int)BMS_DIFFICULTY.HARD]);
                // Every unit is stamped with today's local date when saved, instead of its loaded
                // m_lastPlayDate fields.
                m_script.AddParsingData("date_Day_lastPlay", System.DateTime.Now.Day);
                m_script.AddParsingData("date_Month_lastPlay", System.DateTime.Now.Month);
                m_script.AddParsingData("date_Year_lastPlay", System.DateTime.Now.Year);
                m_script.AddParsingData("record_1000Combo", eachUnit.m_bRecord_1000Combo_InPlay);
                m_script.AddParsingData("record_30Miss", eachUnit.m_bRecord_30Miss_InPlay);
                m_script.AddParsingData("record_MySpace", eachUnit.m_bRecord_EnterIntoMySpace);
                m_script.AddParsingData("record_BoostX5", eachUnit.m_bRecord_EndWithBoostX5);
                m_script.AddParsingData("record_AllBoost", eachUnit.m_bRecord_EndWithAllBoost);

                m_script.AddParsingData("netVS_Win", eachUnit.m_net_VS_Win);
                m_script.AddParsingData("netVS_Draw", eachUnit.m_net_VS_Draw);
                m_script.AddParsingData("netVS_Lose", eachUnit.m_net_VS_Lose);
                m_script.AddParsingData("online_VP", eachUnit.m_online_vp);
                m_script.AddParsingData("online_Profile", eachUnit.m_bOnline_Use_ProfileFile);
                m_script.AddParsingData("online_Card", (int)eachUnit.m_curGamerCard);
                // Inverse of SetGamerCardData in Load.
                m_script.AddParsingData("online_Card_Own", eachUnit.GetGamerCardPackedCode());

                m_script.AddParsingData("leveling_exp", eachUnit.m_exp);
                m_script.AddParsingData("leveling_level", eachUnit.m_level);

                // The full list count is written even though zero entries are skipped below. See
                // the note in Load about how those indices read back.
                m_script.AddParsingData("leveling_nOpenedQuest", eachUnit.m_lOpenedQuest.Count);
                for(int i = 0; i < eachUnit.m_lOpenedQuest.Count; i++)
                {
                    if(eachUnit.m_lOpenedQuest[i] != 0)
                    {
                        m_script.AddParsingData("leveling_OpenedQuest_" + i, eachUnit.m_lOpenedQuest[i]);
                    }
                }
                
                m_script.AddParsingData("leveling_nPassedQuest", eachUnit.m_lPassedQuest.Count);
                for(int i = 0; i < eachUnit.m_lPassedQuest.Count; i++)
                {
                    if(eachUnit.m_lPassedQuest[i] != 0)
                    {
                        m_script.AddParsingData("leveling_PassedQuest_" + i, eachUnit.m_lPassedQuest[i]);
                    }
                }

                m_script.AddParsingData("leveling_nClearedQuest", eachUnit.m_lClearedQuest.Count);
                for(int i = 0; i < eachUnit.m_lClearedQuest.Count; i++)
                {
                    if(eachUnit.m_lClearedQuest[i] != 0)
                    {
                        m_script.AddParsingData("leveling_ClearedQuest_" + i, eachUnit.m_lClearedQuest[i]);
                    }
                }

                // Always writes exactly ten slots. Index 0 takes the newest MID, the last list
                // element, and slots past the list length get "none". For a list [A, B, C], slots
                // 0 to 2 are C, B, A and slots 3 to 9 are "none".
                for(int i = 0; i < 10; i++)
                {
                    if(i < eachUnit.m_lLastPlayedMID.Count)
                    {
                        m_script.AddParsingData("lastPlayedMID_" + i, eachUnit.m_lLastPlayedMID[eachUnit.m_lLastPlayedMID.Count - 1 - i]);
                    }
                    else
                    {
                        m_script.AddParsingData("lastPlayedMID_" + i, "none");
                    }
                }
                // Strips "none" entries from the in-memory list, such as padding that Load put
                // there.
                eachUnit.m_lLastPlayedMID.RemoveAll(name => (name == "none"));

                // Same ten-slot layout as the MID list, newest first. Unused slots are written as
                // all zeros.
                for(int i = 0; i < 10; i++)
                {
                    if(i < eachUnit.m_lPlayRecord.Count)
                    {
                        m_script.AddParsingData("accRecord_Year__" + i, eachUnit.m_lPlayRecord[eachUnit.m_lPlayRecord.Count - 1 - i].m_year);
                        m_script.AddParsingData("accRecord_Month__" + i, eachUnit.m_lPlayRecord[eachUnit.m_lPlayRecord.Count - 1 - i].m_month);
                        m_script.AddParsingData("accRecord_Day__" + i, eachUnit.m_lPlayRecord[eachUnit.m_lPlayRecord.Count - 1 - i].m_day);
                        m_script.AddParsingData("accRecord_Rate__" + i, eachUnit.m_lPlayRecord[eachUnit.m_lPlayRecord.Count - 1 - i].m_avgComboRate);
                        m_script.AddParsingData("accRecord_Num__" + i, eachUnit.m_lPlayRecord[eachUnit.m_lPlayRecord.Count - 1 - i].m_nRecord);
                    }
                    else
                    {
                        m_script.AddParsingData("accRecord_Year__" + i, 0);
                        m_script.AddParsingData("accRecord_Month__" + i, 0);
                        m_script.AddParsingData("accRecord_Day__" + i, 0);
                        m_script.AddParsingData("accRecord_Rate__" + i, 0);
                        m_script.AddParsingData("accRecord_Num__" + i, 0);
                    }
                }

                m_script.WriteParsingUnit();
            }

            // Flush must run before Close so the buffered records reach the file.
            m_script.Flush();
            m_script.Close();
        }
        catch(System.Exception)
        {
            m_script.Close();
        }
    }

    /// <summary>
    /// Resets the login to the guest account "none" and makes sure its unit exists. An existing
    /// guest unit keeps all of its records.
    /// </summary>
    private void InitSaveData()
    {
        m_curLoginedUser = "none";
        m_curLoginAuthType = PLAYER_AUTH_TYPE.GUEST;
        m_bRegistedUser = false;
        // Restarts play-time counting from now, so time spent before this reset is not credited to
        // anyone.
        m_tPlay_PrevCount = Time.realtimeSinceStartup;

        if(m_lSaveData.ContainsKey("none") == false)
        {
            rsqFileSaveUnit resultUnit = new rsqFileSaveUnit();
            resultUnit.InitSaveData();

            resultUnit.m_userID = "none";
            // Unity's integer Random.Range excludes the upper bound, so the suffix runs from 1 to
            // 999998.
            resultUnit.m_userNick = "손님_" + Random.Range(1, 999999);

            m_lSaveData.Add("none", resultUnit);
        }
        m_lastPlayedDiff = BMS_DIFFICULTY.EASY;

        m_curProfile.Clear();

        // Queues an unlock notice for MID "E001" at EASY, which the UI can show on the next check.
        this.SetNewUnlockedMusicEvent("E001", BMS_DIFFICULTY.EASY, false);
    }

    /// <summary>
    /// Called by CUR_USER when m_curLoginedUser has no unit. It creates that unit as a guest but
    /// does not change m_curLoginAuthType.
    /// </summary>
    private void InitSaveData(string guestID)
    {
        // Setting the same ID again is harmless. It keeps CUR_USER's lookup pointing at the unit
        // created below.
        m_curLoginedUser = guestID;
        m_bRegistedUser = false;
        m_tPlay_PrevCount = Time.realtimeSinceStartup;

        if(m_lSaveData.ContainsKey(guestID) == false)
        {
            rsqFileSaveUnit resultUnit = new rsqFileSaveUnit();
            resultUnit.InitSaveData();

            resultUnit.m_userID = guestID;
            resultUnit.m_playerType = PLAYER_AUTH_TYPE.GUEST;
            resultUnit.m_userNick = "손님_" + Random.Range(1, 999999);

            m_lSaveData.Add(guestID, resultUnit);
        }
        m_lastPlayedDiff = BMS_DIFFICULTY.EASY;

        m_curProfile.Clear();

        this.SetNewUnlockedMusicEvent("E001", BMS_DIFFICULTY.EASY, false);
    }

    //--------------------------------------------------------------------------------

    public bool IsLoad()
    {
        return m_bLoad;
    }

    /// <summary>
    /// Only the ID is checked. The guest unit "none" exists but counts as having no login record.
    /// </summary>
    private bool IsLoginRecordExist()
    {
        if(this.m_curLoginedUser != "none")
            return true;
        else
            return false;
    }

    public string USER_ID
    {
        get {
            return m_curLoginedUser;
        }
    }

    /// <summary>
    /// Guests always get "none", even if their unit has an instance ID stored.
    /// </summary>
    public string USER_INSTANT_ID
    {
        get {
            if(this.IS_AUTH_USER)
                return this.CUR_USER.m_instanceID;
            else
                return "none";
        }
    }

    public string USER_NICK
    {
        get {
            return this.CUR_USER.m_userNick;
        }
    }

    /// <summary>
    /// Clamps to 0 through 999999 for display. For example, 1234567 returns 999999, -5 returns 0,
    /// and the stored value is never changed.
    /// </summary>
    public int USER_NOTE
    {
        get {
            if(this.CUR_USER.m_lastNote > 999999)
                return 999999;
            else if(this.CUR_USER.m_lastNote < 0)
                return 0;
            else
                return this.CUR_USER.m_lastNote;
        }
    }

    public int USER_CUBIC
    {
        get {
            if(this.CUR_USER.m_lastCubic > 999999)
                return 999999;
            else if(this.CUR_USER.m_lastCubic < 0)
                return 0;
            else
                return this.CUR_USER.m_lastCubic;
        }
    }

    public string USER_IMAGE_PATH
    {
        get {
            return this.CUR_USER.m_userImagePath;
        }
    }

    public PLAYER_AUTH_TYPE USER_PLAYER_TYPE
    {
        get {
            return this.CUR_USER.m_playerType;
        }
    }

    /// <summary>
    /// Any state without a login record is a guest, so this and IS_AUTH_USER never disagree.
    /// </summary>
    public bool IS_GUEST_USER
    {
        get {
            if(!IsLoginRecordExist())
            {
                return true;
            }

            // Besides GUEST, the raw value 0 also counts as a guest, which covers units loaded
            // without a playerType_NS key.
            if(this.CUR_USER.m_playerType == PLAYER_AUTH_TYPE.GUEST ||
               (int)this.CUR_USER.m_playerType == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public bool IS_AUTH_USER
    {
        get {
            return !IS_GUEST_USER;
        }
    }

    public string USER_BIRTHDATE
    {
        get {
            return this.CUR_USER.m_birthDate;
        }
    }

    public PLAYER_GENDER USER_GENDER
    {
        get {
            return this.CUR_USER.m_gender;
        }
    }

    //
    // set this account as current account.
    //
    public bool SetUserData(string ID, string Nick, string InstantID, PLAYER_AUTH_TYPE playerType, string birth, PLAYER_GENDER gender, string ImagePath)
    {
        try
        {
            // as like unity reg.
            if(playerType == PLAYER_AUTH_TYPE.GUEST)
            {
                // Guests always share the single "none" unit, whatever ID the caller passed.
                ID = "none";

                // A new guest nickname is drawn only when the previous login was not a guest.
                // Repeated guest logins keep the nickname passed in. This check must run before
                // m_curLoginAuthType is updated below.
                if(m_curLoginAuthType != PLAYER_AUTH_TYPE.GUEST)
                {
                    int guestNumber = Random.Range(100, 50000);
                    Nick = "손님_" + guestNumber;
                }
            }

            m_curLoginAuthType = playerType;

            bool isChangedUser = false;

            // This comparison decides the return value, which is true only when the account ID
            // actually changes.
            if(ID != m_curLoginedUser)
            {
                isChangedUser = true;
            }

            // For a null ID of a non-guest, ID.Length throws and the catch returns false. By then
            // m_curLoginAuthType has already been changed.
            if(ID.Length > 0)
            {
                // Play time is credited here while m_curLoginedUser still names the previous
                // account. Moving the assignment above this call would give that time to the new
                // account.
                if(ID != m_curLoginedUser ||
                   playerType != PLAYER_AUTH_TYPE.GUEST)
                {
                    // calculate play time before id change
                    this.CalculatePlayTime();

                    //
                    // change
                    //
                    m_curLoginedUser = ID;

                    // not exist
                    if(m_lSaveData.ContainsKey(m_curLoginedUser) == false)
                    {
                        //
                        // make new data for new account.
                        //
                        rsqFileSaveUnit resultUnit = new rsqFileSaveUnit();
                        resultUnit.InitSaveData();

                        // A new unit starts from InitSaveData defaults. Only the ID and instance
                        // ID are set here, and the remaining profile fields are filled after this
                        // block.
                        resultUnit.m_userID = m_curLoginedUser;
                        resultUnit.m_instanceID = InstantID;

                        m_lSaveData.Add(m_curLoginedUser, resultUnit);

                        // New non-guest accounts get a quest notice with ID 0. Every new account,
                        // guest or not, gets the "E001" unlock notice.
                        if(playerType != PLAYER_AUTH_TYPE.GUEST)
                        {
                            this.SetNewQuestEvent(0, false);
                        }
                        this.SetNewUnlockedMusicEvent("E001", BMS_DIFFICULTY.EASY, false);
                    }
                }
            }

            // An empty ID skips the block above, so the CUR_USER access on the next line creates
            // the unit through InitSaveData(string) and resets the play timer.
            m_curLoginedUser = ID;
            // The caller's profile values always overwrite the stored ones, for new and existing
            // accounts alike.
            this.CUR_USER.m_userNick = Nick;
            this.CUR_USER.m_instanceID = InstantID;
            this.CUR_USER.m_playerType = playerType;
            this.CUR_USER.m_birthDate = birth;
            this.CUR_USER.m_gender = gender;
            this.CUR_USER.m_userImagePath = ImagePath;

            return isChangedUser;
        }
        catch(System.Exception)
        {
            // Any exception reports no user change, even if some fields were already updated.
            return false;
        }
    }

    /// <summary>
    /// Raises the authenticated flag and, for a logged-in non-guest, opens every quest up to the
    /// current level. Exceptions are swallowed.
    /// </summary>
    public void SetAuthenticatedUser()
    {
        try
        {
            m_bRegistedUser = true;

            if(this.IsLoginRecordExist() &&
               !this.IS_GUEST_USER)
            {
                // be auth user.
                this.Quest_OpenNew(CUR_USER.m_level);
            }
        }
        catch(System.Exception)
        {
        }
    }

    public bool IsAuthenticatedUser()
    {
        return m_bRegistedUser;
    }

    public void SetUnauthenticatedUser()
    {
        m_bRegistedUser = false;
    }

    /// <summary>
    /// Only the login pointer changes. Every account unit stays in memory and is still saved.
    /// </summary>
    public void SetClearLoginData()
    {
        m_curLoginedUser = "none";
        m_bRegistedUser = false;
        m_curLoginAuthType = PLAYER_AUTH_TYPE.GUEST;
    }

    public void InitDeviceUnmatchRecord()
    {
        m_bLogoutByDeviceUnmatch = false;
    }

    /// <summary>
    /// The flag is only recorded for later queries and is never saved.
    /// </summary>
    public void SetDeviceUnmatchLogout()
    {
        m_bLogoutByDeviceUnmatch = true;
    }

    public bool IsLogoutByDeviceUnmatch()
    {
        return m_bLogoutByDeviceUnmatch;
    }

    /// <summary>
    /// Replaces the local value with the server's without clamping. USER_NOTE clamps only when
    /// read.
    /// </summary>
    public void SetServerNote( int realNote)
    {
        this.CUR_USER.m_lastNote = realNote;
    }

    public void SetServerCubic(int realCubic)
    {
        this.CUR_USER.m_lastCubic = realCubic;
    }

    public void SetUserImagePath(string path)
    {
        this.CUR_USER.m_userImagePath = path;
    }

    public void SetViewTutorial()
    {
        this.CUR_USER.m_bViewTutorial = true;
    }

    /// <summary>
    /// Records one finished play for the current user. Totals and the recent-music list change for
    /// every play. Score, rank, daily records, experience and quests change only for a clear.
    /// Returns true only when a non-guest's level changed.
    /// </summary>
    public bool SetPlayData(bool clear, PLAY_RANK rank, int nHit, int score, BMS_DIFFICULTY curDifficulty, string MID, float ComboRate)
    {
        try
        {
            // Every play counts toward the total before the clear or game-over split, so TotalPlay
            // equals TotalClear plus TotalGameOver for plays recorded here.
            CUR_USER.m_record_TotalPlay = rsqFunc.GetSafeAdd(CUR_USER.m_record_TotalPlay, 1);
            if(clear)
            {
                CUR_USER.m_record_TotalClear = rsqFunc.GetSafeAdd(CUR_USER.m_record_TotalClear, 1);
            }
            else
            {
                CUR_USER.m_record_TotalGameOver = rsqFunc.GetSafeAdd(CUR_USER.m_record_TotalGameOver, 1);
            }

            // Moves MID to the end, the most recent position, unless it is already last. For [A,
            // B, C], playing B gives [A, C, B], and playing B again leaves it unchanged.
            if(CUR_USER.m_lLastPlayedMID.Count == 0)
            {
                CUR_USER.m_lLastPlayedMID.RemoveAll(name => (name == MID));
                CUR_USER.m_lLastPlayedMID.Add(MID);
            }
            else if(CUR_USER.m_lLastPlayedMID[CUR_USER.m_lLastPlayedMID.Count-1] != MID)
            {
                CUR_USER.m_lLastPlayedMID.RemoveAll(name => (name == MID));
                CUR_USER.m_lLastPlayedMID.Add(MID);
            }

            // At most one item is added per call, so one removal of the oldest entry keeps the
            // list at ten.
            if(CUR_USER.m_lLastPlayedMID.Count > 10)
            {
                CUR_USER.m_lLastPlayedMID.RemoveAt(0);
            }
            CUR_USER.m_lLastPlayedMID.RemoveAll(name => (name == "none"));

            // The counters below change only for cleared plays. A failed play exits through the
            // final return false.
            if(clear)
            {
                CUR_USER.m_record_TotalCombo = rsqFunc.GetSafeAdd(CUR_USER.m_record_TotalCombo, nHit);
                CUR_USER.m_record_TotalScore = rsqFunc.GetSafeAdd(CUR_USER.m_record_TotalScore, score);
                CUR_USER.m_record_TotalNumRank[(int)rank] = rsqFunc.GetSafeAdd(CUR_USER.m_record_TotalNumRank[(int)rank], 1);
                CUR_USER.m_nPlayPerDifficulty[(int)curDifficulty] = rsqFunc.GetSafeAdd(CUR_USER.m_nPlayPerDifficulty[(int)curDifficulty], 1);

                m_nPlay[(int)curDifficulty] = rsqFunc.GetSafeAdd(m_nPlay[(int)curDifficulty], 1);

                // Finds the record for the key from GetKeyValue, or appends a new one, and adds
                // this combo rate to it.
                int recordKey = rsqFileSaveUnit_PlayRecord.GetKeyValue();
                rsqFileSaveUnit_PlayRecord findRecord = CUR_USER.m_lPlayRecord.Find(a => (a.m_key == recordKey));
                if(findRecord == null)
                {
                    findRecord = new rsqFileSaveUnit_PlayRecord();
                    CUR_USER.m_lPlayRecord.Add(findRecord);
                }
                findRecord.AddRecord(ComboRate);
                // Sorts ascending by key so that index 0 is the smallest key and gets dropped when
                // there are more than ten records.
                CUR_USER.m_lPlayRecord.Sort((a, b) => (a.m_key - b.m_key));
                if(CUR_USER.m_lPlayRecord.Count > 10)
                {
                    CUR_USER.m_lPlayRecord.RemoveAt(0);
                }

                // Guests collect play counts but no experience or quests.
                if(this.IS_GUEST_USER == false)
                {
                    int prevExp = CUR_USER.m_exp;
                    // addedExp is computed here but not used further in this method.
                    CUR_USER.m_exp = rsqFunc.GetAddedPlayExp(CUR_USER.m_exp, curDifficulty, rank);
                    int addedExp = CUR_USER.m_exp - prevExp;

                    int preLevel = CUR_USER.m_level;
                    CUR_USER.m_level = rsqFunc.GetLevel(CUR_USER.m_exp);

                    //
                    // quest pass.
                    //
                    List<rsqQuestUnit> listQuest = rsqQuestList.I.GetQuestList();
                    // A music quest for this MID and difficulty passes on any clear, unless it is
                    // an over-rank quest. Then it passes only when the played rank's enum value is
                    // at most the target's.
                    for(int i = 0; i < listQuest.Count; i++)
                    {
                        if(listQuest[i].IsMusicQuest() && listQuest[i].TARGET_MID == MID && listQuest[i].TARGET_DIFF == curDifficulty)
                        {
                            if(listQuest[i].IsOverRank())
                            {
                                if((int)rank <= (int)listQuest[i].TARGET_RANK)
                                {
                                    this.Quest_SetPass(listQuest[i].ID);
                                }
                            }
                            else
                            {
                                this.Quest_SetPass(listQuest[i].ID);
                            }
                        }
                    }

                    // The comparison is made against the level from before this play's experience
                    // was added.
                    if(preLevel != CUR_USER.m_level)
                    {
                        // new level, open new quest.
                        this.Quest_OpenNew(CUR_USER.m_level);

                        return true;
                    }

                    return false;
                }
                else
                {
                    return false;
                }
            }
        }
        catch(System.Exception)
        {
        }

        // Reached after a failed play, a guest clear with no level change, or any exception.
        return false;
    }

    /// <summary>
    /// Passes a non-music quest by ID, but only when it is currently in the opened list. Music
    /// quests go through SetPlayData.
    /// </summary>
    public void SetQuestPassed_Special(int QuestID)
    {
        if(this.IS_GUEST_USER)
            return;

        for(int i = 0; i < CUR_USER.m_lOpenedQuest.Count; i++)
        {
            rsqQuestUnit checkQuest = rsqQuestList.I.GetQuest(CUR_USER.m_lOpenedQuest[i]);
            if(checkQuest != null)
            {
                if(!checkQuest.IsMusicQuest())
                {
                    if(checkQuest.ID == QuestID)
                    {
                        Quest_SetPass(checkQuest.ID);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears a quest for a non-guest. Returns true when the clear raised the level and the new
    /// level is below 50, and opens that level's quests.
    /// </summary>
    public bool SetQuestClear(int QuestID, bool bAlreadyClearedInServer)
    {
        if(this.IS_GUEST_USER)
            return false;

        rsqQuestUnit targetQuest = rsqQuestList.I.GetQuest(QuestID);
        if(targetQuest != null)
        {
            int targetLevel = CUR_USER.m_level;

            // When the server has already applied the reward, local experience and cubic are left
            // unchanged. The level cannot change, so the method returns false.
            if(bAlreadyClearedInServer == false)
            {
                CUR_USER.m_exp = rsqFunc.GetAddedQuestExp(CUR_USER.m_exp, targetQuest.REWARD_EXP);
                CUR_USER.m_level = rsqFunc.GetLevel(CUR_USER.m_exp);
                CUR_USER.m_lastCubic = rsqFunc.GetAddedQuestCubic(CUR_USER.m_lastCubic, targetQuest.REWARD_CUBIC);
            }
            else
            {
                // last result server exp & cubic
            }
            // Marks the quest cleared even if it was never opened or passed.
            Quest_SetClear(targetQuest.ID);

            if(targetLevel != CUR_USER.m_level &&
               CUR_USER.m_level < 50)
            {
                this.Quest_OpenNew(CUR_USER.m_level);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Index 0 is the most recent entry. For [A, B, C], 0 gives C, 2 gives A, and 3 or more gives
    /// "none".
    /// </summary>
    public string GetLastPlayedMID_FromList(int indexFromLately)
    {
        if(!IsLoginRecordExist())
            return "none";

        if(indexFromLately < CUR_USER.m_lLastPlayedMID.Count)
        {
            return CUR_USER.m_lLastPlayedMID[CUR_USER.m_lLastPlayedMID.Count-1-indexFromLately];
        }
        else
        {
            return "none";
        }
    }

    public int GetNumPlayedMID_FromList()
    {
        if(!IsLoginRecordExist())
            return 0;

        // Strips the "none" padding left by Load first, so the count covers only real music IDs.
        CUR_USER.m_lLastPlayedMID.RemoveAll(name => (name == "none"));

        return CUR_USER.m_lLastPlayedMID.Count;
    }

    /// <summary>
    /// Index 0 is the record with the largest key. Out-of-range indices and no login record both
    /// return null.
    /// </summary>
    public rsqFileSaveUnit_PlayRecord GetLastPlayRecord_FromList(int indexFromLately)
    {
        if(!IsLoginRecordExist())
            return null;

        if(indexFromLately < CUR_USER.m_lPlayRecord.Count)
        {
            return CUR_USER.m_lPlayRecord[CUR_USER.m_lPlayRecord.Count-1-indexFromLately];
        }
        else
        {
            return null;
        }
    }
   
    /// <summary>
    /// Builds a display string from the stored hour, minute and second totals. Korean localization
    /// uses Korean unit words, and the other languages produce, for example, "2hr 5min 9sec".
    /// </summary>
    public string PLAY_REC__PLAY_TIME
    {
        get {
            if(rsqFileSystem.I.GetLocalization() == LAGUAGE_TYPE.LAN_KO)
            {
                return CUR_USER.m_record_tPlay_Hour_Total + "시간 " + CUR_USER.m_record_tPlay_Min_Total + "분 " + CUR_USER.m_record_tPlay_Sec_Total + "초";
            }
            else
            {
                string localText_Hourr = "hr ";
                string localText_Minn = "min ";
                string localText_Secd = "sec";

                return CUR_USER.m_record_tPlay_Hour_Total + localText_Hourr + CUR_USER.m_record_tPlay_Min_Total + localText_Minn + CUR_USER.m_record_tPlay_Sec_Total + localText_Secd;
            }
        }
    }

    public int PLAY_REC__PLAY_TIME_HOUR
    {
        get {
            return CUR_USER.m_record_tPlay_Hour_Total;
        }
    }

    public int PLAY_NUM_RANK__SSS
    {
        get {
            return CUR_USER.m_record_TotalNumRank[(int)PLAY_RANK.SSS];
        }
    }

    public int PLAY_NUM_RANK__SS
    {
        get {
            return CUR_USER.m_record_TotalNumRank[(int)PLAY_RANK.SS];
        }
    }

    public int PLAY_NUM_RANK__S
    {
        get {
            return CUR_USER.m_record_TotalNumRank[(int)PLAY_RANK.S];
        }
    }

    public int PLAY_NUM_RANK__A
    {
        get {
            return CUR_USER.m_record_TotalNumRank[(int)PLAY_RANK.A];
        }
    }

    public int PLAY_NUM_RANK__B
    {
        get {
            return CUR_USER.m_record_TotalNumRank[(int)PLAY_RANK.B];
        }
    }

    public int PLAY_NUM_RANK__C
    {
        get {
            return CUR_USER.m_record_TotalNumRank[(int)PLAY_RANK.C];
        }
    }

    public int PLAY_NUM_RANK__F
    {
        get {
            return CUR_USER.m_record_TotalNumRank[(int)PLAY_RANK.F];
        }
    }

    public int PLAY_TOTAL_COMBO
    {
        get {
            return CUR_USER.m_record_TotalCombo;
        }
    }

    public int PLAY_TOTAL_SCORE
    {
        get {
            return CUR_USER.m_record_TotalScore;
        }
    }

    public int PLAY_NUM_TOTAL_PLAY
    {
        get {
            return CUR_USER.m_record_TotalPlay;
        }
    }

    public int PLAY_NUM_TOTAL_CLEAR
    {
        get {
            return CUR_USER.m_record_TotalClear;
        }
    }

    public int PLAY_NUM_TOTAL_GAME_OVER
    {
        get {
            return CUR_USER.m_record_TotalGameOver;
        }
    }

    /// <summary>
    /// Reads the device-wide counter, not the current user's m_nPlayPerDifficulty.
    /// </summary>
    public int GetNumPlay(BMS_DIFFICULTY difficulty)
    {
        return m_nPlay[(int)difficulty];
    }

    public bool IsViewTutorial()
    {
        return CUR_USER.m_bViewTutorial;
    }

    /// <summary>
    /// Writes m_bRecord_1000Combo_InPlay, which Save stores under the key "record_1000Combo".
    /// </summary>
    public void SetRecord_Over100Combo()
    {
        CUR_USER.m_bRecord_1000Combo_InPlay = true;
    }

    public void SetRecord_30Miss()
    {
        CUR_USER.m_bRecord_30Miss_InPlay = true;
    }

    public void SetRecord_EnterIntoMySpace()
    {
        CUR_USER.m_bRecord_EnterIntoMySpace = true;
    }

    public void SetRecord_EndWithBoostX5()
    {
        CUR_USER.m_bRecord_EndWithBoostX5 = true;
    }

    public void SetRecord_EndWithAllBoost()
    {
        CUR_USER.m_bRecord_EndWithAllBoost = true;
    }

    public bool IsRecord_Over100Combo()
    {
        return CUR_USER.m_bRecord_1000Combo_InPlay;
    }

    public bool IsRecord_30Miss()
    {
        return CUR_USER.m_bRecord_30Miss_InPlay;
    }

    public bool IsRecord_EnterIntoMySpace()
    {
        return CUR_USER.m_bRecord_EnterIntoMySpace;
    }

    public bool IsRecord_EndWithBoostX5()
    {
        return CUR_USER.m_bRecord_EndWithBoostX5;
    }

    public bool IsRecord_EndWithAllBoost()
    {
        return CUR_USER.m_bRecord_EndWithAllBoost;
    }

    /// <summary>
    /// VS results are counted only for a logged-in account. The guest unit "none" never records
    /// them.
    /// </summary>
    public void SetVSRecord_AddWin()
    {
        if(this.IsLoginRecordExist())
        {
            CUR_USER.m_net_VS_Win = rsqFunc.GetSafeAdd(CUR_USER.m_net_VS_Win, 1);
        }
    }

    public void SetVSRecord_AddDraw()
    {
        if(this.IsLoginRecordExist())
        {
            CUR_USER.m_net_VS_Draw = rsqFunc.GetSafeAdd(CUR_USER.m_net_VS_Draw, 1);
        }
    }

    public void SetVSRecord_AddLose()
    {
        if(this.IsLoginRecordExist())
        {
            CUR_USER.m_net_VS_Lose = rsqFunc.GetSafeAdd(CUR_USER.m_net_VS_Lose, 1);
        }
    }

    public int GetVSRecord_NumWin()
    {
        if(this.IsLoginRecordExist())
        {
            return this.CUR_USER.m_net_VS_Win;
        }
        else
        {
            return 0;
        }
    }

    public int GetVSRecord_NumDraw()
    {
        if(this.IsLoginRecordExist())
        {
            return this.CUR_USER.m_net_VS_Draw;
        }
        else
        {
            return 0;
        }
    }

    public int GetVSRecord_NumLose()
    {
        if(IsLoginRecordExist())
        {
            return CUR_USER.m_net_VS_Lose;
        }
        else
        {
            return 0;
        }
    }

    public int Get_EXP()
    {
        if(IsLoginRecordExist())
        {
            return CUR_USER.m_exp;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Guests always report level 1, even if their unit holds another value.
    /// </summary>
    public int Get_Level()
    {
        if(this.IS_AUTH_USER)
        {
            return CUR_USER.m_level;
        }

        return 1;
    }

    /// <summary>
    /// Clamps the server level into the range 1 to GetMaxLevel and then replaces experience with
    /// GetExp_PerLevel for that level. For a guest, nothing changes.
    /// </summary>
    public void Recover_Level(int level_inDB)
    {
        if(this.IS_AUTH_USER)
        {
            if(level_inDB < 1)
            {
                level_inDB = 1;
            }

            if(level_inDB > rsqFunc.GetMaxLevel())
            {
                level_inDB = rsqFunc.GetMaxLevel();
            }

            CUR_USER.m_level = level_inDB;
            CUR_USER.m_exp = rsqFunc.GetExp_PerLevel(CUR_USER.m_level);
        }
    }

    /// <summary>
    /// Returns the unit's own list, so changes made by callers go straight into saved data. Without
    /// a login record, a new empty list is returned each time and changes to it are lost.
    /// </summary>
    public List<int> GetQuestList_Opened()
    {
        if(IsLoginRecordExist())
        {
            return CUR_USER.m_lOpenedQuest;
        }
        else
        {
            return new List<int>();
        }
    }

    public List<int> GetQuestList_Passed()
    {
        if(IsLoginRecordExist())
        {
            return CUR_USER.m_lPassedQuest;
        }
        else
        {
            return new List<int>();
        }   
    }

    public List<int> GetQuestList_Cleared()
    {
        if(IsLoginRecordExist())
        {
            return CUR_USER.m_lClearedQuest;
        }
        else
        {
            return new List<int>();
        }  
    }

    /// <summary>
    /// Opens every quest whose TARGET_LEVEL is at or below targetLevel and which is not in any of
    /// the three lists. Quests are never reopened once passed or cleared.
    /// </summary>
    public void Quest_OpenNew(int targetLevel)
    {
        if(this.IS_AUTH_USER)
        {
            bool isQuestAdded = false;

            List<rsqQuestUnit> listQuest = rsqQuestList.I.GetQuestList();
            for(int i = 0; i < listQuest.Count; i++)
            {
                if(listQuest[i].TARGET_LEVEL <= targetLevel &&
                   this.IsOpenedQuest(listQuest[i].ID) == false &&
                   this.IsClearedQuest(listQuest[i].ID) == false &&
                   this.IsPassedQuest(listQuest[i].ID) == false)
                {
                    CUR_USER.m_lOpenedQuest.Add(listQuest[i].ID);
                    isQuestAdded = true;

                    // Each opened quest raises an opened-quest notice, which a pending passed
                    // notice will not let through.
                    this.SetNewQuestEvent(listQuest[i].ID, false);

                    //
                    // 띠용 곡을 주지롱
                    //
                    rsqUnlockedMusicData unlockMusic = rsqQuestList.I.GetUnlockMusic(targetLevel);
                    // Runs once for each quest opened, always with the same targetLevel, so the
                    // same unlock notice may be set again.
                    if(unlockMusic != null)
                    {
                        this.SetNewUnlockedMusicEvent(unlockMusic.Reward_MID, unlockMusic.Reward_SpecDiff, unlockMusic.Reward_AllDiff);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves a quest from opened to passed for authenticated users. A quest that is already passed
    /// or cleared is only removed from the opened list.
    /// </summary>
    public void Quest_SetPass(int QuestID)
    {
        if(this.IS_AUTH_USER)
        {
            // Removed from the opened list in every case, so a quest ID is not kept in both the
            // opened and passed lists.
            CUR_USER.m_lOpenedQuest.RemoveAll(questID => (questID == QuestID));

            if(this.IsPassedQuest(QuestID) == false &&
               this.IsClearedQuest(QuestID) == false)
            {
                CUR_USER.m_lPassedQuest.Add(QuestID);
            
                this.SetNewQuestEvent(QuestID, true);
                rsqQuestList.I.SetEvent_NewOpenedQuest();
            }
        }
    }

    /// <summary>
    /// Cleared is the final state. The ID is taken out of the opened and passed lists and added to
    /// the cleared list once.
    /// </summary>
    public void Quest_SetClear(int QuestID)
    {
        if(this.IS_AUTH_USER)
        {
            bool isClearQuestAdded = false;

            CUR_USER.m_lOpenedQuest.RemoveAll(questID => (questID == QuestID));
            CUR_USER.m_lPassedQuest.RemoveAll(questID => (questID == QuestID));

            if(CUR_USER.m_lClearedQuest.Exists(questID => (questID == QuestID)) == false)
            {
                CUR_USER.m_lClearedQuest.Add(QuestID);
                isClearQuestAdded = true;
            }
        }
    }

    /// <summary>
    /// The three lookups below return false for guests, so guests never count any quest as opened,
    /// passed or cleared.
    /// </summary>
    private bool IsOpenedQuest(int QuestID)
    {
        if(this.IS_AUTH_USER)
        {
            if(CUR_USER.m_lOpenedQuest.Exists(questID => (questID == QuestID)))
            {
                return true;
            }
        }

        return false;
    }

    private bool IsPassedQuest(int QuestID)
    {
        if(this.IS_AUTH_USER)
        {
            if(CUR_USER.m_lPassedQuest.Exists(questID => (questID == QuestID)))
            {
                return true;
            }
        }

        return false;
    }

    private bool IsClearedQuest(int QuestID)
    {
        if(this.IS_AUTH_USER)
        {
            if(CUR_USER.m_lClearedQuest.Exists(questID => (questID == QuestID)))
            {
                return true;
            }
        }

        return false;
    }

    public void SetOnline_AddVP(int addedVP)
    {
        if(IsLoginRecordExist())
        {
            CUR_USER.m_online_vp = rsqFunc.GetSafeAdd(CUR_USER.m_online_vp, addedVP);
        }
    }

    public void SetOnline_Profile(bool bUse)
    {
        if(IsLoginRecordExist())
        {
            CUR_USER.m_bOnline_Use_ProfileFile = bUse;
        }
    }

    public int GetOnline_VP()
    {
        if(IsLoginRecordExist())
        {
            return CUR_USER.m_online_vp;
        }
        else
        {
            return 0;
        }
    }

    public bool IsOnline_UseProfile()
    {
        if(IsLoginRecordExist())
        {
            return CUR_USER.m_bOnline_Use_ProfileFile;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Loads the profile picture for the user ID when the account is authenticated and has chosen
    /// its profile file. Otherwise "none" is used.
    /// </summary>
    public void LoadUserProfile(bool bSaveAfterLoad)
    {
        string playerID = "none";
        if(IS_AUTH_USER && CUR_USER.m_bOnline_Use_ProfileFile)
        {
            playerID = CUR_USER.m_userID;
        }

        m_curProfile.SetImage(rsqApplication.I.NATIVE.LoadProfilePicture(playerID, bSaveAfterLoad));
        // Runs right after the new image is set, so the garbage collector can reclaim the previous
        // one. After that, downloaded resources are released.
        System.GC.Collect();
        rsqResource.I.ClearAllDownloadResources();
    }

    public rsqFileImage GetUserProfile()
    {
        return m_curProfile;
    }

    public void SetOnline_GamerCard(GAMER_CARD_TYPE gamerCard)
    {
        if(IsLoginRecordExist())
        {
            CUR_USER.m_curGamerCard = gamerCard;
        }
    }

    public GAMER_CARD_TYPE GetOnline_GamerCard()
    {
        if(IsLoginRecordExist())
        {
            return CUR_USER.m_curGamerCard;
        }
        else
        {
            return GAMER_CARD_TYPE.B_0_BASIC_WHITE;
        }
    }

    /// <summary>
    /// Without a login record, the caller gets a new one-card default list. Otherwise it gets the
    /// unit's live list.
    /// </summary>
    public List<GAMER_CARD_TYPE> GetOnline_GamerCard_Owned()
    {
        if(this.IsLoginRecordExist())
        {
            return this.CUR_USER.m_lOwnGamerCard;
        }
        else
        {
            List<GAMER_CARD_TYPE> listDefaultGamerCard = new List<GAMER_CARD_TYPE>();
            listDefaultGamerCard.Add(GAMER_CARD_TYPE.B_0_BASIC_WHITE);

            return listDefaultGamerCard;
        }
    }

    public void AddGamerCard(GAMER_CARD_TYPE gamerCardType)
    {
        if(this.IsLoginRecordExist())
        {
            CUR_USER.AddGamerCard(gamerCardType);
        }
    }

    public bool SetGamerCardCurrent(GAMER_CARD_TYPE gamerCardType)
    {
        if(this.IsLoginRecordExist())
        {
            return CUR_USER.SetCurrentGamerCard(gamerCardType);
        }

        return false;
    }

    public bool IsUnlockCondition(BMS_DIFFICULTY targetDifficulty)
    {
        switch(targetDifficulty)
        {
        case BMS_DIFFICULTY.EASY:
            return true;

        case BMS_DIFFICULTY.NORMAL:
            if(I.GetNumPlay(BMS_DIFFICULTY.EASY) >= 0 ||
               I.GetNumPlay(BMS_DIFFICULTY.NORMAL) > 0 ||
               I.GetNumPlay(BMS_DIFFICULTY.HARD) > 0)
            {
                return true;
            }
            break;

        case BMS_DIFFICULTY.HARD:
            if(I.GetNumPlay(BMS_DIFFICULTY.NORMAL) >= 0 ||
               I.GetNumPlay(BMS_DIFFICULTY.HARD) > 0)
            {
                return true;
            }
            break;
        }

        return false;
    }

    /// <summary>
    /// Available until SetNewsFeedUpdate_AllCombo is called once in this session, because the flag
    /// is not saved.
    /// </summary>
    public bool IsNewsFeedAvailable_AllCombo()
    {
        return !m_bLastAllCombo_NewsFeed;
    }

    public void SetNewsFeedUpdate_AllCombo()
    {
        m_bLastAllCombo_NewsFeed = true;
    }

    /// <summary>
    /// True only for a rank better than the last one posted and no worse than A. Starting from F, A
    /// is available. After posting A, A again is not available, but S is.
    /// </summary>
    public bool IsNewsFeedAvailable_Rank(PLAY_RANK curRank)
    {
        if((int)curRank < (int)m_lastMaxRank_NewsFeed &&
           (int)curRank <= (int)PLAY_RANK.A)
        {
            return true;
        }
        
        return false;
    }

    public void SetNewsFeedUpdate_Rank(PLAY_RANK curRank)
    {
        m_lastMaxRank_NewsFeed = curRank;
    }

    /// <summary>
    /// These last-selection accessors only change memory. The values reach the file at the next
    /// Save.
    /// </summary>
    public BMS_DIFFICULTY GetLastPlayedDifficulty()
    {
        return m_lastPlayedDiff;
    }

    public void SetPlayingDifficulty(BMS_DIFFICULTY diff)
    {
        m_lastPlayedDiff = diff;
    }

    public MUSIC_SORT_IN_LIST GetLastPlayedCategory()
    {
        return m_lastPlayedCategory;
    }

    public void SetPlayingCategory(MUSIC_SORT_IN_LIST category)
    {
        m_lastPlayedCategory = category;
    }

    public string GetLastPlayedMID()
    {
        return m_lastPlayedMID;
    }

    public void SetPlayingMID(string MID)
    {
        m_lastPlayedMID = MID;
    }

    /// <summary>
    /// Looks up the unlock reward for the current level and raises its notice if there is one.
    /// CUR_USER may create a unit if none exists.
    /// </summary>
    public void CheckNewUnlockedEvent()
    {
        rsqUnlockedMusicData unlockMusic = rsqQuestList.I.GetUnlockMusic(CUR_USER.m_level);
        if(unlockMusic != null)
        {
            this.SetNewUnlockedMusicEvent(unlockMusic.Reward_MID, unlockMusic.Reward_SpecDiff, unlockMusic.Reward_AllDiff);
        }
    }

    /// <summary>
    /// Overwrites any pending unlock notice, so only the latest one is kept.
    /// </summary>
    private void SetNewUnlockedMusicEvent(string MID, BMS_DIFFICULTY diff, bool bAll)
    {
        m_bUnlockedEvent = true;
        m_unlockedEventMID = MID;
        // For an all-difficulty unlock, m_unlockedEventDiff is left as it was, so callers should
        // check IsUnlockedMusic_AllDiff first.
        if(bAll)
        {
            m_bUnlockedEventAll = true;
        }
        else
        {
            m_unlockedEventDiff = diff;
            m_bUnlockedEventAll = false;
        }
    }

    /// <summary>
    /// Selects MID and difficulty as the next song, raises its unlock notice, and resets the last
    /// category to NEW when the song would not appear in the current one.
    /// </summary>
    public void SetNextFirstMusic(string MID, BMS_DIFFICULTY diff)
    {
        this.SetNewUnlockedMusicEvent(MID, diff, false);
        m_lastPlayedDiff = diff;
        m_lastPlayedMID = MID;

        rsqFileMusicUnit targetMusic = rsqFileMusicPack.I.GetMusicUnit(MID);
        if(targetMusic != null)
        {
            bool isCategoryChange = true;
            // NEW always keeps the category. MY_SONG keeps it for embedded songs, or for others
            // whose purchase state for this difficulty is not NOT_YET. The genre lists keep it
            // only for a matching song category.
            if(m_lastPlayedCategory == MUSIC_SORT_IN_LIST.NEW)
                isCategoryChange = false;
            else if(targetMusic.m_bEmbed == true && m_lastPlayedCategory == MUSIC_SORT_IN_LIST.MY_SONG)
                isCategoryChange = false;
            else if(targetMusic.m_bEmbed == false && targetMusic.m_purchaseWay[(int)diff] != MUSIC_PURCHASE.NOT_YET && m_lastPlayedCategory == MUSIC_SORT_IN_LIST.MY_SONG)
                isCategoryChange = false;
            else if(targetMusic.m_category == SONG_CATEGORY.POP && m_lastPlayedCategory == MUSIC_SORT_IN_LIST.K_POP)
                isCategoryChange = false;
            else if(targetMusic.m_category == SONG_CATEGORY.OST && m_lastPlayedCategory == MUSIC_SORT_IN_LIST.OST)
                isCategoryChange = false;
            else if(targetMusic.m_category == SONG_CATEGORY.CLASSIC && m_lastPlayedCategory == MUSIC_SORT_IN_LIST.CLASSIC)
                isCategoryChange = false;

            // Unknown music IDs skip the category check, and the previous category stays.
            if(isCategoryChange)
            {
                m_lastPlayedCategory = MUSIC_SORT_IN_LIST.NEW;
            }
        }
    }

    public void InitUnlockMusicEvent()
    {
        m_bUnlockedEvent = false;
    }
    
    public bool IsUnlockMusicEvent()
    {
        return m_bUnlockedEvent;
    }

    public string GetUnlockedMusic_MID()
    {
        return m_unlockedEventMID;
    }

    public bool IsUnlockedMusic_AllDiff()
    {
        return m_bUnlockedEventAll;
    }

    public BMS_DIFFICULTY GetUnlockedMusic_Diff()
    {
        return m_unlockedEventDiff;
    }

    /// <summary>
    /// Stores the ID for a pending quest notice. A passed notice always replaces the current one,
    /// but an opened notice is dropped while a passed one is still pending.
    /// </summary>
    private void SetNewQuestEvent(int iQuest, bool isPassed)
    {
        if(isPassed)
        {
            m_bNewQuestEvent = true;
            m_iQuestEvent = iQuest;
            m_bNewQuest_IsPassed = true;

            rsqQuestList.I.SetEvent_NewPassedQuest();
        }
        else
        {
            if(m_bNewQuest_IsPassed == false)
            {
                m_bNewQuestEvent = true;
                m_iQuestEvent = iQuest;
                rsqQuestList.I.SetEvent_NewOpenedQuest();
            }
        }
    }

    /// <summary>
    /// Clears all three notice flags together. m_iQuestEvent keeps its last ID.
    /// </summary>
    public void InitNewQuestEvent()
    {
        m_bNewQuestEvent = false;
        m_bNewQuest_IsPassed = false;
        m_bQuestEvent_InQuestPage = false;
    }

    public bool IsNewQuestEvent()
    {
        return m_bNewQuestEvent;
    }

    public int GetNewQuestEvent_ID()
    {
        return m_iQuestEvent;
    }

    public bool IsNewQuest_IsPassed()
    {
        return m_bNewQuest_IsPassed;
    }

    public void SetQuestEventTag__IsInQuestPage(bool bQuestEventInQuestPage)
    {
        m_bQuestEvent_InQuestPage = bQuestEventInQuestPage;
    }

    public bool IsNewQuestEvent_InQuestPage()
    {
        return m_bQuestEvent_InQuestPage;
    }

    //--------------------------------------------------------------------------------

    private rsqFileSaveUnit CUR_USER
    {
        // Resolves the unit for m_curLoginedUser. A missing unit is created through
        // InitSaveData(string), which also resets the play timer, clears the profile image and
        // raises the E001 unlock notice.
        get {
            if(m_lSaveData.ContainsKey(m_curLoginedUser))
                return m_lSaveData[m_curLoginedUser];

            this.InitSaveData(m_curLoginedUser);
            return m_lSaveData[m_curLoginedUser];
        }
    }

    /// <summary>
    /// Adds the whole seconds since the last baseline to the current user as seconds, minutes and
    /// hours, then carries any overflow upward.
    /// </summary>
    private void CalculatePlayTime()
    {
        float tNow = Time.realtimeSinceStartup;

        // For 3725.8 elapsed seconds, (int) gives 3725, which splits into 5 seconds, 62 % 60 = 2
        // minutes and 1 hour.
        float tDist = tNow - m_tPlay_PrevCount;

        try
        {
            CUR_USER.m_record_tPlay_Sec_Total = rsqFunc.GetSafeAdd(CUR_USER.m_record_tPlay_Sec_Total, (int)tDist % 60);
            CUR_USER.m_record_tPlay_Min_Total = rsqFunc.GetSafeAdd(CUR_USER.m_record_tPlay_Min_Total, ((int)tDist / 60) % 60);
            CUR_USER.m_record_tPlay_Hour_Total = rsqFunc.GetSafeAdd(CUR_USER.m_record_tPlay_Hour_Total, (int)tDist / 3600);

            // When the seconds total reaches 60 or more, the extra seconds become minutes. For
            // example, stored seconds of 58 plus 5 gives 63, which leaves 3 seconds and adds 1
            // minute. The minute carry happens only inside this branch.
            if(CUR_USER.m_record_tPlay_Sec_Total >= 60)
            {
                int min = CUR_USER.m_record_tPlay_Sec_Total / 60;
                CUR_USER.m_record_tPlay_Sec_Total %= 60;
                CUR_USER.m_record_tPlay_Min_Total = rsqFunc.GetSafeAdd(CUR_USER.m_record_tPlay_Min_Total, min);

                if(CUR_USER.m_record_tPlay_Min_Total >= 60)
                {
                    int hour = CUR_USER.m_record_tPlay_Min_Total / 60;
                    CUR_USER.m_record_tPlay_Min_Total %= 60;
                    CUR_USER.m_record_tPlay_Hour_Total = rsqFunc.GetSafeAdd(CUR_USER.m_record_tPlay_Hour_Total, hour);
                }
            }
        }
        catch(System.Exception)
        {
        }

        // Outside the try block, so the baseline moves forward even if crediting threw, and that
        // interval is never counted again.
        m_tPlay_PrevCount = Time.realtimeSinceStartup;
    }

    private void MigrateSaveDataToCurrentUser()
    {
        if(!this.IsLoginRecordExist())
            return;

        try
        {
            rsqFileSaveUnit eachGuestUnit = m_lSaveData["none"];

            //
            // play time
            //
            CUR_USER.m_record_tPlay_Sec_Total = rsqFunc.GetSafeAdd(CUR_USER.m_record_tPlay_Sec_Total, eachGuestUnit.m_record_tPlay_Sec_Total);
            CUR_USER.m_record_tPlay_Min_Total = rsqFunc.GetSafeAdd(CUR_USER.m_record_tPlay_Min_Total, eachGuestUnit.m_record_tPlay_Min_Total);
            CUR_USER.m_record_tPlay_Hour_Total = rsqFunc.GetSafeAdd(CUR_USER.m_record_tPlay_Hour_Total, eachGuestUnit.m_record_tPlay_Hour_Total);

            //
            // total rank
            //
            for(int i = 0; i < (int)PLAY_RANK.MAX; i++)
            {
                CUR_USER.m_record_TotalNumRank[i] = rsqFunc.GetSafeAdd(CUR_USER.m_record_TotalNumRank[i], eachGuestUnit.m_record_TotalNumRank[i]);
            }

            CUR_USER.m_record_TotalCombo = rsqFunc.GetSafeAdd(CUR_USER.m_record_TotalCombo, eachGuestUnit.m_record_TotalCombo);
            CUR_USER.m_record_TotalScore = rsqFunc.GetSafeAdd(CUR_USER.m_record_TotalScore, eachGuestUnit.m_record_TotalScore);
            CUR_USER.m_record_TotalPlay = rsqFunc.GetSafeAdd(CUR_USER.m_record_TotalPlay, eachGuestUnit.m_record_TotalPlay);
            CUR_USER.m_record_TotalClear = rsqFunc.GetSafeAdd(CUR_USER.m_record_TotalClear, eachGuestUnit.m_record_TotalClear);
            CUR_USER.m_record_TotalGameOver = rsqFunc.GetSafeAdd(CUR_USER.m_record_TotalGameOver, eachGuestUnit.m_record_TotalGameOver);

            if(eachGuestUnit.m_bViewTutorial == true)
            {
                CUR_USER.m_bViewTutorial = true;
            }

            for(int i = 0; i < (int)BMS_DIFFICULTY.MAX; i++)
            {
                CUR_USER.m_nPlayPerDifficulty[i] = rsqFunc.GetSafeAdd(CUR_USER.m_nPlayPerDifficulty[i], eachGuestUnit.m_nPlayPerDifficulty[i]);
            }

            if(eachGuestUnit.m_bRecord_1000Combo_InPlay == true)
            {
                CUR_USER.m_bRecord_1000Combo_InPlay = true;
            }
            if(eachGuestUnit.m_bRecord_30Miss_InPlay == true)
            {
                CUR_USER.m_bRecord_30Miss_InPlay = true;
            }
            if(eachGuestUnit.m_bRecord_EnterIntoMySpace == true)
            {
                CUR_USER.m_bRecord_EnterIntoMySpace = true;
            }
            if(eachGuestUnit.m_bRecord_EndWithBoostX5 == true)
            {
                CUR_USER.m_bRecord_EndWithBoostX5 = true;
            }
            if(eachGuestUnit.m_bRecord_EndWithAllBoost == true)
            {
                CUR_USER.m_bRecord_EndWithAllBoost = true;
            }

            bool lastPlayDate_Copy = true;
            if(eachGuestUnit.m_lastPlayDate_Year < CUR_USER.m_lastPlayDate_Year)
            {
                lastPlayDate_Copy = false;
            }
            else if(eachGuestUnit.m_lastPlayDate_Year == CUR_USER.m_lastPlayDate_Year)
            {
                if(eachGuestUnit.m_lastPlayDate_Month < CUR_USER.m_lastPlayDate_Month)
                {
                    lastPlayDate_Copy = false;
                }
                else if(eachGuestUnit.m_lastPlayDate_Month == CUR_USER.m_lastPlayDate_Month)
                {
                    if(eachGuestUnit.m_lastPlayDate_Day < CUR_USER.m_lastPlayDate_Day)
                    {
                        lastPlayDate_Copy = false;
                    }
                }
            }
            if(lastPlayDate_Copy)
            {
                CUR_USER.m_lastPlayDate_Day = eachGuestUnit.m_lastPlayDate_Day;
                CUR_USER.m_lastPlayDate_Month = eachGuestUnit.m_lastPlayDate_Month;
                CUR_USER.m_lastPlayDate_Year = eachGuestUnit.m_lastPlayDate_Year;
            }

            eachGuestUnit.InitSaveData();
        }
        catch(System.Exception)
        {
        }
    }
}
