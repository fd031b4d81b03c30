using UnityEngine;

/// <summary>
/// Start and Update are empty, so attaching this component has no effect.
/// </summary>
public class rsqPostProcess_Blur : MonoBehaviour {
		
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
			
	}
}
