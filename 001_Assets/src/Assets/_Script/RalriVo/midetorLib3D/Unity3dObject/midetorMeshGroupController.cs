/*
 * Fans out transform, colour, texture and visibility calls to every midetorMeshController found
 * under this object. The child list is collected once, either on the first frame of the single
 * live state or lazily by the first method call, and is never refreshed, so controllers added
 * later are not reached.
 */
using UnityEngine;

public class midetorMeshGroupController : midetorUnity {
	enum STATE {
		ST_LIVE,
	}

	/// <summary>
	/// Filled by GetComponentsInChildren, which includes a controller on this same GameObject and
	/// skips inactive children.
	/// </summary>
	private midetorMeshController[] m_childMesh;

	protected override void Initialize() {	// 최초 한번!!
		AddState( (int)STATE.ST_LIVE, st_live );
		SetStartState( (int)STATE.ST_LIVE );
	}

	/// <summary>
	/// Caches the children on the first frame only if no method call has cached them earlier.
	/// </summary>
	void st_live() {
		if( m_bFirstFrame ) {
			if( m_childMesh == null ) {
				m_childMesh = GetComponentsInChildren<midetorMeshController>();
			}
		}
	}

	// method
	public void SetScale( float scale ) {
		if( m_childMesh == null ) {
			m_childMesh = GetComponentsInChildren<midetorMeshController>();
		}

		foreach( midetorMeshController child in m_childMesh ) {
			child.SetScale( scale );
		}
	}

	/// <summary>
	/// Every child is moved to the same world position, not offset relative to this group.
	/// </summary>
	public void SetPos( Vector3 pos ) {
		if( m_childMesh == null ) {
			m_childMesh = GetComponentsInChildren<midetorMeshController>();
		}

		foreach( midetorMeshController child in m_childMesh ) {
			child.SetPos( pos );
		}
	}

	public void SetAngle( float angle, Vector3 axis ) {
		if( m_childMesh == null ) {
			m_childMesh = GetComponentsInChildren<midetorMeshController>();
		}

		foreach( midetorMeshController child in m_childMesh ) {
			child.SetAngle( angle, axis );
		}
	}

	public void SetColor( Color color ) {
		if( m_childMesh == null ) {
			m_childMesh = GetComponentsInChildren<midetorMeshController>();
		}

		foreach( midetorMeshController child in m_childMesh ) {
			child.SetColor( color );
		}
	}

	public void SetColor( float r, float g, float b ) {
		if( m_childMesh == null ) {
			m_childMesh = GetComponentsInChildren<midetorMeshController>();
		}

		foreach( midetorMeshController child in m_childMesh ) {
			child.SetColor( r, g, b );
		}
	}

	public void SetAlpha( float alpha ) {
		if( m_childMesh == null ) {
			m_childMesh = GetComponentsInChildren<midetorMeshController>();
		}

		foreach( midetorMeshController child in m_childMesh ) {
			child.SetAlpha( alpha );
		}
	}

	public void SetTexture( Texture2D texture ) {
		if( m_childMesh == null ) {
			m_childMesh = GetComponentsInChildren<midetorMeshController>();
		}

		foreach( midetorMeshController child in m_childMesh ) {
			child.SetTexture( texture );
		}
	}

	public void Hide() {
		if( m_childMesh == null ) {
			m_childMesh = GetComponentsInChildren<midetorMeshController>();
		}

		foreach( midetorMeshController child in m_childMesh ) {
			child.Hide();
		}
	}

	public void Show() {
		if( m_childMesh == null ) {
			m_childMesh = GetComponentsInChildren<midetorMeshController>();
		}

		foreach( midetorMeshController child in m_childMesh ) {
			child.Show();
		}
	}

	/// <summary>
	/// Stops at the first hidden child; with no children it returns true.
	/// </summary>
	public bool IsAllVisible() {
		if( m_childMesh == null ) {
			m_childMesh = GetComponentsInChildren<midetorMeshController>();
		}

		foreach( midetorMeshController child in m_childMesh ) {
			if( !child.IsVisible() ) {
				return false;
			}
		}

		return true;
	}
}
