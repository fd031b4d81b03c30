/*
 * Timing logic for a square note, built on rsqFSM. It waits in ST_READY until 0.1 s before
 * m_tStart, animates in ST_LIVE, and from 0.3 s before m_tArriveStart sits in ST_HOLD. There, an
 * earlier hit is turned into an effect and a sound near arrival, or a note still unhit past
 * m_tArriveEnd becomes a MISS. ST_LIVE_OUT waits for m_tEnd. gameBase must be set, by SetNoteData
 * or the public field, before the first update, since every state reads gameBase.SYS_GAME.
 */
using UnityEngine;

public class rsqSquareNotable : rsqFSM {

    public rsqGameTotalSystem gameBase;

    protected float m_tPlay;

    protected float m_tLiveIn;
    protected float m_tLiveOut;
    protected float m_tStart;
    protected float m_tArriveStart;
    protected float m_tArriveEnd;
    protected float m_tEnd;
    protected NOTE_TYPE m_type;
    protected int m_key;
    protected int m_keyTone;
    protected NOTE_EVENT_TYPE m_eventType;
    protected int m_iColorGroup;
    protected int m_iColorResult;


    protected NOTE_HIT_STATE m_hitState;
    protected rsqSquareRenderable m_pSquareRender;
    protected rsqSquareEffect m_pSquareEffecter;

    protected bool m_bPredictPlaySound;

    protected HIT_RESULT m_hitResult = HIT_RESULT.NONE;

    protected enum STATE {
        ST_READY = 0,
        ST_LIVE,
        ST_HOLD,
        ST_LIVE_OUT
    };


    /// <summary>
    /// The states are registered in the constructor, so they exist as soon as the object is
    /// created.
    /// </summary>
    public rsqSquareNotable() {
        AddState((int)STATE.ST_READY, new STATE_FUNC(this.st_ready));
        AddState((int)STATE.ST_LIVE, new STATE_FUNC(this.st_live));
        AddState((int)STATE.ST_HOLD, new STATE_FUNC(this.st_hold));
        AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(this.st_live_out));
        SetStartState((int)STATE.ST_READY);
    }

    protected virtual void NoteInit() {

    }

    protected void st_ready() {
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

        if (m_bFirstFrame) {

        }

        if (m_tPlay > m_tStart - 0.1f) {
            ChangeObjState((int)STATE.ST_LIVE);
            RendererAnimation();
        }
    }

    protected void st_live() {
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

        if (m_tPlay > m_tArriveStart - 0.3f) {
            ChangeObjState((int)STATE.ST_HOLD);
        }

        RendererAnimation();
    }

    protected virtual void st_hold() {
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

        // A hit stored as HIT_COMPLETE_AND_WAIT is held back until 0.1 s before arrival. For
        // m_tArriveStart 5.0, its effect and sound fire once m_tPlay passes 4.9.
        if (m_tPlay > m_tArriveStart - 0.1f) {
            if(m_hitState == NOTE_HIT_STATE.HIT_COMPLETE_AND_WAIT) {
                m_hitState = NOTE_HIT_STATE.HIT_COMPLETE;

                // EXCELLENT gets its own effect and sound, MISS gets an effect with no sound, and
                // every other result gets the normal effect and sound.
                if(m_hitResult == HIT_RESULT.EXCELLENT) {
                    gameBase.SYS_GAME.CreateHitEffect_Normal(m_hitResult, m_key, m_type, HIT_EFFECT_TYPE.EXCELLENT, HIT_SOUND_TYPE.NORMAL_EXCELLENT, 0, m_bPredictPlaySound);
                }else if(m_hitResult == HIT_RESULT.MISS) {
                    gameBase.SYS_GAME.CreateHitEffect_Normal(m_hitResult, m_key, m_type, HIT_EFFECT_TYPE.MISS, HIT_SOUND_TYPE.NONE, 0, m_bPredictPlaySound);
                }else {
                    gameBase.SYS_GAME.CreateHitEffect_Normal(m_hitResult, m_key, m_type, HIT_EFFECT_TYPE.NORMAL, HIT_SOUND_TYPE.NORMAL_NORMAL, 0, m_bPredictPlaySound);
                }
                ChangeObjState((int)STATE.ST_LIVE_OUT);
            }
            else {
                // Until the hit is finalised, PlaySound_Predict is called with the excellent sound
                // when the game reports IsPredictExcellent and m_bPredictPlaySound is false.
                if(!m_bPredictPlaySound && gameBase.SYS_GAME.IsPredictExcellent()) {
                    gameBase.SYS_GAME.PlaySound_Predict(m_key, HIT_SOUND_TYPE.NORMAL_EXCELLENT);
                }
            }
        }

        if (m_tPlay > m_tArriveEnd) {
            // An unhit note clears the touch state of its key, fails, scores one MISS and shows
            // the miss effect. A note in any other hit state just moves to ST_LIVE_OUT.
            if (m_hitState == NOTE_HIT_STATE.HIT_NONE) {
                gameBase.SYS_INPUT.ClearTouchState(m_key);
                m_hitState = NOTE_HIT_STATE.HIT_FAIL;
                m_hitResult = HIT_RESULT.MISS;
                gameBase.SYS_GAME.CalculateScore(HIT_RESULT.MISS);
                gameBase.SYS_GAME.CreateHitEffect_Normal(HIT_RESULT.MISS, m_key, NOTE_TYPE.NORMAL_NOTE, HIT_EFFECT_TYPE.MISS, HIT_SOUND_TYPE.NONE, 0, m_bPredictPlaySound);
            }
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }

        RendererAnimation();
    }

    protected virtual void st_live_out() {
        m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

        if (m_tPlay > m_tEnd) {
            ChangeObjState(200);
        }
    }

    protected override void UpdateBeyondState() {
        NoteAnimation();
    }

    public virtual void SetNoteData(float tStart,
                                    float tArriveStart,
                                    float tArriveEnd,
                                    float tEnd,
                                    int key, int keyTone,
                                    NOTE_EVENT_TYPE eventType,
                                    int iColorGroup, 
                                    float tHitLiveIn,
                                    float tHitLiveInToOut,
                                    rsqGameTotalSystem _gameBase) {
        gameBase = _gameBase;
        // Live-in times are kept as magnitudes, so -0.2 and 0.2 both become 0.2.
        m_tLiveIn = Mathf.Abs(tHitLiveIn);
        m_tLiveOut = Mathf.Abs(tHitLiveInToOut);
        m_tStart = tStart;
        m_tArriveStart = tArriveStart;
        m_tArriveEnd = tArriveEnd;
        m_tEnd = tEnd;
        m_key = key;
        m_keyTone = keyTone;
        m_eventType = eventType;
        m_iColorGroup = iColorGroup;
        // Called last so that an override sees every field set above.
        SetRenderer();
    }

    protected virtual void SetRenderer() {
        
    }

    protected void NoteAnimation() {

    }

    protected virtual void FlipAnimation() {

    }

    protected virtual void HoldAnimation() {

    }

    public virtual void RendererAnimation() {
        if (m_pSquareRender != null) {
            // Once the note is complete or failed, the renderer stops getting updates.
            if (m_hitState != NOTE_HIT_STATE.HIT_COMPLETE && m_hitState != NOTE_HIT_STATE.HIT_FAIL) {
                // Passes the time left until arrival: m_tArriveStart 5.0 at m_tPlay 4.5 gives 0.5,
                // and the value goes negative after arrival.
                m_pSquareRender.SetNoteRender(m_tArriveStart - m_tPlay);
           
            }
        }
    }

    public virtual void CheckHit() {
        
    }
}
