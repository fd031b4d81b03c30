/*
 * Scrolls and tints the tunnel-shaped background mesh, and tilts the tunnel, camera and light to
 * follow the note chart's flow. On each live frame, st_live reads the current boost value and
 * combo step from rsqGameData. It then runs UpdateRotation, UpdateUVVelocity and UpdateBoostValue
 * in that order, and UpdateBoostMesh pushes the resulting texture offset and color to tunnelMesh.
 * UpdateBeyondState advances a two-color tint loop and fades any lighten or darken flash, writing
 * m_colorLoop_Result and m_colorBGChange, which UpdateBoostMesh multiplies together. Boost
 * transitions swap the tunnel texture, loop colors and loop period per boost level.
 */
using UnityEngine;
//***********************************************************************
//Tunnel Mesh형 백그라운드
//***********************************************************************
public class rsqGameUIBGTunnel_Renew : rsqUnity {
	
	private enum STATE {
		ST_LIVE_IN = 0,
		ST_LIVE    = 1,
		ST_LIVE_OUT= 2,
	}

	private enum BG_ANI_STATE {
		NORMAL = 0,
		LIGHTEN= 1,
		DARKEN = 2,
	}
	
	
	//property
	public rsqGameTotalSystem gameBase;
	public rsqMeshController  tunnelMesh;
	public Texture2D   texture_Normal;
	public Texture2D   texture_X2;
	public Texture2D   texture_X3;
	public Texture2D   texture_X4;
	public Texture2D   texture_X5;
	/// <summary>
	/// Current UV scroll velocity, eased each frame toward the BPM- and boost-scaled target in
	/// UpdateUVVelocity.
	/// </summary>
	private Vector2 m_vUV_Cur;
	private Vector2 m_vUV_Next;
	/// <summary>
	/// Accumulated texture offset, kept within [0,1] on each axis by UpdateBoostMesh.
	/// </summary>
	private Vector2 m_uv_Cur;
	private bool m_bChangeUV;
	private float m_tChange;//변화 시간
	private float m_tChangeLength;//변화 길이
	public Vector2 baseVelocity_Normal = new Vector2(0,-0.1f);
	public Vector2 velocityParam_X2 = new Vector2(0f,  0.15f);
	public Vector2 velocityParam_X3 = new Vector2(0f,  0.3f);
	public Vector2 velocityParam_X4 = new Vector2(0f,  0.4f);
	public Vector2 velocityParam_X5 = new Vector2(0f,  0.5f);
	public Color boostUseLightenColor  = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	public Color boostChargeDarkenColor= new Color(0.0f, 0.0f, 0.0f, 1.0f);
	public float timeLighten = 0.5f;
	public float tineDarken  = 0.5f;
	
	public Color[] color_Normal = new Color[2];
	public Color[] color_X2 = new Color[2];
	public Color[] color_X3 = new Color[2];
	public Color[] color_X4 = new Color[2];
	public Color[] color_X5 = new Color[2];
	public float timeLoop_Normal = 2f;
	public float timeLoop_X2 = 1.8f;
	public float timeLoop_X3 = 1.5f;
	public float timeLoop_X4 = 1.3f;
	public float timeLoop_X5 = 1.2f;
	
	private float m_nextAngle;
	private float m_curAngle;
	private Vector3 m_curAxis = Vector3.zero;
	private Vector3 m_nextAxis= Vector3.zero;
	
	
	public float maxRotation = 60f;
	public float maxRotation_Camera = 3f;
	public float maxRotation_Light = 180f;

	private BOOST_VALUE m_prevBoostValue;
	private COMBO_BONUS_STEP m_comboStep;
	/// <summary>
	/// Flash multiplier for the mesh color; at its resting mid-grey value the factor of 2 in
	/// UpdateBoostMesh cancels it out, so only a lighten or darken flash changes the tint.
	/// </summary>
	private Color m_colorBGChange = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	private Color m_colorBGChnage_Org = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	private Quaternion m_orgLightAngle;
	/// <summary>
	/// Forces the first UpdateBoostValue call into its change branch, so m_comboStep and
	/// m_prevBoostValue are synced even if the boost value equals the field's default.
	/// </summary>
	private bool m_bFirstSetting = true;
	private BOOST_VALUE m_curBoostValue;
	private COMBO_BONUS_STEP m_curComboStep;
	private BG_ANI_STATE m_bgState;
	private Color m_colorBGChange_A;
	
	private float m_tColorLoop;
	private float m_tColorLoop_Length = 1f;
	/// <summary>
	/// The two endpoint colors the tunnel tint oscillates between; m_tColorLoop_Length is the
	/// period of one full cycle.
	/// </summary>
	private Color[] m_colorLoop = new Color[2];
	private Color m_colorLoop_Result;
	
	protected override void Initialize ()
	{
		AddState((int)STATE.ST_LIVE_IN, this.st_live_in);
		AddState((int)STATE.ST_LIVE, this.st_live);
		AddState((int)STATE.ST_LIVE_OUT, this.st_live_out);
		
		SetStartState((int)STATE.ST_LIVE_IN);
	}
	
	/// <summary>
	/// Runs once at start: resets the color loop to the normal colors and the texture offset to
	/// zero, then moves straight to ST_LIVE.
	/// </summary>
	private void st_live_in()
	{
		m_tColorLoop = 0f;
		m_tColorLoop_Length = timeLoop_Normal;
		m_colorLoop[0] = color_Normal[0];
		m_colorLoop[1] = color_Normal[1];
		m_colorLoop_Result = m_colorLoop[0];
		
		m_uv_Cur = new Vector2(0,0);
		ChangeObjState((int)STATE.ST_LIVE);
	}
	
	private void st_live()
	{
		// The light's starting rotation is captured once, so UpdateRotation can reapply its tilt
		// from this base every frame instead of stacking rotations.
		if(m_bFirstFrame)
		{
			tunnelMesh.Show();
			m_orgLightAngle = gameBase.SYS_MAP.u_lightTransform.rotation;
		}
		
			float playTime = gameBase.SYS_GAME.GetCurrentTime();
			// Nothing moves until the game clock is past zero, so the tunnel stays still before
			// playback starts.
			if(playTime>0)
			{
				m_curBoostValue = rsqGameData.I.GetPlay_BoostValue();
				m_curComboStep = rsqGameData.I.GetPlay_ComboBonusStep();
				
				// Order matters: UpdateUVVelocity uses the boost value just fetched,
				// UpdateBoostValue compares it with the previous frame's, and UpdateBoostMesh then
				// applies the velocity computed here.
				UpdateRotation(playTime);
				UpdateUVVelocity();
				UpdateBoostValue();
				
				UpdateBoostMesh();
			}
	}
	
	
	private void st_live_out()
	{
	}
	
	
	/// <summary>
	/// Tilts the tunnel by the chart's flow angle around the flow axis, and gives the camera and
	/// the light smaller, opposite tilts scaled from the same angle.
	/// </summary>
	private void UpdateRotation(float tPlay)
	{
		m_nextAngle = gameBase.SYS_NOTE.GetNoteList().GetCurrentFlow__Data(tPlay);
		// Exponential smoothing: each frame keeps 90% of the old angle and moves 10% toward
		// m_nextAngle * maxRotation / 10. With a flow value of 10 and maxRotation 60 the target is
		// 60 degrees, and from 0 the angle reads 6, 11.4 and 16.26 on the first three frames.
		m_curAngle = m_nextAngle / 10 * maxRotation * 0.1f + m_curAngle *0.9f;
		
		m_nextAxis = gameBase.SYS_NOTE.GetNoteList().GetCurrentFlow__Axis(tPlay);
		
		// Frame time is capped at 3 seconds, so a long stall feeds at most 3 seconds into the axis
		// interpolation.
		float tempDT = Time.deltaTime;
		if(tempDT>3)
			tempDT = 3;
		m_curAxis = rsqFunc.Interpolation(m_curAxis, m_nextAxis, tempDT, 3f);
		
		// Resetting to identity first makes the following Rotate set an absolute orientation
		// rather than add to last frame's.
		m_transform.rotation = Quaternion.identity;//tmp쿼터니언 초기화
		
		
		m_transform.Rotate(m_curAxis.normalized * m_curAngle);
		//본질적으로 u_camTransform.Rotate( x, y, z, Space.World); 방식
		
		float degreeCamera = -1f * m_curAngle * maxRotation_Camera / maxRotation;
		// Camera and light angles are the tunnel angle rescaled and reversed: with m_curAngle 30
		// and the defaults, the camera gets -30*3/60 = -1.5 degrees and the light -30*180/60 = -90
		// degrees.
		float degreeLight = -1f * m_curAngle *maxRotation_Light  / maxRotation;
		
		Vector3 axisCamera = m_curAxis;
		// The camera and light tilt drop the axis's z component; an axis along z alone normalizes
		// to zero and leaves them untilted.
		axisCamera.z = 0f;
		axisCamera = axisCamera.normalized;
		gameBase.SYS_MAP.u_camera.SetCameraAngle(axisCamera * degreeCamera);
		
		//위치
		gameBase.SYS_MAP.u_lightTransform.rotation = m_orgLightAngle;
		// Starting from the saved rotation each frame keeps the light's tilt absolute.
		gameBase.SYS_MAP.u_lightTransform.Rotate(axisCamera * degreeLight);
	}
	
	/// <summary>
	/// Eases m_vUV_Cur toward a target scroll velocity built from baseVelocity_Normal, the song BPM
	/// and the active USE boost level; CHARGE values and any other value add no boost.
	/// </summary>
	private void UpdateUVVelocity()
	{
		Vector2 boostParam = new Vector2();
		Vector2 baseVelocity = new Vector2();
		switch(m_curBoostValue)
		{
		case BOOST_VALUE.USE_X2:
			boostParam = velocityParam_X2;
			break;
		case BOOST_VALUE.USE_X3:
			boostParam = velocityParam_X3;
			break;
		case BOOST_VALUE.USE_X4:
			boostParam = velocityParam_X4;
			break;
		case BOOST_VALUE.USE_X5:
			boostParam = velocityParam_X5;
			break;
		default:
			boostParam = Vector2.zero;
			break;
		}
		
		baseVelocity = baseVelocity_Normal;
		// Scales linearly with BPM relative to 120: at 180 BPM the factor is (180-120)/120+1 =
		// 1.5, turning (0,-0.1) into (0,-0.15); at 60 BPM it is 0.5.
		baseVelocity *= ((gameBase.SYS_NOTE.GetBPM() - 120f) /120f + 1f);//120 당 1:1로 사응
		
		// Each boost parameter adds a fraction of the base speed: under USE_X3 with the defaults
		// at 180 BPM, y becomes -0.15 * 1.3 = -0.195.
		baseVelocity.x *= (boostParam.x + 1f);
		baseVelocity.y *= (boostParam.y + 1f);
		
		
		Vector2 vUV_Tmp = m_vUV_Cur - baseVelocity;
		float dis_Magnitude = vUV_Tmp.magnitude;
		
		

		// Once within 0.001 of the target, the velocity snaps to it and the easing stops.
		if(dis_Magnitude < 0.001f)//m_vUV_Cur과 목표 속도가 겹치는지 확인하는 코드
		{
			m_vUV_Cur = baseVelocity;
		}
		else
		{
			float tempDT = Time.deltaTime;
			if(tempDT>3)
				tempDT = 3;
			
			m_vUV_Cur = rsqFunc.Interpolation(m_vUV_Cur, baseVelocity, tempDT, 3f);
			
		}
	}
	
	/// <summary>
	/// Reacts only when the boost value changes, or on the first call. Moving from charge to use,
	/// or between use levels, lightens; moving from use to charge darkens; a charge-to-charge
	/// change only records the new value.
	/// </summary>
	private void UpdateBoostValue()
	{
		if(m_prevBoostValue != m_curBoostValue || m_bFirstSetting)
		{
			m_bFirstSetting = false;
			m_comboStep = m_curComboStep;
			switch(m_prevBoostValue)
			{
			case BOOST_VALUE.CHARGE_X1:
			case BOOST_VALUE.CHARGE_X2:
			case BOOST_VALUE.CHARGE_X3:
			case BOOST_VALUE.CHARGE_X4:
			case BOOST_VALUE.CHARGE_X5:
				switch(m_curBoostValue)
				{
				case BOOST_VALUE.USE_X2:
				case BOOST_VALUE.USE_X3:
				case BOOST_VALUE.USE_X4:
				case BOOST_VALUE.USE_X5:
					SetBoostChange_ToUse(m_prevBoostValue, m_curBoostValue);
					break;
				default: //NO USE: 실행 안됨
					break;
				}
				break;
			case BOOST_VALUE.USE_X2:
			case BOOST_VALUE.USE_X3:
			case BOOST_VALUE.USE_X4:
			case BOOST_VALUE.USE_X5:
				switch(m_curBoostValue)
				{
				case BOOST_VALUE.CHARGE_X1:
				case BOOST_VALUE.CHARGE_X2:
				case BOOST_VALUE.CHARGE_X3:
				case BOOST_VALUE.CHARGE_X4:
				case BOOST_VALUE.CHARGE_X5:
					SetBoostChange_ToCharge(m_prevBoostValue, m_curBoostValue);
					break;
				case BOOST_VALUE.USE_X2:
				case BOOST_VALUE.USE_X3:
				case BOOST_VALUE.USE_X4:
				case BOOST_VALUE.USE_X5:
					SetBoostChange_ToUse(m_prevBoostValue, m_curBoostValue);
					break;
				}
				break;
			}
			// Stored after the switch, so the next frame compares against this frame's value.
			m_prevBoostValue = m_curBoostValue;
		}
	}
		
	/// <summary>
	/// Starts the lighten flash and loads the texture, loop colors and loop period for the new USE
	/// level; prevState is not read.
	/// </summary>
	private void SetBoostChange_ToUse(BOOST_VALUE prevState, BOOST_VALUE nextState)
	{
		m_bgState = BG_ANI_STATE.LIGHTEN;
		m_tChange = 0f;
		m_tChangeLength = timeLighten;
		m_colorBGChange_A = boostUseLightenColor;
		
		switch(nextState)
		{
		case BOOST_VALUE.USE_X2:
			m_colorLoop[0] = color_X2[0];
			m_colorLoop[1] = color_X2[1];
			m_tColorLoop_Length = timeLoop_X2;
			tunnelMesh.SetTexture(texture_X2);
			break;
		case BOOST_VALUE.USE_X3:
			m_colorLoop[0] = color_X3[0];
			m_colorLoop[1] = color_X3[1];
			m_tColorLoop_Length = timeLoop_X3;
			tunnelMesh.SetTexture(texture_X3);
			break;
		case BOOST_VALUE.USE_X4:
			m_colorLoop[0] = color_X4[0];
			m_colorLoop[1] = color_X4[1];
			m_tColorLoop_Length = timeLoop_X4;
			tunnelMesh.SetTexture(texture_X4);			
			break;
		case BOOST_VALUE.USE_X5:
			m_colorLoop[0] = color_X5[0];
			m_colorLoop[1] = color_X5[1];
			m_tColorLoop_Length = timeLoop_X5;
			tunnelMesh.SetTexture(texture_X5);
			break;
		default://USE_X1, CHARGE_X1~X5
			m_colorLoop[0] = color_Normal[0];
			m_colorLoop[1] = color_Normal[1];
			m_tColorLoop_Length = timeLoop_Normal;
			tunnelMesh.SetTexture(texture_Normal);
			break;
		}
	}
	
	/// <summary>
	/// Starts the darken flash. UpdateBoostValue calls this only with a CHARGE value, so the switch
	/// below lands in its default branch and restores the normal texture, colors and period.
	/// </summary>
	private void SetBoostChange_ToCharge(BOOST_VALUE prevState, BOOST_VALUE nextState)
	{
		m_bgState = BG_ANI_STATE.DARKEN;
		m_tChange = 0f;
		m_tChangeLength = tineDarken;
		m_colorBGChange_A = boostChargeDarkenColor;
		
		switch(nextState)
		{
		case BOOST_VALUE.USE_X2:
			m_colorLoop[0] = color_X2[0];
			m_colorLoop[1] = color_X2[1];
			m_tColorLoop_Length = timeLoop_X2;
			tunnelMesh.SetTexture(texture_X2);
			break;
		case BOOST_VALUE.USE_X3:
			m_colorLoop[0] = color_X3[0];
			m_colorLoop[1] = color_X3[1];
			m_tColorLoop_Length = timeLoop_X3;
			tunnelMesh.SetTexture(texture_X3);
			break;
		case BOOST_VALUE.USE_X4:
			m_colorLoop[0] = color_X4[0];
			m_colorLoop[1] = color_X4[1];
			m_tColorLoop_Length = timeLoop_X4;
			tunnelMesh.SetTexture(texture_X4);
			break;
		case BOOST_VALUE.USE_X5:
			m_colorLoop[0] = color_X5[0];
			m_colorLoop[1] = color_X5[1];
			m_tColorLoop_Length = timeLoop_X5;
			tunnelMesh.SetTexture(texture_X5);
			break;
		default://USE_X1, CHARGE_X1~X5
			m_colorLoop[0] = color_Normal[0];
			m_colorLoop[1] = color_Normal[1];
			m_tColorLoop_Length = timeLoop_Normal;
			tunnelMesh.SetTexture(texture_Normal);
			break;
		}
		
	}
	
	
	// Update is called once per frame
	protected override void UpdateBeyondState () 
	{
		//텍스쳐 색변화 하자
		m_tColorLoop += Time.deltaTime;
		// Wraps the loop clock back by one period, so the phase carries on across cycles.
		if(m_tColorLoop > m_tColorLoop_Length)
			m_tColorLoop -= m_tColorLoop_Length;
		
		float temp = Mathf.Sin((m_tColorLoop/m_tColorLoop_Length)*Mathf.PI*2)+1;//+1은 sin함수 범위 [-1,1]을 교정해서 [0,2]로 만드는 역할
		// The sine term, in [0,2], is interpolated over a length of 2: over one period temp runs
		// 1, 2, 1, 0, 1 at quarter steps, so the tint swings between the two loop colors.
		m_colorLoop_Result = rsqFunc.Interpolation(m_colorLoop[0], m_colorLoop[1], temp, 2);
		
		// A flash fades from m_colorBGChange_A back to the mid-grey original over m_tChangeLength;
		// when that time is up, the exact original is restored and the state returns to NORMAL.
		if(m_bgState != BG_ANI_STATE.NORMAL)
		{
			m_tChange += timeCoUpdate;
			if(m_tChange < m_tChangeLength)
				m_colorBGChange = rsqFunc.Interpolation_Acc(m_colorBGChange_A, m_colorBGChnage_Org, m_tChange, m_tChangeLength, 1f);
			else
			{
				m_colorBGChange = m_colorBGChnage_Org;
				m_bgState = BG_ANI_STATE.NORMAL;
			}
		}
	}
	
	/// <summary>
	/// Advances the texture offset by the current velocity and sends the offset and the combined
	/// color to the mesh.
	/// </summary>
	private void UpdateBoostMesh()
	{
		
		m_uv_Cur = m_uv_Cur + m_vUV_Cur*timeCoUpdate;
		//텍스쳐 정리
		if(m_uv_Cur.x>1)
			m_uv_Cur.x--;
		// One step per axis brings the offset back into [0,1] as long as one frame moves it by
		// less than 1 UV unit; for example, y = -0.02 becomes 0.98.
		if(m_uv_Cur.x<0)
			m_uv_Cur.x++;
		
		if(m_uv_Cur.y>1)
			m_uv_Cur.y--;
		if(m_uv_Cur.y<0)
			m_uv_Cur.y++;
		
		tunnelMesh.SetTextureOffset(m_uv_Cur);

		// Grey 0.5 times 2 gives 1, so outside flashes the mesh shows the loop color unchanged;
		// while a flash fades, m_colorBGChange moves between the flash color and that grey, so
		// white can raise the factor toward 2 and black lower it toward 0.
		tunnelMesh.SetColor(m_colorLoop_Result * m_colorBGChange * 2);
	}
}
