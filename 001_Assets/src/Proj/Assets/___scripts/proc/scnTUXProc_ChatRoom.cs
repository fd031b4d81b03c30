/*
 * Drives a difficulty picker for the client's own room, run as a state machine: ready, animating
 * in, live, animating out, live-out. StartLiveInAni first rebuilds the tab visuals with
 * ReloadMusicData, then queues the fade-in animations and enters ST_ANI_IN. Entering ST_ANI_IN or
 * ST_LIVE snapshots the room's difficulty, and ST_ANI_OUT writes that snapshot back unless the
 * music list reports a music change. A tab release writes the new difficulty to game data, save
 * data and the room, then redraws the tabs and refreshes the music list.
 */
using UnityEngine;

public class scnTUXProc_ChatRoomSelectMusic : rsqTUX_ProcBase
{
    // 유틸 구성
    public rsqTUX_GroupBase     group_BG                = null;
	public rsqTUX_GroupBase     difficultyTabGroup      = null;
    public scnTUXAddOn_ChatRoomMusicList musicList      = null;
    public rsqTUX_GroupBase     musicListGroup          = null;

    /// <summary>
    /// Indexed by casting BMS_DIFFICULTY to int, and the loops expect exactly three entries in each
    /// array.
    /// </summary>
    public rsqTUX_GroupBase[]   difficultyTabGroup_EachDiff = new rsqTUX_GroupBase[3];
    public rsqTUX_ButtonGroup[] buttonDifficultyTab     = new rsqTUX_ButtonGroup[3];

    private enum STATE
    {
        ST_READY,
        ST_ANI_IN,
        ST_LIVE,
        ST_ANI_OUT,
        ST_LIVE_OUT,
    }

    public rsqTUX_Graphic[]     difficultyImage_Off     = new rsqTUX_Graphic[3];
    public rsqTUX_Graphic[]     difficultyImage_On      = new rsqTUX_Graphic[3];
    /// <summary>
    /// For each tab, holds whichever of the On or Off image is currently shown. ReloadMusicData
    /// fills it and StartLiveInAni animates it, so it must be reloaded before the animations are
    /// built.
    /// </summary>
    private rsqTUX_Graphic[]    m_visibleDiffGraphic    = new rsqTUX_Graphic[3];
    /// <summary>
    /// Room difficulty captured on entering ST_ANI_IN or ST_LIVE. st_ani_out restores it to undo
    /// tab changes when no music change was made.
    /// </summary>
    private BMS_DIFFICULTY      m_prevDifficulty;

    public scnTUXProc_ChatRoomSelectMusic()
    {

    }

    protected override void InitializeProcState()
    {
        AddState((int)STATE.ST_READY, st_ready);
        AddState((int)STATE.ST_ANI_IN, st_ani_in);
        AddState((int)STATE.ST_LIVE, st_live);
        AddState((int)STATE.ST_ANI_OUT, st_ani_out);
        AddState((int)STATE.ST_LIVE_OUT, st_live_out);

        SetStartState((int)STATE.ST_READY);
    }

    private void st_ready()
    {

    }

    private void st_ani_in()
    {
        if (m_bFirstFrame)
        {
            AnyRoomUnit myRoom = AnyRoomList.I.GetRoomWithRID(rsqApplication.I.CLIENT.RID);
            // Snapshot on the first frame only, so later tab presses do not overwrite the value
            // that leaving may restore.
            m_prevDifficulty = myRoom.m_difficulty;
        }

        CalculateCustomAnimation(Time.deltaTime);

        if (m_bAniComplete)
        {
            // Loop animations are stopped before going live; a tab press resumes them later.
            Stop_AllLoopAni();
            ChangeObjState((int)STATE.ST_LIVE);
        }
    }

    private void st_live()
    {
        if (m_bFirstFrame)
        {
            AnyRoomUnit myRoom = AnyRoomList.I.GetRoomWithRID(rsqApplication.I.CLIENT.RID);
            // Taken again here because StartDirect jumps straight to ST_LIVE without passing
            // through ST_ANI_IN.
            m_prevDifficulty = myRoom.m_difficulty;

            InitButtonState();

            musicListGroup.Show();
        }

    }

    private void st_ani_out()
    {
        if (m_bFirstFrame)
        {
            // Only when the music list reports no change is the difficulty reverted; if the music
            // changed, the newly chosen difficulty stays on the room.
            if (musicList.IsChangeMusic() == false)
            {
                AnyRoomUnit myRoom = AnyRoomList.I.GetRoomWithRID(rsqApplication.I.CLIENT.RID);
                myRoom.m_difficulty = m_prevDifficulty;
            }
        }

        CalculateBasicAnimation_LiveOut(Time.deltaTime);

        if (m_bAniComplete)
        {
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }

    }

    private void st_live_out()
    {

    }


    public override void InitProc()
    {

    }

    public override void StartLiveInAni()
    {
        // 어차피 텍스트는 초기화 하나밖에 없다.
        ReloadMusicData();

        // 메인 그룹 :: 투명: 
        m_mainGroup.SetRelativeAlpha(0.0f);

        // 커스텀 연출
        ClearCustomAni();

        // The background fades from 0 to 1 while scaling from 0.05 to 1, starting at 0.2 and
        // lasting 0.3.
        AddCustomAni(rsqTUX_AnimationUnit.Create(group_BG)
            .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.2f, 0.3f), 0.0f, 1.0f)
            .AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.2f, 0.3f, -1.0f), 0.05f, 1.0f));

        float curTime = 0.5f;
        float timeLen = 0.3f;

        // Staggers the tabs by 0.1 each: tab 0 starts at 0.5, tab 1 at 0.6 and tab 2 at 0.7, each
        // lasting 0.3, so the last one ends at 1.0.
        for (int i = 0; i < 3; i++ )
        {
            AddCustomAni(rsqTUX_AnimationUnit.Create(m_visibleDiffGraphic[i])
                .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_AccCurve(curTime, timeLen, -1.0f), 0.0f, 1.0f));

            AddCustomAni(rsqTUX_AnimationUnit.Create(buttonDifficultyTab[i])
                .AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_AccCurve(curTime, timeLen, -1.0f), 0.0f, 1.0f));

            curTime += 0.1f;
        }

        // Cleared so that ST_ANI_IN waits for the animations just queued instead of a completion
        // flag left over from earlier.
        m_bAniComplete = false;

        ChangeObjState((int)STATE.ST_ANI_IN);
    }

    public override void StartLiveOutAni()
    {
        m_bAniComplete = false;
        ChangeObjState((int)STATE.ST_ANI_OUT);
    }

    public override void StartDirect()
    {
        ChangeObjState((int)STATE.ST_LIVE);
    }


    public override void ReadyProcData()
    {
        try
        {
            // All three tabs share one handler, which tells them apart by the sender it receives
            // in param[0].
            buttonDifficultyTab[(int)BMS_DIFFICULTY.EASY].SetEventCall(this.ButtonEvent_ChangeDifficulty);
            buttonDifficultyTab[(int)BMS_DIFFICULTY.NORMAL].SetEventCall(this.ButtonEvent_ChangeDifficulty);
            buttonDifficultyTab[(int)BMS_DIFFICULTY.HARD].SetEventCall(this.ButtonEvent_ChangeDifficulty);

            // 이건 음악 파일 리로드 및 UI 상태 변경에 관한 함수
            ReloadMusicData();
        }
        catch (System.Exception)
        {
        }

    }

    public override void ResumeProcData()
    {
        musicList.ResumeProcData();
    }

    private void ReloadMusicData()
    {
        AnyRoomUnit myRoom = AnyRoomList.I.GetRoomWithRID(rsqApplication.I.CLIENT.RID);
        // 뮤직 유닛 다시 로딩
        rsqFileMusicUnit unit = rsqFileMusicPack.I.GetMusicUnit(rsqGameData.I.GetMusicID());


        // 선택된 인덱스
        int selectIndex = (int)myRoom.m_difficulty;

        // 바뀌는 그래프 초기화
        m_visibleDiffGraphic[(int)BMS_DIFFICULTY.EASY] = null;
        m_visibleDiffGraphic[(int)BMS_DIFFICULTY.NORMAL] = null;
        m_visibleDiffGraphic[(int)BMS_DIFFICULTY.HARD] = null;

        // The tab group is unlocked for the per-tab changes and locked again at the end of the
        // loop.
        difficultyTabGroup.UnlockRender();
        // 이제 버튼 설정.
        for (int i = 0; i < 3; i++ )
        {
            buttonDifficultyTab[i].UnlockRender();
            buttonDifficultyTab[i].UnlockUI();
            buttonDifficultyTab[i].Show(true);

            // 난이도에 따라 다른 그래프 표시
            if (i == selectIndex)
            {
                // The tab matching the room's difficulty gets its On image and the On state. For
                // example, with NORMAL selected, only the NORMAL tab is on and the other two show
                // their Off images.
                difficultyImage_On[i].Show(true);
                difficultyImage_Off[i].Hide(true);

                buttonDifficultyTab[i].On();

                m_visibleDiffGraphic[i] = difficultyImage_On[i];
            }
            else
            {
                difficultyImage_On[i].Hide(true);
                difficultyImage_Off[i].Show(true);

                buttonDifficultyTab[i].Off();

                m_visibleDiffGraphic[i] = difficultyImage_Off[i];
            }
        }
        difficultyTabGroup.LockRender();
    }


    public void ButtonEvent_ChangeDifficulty(params object[] param)
    {
        // param[0] carries the sending button, and param[1] carries the touch state as a boxed
        // int.
        rsqTUX_ButtonGroup group = (rsqTUX_ButtonGroup)param[0];
        TOUCH_STATE state = (TOUCH_STATE)(int)param[1];

        if (state == TOUCH_STATE.UP)
        {
            // Stays EASY unless the sender matches the NORMAL or HARD tab.
            BMS_DIFFICULTY diff = BMS_DIFFICULTY.EASY;
            
            if (group == buttonDifficultyTab[(int)BMS_DIFFICULTY.NORMAL])
            {
                diff = BMS_DIFFICULTY.NORMAL;
            }
            else if (group == buttonDifficultyTab[(int)BMS_DIFFICULTY.HARD])
            {
                diff = BMS_DIFFICULTY.HARD;
            }

            // The same difficulty goes to game data, save data and the room so that all three
            // agree.
            rsqGameData.I.SetCurrentBMSDifficulty(diff);
            rsqFileSaveData.I.SetPlayingDifficulty(diff);

            // 이 정보를 온 유닛 수정으로 사용할 RID 의 UnitIndex 에 저장시켜 버린다.
            AnyRoomUnit myRoom = AnyRoomList.I.GetRoomWithRID(rsqApplication.I.CLIENT.RID);
            myRoom.m_difficulty = diff;

            // Redraws the tab images first, then resets the touch and lock state of every tab.
            ReloadMusicData();

            InitButtonState();

            // 상속받은 Resume 함수 사용시 음악 리로딩을 강제하므로 전용 함수만 사용하도록 한다.
            musicList.ResumeProcData();
            
            Resume_AllLoopAni();
        }
    }

    private void InitButtonState()
    {
        // Resets touch state and re-enables input and rendering for every tab. It runs on entering
        // ST_LIVE and after each difficulty change.
        for (int i = 0; i < buttonDifficultyTab.Length; i++ )
        {
            buttonDifficultyTab[i].InitTouchState();
            buttonDifficultyTab[i].UnlockUI();
            buttonDifficultyTab[i].UnlockRender();
            buttonDifficultyTab[i].Show();
        }
    }
}
