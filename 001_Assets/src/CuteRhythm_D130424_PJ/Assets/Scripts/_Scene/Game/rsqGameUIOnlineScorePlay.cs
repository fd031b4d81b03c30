/*
 * Shows the live ranking of up to four arena players during play. In Normal mode it starts in
 * ST_HIDE, which does nothing. Otherwise ST_READY's first frame reads the four user slots, shows
 * profile images for live players, seeds the animation arrays, hides the rank marks and score-gap
 * numbers, and then switches to ST_LIVE. ST_LIVE calls SetNextRanking at once to snap everything
 * into place, then again every refreshTime seconds to set new animation targets. UpdateRanking
 * eases the profiles and the own-rank group toward those targets each frame. All per-player arrays
 * are indexed by user slot, and posProfileByRank and scaleProfileByRank are indexed by rank.
 */
using UnityEngine;

public class rsqGameUIOnlineScorePlay : rsqUnity
{
    //--------------------------------------------------------------------------------------------
    //-  Serialize..                                                                             -
    //--------------------------------------------------------------------------------------------
    public Transform[] posRankMark = new Transform[4];
    public Transform   myRankGroup;
    public rsqMeshController[] myRankMark   = new rsqMeshController[4];
    public rsqMeshController[] userProfile  = new rsqMeshController[4];
    public rsqTagController[]  posProfileByRank = new rsqTagController[4];
    public Vector3[]   scaleProfileByRank = new Vector3[4];
    public float scaleUserProfile_Center = 4;
    public float scaleUserProfile_Side = 3;

    public rsq3DNumberController deltaNumber_Plus;
    public rsq3DNumberController deltaNumber_Minus;
    
    /// <summary>
    /// Seconds between re-sorts in st_live.
    /// </summary>
    public float refreshTime = 2;
    public float changeAnimationTime = 1;

    /// <summary>
    /// Live user count, clamped to the number of profile slots.
    /// </summary>
    private int m_nUser;

    private const int PROFILE_TAG__AHEAD = 0;
    private const int PROFILE_TAG__CUR   = 1;
    private const int PROFILE_TAG__NEXT  = 2;
    
    private enum STATE{
        ST_READY = 0,
        ST_LIVE,
        ST_HIDE,
    }

    private enum DELTA_SCORE_UI {
        PLUS = 0,
        MINUS = 1,
        HIDE_PLUS = 2,
        HIDE_MINUS = 3
    };

    //--------------------------------------------------------------------------------------------
    //-  Private Variables..                                                                     -
    //--------------------------------------------------------------------------------------------
    private float m_tSortDelay;

    private bool    m_bMove        = false;
    private float   m_tMove        = 0;
    /// <summary>
    /// Replaced by changeAnimationTime in st_ready.
    /// </summary>
    private float   m_tMoveLength = 0.5f;
    
    /// <summary>
    /// For each slot, Prev is where the current animation started, Next is its target and Cur is
    /// the value eased between them.
    /// </summary>
    private Vector3[]   m_pos_Profile_Cur = new Vector3[4];
    private Vector3[]   m_pos_Profile_Prev = new Vector3[4];
    private Vector3[]   m_pos_Profile_Next = new Vector3[4];
    
    private Vector3[]   m_scale_Profile_Cur = new Vector3[4];
    private Vector3[]   m_scale_Profile_Prev = new Vector3[4];
    private Vector3[]   m_scale_Profile_Next = new Vector3[4];
    
    private Vector3     m_posMyRankGroup_Cur;
    private Vector3     m_posMyRankGroup_Prev;
    private Vector3     m_posMyRankGroup_Next;

    /// <summary>
    /// The shown score gap. The previous value is kept as a fallback for when the new gap is not
    /// positive.
    /// </summary>
    private int         m_deltaScore_Cur = 0;
    private int         m_deltaScore_Prev = 0;

    private DELTA_SCORE_UI m_deltaScoreUIType = DELTA_SCORE_UI.HIDE_MINUS;

    /// <summary>
    /// Each slot's rank in the sorted list, or -1 until one is found.
    /// </summary>
    private int[]  m_playersRank              = new int[4];
    private int[]   m_playersUID = new int[4];
    private bool[]  m_bPlayLive = new bool[4];

    private int  m_iMe = 0; 

    protected override void Initialize() {
        AddState((int)STATE.ST_READY,       new STATE_FUNC(st_ready));
        AddState((int)STATE.ST_LIVE,        new STATE_FUNC(st_live));
        AddState((int)STATE.ST_HIDE,        new STATE_FUNC(st_hide));

        if (rsqGameData.I.GetGameMode() == rsqGameMode.Normal) {
            SetStartState((int)STATE.ST_HIDE);
        } else {
            SetStartState((int)STATE.ST_READY);
        }
        
    }

    private void st_ready() {
        if (m_bFirstFrame == true) {
            // Clamped so the count never exceeds the four profile slots.
            m_nUser = AnyUserList_InArena.I.COUNT_LIVE;
            if (m_nUser > userProfile.Length)
                m_nUser = userProfile.Length;

            for (int i = 0; i < 4; i++) {
                m_playersRank[i] = -1;
            }

            // Reads slots 0 to 3 whatever the live count, so GetUser must return an entry for
            // each. Hidden slots still get positions and scales seeded below.
            for (int i = 0; i < 4; i++) {
                m_playersUID[i] = AnyUserList_InArena.I.GetUser(i).UID;
                if (AnyUserList_InArena.I.GetUser(i).bLive == true) {
                    ///Texture Init                    
                    int characterCode = AnyUserList_InArena.I.GetUser(i).CharacterCode;
                    userProfile[i].Show();
                    switch (i) {
                        case 0:
                            // The image is chosen from the character code and the hash of the
                            // nickname.
                            userProfile[0].SetTexture(rsqFileProfileImage.I.GetImage(characterCode, AnyUserList_InArena.I.GetUser(i).NickName.GetHashCode()));
                            break;
                        case 1:
                            userProfile[1].SetTexture(rsqFileProfileImage.I.GetImage(characterCode, AnyUserList_InArena.I.GetUser(i).NickName.GetHashCode()));
                            break;
                        case 2:
                            userProfile[2].SetTexture(rsqFileProfileImage.I.GetImage(characterCode, AnyUserList_InArena.I.GetUser(i).NickName.GetHashCode()));
                            break;
                        case 3:
                            userProfile[3].SetTexture(rsqFileProfileImage.I.GetImage(characterCode, AnyUserList_InArena.I.GetUser(i).NickName.GetHashCode()));
                            break;
                        default:
                            break;
                    }
                    m_bPlayLive[i] = true;
                }else{
                    userProfile[i].Hide();
                    m_bPlayLive[i] = false;
                }                

                // Cur, Prev and Next start equal, so the first UpdateRanking frames leave each
                // profile where it is.
                m_pos_Profile_Cur[i] = posProfileByRank[i].GetPosition();
                m_pos_Profile_Prev[i] = m_pos_Profile_Cur[i];
                m_pos_Profile_Next[i] = m_pos_Profile_Cur[i];

                m_scale_Profile_Cur[i] = scaleProfileByRank[i];
                m_scale_Profile_Prev[i] = m_scale_Profile_Cur[i];
                m_scale_Profile_Next[i] = m_scale_Profile_Cur[i];

                // The move animation is armed here with changeAnimationTime as its length.
                m_bMove         = true;
                m_tMove         = 0;
                m_tMoveLength   = changeAnimationTime;
                
            }
            
            for (int iRank = 0; iRank < myRankMark.Length; iRank++) {
                myRankMark[iRank].Hide();
            }    
        
            deltaNumber_Plus.SetNumber(0, true);
            deltaNumber_Minus.SetNumber(0, true);
            deltaNumber_Plus.Hide();
            deltaNumber_Minus.Hide();
            // The gap display starts hidden with a value of 0.
            m_deltaScoreUIType = DELTA_SCORE_UI.HIDE_PLUS;
            m_deltaScore_Cur = 0;

            for (int i = 0; i < 4; i++) {
                // Records the local client's slot. If no slot matches, it stays 0.
                if (AnyUserList_InArena.I.GetUser(i).UID == rsqApplication.I.CLIENT.UID) {
                    m_iMe = i;
                    break;
                }
            }            
        }

        // Runs on every ST_READY frame, so the state lasts exactly one frame.
        ChangeObjState((int)STATE.ST_LIVE);
    }
    /// <summary>
    /// Texture-load callbacks, one per profile slot. A null texture leaves the current image in
    /// place.
    /// </summary>
    private void UpdatePlayerProfile_1(Texture2D texture, int loadKey, object loadObject) {
        if (texture != null) {
            userProfile[0].SetTexture(texture);
        }
    }

    private void UpdatePlayerProfile_2(Texture2D texture, int loadKey, object loadObject) {
        if (texture != null) {
            userProfile[1].SetTexture(texture);
        }
    }

    private void UpdatePlayerProfile_3(Texture2D texture, int loadKey, object loadObject) {
        if (texture != null) {
            userProfile[2].SetTexture(texture);
        }
    }

    private void UpdatePlayerProfile_4(Texture2D texture, int loadKey, object loadObject) {
        if (texture != null) {
            userProfile[3].SetTexture(texture);
        }   
    }

    private void st_live() {
        if (m_bFirstFrame == true) {        
            // Passing true snaps profiles and the rank group straight to their places instead of
            // animating.
            SetNextRanking(true);
            deltaNumber_Plus.Hide();
            deltaNumber_Minus.Hide();
            m_tSortDelay = 0;
        }
      
        m_tSortDelay += Time.deltaTime;
        if (m_tSortDelay > refreshTime) {
            m_tSortDelay = 0;

            // Only targets change here. The movement itself happens in UpdateRanking every frame.
            SetNextRanking(false);
        }

        UpdateRanking();
    }

    private void st_hide() {
    }
       
    private void SetNextRanking(bool bForceMove) {
        // The sorted list gives ranks by position: index 0 is first place.
        AnyUser_InArena[] players = AnyUserList_InArena.I.GetSortedUserList();
        
        int myRank = 0;        
        for (int i = 0; i < players.Length; i++) {
            if (players[i].UID == rsqApplication.I.CLIENT.UID) {
                // If the client is not in the list, myRank stays 0, which shows the leader mark.
                myRank = i;
            }
            int playerUID = players[i].UID;
            for (int j = 0; j < 4; j++) {
                if (m_bPlayLive[j] == true && m_playersUID[j] == playerUID) {
                    m_playersRank[j] = i;
                    break;
                }
            }
            
        }  

        // Only four marks exist. Rank 5 (index 4) shows the fourth mark and is later compared
        // against the fourth entry.
        if (myRank > 3)
            myRank = 3;

        int playScore = rsqGameData.I.GetPlay_Score();

        for (int i = 0; i < 4; i++) {
            if (myRank == i) {
                myRankMark[i].Show();
            } else {
                myRankMark[i].Hide();
            }
        
        }

        for (int i = 0; i < 4; i++) {
            // Slots with no rank yet, or ranked past fourth, keep their previous targets.
            if (m_bPlayLive[i] == true && m_playersRank[i] < 4 && m_playersRank[i] >= 0) {
                ///forceMove
                if (bForceMove == true) {
                    // When forced, Cur is set to the target, so Prev equals Next and the animation
                    // does not move.
                    m_pos_Profile_Cur[i] = posProfileByRank[m_playersRank[i]].GetPosition();
                    m_scale_Profile_Cur[i] = scaleProfileByRank[m_playersRank[i]];
                }

                m_pos_Profile_Next[i] = posProfileByRank[m_playersRank[i]].GetPosition();
                // Prev is taken from the current value, so a re-sort during a running animation
                // starts from where the profile is now.
                m_pos_Profile_Prev[i] = m_pos_Profile_Cur[i];
                
                m_scale_Profile_Next[i] = scaleProfileByRank[m_playersRank[i]];
                m_scale_Profile_Prev[i] = m_scale_Profile_Cur[i];

            }
        }

        // The move timer restarts on every call, even when no targets changed.
        m_tMove = 0;
        m_bMove = true;

        if (bForceMove == true) {
            m_posMyRankGroup_Cur = posRankMark[myRank].transform.position;
        }
        m_posMyRankGroup_Next = posRankMark[myRank].transform.position;
        m_posMyRankGroup_Prev = m_posMyRankGroup_Cur;
                
        if (myRank == 0) {
            if (m_deltaScoreUIType != DELTA_SCORE_UI.PLUS)
                m_deltaScoreUIType = DELTA_SCORE_UI.PLUS;
            
            deltaNumber_Plus.Show();
            deltaNumber_Minus.Hide();
            
            // Leader's lead over second place, so the sorted list must hold at least two entries
            // here. For 1200 against 1000 the value is 200.
            m_deltaScore_Cur = players[0].Score - players[1].Score;
            // A tie or negative gap keeps the last shown value, so equal scores of 1000 and 1000
            // still show the previous gap.
            if (m_deltaScore_Cur <= 0) {
                m_deltaScore_Cur = m_deltaScore_Prev;
            }

            deltaNumber_Plus.SetNumber(m_deltaScore_Cur);            
        } else {
            if (m_deltaScoreUIType != DELTA_SCORE_UI.MINUS)
                m_deltaScoreUIType = DELTA_SCORE_UI.MINUS;
            deltaNumber_Minus.Show();
            deltaNumber_Plus.Hide();

            // Distance to the leader. For a leader on 1500 and the player on 1100 the value is
            // 400.
            m_deltaScore_Cur = players[0].Score - players[myRank].Score;
            if (m_deltaScore_Cur <= 0) {
                m_deltaScore_Cur = m_deltaScore_Prev;
            }

            
            deltaNumber_Minus.SetNumber(m_deltaScore_Cur);
        }

        m_deltaScore_Prev = m_deltaScore_Cur;
    }

    private void UpdateRanking() {
        if (m_bMove == true) {
            m_tMove += Time.deltaTime;

            // Time is clamped to the length, so the last frame lands exactly on Next and movement
            // stops until the next re-sort.
            if (m_tMove > m_tMoveLength) {
                m_tMove = m_tMoveLength;
                m_bMove = false;
            }

            for (int iRank = 0; iRank < 4; iRank++) {
                if (m_bPlayLive[iRank] == true) {
                    // Uses -1 as the acceleration argument for both position and scale.
                    m_pos_Profile_Cur[iRank] = rsqFunc.Interpolation_Acc(m_pos_Profile_Prev[iRank], m_pos_Profile_Next[iRank], m_tMove, m_tMoveLength, -1);                
                    m_scale_Profile_Cur[iRank] = rsqFunc.Interpolation_Acc(m_scale_Profile_Prev[iRank], m_scale_Profile_Next[iRank], m_tMove, m_tMoveLength, -1);
                    userProfile[iRank].SetPos(m_pos_Profile_Cur[iRank]);
                    userProfile[iRank].SetScale(m_scale_Profile_Cur[iRank]);
                }

            }
            m_posMyRankGroup_Cur = rsqFunc.Interpolation_Acc(m_posMyRankGroup_Prev, m_posMyRankGroup_Next, m_tMove, m_tMoveLength, -1);
            // Moves by the difference from the current world position, so the group ends at the
            // eased point.
            myRankGroup.Translate(m_posMyRankGroup_Cur - myRankGroup.transform.position, Space.World);            
        }    
    }
}
