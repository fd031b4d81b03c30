/*
 * Runs the results screen after an online match of up to four players, as a state machine whose
 * handlers the base class calls while each state is active. StartLiveInAni works out the local
 * player's hit counts, score and grade from the game data, fills the music panel, and moves to the
 * waiting state. The waiting state sends the result to the server and polls a flag that a server
 * callback sets. Once that sync succeeds, the sorted arena user list becomes per-seat live flags,
 * scores, places and score graphs. Camera, graph and rank-mark animations then play in order
 * before the screen settles in the live state. A lost dedicated connection, a sync timeout or an
 * application pause leads to an error popup, and every exit goes back to the main scene.
 */
using System;
using System.IO;
using UnityEngine;
using LitJson;

/// <summary>
/// Per-seat arrays (player groups, names, scores, profiles, graphs) are indexed by seat number
/// 0..3, while rankMark and playerPos_Live are indexed by finishing place, where 0 is first.
/// </summary>
public class rsqTUX_Proc_OnlineResult : rsqTUX_ProcBase
{
    /// <summary>
    /// Normal flow is READY, WAIT_OTHER_PLAYER, ANI_IN, ANI_GRAPH, ANI_IN_SORT, LIVE, then
    /// LIVE_OUT; ERROR can be entered from any state; each value is cast to int as the state key
    /// given to AddState.
    /// </summary>
    enum STATE
    {
        ST_READY,
        ST_WAIT_OTHER_PLAYER,
        ST_ANI_IN,
        ST_ANI_GRAPH,
        ST_ANI_IN_SORT,
        ST_LIVE,
        ST_ERROR,
        ST_LIVE_OUT
    }
    /// <summary>
    /// PREV and LIVE index cameraAniPos, and NUM sizes that array at two.
    /// </summary>
    enum TAG_POS
    {
        PREV,
        LIVE,
        NUM
    }

    public rsqMeshController cuttonMesh_Start;
    public rsqMeshController cuttonMesh_End;

    public rsqTUX_GroupBase bgGroup;

    public Transform cameraTransform;
    /// <summary>
    /// The intro moves the camera from the PREV tag to the LIVE tag over timeAni_CameraIntro
    /// seconds.
    /// </summary>
    public rsqTagController[] cameraAniPos = new rsqTagController[(int)TAG_POS.NUM];
    public float timeAni_CameraIntro = 0.7f;

    public rsqTUX_Graphic titleResult;

    public rsqTUX_GroupBase graphGroup;
    public rsqTUX_GraphGroup[] graph_Score = new rsqTUX_GraphGroup[4];
    public rsqTUX_Line[] graph_Line = new rsqTUX_Line[4];
    public rsqTUX_Graphic[] rankMark = new rsqTUX_Graphic[4];

    public rsqTUX_GroupBase rightUserGroup;

    public rsqTUX_GroupBase[] playerGroup = new rsqTUX_GroupBase[4];
    public rsqTUX_Tag[] playerPos_Live = new rsqTUX_Tag[4];
    public rsqTUX_Tag[] playerPos_LiveIn = new rsqTUX_Tag[4];
    public rsqTUX_Graphic[] playerProfile = new rsqTUX_Graphic[4];
    public rsqTUX_Text[] playerNickName = new rsqTUX_Text[4];
    public rsqTUX_Text[] playerScore = new rsqTUX_Text[4];
    public rsqTUX_Graphic[] playerPlayRank = new rsqTUX_Graphic[4];

    public rsqTUX_GroupBase topMusicInfoGroup;
    public rsqTUX_Graphic musicAlbumImage;
    public rsqTUX_Text musicTitle;
    public rsqTUX_Text musicSinger;
    /// <summary>
    /// The ten level pips are shown up to the clamped music level; both color arrays are indexed by
    /// level minus one.
    /// </summary>
    public rsqTUX_Graphic[] musicLevel = new rsqTUX_Graphic[10];
    public Color[] color_MusicLevel_Base  = new Color[10];
    public Color[] color_MusicLevel_Hue = new Color[10];
    public rsqTUX_Graphic[] difficultyGraphic = new rsqTUX_Graphic[3];

    public rsqTUX_ButtonGroup buttonBack;

    /// <summary>
    /// playRankImage is indexed by the PLAY_RANK value cast to int, onlineRankImage by finishing
    /// place 0..3.
    /// </summary>
    public Texture2D[] playRankImage = new Texture2D[7];
    public Texture2D[] onlineRankImage = new Texture2D[4];

    public rsqTUX_Proc_MainToolBar mainToolBar;

    /// <summary>
    /// Filled per seat from the arena user list once the start sync completes.
    /// </summary>
    private bool[] m_bPlayerLive = new bool[4];
    private int[] m_playerUID = new int[4];

    /// <summary>
    /// Finishing place per seat: 0 is first, and it indexes rankMark, playerPos_Live and
    /// onlineRankImage.
    /// </summary>
    private int[] m_playerRank = new int[4];
    private int[] m_playerScore = new int[4];
    private PLAY_RANK[] m_playerPlayRank = new PLAY_RANK[4];

    /// <summary>
    /// Hit counts of the local player, read in ReadyResult; FAST and SLOW are counted together.
    /// </summary>
    private int m_nMiss;
    private int m_nFast_Slow;
    private int m_nGreat;
    private int m_nExcellent;
    private int m_nTotal;
    private bool m_bAllCombo;

    private int m_iDiff;
    private int m_curScore;
    private int m_curScore_BeforeAllcomboBonus;
    private int m_curCombo;
    private float m_nTotalRate;
    private PLAY_RANK m_rank;
    private int m_allcomboBonus;

    private int m_level;

    private string m_musicTitle = string.Empty;

    /// <summary>
    /// m_iMe is the local client's seat; m_myRank is its place, or -1 when the client is not found
    /// among the live users.
    /// </summary>
    private int m_iMe;
    private int m_myRank;

    /// <summary>
    /// Set by the server sync callbacks; the waiting state polls the start flag every frame.
    /// </summary>
    private bool m_bSyncComplete_Start = false;
    private bool m_bSyncComplete_End = false;

    private float m_tAni_Camera = 0.0f;
    private float m_tAni_Camera_Length = 0.0f;
    private float m_accAni_Camera = 0.0f;

    /// <summary>
    /// m_tSyncResult times the resend of the result every 10 seconds; m_tSyncResult_Total times the
    /// overall wait against a 30 second limit.
    /// </summary>
    private float m_tSyncResult = 0.0f;
    private float m_tSyncResult_Total = 0.0f;

    private float m_tRotateGraph = 0.0f;
    public Vector3 graphRotateAngle_Max = new Vector3(0.0f, 30.0f, 0.0f);
    public float graphRotateTime = 3.0f;
    private bool m_bRotateGraph = false;

    /// <summary>
    /// Keeps UpdateBeyondState from re-entering the error state on every frame while the connection
    /// stays down.
    /// </summary>
    private bool m_bErrorOccured = false;

    /// <summary>
    /// Makes SyncResult_ReadyInGameEnd act only on the first success or return reply.
    /// </summary>
    private bool m_bReadyInGameEndComplete = false;

    private BMS_DIFFICULTY m_musicDiff;

    /// <summary>
    /// Stops the menu music, registers each handler under its STATE key and makes READY the first
    /// state.
    /// </summary>
    protected override void InitializeProcState()
    {
        rsqSoundManager.I.SetMenuBgmStop();

        AddState((int)STATE.ST_READY,           new STATE_FUNC(st_ready));
        AddState((int)STATE.ST_WAIT_OTHER_PLAYER, new STATE_FUNC(st_wait_other_player));
        AddState((int)STATE.ST_ANI_IN,          new STATE_FUNC(st_ani_in));
        AddState((int)STATE.ST_ANI_GRAPH,          new STATE_FUNC(st_ani_graph));
        AddState((int)STATE.ST_ANI_IN_SORT,          new STATE_FUNC(st_ani_in_sort));
        AddState((int)STATE.ST_LIVE,         new STATE_FUNC(st_live));
        AddState((int)STATE.ST_LIVE_OUT,       new STATE_FUNC(st_live_out));
        AddState((int)STATE.ST_ERROR,       new STATE_FUNC(st_error));
        SetStartState((int)STATE.ST_READY);
	}

    /// <summary>
    /// Idle until StartLiveInAni moves on; on entry it clears the error and sync-once flags.
    /// </summary>
    void st_ready()
    {
        if (m_bFirstFrame == true)
        {
            m_bErrorOccured = false;
            m_bReadyInGameEndComplete = false;
            // Raising the curtain materials' render queue by 72 makes them draw after materials
            // with lower queue values.
            cuttonMesh_Start.transform.renderer.material.renderQueue += 72;
            cuttonMesh_End.transform.renderer.material.renderQueue += 72;
        }
    }
    void UpdateMusicThumb(Texture2D texture, object loadKey)
    {
        musicAlbumImage.SetTexture(texture);
    }
    /// <summary>
    /// Must run before the waiting state, because that state sends m_curScore, m_rank and
    /// m_nTotalRate to the server. It also registers the two sync callbacks that answer those
    /// sends.
    /// </summary>
    void ReadyResult()
    {
        try
        {
            rsqApplication.I.CLIENT.SetSync_ReadyInGameEndEvent(SyncResult_ReadyInGameEnd);
            rsqApplication.I.CLIENT.SetSync_ReadyInGameResultEvent(SyncResult_ReadyInGameResult);

            rsqResource.I.Close();
            rsqFileMusicUnit currentMusic = rsqFileMusicPack.I.GetMusicUnit(rsqGameData.I.GetMusicID());
            rsqResource.I.UnloadUnUsed();

            if (currentMusic != null)
            {
                m_nMiss = rsqGameData.I.GetPlay_NumHitResult(HIT_RESULT.MISS);
                m_nFast_Slow = rsqGameData.I.GetPlay_NumHitResult(HIT_RESULT.SLOW) + rsqGameData.I.GetPlay_NumHitResult(HIT_RESULT.FAST);
                m_nGreat = rsqGameData.I.GetPlay_NumHitResult(HIT_RESULT.GREAT);
                m_nExcellent = rsqGameData.I.GetPlay_NumHitResult(HIT_RESULT.EXCELLENT);
                // For example 90 excellent, 5 great, 3 fast or slow and 2 miss give a total of
                // 100.
                m_nTotal = m_nExcellent + m_nGreat + m_nFast_Slow + m_nMiss;

                // No misses counts as an all combo, including a play with no hits at all.
                if(m_nMiss == 0)
                {
                    m_bAllCombo = true;
                }

                m_iDiff = (int)rsqGameData.I.GetCurrentBMSDifficulty();
                m_curScore_BeforeAllcomboBonus = rsqGameData.I.GetPlay_Score();
                m_curScore = rsqGameData.I.GetPlay_Score();
                m_curCombo = rsqGameData.I.GetPlay_MaxCombo();

                float fActual = rsqFunc.GetBalancedTotalHit(m_nExcellent, m_nGreat, m_nFast_Slow, m_nMiss);

                // A zero total would divide by zero, so the rate becomes 0. Otherwise, with a
                // balanced hit value of 95.5 over 100 notes, the rate is 95.5.
                if(m_nTotal == 0)
                {
                    m_nTotalRate = 0.0f;
                }
                else
                {
                    m_nTotalRate = (fActual * 100.0f) / m_nTotal;
                }

                m_rank = rsqFunc.GetPlayRank(m_nTotal, m_nExcellent, fActual);

                // The all-combo bonus depends on the grade and is added only to m_curScore;
                // m_curScore_BeforeAllcomboBonus keeps the score read from the game data.
                if(m_bAllCombo)
                {
                    m_allcomboBonus = rsqFunc.GetAllComboBonus(m_rank);
                    m_curScore += m_allcomboBonus;
                }

                topMusicInfoGroup.UnlockRender();
                topMusicInfoGroup.Show(true);
                topMusicInfoGroup.LockRender();

                // Only the graphic whose index equals the difficulty index is shown and locked
                // again; the others are hidden and left unlocked.
                for (int i = 0; i < difficultyGraphic.Length; i++)
                {
                    if (i == m_iDiff)
                    {
                        difficultyGraphic[i].UnlockRender();
                        difficultyGraphic[i].Show(true);
                        difficultyGraphic[i].LockRender();
                    }
                    else
                    {
                        difficultyGraphic[i].UnlockRender();
                        difficultyGraphic[i].Hide(true);
                    }
                }

                musicTitle.SetText(currentMusic.m_title);
                musicSinger.SetText(currentMusic.m_singer);
                m_musicTitle = currentMusic.m_title;
                m_musicDiff = rsqGameData.I.GetCurrentBMSDifficulty();

                // The level is clamped to 1..10 because it counts pips out of ten and, minus one,
                // indexes the color arrays; a level of 12 gives 10 with color index 9, and 0 gives
                // 1 with color index 0.
                m_level = currentMusic.m_difficulty[m_iDiff];
                if (m_level < 1)
                {
                    m_level = 1;
                }
                if (m_level > 10)
                {
                    m_level = 10;
                }

                // Every shown pip gets the same base and tint color, chosen by the level and not
                // by the pip's position.
                int iColor = m_level - 1;
                for (int i = 0; i < m_level; i++)
                {
                    musicLevel[i].UnlockRender();
                    musicLevel[i].Show(true);

                    musicLevel[i].SetColor(color_MusicLevel_Base[iColor]);
                    musicLevel[i].SetTintColor(color_MusicLevel_Hue[iColor]);
                }
                for (int i = m_level; i < 10; i++)
                {
                    musicLevel[i].UnlockRender();
                    musicLevel[i].Hide();
                }

                musicAlbumImage.UnlockRender();
                musicAlbumImage.Show(true);
                // UpdateMusicThumb is handed to GetAlbum as the callback that sets whatever
                // texture it receives.
                musicAlbumImage.SetTexture(rsqFileAlbumImagePack.I.GetAlbum(currentMusic, UpdateMusicThumb, null));

                // A _LineStart of 0 resets the title line that st_ani_graph later animates to
                // 0.99.
                titleResult.Show_RenderUnlock(true);
                titleResult.SetShaderFloat("_LineStart", 0.0f);
                titleResult.LockRender();

                rsqFileSaveData.I.SetQuestPassed_Special(9);
            }
            else
            {
                ChangeObjState((int)STATE.ST_LIVE_OUT);
            }
        }
        catch (Exception e)
        {

        }
    }

    /// <summary>
    /// On entry it sends the local score, grade and accuracy to the server, then clears the game
    /// music and downloaded resources. On later frames it waits for the start flag, resending every
    /// 10 seconds and failing after 30. Once the flag is set, it builds all per-seat results in one
    /// frame and starts the intro animation.
    /// </summary>
    void st_wait_other_player()
    {
        if (m_bFirstFrame == true)
        {
            m_bSyncComplete_Start = false;
            
            // Accuracy is sent as the rate times 100 in whole numbers, so 95.5 becomes 9550; when
            // every hit is excellent it is sent as exactly 10000.
            if(m_nTotal == m_nExcellent)
            {
                rsqApplication.I.CLIENT.Sync_ReadyInGameEnd(m_curScore, m_rank, 10000);
            }
            else
            {
                rsqApplication.I.CLIENT.Sync_ReadyInGameEnd(m_curScore, m_rank, (int)(m_nTotalRate * 100.0f));
            }

            rsqGameData.I.ClearBGM_BMS();
            rsqResource.I.ClearAllDownloadResources();

            m_tSyncResult = 0.0f;
            m_tSyncResult_Total = 0.0f;
        }
        else
        {
            if (m_bSyncComplete_Start == true)
            {
                try
                {
                    AnyUser_InArena aUser;
                    // Every seat first gets defaults: not live, score 0, grade F, and its seat
                    // number as its place. The local client's seat is also found here.
                    for (int i = 0; i < 4; i++)
                    {
                        aUser = AnyUserList_InArena.I.GetUser(i);
                        m_bPlayerLive[i] = false;
                        m_playerUID[i] = aUser.UID;
                        m_playerScore[i] = 0;
                        m_playerRank[i] = i;
                        m_playerPlayRank[i] = PLAY_RANK.F;

                        if (aUser.UID == rsqApplication.I.CLIENT.UID)
                        {
                            m_iMe = i;
                        }
                    }

                    m_myRank = -1;

                    // After Sort, index i in the sorted array is place i, and UserNumber maps each
                    // entry back to its seat.
                    AnyUserList_InArena.I.Sort();

                    AnyUser_InArena[] arr = AnyUserList_InArena.I.GetSortedUserList();
                    int maxScore = 0;
                    // maxScore collects the highest live score, which becomes the top of every
                    // graph's range.
                    for (int i = 0; i < 4; i++)
                    {
                        if (arr[i].bLive == true)
                        {
                            int place = arr[i].UserNumber;

                            m_bPlayerLive[place] = true;
                            m_playerScore[place] = arr[i].Score;
                            m_playerRank[place] = i;

                            if (maxScore < arr[i].Score)
                            {
                                maxScore = arr[i].Score;
                            }

                            if (arr[i].UID == rsqApplication.I.CLIENT.UID)
                            {
                                m_myRank = i;
                            }

                            m_playerPlayRank[place] = arr[i].Rank;

                            //점수가 0점 이하인 플레이어에 대한 예외 처리
                            if (m_playerScore[place] < 0)
                            {
                                m_bPlayerLive[place] = false;
                                m_playerScore[place] = 0;
                            }

                            //점수가 0점인 플레이어에 대한 예외 처리
                            if (m_playerScore[place] == 0)
                            {
                                m_playerPlayRank[place] = PLAY_RANK.F;
                            }
                        }
                        else
                        {
                            int place = arr[i].UserNumber;
                            m_bPlayerLive[place] = false;
                            m_playerScore[place] = 0;
                            m_playerPlayRank[place] = PLAY_RANK.F;
                            m_playerRank[place] = i;
                        }
                    }

                    graphGroup.UnlockRender();
                    graphGroup.Show(true);

                    // For two players with equal scores, where i is live and placed below j, the
                    // mark at i's place takes the icon of j's place. For example, seats 1 and 3
                    // both scoring 500 at places 1 and 2 make rankMark[2] show the place-1 icon.
                    for (int i = 0; i < 4; i++)
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            if (i != j)
                            {
                                if (m_playerScore[i] == m_playerScore[j] && m_bPlayerLive[i] == true && m_playerRank[i] > m_playerRank[j])
                                {
                                    int iPlace = m_playerRank[i];
                                    rankMark[iPlace].SetTexture(onlineRankImage[m_playerRank[j]]);
                                }
                            }
                        }
                    }

                    // Zero-score live players are moved to the lowest place among live players:
                    // with three live players, nRank is 2. Several such players share that place
                    // and its icon.
                    int nLiveCount = 0;
                    for (int i = 0; i < 4; i++)
                    {
                        if (m_bPlayerLive[i] == true)
                        {
                            nLiveCount++;
                        }
                    }

                    int nRank = nLiveCount - 1;
                    if (nRank < 0)
                    {
                        nRank = 0;
                    }

                    for (int i = 0; i < 4; i++)
                    {
                        if (m_bPlayerLive[i] == true && m_playerScore[i] <= 0)
                        {
                            m_playerRank[i] = nRank;
                            if (m_playerRank[i] >= 0 && m_playerRank[i] < 4)
                            {
                                rankMark[m_playerRank[i]].SetTexture(onlineRankImage[nRank]);
                            }
                        }
                    }

                    // Live seats show their group, nickname and a score of "0" that st_ani_graph
                    // counts up. Each grade icon gets its texture but stays hidden until the graph
                    // animation ends.
                    for (int i = 0; i < 4; i++)
                    {
                        if (m_bPlayerLive[i] == true)
                        {
                            aUser = AnyUserList_InArena.I.GetUser(i);

                            playerGroup[i].UnlockRender();
                            playerGroup[i].Show(true);

                            playerNickName[i].SetText(aUser.NickName);
                            playerScore[i].SetText("0");

                            playerPlayRank[i].SetTexture(playRankImage[(int)m_playerPlayRank[i]]);

                            if (m_playerScore[i] <= 0)
                            {
                                playerPlayRank[i].SetTexture(playRankImage[(int)m_playerPlayRank[m_playerPlayRank.Length-1]]);
                            }

                            playerPlayRank[i].Hide();

                            // The profile image is looked up by character code and the hash of the
                            // nickname.
                            int hashKode = aUser.NickName.GetHashCode();

                            switch (i)
                            {
                                case 0: playerProfile[0].SetTexture(rsqFileProfileImage.I.GetImage(aUser.CharacterCode, hashKode)); break;
                                case 1: playerProfile[1].SetTexture(rsqFileProfileImage.I.GetImage(aUser.CharacterCode, hashKode)); break;
                                case 2: playerProfile[2].SetTexture(rsqFileProfileImage.I.GetImage(aUser.CharacterCode, hashKode)); break;
                                case 3: playerProfile[3].SetTexture(rsqFileProfileImage.I.GetImage(aUser.CharacterCode, hashKode)); break;
                            }

                            graph_Score[i].Show(true);
                            graph_Line[i].SetShaderFloat("_GaugePercent", 0.0f);
                            // Short histories are padded so the graph has a line to draw. One to
                            // four samples get the last value appended ten times, so [100, 250]
                            // becomes twelve entries ending in 250. An empty history gets ten
                            // zeros. This modifies the user's own list.
                            if(aUser.m_lScore.Count > 0 && aUser.m_lScore.Count < 5)
                            {
                                int last = aUser.m_lScore[aUser.m_lScore.Count-1];
                                for(int j = 0; j < 10; ++j)
                                {
                                    aUser.m_lScore.Add(last);
                                }
                            }
                            else if(aUser.m_lScore.Count == 0)
                            {
                                for (int j = 0; j < 10; ++j)
                                {
                                    aUser.m_lScore.Add(0);
                                }
                            }

                            // Each sample is capped at the player's final score, and the final
                            // score is appended as the last point, so the array is one longer than
                            // the history.
                            int[] arrGraph = new int[aUser.m_lScore.Count + 1];
                            for (int j = 0; j < aUser.m_lScore.Count; ++j)
                            {
                                arrGraph[j] = aUser.m_lScore[j];
                                if (arrGraph[j] > m_playerScore[i])
                                {
                                    arrGraph[j] = m_playerScore[i];
                                }
                            }

                            arrGraph[aUser.m_lScore.Count] = m_playerScore[i];

                            graph_Score[i].SetData(arrGraph, 0, maxScore, false);
                        }
                        else
                        {
                            playerGroup[i].UnlockRender();
                            playerGroup[i].Hide();
                            graph_Score[i].Hide();
                            graph_Line[i].Hide();
                        }
                    }

                    // All rank marks start hidden; st_ani_in_sort reveals those for live places.
                    for (int i = 0; i < 4; i++)
                    {
                        rankMark[i].UnlockRender();
                        rankMark[i].Hide();
                    }

                    ChangeObjState((int)STATE.ST_ANI_IN);
                }
                catch (Exception e)
                {
                    ChangeObjState((int)STATE.ST_ERROR);
                }
            }
            else
            {
                // The two timers run only while the start flag is unset. The 30 second limit is
                // checked only on frames where no resend happens.
                m_tSyncResult_Total += Time.deltaTime;
                m_tSyncResult += Time.deltaTime;
                if(m_tSyncResult > 10.0f)
                {
                    m_tSyncResult = 0.0f;
                    if (m_nTotal == m_nExcellent)
                    {
                        rsqApplication.I.CLIENT.Sync_ReadyInGameEnd(m_curScore, m_rank, 10000);
                    }
                    else
                    {
                        rsqApplication.I.CLIENT.Sync_ReadyInGameEnd(m_curScore, m_rank, (int)(m_nTotalRate * 100.0f));
                    }
                }
                else if(m_tSyncResult_Total > 30.0f)
                {
                    ChangeObjState((int)STATE.ST_ERROR);
                }
            }
        }
    }

    /// <summary>
    /// Profile callbacks for seats 0 to 3 each set their own slot, and only when the image is not
    /// null.
    /// </summary>
    void UpdateProfileImage_1(Texture2D image, int iProfile, object loadKey)
    {
        try
        {
            if (image != null)
            {
                playerProfile[0].SetTexture(image);
            }
        }
        catch (Exception e)
        {

        }
    }

    void UpdateProfileImage_2(Texture2D image, int iProfile, object loadKey)
    {
        try
        {
            if (image != null)
            {
                playerProfile[1].SetTexture(image);
            }
        }
        catch (Exception e)
        {

        }
    }

    void UpdateProfileImage_3(Texture2D image, int iProfile, object loadKey)
    {
        try
        {
            if (image != null)
            {
                playerProfile[2].SetTexture(image);
            }
        }
        catch (Exception e)
        {

        }
    }

    void UpdateProfileImage_4(Texture2D image, int iProfile, object loadKey)
    {
        try
        {
            if (image != null)
            {
                playerProfile[3].SetTexture(image);
            }
        }
        catch (Exception e)
        {

        }
    }

    /// <summary>
    /// Reply to the end-of-game sync. A result of 0 keeps waiting, 1 sets the start flag polled by
    /// the waiting state, and 2 returns to the main scene. Replies are ignored after the first 1 or
    /// 2, and while in the error state.
    /// </summary>
    public void SyncResult_ReadyInGameEnd(int sender, int result)
    {
        if(m_bReadyInGameEndComplete == false)
        {
            if (GetObjState() != (int)STATE.ST_ERROR)
            {
                switch (result)
                {
                    case 0:
                        break;

                    case 1:
                        m_bSyncComplete_Start = true;
                        m_bReadyInGameEndComplete = true;
                        break;

                    case 2:
                        rsqApplication.I.ChangeAppState(this, "scnTUX_Main");
                        rsqApplication.I.TUX.ChangeTUX_OnlyMoveType(TUX_MENU_MOVE_TOWARD.BACKWARD);
                        m_bReadyInGameEndComplete = true;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Reply to the result sync: 1 sets the end flag and 2 returns to the main scene. Replies are
    /// ignored once the end flag is set, until ReturnEvent_List clears it.
    /// </summary>
    public void SyncResult_ReadyInGameResult(int sender, int result)
    {
        if (m_bSyncComplete_End == false)
        {
            switch (result)
            {
                case 0:
                    break;

                case 1:
                    m_bSyncComplete_End = true;
                    break;

                case 2:
                    rsqApplication.I.ChangeAppState(this, "scnTUX_Main");
                    rsqApplication.I.TUX.ChangeTUX_OnlyMoveType(TUX_MENU_MOVE_TOWARD.BACKWARD);
                    break;
            }
        }
    }

    /// <summary>
    /// On entry it starts the result music and destroys the opening curtain. It then places the
    /// camera at the PREV tag, hooks up the back button and home events, and shows the background.
    /// Any exception skips straight to the graph state.
    /// </summary>
    void st_ani_in()
    {
        try
        {
            if (m_bFirstFrame == true)
            {
                rsqSoundManager.I.MENU_BGM.SetBgmAndPlay(SOUND_RESOURCE.BGM_RESULT, true);

                cuttonMesh_Start.Hide();
                DestroyImmediate(cuttonMesh_Start.gameObject);

                m_tAni_Camera = 0.0f;
                m_tAni_Camera_Length = timeAni_CameraIntro;

                m_accAni_Camera = -1.0f;

                m_mainGroup.UnlockRender();
                m_mainGroup.Show();
                m_mainGroup.SetRelativeAlpha(1.0f);

                // Translating by the difference between target and current position puts the
                // camera exactly on the target.
                cameraTransform.Translate(cameraAniPos[(int)TAG_POS.PREV].GetPosition() - cameraTransform.position, Space.World);

                buttonBack.SetEventCall(ButtonEvent_List);
                mainToolBar.SetEvent_ReturnHome(ReturnEvent_List);

                bgGroup.UnlockRender();
                bgGroup.Show(true);
            }

            m_tAni_Camera += Time.deltaTime;

            // Eases from PREV to LIVE until the intro time runs out, then snaps onto LIVE and
            // moves on.
            if (m_tAni_Camera < m_tAni_Camera_Length)
            {
                cameraTransform.Translate(rsqFunc.Interpolation_Acc(cameraAniPos[(int)TAG_POS.PREV].GetPosition(), cameraAniPos[(int)TAG_POS.LIVE].GetPosition(), m_tAni_Camera, m_tAni_Camera_Length, m_accAni) - cameraTransform.position);
            }
            else
            {
                cameraTransform.Translate(cameraAniPos[(int)TAG_POS.LIVE].GetPosition() - cameraTransform.position);
                ChangeObjState((int)STATE.ST_ANI_GRAPH);
            }
        }
        catch (Exception e)
        {
            ChangeObjState((int)STATE.ST_ANI_GRAPH);
        }
    }

    /// <summary>
    /// Over 1.5 seconds it reveals the title line, fills each live graph and counts each score up
    /// from 0. It then snaps to the final values, shows the grade icons and moves to the sort
    /// state.
    /// </summary>
    void st_ani_graph()
    {
        try
        {
            if (m_bFirstFrame == true)
            {
                mainToolBar.SetEvent_ReturnHome(ReturnEvent_List);
                m_tAni_Camera = 0.0f;

                m_tAni_Camera_Length = 1.5f;
                m_accAni_Camera = 1.0f;

                titleResult.Show(true);
                    
                for(int i = 0; i < 4; ++i)
                {
                    if (m_bPlayerLive[i] == true)
                    {
                        graph_Score[i].UnlockRender();
                        graph_Score[i].Show(true);
                        graph_Line[i].SetShaderFloat("_GaugePercent", 0.0f);
                    }
                }
            }

            m_tAni_Camera += Time.deltaTime;

            if (m_tAni_Camera < m_tAni_Camera_Length)
            {
                titleResult.SetShaderFloat("_LineStart", rsqFunc.Interpolation_Acc(0.0f, 0.99f, m_tAni_Camera, m_tAni_Camera_Length, 1.0f));
                for (int i = 0; i < 4; ++i)
                {
                    if (m_bPlayerLive[i] == true)
                    {
                        // The gauge fills linearly, so at 0.75 of 1.5 seconds it is at 0.5.
                        graph_Line[i].SetShaderFloat("_GaugePercent", (m_tAni_Camera / m_tAni_Camera_Length));
                        playerScore[i].SetText("" + (int)rsqFunc.Interpolation(0.0f, (float)m_playerScore[i], m_tAni_Camera, m_tAni_Camera_Length));
                    }
                }
            }
            else
            {
                titleResult.SetShaderFloat("_LineStart", 0.99f);
                for (int i = 0; i < 4; ++i)
                {
                    if (m_bPlayerLive[i] == true)
                    {
                        graph_Line[i].SetShaderFloat("_GaugePercent", 1.0f);
                        playerScore[i].SetText("" + m_playerScore[i]);

                        playerPlayRank[i].Show_RenderUnlock(true);
                    }
                }
                ChangeObjState((int)STATE.ST_ANI_IN_SORT);
            }
        }
        catch (Exception e)
        {
            ChangeObjState((int)STATE.ST_ANI_IN_SORT);
        }
    }

    /// <summary>
    /// On entry, each live seat's group slides to the slot for its place over 0.5 seconds. Its rank
    /// mark then fades in and shrinks to normal size. The state ends when the custom animations
    /// report completion, or when an exception occurs.
    /// </summary>
    void st_ani_in_sort()
    {
        if (m_bFirstFrame == true)
        {
            mainToolBar.SetEvent_ReturnHome(ReturnEvent_List);

            rsqSoundManager.I.MENU_FX.PlayFX(FX_RESOURCE.FX_BANG);
            ClearCustomAni();

            for (int i = 0; i < 4; i++)
            {
                if (m_bPlayerLive[i] == true)
                {
                    try
                    {
                        if (m_playerRank[i] >= 0 && m_playerRank[i] < 4)
                        {
                            playerGroup[i].StartSoftAni(playerPos_Live[m_playerRank[i]], 0.5f, -1.0f);
                            rankMark[m_playerRank[i]].UnlockRender();
                            rankMark[m_playerRank[i]].Show(true);
                            rankMark[m_playerRank[i]].SetRelativeAlpha(0.0f);

                            // The delay is 0.2 plus 0.2 per place below first, so last place
                            // starts at 0.2 seconds and first at 0.8. The start scale is 1.5 plus
                            // 0.3 per place below last, so first place shrinks from 2.4 to 1.0.
                            AddCustomAni(rsqTUX_AnimationUnit.Create(rankMark[m_playerRank[i]]).
                                AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.2f + (3 - m_playerRank[i]) * 0.2f, 0.5f),
                                    0.0f, 1.0f).
                                AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.2f + (3 - m_playerRank[i]) * 0.2f, 0.5f, -1.0f),
                                    1.5f + (3 - m_playerRank[i]) * 0.3f, 1.0f));
                        }
                    }
                    catch (Exception e)
                    {

                    }
                   
                }
            }
        }

        try
        {
            CalculateCustomAnimation(Time.deltaTime);

            if (m_bAniComplete == true)
            {
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
        catch (Exception e)
        {
            ChangeObjState((int)STATE.ST_LIVE);
        }
    }

    /// <summary>
    /// On entry the local player's rank mark pulses in alpha between 1 and 0.5 on a 0.9 second
    /// cosine ping-pong. It also unlocks the back button and starts the graph sway.
    /// </summary>
    void st_live()
    {
        if (m_bFirstFrame == true)
        {
            mainToolBar.SetEvent_ReturnHome(ReturnEvent_List);

            //플레이어 개인 순워 아이콘 애니매이션 
            ClearLoopAni();
            AddLoopAni(rsqTUX_LoopAni.Create(rankMark[m_myRank]).
                AddAni_Alpha(rsqTUX_LoopAni.MakerTimer_PingPong_Cos(0.9f), 1.0f, 0.5f));
            Play_AllLoopAni();

            buttonBack.UnlockUI();
            m_bRotateGraph = true;
            m_tRotateGraph = 0.0f;

            // First place broadcasts a notice naming the player, the song and the difficulty
            // label, where any difficulty other than NORMAL or HARD is labeled EASY.
            if (m_myRank == 0)
            {
                string diff = "EASY";
                if (m_musicDiff == BMS_DIFFICULTY.NORMAL)
                {
                    diff = "NORMAL";
                }
                else if (m_musicDiff == BMS_DIFFICULTY.HARD)
                {
                    diff = "HARD";
                }
                
                rsqApplication.I.CLIENT.NoticeMyRecord(rsqFileSaveData.I.USER_NICK + " 님께서 [" + m_musicTitle + "] (" + diff + ") 멀티플레이에서 1위를 하셨습니다.", rsqFileSaveData.I.USER_NICK, 1);
            }
        }

        UpdateLoopAnimation();
    }

    /// <summary>
    /// On entry it shows a network error popup. Once the native layer stops reporting PROCESSING,
    /// it disconnects the dedicated connection and returns to the main scene.
    /// </summary>
    void st_error()
    {
        if (m_bFirstFrame == true)
        {
            rsqApplication.I.NATIVE.Create_Popup_Info("네트워크 에러", "접속이 끊어졌습니다.\n이전 화면으로 돌아갑니다.", "확인");
        }
        else
        {
            if(rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING)
            {
                rsqApplication.I.CLIENT.Disconnect(NET_CONNECT_TYPE.DEDICATED);
                rsqApplication.I.ChangeAppState(this, "scnTUX_Main");
                rsqApplication.I.TUX.ChangeTUX_OnlyMoveType(TUX_MENU_MOVE_TOWARD.BACKWARD);
            }
        }
    }

	/// <summary>
	/// Shows the closing curtain on entry and switches to the main scene on the next frame.
	/// </summary>
	void st_live_out()
	{
        if (m_bFirstFrame == true)
        {
            cuttonMesh_End.Show();
        }
        else
        {
            rsqApplication.I.ChangeAppState(this, "scnTUX_Main");
            rsqApplication.I.TUX.ChangeTUX_OnlyMoveType(TUX_MENU_MOVE_TOWARD.BACKWARD);
        }
    }

    public override void InitProc()
    {
        
    }

    /// <summary>
    /// Result computation must come before the state change, because the waiting state sends the
    /// values on its first frame.
    /// </summary>
    public override void StartLiveInAni()
    {
        m_bAniComplete = false;
        ReadyResult();
        ChangeObjState((int)STATE.ST_WAIT_OTHER_PLAYER);
    }

    public override void StartLiveOutAni()
    {
        m_bAniComplete = false;
    }

    /// <summary>
    /// Jumps straight to the live state without computing or syncing any result.
    /// </summary>
    public override void StartDirect()
    {
        ChangeObjState((int)STATE.ST_LIVE);
    }

    /// <summary>
    /// Runs on every update regardless of state, after the base class work.
    /// </summary>
    protected override void UpdateBeyondState()
    {
        base.UpdateBeyondState();

        // A lost dedicated connection leads to the error state once, guarded by m_bErrorOccured.
        if(rsqApplication.I.CLIENT.IsConnected(NET_CONNECT_TYPE.DEDICATED) == false && m_bErrorOccured == false)
        {
            m_bErrorOccured = true;
            ChangeObjState((int)STATE.ST_ERROR);
        }

        if(m_bRotateGraph == true)
        {
            m_tRotateGraph += Time.deltaTime;
            if(m_tRotateGraph > graphRotateTime)
            {
                m_tRotateGraph -= graphRotateTime;
            }
            // The graph sways on a sine with period graphRotateTime. At 0.75 of 3 seconds it
            // reaches the full 30 degree maximum, and at 2.25 it reaches the opposite extreme.
            float rate = Mathf.Sin((m_tRotateGraph / graphRotateTime) * Mathf.PI * 2);
            graphGroup.SetAngle(graphRotateAngle_Max * rate);
        }
    }

    /// <summary>
    /// param[0] is the button and param[1] the touch state as an int; releasing the button does
    /// nothing here.
    /// </summary>
    public void ButtonEvent_Result(params object[] param)
    {
        rsqTUX_ButtonGroup button = (rsqTUX_ButtonGroup)param[0];
        TOUCH_STATE touchState = (TOUCH_STATE)((int)param[1]);

        if (touchState == TOUCH_STATE.UP)
        {
        }
    }

    /// <summary>
    /// Acts only when the touch is released.
    /// </summary>
    public void ButtonEvent_List(params object[] param) // 리스트로 돌아가기.
    {
        TOUCH_STATE touchState = (TOUCH_STATE)((int)param[1]);

        if (touchState == TOUCH_STATE.UP)
        {
            ReturnEvent_List();
        }
    }

    /// <summary>
    /// Only the live state responds, so presses during the animations are ignored. It clears the
    /// end flag, tells the server the player is returning to the lobby, and closes the screen.
    /// </summary>
    public void ReturnEvent_List()
    {
        if (GetObjState() == (int)STATE.ST_LIVE)
        {
            m_bSyncComplete_End = false;
            rsqApplication.I.CLIENT.Sync_ReadyToReturnLobby();
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
    }

    /// <summary>
    /// Pausing the application counts as a connection error; setting the flag stops
    /// UpdateBeyondState from entering the error state a second time.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if(pause)
        {
            m_bErrorOccured = true;
            ChangeObjState((int)STATE.ST_ERROR);
        }
    }
};
