/*
 * An empty rsqUnity component that declares no members of its own.
 */
using UnityEngine;

public class rsqGameUINaviNote : rsqUnity {
	

}
