/*
 * Fires a speaker particle effect once, just before a timeline moment, then removes itself.
 * SetTimeLine supplies the moment, and there is no ready state, so checking starts on the first
 * update. With m_tArrive 10, the speaker emits on the first clock value above 9.9, and the next
 * state tags and destroys the object.
 */
using System.IO.IsolatedStorage;
using LitJson;
using UnityEngine;

public class rsqGameNoteTimeLine : rsqUnity {
    public rsqGameTotalSystem gameBase;

    private float m_tCreatingBias = 0.1f;
    private float m_tArrive;
    private float m_tPlay;

    private rsqParticleGroupController m_speaker;

    private enum STATE : int
    {
        ST_LIVE = 0,
        ST_LIVE_OUT,
    }

    protected override void Initialize()
    {
    	
        AddState((int)STATE.ST_LIVE, this.st_live);
        AddState((int)STATE.ST_LIVE_OUT, this.st_live_out);
        
        SetStartState((int)STATE.ST_LIVE);
    }

    private void st_live() {
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();
        
        if (m_tPlay > m_tArrive - m_tCreatingBias) {
            m_speaker.Emit();
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
    }

    private void st_live_out()
    {
        if (m_bFirstFrame) {
            SetTag(RSQ_UNITY_TAG.TAG__DESTROY); // 죽일꺼니 태그로 핸들링하지마.
            DestroyMySelf();
        }
    }

    public void SetTimeLine(float tArrive) {
        m_tArrive = tArrive;
    }
}
