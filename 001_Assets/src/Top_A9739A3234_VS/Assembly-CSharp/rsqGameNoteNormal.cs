/*
 * Runs a normal note from spawn to removal by the game clock, using two particle controllers held
 * in public fields. After SetNoteData, st_ready emits the tail particles 0.1 before m_tStart and
 * goes live. st_live calls Move each frame until m_tEnd. st_live_out stops the tail, tags the
 * object and destroys it.
 */
using System.IO.IsolatedStorage;
using LitJson;
using UnityEngine;

public class rsqGameNoteNormal : rsqUnity {
    public rsqGameTotalSystem gameBase;

    /// <summary>
    /// m_effectTail is used with no null check in st_ready and st_live_out, so it must be assigned
    /// before the note spawns.
    /// </summary>
    public rsqParticleController m_effectTail;
    public rsqParticleController m_effectHit;

    private float m_tCreatingBias = 0.1f;

    private float m_tStart;
    private float m_tArrive;
    private float m_tEnd;
    private float m_tPlay;

    private int m_iKeyTone;
    private rsqGameButton m_gameButton;

    private int m_key;

    private enum STATE : int {
	    ST_READY = 0,
	    ST_LIVE,
	    ST_LIVE_OUT,
    }

    protected override void Initialize() {
	    AddState((int)STATE.ST_READY, this.st_ready);
        AddState((int)STATE.ST_LIVE, this.st_live);
	    AddState((int)STATE.ST_LIVE_OUT,this.st_live_out);
        
        SetStartState((int)STATE.ST_READY);
    }

    private void st_ready()
    {
        if (m_bFirstFrame) {
        }

        if (preLoadedObject == false)
        {
            // 노트 등장 타이머 확인
            m_tPlay = gameBase.SYS_GAME.GetCurrentTime();
            if (m_tPlay > m_tStart - m_tCreatingBias)
            {
                // 노트 이펙트 실행
                m_effectTail.Emit();
                ChangeObjState((int)STATE.ST_LIVE);
            }
            else if (m_tPlay > m_tEnd)
            {
                ChangeObjState((int)STATE.ST_LIVE_OUT);
            }

            // Runs on every ready frame once preLoadedObject is false, including the frame on
            // which the state changes.
            Move();
        } 
    }
    
    private void st_live()
    {
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

        if (m_bFirstFrame)
        {
        }

        Move();

        if (m_tPlay > m_tEnd)
        {
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
    }

    private void st_live_out()
    {
        if (m_bFirstFrame)
        {
            m_effectTail.Stop();

            SetTag(RSQ_UNITY_TAG.TAG__DESTROY); // 죽일꺼니 태그로 핸들링하지마.

            DestroyMySelf();
        }

        // Still runs on the frame DestroyMySelf was called.
        Move();
    }

    public void SetNoteData(float tStart, float tArrive, float tEnd, int key, rsqGameButton gameButton, int iKeyTone)
    {
        m_tStart = tStart;
        m_tArrive = tArrive;
        m_tEnd = tEnd;
        m_iKeyTone = iKeyTone;
        m_key = key;
        m_gameButton = gameButton;
    }

    public void CheckHit() {
    }

    private void Move()
    {
    }
}
