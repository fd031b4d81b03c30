/// <summary>
/// Drives a background object through a ready, fade-in, live and fade-out lifecycle on the
/// midetorUnity state machine, and layers timed visual effects on top that subclasses draw through
/// virtual hooks. Callers start one-shot light pulses and shakes with SetEffect, cross-fade the
/// tint with ChangeColor, and end the object with EndBGAnimation, which reaches DestroyMySelf once
/// the fade-out time has passed. UpdateBeyondState advances a looping light wave, the light pulse,
/// the shake and the color change from shared timer fields. It passes the product of the two light
/// factors to BaseAnimation_Light and the eased tint to BaseAnimation_Color, and calls
/// UpdateAnimation last. Shake offsets are measured from the position captured in Initialize, so
/// the object returns there when a shake ends.
/// </summary>
public class midetorTUX_BGBase : midetorUnity
{
	public TUX_BG_TYPE bgType;
	public midetorMeshController[] bgObject;

	public float timeLiveInOut = 0.5f;

	public float light_Weak = 1.3f;
	public float light_Strong = 2f;

	/// <summary>
	/// Amplitude of the looping light wave: with 0.2 the loop factor swings between 0.8 and 1.2
	/// around 1.
	/// </summary>
	public float light_Loop_Delta = 0.2f;

	/// <summary>
	/// Per-axis shake size: x and y bound the random jitter, while z is where a z offset starts
	/// before it decays to 0. SetEffect also compares z against a running shake.
	/// </summary>
	public UnityEngine.Vector3 shake_WeakRange = new UnityEngine.Vector3( 1f, 1f, 1f );
	public UnityEngine.Vector3 shake_StrongRange = new UnityEngine.Vector3( 1f , 1f , 1f );

	public float timeEffect_Light_Short = 0.7f;
	public float timeEffect_Light_Long = 1.5f;

	public float timeEffect_Shake_Weak = 0.4f;
	public float timeEffect_Shake_Strong = 0.8f;

	public float timeLoop_Light = 2f;

	UnityEngine.Color m_color_Base = new UnityEngine.Color( 0.5f , 0.5f , 0.5f , 1f );
	
	float m_tAni_In_Out = 0f;
	bool m_bAni = false;

	UnityEngine.Color m_color_Result;
	float m_light_Effect = 1f;
	float m_light_Loop = 1f;

	/// <summary>
	/// Rest position for shakes; every shake frame and the end of a shake place the object relative
	/// to this point rather than to its current position.
	/// </summary>
	UnityEngine.Vector3 m_posOrg = new UnityEngine.Vector3( 0f , 0f , 0f );

	bool m_bAni_ColorLoop = false;
	float m_tAni_ColorLoop = 0f;

	float m_curLight_Loop = 1f;

	bool m_bAni_ColorEffect = false;
	float m_tAni_ColorEffect = 0f;
	float m_tAni_Length_ColorEffect = 0f;
	
	float m_curLight_Effect = 1f;

	/// <summary>
	/// Light factor at the moment a pulse starts, so a new pulse rises from wherever the previous
	/// one had reached instead of jumping.
	/// </summary>
	float m_prevLight_Effect = 1f;
	float m_maxAni_ColorEffect = 1f;

	bool m_bAni_Shake = false;
	float m_tAni_Shake = 0f;
	float m_tAni_Length_Shake = 0f;
	float m_curShake_Effect = 1f;

	UnityEngine.Vector3 m_maxAni_Shake = new UnityEngine.Vector3(0f, 0f, 0f);

	protected bool m_bAni_ColorChange = false;
	protected float m_tAni_ColorChange = 0f;
	protected float m_tAni_ColorChange_Length = 0f;

	protected UnityEngine.Color m_curColor = new UnityEngine.Color( 0.5f , 0.5f , 0.5f , 1f );

	/// <summary>
	/// Start and target of the color cross-fade. Prev is copied from m_curColor, which holds the
	/// eased color during a fade, so a fade started mid-fade continues from the color on screen.
	/// </summary>
	protected UnityEngine.Color m_color_ChangeAni_Prev;
	protected UnityEngine.Color m_color_ChangeAni_Next;

	protected TUX_GLOBAL__COLOR_TYPE m_curColorType = TUX_GLOBAL__COLOR_TYPE._000;

	protected enum STATE
	{
		ST_READY = 0,
		ST_LIVE_IN,
		ST_LIVE,
		ST_LIVE_OUT,
	}

	protected override void Initialize()
	{
		AddState( (int)STATE.ST_READY, new STATE_FUNC( st_ready ) );
		AddState( (int)STATE.ST_LIVE_IN, new STATE_FUNC( st_live_in ) );
		AddState( (int)STATE.ST_LIVE, new STATE_FUNC( st_live ) );
		AddState( (int)STATE.ST_LIVE_OUT, new STATE_FUNC( st_live_out ) );

		m_posOrg = base.transform.position;

		m_curColor = m_color_Base;

		SetStartState( (int)STATE.ST_READY );
	}

	void st_ready()
	{
		// The loop flag is never cleared in this class, so the light wave runs for the rest of the
		// object's life.
		m_bAni_ColorLoop = true;

		BGFunc_ST_READY();

		// READY lasts a single state call: the hook runs once, then the object moves straight to
		// LIVE_IN.
		ChangeObjState( (int)STATE.ST_LIVE_IN );
	}

	void st_live_in()
	{
		if( m_bFirstFrame )
		{
			m_tAni_In_Out = 0f;
			m_bAni = true;
		}

		m_tAni_In_Out += UnityEngine.Time.deltaTime;
		if( m_tAni_In_Out < timeLiveInOut )
		{

		}
		else
		{
			ChangeObjState( (int)STATE.ST_LIVE );
		}

		BGFunc_ST_LIVE_IN();
	}

	void st_live()
	{
		BGFunc_ST_LIVE();
	}

	void st_live_out()
	{
		if( m_bFirstFrame )
		{
			m_tAni_In_Out = 0f;
			m_bAni = true;
		}

		// m_bAni is cleared before DestroyMySelf, so later calls of this state neither advance the
		// timer nor call the hook again.
		if(m_bAni )
		{
			m_tAni_In_Out += UnityEngine.Time.deltaTime;
			if( m_tAni_In_Out < timeLiveInOut )
			{

			}
			else
			{
				m_bAni = false;

				DestroyMySelf();
			}

			BGFunc_ST_LIVE_OUT();
		}
	}

	protected override void UpdateBeyondState( )
	{
		// 연속 애니메이션
		if( m_bAni_ColorLoop == true )
		{
			// Wrapping by subtraction keeps the leftover time, so the wave phase stays continuous
			// from one period to the next.
			m_tAni_ColorLoop += UnityEngine.Time.deltaTime;
			if( m_tAni_ColorLoop > timeLoop_Light )
			{
				m_tAni_ColorLoop -= timeLoop_Light;
			}

			// With the defaults (period 2, delta 0.2), t = 0.5 gives sin = 1 and a factor of 1.2;
			// t = 1.5 gives 0.8.
			m_curLight_Loop = UnityEngine.Mathf.Sin( midetorDefine.TWO_PI * ( m_tAni_ColorLoop / timeLoop_Light ) );
			m_curLight_Loop *= light_Loop_Delta;
			++m_curLight_Loop;
		}

		// Light 단발성 애니 메이션
		if( m_bAni_ColorEffect == true )
		{
			m_tAni_ColorEffect += UnityEngine.Time.deltaTime;

			if( m_tAni_ColorEffect < m_tAni_Length_ColorEffect )
			{
				// The pulse spends its first 20% rising from m_prevLight_Effect to the peak and
				// the other 80% falling back to 1. For LIGHT_SHORT with defaults that is 0.14 s up
				// to 1.3, then 0.56 s down.
				if( m_tAni_ColorEffect < m_tAni_Length_ColorEffect * 0.2f )
				{
					m_curLight_Effect = midetorFunc.Interpolation_Acc( m_prevLight_Effect , m_maxAni_ColorEffect , m_tAni_ColorEffect , m_tAni_Length_ColorEffect * 0.2f , 1 );
				}
				else
				{
					m_curLight_Effect = midetorFunc.Interpolation_Acc( m_maxAni_ColorEffect , 1f , m_tAni_ColorEffect - m_tAni_Length_ColorEffect * 0.2f , m_tAni_Length_ColorEffect * 0.8f , 1 );

				}
			}
			else
			{
				// SetEffect reads m_curLight_Effect to decide whether a new pulse may interrupt,
				// so it must rest at 1 when no pulse runs.
				m_curLight_Effect = 1f;

				m_tAni_ColorEffect = 0f;
				m_maxAni_ColorEffect = 1f;
				m_bAni_ColorEffect = false;
			}
		}

		// Both factors sit at 1 when idle; a strong pulse at the top of the loop sends 1.2 × 2 =
		// 2.4.
		BaseAnimation_Light(  m_curLight_Loop * m_curLight_Effect );

		// shake 애니 메이션
		if( m_bAni_Shake == true )
		{
			m_tAni_Shake += UnityEngine.Time.deltaTime;

			if( m_tAni_Shake < m_tAni_Length_Shake )
			{
				UnityEngine.Vector3 posTarget = m_posOrg;

				m_curShake_Effect = midetorFunc.Interpolation(m_maxAni_Shake.z , 0f , m_tAni_Shake , m_tAni_Length_Shake ) ;

				posTarget.z += m_curShake_Effect;


				// The x and y jitter is re-rolled each frame within ±range, scaled by the
				// remaining fraction (length − t) / length. For a 0.4 s weak shake at t = 0.1 that
				// fraction is 0.75.
				float xValueMin = UnityEngine.Random.Range(-1f, 1f) * m_maxAni_Shake.x * ((m_tAni_Length_Shake - m_tAni_Shake) / m_tAni_Length_Shake);

				float yValueMin = UnityEngine.Random.Range(-1f, 1f) * m_maxAni_Shake.y * ((m_tAni_Length_Shake - m_tAni_Shake) / m_tAni_Length_Shake);

				posTarget.x += xValueMin;
				posTarget.y += yValueMin;

				// Translating by the difference from the current position lands exactly on the
				// target, so offsets do not build up from frame to frame.
				m_transform.Translate( posTarget - m_transform.position , UnityEngine.Space.World );
			}
			else
			{

				m_bAni_Shake = false;
				m_tAni_Shake = 0f;
				m_curShake_Effect = 0f;

				m_transform.Translate( m_posOrg - m_transform.position , UnityEngine.Space.World );
			}
		}

		// Color Change 애니 메이션
		if( m_bAni_ColorChange == true )
		{
			m_tAni_ColorChange += UnityEngine.Time.deltaTime;
			
			if( m_tAni_ColorChange < m_tAni_ColorChange_Length )
			{
				m_curColor = midetorFunc.Interpolation_Acc(  m_color_ChangeAni_Prev
				                                       , m_color_ChangeAni_Next 
				                                        ,m_tAni_ColorChange , m_tAni_ColorChange_Length , -1 );

				// itp is the raw elapsed fraction from 0 to 1, while curColor is already eased;
				// bComplete stays false until the final call.
				BaseAnimation_Color ( m_curColor , m_tAni_ColorChange / m_tAni_ColorChange_Length , m_curColorType , false);
			}
			else
			{
				m_curColor = m_color_ChangeAni_Next;
				// The final call passes the exact target with itp 1 and bComplete true. With
				// tChange 0 this happens on the first update.
				BaseAnimation_Color ( m_curColor , 1f , m_curColorType , true);
				m_bAni_ColorChange = false;
				m_tAni_ColorChange = 0f;
			}
		}

		// 모든 버텍스, 애니메이션은 아래 여기서 끝낸다.
		UpdateAnimation();
	}

	virtual protected void BGFunc_ST_READY()
	{

	}

	virtual protected void BGFunc_ST_LIVE_IN()
	{

	}

	virtual protected void BGFunc_ST_LIVE()
	{

	}
	
	virtual protected void BGFunc_ST_LIVE_OUT()
	{
		
	}

	virtual protected void BaseAnimation_Light( float light )
	{

	}

	virtual protected void BaseAnimation_Color( UnityEngine.Color curColor , float itp , TUX_GLOBAL__COLOR_TYPE curColorType, bool bComplete )
	{

	}

	/// <summary>
	/// Runs after the built-in handling in SetEffect, but not when SetEffect returned early. For
	/// effect types the switch does not list, it is the only handling.
	/// </summary>
	virtual protected void SetEffect_Add( TUX_BG_EFFECT_TYPE effectType )
	{

	}

	virtual protected void UpdateAnimation()
	{

	}

	/// <summary>
	/// A null array is skipped, but its elements are not null-checked.
	/// </summary>
	public void HideAllObjects()
	{
		if( bgObject != null )
		{
			for( int i = 0 ; i < bgObject.Length ; ++i )
			{
				bgObject[i].Hide();
			}
		}
	}

	public void ShowAllObjects()
	{
		if( bgObject != null )
		{
			for( int i = 0 ; i < bgObject.Length ; ++i )
			{
				bgObject[i].Show();
			}
		}
	}

	/// <summary>
	/// A new pulse is refused only while a pulse is running and its current factor already exceeds
	/// the new peak; otherwise it restarts from the current factor. Shakes follow the same rule
	/// using the absolute z offset.
	/// </summary>
	public void SetEffect( TUX_BG_EFFECT_TYPE effectType )
	{
		switch( effectType )
		{
		case TUX_BG_EFFECT_TYPE.LIGHT_SHORT:
		{
			if( m_bAni_ColorEffect == true )
			{
				if( m_curLight_Effect > light_Weak )
				{
					return;
				}
			}
			
			m_prevLight_Effect = m_curLight_Effect;

			m_maxAni_ColorEffect = light_Weak;
			m_bAni_ColorEffect = true; 
			m_tAni_ColorEffect = 0f;
			m_tAni_Length_ColorEffect = timeEffect_Light_Short;	
		}
			break;
		case TUX_BG_EFFECT_TYPE.LIGHT_LONG:
		{
			if( m_bAni_ColorEffect == true )
			{
				if( m_curLight_Effect > light_Strong )
				{
					return;
				}
			}

			m_prevLight_Effect = m_curLight_Effect;

			m_maxAni_ColorEffect = light_Strong;
			m_bAni_ColorEffect = true; 
			m_tAni_ColorEffect = 0f;
			m_tAni_Length_ColorEffect = timeEffect_Light_Long;
		}
		break;
		case TUX_BG_EFFECT_TYPE.SHAKE_WEAK:
		{
			if( m_bAni_Shake == true )
			{
				if( UnityEngine.Mathf.Abs( m_curShake_Effect ) > UnityEngine.Mathf.Abs( shake_WeakRange.z ) )
				{
					return;
				}
			}
	
			m_bAni_Shake = true;
			m_tAni_Shake = 0f;
			m_tAni_Length_Shake = timeEffect_Shake_Weak;

			m_maxAni_Shake = shake_WeakRange;
		}
		break;
		case TUX_BG_EFFECT_TYPE.SHAKE_STRONG:
		{
			if( m_bAni_Shake == true )
			{
				if( UnityEngine.Mathf.Abs( m_curShake_Effect ) > UnityEngine.Mathf.Abs( shake_StrongRange.z ) )
				{
					return;
				}
			}
			
			
			m_bAni_Shake = true;
			m_tAni_Shake = 0f;
			m_tAni_Length_Shake = timeEffect_Shake_Strong;

			m_maxAni_Shake = shake_StrongRange;
		}
		break;
		}

		SetEffect_Add( effectType );
	}

	/// <summary>
	/// Requests with type _000, or with the type already recorded, are ignored even if nextColor
	/// differs. The new type is recorded at once, before the fade finishes.
	/// </summary>
	public void ChangeColor( UnityEngine.Color nextColor , float tChange , TUX_GLOBAL__COLOR_TYPE nextColorType )
	{
		if( nextColorType == TUX_GLOBAL__COLOR_TYPE._000 )
		{
			return;
		}

		if( m_curColorType == nextColorType )
		{
			return;
		}

		m_curColorType = nextColorType;

		m_color_ChangeAni_Prev = m_curColor;
		m_color_ChangeAni_Next = nextColor;

		m_tAni_ColorChange = 0f;
		m_bAni_ColorChange = true; 
		m_tAni_ColorChange_Length = tChange;
	}

	public void EndBGAnimation()
	{
		// Leads to the fade-out state, which destroys the object after timeLiveInOut.
		ChangeObjState( (int)STATE.ST_LIVE_OUT );
	}
}
