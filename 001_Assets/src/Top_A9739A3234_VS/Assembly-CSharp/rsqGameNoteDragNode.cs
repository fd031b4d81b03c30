/*
 * Shows one node of a drag note as a timed effect. After SetNodeData, st_ready waits until 0.1
 * before m_tStart, hides the child renderers, sets the rsqEffectController timings from the clock
 * and starts the effect. st_live reveals the renderers and waits for m_tEnd. st_live_out tags the
 * object for destruction and destroys it.
 */
using System.IO.IsolatedStorage;
using LitJson;
using UnityEngine;

public class rsqGameNoteDragNode : rsqUnity {
    public rsqGameTotalSystem gameBase;

    /// <summary>
    /// Fixed lead before m_tStart; SetNodeData does not change it.
    /// </summary>
    private float m_tCreatingBias = 0.1f;

    private float m_tStart;
    private float m_tArrive;
    private float m_tEnd;
    private float m_tPlay;

    private rsqGameButton m_gameButton;

    private int m_key;

    private rsqEffectController m_effect;

    private enum STATE : int
    {
        ST_READY = 0,
        ST_LIVE,
        ST_LIVE_OUT,
    }

    protected override void Initialize() {
    	
	    AddState((int)STATE.ST_READY, this.st_ready);
        AddState((int)STATE.ST_LIVE, this.st_live);
        AddState((int)STATE.ST_LIVE_OUT, this.st_live_out);
        
        SetStartState((int)STATE.ST_READY);
    }

    private void st_ready()
    {
        // While preLoadedObject is true nothing runs, so the node stays in ST_READY.
        if (preLoadedObject == false)
        {
            // 노트 등장 타이머 확인
            m_tPlay = gameBase.SYS_GAME.GetCurrentTime();
            if (m_tPlay > m_tStart - m_tCreatingBias)
            {
                
                LinkUnityFromChildren();
                foreach (rsqUnity child in m_lChildUnity) {
                    if (child.m_transform.renderer != null) {
                        child.m_transform.renderer.enabled = false;
                    }
                    // The last child carrying an rsqEffectController wins. With none, the effect
                    // block below is skipped and the node still goes live.
                    rsqEffectController e = child.GetComponent<rsqEffectController>();
                    if (e != null) {
                        m_effect = e;
                    }
                }

                if (m_effect == null) {
                }

                // Note Effect
                if (m_effect != null)
                {
                    // All three timings are measured from now. tArrive 5 and tEnd 5.5 at a clock
                    // of 3.95 give entrance 0.735 (70% of 1.05), impact 1.05 and lifetime 1.55.
                    m_effect.SetEnteranceTime((m_tArrive - m_tPlay) * 0.7f);
                    m_effect.SetImpactTime(m_tArrive - m_tPlay);
                    m_effect.SetLifeTime(m_tEnd - m_tPlay);
                    m_effect.StartEffect();
                }
                ChangeObjState((int)STATE.ST_LIVE);
            }
            else if (m_tPlay > m_tEnd)
            {
                ChangeObjState((int)STATE.ST_LIVE_OUT);
            }
        } 
    }
    
    private void st_live()
    {
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

        if (m_bFirstFrame)
        {
            // Emit 상태 기점으로 렌더러 동작 시작.
            foreach (rsqUnity child in m_lChildUnity)
            {
                // Re-enables every child renderer, including those hidden in st_ready.
                if (child.m_transform.renderer != null)
                {
                    child.m_transform.renderer.enabled = true;
                }
            }
        }

        if (m_tPlay > m_tEnd)
        {
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
    }

    private void st_live_out()
    {
        if (m_bFirstFrame)
        {
            SetTag(RSQ_UNITY_TAG.TAG__DESTROY); // 죽일꺼니 태그로 핸들링하지마.

            DestroyMySelf();
        }
    }
    
    public void SetNodeData(float tStart, float tArrive, float tEnd, int key)
    {
        m_tStart = tStart;
        m_tArrive = tArrive;
        m_tEnd = tEnd;
        m_key = key;
    }
}
