/*
 * Base for circle notes that follow a timeline driven by game time. A note appears at m_tStart,
 * travels from m_posStart to m_posEnd until m_tArriveStart, waits to be hit until m_tArriveEnd,
 * fades until m_tEnd and then destroys itself. ST_LIVE, ST_HOLD and ST_LIVE_OUT each read the time
 * from gameBase.SYS_GAME and call Move, which also steers the optional head circle through its
 * tweens. UpdateBeyondState sets body alpha from the same windows. Subclasses hook in through
 * NoteInit, MoveToTouchPoint, ControlAnotherCircle and CheckHit.
 */
using UnityEngine;

public class rsqGameCircleNotable : rsqUnity {
    public rsqGameTotalSystem gameBase;

    //=====================
    public rsqParticleGroupController bodyParticle;
    public rsqParticleGroupController hitParticle;
    //=====================


    public rsqMeshController bodyMesh;

    /// <summary>
    /// Game time, refreshed by the live states and read by Move and CalculateAlpha.
    /// </summary>
    protected float m_tPlay;

    protected int m_key;
    protected float m_keyTone;
    protected float m_tStart;
    protected float m_tArriveStart;
    protected float m_tArriveEnd;
    protected float m_tEnd;
    protected NOTE_TYPE m_type;
    protected Vector3 m_posStart;
    protected Vector3 m_posEnd;
    protected CREATING_AREA m_iArea;

    public float hitCircleRadius = 3f;
    protected Vector3 m_posScreen = Vector3.zero;

    protected rsqGameCircleEndable m_headCircle;
    protected NOTE_HIT_STATE m_hitState;
    protected rsqTouch m_hitTouch;

    protected HIT_RESULT m_hitResult = HIT_RESULT.NONE;


    protected enum STATE {
        ST_READY = 0,
        ST_LIVE,
        ST_HOLD,
        ST_LIVE_OUT
    };

    protected Color m_bodyColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);


    public CREATING_AREA AREA {
        get { return m_iArea; }
    }


    protected override void Initialize() {
        // The body stays hidden until the first ST_LIVE frame. NoteInit runs before the states are
        // registered, and subclasses set m_type there.
        bodyMesh.Hide();
        NoteInit();
        AddState((int)STATE.ST_READY, new STATE_FUNC(this.st_ready));
        AddState((int)STATE.ST_LIVE, new STATE_FUNC(this.st_live));
        AddState((int)STATE.ST_HOLD, new STATE_FUNC(this.st_hold));
        AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(this.st_live_out));
        SetStartState((int)STATE.ST_READY);
    }

    protected virtual void NoteInit() {

    }

    /// <summary>
    /// This state has no exit of its own, so the note stays here until something else changes its
    /// state.
    /// </summary>
    protected void st_ready() {

    }

    protected void st_live() {
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

        if (m_bFirstFrame) {
            m_transform.Translate(m_posStart - m_transform.position, Space.World);
            bodyMesh.Show();
        }

        Move();

        ProjectionPosToScreen();

        // Enters ST_HOLD 0.1 s early, so with m_tArriveStart at 5.0 it switches once the time
        // passes 4.9.
        if (m_tPlay > m_tArriveStart-0.1f) {
            ChangeObjState((int)STATE.ST_HOLD);
        }
    }

    protected void st_hold() {
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

        if (m_bFirstFrame) {
            // While the time is still before m_tArriveStart, the Move call below replaces this
            // snap with the interpolated position. The snap only sticks once arrival time has
            // passed.
            m_transform.Translate(m_posEnd - m_transform.position, Space.World);
        }
        Move();

        // Runs after Move so that a subclass following a touch decides the final position for the
        // frame.
        MoveToTouchPoint();

        ProjectionPosToScreen();

        if (m_tPlay > m_tArriveEnd) {
            // Only a note that was never hit scores a MISS, and only once, because the state is
            // left right after.
            if (m_hitState == NOTE_HIT_STATE.HIT_NONE) {
                m_hitState = NOTE_HIT_STATE.HIT_FAIL;
                m_hitResult = HIT_RESULT.MISS;
                gameBase.SYS_GAME.CalculateScore(HIT_RESULT.MISS);
            }
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
    }

    protected void st_live_out() {
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

        if (m_bFirstFrame) {

        }

        Move();

        if (m_tPlay > m_tEnd) {
            bodyParticle.Stop();
            bodyMesh.Hide();

            // Ending the head circle sends it to ST_LIVE_OUT, which hides its meshes.
            if (m_headCircle != null) {
                m_headCircle.EndCircle();
            }
            
            ChangeObjState(200);
            DestroyMySelf();
        }
    }

    protected override void UpdateBeyondState() {
        ControlAnotherCircle();

        CalculateAlpha();
        bodyMesh.SetColor(m_bodyColor);
    }

    protected virtual void ControlAnotherCircle() {

    }

    /// <summary>
    /// keyTone arrives as an int and is stored in the float m_keyTone. Area codes 1 to 4 map to the
    /// four corners, and any other value leaves m_iArea unchanged.
    /// </summary>
    public void SetNoteData(float tStart,
                            float tArriveStart,
                            float tArriveEnd,
                            float tEnd,
                            int key,
                            int keyTone,
                            int iArea) {
        m_tStart = tStart;
        m_tArriveStart = tArriveStart;
        m_tArriveEnd = tArriveEnd;
        m_tEnd = tEnd;
        m_key = key;
        m_keyTone = keyTone;

        switch (iArea) {
            case 1:
                m_iArea = CREATING_AREA.TOP_LEFT;
                break;

            case 2:
                m_iArea = CREATING_AREA.TOP_RIGHT;
                break;

            case 3:
                m_iArea = CREATING_AREA.BOTTOM_LEFT;
                break;

            case 4:
                m_iArea = CREATING_AREA.BOTTOM_RIGHT;
                break;
        }
    }

    protected virtual void CreateCircle() {
        
    }

    protected virtual void Move() {
        if(m_tPlay < m_tStart) {
            
        }else if(m_tPlay < m_tArriveStart) {
            // This branch runs only once m_tPlay has reached m_tStart, so the elapsed value is
            // already non-negative. The same itp and tLen drive the head circle, so the marker and
            // the note move in step.
            float itp = rsqFunc.GetRangedValue_Min(m_tPlay - m_tStart, 0f);
            float tLen = m_tArriveStart - m_tStart;
            m_transform.Translate(rsqFunc.Interpolation(m_posStart, m_posEnd, itp, tLen) - m_transform.position, Space.World);
            
            if(m_headCircle != null) {
                m_headCircle.SetCircleTransform_Start(itp, tLen);
            }
        }else if(m_tPlay < m_tArriveEnd) {
            if (m_headCircle != null) {
                m_headCircle.SetCircleTransform_Live();
            }
        }else if(m_tPlay < m_tEnd) {
            float itp = rsqFunc.GetRangedValue_Min(m_tPlay - m_tArriveEnd, 0f);
            float tLen = m_tEnd - m_tArriveEnd;
            if (m_headCircle != null) {
                m_headCircle.SetCircleTransform_End(itp, tLen);
            }
        }else {

        }
    }

    void CalculateAlpha() {
        // Alpha is 0 before m_tStart, rises to 0.7 by arrival and holds 0.7 through the hit
        // window. It then falls to 0 by m_tEnd and keeps its last value after that. With m_tStart
        // 1, m_tArriveStart 3 and m_tPlay 2, itp is 1 of tLen 2, halfway up the rise.
        if(m_tPlay < m_tStart ) {
            m_bodyColor.a = 0.0f;
        }else if(m_tPlay < m_tArriveStart) {
            float itp = m_tPlay - m_tStart;
            float tLen = m_tArriveStart - m_tStart;
            m_bodyColor.a = rsqFunc.Interpolation(0f, 0.7f, itp, tLen);
        }else if(m_tPlay < m_tArriveEnd) {
            m_bodyColor.a = 0.7f;
        }else if(m_tPlay < m_tEnd) {
            float itp = m_tPlay - m_tArriveEnd;
            float tLen = m_tEnd - m_tArriveEnd;
            m_bodyColor.a = rsqFunc.Interpolation(0.7f, 0f, itp, tLen);
        }else {

        }
    }

    void ProjectionPosToScreen() {
        
    }

    protected virtual void MoveToTouchPoint() {

    }

    public virtual void CheckHit() {
        
    }
}
