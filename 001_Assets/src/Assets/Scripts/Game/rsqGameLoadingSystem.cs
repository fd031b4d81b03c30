/*
 * Registers two empty state functions, ST_LIVE and ST_LIVE_OUT, and starts in ST_LIVE, with no
 * loading work of its own.
 */
using UnityEngine;

/// <summary>
/// 게임 로딩 시퀀스, 생성만 해 둠
/// </summary>

public class rsqGameLoadingSystem : rsqUnity {
	
	enum STATE
	{
		ST_LIVE,
		ST_LIVE_OUT
	}


	

	protected override void Initialize()
	{
		
		AddState( (int)STATE.ST_LIVE,				new STATE_FUNC(st_live)				);
		AddState( (int)STATE.ST_LIVE_OUT,			new STATE_FUNC(st_live_out)			);

		SetStartState( (int)STATE.ST_LIVE );
	}

	void st_live()
	{
		
	}
	
	void st_live_out()
	{
		
	}
}
