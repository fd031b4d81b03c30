using UnityEngine;

/// <summary>
/// Unity calls Start once, before the first Update of this component.
/// </summary>
public class rsqTUX_Proc_SelectMusic : MonoBehaviour 
{	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
