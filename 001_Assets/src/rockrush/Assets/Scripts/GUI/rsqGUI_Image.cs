/*
 * Only caches its own Transform at Start; Update does nothing.
 */
using UnityEngine;

public class rsqGUI_Image : MonoBehaviour
{
	private Transform m_transform;

	void Start ()
	{
		m_transform = transform;
	}

	void Update ()
	{
	}
}
