using UnityEngine;
using System.Collections;

/// <summary>
/// Each member has a same-named entry in TUX_QUEUE_DISTANCE that holds its render queue offset.
/// </summary>
public enum TUX_QUEUE_TYPE
{
	MAIN = 0,
	POPUP_1,
	POPUP_2,
	FLOAT_TOP,
	FLOAT_BOTTOM,
}

public enum TUX_STATUS
{
	READY = 0,
	LIVE,
	MAIN_MENU,
}

public enum TUX_BOTTOM_STATUS
{
	HIDE = 0,
	BACK_MENU,
	MENU_ONLY,
	BACK_ONLY,
}

public enum TUX_MAIN_GROUP_EVENT
{
	LOCK = 0,
	UNLOCK = 1,
}	

public enum TUX_MENU_MOVE_TOWARD
{
	FORWARD = 0,
	BACKWARD,
	PAUSE_AND_RESUME,
}

public enum TUX_BUTTN_TYPE
{
	AUTO = 0,
	TOGGLE,
	RADIO,
}

/// <summary>
/// _000 shares 0 with NONE, so a switch can't list both as separate cases.
/// </summary>
public enum TUX_GLOBAL__COLOR_TYPE
{
	NONE = 0,
	DEFAULT,
	SELECT_MUSIC__ROOKIE,
	SELECT_MUSIC__SENIOR,
	SELECT_MUSIC__MASTER,

	MAIN_LOADING,
	OPTION,
	MULTIPLAY_ROOM_LIST,
	MYSPACE,
	SHOP,
	RANKING,
	MULTIPLAY_ROOM,

	// the same values under the names other files use
	_000 = NONE,
}

public enum TUX_BUTTON_CHANGE_TYPE
{
	BY_MESH = 0, 
	BY_COLOR,
}

public enum TUX_BG_TYPE
{
	SD = 0,
	HD,
}

public enum TUX_ANIMATION_METHOD
{
	TRANSLATE = 0,
	ROTATE,
	SCALE,
	ALPHA,
	COLOR,
	SHADER_PROPERTY,
}

public enum TUX_ANIMATION_TIMER
{
	// LINEAR, DELAY
	LINEAR = 0,
	// ACC_CURVE, DELAY
	ACC_CURVE,
	// 1 POINT ELASTIC (FROM TO)
	ELASTIC_1_POINT,
	// LINEAR, NOISE
	NOISE_LINEAR,
}

public enum TUX_ANIMATION_TOWARD_TYPE
{
	NORMAL = 0,
	ONLY_FORWARD,
	ONLY_BACKWARD,
}

public enum TUX_LOOP_ANI_METHOD
{
	TRANSLATE = 0,
	ROTATE,
	SCALE,
	ALPHA,
	COLOR,
	SHADER_PROPERTY,
}

public enum TUX_LOOP_ANI_TIMER
{
	// ALWAYS PINGPONG (DELAY, 1_FRAME)
	PINGPONG_COSINE = 0,
	// ALWAYS PINGPONG (LINEAR, DELAY, 1_FRAME
	PINGPONG_LINEAR,
	// TO 방향 시작 후 , LOOP 의 끝 방향 (LINEAR, DELAY, 1_FRAME), 0.5_FORWARD__0.5_BACKWARD
	END_LOOP__LINEAR,
	// TO 방향 시작 후 , LOOP 의 끝 방향 (AccCurve, DELAY, 1_FRAME), 0.5_FORWARD__0.5_BACKWARD
	END_LOOP__ACC,
	// TO 방향 시작 후 , LOOP 의 끝 방향 (Impact, DELAY, 1_FRAME), 0.5_FORWARD__0.5_BACKWARD
	END_LOOP__IMPACT,
}

public enum TUX_BG_EFFECT_TYPE
{
	LIGHT_SHORT = 0,
	LIGHT_LONG,
	SHAKE_WEAK,
	SHAKE_STRONG,
}

public enum TUX_MENU_PRESET
{
	NONE = 0,

	SONG_LIST,
	GAME_RESULT,
	MAIN_LOADING,

	MY_SPACE,
	RANKING,
	SHOP,

	MULTI_ROOMLIST,
	MULTI_CHAT_ROOM,
	MULTI_RESULT,

	OPTION,
	MULTI_CHAT_ROOM_SELECT_MUSIC,
}

public enum TUX_MAIN_COMPONENT
{
	NONE = 0,

	BOTTOM_MAIN,
	TOP_POINT,
	CENTER_SONG_LIST,
	CENTER_ROOM_LIST,
	CENTER_GAME_RESULT,
	CENTER_OPTION,
	POPUP_SONG_SELECT,
	CENTER_MYSPACE,
	CENTER_RANKING,
	CENTER_POINT_SHOP,
	CENTER_CHAT_ROOM,
	CENTER_ONLINE_RESULT,
	CENTER_CHAT_ROOM_SELECT_MUSIC,

	/// <summary>
	/// NUM counts the members above it, including NONE, so it is 14 here. New components go above
	/// it to keep it the count.
	/// </summary>
	NUM,
}

/// <summary>
/// Arguments arrive untyped in object[]. Caller and handler must agree on their order and types,
/// and a mismatch shows only as a cast failure at run time.
/// </summary>
public delegate void TUX_CALLBACK(params object[] param);

public delegate bool TUX_CALLBACK_BOOL_RET();

/// <summary>
/// Returning IEnumerator lets the handler run as a Unity coroutine that spans frames.
/// </summary>
public delegate IEnumerator TUX_CRT_CALLBACK(params object[] param);

/// <summary>
/// Being a struct, it is copied whole on assignment or passing. A default instance has null names,
/// NONE components, HIDE bottom and false flags.
/// </summary>
public struct sTUX_MENU_PRESET_PARAM
{
	public string strName_Main;
	public string strName_Popup;

	public TUX_MAIN_COMPONENT component_Main;
	public TUX_MAIN_COMPONENT component_Popup;

	public bool bTop;
	public TUX_BOTTOM_STATUS bottomStatus;
	public bool bMain;
	public bool bPopup;
}

// render queue added to a main group's objects by its TUX_QUEUE_TYPE (rsqTUX_MainGroup): popups over the main menu, the top float over all, the bottom float under the main menu
public enum TUX_QUEUE_DISTANCE
{
	MAIN = 0,
	POPUP_1 = 20,
	POPUP_2 = 40,
	FLOAT_TOP = 60,
	FLOAT_BOTTOM = -20,
}
