using UnityEngine;

/// <summary>
/// Each tag is its own bit, so several can be set at once and NONE (0) means no tag. A new tag
/// needs the next free bit, 1 &lt;&lt; 3.
/// </summary>
[System.Flags]
public enum RSQ_UNITY_TAG
{
	NONE = 0,
	TAG__DESTROY = 1,
	TAG__NO_RENDER = 1 << 1,
	TAG__NO_UPDATE = 1 << 2,
}

// result of AnyClient's ready-in-game sync (rsqGameTotalSystem.SyncResult_ReadyInGame): 0 wait, 1 all ready, 2 not the same game
public enum ERROR_MESSAGE_INGAME
{
	WAIT = 0,
	READY = 1,
	NOT_SAME = 2,
}
