/*
 * Moves a guide particle effect along a long note's sub-notes ahead of play. SetGuide must first
 * supply the note, the head and tail arrival times and a lead bias. st_ready waits until the bias
 * before head arrival, then finds and stops the rsqParticleController. st_live emits once and
 * follows the sub-notes until the bias before tail arrival. It then parks the guide at the tail,
 * and st_live_out stops the particles.
 */
using System.IO.IsolatedStorage;
using LitJson;
using UnityEngine;

public class rsqGameNoteDragGuide : rsqUnity {
    public rsqGameTotalSystem gameBase;
    
    private float m_tPlay;

    private float m_tArriveHead;
    private float m_tArriveTail;

    /// <summary>
    /// Index of the sub-note the guide currently follows; st_ready resets it to 0 just before
    /// ST_LIVE.
    /// </summary>
    private int m_iDrag;
    /// <summary>
    /// Lead time subtracted from both arrival times, so the guide starts and finishes that much
    /// early.
    /// </summary>
    private float m_tMoveBias;

    private rsqParticleController m_effect;

    private rsqNoteData_Long m_dragNote;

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
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

        // Example: m_tArriveHead 6 with bias 0.3 triggers above 5.7. The child lookup runs on this
        // one frame only, because the state changes right after it.
        if (m_tPlay > m_tArriveHead - m_tMoveBias) {

            LinkUnityFromChildren();
            foreach (rsqUnity child in m_lChildUnity) {
                if (child.m_transform.renderer != null) {
                    child.m_transform.renderer.enabled = false;
                }
                rsqParticleController e = child.GetComponent<rsqParticleController>();
                if (e != null) {
                    m_effect = e;
                }
            }

            m_iDrag = 0;
            // The particles are stopped here and emitted on ST_LIVE's first frame, so they start
            // when the guide starts following.
            m_effect.Stop();

            ChangeObjState((int)STATE.ST_LIVE);
        }
    }
    
    private void st_live()
    {
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();
        
        if (m_bFirstFrame) {
            m_effect.Emit();
        }

        // There are two exits: the clock reaching m_tArriveTail minus the bias (tail 8 with bias
        // 0.3 means 7.7), or the index reaching the last sub-note. Either one parks the guide on
        // the tail.
        if (m_tPlay < m_tArriveTail - m_tMoveBias && m_iDrag < m_dragNote.GetNumSubNote() - 1) {

            rsqNoteData t_dragNoteA = m_dragNote.GetSubNote(m_iDrag);
            rsqNoteData t_dragNoteB = m_dragNote.GetSubNote(m_iDrag + 1);
            
            // At most one sub-note step per frame, even when the clock has passed several sub-note
            // times.
            if (m_tPlay > rsqTimeMgr.I.GetNoteTime(t_dragNoteB.GetTotalBar())) {
                
                m_iDrag++;

                if (m_iDrag == m_dragNote.GetNumSubNote() - 1) {
                    Move(m_dragNote.GetSubNote_Tail(), m_dragNote.GetSubNote_Tail());
                } else {
                    t_dragNoteA = m_dragNote.GetSubNote(m_iDrag);
                    t_dragNoteB = m_dragNote.GetSubNote(m_iDrag + 1);
                    
                    Move(t_dragNoteA, t_dragNoteA);
                }

            } else {
                Move(t_dragNoteA, t_dragNoteA);
            }

        } else {
            Move(m_dragNote.GetSubNote_Tail(), m_dragNote.GetSubNote_Tail());
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
    }

    /// <summary>
    /// This state only stops the particles; the object itself is not destroyed here.
    /// </summary>
    private void st_live_out() {
        if (m_bFirstFrame) {
            m_effect.Stop();
        }
    }

    private void Move(rsqNoteData noteA, rsqNoteData noteB)
    {
    }

    public void SetGuide(rsqNoteData_Long dragNote, float tArriveHead, float tArriveTail, float tBias) {
        m_dragNote = dragNote;
        m_tArriveHead = tArriveHead;
        m_tArriveTail = tArriveTail;
        m_tMoveBias = tBias;
    }
}
