/*
 * Enums for quest progress, the fixed order of quests and how a quest is shown, plus a struct
 * pairing a float state with a 2D position.
 */
using UnityEngine;

public enum QUEST_GET_TYPE
{
	CLOSED = 0,
	OPEN,
	PASS,
	CLEARED,

	// the same values under the names other files use
	LOCKED = CLOSED,
}

public enum QUEST_NAME
{
	// EASY #
	QE01__EASY__01_ClubGJet = 0,
	QE02__EASY__02_Spring,
	QE03__SPECIAL__02_DownLoad,
	QE04__EASY__03_CatDance,
	QE05__SPECIAL__03_Boost,

	// NORMAL #
	QE06__NORMAL__04_ClubGJet,
	QE07__NORMAL__05_Spring,
	QE08__NORMAL__06_CatDance,

	// HARD #
	QE09__HARD__07_ClubGJet,
	QE10__SPECIAL__07_MultiPlay,
	QE11__HARD__08_Spring,
	QE12__HARD__09_CatDance,

	// WEEKLY #
	QS01__WEEK__01,
	QS02__WEEK__02,
	QS03__WEEK__03,
	QS04__WEEK__04,
	QS05__WEEK__05,
	QS06__WEEK__06,
	QS07__WEEK__07,
	QS08__WEEK__08,
	QS09__WEEK__09,
	QS10__WEEK__10,
};

public enum QUEST_SERVICE_TYPE
{
	NONE = 0,
	EMBED,
	SERVICE_SHOW,
	SERVICE_HIDE,
};

public struct rsqTouchState
{
	public float m_tState;
	public Vector2 m_position;
}
