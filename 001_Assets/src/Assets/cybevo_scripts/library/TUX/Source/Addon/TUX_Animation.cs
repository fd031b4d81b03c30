/*
 * Runs a fade-and-turn transition on mainGroup through a small state machine. StartAnimation_In or
 * StartAnimation_Out picks the start and end alpha and angle and the acceleration, snaps the group
 * to the start values and enters ST_ANI. There, each frame interpolates both values until
 * time_Length has passed, then applies the end values, raises the completion flag that
 * IsAniComplete reports, and returns to ST_READY.
 */
using UnityEngine;

public class midetorTUX_Animation : midetorUnity
{

	enum STATE
	{
		ST_READY = 0,
		ST_ANI,
		ST_LIVE_OUT,
	}

	public float time_Length = 0.8f;

	/// <summary>
	/// Acceleration given to Interpolation_Acc: the in animation copies acc_Live_In into m_accAni,
	/// the out animation copies acc_Live_Out.
	/// </summary>
	public float acc_Live_In = -1.0f;
	public float acc_Live_Out = 1.0f;

	/// <summary>
	/// Resting angle: the in animation ends here and the out animation starts here.
	/// </summary>
	public Vector3 angle_Live = new Vector3(0, 0, 0);
	public Vector3 angle_Live_In = new Vector3(0, 60, 0);
	public Vector3 angle_Live_Out = new Vector3(0, -60, 0);

	public TUX_ANIMATION_TOWARD_TYPE sceneTowardType;

	public midetorTUX_MainGroup mainGroup = null;
	private float m_alpha_A = 0.0f;
	private float m_alpha_B = 1.0f;
	private Vector3 m_angle_A;
	private Vector3 m_angle_B;
	private float m_tAni = 0;
	private float m_accAni = -1.0f;
	private bool m_bAni = false;
	private bool m_bAni_Complete = false;

	protected override void Initialize()
	{
		AddState((int)STATE.ST_READY, st_ready);
		AddState((int)STATE.ST_ANI, st_ani);
		AddState((int)STATE.ST_LIVE_OUT, st_live_out);

		SetStartState((int)STATE.ST_READY);
	}
	
	private void st_ready()
	{

	}
	
	private void st_ani()
	{
		if(m_bFirstFrame == true)
		{
			m_tAni = 0.0f;
			m_bAni = true;
			m_bAni_Complete = false;
		}
		
		m_tAni = m_tAni + Time.deltaTime;
		
		// Both values are interpolated from elapsed time against time_Length; e.g. 0.4 s into a
		// 0.8 s run is halfway through the span.
		if(m_tAni < time_Length)
		{
			float cT = m_tAni;
			float tL = time_Length;

			mainGroup.SetRelativeAlpha(midetorFunc.Interpolation_Acc(m_alpha_A, m_alpha_B, cT, tL, m_accAni));
			mainGroup.SetAngle(midetorFunc.Interpolation_Acc(m_angle_A, m_angle_B, cT, tL, m_accAni));
		}
		else
		{
			// The last frame's time can pass time_Length, so the end values are applied exactly
			// instead of interpolated.
			mainGroup.SetRelativeAlpha(m_alpha_B);
			mainGroup.SetAngle(m_angle_B);

			m_tAni = 0.0f;
			m_bAni = false;
			m_bAni_Complete = true;

			ChangeObjState((int)STATE.ST_READY);
		}
	}
	
	private void st_live_out()
	{

	}

	public void StartAnimation_In()
	{
		mainGroup.LinkChildTUX();
		mainGroup.SetRelativeAlpha(0.0f);
		mainGroup.SetAngle(angle_Live_In);

		m_accAni = acc_Live_In;
		m_alpha_A = 0.0f;
		m_alpha_B = 1.0f;
		m_angle_A = angle_Live_In;
		m_angle_B = angle_Live;
		m_tAni = 0;
		m_bAni = true;
		m_bAni_Complete = false;

		ChangeObjState((int)STATE.ST_ANI);
	}

	public void StartAnimation_Out()
	{
		mainGroup.LinkChildTUX();
		mainGroup.SetRelativeAlpha(1.0f);
		mainGroup.SetAngle(angle_Live);

		m_accAni = acc_Live_Out;
		m_alpha_A = 1.0f;
		m_alpha_B = 0.0f;
		m_angle_A = angle_Live;
		m_angle_B = angle_Live_Out;
		m_tAni = 0;
		m_bAni = true;
		m_bAni_Complete = false;

		ChangeObjState((int)STATE.ST_ANI);
	}

	public bool IsAniComplete()
	{
		return m_bAni_Complete;
	}

	public TUX_ANIMATION_TOWARD_TYPE GetTowardType()
	{
		return sceneTowardType;
	}
}
