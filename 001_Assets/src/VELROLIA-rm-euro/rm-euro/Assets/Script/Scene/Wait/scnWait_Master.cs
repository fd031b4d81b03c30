/*
 * A waiting scene that stops the menu music, frees memory and returns to the resume state once a
 * little over one second of frame time has passed. Unpausing the app or regaining focus returns to
 * that state at once.
 */
using UnityEngine;

public class scnWait_Master : rsqUnity {
	private enum STATE {
		ST_LIVE,
		ST_LIVE_OUT,
	}
	
	
	/// <summary>
	/// Seconds summed from Time.deltaTime since ST_LIVE began; at 60 fps it passes 1.0 after about
	/// 61 frames.
	/// </summary>
	private float m_tResumeCheck;
	
	
	// 기본 오버라이드
	protected override void Initialize(){
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));
		
		SetStartState((int)STATE.ST_LIVE);
	}
	
	
	// FSM : STATE.ST_LIVE
	private void st_live(){
		if(m_bFirstFrame){
			rsqSoundManager.I.SetMenuBgmStop();
			
			//메모리 정리
			rsqResource.I.UnloadUnUsed();
			System.GC.Collect();
			
			m_tResumeCheck = 0.0f;
		} else{
			m_tResumeCheck += Time.deltaTime;
			
			if(m_tResumeCheck > 1.0f){
				// ST_LIVE_OUT
				ChangeObjState((int)STATE.ST_LIVE_OUT);
			}
		}
		
	}
	// FSM : STATE.ST_LIVE_OUT
	private void st_live_out(){
		rsqApplication.I.ChangeAppState_ToResumeState(this);
	}
	
	
	// OnApplication Function
	private void OnApplicationPause(bool pause){
		if( pause == false ) {
			rsqApplication.I.ChangeAppState_ToResumeState(this);
		}
	}
	private void OnApplicationFocus(bool focus){
		if( focus == true ) {
			rsqApplication.I.ChangeAppState_ToResumeState(this);
		}
	}
}
