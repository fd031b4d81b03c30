/// <summary>
/// Lock and unlock states, plus the down, snap-change and up scroll events.
/// </summary>
public enum STATE_TYPE
{
	LOCK = 0,
	UNLOCK = 1,
}

public enum SCROLL_EVENT
{
	DOWN = 0,
	SNAP_VALUE_CHANGE,
	UP,
}

