/*
 * Light object on the rsqUnity base, with no setup of its own.
 */
using UnityEngine;

public class rsqLightController : rsqUnity {

	//////////////////////////////////////////////////////////////////////// unity event
	protected override void Initialize() {
	}
}
