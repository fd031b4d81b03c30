/*
 * Component whose Start and Update methods are empty, so it adds no runtime behavior.
 */
using UnityEngine;

public class rsqGameSquarable : MonoBehaviour {

	#region MonoBehaviour
	
	void Start () {
		
	}
	
	void Update () {
	
	}
	
	#endregion
}
