//---------------------------------------------------------------------------------------
/**
 *	@brief	스탠다드 SD 컨펌 메인 배경
 *	
 *	@date	2013.09.04
 */
//---------------------------------------------------------------------------------------
using UnityEngine;

//===========================================================================================================
//	Interface Class
//===========================================================================================================
public class midetorTUX_BG_Main_SD : midetorTUX_BGBase
{
	//-------------------------------------------------------------------------------------------------------
	//	< PUBLIC >
	//-------------------------------------------------------------------------------------------------------
	
	// [ Resource ]
	public midetorMeshController mainBg;

	/// <summary>
	/// Entries 0 and 2 take the large-circle color and entries 1 and 3 take the small-circle color
	/// in BaseAnimation_Color.
	/// </summary>
	public midetorMeshController[] circleMesh = new midetorMeshController[4];	// 동심원.
	/// <summary>
	/// Seconds per full turn; the elapsed fraction of this period becomes the rotation offset from
	/// the recorded start angle.
	/// </summary>
	public float[] timeCircleRot = new float[4];			// 돌아가는 시간.
	public bool[]  isCircleRotCR = new bool[4];				// 회전 방향

	// 컬러 랜덤
	public Color[] colorRandomEffect;
	//-------------------------------------------------------------------------------------------------------
	//	< PRIVATE >
	//-------------------------------------------------------------------------------------------------------
	float m_light_BG = 1;	// 광량. 어둡게 하는 정도

	float[] m_tCircleAni = new float[4];
	Vector3[] m_rotCircleOrg = new Vector3[4];


	/// <summary>
	/// Neutral base tint; UpdateAnimation scales it by m_light_BG each frame before applying it to
	/// mainBg.
	/// </summary>
	Color m_colorBaseGray = new Color(0.5f,0.5f,0.5f,1);

	Color m_color_BG_Hue;
	Color m_color_Circle_Small_Prev;
	Color m_color_Circle_Small_Next;
	Color m_color_Circle_Small_Cur;
	Color m_color_Circle_Large_Prev;
	Color m_color_Circle_Large_Next;
	Color m_color_Circle_Large_Cur;
	TUX_GLOBAL__COLOR_TYPE m_prevColorType;


	//---------------------------------------------------------------------------------------
	//	HANDLE
	//---------------------------------------------------------------------------------------
	protected override void BGFunc_ST_READY()
	{
		// Records each ring's starting angle before any rotation, so UpdateAnimation rebuilds the
		// absolute angle each frame instead of adding to it.
		for( int i=0; i<4; ++i )
		{
			m_tCircleAni[i] = 0.0f;
			m_rotCircleOrg[i] = circleMesh[i].transform.localEulerAngles;
		}

		m_color_BG_Hue	  =  new Color(0.5f,0.5f,0.5f,1);

		m_colorBaseGray = new Color(0.5f,0.5f,0.5f,1);
		m_light_BG = 1;
		// Gives the background a neutral hue and base tint before the first color or light call
		// arrives.
		mainBg.SetColor("_ChangeSpectrum", m_color_BG_Hue);
		mainBg.SetColor( m_colorBaseGray );

		// Every previous, next and current ring color starts at the same gray, so a fade that
		// begins before any color type is set has no visible jump.
		m_color_Circle_Small_Prev = new Color(0.5f,0.5f,0.5f,1);
		m_color_Circle_Small_Next = new Color(0.5f,0.5f,0.5f,1);
		m_color_Circle_Small_Cur  = new Color(0.5f,0.5f,0.5f,1);
		m_color_Circle_Large_Prev = new Color(0.5f,0.5f,0.5f,1);
		m_color_Circle_Large_Next = new Color(0.5f,0.5f,0.5f,1);
		m_color_Circle_Large_Cur  = new Color(0.5f,0.5f,0.5f,1);
	}
	protected override void BGFunc_ST_LIVE_IN()
	{
		// LIVE로 넘어갈 때 나타내는 애니메이션
	}
	protected override void BGFunc_ST_LIVE()
	{
		if( m_bFirstFrame ){
			// 최초에 할일. 그런건 없는듯.
		}
	}
	protected override void BGFunc_ST_LIVE_OUT()
	{
		// 종료될 때 없어지는 애니메이션
	}

	//---------------------------------------------------------------------------------------
	//	AA
	//---------------------------------------------------------------------------------------
	protected override void BaseAnimation_Light( float light )
	{
		// Stored only; applied in UpdateAnimation by scaling the base gray, alpha included.
		m_light_BG = light;
	}
	protected override void BaseAnimation_Color( Color curColor, float itp, TUX_GLOBAL__COLOR_TYPE colorType, bool bComplete  )
	{
		// Clamps the blend factor so the interpolation never goes past either color.
		if( itp < 0 ) itp =0;
		if( itp > 1 ) itp =1;

		m_color_BG_Hue = curColor;

		//-------------------------------------------------------------------------------------
		// 컬러가 갱신되면 갱신 시작.
		if( m_prevColorType != colorType )
		{
			// NONE 상태였다? 그러면 무조건 갱신 지시. 예전에 NONE 이었으면 빨리 흰색으로 되어야 함.
			if( m_prevColorType == TUX_GLOBAL__COLOR_TYPE.NONE )
				bComplete = true;

			// Targets come from the global color table for the new type.
			m_color_Circle_Large_Next = midetorApplication.I.TUX.GetGlobalColor(colorType).BG_MainCircle_Large;
			m_color_Circle_Small_Next = midetorApplication.I.TUX.GetGlobalColor(colorType).BG_MainCircle_Small;

			// Recorded right away so later calls with the same type continue the same fade.
			m_prevColorType = colorType;


			// 다음 경로를 위해 기존것은 보관
			m_color_Circle_Large_Prev = m_color_Circle_Large_Cur;
			// The fade starts from the color on screen now, so a change in the middle of a fade
			// carries on from where it was.
			m_color_Circle_Small_Prev = m_color_Circle_Small_Cur;
		}

		//-------------------------------------------------------------------------------------
		// 갱신 완료 시 다음 컬러로 셋팅
		if( bComplete )
		{
			// Completion snaps both ring groups to their targets and makes those the start of the
			// next fade.
			m_prevColorType = colorType;

			// 똑바로 컬러 설정.
			circleMesh[0].SetColor( m_color_Circle_Large_Next );
			circleMesh[2].SetColor( m_color_Circle_Large_Next );
			circleMesh[1].SetColor( m_color_Circle_Small_Next );
			circleMesh[3].SetColor( m_color_Circle_Small_Next );

			m_color_Circle_Large_Cur = m_color_Circle_Large_Next ;
			m_color_Circle_Small_Cur = m_color_Circle_Small_Next ;
		}
		else
		{
			// Blends from the color saved when the fade began, so itp is an absolute progress from
			// 0 to 1.
			m_color_Circle_Large_Cur = midetorFunc.Interpolation( m_color_Circle_Large_Prev, m_color_Circle_Large_Next, itp, 1.0f );
			m_color_Circle_Small_Cur = midetorFunc.Interpolation( m_color_Circle_Small_Prev, m_color_Circle_Small_Next, itp, 1.0f );

			circleMesh[0].SetColor( m_color_Circle_Large_Cur );
			circleMesh[2].SetColor( m_color_Circle_Large_Cur );
			circleMesh[1].SetColor( m_color_Circle_Small_Cur );
			circleMesh[3].SetColor( m_color_Circle_Small_Cur );
		}

		// ---
		mainBg.SetColor("_ChangeSpectrum", m_color_BG_Hue);
	}
	protected override void SetEffect_Add( TUX_BG_EFFECT_TYPE effectType )
	{
	}

	//---------------------------------------------------------------------------------------
	//	CONTROL - 지속적으로 쓰이는 Inner Animation
	//---------------------------------------------------------------------------------------
	protected override void UpdateAnimation()
	{
		//-------------------------------------------------------------------------------------
		// 기본 광량에 따른 처리
		//-------------------------------------------------------------------------------------
		mainBg.SetColor(m_colorBaseGray*m_light_BG);

		//-------------------------------------------------------------------------------------
		// 원형 애니메이션
		//-------------------------------------------------------------------------------------
		for( int i=0; i<4; ++i )
		{
			// Wraps by subtracting one period so the overshoot carries into the next turn.
			m_tCircleAni[i] += Time.deltaTime;
			if( m_tCircleAni[i]> timeCircleRot[i])
			{
				m_tCircleAni[i] -= timeCircleRot[i];
			}

			// Adds 360 times t/period degrees about Y, positive or negative by direction. With
			// period 8 and t 2, that is 90 degrees.
			if( isCircleRotCR[i] )
				circleMesh[i].SetAngleLocal(m_rotCircleOrg[i] + Vector3.up * 360 * m_tCircleAni[i] / timeCircleRot[i] );
			else
				circleMesh[i].SetAngleLocal(m_rotCircleOrg[i] + Vector3.up *-360 * m_tCircleAni[i] / timeCircleRot[i] );
		}
	}
}
