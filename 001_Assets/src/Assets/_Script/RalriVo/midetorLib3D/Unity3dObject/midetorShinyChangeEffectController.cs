/*
 * Plays a timed shine effect on this renderer's material while emitting and moving particle
 * groups. StartEffect resets the material and enters the live state, which advances m_tAni each
 * frame and calls SetEffectPlay. The first animationTime seconds drive _Shiny, _Alpha and moving
 * particles; the next animationTime seconds blend the tint from colorStart to colorEnd; after
 * twice animationTime the state switches to the end state, which applies the final values once.
 */
using UnityEngine;

public class midetorShinyChangeEffectController : midetorUnity {
	enum STATE {
		ST_READY,																		// 효과 보여지기 전					ST_READY
		ST_LIVE,													// 효과 보임										ST_LIVE
		ST_ANI_END,																	// 효과 끝			ST_ANI_END
	}

	public bool isAutoStartEffect = false;
	public float animationTime = 1f;                         // Effect 한번 재생시간
	public Color colorStart = new Color (1f, 1f, 1f, 1f);     // texShinyChange slider 보여지는 쉐이더의 Color
	public Color colorEnd = new Color (1f, 1f, 1f, 0f);       // texShinyChange slider 사라지는 쉐이더의 Color

	public midetorParticleGroupController[] shinyParticle;

	public float shinyParam_Start = 2f;                      // texShinyChange slider 보여지는 쉐이더의 param값
	public float shinyParam_End = 0f;                         // texShinyChange slider 사라지는 쉐이더의 param값
	/// <summary>
	/// Added to the elapsed time for particle progress, so particles run ahead of the material
	/// slide by this many seconds.
	/// </summary>
	public float particleOffsetTime = 0.2f;                  // texShinyChange slider보다 particle이 얼마나 늦게 재생되는지.

	public midetorParticleGroupController[] shinyParticleMoveType;
	/// <summary>
	/// Indexed with the same index as shinyParticleMoveType, so both position arrays must be at
	/// least as long.
	/// </summary>
	public midetorTagController[] pos_ShinyMoveType_Start;
	public midetorTagController[] pos_ShinyMoveType_End;
	/// <summary>
	/// Once particle progress reaches this value the moving groups are stopped instead of moved.
	/// </summary>
	public float shinyMaxValue_MoveType = 1f;

	private float m_itpAni;
	private float m_itpAni_Particle;
	private float m_tAni;
	private int m_iStep;
	/// <summary>
	/// Starts at -1 so the first step, 0, emits the first particle group.
	/// </summary>
	private int m_iStep_Prev;

	private Renderer m_renderer;
	private Material m_mat;

	protected override void Initialize() {	// 최초 한번!!
		m_transform = transform;
		m_renderer = ( (Component)transform ).renderer;
		if( m_renderer != null ) {
			m_mat = m_renderer.material;
		}

		m_iStep = 0;
		m_iStep_Prev = -1;

		AddState( (int)STATE.ST_READY, st_ready );
		AddState( (int)STATE.ST_LIVE, st_live );
		AddState( (int)STATE.ST_ANI_END, st_ani_end );

		SetStartState( (int)STATE.ST_READY );
	}

	/// <summary>
	/// Auto start waits past the first frame of the ready state.
	/// </summary>
	void st_ready() {
		if( !m_bFirstFrame ) {
			if( isAutoStartEffect ) {
				StartEffect();
			}
		}
	}

	void st_live() {
		if( m_bFirstFrame ) {
			// Resetting the step counters lets a replay emit the particle groups from index 0
			// again.
			m_tAni = 0f;
			m_iStep = 0;
			m_iStep_Prev = -1;

			if( shinyParticleMoveType != null ) {
				for( int i = 0; i < shinyParticleMoveType.Length; i++ ) {
					shinyParticleMoveType[ i ].Emit();
				}
			}
		}

		m_tAni += Time.deltaTime;

		SetEffectPlay();

		// frame update
		if( m_tAni > animationTime * 2f ) {
			ChangeObjState( (int)STATE.ST_ANI_END );
		}
	}

	void st_ani_end() {
		if( m_bFirstFrame ) {
			if( shinyParticleMoveType != null ) {
				for( int i = 0; i < shinyParticleMoveType.Length; i++ ) {
					shinyParticleMoveType[ i ].Stop();
				}
			}

			// Entered after m_tAni passed twice animationTime, so this call takes the final branch
			// and pins end values.
			SetEffectPlay();
		}
	}

	private void SetEffectPlay() {
		if( m_tAni < animationTime ) {
			m_itpAni = midetorFunc.Interpolation( 0f, 1f, m_tAni, animationTime );
			m_itpAni_Particle = midetorFunc.Interpolation( 0f, 1f, m_tAni + particleOffsetTime, animationTime );

			m_mat.SetFloat( "_Shiny", midetorFunc.Interpolation( shinyParam_Start, shinyParam_End, m_itpAni, 1f ) );
			m_mat.SetColor( "_TintColor", colorStart );
			m_mat.SetFloat( "_Alpha", m_itpAni );

			MoveParticle( m_itpAni_Particle );
		}
		else if( m_tAni < animationTime * 2f ) {
			m_itpAni = 1f;
			m_itpAni_Particle = 1f;

			m_mat.SetColor( "_TintColor", midetorFunc.Interpolation_Acc( colorStart, colorEnd, m_tAni - animationTime, animationTime, -1f ) );
			m_mat.SetFloat( "_Alpha", 1f );

			if( shinyParticleMoveType != null ) {
				for( int i = 0; i < shinyParticleMoveType.Length; i++ ) {
					shinyParticleMoveType[ i ].Stop();
				}
			}
		}
		else {
			m_itpAni = 1f;
			m_itpAni_Particle = 1f;

			if( shinyParticleMoveType != null ) {
				for( int i = 0; i < shinyParticleMoveType.Length; i++ ) {
					shinyParticleMoveType[ i ].Stop();
				}
			}

			m_mat.SetFloat( "_Shiny", shinyParam_End );
			m_mat.SetColor( "_TintColor", colorEnd );
			m_mat.SetFloat( "_Alpha", 1f );
		}

		// particle
		m_iStep = (int)( m_itpAni_Particle * shinyParticle.Length );
		if( m_iStep > shinyParticle.Length ) {
			m_iStep = shinyParticle.Length;
		}

		if( m_iStep != m_iStep_Prev ) {
			// Emits every index skipped since the last frame, so a long frame never drops a group;
			// the bounds check skips step equal to Length, reached at full progress.
			for( int i = m_iStep_Prev + 1; i <= m_iStep; i++ ) {
				if( i < shinyParticle.Length &&
					i >= 0 &&
					shinyParticle[ i ] != null ) {
					shinyParticle[ i ].Emit();
				}
			}

			m_iStep_Prev = m_iStep;
		}
	}

	/// <summary>
	/// Resets the material to its starting look so a replay does not begin from the end values.
	/// </summary>
	public void Show() {
		m_renderer.enabled = true;
		m_mat.SetFloat( "_Shiny", shinyParam_Start );
		m_mat.SetColor( "_TintColor", colorStart );
		m_mat.SetFloat( "_Alpha", 0f );
	}

	public void Hide() {
		m_renderer.enabled = false;
	}

	public void StartEffect() {
		Show();
		ChangeObjState( (int)STATE.ST_LIVE );
	}

	/// <summary>
	/// Stays true until StartEffect moves the state back to live.
	/// </summary>
	public bool IsEndEffect() {
		return GetObjState() == (int)STATE.ST_ANI_END;
	}

	/// <summary>
	/// Positions each moving group between its start and end tags using the particle progress.
	/// </summary>
	private void MoveParticle( float itp ) {
		if( shinyParticleMoveType != null ) {
			if( itp < shinyMaxValue_MoveType ) {
				for( int i = 0; i < shinyParticleMoveType.Length; i++ ) {
					shinyParticleMoveType[ i ].SetPos( midetorFunc.Interpolation( pos_ShinyMoveType_Start[ i ].GetPosition(), pos_ShinyMoveType_End[ i ].GetPosition(), itp, 1f ) );
				}
			}
			else {
				for( int i = 0; i < shinyParticleMoveType.Length; i++ ) {
					shinyParticleMoveType[ i ].Stop();
				}
			}
		}
	}
}
