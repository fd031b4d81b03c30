/*
 * Graphic object that adds nothing to its base beyond scene-view gizmo icons, using a different
 * icon while selected.
 */
using UnityEngine;

public class midetorTUX_Graphic : midetorTUX_ObjectBase
{
	public midetorTUX_Graphic()
	{
	}

	protected override void InitializeComponent()
	{
	}
	
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "TUX_Graphic_Non.png");
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.DrawIcon(transform.position, "TUX_Graphic_Sel.png");
	}
}
