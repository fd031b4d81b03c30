using UnityEngine;

/// <summary>
/// Has no behaviour: Start and Update are empty.
/// </summary>
public class midetorSceneAnimationController : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
