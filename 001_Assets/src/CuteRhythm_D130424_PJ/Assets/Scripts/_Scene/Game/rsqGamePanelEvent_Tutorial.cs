/*
 * Adds eight tutorial panels, for event values 1 to 8, on top of the warning panel. Each frame it
 * updates them with the game clock after the base warning update. Event 7 also schedules two
 * one-time actions. At its arrival time the boost gauge is filled. Two seconds later a boost is
 * used and the camera shakes. Each action is gated by a scheduled flag and a done flag.
 */
using UnityEngine;

public class rsqGamePanelEvent_Tutorial  : rsqGamePanelEvent{
    //--------------------------------------------------------------------------------------------
    //-  Serialize..                                                                             -
    //--------------------------------------------------------------------------------------------
    public rsqGameUIBoostGroup boostGroup;
    public rsqGameCamera cameraGroup;

    //--------------------------------------------------------------------------------------------
    //-  Private Variable..                                                                      -
    //--------------------------------------------------------------------------------------------
    private rsqPanelEvent[] m_tutorialEvent;
    
    //--------------------------------------------------------------------------------------------
    //-  Forced Boost Charge / Use                                                               -
    //--------------------------------------------------------------------------------------------
    private bool    m_bCharge = false;
    private bool    m_bChargeEvent = false;
    /// <summary>
    /// The time is only compared once m_bChargeEvent is set, so this starting value never fires on
    /// its own.
    /// </summary>
    private float   m_tCharge = 30000f;    
    private bool    m_bUseBoost = false;
    private bool    m_bUseBoostEvent = false;
    private float   m_tUseBoost = 30000f;
    //--------------------------------------------------------------------------------------------
    //-  Override Method..                                                                       -
    //--------------------------------------------------------------------------------------------
    public rsqMeshController[] tutorialMesh = new rsqMeshController[8];

    public float timeLiveInLength_Tutirial   = 0.4f;
    public float timeLiveLength_Tutorial     = 2;    
    public float timeLiveOutLength_Tutorial  = 0.7f;    

    protected override void InitPanelEvent(){
        base.InitPanelEvent();
        
        m_tutorialEvent = new rsqPanelEvent[8];
        for(int i = 0; i < m_tutorialEvent.Length; i++)
        {
            // Each panel uses the tutorial lengths rather than the warning lengths.
            m_tutorialEvent[i] = new rsqPanelEvent(i + 1, tutorialMesh[i], timeLiveInLength_Tutirial, timeLiveLength_Tutorial, timeLiveOutLength_Tutorial);
            tutorialMesh[i].m_mat.renderQueue += 12;
        }
    }

    protected override void UpdatePanel(float tGame){
        base.UpdatePanel(tGame);
        for(int i = 0; i < 8; i++)
        {
            m_tutorialEvent[i].UpdatePanel(tGame);
        }
        
        // m_bCharge latches and is never reset, so the fill happens at most once. Another event 7
        // only moves m_tCharge.
        if(m_bCharge == false && m_bChargeEvent == true && tGame > m_tCharge){
            m_bCharge = true;    
            rsqGameData.I.Play_AddBoostGauge_Full();
        }
        
        // Same one-time latch for the boost use. With event 7 arriving at 40, the fill happens
        // after 40 and the boost after 42.
        if(m_bUseBoost == false && m_bUseBoostEvent == true && tGame > m_tUseBoost)
        {
            m_bUseBoost = true;
            boostGroup.UseBoostFromExternal();
            cameraGroup.StartShakeEffect();
        }
    }

    public override void AddPanelEvent(int eventValue, float tArrive){
        // Values 1 to 8 map to indexes 0 to 7, so 7 goes to m_tutorialEvent[6]. Value 9 goes to
        // the warning panel, and any other value is ignored.
        if(eventValue > 0 && eventValue < 9){            
            m_tutorialEvent[eventValue - 1].SetPanelEvent(tArrive);
        
            if (eventValue == 7)
            {
                m_tCharge = tArrive;
                m_bChargeEvent = true;

                m_tUseBoost = tArrive + 2;
                m_bUseBoostEvent = true;
            }
        }else if(eventValue == 9){
            m_warningEvent.SetPanelEvent(tArrive);
        }
    }
}
