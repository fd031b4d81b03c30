/*
 * Drives one long drag note along its chain of sub-notes, timed by the game clock. SetNoteData
 * must run first; it stores the phase times, biases and note data. st_ready waits until 0.1 before
 * m_tStart, hides the child renderers and starts the rsqLongNoteGroupController effect. st_enter
 * places the note at the head and switches to ST_LIVE 0.1 before m_tArriveHead. st_live steps
 * through each sub-note segment as the clock passes its end, parks the note at the tail and hands
 * over to st_leave, which waits for m_tEnd before st_live_out destroys the object.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Threading;
using LitJson;
using UnityEngine;

public class rsqGameNoteDrag : rsqUnity {
    public rsqGameTotalSystem gameBase;
    
    /// <summary>
    /// Lead time before m_tStart (spawn) and before m_tArriveHead (going live). Unlike the four
    /// biases below, SetNoteData does not replace it.
    /// </summary>
    private float m_tCreatingBias = 0.1f;
    /// <summary>
    /// Defaults only; SetNoteData overwrites all four biases.
    /// </summary>
    private float m_tBias_Guide = 0.3f;
    private float m_tBias_Line = 0.5f;
    private float m_tBias_Node_In = 0.2f;
    private float m_tBias_Node_Out = 0.2f;
    
    private float m_tStart;
    private float m_tArriveHead;
    private float m_tArriveTail;
    private float m_tEnd;
    private float m_tPlay;

    private int m_iKeyTone;
    private rsqNoteData_Long m_dragNote;

    private rsqLongNoteGroupController m_effect;
    private rsqGameUINaviNote m_navi;
    private rsqGameNoteDragGuide m_dragGuide;
    private List<rsqGameNoteDragLine> m_lLine;
    private List<rsqGameNoteDragNode> m_lNode;

    /// <summary>
    /// Index of the sub-note that starts the current segment, and the sub-note count. A segment
    /// runs from index i to i + 1, so the last valid start index is m_nDragBody - 2.
    /// </summary>
    private int m_iDragBody = 0;
    private int m_nDragBody = 0;

    private int m_iDragNode = 0;
    private int m_iDragLine = 0;

    private int m_iHitCur = 0;
    private float m_tHitCur = 0;
    private int m_iHitPrev = 0;
    private float m_tHitPrev = 0;

    private enum STATE : int
    {
	    ST_READY = 0,
        ST_ENTER = 1,
	    ST_LIVE = 2,
        ST_LEAVE = 3,
	    ST_LIVE_OUT = 4,
    }

    protected override void Initialize() {
        m_lLine = new List<rsqGameNoteDragLine>();
        m_lNode = new List<rsqGameNoteDragNode>();

        m_iHitCur = 0;
        m_tHitCur = 0;
        m_iHitPrev = 0;
        m_tHitPrev = 0;

        m_iDragNode = 0;
        m_iDragLine = 0;

        m_iDragBody = 0;
        m_nDragBody = 0;

	    AddState((int)STATE.ST_READY,this.st_ready);
        AddState((int)STATE.ST_ENTER, this.st_enter);
	    AddState((int)STATE.ST_LIVE,this.st_live);
        AddState((int)STATE.ST_LEAVE, this.st_leave);
        AddState((int)STATE.ST_LIVE_OUT, this.st_live_out);
	    
        SetStartState((int)STATE.ST_READY);
    }

    private void st_ready() {
        if (m_bFirstFrame) {
        }

        // While preLoadedObject is true this state does nothing, so the note stays in ST_READY.
        if (preLoadedObject == false)
        {
            // 노트 등장 타이머 확인
            m_tPlay = gameBase.SYS_GAME.GetCurrentTime();
            // Example: m_tStart 5 triggers on the first clock value above 4.9.
            if (m_tPlay > m_tStart - m_tCreatingBias)
            {
                LinkUnityFromChildren();
                // If several children carry the controller, the last one found is kept. The
                // StartEffect call below needs at least one.
                foreach (rsqUnity child in m_lChildUnity) {

                    if (child.m_transform.renderer != null) {
                        child.m_transform.renderer.enabled = false;
                    }

                    rsqLongNoteGroupController e = child.GetComponent<rsqLongNoteGroupController>();
                    if (e != null) {
                        m_effect = e;
                    }
                    if (m_effect == null) {
                    }
                }
                
                // Passes the time left until the head arrives. m_tArriveHead 6 at a clock of 4.92
                // gives 1.08.
                m_effect.StartEffect(m_tArriveHead - m_tPlay);
                ChangeObjState((int)STATE.ST_ENTER);
            }
        }
    }
    
    private void st_enter() {
        try {
        // Gameplay Timer
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

        if (m_bFirstFrame)
        {
            // On entry the head sub-note is passed as both ends of Move, so the note starts on a
            // single point.
            Move(m_dragNote.GetSubNote_Head(), m_dragNote.GetSubNote_Head());
            m_dragNote.CheckCurrentSubNote(m_tArriveHead + 0.05f);
        }
        
        if (m_tPlay > m_tArriveHead - (m_tBias_Guide + m_tCreatingBias)) {

        }
        
        // With m_tArriveHead 6, ST_LIVE starts on the first clock value above 5.9.
        if (m_tPlay > m_tArriveHead - m_tCreatingBias)
        {
            ChangeObjState((int)STATE.ST_LIVE);
        }

        CheckHit();
        } catch (Exception ex) { }
    }

    private void st_live()
    {
        try
        {
            // Gameplay Timer
            m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

            if (m_bFirstFrame) {
                // Recounts the sub-notes on entry, so a list changed after SetNoteData is picked
                // up, and restarts at the first segment.
                m_nDragBody = m_dragNote.GetNumSubNote();
                m_iDragBody = 0;
            }

            // A segment exists only while a following sub-note does. With one sub-note or none,
            // the else branch parks the note at the tail and leaves on the first frame.
            if (m_iDragBody < m_nDragBody - 1) {

                rsqNoteData t_dragNoteA = m_dragNote.GetSubNote(m_iDragBody);
                rsqNoteData t_dragNoteB = m_dragNote.GetSubNote(m_iDragBody + 1);

                float tA = rsqTimeMgr.I.GetNoteTime(t_dragNoteA.GetTotalBar());
                float tB = rsqTimeMgr.I.GetNoteTime(t_dragNoteB.GetTotalBar());


                // Advances at most one segment per frame, even if the clock has already passed
                // several sub-note times.
                if (m_tPlay > tB) {

                    m_iDragBody++;

                    // Trace with three sub-notes: passing sub-note 1's time sets index 1, and the
                    // note moves along 1→2. Passing sub-note 2's time sets index 2, which equals
                    // the count minus one, so the tail is used. The next frame then takes the else
                    // branch into ST_LEAVE.
                    if (m_iDragBody == m_nDragBody - 1) {
                        Move(m_dragNote.GetSubNote_Tail(), m_dragNote.GetSubNote_Tail());
                    } else {
                        t_dragNoteA = m_dragNote.GetSubNote(m_iDragBody);
                        t_dragNoteB = m_dragNote.GetSubNote(m_iDragBody + 1);

                        tA = rsqTimeMgr.I.GetNoteTime(t_dragNoteA.GetTotalBar());
                        tB = rsqTimeMgr.I.GetNoteTime(t_dragNoteB.GetTotalBar());

                        Move(t_dragNoteA, t_dragNoteB);
                    }

                } else {
                    Move(t_dragNoteA, t_dragNoteB);
                }

                CheckHit();
            }
            else
            {
                Move(m_dragNote.GetSubNote_Tail(), m_dragNote.GetSubNote_Tail());
                ChangeObjState((int)STATE.ST_LEAVE);
            }

        }
        catch (Exception ex) { }
    }

    private void st_leave()
    {
        // Gameplay Timer
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();
        if (m_bFirstFrame)
        {
        }
        // Waits until strictly after m_tEnd; until then the note stays parked at the tail.
        if (m_tPlay > m_tEnd)
        {
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
    }

    private void st_live_out()
    {
        if (m_bFirstFrame)
        {
            DestroyMySelf();
        }
    }
    
    protected override void UpdateBeyondState()
    {
        try {
        }
        catch (Exception ex) { }
    }

    public void SetNoteData(rsqNoteData_Long dragNote, float tStart, float tArriveHead, float tArriveTail, float tEnd, float tBias_Guide, float tBias_Line, float tBias_Node_In, float tBias_Node_Out, int iKeyTone) {
    
        m_tStart = tStart;
        m_tArriveHead = tArriveHead;
        m_tArriveTail = tArriveTail;
        m_tEnd = tEnd;

        m_iKeyTone = iKeyTone;

        m_tBias_Guide = tBias_Guide;
        m_tBias_Line = tBias_Line;
        m_tBias_Node_In = tBias_Node_In;
        m_tBias_Node_Out = tBias_Node_Out;

        m_dragNote = dragNote;

        m_nDragBody = m_dragNote.GetNumSubNote();
        m_iDragBody = 0;
    }

    private void CheckHit() {

    }

    /// <summary>
    /// Maps the difference between two key indices on the 4-wide grid below to a direction code: -4
    /// (row above) gives 1, +1 gives 2, +4 gives 3, -1 gives 4, and anything else gives 0. Only the
    /// difference is checked, so 03 to 04 also yields 2.
    /// </summary>
    private int CheckDirection(int currentKey, int nextKey) {

        // 위에서 아래로 내려오된 방향
        //
        //    00 01 02 03
        // -4 04 05 06 07 +4
        //    08 09 10 11
        //

        if (nextKey - currentKey == 1) {
            return 2;
        } else if (nextKey - currentKey == -1) {
            return 4;
        } else if (nextKey - currentKey == 4) {
            return 3;
        } else if (nextKey - currentKey == -4) {
            return 1;
        }

        return 0;
    }

    private void Move(rsqNoteData noteA, rsqNoteData noteB) {
    }
}
