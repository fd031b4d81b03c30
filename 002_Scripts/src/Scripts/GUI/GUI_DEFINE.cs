// enums of the GUI controllers (midetorGUIBaseController, midetorGUITagController, rsqFunc), missing from the first commit; members as their callers use them
public enum GUI_COORD_SNAP
{
	ABSOLUTE = 0,
	MIN_SNAP,
	MAX_SNAP,
	CENTER_SNAP,
}

public enum GUI_ANCHOR
{
	CENTER = 0,
	L,
	T,
	R,
	B,
	LB,
	LT,
	RT,
	RB,

	// the same anchors under the names rsqFunc.ScreenSnapToWorldPos uses
	MIDDLE_CENTER = CENTER,
	MIDDLE_LEFT = L,
	UPPER_CENTER = T,
	MIDDLE_RIGHT = R,
	LOWER_CENTER = B,
	LOWER_LEFT = LB,
	UPPER_LEFT = LT,
	UPPER_RIGHT = RT,
	LOWER_RIGHT = RB,
}

public enum GUI_RESIZE_OPTION
{
	NO_RESIZE = 0,
	BASED__WIDTH_480,
	BASED__HEIGHT_320,
	BASED__SHORT_RATIO_AXIS,
	BASED__LONG_RATIO_AXIS,
}
