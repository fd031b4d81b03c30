/**
 *	@brief	MAIN 배경, HD 전용
 *	
 *	대상 씬 : SD_Test(제외), Tutorial(제외), Live(제외), PV_Preview, Shop
 *	
 *	@date	2013.09.01
 */

using UnityEngine;


/// <summary>
/// Drives the HD main background: UpdateAnimation runs every-frame loops that spin four ring meshes
/// about their local Y axis, scroll the texture offset of the two center parts, pulse the large
/// center circle on a fixed cycle and fade each spot light with a clipped sine wave.
/// BaseAnimation_Light stores a brightness factor that UpdateAnimation applies to the background
/// tint. BaseAnimation_Color cross-fades ring, spot light, fog and small-light colors from the
/// previous color type's values to the new type's values using itp. BGFunc_ST_READY resets the
/// timers, records the rings' starting angles and allocates the spot light timers, so it must run
/// before UpdateAnimation.
/// </summary>
public class midetorTUX_BG_Main_HD : midetorTUX_BGBase
{
	/// <summary>
	/// Indices into mainBG_Objects; NUM sizes that array, and the CENTER_PART_L and CENTER_PART_R
	/// entries are the two parts whose texture offset scrolls.
	/// </summary>
	enum TUX_MAIN_HD_OBJECT
	{
		TOP_PART_1 = 0,
		TOP_PART_2,
		TOP_PART_3,
		TOP_PART_4,
		CENTER_PART_L,
		CENTER_PART_R,

		NUM,
	}

	// 환경 설정값
	public midetorMeshController[] mainBG_Objects = new midetorMeshController[(int)TUX_MAIN_HD_OBJECT.NUM];
	/// <summary>
	/// Entries 0 and 2 get the large-circle color and entries 1 and 3 get the small-circle color in
	/// BaseAnimation_Color.
	/// </summary>
	public midetorMeshController[] circleMesh = new midetorMeshController[4];	// 4나누어진 큰 원형 통
	/// <summary>
	/// Seconds per full turn of the matching ring; with 8, the ring is 90 degrees past its start
	/// after 2 seconds.
	/// </summary>
	public float[] timeCircleRot = new float[4];			// 각 원이 도는 시간
	public bool[] isCircleRotCR = new bool[4];				// 시계방향?
	public float timeCenterUV = 4.0f;			// 가운데 BG 애니메이션 시간
	public midetorMeshController centerCircle_Small;
	public midetorMeshController centerCircle_Large;
	public float timeCenterCircleOverEffect_Length = 1.0f;
	public float timeCenterCircleOverEffect_Offset = 2.7f;
	public midetorMeshController[] spotLights;
	/// <summary>
	/// Period in seconds for each spot light's pulse, read by the same index as spotLights, so it
	/// needs at least as many entries.
	/// </summary>
	public float[] timeSpotLight;		// SpotLight 애니메이션
	/// <summary>
	/// Indexed by (int)colorType, so every color type in use needs an entry here, and likewise in
	/// fogObjectColor and smallLightColor.
	/// </summary>
	public Color[] spotLightColor = new Color[12];		// 밝은 원들
	public Material fogObjectMat;		// 노란 구름 색상 지정하는 데 씀.
	public Color[] fogObjectColor = new Color[12];		// 노란 구름 색상
	public Material smallLightMat;		// _TintColor 제어하는 Material.
	public Material smallLightFogMat;	// _TintColor 제어하는 Material.
	public Color[] smallLightColor = new Color[12];		// 장미꽃라입 가지고 있는 놈. SpotLight 컬러와 다름
	
	// 내부 변수
	float m_light_BG = 1;	// 어둡게 하는 정도

	/// <summary>
	/// Elapsed time inside each ring's current turn, kept in the range 0 to timeCircleRot[i] by
	/// subtracting one period on overflow.
	/// </summary>
	float[] m_tCircleAni = new float[4];
	/// <summary>
	/// Starting local Euler angles, so each frame's rotation is an offset from the start rather
	/// than an accumulated sum.
	/// </summary>
	Vector3[] m_rotCircleOrg = new Vector3[4];
	float m_tCenterUV;			//!< @brief	가운데 BG 애니메이션 시간

	// 밝아지는 효과 애니메이션 ( 들어오고 나오고! )
	float m_tCenterCircle_Over;
	Vector2 m_centerUV = new Vector2(0,0);
	bool m_bCenterCircle_Over_Show = true;		// 활성화되어있는지?
	/// <summary>
	/// Allocated in BGFunc_ST_READY with one entry per spot light; UpdateAnimation loops over its
	/// length.
	/// </summary>
	float[] m_tSpotLight;

	// 색.
	Color m_colorBaseGray = new Color(0.5f,0.5f,0.5f,1);
	/// <summary>
	/// Written to the "_ChangeSpectrum" shader color of every background part in both
	/// BGFunc_ST_READY and BaseAnimation_Color.
	/// </summary>
	Color m_color_BG_Hue;
	Color m_color_Circle_Small_Prev;
	Color m_color_Circle_Small_Next;
	Color m_color_Circle_Small_Cur;
	Color m_color_Circle_Large_Prev;
	Color m_color_Circle_Large_Next;
	Color m_color_Circle_Large_Cur;
	/// <summary>
	/// Color type seen on the previous call; a change starts a new cross-fade.
	/// </summary>
	TUX_GLOBAL__COLOR_TYPE m_prevColorType;
	Color m_spotLightColor_Prev;
	Color m_spotLightColor_Next;
	Color m_spotLightColor_Cur;
	Color m_fogObjectColor_Prev;
	Color m_fogObjectColor_Next;
	Color m_fogObjectColor_Cur;
	Color m_smallLightColor_Prev;
	Color m_smallLightColor_Next;
	Color m_smallLightColor_Cur;
	


	//---------------------------------------------------------------------------------------
	//	HANDLE
	//---------------------------------------------------------------------------------------
	protected override void BGFunc_ST_READY()
	{
		// Snapshots the ring angles before any rotation is applied, so UpdateAnimation can rebuild
		// the absolute angle from the start plus a fraction of a turn.
		for( int i=0; i<4; ++i )
		{
			m_tCircleAni[i] = 0.0f;
			m_rotCircleOrg[i] = circleMesh[i].transform.localEulerAngles;
		}

		m_color_BG_Hue	  =  new Color(0.5f,0.5f,0.5f,1);

		m_colorBaseGray = new Color(0.5f,0.5f,0.5f,1);
		m_light_BG = 1;
		// Applies the neutral gray hue and base tint at once, so the background has a defined look
		// before the first color or light call.
		for( int i=0; i<mainBG_Objects.Length; ++i )
			mainBG_Objects[i].SetColor("_ChangeSpectrum", m_color_BG_Hue);
		for( int i=0; i<mainBG_Objects.Length; ++i )
			mainBG_Objects[i].SetColor( m_colorBaseGray );

		// Sized from spotLights here, which is why UpdateAnimation depends on this method having
		// run.
		m_tSpotLight = new float[spotLights.Length];
		for( int i=0; i<m_tSpotLight.Length; ++i )
			m_tSpotLight[i] = 0;

		m_tCenterUV = 0.0f;
		m_color_Circle_Small_Prev = new Color(0.5f,0.5f,0.5f,1);
		m_color_Circle_Small_Next = new Color(0.5f,0.5f,0.5f,1);
		m_color_Circle_Small_Cur  = new Color(0.5f,0.5f,0.5f,1);
		m_color_Circle_Large_Prev = new Color(0.5f,0.5f,0.5f,1);
		m_color_Circle_Large_Next = new Color(0.5f,0.5f,0.5f,1);
		m_color_Circle_Large_Cur  = new Color(0.5f,0.5f,0.5f,1);

		// Starts the current colors at palette entry 0, so the first cross-fade begins from that
		// entry.
		m_spotLightColor_Cur = spotLightColor[0];
		m_fogObjectColor_Cur = fogObjectColor[0];
		m_smallLightColor_Cur = smallLightColor[0];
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
		// Stored only; UpdateAnimation multiplies the base gray by it every frame. Unity scales
		// all four channels, so 0.5 gives (0.25, 0.25, 0.25, 0.5).
		m_light_BG = light;
	}
	protected override void BaseAnimation_Color( Color curColor, float itp, TUX_GLOBAL__COLOR_TYPE colorType, bool bComplete )
	{
		// Clamps the blend factor to 0..1 so the interpolations below never overshoot either
		// endpoint.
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

			// Ring target colors come from the global color table for the new type, while the
			// spot, fog and small-light targets come from this component's own arrays.
			m_color_Circle_Large_Next = midetorApplication.I.TUX.GetGlobalColor(colorType).BG_MainCircle_Large;
			m_color_Circle_Small_Next = midetorApplication.I.TUX.GetGlobalColor(colorType).BG_MainCircle_Small;

			// Recorded right away so later calls with the same type take the blend path and not
			// the restart path.
			m_prevColorType = colorType;

			// 다음 경로를 위해 기존것은 보관
			m_color_Circle_Large_Prev = m_color_Circle_Large_Cur;
			m_color_Circle_Small_Prev = m_color_Circle_Small_Cur;

			// ---
			int index = (int)colorType;
			// The cast enum value is the array index; a value past the array length throws here.
			m_spotLightColor_Next = spotLightColor[index];
			m_fogObjectColor_Next = fogObjectColor[index];
			m_smallLightColor_Next = smallLightColor[index];

			m_spotLightColor_Prev = m_spotLightColor_Cur;
			m_fogObjectColor_Prev = m_fogObjectColor_Cur;
			m_smallLightColor_Prev = m_smallLightColor_Cur;
		}
		else
		{
			// With an unchanged type, current is first set to the target; the interpolation below
			// overwrites it again unless bComplete is set.
			m_spotLightColor_Cur = m_spotLightColor_Next;
			m_fogObjectColor_Cur = m_fogObjectColor_Next;
			m_smallLightColor_Cur = m_smallLightColor_Next;
		}


		//-------------------------------------------------------------------------------------
		// 갱신 완료 시 다음 컬러로 셋팅
		if( bComplete )
		{
			// Completion snaps every color to its target and makes that target the next fade's
			// starting point.
			m_prevColorType = colorType;

			// 똑바로 컬러 설정.
			circleMesh[0].SetColor( m_color_Circle_Large_Next );
			circleMesh[2].SetColor( m_color_Circle_Large_Next );
			circleMesh[1].SetColor( m_color_Circle_Small_Next );
			circleMesh[3].SetColor( m_color_Circle_Small_Next );

			m_color_Circle_Large_Cur = m_color_Circle_Large_Next ;
			m_color_Circle_Small_Cur = m_color_Circle_Small_Next ;

			m_spotLightColor_Cur = m_spotLightColor_Next;
			m_fogObjectColor_Cur = m_fogObjectColor_Next;
			m_smallLightColor_Cur = m_smallLightColor_Next;
		}
		else
		{
			// Blends from the color saved when the fade began, not from the last frame's color, so
			// itp is an absolute progress and not a step.
			m_color_Circle_Large_Cur = midetorFunc.Interpolation( m_color_Circle_Large_Prev, m_color_Circle_Large_Next, itp, 1.0f );
			m_color_Circle_Small_Cur = midetorFunc.Interpolation( m_color_Circle_Small_Prev, m_color_Circle_Small_Next, itp, 1.0f );
					
			circleMesh[0].SetColor( m_color_Circle_Large_Cur );
			circleMesh[2].SetColor( m_color_Circle_Large_Cur );
			circleMesh[1].SetColor( m_color_Circle_Small_Cur );
			circleMesh[3].SetColor( m_color_Circle_Small_Cur );

			m_spotLightColor_Cur = midetorFunc.Interpolation( m_spotLightColor_Prev, m_spotLightColor_Next, itp, 1.0f );
			m_fogObjectColor_Cur = midetorFunc.Interpolation( m_fogObjectColor_Prev, m_fogObjectColor_Next, itp, 1.0f );
			m_smallLightColor_Cur = midetorFunc.Interpolation( m_smallLightColor_Prev, m_smallLightColor_Next, itp, 1.0f );
		}


		// ---
		for( int i=0; i<spotLights.Length; ++i ) spotLights[i].SetColor( m_spotLightColor_Cur );
		// Sets colors on shared Material assets, so every renderer using these materials changes
		// with them.
		fogObjectMat.SetColor( "_Color", m_fogObjectColor_Cur );
		smallLightMat.SetColor( "_TintColor", m_smallLightColor_Cur );
		smallLightFogMat.SetColor( "_TintColor", m_smallLightColor_Cur );
		
		for( int i=0; i<mainBG_Objects.Length; ++i )
			mainBG_Objects[i].SetColor("_ChangeSpectrum", m_color_BG_Hue);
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
		for( int i=0; i<mainBG_Objects.Length; ++i )
			mainBG_Objects[i].SetColor( m_colorBaseGray*m_light_BG );

		
		
		//-------------------------------------------------------------------------------------
		// RING 애니메이션
		//-------------------------------------------------------------------------------------
		for( int i=0; i<4; ++i )
		{
			// Subtracting one period keeps the overshoot, so rotation stays smooth across the wrap
			// instead of snapping to zero.
			m_tCircleAni[i] += Time.deltaTime;
			if( m_tCircleAni[i]> timeCircleRot[i])
			{
				m_tCircleAni[i] -= timeCircleRot[i];
			}

			// Adds t/period of a full turn to the start angle about Y, positive for one direction
			// and negative for the other.
			if( isCircleRotCR[i] )
				circleMesh[i].SetAngleLocal(m_rotCircleOrg[i] + Vector3.up * 360 * m_tCircleAni[i] / timeCircleRot[i] );
			else
				circleMesh[i].SetAngleLocal(m_rotCircleOrg[i] + Vector3.up *-360 * m_tCircleAni[i] / timeCircleRot[i] );
		}

		//-------------------------------------------------------------------------------------
		// BG UV 애니메이션
		//-------------------------------------------------------------------------------------
		m_tCenterUV += Time.deltaTime;
		// Same wrap as the rings; with timeCenterUV 4 and 1 second elapsed, the U offset is 0.25.
		if( m_tCenterUV > timeCenterUV )
		{
			m_tCenterUV -= timeCenterUV;
		}

		m_centerUV.x = m_tCenterUV / timeCenterUV;
		mainBG_Objects[(int)TUX_MAIN_HD_OBJECT.CENTER_PART_L].SetTextureOffset( m_centerUV );
		mainBG_Objects[(int)TUX_MAIN_HD_OBJECT.CENTER_PART_R].SetTextureOffset( m_centerUV );

		//-------------------------------------------------------------------------------------
		// 대기중일 때 센터에 효과 애니메이션 2개 ( HD 전용 )
		//-------------------------------------------------------------------------------------
		m_tCenterCircle_Over += Time.deltaTime;

		// One cycle: hidden until Offset, then fade in for 30% of Length, fade out for 70%, then
		// restart. With 2.7 and 1.0: hidden until 2.7 s, rising to 3.0 s, falling to 3.7 s.
		if( m_tCenterCircle_Over < timeCenterCircleOverEffect_Offset ) // 대기상태 유지
		{
			if( m_bCenterCircle_Over_Show == true )
			{
				// 나타나고 있는 상태면 사라지는 상태로 변경
				m_bCenterCircle_Over_Show = false;
				centerCircle_Large.SetAlpha(0.0f);
			}
		}
		else if( m_tCenterCircle_Over < timeCenterCircleOverEffect_Offset + timeCenterCircleOverEffect_Length ) // 나타남 + 지속 + 사라짐
		{
			// 다시 나타남.
			m_bCenterCircle_Over_Show = true;
				
			// t restarts at zero at the start of each phase, so each Interpolation_Acc call gets
			// time measured within its own phase.
			if( m_tCenterCircle_Over < timeCenterCircleOverEffect_Offset + timeCenterCircleOverEffect_Length * 0.3f )
			{
				// 나타남. 30%
				float t = m_tCenterCircle_Over - timeCenterCircleOverEffect_Offset;
				float end = timeCenterCircleOverEffect_Length * 0.3f;
				centerCircle_Large.SetAlpha(midetorFunc.Interpolation_Acc(0,1,t,end,1));
			}
			else
			{
				// 사라짐. 70%
				float t = m_tCenterCircle_Over - (timeCenterCircleOverEffect_Offset + timeCenterCircleOverEffect_Length * 0.3f);
				float end = timeCenterCircleOverEffect_Length * 0.7f;
				centerCircle_Large.SetAlpha(midetorFunc.Interpolation_Acc(1,0,t,end,1));
			}
		}
		else	// 사라질 때 대기 상태 복귀
		{
			// 원래 상황 복귀
			m_tCenterCircle_Over -= (timeCenterCircleOverEffect_Offset + timeCenterCircleOverEffect_Length);

			// The subtraction above keeps the overshoot past the cycle end, so the next cycle
			// starts in phase.
			m_bCenterCircle_Over_Show = false;
			centerCircle_Large.SetAlpha(0.0f);
		}

		//-------------------------------------------------------------------------------------
		// Spot Light 애니메이션 ( HD 전용 )
		//-------------------------------------------------------------------------------------
		for( int i=0; i<m_tSpotLight.Length; ++i )
		{
			// Each spot light has its own timer and period, so lights can pulse out of step.
			m_tSpotLight[i] += Time.deltaTime;
			if( m_tSpotLight[i] > timeSpotLight[i])
			{
				m_tSpotLight[i] -= timeSpotLight[i];
			}

			// The negative half of the sine is clamped to zero, so a light glows during the first
			// half of its period and stays dark in the second. With a 2 s period, t 0.5 gives 1
			// and t 1.5 gives 0.
			float alpha = Mathf.Sin( m_tSpotLight[i]/timeSpotLight[i] * Mathf.PI * 2.0f );
			if( alpha < 0 ) alpha = 0;
			
			spotLights[i].SetAlpha( alpha );
		}
	}
}
