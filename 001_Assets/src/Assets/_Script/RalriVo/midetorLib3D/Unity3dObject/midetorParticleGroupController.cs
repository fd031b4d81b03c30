/*
 * Starts and stops every midetorParticleController under this object together and can move the
 * group in world space. Children are linked once, on the first live frame or on the first Emit.
 */
using UnityEngine;

public class midetorParticleGroupController : midetorUnity {
	enum STATE {
		ST_LIVE,
	}

	private midetorParticleController[] m_childEffect;

	private bool m_bLinkChild;

	protected override void Initialize() {	// 최초 한번!!
		AddState( (int)STATE.ST_LIVE, st_live );
		SetStartState( (int)STATE.ST_LIVE );
		isCoUpdate = true;
		timeCoUpdate = 2f;
	}

	void st_live() {
		if( m_bFirstFrame ) {
			if( !m_bLinkChild ) {
				m_childEffect = GetComponentsInChildren<midetorParticleController>();
				m_bLinkChild = true;
			}
		}
	}

	// method
	public void Emit() {
		// The flag rather than a null check guards linking, so an empty result is not searched for
		// again.
		if( !m_bLinkChild ) {
			m_childEffect = GetComponentsInChildren<midetorParticleController>();
			m_bLinkChild = true;
		}

		foreach( midetorParticleController child in m_childEffect ) {
			child.Emit();
		}
	}

	/// <summary>
	/// Does nothing before the children are linked, so Stop before any Emit or first frame has no
	/// effect.
	/// </summary>
	public void Stop() {
		if( m_childEffect != null ) {
			foreach( midetorParticleController child in m_childEffect ) {
				child.Stop();
			}
		}
	}

	/// <summary>
	/// Moves only this transform; child effects follow as part of its hierarchy.
	/// </summary>
	public void SetPos( Vector3 pos ) {
		if( m_transform == null ) {
			m_transform = transform;
		}

		m_transform.Translate( pos - m_transform.position, Space.World );
	}
}
