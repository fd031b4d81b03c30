/*
 * Unity component whose Start and Update methods are both empty.
 */
using UnityEngine;

public class rsqGameSqureManager : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	}
}
