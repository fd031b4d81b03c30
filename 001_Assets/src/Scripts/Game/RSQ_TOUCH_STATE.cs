using UnityEngine;

public enum TOUCH_STATE
{
	DOWN = 0,
	PRESS,
	UP,

	// FOR USER.
	NUM__ACTIVED_STATE,
	/// <summary>
	/// NONE shares 3 with the count, which puts it outside DOWN..UP.
	/// </summary>
	NONE = NUM__ACTIVED_STATE,

	// the same values under the names other files use
	BEGIN = DOWN,
	START = DOWN,
	ACTION = DOWN,
	ON = DOWN,
	TOUCH_UP = UP,    // TUX_EVENT, TOUCH_CALL_TYPE
	CLICK = UP,       // INPUT_EVENT_TYPE
}
