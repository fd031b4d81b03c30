/*
 * MonoBehaviour component with empty Start and Update, adding no behavior.
 */
using UnityEngine;

public class rsqGameNotedSquare : MonoBehaviour {
	
	#region MonoBehaviour
	
	void Start () {
		
	}
	
	void Update () {
	
	}
	
	#endregion
}
