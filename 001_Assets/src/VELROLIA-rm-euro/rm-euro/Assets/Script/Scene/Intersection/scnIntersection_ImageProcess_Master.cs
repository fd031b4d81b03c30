/*
 * Runs the profile picture step between scenes. It frees unused resources, marks the profile
 * online and saves, stops the menu music, and asks the native layer for a picture, using the
 * camera when isTakePicFromCamera is true. It then waits for that request and moves to the record
 * level.
 */
using UnityEngine;

public class scnIntersection_ImageProcess_Master : rsqUnity {
	/**
	 * @enum
	 * @brief FSM 상태
	 */
	private enum STATE {
		ST_LIVE_IN,
		ST_LIVE,
		ST_LIVE_OUT,
	}
	
	// External Value
	public static bool isTakePicFromCamera = false;
	
	// 기본 오버라이드
	protected override void Initialize(){
		AddState((int)STATE.ST_LIVE_IN, new STATE_FUNC(st_live_in));
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));
		
		SetStartState((int)STATE.ST_LIVE_IN);
	}
	
	
	// FSM : STATE.ST_LIVE_IN
	private void st_live_in(){
		if(m_bFirstFrame){
			// 메모리 정리
			rsqResource.I.UnloadUnUsed();
			System.GC.Collect();
		}else{
			// ST_LIVE
			ChangeObjState((int)STATE.ST_LIVE);
		}
	}
	// FSM : STATE.ST_LIVE
	private void st_live(){
		if(m_bFirstFrame){
			rsqFileSaveData.I.SetOnline_Profile(true);
			rsqFileSaveData.I.Save();
			
			rsqSoundManager.I.SetMenuBgmStop();
			// isTakePicFromCamera is static, so it can be set before this scene is created.
			rsqApplication.I.NATIVE.TakeProfilePicture(rsqFileSaveData.I.USER_ID, isTakePicFromCamera);
			
			// 메모리 정리
			rsqResource.I.UnloadUnUsed();
			System.GC.Collect();
		} else{
			// Any status except LOADING leaves; only COMPLETE sets the online profile flag again,
			// and memory is freed once more before the move.
			if(rsqApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING){
				if(rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE){
					rsqFileSaveData.I.SetOnline_Profile(true);
				}
				
				// 메모리 정리
				rsqResource.I.UnloadUnUsed();
				System.GC.Collect();
				
				// ST_LIVE_OUT
				ChangeObjState((int)STATE.ST_LIVE_OUT);
			}
		}
	}
	// FSM : STATE.ST_LIVE_OUT
	private void st_live_out(){
		rsqApplication.I.ChangeAppState(this, rsqDefine.LEVEL__MY_SPACE__RECORD);
	}
}
