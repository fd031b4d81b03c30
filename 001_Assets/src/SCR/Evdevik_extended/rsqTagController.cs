/*
 * Marks a position by caching its transform for other components to read or move, and disables
 * itself in Start.
 */
using UnityEngine;

public class rsqTagController : MonoBehaviour
{
	public int ID;

	public Transform m_transform;

	private void Start()
	{
		m_transform = base.transform;
		base.useGUILayout = false;
		base.enabled = false;
	}

	public Vector3 GetPosition()
	{
		if (m_transform == null)
		{
			m_transform = base.transform;
		}
		return m_transform.position;
	}

	public void SetPos(Vector3 pos)
	{
		if (m_transform == null)
		{
			m_transform = base.transform;
		}
		// Translating by the world-space offset puts the object exactly at pos.
		base.transform.Translate(pos - base.transform.position, Space.World);
	}
}
