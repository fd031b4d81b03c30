/*
 * Holds one pair of interpolation cursors: an original one and a new one.
 */
using UnityEngine;


public class rsqITPLTableItem
{
	public float m_orgItplCursor;
	public float m_newItplCursor;
	
	public rsqITPLTableItem(float orgCursor, float newCursor)
	{
		m_orgItplCursor = orgCursor;
		m_newItplCursor = newCursor;
	}
}
