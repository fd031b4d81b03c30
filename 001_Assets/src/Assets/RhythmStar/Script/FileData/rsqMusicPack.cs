/*
 * Keeps one song's catalogue, price, purchase and play-record data, with the per-difficulty arrays
 * filled in easy, normal, hard order by the setters. Server data arrives through
 * AddMusicData_FromServer, which resets first, or through UpdateMusicData_FromServer, which keeps
 * the MID, owner and embed flag. Both route through SetMusicData_MainData and SetMusicData_BM and
 * mark the unit serviced. Finished plays feed UpdatePlayRecord, which keeps the better values and
 * stamps m_appVer and m_bPlay. IsUsable and IsNeedToDownload read those flags and purchase states
 * back, and Initialize is the shared reset used before full rebuilds.
 */
using UnityEngine;

/// <summary>
/// 곡 정보
/// </summary>
public class rsqFileMusicUnit
{
    public string m_MID; // MID
    public string m_title;   // 곡 제목
    public string m_singer;
    public SONG_CATEGORY m_category;
    public string m_ownUserID;
    public int m_order;
    public string m_fileName;
    /// <summary>
    /// Every per-difficulty array has three slots, and every loop in this class runs over indices 0
    /// to 2. A different length would break the copy, reset and merge loops.
    /// </summary>
    public string[] m_MID_PerDiff = new string[3];
    public int[] m_difficulty = new int[3];
    public int[] m_nDownload = new int[3];
    /// <summary>
    /// Pack totals are stored next to the per-difficulty prices. Nothing in this class derives one
    /// from the other.
    /// </summary>
    public int m_priceCash_Pack; // total price
    public int m_pricePoint_Pack; // total price
    public int[] m_priceCash_PerDiff = new int[3];
    public int[] m_pricePoint_PerDiff = new int[3];
    public SONG_PURCHASE_WAY[] m_purchaseWay = new SONG_PURCHASE_WAY[3];
    public int[] m_nPlay = new int[3]; // 누적 플레이 횟수
    public int[] m_maxScore = new int[3];
    public int[] m_maxCombo = new int[3];
    public bool[] m_bAllCombo = new bool[3];
    /// <summary>
    /// A smaller enum value counts as better. UpdatePlayRecord and MigratePlayRecordFromSrc replace
    /// the stored rank only with a smaller one.
    /// </summary>
    public PLAY_RANK[] m_bestRank = new PLAY_RANK[3];
    public bool[] m_bClear = new bool[3];
    public int[] m_maxScore_A = new int[3];
    public int[] m_maxScore_B = new int[3];
    public int[] m_maxScore_C = new int[3];
    /// <summary>
    /// Initialize sets "v0.00", UpdatePlayRecord sets "v100", and SetPlayFailToggle sets
    /// "NoneValidVer". IsNeedToDownload only tests whether the value equals "v100".
    /// </summary>
    public string m_appVer = "v0.00"; // 해당 데이터전송용 파일을 받은 어플 버전
    public bool m_bNewMusic;

    public bool m_bEmbed; // 해당 곡이 삽입 곡인지 유무 체크.
    public bool m_bUsable; // 프롤로그 추가곡의 경우 밸러스 결재 이후 변경됨.
    public bool m_bPlay;
    public bool m_bServiced; // 서버에서 받아온 패키지인지 확인하는 망 체크 bool.

    //언락 지속도 체크용 변수
    public int[] m_unlockLevel = new int[3];


    /// <summary>
    /// Initialize does not touch m_unlockLevel or m_bNewMusic, so the constructor resets them
    /// itself.
    /// </summary>
    public rsqFileMusicUnit()
    {
        Initialize();
        for (int i = 0; i < 3; ++i)
            m_unlockLevel[i] = 0;
        m_bNewMusic = false;
    }

    /// <summary>
    /// Copies the scalar fields and then the array contents one element at a time, so the new
    /// unit's arrays are distinct objects from srcMusic's. m_unlockLevel is not copied, and
    /// m_bNewMusic is forced to false.
    /// </summary>
    public rsqFileMusicUnit(rsqFileMusicUnit srcMusic)
    {
        Initialize();
        m_MID = srcMusic.m_MID;
        m_title = srcMusic.m_title;
        m_singer = srcMusic.m_singer;
        m_category = srcMusic.m_category;
        m_ownUserID = srcMusic.m_ownUserID;
        m_order = srcMusic.m_order;
        m_fileName = srcMusic.m_fileName;
        m_priceCash_Pack = srcMusic.m_priceCash_Pack;
        m_pricePoint_Pack = srcMusic.m_pricePoint_Pack;
        m_bEmbed = srcMusic.m_bEmbed;
        m_bUsable = srcMusic.m_bUsable;
        m_appVer = srcMusic.m_appVer;
        m_bPlay = srcMusic.m_bPlay;
        m_bServiced = srcMusic.m_bServiced;
        for (int i = 0; i < 3; ++i)
        {
            m_MID_PerDiff[i] = srcMusic.m_MID_PerDiff[i];
            m_difficulty[i] = srcMusic.m_difficulty[i];
            m_nDownload[i] = srcMusic.m_nDownload[i];
            m_priceCash_PerDiff[i] = srcMusic.m_priceCash_PerDiff[i];
            m_pricePoint_PerDiff[i] = srcMusic.m_pricePoint_PerDiff[i];
            m_purchaseWay[i] = srcMusic.m_purchaseWay[i];
            m_nPlay[i] = srcMusic.m_nPlay[i];
            m_maxScore[i] = srcMusic.m_maxScore[i];
            m_maxCombo[i] = srcMusic.m_maxCombo[i];
            m_bAllCombo[i] = srcMusic.m_bAllCombo[i];
            m_bestRank[i] = srcMusic.m_bestRank[i];
            m_bClear[i] = srcMusic.m_bClear[i];
            m_maxScore_A[i] = srcMusic.m_maxScore_A[i];
            m_maxScore_B[i] = srcMusic.m_maxScore_B[i];
            m_maxScore_C[i] = srcMusic.m_maxScore_C[i];
        }
        m_bNewMusic = false;
    }

    /// <summary>
    /// Sets identity, titles, owner, category, order, per-difficulty IDs and levels, file name and
    /// embed flag. Prices, purchase state and play records are left untouched, so callers pair this
    /// with SetMusicData_BM.
    /// </summary>
    public void SetMusicData_MainData(string MID, string MID_Easy, string MID_Normal, string MID_Hard, string song_name, string singer, string userID, int song_type, int order, int difficulty_easy, int difficulty_normal, int difficulty_hard, string file_name, bool bEmbeded)
    {
        int i0 = 0;
        int i1 = 1;
        int i2 = 2;

        // set id
        m_MID = MID;
        m_MID_PerDiff[i0] = MID_Easy;
        m_MID_PerDiff[i1] = MID_Normal;
        m_MID_PerDiff[i2] = MID_Hard;
        // set title & lyric
        m_title = song_name;
        m_singer = singer;
        // set user
        m_ownUserID = userID;
        // set category
        switch (song_type)
        {
            // song_type values 0, 1 and 2 select CLASSIC, POP and OST. Any other value, such as -1
            // or 7, falls back to POP.
            case 0:
                m_category = SONG_CATEGORY.CLASSIC;
                break;
            case 1:
                m_category = SONG_CATEGORY.POP;
                break;
            case 2:
                m_category = SONG_CATEGORY.OST;
                break;
            default:
                m_category = SONG_CATEGORY.POP;
                break;
        }
        // set order
        m_order = order;
        // set difficulty
        m_difficulty[i0] = difficulty_easy;
        m_difficulty[i1] = difficulty_normal;
        m_difficulty[i2] = difficulty_hard;
        // set fileName
        m_fileName = file_name;
        m_bEmbed = bEmbeded;
    }

    /// <summary>
    /// Overwrites all prices and download counts. Each paid_get_type equal to exactly 1 marks that
    /// difficulty PURCHASED, and 0 or any other number gives NOT_PURCHASE.
    /// </summary>
    public void SetMusicData_BM(int price_total, int buy_point_total,
        int price_easy, int price_normal, int price_hard,
        int buy_point_easy, int buy_point_normal, int buy_point_hard,
        int num_download_easy, int num_download_normal, int num_download_hard,
        int paid_get_type_easy, int paid_get_type_normal, int paid_get_type_hard)
    {
        int i0 = 0;
        int i1 = 1;
        int i2 = 2;

        // set price
        m_priceCash_Pack = price_total;
        m_pricePoint_Pack = buy_point_total;
        m_priceCash_PerDiff[i0] = price_easy;
        m_priceCash_PerDiff[i1] = price_normal;
        m_priceCash_PerDiff[i2] = price_hard;
        m_pricePoint_PerDiff[i0] = buy_point_easy;
        m_pricePoint_PerDiff[i1] = buy_point_normal;
        m_pricePoint_PerDiff[i2] = buy_point_hard;

        // set numDownload
        m_nDownload[i0] = num_download_easy;
        m_nDownload[i1] = num_download_normal;
        m_nDownload[i2] = num_download_hard;

        // set purchase_way
        if (paid_get_type_easy == 1)
            m_purchaseWay[i0] = SONG_PURCHASE_WAY.PURCHASED;
        else
            m_purchaseWay[i0] = SONG_PURCHASE_WAY.NOT_PURCHASE;
        if (paid_get_type_normal == 1)
            m_purchaseWay[i1] = SONG_PURCHASE_WAY.PURCHASED;
        else
            m_purchaseWay[i1] = SONG_PURCHASE_WAY.NOT_PURCHASE;
        if (paid_get_type_hard == 1)
            m_purchaseWay[i2] = SONG_PURCHASE_WAY.PURCHASED;
        else
            m_purchaseWay[i2] = SONG_PURCHASE_WAY.NOT_PURCHASE;
    }

    /// <summary>
    /// Overwrites the stored records outright, unlike UpdatePlayRecord and
    /// MigratePlayRecordFromSrc, which keep the better value. The A/B/C score parts are not set
    /// here.
    /// </summary>
    public void SetMusicData_PlayData(int nPlay_easy, int nPlay_normal, int nPlay_hard,
        int maxScore_easy, int maxScore_normal, int maxScore_hard,
        int maxCombo_easy, int maxCombo_normal, int maxCombo_hard,
        bool bAllCombo_easy, bool bAllCombo_normal, bool bAllCombo_hard,
        PLAY_RANK bestRank_easy, PLAY_RANK bestRank_normal, PLAY_RANK bestRank_hard,
        bool bClear_easy, bool bClear_normal, bool bClear_hard)
    {
        int i0 = 0;
        int i1 = 1;
        int i2 = 2;

        m_nPlay[i0] = nPlay_easy;
        m_nPlay[i1] = nPlay_normal;
        m_nPlay[i2] = nPlay_hard;
        m_maxScore[i0] = maxScore_easy;
        m_maxScore[i1] = maxScore_normal;
        m_maxScore[i2] = maxScore_hard;
        m_maxCombo[i0] = maxCombo_easy;
        m_maxCombo[i1] = maxCombo_normal;
        m_maxCombo[i2] = maxCombo_hard;
        m_bAllCombo[i0] = bAllCombo_easy;
        m_bAllCombo[i1] = bAllCombo_normal;
        m_bAllCombo[i2] = bAllCombo_hard;
        m_bestRank[i0] = bestRank_easy;
        m_bestRank[i1] = bestRank_normal;
        m_bestRank[i2] = bestRank_hard;
        m_bClear[i0] = bClear_easy;
        m_bClear[i1] = bClear_normal;
        m_bClear[i2] = bClear_hard;
    }

    /// <summary>
    /// m_bUsable is one of the conditions IsUsable accepts. Initialize clears it again.
    /// </summary>
    public void SetMusicUsable()
    {
        m_bUsable = true;
    }

    //서버로부터 모든 데이터를 받아서 곡을 추가할때
    public void AddMusicData_FromServer(string MID, string MID_Easy, string MID_Normal, string MID_Hard, string song_name, string singer, string userID, int song_type, int order, int difficulty_easy, int difficulty_normal, int difficulty_hard, string file_name, int price_total, int buy_point_total, int price_easy, int price_normal, int price_hard, int buy_point_easy, int buy_point_normal, int buy_point_hard, int num_download_easy, int num_download_normal, int num_download_hard, int paid_get_type_easy, int paid_get_type_normal, int paid_get_type_hard, int remainPlayCount_easy, int remainPlayCount_normal, int remainPlayCount_hard)
    {
        // The reset comes first, so play records, m_bUsable and m_appVer return to their defaults
        // and the embed flag ends up false before the server fields are applied.
        Initialize();
        SetMusicData_MainData(MID, MID_Easy, MID_Normal, MID_Hard, song_name, singer, userID, song_type, order, difficulty_easy, difficulty_normal, difficulty_hard, file_name, false);
        SetMusicData_BM(price_total, buy_point_total, price_easy, price_normal, price_hard, buy_point_easy, buy_point_normal, buy_point_hard, num_download_easy, num_download_normal, num_download_hard, paid_get_type_easy, paid_get_type_normal, paid_get_type_hard);
        m_bServiced = true;
    }

    //서버로부터 변경된 BMS데이터를 갱신할때
    public void UpdateMusicData_FromServer(string MID_Easy, string MID_Normal, string MID_Hard, string song_name, string singer, int song_type, int order, int difficulty_easy, int difficulty_normal, int difficulty_hard, string file_name, int price_total, int buy_point_total, int price_easy, int price_normal, int price_hard, int buy_point_easy, int buy_point_normal, int buy_point_hard, int num_download_easy, int num_download_normal, int num_download_hard, int paid_get_type_easy, int paid_get_type_normal, int paid_get_type_hard)
    {
        // Feeds the unit's own MID, owner and embed flag back in, so only server-supplied
        // catalogue and price fields change. Play records and m_appVer are kept.
        SetMusicData_MainData(m_MID, MID_Easy, MID_Normal, MID_Hard, song_name, singer, m_ownUserID, song_type, order, difficulty_easy, difficulty_normal, difficulty_hard, file_name, m_bEmbed);
        SetMusicData_BM(price_total, buy_point_total, price_easy, price_normal, price_hard, buy_point_easy, buy_point_normal, buy_point_hard, num_download_easy, num_download_normal, num_download_hard, paid_get_type_easy, paid_get_type_normal, paid_get_type_hard);
        m_bServiced = true;
    }

    /// <summary> 곡에 구매 데이터를 추가함(밸러스로 구매할 경우) </summary>
    public void AddMusicData_ByPurchase(rsqFileMusicUnit orgMusic, bool bPurchase_Easy, bool bPurchase_Normal, bool bPurchase_Hard)
    {
        // These values go to SetMusicData_BM, where only 1 becomes PURCHASED. A difficulty bought
        // in this call always gets 0, which is stored as NOT_PURCHASE. Other difficulties take
        // their value from orgMusic's current purchase state.
        int paid0 = 0;
        int paid1 = 0;
        int paid2 = 0;

        //파일에 이 파일을 구매한 상태를 저장하지 않습니다.(밸러스로 구매한 경우)
        if (bPurchase_Easy == true)
            paid0 = 0;
        else
        {
            if (orgMusic.m_purchaseWay[0] == SONG_PURCHASE_WAY.PURCHASED)
                paid0 = 0;
            else
                paid0 = 1;
        }

        if (bPurchase_Normal == true)
            paid1 = 0;
        else
        {
            if (orgMusic.m_purchaseWay[1] == SONG_PURCHASE_WAY.PURCHASED)
                paid1 = 0;
            else
                paid1 = 1;
        }

        if (bPurchase_Hard == true)
            paid2 = 0;
        else
        {
            if (orgMusic.m_purchaseWay[2] == SONG_PURCHASE_WAY.PURCHASED)
                paid2 = 0;
            else
                paid2 = 1;
        }


        // The paid values are worked out before this reset. The reset clears play records,
        // m_bServiced and m_bUsable, and the calls below copy only catalogue and price data from
        // orgMusic, not its records.
        Initialize();
        this.SetMusicData_MainData(orgMusic.m_MID, orgMusic.m_MID_PerDiff[0], orgMusic.m_MID_PerDiff[1], orgMusic.m_MID_PerDiff[2], orgMusic.m_title, orgMusic.m_singer, orgMusic.m_ownUserID,
            (int)orgMusic.m_category, orgMusic.m_order, orgMusic.m_difficulty[0], orgMusic.m_difficulty[1], orgMusic.m_difficulty[2], orgMusic.m_fileName, orgMusic.m_bEmbed);

        this.SetMusicData_BM(orgMusic.m_priceCash_Pack, orgMusic.m_pricePoint_Pack, orgMusic.m_priceCash_PerDiff[0], orgMusic.m_priceCash_PerDiff[1], orgMusic.m_priceCash_PerDiff[2],
            orgMusic.m_pricePoint_PerDiff[0], orgMusic.m_pricePoint_PerDiff[1], orgMusic.m_pricePoint_PerDiff[2], orgMusic.m_nDownload[0], orgMusic.m_nDownload[1], orgMusic.m_nDownload[2], paid0, paid1, paid2);
    }

    /// <summary> 곡에 구매 데이터를 추가함(리알로 구매할 경우) </summary>
    public void UpdateMusicData_ByPurchase(bool bPurchase_Easy, bool bPurchase_Normal, bool bPurchase_Hard)
    {
        // Only promotes a difficulty to PURCHASED. A false argument never clears an existing
        // purchase.
        if (bPurchase_Easy == true)
        {
            if (m_purchaseWay[0] != SONG_PURCHASE_WAY.PURCHASED)
                m_purchaseWay[0] = SONG_PURCHASE_WAY.PURCHASED;
        }

        if (bPurchase_Normal == true)
        {
            if (m_purchaseWay[1] != SONG_PURCHASE_WAY.PURCHASED)
                m_purchaseWay[1] = SONG_PURCHASE_WAY.PURCHASED;
        }

        if (bPurchase_Hard == true)
        {
            if (m_purchaseWay[2] != SONG_PURCHASE_WAY.PURCHASED)
                m_purchaseWay[2] = SONG_PURCHASE_WAY.PURCHASED;
        }
    }

    /// <summary>
    /// The index is the integer value of cur_difficulty, so it must be 0, 1 or 2. Nothing is
    /// recorded unless clear is true. A clear with a score that rsqFunc.Score_IsValidScore rejects
    /// only sets the clear flag. m_appVer and m_bPlay are updated after every call, whether or not
    /// the play cleared.
    /// </summary>
    public void UpdatePlayRecord(BMS_DIFFICULTY cur_difficulty, int nPlay, int score, int score_A, int score_B, int score_C, int combo, bool allCombo, bool clear, PLAY_RANK rank)
    {
        int i = (int)cur_difficulty;

        //<!> 2012. 4. 5 : 곡 강도를 계산후 Clear 하지 않았으면 어떠한 기록도 남기지 않으므로(예외 : 스코어 데이터에는 남알수 있음) if문 추가
        // 점수 조작 혹은 기타 오류 등으로 인해 잘못된 정보이거나 획득 가능 점수를 그 누구도 획득못하도록 막음.
        if (clear == true)
        {
            if (rsqFunc.Score_IsValidScore(score, score_A, score_B, score_C))
            {
                // add nPlay;
                m_nPlay[i] += nPlay;
                // The accumulated play count is capped, so 99999998 plus 5 is stored as 99999999.
                if (m_nPlay[i] > 99999999)
                    m_nPlay[i] = 99999999;

                // set maxScore
                if (m_maxScore[i] < score)
                {
                    // The A, B and C parts are replaced together with the total, and only when the
                    // total beats the old maximum. A lower-scoring run therefore never changes
                    // them.
                    m_maxScore[i] = score;

                    m_maxScore_A[i] = score_A;
                    m_maxScore_B[i] = score_B;
                    m_maxScore_C[i] = score_C;
                }

                // set maxCombo
                if (m_maxCombo[i] < combo)
                    m_maxCombo[i] = combo;
                // set isAllCombo
                if (allCombo == true)
                    m_bAllCombo[i] = true;
                // set bestRank
                if (m_bestRank[i] > rank)
                    m_bestRank[i] = rank;
                // set isClear
                m_bClear[i] = true;
            }
            else
            {
                // Counts, scores, combo and rank stay as they were, but the difficulty is still
                // marked cleared.
                m_bClear[i] = true;
            }
        }

        // <!> 2012. 6. 11 : 예전에는 플레이 할 경우 현재 미니 앱 버전을 기록함.
        // 그러나 현재는 방법을 달리하여 곡 선곡 후 곡을 ignition하기 전 m_bPlay 같은 플래그는
        // true로 변경되나 m_appVer는 데이터 전송을 위해 기본 값을 가짐.
        // m_appVer는 m_bePlay false이고 미니 앱 값으로 구분되므로 이 방법을 사용.
        m_appVer = "v100";

        // set PlayToggle
        m_bPlay = true;
    }

    /// <summary>
    /// Sets the played flag without touching m_appVer or any record. That alone stops
    /// IsNeedToDownload from returning true.
    /// </summary>
    public void SetPlayToggle()
    {
        m_bPlay = true;
    }

    /// <summary>
    /// Puts a value other than "v100" into m_appVer and leaves m_bPlay alone. IsNeedToDownload can
    /// therefore still return true if the unit was never played.
    /// </summary>
    public void SetPlayFailToggle()
    {
        m_appVer = "NoneValidVer";
    }

    /// <summary>
    /// Merges srcUnit's records into this unit per difficulty. Counts are added under the same
    /// 99999999 cap, the higher score and combo and the smaller rank are kept, and the all-combo
    /// and clear flags are only ever set, never cleared. The A/B/C score parts are not merged.
    /// </summary>
    public void MigratePlayRecordFromSrc(rsqFileMusicUnit srcUnit)
    {
        for (int d = 0; d < 3; ++d)
        {
            // add nPlay;
            m_nPlay[d] += srcUnit.m_nPlay[d];
            if (m_nPlay[d] > 99999999)
                m_nPlay[d] = 99999999;

            // set maxScore
            if (m_maxScore[d] < srcUnit.m_maxScore[d])
                m_maxScore[d] = srcUnit.m_maxScore[d];

            // set maxCombo
            if (m_maxCombo[d] < srcUnit.m_maxCombo[d])
                m_maxCombo[d] = srcUnit.m_maxCombo[d];
            // set isAllCombo
            if (srcUnit.m_bAllCombo[d] == true)
                m_bAllCombo[d] = true;
            // set bestRank
            if (m_bestRank[d] > srcUnit.m_bestRank[d])
                m_bestRank[d] = srcUnit.m_bestRank[d];
            // set isClear
            if (srcUnit.m_bClear[d] == true)
                m_bClear[d] = true;
        }
    }

    /// <summary>
    /// Clears the play records but sets the rank to PLAY_RANK.NUM, whereas Initialize uses
    /// PLAY_RANK.F. A/B/C scores, purchase data, m_bPlay and m_appVer stay as they are.
    /// </summary>
    public void InitPlayRecord()
    {
        for (int d = 0; d < 3; ++d)
        {
            m_nPlay[d] = 0;
            m_maxScore[d] = 0;
            m_maxCombo[d] = 0;
            m_bAllCombo[d] = false;
            m_bestRank[d] = PLAY_RANK.NUM;
            m_bClear[d] = false;
        }
    }

    /// <summary>
    /// Resets every field except m_unlockLevel and m_bNewMusic. The rank returns to PLAY_RANK.F and
    /// all purchase states to NOT_PURCHASE.
    /// </summary>
    public void Initialize()
    {
        m_MID = string.Empty;
        m_title = string.Empty;
        m_singer = string.Empty;
        m_category = SONG_CATEGORY.CLASSIC;
        m_ownUserID = string.Empty;
        m_order = -1;
        m_fileName = string.Empty;
        m_priceCash_Pack = 0;
        m_pricePoint_Pack = 0;
        m_bEmbed = false;
        m_bUsable = false;
        m_appVer = "v0.00";

        for (int d = 0; d < 3; ++d)
        {
            m_MID_PerDiff[d] = string.Empty;
            m_difficulty[d] = 0;
            m_nDownload[d] = 0;
            m_priceCash_PerDiff[d] = 0;
            m_pricePoint_PerDiff[d] = 0;
            m_purchaseWay[d] = SONG_PURCHASE_WAY.NOT_PURCHASE;
            m_nPlay[d] = 0;

            m_maxScore[d] = 0;
            m_maxScore_A[d] = 0;
            m_maxScore_B[d] = 0;
            m_maxScore_C[d] = 0;
            m_maxCombo[d] = 0;
            m_bAllCombo[d] = false;
            m_bestRank[d] = PLAY_RANK.F;
            m_bClear[d] = false;
        }

        m_bPlay = false;
        m_bServiced = false;
    }

    public string GetPackName()
    {
        return m_fileName;
    }

    /// <summary>
    /// Drops the extension from m_fileName using rsqFunc and appends "_rMP3". For example, a base
    /// name "song" gives "song_rMP3".
    /// </summary>
    public string GetMP3FileName()
    {
        //<!> 2012.06.21 : rs 프리픽스 공백
        return rsqFunc.GetFileName_WithoutExpansion(m_fileName) + "_rMP3";
    }

    /// <summary>
    /// Uses the same base name as the MP3. Any difficulty other than EASY or NORMAL yields the
    /// "_rHARD" name.
    /// </summary>
    public string GetBMSFileName(BMS_DIFFICULTY difficulty)
    {
        //<!> 2012.06.21 : rs 프리픽스 공백
        if (difficulty == BMS_DIFFICULTY.EASY)
            return rsqFunc.GetFileName_WithoutExpansion(m_fileName) + "_rEASY";
        else if (difficulty == BMS_DIFFICULTY.NORMAL)
            return rsqFunc.GetFileName_WithoutExpansion(m_fileName) + "_rNORMAL";
        else
            return rsqFunc.GetFileName_WithoutExpansion(m_fileName) + "_rHARD";
    }

    public string GetMID()
    {
        return m_MID;
    }

    public string GetOwnUserID()
    {
        return m_ownUserID;
    }

    // 사용이 가능한지 체크
    public bool IsUsable()
    {
        //<!> 2012.7.6 : 배포 버전 분기
        if (rsqDefine.IS_FGT_VER) //FGT버전은 모든 곡 무료
            return true;

        // Outside the FGT build, a song is usable if any one of these holds: flagged usable,
        // embedded, received from the server, or at least one difficulty purchased. A unit filled
        // by AddMusicData_FromServer is therefore always usable.
        return m_bUsable || m_bEmbed || m_bServiced || m_purchaseWay[0] == SONG_PURCHASE_WAY.PURCHASED || m_purchaseWay[1] == SONG_PURCHASE_WAY.PURCHASED || m_purchaseWay[2] == SONG_PURCHASE_WAY.PURCHASED;
    }

    // 다운로드가 필요한지 체크
    public bool IsNeedToDownload()
    {
        // 현재 리듬스타 버전이 아니고, 해당 곡을 한번도 플레이하지 않았고,
        // 내장곡이 아닌 서버 곡일 경우 true 리턴
        return m_appVer != "v100" && m_bPlay == false && m_bEmbed == false && m_bServiced == true;
    }
}
