/*
 * Defines a fixed catalogue of twelve quests, a table of songs unlocked by club level, and a
 * single shared rsqQuestList that serves both. Quest data is built once in the private constructor
 * and never changes afterward. Each quest is also wrapped in an rsqQuestUnit_Play, whose state
 * GetPlayedQuestList recomputes from the saved opened, passed and cleared ID lists in
 * rsqFileSaveData. Pairs of notice and list flags record newly opened or passed quests; each
 * setter raises both flags of its pair, and InitEvent_Notice and InitEvent_List clear them
 * separately. IsQuestPlayingMusic uses the refreshed states to decide whether a song and
 * difficulty belong to an open quest.
 */
using UnityEngine;
using System.Collections.Generic;

#region original_class
//////////////////////////////////
// 퀘스트 유닛
//////////////////////////////////
public class rsqQuestUnit_Play
{
	/// <summary>
	/// Holds a reference to the catalogue entry, not a copy, so every wrapper shares data with
	/// m_lQuest.
	/// </summary>
	public rsqQuestUnit Quest;
	/// <summary>
	/// Per-player state. It starts CLOSED and is overwritten each time GetPlayedQuestList runs.
	/// </summary>
	public QUEST_GET_TYPE m_type = QUEST_GET_TYPE.CLOSED;
	public rsqQuestUnit_Play(rsqQuestUnit QuestData)
	{
		Quest = QuestData;
		m_type = QUEST_GET_TYPE.CLOSED;
	} 
}

/// <summary>
/// Read-only quest definition. Every field is set only in the constructor and exposed through
/// getters.
/// </summary>
public class rsqQuestUnit
{
    string m_Code; //퀘스트 식별 코드
    int m_ID; //퀘스트 ID
    string m_name; // 퀘스트 명
    string m_info; // 퀘스트 설명
    string m_tip; // 퀘스트 세부 설명(보상이나 팁)

    /// <summary>
    /// The constructor fills this with values 1 to 9.
    /// </summary>
    int m_target_Level; // 요구 클럽레벨(0~10)

    bool m_bMusicQuest; // 음악 플레이 퀘스트인지

    /// <summary>
    /// Quests that are not music quests use "none" here together with EASY.
    /// </summary>
    string m_target_MID; // 요구 곡(MID)
    BMS_DIFFICULTY m_target_Diff; //해당 곡의 클리어 난이도(EASY / NORMAL / HARD)

    bool m_bOverRank; // 기준 랭크 이상
    PLAY_RANK m_target_Rank; //기준 랭크 (F~...)

    int m_reward_Cubic; // 보상 큐빅
    int m_reward_Exp; // 보상 경험치

    QUEST_SERVICE_TYPE m_questType; // 퀘스트 서비스 타입

    #region 생성자
    /// <summary>
    /// The parameter order differs from the field order; tip comes fifth but is assigned last.
    /// </summary>
    public rsqQuestUnit(int ID, string QUEST_CODE, string Name, string Info, string tip, int TargetLevel, bool IsMusicQuest, string TargetMID, BMS_DIFFICULTY TargetDiff, bool IsOverRank, PLAY_RANK TargetRank, int RewardCubic, int RewardExp)
    {
        m_ID = ID;
        m_Code = QUEST_CODE;
        m_name = Name;
        m_info = Info;
        m_target_Level = TargetLevel;
        m_bMusicQuest = IsMusicQuest;
        m_target_MID = TargetMID;
        m_target_Diff = TargetDiff;
        m_bOverRank = IsOverRank;
        m_target_Rank = TargetRank;
        m_reward_Cubic = RewardCubic;
        m_reward_Exp = RewardExp;
        m_tip = tip;
    }
    #endregion

    #region GETTER

    /* 퀘스트 ID */
    public int ID
    {
        get { return m_ID; }
    }

    /* 퀘스트 코드(고유키) */
    public string CODE
    {
        get { return m_Code; }
    }

    /* 퀘스트 명 */
    public string Name
    {
        get { return m_name; }
    }

    /* 퀘스트 설명 */
    public string Info
    {
        get { return m_info; }
    }

    /* 퀘스트 세부 정보 */
    public string TIP
    {
        get { return m_tip; }
    }

    /* 요구 클럽레벨 */
    public int TARGET_LEVEL
    {
        get { return m_target_Level; }
    }

    /* 음악 퀘스트 여부 */
    public bool IsMusicQuest()
    {
        return m_bMusicQuest;
    }

    /* 요구 곡 MID */
    public string TARGET_MID
    {
        get { return m_target_MID; }
    }

    /* 요구 난이도(CLEAR LEVEL) */
    public BMS_DIFFICULTY TARGET_DIFF
    {
        get { return m_target_Diff; }
    }

    /// <summary>
    /// Every quest in the catalogue passes false, with PLAY_RANK.F as the rank.
    /// </summary>
    public bool IsOverRank()
    {
        return m_bOverRank;
    }
    /* 요구 랭크(OVER RANK) */
    public PLAY_RANK TARGET_RANK
    {
        get { return m_target_Rank; }
    }

    /* 보상 큐빅 */
    public int REWARD_CUBIC
    {
        get { return m_reward_Cubic; }
    }

    /* 보상 경험치 */
    public int REWARD_EXP
    {
        get { return m_reward_Exp; }
    }
    #endregion
}
#endregion
#region Advdeline_class
/// <summary>
/// One unlock reward that is tied to a single club level.
/// </summary>
public class rsqUnlockedMusicData
{
    public int UnlockedLevel;

	public string Reward_MID;
	public bool Reward_AllDiff;
	public BMS_DIFFICULTY Reward_SpecDiff;

    /// <summary>
    /// Unlocks every difficulty of MID: Reward_AllDiff is true and Reward_SpecDiff is filled with
    /// EASY.
    /// </summary>
    public rsqUnlockedMusicData(int Level, string MID)
    {
        UnlockedLevel = Level;

        Reward_MID = MID;
        Reward_AllDiff = true;
		Reward_SpecDiff = BMS_DIFFICULTY.EASY;
    }

    /// <summary>
    /// Unlocks only the given difficulty of MID: Reward_AllDiff is false.
    /// </summary>
    public rsqUnlockedMusicData(int Level, string MID, BMS_DIFFICULTY diff)
    {
        UnlockedLevel = Level;

        Reward_MID = MID;
        Reward_AllDiff = false;
        Reward_SpecDiff = diff;
    }
}
#endregion
#region rsqQuestList
//////////////////////////////////
// 퀘스트 목록
//////////////////////////////////
public class rsqQuestList
{
    /// <summary>
    /// Each pair has a _Notice flag and a _List flag that are raised together and cleared
    /// separately, so the two readers can acknowledge them independently.
    /// </summary>
    private bool m_bEvent_NewOpenedQuest_Notice;
    private bool m_bEvent_NewOpenedQuest_List;
    private bool m_bEvent_NewPassedQuest_Notice;
    private bool m_bEvent_NewPassedQuest_List;

    List<rsqQuestUnit> m_lQuest = new List<rsqQuestUnit>();
    List<rsqUnlockedMusicData> m_lUnlockMusic = new List<rsqUnlockedMusicData>();

    /// <summary>
    /// One wrapper per quest, in the same order as m_lQuest, so index i of both lists refers to the
    /// same quest.
    /// </summary>
    List<rsqQuestUnit_Play> m_lQuest_Play = new List<rsqQuestUnit_Play>();

    #region 생성자
    /// <summary>
    /// Quest IDs 0 to 11 match their positions in m_lQuest; GetQuest(int) and GetQuest(QUEST_NAME)
    /// index the list directly and depend on this.
    /// </summary>
    private rsqQuestList() 
    {
		// 퀘스트 리스트
		m_lQuest.Add(new rsqQuestUnit(0, "Q01", "1. 클럽 입문", "페르퀸트의 [산속마왕의 궁전]를\nDJ Nova가 리메이크한\n[Club G-JET]를 플레이합니다.", "[Club G-JET]를 EASY 난이도에서\n게임 오버 되지 않고 클리어", 1, true, "E001", BMS_DIFFICULTY.EASY, false, PLAY_RANK.F, 300, 150));
        m_lQuest.Add(new rsqQuestUnit(1, "Q02", "2. Wonderful Spring", "비발디의 사계 중 [봄 1악장]의\nClub버전 리믹스를 플레이합니다.", "[사계 봄 1악장 (Club Mix)]를 EASY 난이도에서\n게임 오버 되지 않고 클리어", 2, true, "E002", BMS_DIFFICULTY.EASY, false, PLAY_RANK.F, 50, 150));
        m_lQuest.Add(new rsqQuestUnit(2, "Q03", "3. 음악 다운로드를 받자", "플레이 중에 획득하는 큐빅으로\n음악을 구입할 수 있습니다.\n음악을 구입하고 다운받아보세요.", "구입하지 않은 곡을 선택한 뒤,\n음표나 큐빅을 지불하여 구입하고 플레이", 2, false, "none", BMS_DIFFICULTY.EASY, false, PLAY_RANK.F, 50, 50));
        m_lQuest.Add(new rsqQuestUnit(3, "Q04", "4. 고양이 리듬", "작자 미상의 피아노 독주곡\n[고양이의 춤]의 리메이크버전을\n클리어합니다.", "[고양이의 춤]을 EASY 난이도에서\n게임 오버 되지 않고 클리어", 3, true, "E003", BMS_DIFFICULTY.EASY, false, PLAY_RANK.F, 100, 150));
        m_lQuest.Add(new rsqQuestUnit(4, "Q05", "5. 부스터 온!", "부스터를 사용하여\n높은 점수와 콤보를 획득합니다.", "싱글 플레이 중에 부스터 게이지가 차면,\n기기를 흔들거나 게이지를 터치하여\n부스터를 발동", 3, false, "none", BMS_DIFFICULTY.EASY, false, PLAY_RANK.F, 50, 50));
        m_lQuest.Add(new rsqQuestUnit(5, "Q06", "6. 높은 난이도에 도전", "큐브가 8개가 등장하여 어려워진\nNORMAL에서 [Club G-JET]를 플레이합니다.", "난이도를 NORMAL로 바꾸고,\n[Club G-JET]를 게임 오버 되지 않고\n클리어", 4, true, "E001", BMS_DIFFICULTY.NORMAL, false, PLAY_RANK.F, 150, 150));
        m_lQuest.Add(new rsqQuestUnit(6, "Q07", "7. 엇박자도 문제없이!", "엇박자 노트에도 적응한다면,\n[사계 봄 1악장 (Club Mix)]의 NORMAL도\n클리어할 수 있습니다.", "[사계 봄 1악장 (Club Mix)]를 NORMAL 난이도에서\n게임 오버 되지 않고 클리어", 5, true, "E002", BMS_DIFFICULTY.NORMAL, false, PLAY_RANK.F, 150, 250));
        m_lQuest.Add(new rsqQuestUnit(7, "Q08", "8. 플립 노트에 적응하기", "복잡한 패턴으로 빠른 판단력이 요구되는\n[고양이의 춤] NORMAL을 클리어합니다.", "[고양이의 춤]을 NORMAL 난이도에서\n게임 오버 되지 않고 클리어", 6, true, "E003", BMS_DIFFICULTY.NORMAL, false, PLAY_RANK.F, 150, 250));
        m_lQuest.Add(new rsqQuestUnit(8, "Q09", "9. Let`s Club Party!", "더욱 어려워진 HARD에서\n[Club G-Jet]로 몸풀기를 해봅시다.", "난이도를 HARD로 바꾸고,\n[Club G-JET]를 게임 오버 되지 않고\n클리어", 7, true, "E001", BMS_DIFFICULTY.HARD, false, PLAY_RANK.F, 150, 250));
        m_lQuest.Add(new rsqQuestUnit(9, "Q10", "10. 모두의 리듬스퀘어", "사람들과 같이 플레이합니다.\n방장이 구입한 곡이라면\n같이 플레이 가능합니다.", "온라인 모드에서 방을 만들거나 접속하여\n다른 사람들과 1회 이상 플레이", 7, false, "none", BMS_DIFFICULTY.EASY, false, PLAY_RANK.F, 50, 50));
        m_lQuest.Add(new rsqQuestUnit(10, "Q11", "11. 고난이도 플레이", "양 손을 쉴새없이 움직여서\n[사계 봄 1악장 (Club Mix)] HARD를 클리어합니다.", "[사계 봄 1악장 (Club Mix)]를 HARD 난이도에서\n게임 오버 되지 않고 클리어", 8, true, "E002", BMS_DIFFICULTY.HARD, false, PLAY_RANK.F, 150, 300));
        m_lQuest.Add(new rsqQuestUnit(11, "Q12", "12. Rhythmical SQUARE", "높은 집중력을 요구하는\n[고양이의 춤] HARD를 클리어합니다.\n곧 새로운 퀘스트가 추가됩니다.", "[고양이의 춤]을 HARD 난이도에서\n게임 오버 되지 않고 클리어", 9, true, "E003", BMS_DIFFICULTY.HARD, false, PLAY_RANK.F, 150, 400));

        // 레벨업에 따른 언락
        m_lUnlockMusic.Add(new rsqUnlockedMusicData(2, "E004", BMS_DIFFICULTY.EASY));
        m_lUnlockMusic.Add(new rsqUnlockedMusicData(3, "E001", BMS_DIFFICULTY.NORMAL));
        m_lUnlockMusic.Add(new rsqUnlockedMusicData(4, "E002", BMS_DIFFICULTY.NORMAL));
        m_lUnlockMusic.Add(new rsqUnlockedMusicData(5, "E003", BMS_DIFFICULTY.NORMAL));
        m_lUnlockMusic.Add(new rsqUnlockedMusicData(6, "E004", BMS_DIFFICULTY.NORMAL));
        m_lUnlockMusic.Add(new rsqUnlockedMusicData(7, "E001", BMS_DIFFICULTY.HARD));
        m_lUnlockMusic.Add(new rsqUnlockedMusicData(8, "E002", BMS_DIFFICULTY.HARD));
        m_lUnlockMusic.Add(new rsqUnlockedMusicData(9, "E003", BMS_DIFFICULTY.HARD));
        m_lUnlockMusic.Add(new rsqUnlockedMusicData(10, "E004"));

		// Builds the play wrappers only after m_lQuest is complete, so each quest gets exactly one
		// wrapper.
		m_lQuest_Play.Clear();
		for(int i = 0; i < m_lQuest.Count; i++)
		{
			m_lQuest_Play.Add( new rsqQuestUnit_Play(m_lQuest[i]) );
		}
    }
    #endregion

    #region singleton
    private static readonly rsqQuestList m_instance = new rsqQuestList();
    private static readonly object padlock = new object();

    public static rsqQuestList I
    {
        get
        {
            lock (padlock)
            {
                return m_instance;
            }
        }
    }
    #endregion

    #region GETTER

    /* QUEST NAME을 통해 원하는 퀘스트 데이터 가져오기 */
    public rsqQuestUnit GetQuest(QUEST_NAME questName)
    {
        // Uses the enum value directly as the list index, with no range check.
        return m_lQuest[(int)questName];
    }

    /* QUEST ID를 통해 원하는 퀘스트 데이터 가져오기 */
    public rsqQuestUnit GetQuest(int questID)
    {
        // The upper bound of 11 matches the twelve quests added in the constructor; any other ID
        // returns null.
        if (questID < 0 || questID > 11) return null;

        return m_lQuest[questID];
    }

    /* 퀘스트 리스트 */
    public List<rsqQuestUnit> GetQuestList()
    {
        // Returns the live internal list, not a copy.
        return m_lQuest;
    }

    /* LEVEL UP을 통해 원하는 음악 데이터 가져오기 */
    public rsqUnlockedMusicData GetUnlockMusic(int targetLevel)
    {
        // Unlock 음악 리스트에서 레벨을 비교해가며 비교 체크
        for (int i = 0; i < m_lUnlockMusic.Count; i++)
        {
            // Returns the first entry whose level matches exactly. Levels are unique here, so
            // level 1, or any level above 10, gives null.
            if (m_lUnlockMusic[i].UnlockedLevel == targetLevel)
            {
                return m_lUnlockMusic[i];
            }
        }

        return null;
    }

    /* 원하는 곡의 MID를 통해 원하는 퀘스트 데이터 가져오기 */
    public rsqQuestUnit GetQuest(string MID, BMS_DIFFICULTY diff)
    {
        // Returns the first quest matching both song and difficulty. For example, ("E001", NORMAL)
        // returns Q06 with ID 5. Passing "none" with EASY would match quest ID 2.
        for (int i = 0; i < m_lQuest.Count; i++)
        {
            if (m_lQuest[i].TARGET_MID == MID && m_lQuest[i].TARGET_DIFF == diff) return m_lQuest[i];
        }

        return null;
    }
    #endregion

    #region SETTER
    /// <summary>
    /// Raises both the notice flag and the list flag for opened quests.
    /// </summary>
    public void SetEvent_NewOpenedQuest()
    {
        m_bEvent_NewOpenedQuest_Notice = true;
        m_bEvent_NewOpenedQuest_List = true;
    }

    public void SetEvent_NewPassedQuest()
    {
        m_bEvent_NewPassedQuest_Notice = true;
        m_bEvent_NewPassedQuest_List = true;
    }
    #endregion

    #region GETTER2
    public bool IsEvent_NewOpenedQuest_Notice()
    {
        return m_bEvent_NewOpenedQuest_Notice;
    }

    public bool IsEvent_NewOpenedQuest_List()
    {
        return m_bEvent_NewOpenedQuest_List;
    }

    public bool IsEvent_NewPassedQuest_Notice()
    {
        return m_bEvent_NewPassedQuest_Notice;
    }

    public bool IsEvent_NewPassedQuest_List()
    {
        return m_bEvent_NewPassedQuest_List;
    }
    #endregion

    #region Quest
	public void InitEvent_Notice()
	{
		// Clears only the notice flags; the list flags stay set until InitEvent_List runs.
		m_bEvent_NewOpenedQuest_Notice = false;
		m_bEvent_NewPassedQuest_Notice = false;
	}
	public void InitEvent_List()
	{
		m_bEvent_NewOpenedQuest_List = false;
		m_bEvent_NewPassedQuest_List = false;
	}

	// 퀘스트 목록 리턴 (열린 퀘, 패스한 퀘, 클리어한 퀘 판별)
	public List<rsqQuestUnit_Play> GetPlayedQuestList()
	{
		// 게스트 유저는 모두 닫힌 상태
		if(!rsqFileSaveData.I.IS_GUEST_USER)
		{
		    // Each call reads fresh lists from the save data and overwrites the state of every
		    // wrapper.
		    List<int> lOpenedQuest = rsqFileSaveData.I.GetQuestList_Opened();
		    List<int> lPassedQuest = rsqFileSaveData.I.GetQuestList_Passed();
		    List<int> lClearedQuest = rsqFileSaveData.I.GetQuestList_Cleared();

			for(int i = 0; i < m_lQuest_Play.Count; i++)
			{
				// Checks run from cleared to passed to opened, so an ID found in several lists
				// takes the most advanced state. For example, an ID in both the passed and opened
				// lists becomes PASS.
				if(IsExistQuest(lClearedQuest, m_lQuest_Play[i].Quest.ID) == true)
				{
					m_lQuest_Play[i].m_type = QUEST_GET_TYPE.CLEARED;
				}
				else if(IsExistQuest(lPassedQuest, m_lQuest_Play[i].Quest.ID) == true)
				{
					m_lQuest_Play[i].m_type = QUEST_GET_TYPE.PASS;
				}
                else if (IsExistQuest(lOpenedQuest, m_lQuest_Play[i].Quest.ID) == true)
				{
					m_lQuest_Play[i].m_type = QUEST_GET_TYPE.OPEN;
				}
				else
				{
					m_lQuest_Play[i].m_type = QUEST_GET_TYPE.CLOSED;
				}
			}
		}
		else
		{
			// Guest users see every quest as CLOSED, whatever the save data holds.
			for(int i = 0; i < m_lQuest_Play.Count; i++)
			{
				m_lQuest_Play[i].m_type = QUEST_GET_TYPE.CLOSED;
			}
		}
		// Returns the shared m_lQuest_Play list, so callers see later refreshes too.
		return m_lQuest_Play;
	}
	/// <summary>
	/// Returns true only when some quest targeting this MID and difficulty is OPEN. PASS and
	/// CLEARED quests do not count.
	/// </summary>
	public bool IsQuestPlayingMusic(string MID, BMS_DIFFICULTY diff)
	{
		// Guest users return false before any refresh, because all of their quests would be CLOSED
		// anyway.
		if(rsqFileSaveData.I.IS_GUEST_USER)
			return false;

		// Calling this also refreshes every quest's state as a side effect.
		List<rsqQuestUnit_Play> lQuest = GetPlayedQuestList();

		return lQuest.Exists(
			delegate (rsqQuestUnit_Play q) 
			{
				return q.m_type == QUEST_GET_TYPE.OPEN && q.Quest.TARGET_MID == MID && q.Quest.TARGET_DIFF == diff;
			}
			);
	}
    #endregion

    #region function
	// ID가 존재하는지 체크
	private bool IsExistQuest(List<int> lPlayed, int questID)
	{
		// Linear search of the saved ID list; duplicate IDs make no difference to the result.
		return lPlayed.Exists(
			delegate (int ID) 
			{ 
				return ID == questID;
			}
		);
	}
    #endregion
}
#endregion
