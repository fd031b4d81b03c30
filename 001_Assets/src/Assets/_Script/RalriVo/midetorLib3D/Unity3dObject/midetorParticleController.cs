using UnityEngine;
using System;

public class midetorParticleController : midetorUnity {
	enum STATE {
		ST_WAIT,			// 파티클 방출될 때 까지 대기									ST_WAIT
		ST_LIVE,													// 파티클 방출										ST_LIVE
		ST_LIVE_OUT,																	// 파티클 방출 끝, 1프레임			ST_LIVE_OUT
	}

	public bool destroyAfterEffect;

	public bool oneShot = true;

	private Vector3 m_startOriginVelocity;
	private Vector3 m_startAddedVelocity;

	private Vector3 m_randomOriginVelocity;
	private Vector3 m_randomAddedVelocity;

	private float m_originVelocityScale;
	private float m_addedVelocityScale;

	private ParticleEmitter m_particleEmitter;
	private bool m_bEmit;

	private bool m_bEffectMoreOnce;

	protected override void Initialize() {	// 최초 한번!!
		// The members below use m_particleEmitter, so they need an emitter on this object.
		if( ( (Component)m_transform ).particleEmitter != null ) {
			m_particleEmitter = ( (Component)m_transform ).particleEmitter;
			// The emitter's inspector emit flag is remembered and then cleared. An emitter set to
			// emit therefore starts through ST_LIVE on the first wait frame instead of emitting on
			// its own.
			m_bEmit = m_particleEmitter.emit;
			m_particleEmitter.emit = false;

			// The original values are kept so the Init methods can undo the Add and Set calls.
			m_startOriginVelocity = m_particleEmitter.worldVelocity;
			m_originVelocityScale = m_particleEmitter.emitterVelocityScale;
			m_randomOriginVelocity = m_particleEmitter.rndVelocity;
		}

		AddState( (int)STATE.ST_WAIT,		st_wait );
		AddState( (int)STATE.ST_LIVE,		st_live );
		AddState( (int)STATE.ST_LIVE_OUT,	st_live_out );

		SetStartState( (int)STATE.ST_WAIT );
	}

	void st_wait() {
		if( m_bEmit ) {
			m_bEmit = false;
			ChangeObjState( (int)STATE.ST_LIVE );
		}
		else if( destroyAfterEffect && m_bEffectMoreOnce && m_particleEmitter.particleCount == 0 ) {
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
	}

	void st_live() {
		if( m_bFirstFrame ) {			
			m_bEffectMoreOnce = true;
			// oneShot sends a single burst and returns to ST_WAIT in the same frame. Otherwise
			// emission runs until Stop.
			if( oneShot ) {
				m_particleEmitter.Emit();
			}
			else {
				m_particleEmitter.emit = true;
			}
		}

		if( oneShot ) {
			ChangeObjState( (int)STATE.ST_WAIT );
		}
	}

	void st_live_out() {
		if( m_bFirstFrame ) {
			DestroyMySelf();
		}
	}

	/// <summary>
	/// Adds the start velocity.
	/// 파티클 방출 속도 추가.
	/// </summary>
	/// <param name="startAddedVelocity">Start velocity.</param>
	public void AddStartVelocity( Vector3 startAddedVelocity ) {
		m_startAddedVelocity = startAddedVelocity;
		// Velocities accumulate: each call adds on top of the previous ones. InitStartVelocity
		// restores the original.
		m_particleEmitter.worldVelocity += m_startAddedVelocity;
	}

	/// <summary>
	/// Sets the velocity scale.
	/// 파티클이 생성될 때 부모 피조체의 속도 스칼라값을 이용.
	/// </summary>
	/// <param name="velocityScale">Velocity scale.</param>
	public void SetVelocityScale( float velocityScale ) {
		m_addedVelocityScale = velocityScale;
		m_particleEmitter.emitterVelocityScale = m_addedVelocityScale;
	}

	/// <summary>
	/// Adds the random velocity.
	/// 파티클 방출 속도 랜덤 추가.
	/// </summary>
	/// <param name="randomAddedVelocity">Random velocity.</param>
	public void AddRandomVelocity( Vector3 randomAddedVelocity ) {
		m_randomAddedVelocity = randomAddedVelocity;
		// Accumulates the same way; InitRandomVelocity restores the original.
		m_particleEmitter.rndVelocity += m_randomAddedVelocity;
	}

	public void InitStartVelocity() {
		m_particleEmitter.worldVelocity = m_startOriginVelocity;
	}

	public void InitRandomVelocity() {
		m_particleEmitter.rndVelocity = m_randomOriginVelocity;
	}

	public void InitVelocityScale() {
		m_particleEmitter.emitterVelocityScale = m_originVelocityScale;
	}

	public void Emit() {
		ChangeObjState( (int)STATE.ST_LIVE );
	}

	public void Stop() {
		if( !oneShot ) {
			m_particleEmitter.emit = false;
		}

		ChangeObjState( (int)STATE.ST_WAIT );
	}
}
