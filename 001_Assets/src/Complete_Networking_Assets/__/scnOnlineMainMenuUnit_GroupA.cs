/*
 * Drives an online menu panel where the player switches between a GLOBAL and a LOCAL mode and
 * confirms with a start button, animating every change with per-frame tweens. Initialize registers
 * five state functions with AddState, and those functions accumulate Time.deltaTime, so they are
 * expected to run once per frame: st_ready snaps everything to GLOBAL and hides it, On and Off
 * move the panel through its slide-in and slide-out states, and only st_live reads touches and
 * advances the tweens. SetMode is the single entry point for a mode change. It arms the text, bar,
 * thumbnail and circle tweens by filling parallel Prev/Next/Cur arrays indexed by ONLINE_MODE, and
 * the Update_ methods advance their timers and snap to the Next values when a duration runs out.
 * Callers poll IsSelected and GetSelectedMode, and Lock and Unlock gate touch input.
 */
using UnityEngine;

public class scnOnlineMainMenuUnit_GroupA : rsqUnity
{
    /// <summary>
    /// Mode selector. Its two values index every per-mode array in this class, and NUM gives their
    /// size. NUM is also m_curBtn's initial value, meaning no mode has been chosen yet.
    /// </summary>
    public enum ONLINE_MODE
    {
        GLOBAL = 0,
        LOCAL = 1,
        NUM
    };
    
    /// <summary>
    /// Indexes tagThumbPos: IN is where an entering thumbnail starts, CUR is where it rests, and
    /// OUT is where a leaving one ends.
    /// </summary>
    private enum THUMB_IMAGE_TAG
    {
        IN = 0,
        CUR,
        OUT,
        NUM,
    }

    /// <summary>
    /// The ordinal values of these states are the ids passed to AddState and ChangeObjState.
    /// st_ready passes the literal 1, which matches ST_LIVE_HIDE only while this order is kept.
    /// </summary>
    private enum STATE
    {
        ST_READY,
        ST_LIVE_HIDE,
        ST_LIVE_IN,
        ST_LIVE,
        ST_LIVE_OUT
    }

    public rsqSceneSystem sceneSystem;
    public scnOnlineMainMenu_Master mainMenu;

    public rsqMainBGManager bgManager;
    public rsqUIButtonController buttonStart;
    public Color colorNormal;

    /// <summary>
    /// Thumbnail roots and their meshes, one per mode. The group is moved, while the mesh is shown,
    /// hidden and faded.
    /// </summary>
    public Transform[] thumbGroup = new Transform[(int)ONLINE_MODE.NUM];
    public rsqMeshController[] thumbImage = new rsqMeshController[(int)ONLINE_MODE.NUM];
    /// <summary>
    /// Three thumbnail anchor tags indexed by THUMB_IMAGE_TAG; InitTagAndSceneObject moves them to
    /// screen-relative positions at startup.
    /// </summary>
    public rsqTagController[] tagThumbPos = new rsqTagController[(int)THUMB_IMAGE_TAG.NUM];
    /// <summary>
    /// Durations of the thumbnail slide in and slide out, compared against accumulated
    /// Time.deltaTime.
    /// </summary>
    public float thumbLiveInTime = 0.6f;
    public float thumbLiveOutTime = 0.4f;
    /// <summary>
    /// Thumbnail IN and OUT anchors as fractions of screen width. With a width of 1280, -0.3 puts
    /// the IN anchor 384 pixels left of the screen's left edge; CUR sits on the edge itself.
    /// </summary>
    public float tagThumbScreenPosX_In = -0.3f;
    public float tagThumbScreenPosX_Out = -0.5f;

    public rsqUIButtonController buttonGlobal;
    public rsqUIButtonController buttonLocal;
    public rsqMeshController[] modeText = new rsqMeshController[(int)ONLINE_MODE.NUM];
    public Color[] colorSelected = new Color[(int)ONLINE_MODE.NUM];
    public Transform[] modeTextGroup = new Transform[(int)ONLINE_MODE.NUM];
    public Transform[] modeBarGroup = new Transform[(int)ONLINE_MODE.NUM];
    public rsqMeshController[] modeBar = new rsqMeshController[(int)ONLINE_MODE.NUM];
    public rsqTagController[] tagTextGroup = new rsqTagController[(int)ONLINE_MODE.NUM];
    public rsqTagController[] tagBarOut = new rsqTagController[(int)ONLINE_MODE.NUM];
    /// <summary>
    /// Text anchors go to 0.95 of screen width and bar out-anchors to 1.3, so a retracted bar waits
    /// beyond the right edge.
    /// </summary>
    public float tagTextScreenPosX = 0.95f;
    public float tagBarOutScreenPosX = 1.3f;
    /// <summary>
    /// Target text scales for the chosen mode and the other mode. The Acc values are passed as the
    /// acceleration argument of rsqFunc.Interpolation_Acc for the grow and shrink tweens.
    /// </summary>
    public float scaleSelected = 1.0f;
    public float scaleNonSelected = 0.8f;
    public float scaleAccSelecting = -1.0f;
    public float scaleAccNonSelecting = 1.0f;

    /// <summary>
    /// Durations of the text scale tweens and bar slides, for selecting and for deselecting.
    /// </summary>
    public float textScaleTimeIn = 0.5f;
    public float textScaleTimeOut = 0.3f;
    public float barMoveInTime = 0.7f;
    public float barMoveOutTime = 0.4f;
    /// <summary>
    /// Period of the bar's alpha pulse and its range; SetBarAlphaAnimation maps a sine wave between
    /// barAlphaLiveMin and barAlphaLiveMax.
    /// </summary>
    public float barLiveHighlightTime = 1.2f;
    public float barAlphaLiveMax = 1.0f;
    public float barAlphaLiveMin = 0.7f;
    /// <summary>
    /// Acceleration arguments for the bar sliding in and sliding out.
    /// </summary>
    public float barAccIn = -1.0f;
    public float barAccOut = 1.0f;

    /// <summary>
    /// Starts at NUM, so the first SetMode call always counts as a change. Indexing per-mode arrays
    /// with it before st_ready has run would go out of range.
    /// </summary>
    private ONLINE_MODE m_curBtn = ONLINE_MODE.NUM;
    /// <summary>
    /// Text tween state per mode: an active flag, elapsed time, duration, acceleration, and
    /// Prev/Next/Cur triples for scale and color. Cur holds the last applied value, so a new tween
    /// starts from wherever the previous one stopped.
    /// </summary>
    private bool[] m_bTBtn_Ani = new bool[(int)ONLINE_MODE.NUM];
    private float[] m_tTBtn = new float[(int)ONLINE_MODE.NUM];
    private float[] m_tTBtn_Length = new float[(int)ONLINE_MODE.NUM];
    private float[] m_accTBtn = new float[(int)ONLINE_MODE.NUM];
    private float[] m_TBtn_PrevScale = new float[(int)ONLINE_MODE.NUM];
    private float[] m_TBtn_NextScale = new float[(int)ONLINE_MODE.NUM];
    private Vector3[] m_TBtn_CurScale = new Vector3[(int)ONLINE_MODE.NUM];
    private Color[] m_TBtn_PrevColor = new Color[(int)ONLINE_MODE.NUM];
    private Color[] m_TBtn_NextColor = new Color[(int)ONLINE_MODE.NUM];
    private Color[] m_TBtn_CurColor = new Color[(int)ONLINE_MODE.NUM];

    /// <summary>
    /// Bar tween state per mode. HideAfterAni marks a slide-out whose bar is hidden when it ends,
    /// and m_tBarHighlight drives the separate alpha pulse.
    /// </summary>
    private bool[] m_bBar_Ani = new bool[(int)ONLINE_MODE.NUM];
    private bool[] m_bBar_HideAfterAni = new bool[(int)ONLINE_MODE.NUM];
    private float[] m_tBarMove = new float[(int)ONLINE_MODE.NUM];
    private float[] m_tBarMove_Length = new float[(int)ONLINE_MODE.NUM];
    private float[] m_tBarHighlight = new float[(int)ONLINE_MODE.NUM];
    private float[] m_accBarMove = new float[(int)ONLINE_MODE.NUM];

    private Vector3[] m_bar_PrevPos = new Vector3[(int)ONLINE_MODE.NUM];
    private Vector3[] m_bar_NextPos = new Vector3[(int)ONLINE_MODE.NUM];
    private Vector3[] m_bar_CurPos = new Vector3[(int)ONLINE_MODE.NUM];
    private float[] m_bar_PrevAlpha = new float[(int)ONLINE_MODE.NUM];
    private float[] m_bar_NextAlpha = new float[(int)ONLINE_MODE.NUM];
    private float[] m_bar_CurAlpha = new float[(int)ONLINE_MODE.NUM];
    private float[] m_bar_HighlightParam = new float[(int)ONLINE_MODE.NUM];

    /// <summary>
    /// Thumbnail tween state per mode, laid out the same way as the bar state.
    /// </summary>
    private bool[] m_bThumbAni = new bool[(int)ONLINE_MODE.NUM];
    private bool[] m_bThumb_HideAfterAni = new bool[(int)ONLINE_MODE.NUM];
    private float[] m_tThumb = new float[(int)ONLINE_MODE.NUM];
    private float[] m_tThumb_Length = new float[(int)ONLINE_MODE.NUM];
    private float[] m_accThumb = new float[(int)ONLINE_MODE.NUM];
    private float[] m_thumb_PrevAlpha = new float[(int)ONLINE_MODE.NUM];
    private float[] m_thumb_NextAlpha = new float[(int)ONLINE_MODE.NUM];
    private float[] m_thumb_CurAlpha = new float[(int)ONLINE_MODE.NUM];
    private Vector3[] m_thumb_PrevPos = new Vector3[(int)ONLINE_MODE.NUM];
    private Vector3[] m_thumb_NextPos = new Vector3[(int)ONLINE_MODE.NUM];
    private Vector3[] m_thumb_CurPos = new Vector3[(int)ONLINE_MODE.NUM];
    
    public rsqMeshController circleBG_Large;
    public rsqMeshController circleBG_Small;
    public Transform circleGroup;
    /// <summary>
    /// particleBG_Selected emits only for the chosen mode; particleButtonSelect bursts when a mode
    /// is confirmed.
    /// </summary>
    public rsqParticleGroupController[] particleBG_Selected = new rsqParticleGroupController[(int)ONLINE_MODE.NUM];
    public rsqParticleGroupController[] particleButtonSelect = new rsqParticleGroupController[(int)ONLINE_MODE.NUM];

    /// <summary>
    /// Color tween for the two background circles, with one timer shared by both.
    /// </summary>
    private bool m_bCircleAni = false;
    private float m_tCircleAni = 0.0f;
    private float m_tCircleAni_Length = 1.0f;
    public float circleAniChangeTime = 0.6f;

    /// <summary>
    /// Indexed by circle, not by mode: slot 0 (ONLINE_MODE.GLOBAL) holds the large circle's color
    /// and slot 1 (LOCAL) holds the small circle's color.
    /// </summary>
    private Color[] m_circle_PrevColor = new Color[2];
    private Color[] m_circle_NextColor = new Color[2];
    private Color[] m_circle_CurColor = new Color[2];

    /// <summary>
    /// Per-mode target colors: the background color handed to bgManager, and the colors of the two
    /// circles.
    /// </summary>
    public Color[] colorBG = new Color[(int)ONLINE_MODE.NUM];
    public Color[] colorCircleBG_Large = new Color[(int)ONLINE_MODE.NUM];
    public Color[] colorCircleBG_Small = new Color[(int)ONLINE_MODE.NUM];

    public Transform menuParticleGroup;

    public Transform groupLeftSide;
    public Transform groupRightSide;
    public rsqTagController tagPos_LeftSide_In;
    public rsqTagController tagPos_LeftSide_Out;
    public rsqTagController tagPos_RightSide_In;
    public rsqTagController tagPos_RightSide_Out;
    /// <summary>
    /// One duration used for both the slide-in and the slide-out of the side groups.
    /// </summary>
    public float timeMoveGroupInOut = 0.7f;
    /// <summary>
    /// Slide parameter for the left and right groups: 0 places them at the In tags and 1 at the Out
    /// tags, while active objects fade with 1 minus this value.
    /// </summary>
    private float m_tMoveGroup = 0.0f;
    private float m_itpGroup_Cur = 0.0f;
    private float m_itpGroup_Prev = 0.0f;
    private float m_itpGroup_Next = 0.0f;

    /// <summary>
    /// m_bSelected is set when the player confirms a mode and stays set until Unlock or re-entry
    /// into st_live. m_bLock blocks touch handling in st_live but not the animations.
    /// </summary>
    private bool m_bSelected;
    private bool m_bLock;

    /// <summary>
    /// Registers the states, resets the touch state of the three buttons, lays out tags and
    /// objects, and starts in ST_READY.
    /// </summary>
    protected override void Initialize()
    {
        AddState((int)STATE.ST_READY,           new STATE_FUNC(st_ready));
        AddState((int)STATE.ST_LIVE_HIDE,       new STATE_FUNC(st_live_hide));
        AddState((int)STATE.ST_LIVE_IN,         new STATE_FUNC(st_live_in));
        AddState((int)STATE.ST_LIVE,            new STATE_FUNC(st_live));
        AddState((int)STATE.ST_LIVE_OUT,        new STATE_FUNC(st_live_out));

        buttonStart.InitTouchState();
        buttonGlobal.InitTouchState();
        buttonLocal.InitTouchState();
        InitTagAndSceneObject();
        SetStartState((int)STATE.ST_READY);
    }

    /// <summary>
    /// One-shot setup: puts the panel in its resting GLOBAL-selected layout, hides all of it, and
    /// moves on to ST_LIVE_HIDE.
    /// </summary>
    private void st_ready()
    {
        // A value of 1 means the side groups count as fully out.
        m_itpGroup_Cur = 1.0f;
 
        // SetMode ignores a repeat of the current mode, so choosing LOCAL first makes GLOBAL a
        // real change. Afterwards GLOBAL holds the selected scale and color as its Next values and
        // LOCAL holds the non-selected ones, which the loop below applies at once.
        SetMode(ONLINE_MODE.LOCAL);
        SetMode(ONLINE_MODE.GLOBAL);
        // Places the GLOBAL thumbnail directly at the CUR anchor at full alpha, overriding the
        // slide-in that SetMode just armed.
        m_thumb_CurPos[(int)ONLINE_MODE.GLOBAL] = tagThumbPos[(int)THUMB_IMAGE_TAG.CUR].GetPosition();
        m_thumb_PrevPos[(int)ONLINE_MODE.GLOBAL] = m_thumb_CurPos[(int)ONLINE_MODE.GLOBAL];
        m_thumb_NextPos[(int)ONLINE_MODE.GLOBAL] = m_thumb_CurPos[(int)ONLINE_MODE.GLOBAL];
        thumbGroup[(int)ONLINE_MODE.GLOBAL].transform.Translate(m_thumb_CurPos[(int)ONLINE_MODE.GLOBAL] - thumbGroup[(int)ONLINE_MODE.GLOBAL].transform.position);
        m_thumb_CurAlpha[(int)ONLINE_MODE.GLOBAL] = 1.0f;
        m_thumb_PrevAlpha[(int)ONLINE_MODE.GLOBAL] = m_thumb_CurAlpha[(int)ONLINE_MODE.GLOBAL];
        m_thumb_NextAlpha[(int)ONLINE_MODE.GLOBAL] = m_thumb_CurAlpha[(int)ONLINE_MODE.GLOBAL];

        // The circle colors snap to GLOBAL's large and small colors. The slot named LOCAL is the
        // small circle here, not the LOCAL mode.
        m_circle_CurColor[(int)ONLINE_MODE.GLOBAL] = colorCircleBG_Large[(int)ONLINE_MODE.GLOBAL];
        m_circle_CurColor[(int)ONLINE_MODE.LOCAL] = colorCircleBG_Small[(int)ONLINE_MODE.GLOBAL];
        m_circle_NextColor[(int)ONLINE_MODE.GLOBAL] = m_circle_CurColor[(int)ONLINE_MODE.GLOBAL];
        m_circle_NextColor[(int)ONLINE_MODE.LOCAL] = m_circle_CurColor[(int)ONLINE_MODE.LOCAL];
        m_circle_PrevColor[(int)ONLINE_MODE.GLOBAL] = m_circle_CurColor[(int)ONLINE_MODE.GLOBAL];
        m_circle_PrevColor[(int)ONLINE_MODE.LOCAL] = m_circle_CurColor[(int)ONLINE_MODE.LOCAL];
        circleBG_Large.SetColor(m_circle_CurColor[(int)ONLINE_MODE.GLOBAL]);
        circleBG_Small.SetColor(m_circle_CurColor[(int)ONLINE_MODE.LOCAL]);

        // Skips the tweens SetMode started: each text jumps to its Next scale and color, and each
        // bar goes to its out anchor at alpha 0.
        for (int i = 0; i < (int)ONLINE_MODE.NUM; i++)
        {
            m_TBtn_PrevScale[i] = m_TBtn_NextScale[i];
            m_TBtn_CurScale[i].x = m_TBtn_NextScale[i];
            m_TBtn_CurScale[i].y = m_TBtn_NextScale[i];
            m_TBtn_CurScale[i].z = m_TBtn_NextScale[i];
            modeTextGroup[i].localScale = m_TBtn_CurScale[i];
            m_TBtn_PrevColor[i] = m_TBtn_NextColor[i];
            m_TBtn_CurColor[i] = m_TBtn_PrevColor[i];
            modeText[i].SetColor(m_TBtn_CurColor[i]);

            m_bar_CurAlpha[i] = 0.0f;
            m_bar_CurPos[i] = tagBarOut[i].GetPosition();
            m_bar_PrevPos[i] = m_bar_NextPos[i];
            m_bar_CurAlpha[i] = 0.0f;
            m_bar_PrevAlpha[i] = m_bar_CurAlpha[i];
            modeBarGroup[i].transform.Translate(m_bar_CurPos[i] - modeBarGroup[i].transform.position);
            modeBar[i].SetAlpha(m_bar_CurAlpha[i]);
        }

        // Everything just configured stays hidden until On leads to ST_LIVE_IN.
        HideAll();
        ChangeObjState(1);      // ready -> live_hide
    }

    /// <summary>
    /// Parked state: on entry it hides everything and moves both side groups to their Out tags,
    /// then idles until On is called.
    /// </summary>
    private void st_live_hide()
    {
        if (m_bFirstFrame)
        {
            HideAll();
            m_itpGroup_Cur = 1.0f;
            groupLeftSide.Translate(tagPos_LeftSide_Out.GetPosition() - groupLeftSide.position);
            groupRightSide.Translate(tagPos_RightSide_Out.GetPosition() - groupRightSide.position);
        }
    }

    /// <summary>
    /// Slide-in: eases the group parameter from its value on entry down to 0 over
    /// timeMoveGroupInOut while fading the active objects up. Because it starts from the current
    /// value, an On during ST_LIVE_OUT reverses from mid-way, although the full duration is used
    /// again.
    /// </summary>
    private void st_live_in()
    {
        if (m_bFirstFrame)
        {
            m_itpGroup_Prev = m_itpGroup_Cur;
            m_itpGroup_Next = 0.0f;
            m_tMoveGroup = 0.0f;

            // Active objects start transparent so they fade in together with the slide.
            Show_ActiveObject();
            SetAlpha_ActiveObject(0.0f);
        }

        m_tMoveGroup += Time.deltaTime;
        if (m_tMoveGroup < timeMoveGroupInOut)
        {
            // Example: entering from fully out, Prev is 1 and Next is 0. The groups travel from
            // the Out tags to the In tags, and the alpha 1 - m_itpGroup_Cur rises from 0 to 1.
            m_itpGroup_Cur = rsqFunc.Interpolation_Acc(m_itpGroup_Prev, m_itpGroup_Next, m_tMoveGroup, timeMoveGroupInOut, -1.0f);
            Vector3 posLeft = rsqFunc.Interpolation(tagPos_LeftSide_In.GetPosition(), tagPos_LeftSide_Out.GetPosition(), m_itpGroup_Cur, 1.0f);
            Vector3 posRight = rsqFunc.Interpolation(tagPos_RightSide_In.GetPosition(), tagPos_RightSide_Out.GetPosition(), m_itpGroup_Cur, 1.0f);
            groupLeftSide.Translate(posLeft - groupLeftSide.position);
            groupRightSide.Translate(posRight - groupRightSide.position);
            SetAlpha_ActiveObject(1.0f - m_itpGroup_Cur);
        }
        else
        {
            // Once the time is up, snap exactly to the In tags and full alpha so the last partial
            // step leaves no offset, then go live.
            groupLeftSide.Translate(tagPos_LeftSide_In.GetPosition() - groupLeftSide.position);
            groupRightSide.Translate(tagPos_RightSide_In.GetPosition() - groupRightSide.position);
            SetAlpha_ActiveObject(1.0f);
            ChangeObjState((int)STATE.ST_LIVE);
        }
    }

	/// <summary>
	/// Interactive state: advances the three tween sets each frame and, unless locked, handles at
	/// most one button release per frame, checking GLOBAL, then LOCAL, then start.
	/// </summary>
	private void st_live()
	{
        if (m_bFirstFrame)
        {
            // Refreshes each button's touch area now that the side groups have reached their In
            // positions, and clears any touch left over from before.
            buttonStart.SetProjectTouchArea();
            buttonGlobal.SetProjectTouchArea();
            buttonLocal.SetProjectTouchArea();
            buttonStart.InitTouchState();
            buttonGlobal.InitTouchState();
            buttonLocal.InitTouchState();
            
            // A fresh entry forgets any earlier confirmation.
            m_bSelected = false;
        }

        Update_TextButtonAnimation();
        Update_ThumbAnimation();
        Update_CircleAnimation();

        if (!m_bLock)
        {
            // Tapping the current mode's button confirms it; tapping the other mode's button
            // switches the mode without confirming.
            if (buttonGlobal.GetButtonTouchState() == TOUCH_STATE.UP)
            {
                // Clearing the touch state consumes the release so the next frame does not handle
                // it again.
                buttonGlobal.InitTouchState();
                if (m_curBtn == ONLINE_MODE.GLOBAL)
                {
                    particleButtonSelect[(int)m_curBtn].Emit();

                    m_bSelected = true;
                }
                else
                {
                    SetMode(ONLINE_MODE.GLOBAL);
                }
            }
            else if (buttonLocal.GetButtonTouchState() == TOUCH_STATE.UP)
            {
                buttonLocal.InitTouchState();
                if (m_curBtn == ONLINE_MODE.LOCAL)
                {
                    particleButtonSelect[(int)m_curBtn].Emit();

                    m_bSelected = true;
                }
                else
                {
                    SetMode(ONLINE_MODE.LOCAL);
                }
            }
            else if(buttonStart.GetButtonTouchState()==TOUCH_STATE.UP)
            {
                // The start button always confirms whichever mode is current.
                buttonStart.InitTouchState();
                particleButtonSelect[(int)m_curBtn].Emit();

                m_bSelected = true;
            }
        }
	}

    /// <summary>
    /// Slide-out: mirrors st_live_in, moving toward 1 (the Out tags) and fading down, and ends in
    /// ST_LIVE_HIDE. On the entry frame it only records the starting values, so the timer starts
    /// advancing on the following frame.
    /// </summary>
    private void st_live_out()
    {
        if (m_bFirstFrame)
        {
            m_itpGroup_Prev = m_itpGroup_Cur;
            m_itpGroup_Next = 1.0f;
            m_tMoveGroup = 0.0f;

            Show_ActiveObject();
            SetAlpha_ActiveObject(1.0f);
        }
        else
        {
            m_tMoveGroup += Time.deltaTime;
            if (m_tMoveGroup < timeMoveGroupInOut)
            {
                m_itpGroup_Cur = rsqFunc.Interpolation_Acc(m_itpGroup_Prev, m_itpGroup_Next, m_tMoveGroup, timeMoveGroupInOut, -1.0f);
                Vector3 posLeft = rsqFunc.Interpolation(tagPos_LeftSide_In.GetPosition(), tagPos_LeftSide_Out.GetPosition(), m_itpGroup_Cur, 1.0f);
                Vector3 posRight = rsqFunc.Interpolation(tagPos_RightSide_In.GetPosition(), tagPos_RightSide_Out.GetPosition(), m_itpGroup_Cur, 1.0f);
                groupLeftSide.Translate(posLeft - groupLeftSide.position);
                groupRightSide.Translate(posRight - groupRightSide.position);
                SetAlpha_ActiveObject(1.0f - m_itpGroup_Cur);
            }
            else
            {
                // Snap to the Out tags and zero alpha before parking in ST_LIVE_HIDE.
                groupLeftSide.Translate(tagPos_LeftSide_Out.GetPosition() - groupLeftSide.position);
                groupRightSide.Translate(tagPos_RightSide_Out.GetPosition() - groupRightSide.position);
                SetAlpha_ActiveObject(0.0f);
                ChangeObjState((int)STATE.ST_LIVE_HIDE);
            }
        }
    }

	/// <summary>
	/// Re-enables input and clears the confirmation, so a caller that has already acted on
	/// IsSelected does not see it again after unlocking.
	/// </summary>
	public void Unlock()
	{
		m_bLock = false;
		m_bSelected = false;
	}

	/// <summary>
	/// Blocks touch handling in st_live; the tweens keep running.
	/// </summary>
	public void Lock()
	{
		m_bLock = true;
	}

	/// <summary>
	/// True after the player confirmed a mode in st_live; reset by Unlock and on entry to ST_LIVE.
	/// </summary>
	public bool IsSelected()
	{
		return m_bSelected;
	}

    /// <summary>
    /// Returns the current mode, whether or not it has been confirmed.
    /// </summary>
    public ONLINE_MODE GetSelectedMode()
    {
        return m_curBtn;
    }

    /// <summary>
    /// Converts the screen-relative layout into world positions for every tag and group, each at
    /// that object's own depth, then places the objects at their starting anchors. Example: with
    /// SCREEN_WIDTH 1280, the left Out tag lands at screen x -384 and the right Out tag at 1664,
    /// both at half screen height.
    /// </summary>
    private void InitTagAndSceneObject()
    {
        Vector3 leftOn = rsqFunc.ScreenPosToWorldPos(new Vector2(0.0f, 0.5f*rsqDefine.SCREEN_HEIGHT), tagPos_LeftSide_In.GetPosition().z);
        Vector3 leftOut = rsqFunc.ScreenPosToWorldPos(new Vector2(-0.3f * rsqDefine.SCREEN_WIDTH, 0.5f * rsqDefine.SCREEN_HEIGHT), tagPos_LeftSide_Out.GetPosition().z);
        // The z from the conversion is replaced with the tag's own z, so only x and y come from
        // the screen point.
        leftOn.z = tagPos_LeftSide_In.GetPosition().z;
        leftOut.z = tagPos_LeftSide_Out.GetPosition().z;

        tagPos_LeftSide_In.SetPos(leftOn);
        tagPos_LeftSide_Out.SetPos(leftOut);

        Vector3 rightOn = rsqFunc.ScreenPosToWorldPos(new Vector2(rsqDefine.SCREEN_WIDTH, 0.5f * rsqDefine.SCREEN_HEIGHT), tagPos_RightSide_In.GetPosition().z);
        Vector3 rightOut = rsqFunc.ScreenPosToWorldPos(new Vector2(1.3f * rsqDefine.SCREEN_WIDTH, 0.5f * rsqDefine.SCREEN_HEIGHT), tagPos_RightSide_Out.GetPosition().z);
        rightOn.z = tagPos_RightSide_In.GetPosition().z;
        rightOut.z = tagPos_RightSide_Out.GetPosition().z;
        
        tagPos_RightSide_In.SetPos(rightOn);
        tagPos_RightSide_Out.SetPos(rightOut);

        // The side groups start at their In tags; st_ready and st_live_hide move them out later.
        groupLeftSide.Translate(tagPos_LeftSide_In.GetPosition() - groupLeftSide.position);
        groupRightSide.Translate(tagPos_RightSide_In.GetPosition() - groupRightSide.position);

        // One screen x is computed from the first tag's depth and shared by all text and bar-out
        // tags. Each tag keeps its own y and z, so only its x changes.
        Vector3 textOn = rsqFunc.ScreenPosToWorldPos(new Vector2(tagTextScreenPosX * rsqDefine.SCREEN_WIDTH, 0.5f * rsqDefine.SCREEN_HEIGHT), tagTextGroup[0].GetPosition().z);
        Vector3 barOut = rsqFunc.ScreenPosToWorldPos(new Vector2(tagBarOutScreenPosX * rsqDefine.SCREEN_WIDTH, 0.5f * rsqDefine.SCREEN_HEIGHT), tagBarOut[0].GetPosition().z);
        for (int i = 0; i < tagTextGroup.Length; i++)
        {
            tagTextGroup[i].transform.Translate(new Vector3(textOn.x, tagTextGroup[i].transform.position.y, tagTextGroup[i].transform.position.z) - tagTextGroup[i].transform.position);
            tagBarOut[i].transform.Translate(new Vector3(barOut.x, tagBarOut[i].transform.position.y, tagBarOut[i].transform.position.z) - tagBarOut[i].transform.position);
        }
        
		// Thumbnail anchors: IN at tagThumbScreenPosX_In, CUR at the left edge, OUT at
		// tagThumbScreenPosX_Out. The indices 0, 1 and 2 match THUMB_IMAGE_TAG.
		Vector3 thumbIn = rsqFunc.ScreenPosToWorldPos(new Vector2(tagThumbScreenPosX_In * rsqDefine.SCREEN_WIDTH, 0.5f * rsqDefine.SCREEN_HEIGHT), tagThumbPos[0].GetPosition().z);
		Vector3 thumbCur = rsqFunc.ScreenPosToWorldPos(new Vector2(0.0f, 0.5f * rsqDefine.SCREEN_HEIGHT), tagThumbPos[1].GetPosition().z);
		Vector3 thumbOut = rsqFunc.ScreenPosToWorldPos(new Vector2(tagThumbScreenPosX_Out * rsqDefine.SCREEN_WIDTH, 0.5f * rsqDefine.SCREEN_HEIGHT), tagThumbPos[2].GetPosition().z);
		tagThumbPos[0].transform.Translate(thumbIn - tagThumbPos[0].GetPosition());
		tagThumbPos[1].transform.Translate(thumbCur - tagThumbPos[1].GetPosition());
		tagThumbPos[2].transform.Translate(thumbOut - tagThumbPos[2].GetPosition());

        // The start button is placed on the CUR anchor, where the selected thumbnail comes to
        // rest.
        buttonStart.SetPos(tagThumbPos[(int)THUMB_IMAGE_TAG.CUR].transform.position);
        buttonStart.SetProjectTouchArea();

        // Texts are shown at their anchors at scale 1; bars are hidden at their out anchors with
        // alpha 0.
        for (int i = 0; i < tagTextGroup.Length; i++)
        {
            modeTextGroup[i].transform.position = tagTextGroup[i].GetPosition();		// tag로 위치 조정하기
            modeTextGroup[i].localScale = Vector3.one;
            modeText[i].enabled = true;
            modeText[i].Show();
            modeBarGroup[i].transform.Translate(tagBarOut[i].GetPosition() - modeBarGroup[i].transform.position);
            modeBar[i].Hide();
            m_bar_CurAlpha[i] = 0.0f;
            m_bar_CurPos[i] = tagBarOut[i].GetPosition();
        }

        buttonGlobal.SetProjectTouchArea();
        buttonLocal.SetProjectTouchArea();
        
        // Thumbnails wait hidden and transparent at the IN anchor.
        for (int i = 0; i < thumbImage.Length; i++)
        {
            m_thumb_CurAlpha[i] = 0.0f;
            m_thumb_CurPos[i] = tagThumbPos[(int)THUMB_IMAGE_TAG.IN].GetPosition();
            thumbGroup[i].transform.Translate(tagThumbPos[(int)THUMB_IMAGE_TAG.IN].GetPosition() - thumbGroup[i].transform.position);
            thumbImage[i].Hide();
        }

        for (int i = 0; i < m_tBarHighlight.Length; i++)
        {
            m_tBarHighlight[i] = 0.0f;
        }

        // The circles start as transparent white; st_ready then sets them to GLOBAL's colors.
        m_circle_CurColor[(int)ONLINE_MODE.GLOBAL] = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        m_circle_CurColor[(int)ONLINE_MODE.LOCAL] = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        circleBG_Large.SetColor(m_circle_CurColor[0]);
        circleBG_Small.SetColor(m_circle_CurColor[1]);

        // The circle group is moved to the screen's left edge and the menu particles to its right
        // edge, both keeping their own y and z.
        Vector3 circleLeft = rsqFunc.ScreenPosToWorldPos(new Vector2(0.0f, 0.5f * rsqDefine.SCREEN_HEIGHT), circleGroup.position.z);
        circleLeft.y = circleGroup.position.y;
        circleLeft.z = circleGroup.position.z;
        circleGroup.transform.Translate(circleLeft - circleGroup.transform.position);

        Vector3 menuParticle = rsqFunc.ScreenPosToWorldPos(new Vector2(rsqDefine.SCREEN_WIDTH, 0.5f * rsqDefine.SCREEN_HEIGHT), menuParticleGroup.position.z);
        menuParticle.y = menuParticleGroup.position.y;
        menuParticle.z = menuParticleGroup.position.z;
        menuParticleGroup.transform.Translate(menuParticle - menuParticleGroup.transform.position);
    }

    /// <summary>
    /// Single entry point for a mode change; repeating the current mode does nothing. It retargets
    /// the text, bar, thumbnail and circle tweens, requests the new background color from bgManager
    /// with a delay argument of 0.7, and keeps only the new mode's background particles emitting.
    /// </summary>
    private void SetMode(ONLINE_MODE btnType)
    {
        if (m_curBtn != btnType)
        {
            m_curBtn = btnType;
            SetTextButtonActive(m_curBtn);
            SetThumbActive(m_curBtn);
            SetCircleAnimation(m_curBtn);
            bgManager.SetBGColorDelayed(colorBG[(int)m_curBtn], 0.7f);
            for (int i = 0; i < particleBG_Selected.Length; i++)
            {
                if (i == (int)btnType)
                {
                    particleBG_Selected[i].Emit();
                }
                else
                {
                    particleBG_Selected[i].Stop();
                }
            }
        }
    }

    /// <summary>
    /// Restarts every mode's text tween from its current scale and color. It slides the chosen
    /// mode's bar in toward its text, while a visible bar of the other mode slides out and is
    /// hidden at the end.
    /// </summary>
    private void SetTextButtonActive(ONLINE_MODE btnType)
    {
        for (int i = 0; i < (int)ONLINE_MODE.NUM; i++)
        {
            m_tTBtn[i] = 0.0f;
            m_bTBtn_Ani[i] = true;      // 모든 버튼 다 애니메이션 진행함 (non-selected 버튼은 같은 scale로 해서 시각화 해주기 위해)
            if (i == (int)btnType)
            {
                m_tTBtn_Length[i] = textScaleTimeIn;
                m_accTBtn[i] = scaleAccSelecting;
                m_TBtn_PrevScale[i] = m_TBtn_CurScale[i].x;
                m_TBtn_NextScale[i] = scaleSelected;
                m_TBtn_PrevColor[i] = m_TBtn_CurColor[i];
                m_TBtn_NextColor[i] = colorSelected[i];

                // A hidden bar is reset to its out anchor at alpha 0 before sliding in; a visible
                // bar, possibly mid slide-out, reverses from where it is.
                if (!modeBar[i].IsVisible())
                {
                    m_bar_CurAlpha[i] = 0.0f;
                    m_bar_CurPos[i] = tagBarOut[i].GetPosition();
                    modeBar[i].enabled = true;
                    modeBar[i].Show();
                }
                m_bBar_Ani[i] = true;
                m_bBar_HideAfterAni[i] = false;
                m_tBarMove[i] = 0.0f;
                m_tBarMove_Length[i] = barMoveInTime;
                m_bar_PrevPos[i] = m_bar_CurPos[i];
                m_bar_NextPos[i] = tagTextGroup[i].GetPosition();
                m_bar_PrevAlpha[i] = m_bar_CurAlpha[i];
                m_bar_NextAlpha[i] = 1.0f;
                m_accBarMove[i] = barAccIn;
            }
            else
            {
                m_tTBtn_Length[i] = textScaleTimeOut;
                m_accTBtn[i] = scaleAccNonSelecting;
                m_TBtn_PrevScale[i] = m_TBtn_CurScale[i].x;
                m_TBtn_NextScale[i] = scaleNonSelected;
                m_TBtn_PrevColor[i] = m_TBtn_CurColor[i];
                m_TBtn_NextColor[i] = colorNormal;

                // An already hidden bar needs no slide-out and keeps its current tween flags.
                if (modeBar[i].IsVisible())
                {
                    m_bBar_Ani[i] = true;
                    m_bBar_HideAfterAni[i] = true;
                    m_tBarMove[i] = 0.0f;
                    m_tBarMove_Length[i] = barMoveOutTime;
                    m_bar_PrevPos[i] = m_bar_CurPos[i];
                    m_bar_NextPos[i] = tagBarOut[i].GetPosition();
                    m_bar_PrevAlpha[i] = m_bar_CurAlpha[i];
                    m_bar_NextAlpha[i] = 0.0f;
                    m_accBarMove[i] = barAccOut;
                }
            }
        }

        // Applying frame zero now makes the new start values visible before the next Update_ call.
        SetTextButtonAnimation();
        SetBarAnimation();
        SetBarAlphaAnimation();
    }

    /// <summary>
    /// Applies the text tweens of all modes at their current elapsed time; the overload taking i
    /// does the same for one mode.
    /// </summary>
    private void SetTextButtonAnimation()
    {
        for (int i = 0; i < (int)ONLINE_MODE.NUM; i++)
        {
            if (m_bTBtn_Ani[i])
            {
                // Scale is a single float applied to x, y and z, so the text grows uniformly.
                // Color uses the same time, duration and acceleration.
                float size = rsqFunc.Interpolation_Acc(m_TBtn_PrevScale[i], m_TBtn_NextScale[i], m_tTBtn[i], m_tTBtn_Length[i], m_accTBtn[i]);
                m_TBtn_CurScale[i].x = size;
                m_TBtn_CurScale[i].y = size;
                m_TBtn_CurScale[i].z = size;
                modeTextGroup[i].localScale = m_TBtn_CurScale[i];
                m_TBtn_CurColor[i] = rsqFunc.Interpolation_Acc(m_TBtn_PrevColor[i], m_TBtn_NextColor[i], m_tTBtn[i], m_tTBtn_Length[i], m_accTBtn[i]);
                modeText[i].SetColor(m_TBtn_CurColor[i]);
            }
        }
    }

    /// <summary>
    /// Per-mode form, used by Update_TextButtonAnimation while a tween is running.
    /// </summary>
    private void SetTextButtonAnimation(int i)
    {
        if (m_bTBtn_Ani[i])
        {
            float size = rsqFunc.Interpolation_Acc(m_TBtn_PrevScale[i], m_TBtn_NextScale[i], m_tTBtn[i], m_tTBtn_Length[i], m_accTBtn[i]);
            m_TBtn_CurScale[i].x = size;
            m_TBtn_CurScale[i].y = size;
            m_TBtn_CurScale[i].z = size;
            modeTextGroup[i].localScale = m_TBtn_CurScale[i];
            m_TBtn_CurColor[i] = rsqFunc.Interpolation_Acc(m_TBtn_PrevColor[i], m_TBtn_NextColor[i], m_tTBtn[i], m_tTBtn_Length[i], m_accTBtn[i]);
            modeText[i].SetColor(m_TBtn_CurColor[i]);
        }
    }

    /// <summary>
    /// Moves each animating bar along its eased path. Alpha is interpolated without acceleration
    /// and stored only in m_bar_CurAlpha, because SetBarAlphaAnimation applies it multiplied by the
    /// pulse.
    /// </summary>
    private void SetBarAnimation()
    {
        for (int i = 0; i < (int)ONLINE_MODE.NUM; i++)
        {
            if (m_bBar_Ani[i])
            {
                m_bar_CurPos[i] = rsqFunc.Interpolation_Acc(m_bar_PrevPos[i], m_bar_NextPos[i], m_tBarMove[i], m_tBarMove_Length[i], m_accBarMove[i]);
                m_bar_CurAlpha[i] = rsqFunc.Interpolation(m_bar_PrevAlpha[i], m_bar_NextAlpha[i], m_tBarMove[i], m_tBarMove_Length[i]);
                modeBarGroup[i].transform.Translate(m_bar_CurPos[i] - modeBarGroup[i].transform.position);
            }
        }
    }

    /// <summary>
    /// Per-mode form, called while one bar's slide is in progress.
    /// </summary>
    private void SetBarAnimation(int i)
    {
        if (m_bBar_Ani[i])
        {
            m_bar_CurPos[i] = rsqFunc.Interpolation_Acc(m_bar_PrevPos[i], m_bar_NextPos[i], m_tBarMove[i], m_tBarMove_Length[i], m_accBarMove[i]);
            m_bar_CurAlpha[i] = rsqFunc.Interpolation(m_bar_PrevAlpha[i], m_bar_NextAlpha[i], m_tBarMove[i], m_tBarMove_Length[i]);
            modeBarGroup[i].transform.Translate(m_bar_CurPos[i] - modeBarGroup[i].transform.position);
        }
    }

    /// <summary>
    /// Applies each visible bar's alpha as its tween alpha times a sine pulse. Example: with max
    /// 1.0 and min 0.7 the factor is 0.85 + 0.15·sin, ranging from 0.7 to 1.0. With a 1.2 period,
    /// at time 0.3 the sine is 1 and the factor is 1.0; at 0.9 the sine is -1 and the factor is
    /// 0.7.
    /// </summary>
    private void SetBarAlphaAnimation()
    {
        for (int i = 0; i < (int)ONLINE_MODE.NUM; i++)
        {
            if (modeBar[i].IsVisible())
            {
                float param = Mathf.Sin(m_tBarHighlight[i] * 2.0f * 3.1415927f / barLiveHighlightTime);
                m_bar_HighlightParam[i] = (barAlphaLiveMax - barAlphaLiveMin) * 0.5f * param + (barAlphaLiveMax + barAlphaLiveMin) * 0.5f;
                modeBar[i].SetAlpha(m_bar_CurAlpha[i] * m_bar_HighlightParam[i]);
            }
        }
    }

    /// <summary>
    /// Per-frame driver for the text and bar tweens and the bar pulse timer. At the end of each
    /// tween it snaps to the Next values, so the final state is exact regardless of frame timing.
    /// </summary>
    private void Update_TextButtonAnimation()
    {
        for (int i = 0; i < (int)ONLINE_MODE.NUM; i++)
        {
            if (m_bTBtn_Ani[i])
            {
                m_tTBtn[i] += Time.deltaTime;
                if (m_tTBtn[i] < m_tTBtn_Length[i])
                {
                    SetTextButtonAnimation(i);
                }
                else
                {
                    m_tTBtn[i] = 0.0f;
                    m_bTBtn_Ani[i] = false;
                    // The exact target values replace the last interpolated frame, which stopped
                    // short of the end.
                    m_TBtn_CurScale[i].x = m_TBtn_NextScale[i];
                    m_TBtn_CurScale[i].y = m_TBtn_NextScale[i];
                    m_TBtn_CurScale[i].z = m_TBtn_NextScale[i];
                    modeTextGroup[i].localScale = m_TBtn_CurScale[i];
                    m_TBtn_CurColor[i] = m_TBtn_NextColor[i];
                    modeText[i].SetColor(m_TBtn_CurColor[i]);
                }
            }

            if (modeBar[i].IsVisible())
            {
                // The pulse time wraps by subtracting one period, which keeps the phase: with a
                // period of 1.2, 1.25 becomes 0.05 instead of restarting at 0.
                m_tBarHighlight[i] += Time.deltaTime;
                if (m_tBarHighlight[i] > barLiveHighlightTime)
                {
                    m_tBarHighlight[i] -= barLiveHighlightTime;
                }
            }

            if (m_bBar_Ani[i])
            {
                m_tBarMove[i] += Time.deltaTime;
                if (m_tBarMove[i] < m_tBarMove_Length[i])
                {
                    SetBarAnimation(i);
                }
                else
                {
                    m_bBar_Ani[i] = false;
                    m_bar_CurPos[i] = m_bar_NextPos[i];
                    m_bar_CurAlpha[i] = m_bar_NextAlpha[i];
                    modeBarGroup[i].transform.Translate(m_bar_CurPos[i] - modeBarGroup[i].transform.position);
                    // Slide-outs end by hiding the bar, which also stops its pulse timer and alpha
                    // updates.
                    if (m_bBar_HideAfterAni[i])
                    {
                        modeBar[i].Hide();
                    }
                }
            }
        }

        // Runs every frame so the pulse keeps animating even when no slide is in progress.
        SetBarAlphaAnimation();
    }

    /// <summary>
    /// Starts the chosen thumbnail's slide from the IN anchor to CUR, with alpha rising to 1. A
    /// visible thumbnail of the other mode moves from where it is toward the OUT anchor, fading to
    /// 0 and being hidden at the end.
    /// </summary>
    private void SetThumbActive(ONLINE_MODE btnType)
    {
        for (int i = 0; i < (int)ONLINE_MODE.NUM; i++)
        {
            if (i == (int)btnType)
            {
                if (!thumbImage[i].IsVisible())
                {
                    m_thumb_CurAlpha[i] = 0.0f;
                    m_thumb_CurPos[i] = tagThumbPos[(int)THUMB_IMAGE_TAG.IN].GetPosition();
                    thumbImage[i].enabled = true;
                    thumbImage[i].Show();
                }

                m_bThumbAni[i] = true;
                m_bThumb_HideAfterAni[i] = false;
                m_tThumb[i] = 0.0f;
                m_tThumb_Length[i] = thumbLiveInTime;
                m_accThumb[i] = -1.0f;
                m_thumb_PrevAlpha[i] = m_thumb_CurAlpha[i];
                m_thumb_NextAlpha[i] = 1.0f;
                // Unlike the alpha, the start position is always the IN anchor, so a thumbnail
                // caught mid-exit jumps back to IN before sliding in again.
                m_thumb_PrevPos[i] = tagThumbPos[(int)THUMB_IMAGE_TAG.IN].GetPosition();
                m_thumb_NextPos[i] = tagThumbPos[(int)THUMB_IMAGE_TAG.CUR].GetPosition();
            }
            else
            {
                if (thumbImage[i].IsVisible())
                {
                    m_bThumbAni[i] = true;
                    m_bThumb_HideAfterAni[i] = true;
                    m_tThumb[i] = 0.0f;
                    m_tThumb_Length[i] = thumbLiveOutTime;
                    m_accThumb[i] = 0.5f;
                    m_thumb_PrevAlpha[i] = m_thumb_CurAlpha[i];
                    m_thumb_NextAlpha[i] = 0.0f;
                    m_thumb_PrevPos[i] = m_thumb_CurPos[i];
                    m_thumb_NextPos[i] = tagThumbPos[(int)THUMB_IMAGE_TAG.OUT].GetPosition();
                }
            }
        }

        // Applies frame zero immediately, as SetTextButtonActive does for the texts.
        SetThumbAnimation();
    }
    
    /// <summary>
    /// Places each visible thumbnail at its interpolated position and alpha; hidden thumbnails keep
    /// their stored values untouched.
    /// </summary>
    private void SetThumbAnimation()
    {
        for (int i = 0; i < thumbImage.Length; i++)
        {
            if (thumbImage[i].IsVisible())
            {
                m_thumb_CurPos[i] = rsqFunc.Interpolation_Acc(m_thumb_PrevPos[i], m_thumb_NextPos[i], m_tThumb[i], m_tThumb_Length[i], m_accThumb[i]);
                m_thumb_CurAlpha[i] = rsqFunc.Interpolation_Acc(m_thumb_PrevAlpha[i], m_thumb_NextAlpha[i], m_tThumb[i], m_tThumb_Length[i], m_accThumb[i]);
                thumbGroup[i].transform.Translate(m_thumb_CurPos[i] - thumbGroup[i].transform.position);
                thumbImage[i].SetAlpha(m_thumb_CurAlpha[i]);
            }
        }
    }

    private void SetThumbAnimation(int i)
    {
        if (thumbImage[i].IsVisible())
        {
            m_thumb_CurPos[i] = rsqFunc.Interpolation_Acc(m_thumb_PrevPos[i], m_thumb_NextPos[i], m_tThumb[i], m_tThumb_Length[i], m_accThumb[i]);
            m_thumb_CurAlpha[i] = rsqFunc.Interpolation_Acc(m_thumb_PrevAlpha[i], m_thumb_NextAlpha[i], m_tThumb[i], m_tThumb_Length[i], m_accThumb[i]);
            thumbGroup[i].transform.Translate(m_thumb_CurPos[i] - thumbGroup[i].transform.position);
            thumbImage[i].SetAlpha(m_thumb_CurAlpha[i]);
        }
    }

    /// <summary>
    /// Advances each running thumbnail tween. On completion it snaps to the target position and
    /// alpha, and hides the thumbnail if it was leaving.
    /// </summary>
    private void Update_ThumbAnimation()
    {
        for (int i = 0; i < (int)ONLINE_MODE.NUM; i++)
        {
            if (m_bThumbAni[i])
            {
                m_tThumb[i] += Time.deltaTime;
                if (m_tThumb[i] < m_tThumb_Length[i])
                {
                    SetThumbAnimation(i);
                }
                else
                {
                    m_bThumbAni[i] = false;
                    m_thumb_CurPos[i] = m_thumb_NextPos[i];
                    m_thumb_CurAlpha[i] = m_thumb_NextAlpha[i];
                    thumbGroup[i].transform.Translate(m_thumb_CurPos[i] - thumbGroup[i].transform.position);
                    thumbImage[i].SetAlpha(m_thumb_CurAlpha[i]);
                    if (m_bThumb_HideAfterAni[i])
                    {
                        thumbImage[i].Hide();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only arms the circle tween, from the present colors to the chosen mode's large and small
    /// colors; Update_CircleAnimation applies it.
    /// </summary>
    private void SetCircleAnimation(ONLINE_MODE btnType)
    {
        m_bCircleAni = true;
        m_tCircleAni = 0.0f;
        m_tCircleAni_Length = circleAniChangeTime;
        m_circle_PrevColor[(int)ONLINE_MODE.GLOBAL] = m_circle_CurColor[(int)ONLINE_MODE.GLOBAL];
        m_circle_PrevColor[(int)ONLINE_MODE.LOCAL] = m_circle_CurColor[(int)ONLINE_MODE.LOCAL];
        m_circle_NextColor[(int)ONLINE_MODE.GLOBAL] = colorCircleBG_Large[(int)btnType];
        m_circle_NextColor[(int)ONLINE_MODE.LOCAL] = colorCircleBG_Small[(int)btnType];
    }

    /// <summary>
    /// Advances the shared circle timer and pushes colors to both circles, including the final
    /// frame that snaps to the targets. When idle, it leaves the circle colors alone.
    /// </summary>
    private void Update_CircleAnimation()
    {
        if (m_bCircleAni)
        {
            m_tCircleAni += Time.deltaTime;
            if (m_tCircleAni < m_tCircleAni_Length)
            {
                m_circle_CurColor[(int)ONLINE_MODE.GLOBAL] = rsqFunc.Interpolation_Acc(m_circle_PrevColor[(int)ONLINE_MODE.GLOBAL], m_circle_NextColor[(int)ONLINE_MODE.GLOBAL], m_tCircleAni, m_tCircleAni_Length, -1.0f);
                m_circle_CurColor[(int)ONLINE_MODE.LOCAL] = rsqFunc.Interpolation_Acc(m_circle_PrevColor[(int)ONLINE_MODE.LOCAL], m_circle_NextColor[(int)ONLINE_MODE.LOCAL], m_tCircleAni, m_tCircleAni_Length, -1.0f);
            }
            else
            {
                m_bCircleAni = false;
                m_circle_CurColor[(int)ONLINE_MODE.GLOBAL] = m_circle_NextColor[(int)ONLINE_MODE.GLOBAL];
                m_circle_CurColor[(int)ONLINE_MODE.LOCAL] = m_circle_NextColor[(int)ONLINE_MODE.LOCAL];
            }
            circleBG_Large.SetColor(m_circle_CurColor[(int)ONLINE_MODE.GLOBAL]);
            circleBG_Small.SetColor(m_circle_CurColor[(int)ONLINE_MODE.LOCAL]);
        }
    }
    
    /// <summary>
    /// Starts the slide-in from any resting or leaving state; calls made while already entering or
    /// live are ignored.
    /// </summary>
    public void On()
    {
        if (GetObjState() == (int)STATE.ST_READY ||
            GetObjState() == (int)STATE.ST_LIVE_HIDE ||
            GetObjState() == (int)STATE.ST_LIVE_OUT)
        {
            ChangeObjState((int)STATE.ST_LIVE_IN);
        }
    }

    /// <summary>
    /// Starts the slide-out only from ST_LIVE or ST_LIVE_IN; a slide-in caught mid-way reverses
    /// from its current group parameter.
    /// </summary>
    public void Off()
    {
        if (GetObjState() == (int)STATE.ST_LIVE ||
            GetObjState() == (int)STATE.ST_LIVE_IN)
        {
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
    }

    /// <summary>
    /// Hides every per-mode mesh and both circles.
    /// </summary>
    private void HideAll()
    {
        for (int i = 0; i < (int)ONLINE_MODE.NUM; i++)
        {
            thumbImage[i].Hide();
            modeText[i].Hide();
            modeBar[i].Hide();
        }
        circleBG_Large.Hide();
        circleBG_Small.Hide();
    }

    /// <summary>
    /// Shows both texts, but only the current mode's thumbnail and bar, plus the circles. Requires
    /// m_curBtn to hold a real mode.
    /// </summary>
    private void Show_ActiveObject()
    {
        for (int i = 0; i < (int)ONLINE_MODE.NUM; i++)
        {
            modeText[i].Show();
        }
        thumbImage[(int)m_curBtn].Show();
        modeBar[(int)m_curBtn].Show();
        circleBG_Large.Show();
        circleBG_Small.Show();
    }

    /// <summary>
    /// Sets alpha on the same set of objects that Show_ActiveObject shows, for the slide fades.
    /// </summary>
    private void SetAlpha_ActiveObject(float alpha)
    {
        for (int i = 0; i < (int)ONLINE_MODE.NUM; i++)
        {
            modeText[i].SetAlpha(alpha);
        }
        thumbImage[(int)m_curBtn].SetAlpha(alpha);
        modeBar[(int)m_curBtn].SetAlpha(alpha);
        circleBG_Large.SetAlpha(alpha);
        circleBG_Small.SetAlpha(alpha);
    }

    /// <summary>
    /// True only in ST_LIVE, not while sliding in or out.
    /// </summary>
    public bool IsLiveState()
    {
        return GetObjState() == (int)STATE.ST_LIVE;
    }
}
