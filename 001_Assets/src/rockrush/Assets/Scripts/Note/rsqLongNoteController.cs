/*
 * Animates a long-note effect through hidden, intro, looping and outro phases by setting material
 * color, uniform scale and z-rotation. It waits in st_hide until StartEffect, which stretches the
 * intro to end at the given arrival time. st_live_in blends start values toward the live ones, and
 * st_live ping-pongs scale and color over timeLiveLoop. After EndEffect, st_live_out blends from
 * the last live values to the end values, and st_end hides and destroys the object. Each step
 * passes elapsed time and phase length to rsqFunc.Interpolation.
 */
using UnityEngine;

public class rsqLongNoteController : rsqUnity
{
	public Color	colorStart1			= Color.white;
	public Color	colorStart2			= Color.white;

	public Color	colorLive1			= Color.white;
	public Color	colorLive2			= Color.white;

	public Color	colorEnd1			= Color.white;
	public Color	colorEnd2			= Color.white;

	public float	scaleStart1			= 0.5f;
	public float	scaleStart2			= 0.8f;

	public float	scaleLive1			= 1.0f;
	public float	scaleLive2			= 1.2f;

	public float	scaleEnd1			= 1.2f;
	public float	scaleEnd2			= 1.5f;

	public float	rotateStart1;
	public float	rotateStart2;

	public float	rotateLivePerLoop;

	public float	rotateEnd1;
	public float	rotateEnd2;

	public float	timeStart1ToStart2	= 0.2f;
	public float	timeStart2ToLive	= 0.8f;

	public float	timeLiveLoop		= 1.0f;

	public float	timeLiveToEnd1		= 0.5f;
	public float	timeEnd1ToEnd2		= 0.5f;


	private enum STATE
	{
		ST_HIDE, ST_LIVE_IN, ST_LIVE, ST_LIVE_OUT
	}

	private Material m_material;

	private float	m_tLive;
	private float	m_tStartStep1;
	private float	m_tStartStep2;

	private float	m_tLoopLength			= 1.0f;
	private float	m_tLoopLengthHalf		= 0.5f;

	private float	m_tEndStep1;
	private float	m_tEndStep2;

	private float	m_rotateLive;
	private float	m_scaleLive;
	private Color	m_colorLive;
	private bool	m_bLive					= true;

	protected override void Initialize()
	{
		m_transform.renderer.enabled = false;
		m_material = m_transform.renderer.material;

		// Phase boundaries are cumulative times from the start of each phase: with the defaults
		// the intro switches at 0.2 s and ends at 1.0 s, and the outro switches at 0.5 s and ends
		// at 1.0 s.
		m_tStartStep1 = timeStart1ToStart2;
		m_tStartStep2 = m_tStartStep1 + timeStart2ToLive;

		m_tLoopLength = timeLiveLoop;
		m_tLoopLengthHalf = m_tLoopLength / 2.0f;

		m_tEndStep1 = timeLiveToEnd1;
		m_tEndStep2 = m_tEndStep1 + timeEnd1ToEnd2;

		AddState((int)STATE.ST_HIDE, new STATE_FUNC(st_hide));
		AddState((int)STATE.ST_LIVE_IN, new STATE_FUNC(st_live_in));
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));

		SetStartState((int)STATE.ST_HIDE);
	}

	private void st_hide()
	{
	}

	private void st_live_in()
	{
		if (m_bFirstFrame)
		{
			m_transform.renderer.enabled = true;
			m_tLive = 0;
		}

		m_tLive += Time.deltaTime;

		if (m_tLive < m_tStartStep1)
		{
			InterpolateEffectSetting
			(
				m_tLive, timeStart1ToStart2,
				scaleStart1, scaleStart2,
				rotateStart1, rotateStart2,
				colorStart1, colorStart2
			);
		}
		else if (m_tLive < m_tStartStep2)
		{
			// Rotation eases to 0 here because st_live restarts m_rotateLive at 0.
			InterpolateEffectSetting
			(
				m_tLive - m_tStartStep1, timeStart2ToLive,
				scaleStart2, scaleLive1,
				rotateStart2, 0,
				colorStart2, colorLive1
			);
		}
		else
		{
			StartLive();
		}
	}

	private void st_live()
	{
		if (m_bFirstFrame)
		{
			m_tLive = 0;
			m_rotateLive = 0;
		}

		m_tLive += Time.deltaTime;

		// Subtracting one loop length keeps the phase in range: with a 1.0 s loop, 1.02 becomes
		// 0.02.
		if (m_tLive > m_tLoopLength)
		{
			m_tLive -= m_tLoopLength;
		}
		m_rotateLive += (rotateLivePerLoop / m_tLoopLength);

		// The first half goes from scaleLive1 to scaleLive2 and the second half returns, so each
		// loop ends where it began; at 0.75 s of a 1.0 s loop, the second half is 0.25 s into its
		// 0.5 s.
		if (m_tLive < m_tLoopLengthHalf)
		{
			InterpolateEffectSetting
			(
				m_tLive, m_tLoopLengthHalf,
				scaleLive1, scaleLive2,
				m_rotateLive,
				colorLive1, colorLive2
			);
		}
		else
		{
			InterpolateEffectSetting
			(
				m_tLive - m_tLoopLengthHalf, m_tLoopLengthHalf,
				scaleLive2, scaleLive1,
				m_rotateLive,
				colorLive2, colorLive1
			);
		}
	}

	private void st_live_out()
	{
		if (m_bFirstFrame)
		{
			m_tLive = 0;
		}

		m_tLive += Time.deltaTime;

		if (m_tLive < m_tEndStep1)
		{
			// Starts from the last live scale, color and rotation, which hold whatever the live
			// overload last wrote, or their field defaults if st_live never ran.
			InterpolateEffectSetting
			(
				m_tLive, timeLiveToEnd1,
				m_scaleLive, scaleEnd1,
				m_rotateLive, rotateEnd1,
				m_colorLive, colorEnd1
			);
		}
		else if (m_tLive < m_tEndStep2)
		{
			InterpolateEffectSetting
			(
				m_tLive - m_tEndStep1, timeEnd1ToEnd2,
				scaleEnd1, scaleEnd2,
				rotateEnd1, rotateEnd2,
				colorEnd1, colorEnd2
			);
		}
		else
		{
			ChangeObjState(200);
		}
	}

	protected override void st_end()
	{
		if (m_bFirstFrame)
		{
			m_transform.renderer.enabled = false;
			DestroyMySelf();
		}
	}

	public void StartEffect(float tArriveFromNow)
	{
		// Makes the whole intro last tArriveFromNow: 1.5 gives a 1.3 s second phase ending at 1.5
		// s. A value below timeStart1ToStart2 makes that phase negative, so st_live_in goes from
		// the first phase straight to StartLive.
		timeStart2ToLive = tArriveFromNow - timeStart1ToStart2;
		m_tStartStep2 = m_tStartStep1 + timeStart2ToLive;

		ChangeObjState((int)STATE.ST_LIVE_IN);
	}

	public void StartLive()
	{
		ChangeObjState((int)STATE.ST_LIVE);
	}

	public void EndEffect()
	{
		ChangeObjState((int)STATE.ST_LIVE_OUT);
	}

	private void InterpolateEffectSetting(
		float tEffect, float tLength,
		float scaleA, float scaleB,
		float rotateA, float rotateB,
		Color colorA, Color colorB
		)
	{
		float scaleCur = rsqFunc.Interpolation(scaleA, scaleB, tEffect, tLength);
		float rotateCur = rsqFunc.Interpolation(rotateA, rotateB, tEffect, tLength);
		Color colorCur = rsqFunc.Interpolation(colorA, colorB, tEffect, tLength);

		m_material.SetColor("_Color", colorCur);
		transform.localScale = new Vector3(scaleCur, scaleCur, scaleCur);
		transform.localRotation = Quaternion.AngleAxis(rotateCur, new Vector3(0.0f, 0.0f, 1.0f));
	}

	/// <summary>
	/// Live-phase overload: rotation is applied as given, and the resulting scale and color are
	/// stored so st_live_out can blend out from them.
	/// </summary>
	private void InterpolateEffectSetting(
		float tEffect, float tLength,
		float scaleA, float scaleB,
		float rotate,
		Color colorA, Color colorB
		)
	{
		float scaleCur = rsqFunc.Interpolation(scaleA, scaleB, tEffect, tLength);
		Color colorCur = rsqFunc.Interpolation(colorA, colorB, tEffect, tLength);

		m_material.SetColor("_Color", colorCur);
		transform.localScale = new Vector3(scaleCur, scaleCur, scaleCur);
		transform.localRotation = Quaternion.AngleAxis(rotate, new Vector3(0.0f, 0.0f, 1.0f));

		m_scaleLive = scaleCur;
		m_colorLive = colorCur;
	}

	public bool IsLive()
	{
		return m_bLive;
	}
}
