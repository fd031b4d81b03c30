/*
 * Screen quality levels from LOW 0 to HIGHEST 3, and two sizing modes.
 */
using UnityEngine;

public enum SCREEN_QUALITY
{
	LOW = 0,
	MEDIUM,
	HIGH,
	HIGHEST,
}

public enum SCREEN_TYPE
{
	ORIGINAL_SIZE = 0,
	OPTION_SIZE,
}
