public enum SOUND_RESOURCE
{
	NONE = 0,

	//SUMMARY, OPENING
	BGM_OPENING,

	//GENERAL
	BGM_MAIN,

	BGM_MAIN_TYPE_2,

	BGM_MAIN_TYPE_3,

	BGM_FAIL,

	BGM_RESULT,

	/// <summary>
	/// NUM counts the members above it, including NONE, so it is 7.
	/// </summary>
	NUM,
}

/// <summary>
/// IDLE is 0, so a zeroed field reads IDLE. NONE is 6 because it sits after LOCK.
/// </summary>
public enum SQUARE_TOUCH_STATE
{
	IDLE = 0,
	DOWN,
	PRESS,
	UP,
	ROLL_OUT,
	LOCK,

	// states rsqGameSquare switches on beside the ones above
	NONE,
	SELECTED,
}

public enum TUTORIAL_GAME_MSG
{
	NONE = 0,

	MSG_1__WELCOME_TO_RSQ,
};

public enum SQUARE_COLOR_EVENT_TYPE
{
	NORMAL_NOTE_CREATE = 0,
	FLIP_NOTE_CREATE,
	LONG_NOTE_CREATE,

	HIT_EXCELLENT,
	HIT_GREAT,
	HIT_FAST_SLOW,
	HIT_MISS,
	HIT_NONE,

	BOOST_CHANGABLE_X2,
	BOOST_CHANGABLE_X3,
	BOOST_CHANGABLE_X4,
	BOOST_CHANGABLE_X5,

	BOOST_USE_X2,
	BOOST_USE_X3,
	BOOST_USE_X4,
	BOOST_USE_X5,
};

public enum TARGET_PLATFORM
{
	PC = 0,
	iPhone,
	Android,
};

public enum POPUP_VIEW_TYPE
{
	IN_UNITY = 0,

	IOS_VIEW,
};

public enum WEB_CONNECT_TYPE
{
	WWW = 0,

	// the same values under the names other files use
	DEFAULT = WWW,
};

public enum WWW_DATA_TYPE
{
	POST = 0,
	GET,
};

public enum REWARD_TYPE
{
	NONE,
	NOTE_1,
	NOTE_5,
	MYSTERY_BOX,
};

public enum SONG_PURCHASE_WAY
{
	NOT_PURCHASE,
	PURCHASED,

	/// <summary>
	/// NUM is 2. The aliases below are both 0, so they don't change it.
	/// </summary>
	NUM,

	// the same values under the names other files use
	NOT_YET = NOT_PURCHASE,   // MUSIC_PURCHASE
	point = NOT_PURCHASE,     // PURCHASE_WAY: still to be bought with points
}

// All, Free Only, Popular, etc...
public enum SKIN_SORT_WAY
{
	ALL,
	FREE_ONLY,
	PAID_ONLY,
	POPULAR,
	OWN_ONLY,
}

// 스케일의 단계.
public enum POINT_SIZE_LEVEL
{
	SMALL,
	MEDIUM,
	LARGE,
	X_LARGE,
	XX_LARGE,
}

// 사운드 알림 타입
public enum TOUCH_SOUND_TYPE
{
	CUBE_A = 0,
	CUBE_B,
	CUBE_C,

	/// <summary>
	/// NONE is 3, so the default value 0 selects CUBE_A rather than no sound.
	/// </summary>
	NONE,
}
