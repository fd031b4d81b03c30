/*
 * Drives the ring-and-arrow marker for a circle note. It places the marker, animates its rotation,
 * scale and colour in three phases, and emits the particle group that matches a hit result. Its
 * state machine starts in ST_READY, which hides both meshes and moves straight to ST_LIVE;
 * EndCircle switches to ST_LIVE_OUT, which hides them again. rsqGameCircleNotable.Move picks which
 * SetCircleTransform_ method to call by time window, and its st_live_out calls EndCircle, so the
 * note's timeline decides the phase. Every use of arrowObj checks it for null, but circleObj is
 * used unchecked.
 */
using UnityEngine;

public class rsqGameCircleEndable : rsqUnity {
    
    public rsqGameTotalSystem gameBase;

    //=====================
    public rsqParticleGroupController hitParticle_Excellent;
    public rsqParticleGroupController hitParticle_Great;
    public rsqParticleGroupController hitParticle_Fast;
    public rsqParticleGroupController hitParticle_Slow;
    public rsqParticleGroupController hitParticle_Miss;
    //=====================

    
    public rsqMeshController circleObj;
    public rsqMeshController arrowObj;
    /// <summary>
    /// Rotation is scaled by Time.deltaTime in every transform call, so 90 on a 0.02 s frame passes
    /// 1.8.
    /// </summary>
    public float circleRotateAngle;

    /// <summary>
    /// The Start, Live and End values bracket the two tweens. By default both meshes go from alpha
    /// 0 at a larger scale (1.3 for the circle, 1.2 for the arrow) to opaque at 1.0, then fade back
    /// to alpha 0 at 1.0.
    /// </summary>
    public float circleScaleStart = 1.3f;
    public float circleScaleLive = 1.0f;
    public float circleScaleEnd = 1.0f;
    public Color circleColorStart = new Color(1.0f, 1.0f, 1.0f, 0f);
    public Color circleColorLive = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color circleColorEnd = new Color(1.0f, 1.0f, 1.0f, 0f);
    public float arrowScaleStart = 1.2f;
    public float arrowScaleLive = 1.0f;
    public float arrowScaleEnd = 1.0f;
    public Color arrowColorStart = new Color(1.0f, 1.0f, 1.0f, 0f);
    public Color arrowColorLive = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color arrowColorEnd = new Color(1.0f, 1.0f, 1.0f, 0f);

    public float hitCircleRadius = 30f;
    protected Vector3 m_posScreen = Vector3.zero;

    protected rsqTouch m_hitTouch;
    protected rsqGameCircleNotable m_noteBody;

    protected bool m_bTouchEnable = true;

    private enum STATE {
        ST_READY = 0,
        ST_LIVE,
        ST_LIVE_OUT
    };

    protected override void Initialize() {
        AddState((int)STATE.ST_READY, new STATE_FUNC(this.st_ready));
        AddState((int)STATE.ST_LIVE, new STATE_FUNC(this.st_live));
        AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(this.st_live_out));
        SetStartState((int)STATE.ST_READY);
    }

    /// <summary>
    /// This state runs on the first update and leaves at once, so the meshes stay hidden until
    /// SetCircleTransform_Start shows them.
    /// </summary>
    void st_ready() {
        circleObj.Hide();
        if (arrowObj != null) {
            arrowObj.Hide();
        }
        ChangeObjState((int)STATE.ST_LIVE);
    }

    void st_live() {
        if (m_bFirstFrame) {

        }

        CheckTouch();
    }

    void st_live_out() {
        if (m_bFirstFrame) {
            circleObj.Hide();
            if (arrowObj != null) {
                arrowObj.Hide();
            }
        }
    }

    public void CreateCircle(Vector3 pos, rsqGameCircleNotable noteBody) {
        // Caches the transform if m_transform is still null, because the translate below needs it.
        if (m_transform == null) {
            m_transform = this.transform;
        }
        m_transform.Translate(pos - m_transform.position, Space.World);
        circleObj.SetScale(circleScaleStart);
        circleObj.SetColor(circleColorStart);

        if (arrowObj != null) {
            arrowObj.SetScale(arrowScaleStart);
            arrowObj.SetColor(arrowColorStart);
        }

        // The screen position is taken only here, so it is not refreshed if the marker moves
        // later.
        m_posScreen = Camera.main.WorldToScreenPoint(m_transform.position);
    }

    public void SetCircleTransform_Start(float tItp, float tLength) {
        // Shows the meshes on the first approach call, which undoes the hiding done in ST_READY.
        if(!circleObj.IsVisible()) {
            circleObj.Show();
        }

        if (arrowObj != null) {
            if (!arrowObj.IsVisible()) {
                arrowObj.Show();
            }
        }

        circleObj.SetAngle(circleRotateAngle * Time.deltaTime, Vector3.forward);
        // Scale and colour are given tItp elapsed out of tLength, moving between the Start and
        // Live values.
        circleObj.SetScale(rsqFunc.Interpolation(circleScaleStart, circleScaleLive, tItp, tLength));
        circleObj.SetColor(rsqFunc.Interpolation(circleColorStart, circleColorLive, tItp, tLength));

        if (arrowObj != null) {
            arrowObj.SetScale(rsqFunc.Interpolation(arrowScaleStart, arrowScaleLive, tItp, tLength));
            arrowObj.SetColor(rsqFunc.Interpolation(arrowColorStart, arrowColorLive, tItp, tLength));
        }
    }

    /// <summary>
    /// In the hold window only the rotation advances, and scale and colour keep what the last Start
    /// call set.
    /// </summary>
    public void SetCircleTransform_Live() {
        circleObj.SetAngle(circleRotateAngle * Time.deltaTime, Vector3.forward);
    }

    public void SetCircleTransform_End(float tItp, float tLength) {
        circleObj.SetAngle(circleRotateAngle * Time.deltaTime, Vector3.forward);
        circleObj.SetScale(rsqFunc.Interpolation(circleScaleLive, circleScaleEnd, tItp, tLength));
        circleObj.SetColor(rsqFunc.Interpolation(circleColorLive, circleColorEnd, tItp, tLength));

        if (arrowObj != null) {
            arrowObj.SetScale(rsqFunc.Interpolation(arrowScaleLive, arrowScaleEnd, tItp, tLength));
            arrowObj.SetColor(rsqFunc.Interpolation(arrowColorLive, arrowColorEnd, tItp, tLength));
        }
    }

    protected virtual void CheckTouch() {

    }

    public void SetTouchEnable(bool bTouchEnable) {
        m_bTouchEnable = bTouchEnable;
    }

    public rsqTouch GetTouch() {
        return m_hitTouch;
    }

    public void HitEffect(HIT_RESULT hitResult) {
        // Results with no case here, such as NONE, emit nothing.
        switch (hitResult) {

            case (HIT_RESULT.EXCELLENT):
                hitParticle_Excellent.Emit();
                break;

            case (HIT_RESULT.GREAT):
                hitParticle_Great.Emit();
                break;

            case (HIT_RESULT.FAST_WORST):
                hitParticle_Fast.Emit();
                break;

            case (HIT_RESULT.SLOW_WORST):
                hitParticle_Slow.Emit();
                break;

            case (HIT_RESULT.MISS):
                hitParticle_Miss.Emit();
                break;
        }
    }

    public void EndCircle() {
        ChangeObjState((int)STATE.ST_LIVE_OUT);
    }
}
