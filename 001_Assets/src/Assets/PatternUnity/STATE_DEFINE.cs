// states of the game's state machines (rsqUnity.AddState / ChangeObjState) under the names their subclasses use, missing from the first commit; each value is the one its base class registers
// rsqEffect.STATE, as midetorEffect_Fade/LoopAround/LoopTransform/UVAnimation call it
public enum OBJ_STATE
{
	ST_LIVE = 2,
	ST_LIVE_OUT = 3,
}

// rsqTUX_GroupBase.STATE, as rsqTUX_MainGroup and rsqTUX_ButtonGroup call it
public enum TUX_OBJ_STATE
{
	READY = 0,
	LIVE_IN__ANI = 2,
	LIVE = 3,
	LIVE_OUT__ANI = 5,
	WAIT = 7,
	SLEEP = WAIT,		// a main group not shown yet waits to be woken
}

// midetorSlidable.STATE, as midetorTUX_SlideListAddOn calls it
public enum STATE_DEFAULT
{
	ST_READY_TO_LIVE_IN = 0,
	ST_LIVE_IN = 1,
	ST_LIVE = 2,
	ST_AUTO = 5,		// ST_AUTO_INDEX_MOVING: MoveListCursor moves to an index by itself
	ST_READY = 8,
}

// midetorSlidable.STATE, as rsqCameraSlide calls it: the states in which the cursor moves between two indexes
public enum SLIDABLE_STATE
{
	MOVE_HALF_PAGE = 3,			// ST_TOUCHING
	MOVE_CENTER_BY_BOUNCE = 4,	// ST_AUTO_MOVING
	MOVE_CENTER = 5,			// ST_AUTO_INDEX_MOVING
}

// midetorSlidable.STATE, as scnSelectMusic_List_Renew calls it
public enum SLIDE_OBJ_STATE
{
	LIVE_IN = 1,
	ALIVE = 2,
	READY = 8,
}

// midetorSlidable.STATE, as scnShopMusicList and scnShopPointList call it
public enum ST
{
	LIVE_IN = 1,
	LIVE = 2,
}

// midetorSlidable.STATE, as scnTUXAddOn_ChatRoomMusicList calls it
public enum eSLIDELIST_STATE
{
	S_LIVE = 2,
	S_AFTER_TOUCH = 9,	// compared with only; no state of midetorSlidable
}

// midetorSlidable.STATE, as scnTUXAddOn_RoomList calls it
public enum SCN_GLOBAL_STATE
{
	ST_SCENE_LIVE = 2,
}
