using UnityEngine;

public enum TOUCH_STATE
{
	DOWN = 0,
	PRESS,
	UP,

	// FOR USER.
	NUM__ACTIVED_STATE,
	NONE = NUM__ACTIVED_STATE,
}
