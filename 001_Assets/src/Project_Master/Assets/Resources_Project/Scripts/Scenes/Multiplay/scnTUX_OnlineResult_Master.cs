/*
 * Runs a short lead-in before the multiplayer result menu. The curtain mesh is shown at full alpha
 * on ST_READY's first call. Later calls step through ST_READY_TO_LIVE to ST_LIVE, one state per
 * call after each first call. ST_LIVE's first call starts the asynchronous switch to the result
 * menu, moving forward.
 */
using UnityEngine;

public class scnTUX_OnlineResult_Master : rsqUnity {
	
	
	
	private enum STATE
	{
		ST_READY,
		ST_READY_TO_LIVE,
		ST_LIVE,
		
	};
	
	
	
	
	
	public rsqMeshController cuttonMesh;
	
	
	
	
	
	
	protected override void Initialize()
	{
		AddState((int)STATE.ST_READY, new STATE_FUNC(st_ready));
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		AddState((int)STATE.ST_READY_TO_LIVE, new STATE_FUNC(st_ready_to_live));
		
		
		//시작 상태
		SetStartState((int)STATE.ST_READY);
	}
	
	
	private void st_ready()
	{
		if(m_bFirstFrame == true)
		{
			cuttonMesh.Show();
			cuttonMesh.SetAlpha(1.0f);
		}	
		else
			ChangeObjState((int)STATE.ST_READY_TO_LIVE);
	}
	
	
	private void st_ready_to_live()
	{
		if(m_bFirstFrame == false)
		{
			ChangeObjState((int)STATE.ST_LIVE);
		}	
	}
	
	
	private void st_live()
	{
		if(m_bFirstFrame == true)
		{	
			//착지
			rsqApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.MULTI_RESULT, TUX_MENU_MOVE_TOWARD.FORWARD, TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM_LIST);
			
		}
	}
}
