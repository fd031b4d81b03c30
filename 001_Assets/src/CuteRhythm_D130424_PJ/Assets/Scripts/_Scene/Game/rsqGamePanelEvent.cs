/*
 * Shows timed panel overlays driven by the game clock. rsqGamePanelEvent starts in ST_READY for
 * one frame. It builds its panels, hands AddPanelEvent to gamePlay as a delegate and moves to
 * ST_LIVE. There, each frame passes gamePlay's current time to every panel. rsqPanelEvent holds
 * one mesh's schedule around an arrival time: a fade-in before it, full alpha for a set length, a
 * fade-out, then hidden. Event value 9 is the warning panel.
 */
using UnityEngine;

public class rsqGamePanelEvent : rsqUnity{
    //--------------------------------------------------------------------------------------------
    //-  Serialize..                                                                             -
    //--------------------------------------------------------------------------------------------        
    public rsqGamePlay gamePlay;
    public rsqMeshController warningMesh;

    //--------------------------------------------------------------------------------------------
    //-  Private Variable..                                                                      -
    //--------------------------------------------------------------------------------------------
    protected rsqPanelEvent m_warningEvent;

    private enum STATE{
        ST_READY = 0,
        ST_LIVE,
        ST_LIVE_OUT,
    }

    public float timeLiveInLength_Warning   = 0.3f;
    public float timeLiveLength_Warning     = 1;
    public float timeLiveOutLength_Warning  = 0.4f;
    

    protected override void Initialize() {
        AddState((int)STATE.ST_READY,       new STATE_FUNC(st_ready));
        AddState((int)STATE.ST_LIVE,        new STATE_FUNC(st_live));
        AddState((int)STATE.ST_LIVE_OUT,    new STATE_FUNC(st_live_out));
        SetStartState((int)STATE.ST_READY);
    }

    private void st_ready() {
        // Panels are built before the delegate is handed over, so m_warningEvent exists before any
        // event can arrive.
        InitPanelEvent();
        // The delegate is bound to a virtual method, so a subclass override of AddPanelEvent is
        // the one gamePlay calls.
        gamePlay.SetPanelEvent(AddPanelEvent);
        ChangeObjState((int)STATE.ST_LIVE);
    }

    protected virtual void InitPanelEvent(){
        m_warningEvent = new rsqPanelEvent(9, warningMesh, timeLiveInLength_Warning, timeLiveLength_Warning, timeLiveOutLength_Warning);
        
        // Raises the warning material's render queue by 12 so it is drawn later than it would
        // otherwise be.
        warningMesh.m_mat.renderQueue += 12;
    }
 
    private void st_live() {
        // Uses the game's own clock rather than frame time, so panels stay in step with play time.
        UpdatePanel(gamePlay.GetCurrentTime());
    }

    protected virtual void UpdatePanel(float tGame) {
        m_warningEvent.UpdatePanel(tGame);
    }

    private void st_live_out() {
    }

    public virtual void AddPanelEvent(int eventValue, float tArrive){
        // Only value 9 is handled here. Any other value is ignored unless a subclass overrides
        // this method.
        if(eventValue == 9){
            m_warningEvent.SetPanelEvent(tArrive);
        }
    }
}

/// <summary>
/// m_bVisible starts false and the constructor does not touch the mesh, so the mesh keeps its
/// initial visibility until the first SetColor call.
/// </summary>
public class rsqPanelEvent{
    //--------------------------------------------------------------------------------------------
    //-  Private Variable..                                                                      -
    //--------------------------------------------------------------------------------------------
    private rsqMeshController m_panelMesh;

    private float   m_tLive;
    private float   m_tArriveStart;
    private float   m_tArrive;
    private float   m_tLiveEnd;
    private float   m_tOut;
    private float   m_tLength_LiveIn;
    private float   m_tLength_Live;
    private float   m_tLength_LiveOut;

    private float   m_tItp;
    private float   m_tItpLength;
    
    private bool    m_bLive;
    private bool    m_bEvent;
    private bool    m_bVisible;

    private int     m_eventValue;

    public rsqPanelEvent(int eventValue, rsqMeshController panelMesh, float tLiveIn_Length, float tLive_Length, float tLiveOut_Length){
        m_eventValue = eventValue;        
        m_bLive = false;
        m_bEvent = false;

        m_tLength_LiveIn = tLiveIn_Length;
        m_tLength_Live = tLive_Length;
        m_tLength_LiveOut = tLiveOut_Length;        
        m_panelMesh = panelMesh;
    }

    /// <summary>
    /// Builds the whole schedule from one arrival time. With tArrive 10 and lengths 0.3, 1 and 0.4:
    /// the fade-in starts at 9.7, full alpha lasts until 11 and the fade-out ends at 11.4. A later
    /// call replaces the schedule but leaves m_bLive as it was.
    /// </summary>
    public void SetPanelEvent(float tArrive){
        m_bEvent        = true;
        m_tArrive       = tArrive;
        m_tArriveStart  = tArrive - m_tLength_LiveIn;
        m_tLiveEnd      = tArrive + m_tLength_Live;
        m_tOut          = m_tLiveEnd + m_tLength_LiveOut;
    }

    public void UpdatePanel(float tGame){        
        if(m_bEvent == true){
            m_tLive = tGame;
      
            // The panel only becomes live once the clock passes the fade-in start. Before that,
            // nothing is shown even though the event is pending.
            if(m_bLive == false && m_tLive > m_tArriveStart){
                m_bLive = true;
            }
            
            if(m_bLive == true){
                // Fade-in. At tGame 9.85 in the example above, the elapsed value is 0.15 of the
                // 0.3 length.
                if(m_tLive < m_tArrive){//live in
                    m_tItp = m_tLive - m_tArriveStart;
                    m_tItpLength  = m_tLength_LiveIn;
                    SetColor(true, true, false);
                }else if(m_tLive < m_tLiveEnd){//live
                    SetColor(true, false, false);
                }else if(m_tLive < m_tOut){//live out
                    m_tItp = m_tLive - m_tLiveEnd;
                    m_tItpLength  = m_tLength_LiveOut;
                    SetColor(true, true, true);
                }else{//die
                    SetColor(false, false, true);
                    m_bLive = false;
                    m_bEvent = false;
                }
            }
        }
    }

    /// <summary>
    /// m_bVisible caches the shown state, so Show and Hide are called only when it changes. Alpha
    /// is written on every shown frame.
    /// </summary>
    private void SetColor(bool bShow, bool bChangeColor, bool bReverse){        
        if(bShow == true){
            if(m_bVisible == false){
                m_panelMesh.Show();
                m_bVisible = true;                
            }

            if(bChangeColor == true){
                if(bReverse == false){
                    m_panelMesh.SetAlpha(rsqFunc.Interpolation(0, 1, m_tItp, m_tItpLength));                
                }else{
                    m_panelMesh.SetAlpha(rsqFunc.Interpolation(1, 0, m_tItp, m_tItpLength));
                }
            }else{
                m_panelMesh.SetAlpha(1);
            }
        }else if(m_bVisible == true){
            m_panelMesh.Hide();
            m_bVisible = false;
        }
    }
}
