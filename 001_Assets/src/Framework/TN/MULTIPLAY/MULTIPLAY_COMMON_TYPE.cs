using UnityEngine;

[System.Flags]
public enum RSQ_UNITY_TAG
{
	NONE = 0,
	TAG__DESTROY = 1,
	TAG__NO_RENDER = 1 << 1,
	TAG__NO_UPDATE = 1 << 2,
}
