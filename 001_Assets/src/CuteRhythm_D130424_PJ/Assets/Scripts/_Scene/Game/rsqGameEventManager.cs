/*
 * Drives two groups of game events each frame: a list of short-lived dynamic events and a keyed
 * set of static ones. Initialize builds both collections, lets a subclass fill the static set
 * through CreateStaticEvent, and then waits in ST_LIVE_IN. StartEvent moves it to ST_LIVE, where
 * events update while m_bUpdate is true. PauseEvent and ResumeEvent only toggle that flag.
 * StopEvent moves it to ST_LIVE_OUT, which clears the dynamic list and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class rsqGameEventManager : rsqUnity{
    //--------------------------------------------------------------------------------------------
    //-  Protected Valuable..                                                                    -
    //--------------------------------------------------------------------------------------------
    protected enum STATE
    {
        ST_LIVE_IN = 0,
        ST_LIVE,
        ST_LIVE_OUT,
    }

    protected List<rsqGameEvent> m_lDynamicEvent;
    protected Dictionary<int, rsqGameEvent> m_lStaticEvent;
    /// <summary>
    /// Gate read only by st_live. When false, no event timers advance, which is how a pause freezes
    /// them.
    /// </summary>
    protected bool  m_bUpdate;
    
    protected override void Initialize() {
        m_lDynamicEvent = new List<rsqGameEvent>();
        m_lStaticEvent = new Dictionary<int, rsqGameEvent>();
        m_bUpdate = false;

        // Must follow the list allocation above, since Clear on a null list would throw.
        ClearDynamicEvents();

        // The dictionary must already exist here, because an override adds its always-running
        // events during this call.
        CreateStaticEvent();

        AddState((int)STATE.ST_LIVE_IN,     new STATE_FUNC(st_live_in));
        AddState((int)STATE.ST_LIVE,        new STATE_FUNC(st_live));
        AddState((int)STATE.ST_LIVE_OUT,    new STATE_FUNC(st_live_out));
        
        m_bUpdate = true;
        
        SetStartState((int)STATE.ST_LIVE_IN);
    }

    protected void st_live_in() {
    }

    protected void st_live() {
        if (m_bUpdate == true) {
            // An event whose Update leaves IsLive false is removed in the same frame. RemoveAt
            // shifts later items down, so i-- keeps the next item from being skipped.
            for (int i = 0; i < m_lDynamicEvent.Count; i++) {
                var dynamicEvent = m_lDynamicEvent[i];
                dynamicEvent.Update();

                if (dynamicEvent.IsLive() == false) {
                    m_lDynamicEvent.RemoveAt(i);
                    i--;
                }
            }

            // Static events are never removed, whatever their IsLive value.
            foreach (var staticEvent in m_lStaticEvent.Values) {
                staticEvent.Update();
            }
        }
    }

    protected void st_live_out() {
        if (m_bFirstFrame == true) {
            ClearDynamicEvents();
            DestroyMySelf();
        }
    }
    //Dynamic
    protected void ClearDynamicEvents() {
        m_lDynamicEvent.Clear();
    }
   
    //Dynamic
    public virtual void CreateDynamicEvent(int iEvent) {
    }
    //Static, 항상 실행중인 이벤트(콤보, 헬스...)
    protected virtual void CreateStaticEvent() {
    }

    public virtual void ChangeComboEffect(int comboBonus) {
    }

    public virtual void ChangePhase(int iPhase) {
    }

    public virtual void ChangeHPEffect(float HPRatio) {
    }

    public void StartEvent() {
        // Also sets m_bUpdate, so a start after a pause still updates.
        m_bUpdate = true;
        ChangeObjState((int)STATE.ST_LIVE);
    }

    public void PauseEvent() {
        m_bUpdate = false;
    }

    public void ResumeEvent() {
        m_bUpdate = true;
    }

    public void StopEvent() {
        m_bUpdate = false;
        // The update flag is cleared before the switch, so no event advances during the exit
        // frame.
        ChangeObjState((int)STATE.ST_LIVE_OUT);
    }
}
