/*
 * Clears downloaded resources and applies the TUX optimization when rsqApplication.I.TUX is not
 * null, frees unused memory, then returns to the saved app state, all in a single tick.
 */
using UnityEngine;

public class scnIntersection_Master : rsqUnity {
	/**
	 * @enum
	 * @brief FSM 상태
	 */
	private enum STATE {
		ST_LIVE,
		ST_LIVE_OUT,
	}
	
	
	// 기본 오버라이드
	protected override void Initialize(){
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));
		
		SetStartState((int)STATE.ST_LIVE);
	}
	
	
	// FSM : STATE.ST_LIVE
	private void st_live(){
		// Exceptions from the cleanup are caught and ignored, so the memory release and the state
		// change below still run.
		try{
			rsqResource.I.ClearAllDownloadResources();
			
			if( rsqApplication.I.TUX != null ) {
				rsqApplication.I.SetTUXOptimize();
			}
		}catch(System.Exception){
		}
		
		// 메모리 정리
		rsqResource.I.UnloadUnUsed();
		System.GC.Collect();
		
		// ST_LIVE_OUT
		ChangeObjState((int)STATE.ST_LIVE_OUT);
	}
	// FSM : STATE.ST_LIVE_OUT
	private void st_live_out(){
		rsqApplication.I.ChangeAppState_ToSavedState(this);
	}
}
