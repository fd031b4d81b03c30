/*
 * Registers a two-state machine (live, live-out) with the base class and starts in live; neither
 * state does per-frame work.
 */
using UnityEngine;

public class midetorGameResourceManager : midetorUnity
{
	private enum STATE
	{
		ST_LIVE = 0 ,
		ST_LIVE_OUT ,
	}

	protected override void Initialize ()
	{
		AddState ( (int)STATE.ST_LIVE , (STATE_FUNC)st_live );
		AddState ( (int)STATE.ST_LIVE_OUT , (STATE_FUNC)st_live_out );
		SetStartState ( (int)STATE.ST_LIVE );
	}

	void st_live ()
	{
		
	}

	void st_live_out ()
	{
		
	}
}
