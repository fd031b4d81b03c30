/*
 * Moves a laser particle object along a path once per request. In random-route mode it follows a
 * four-point curve whose points are picked from stored start, middle and end lists; otherwise it
 * moves in a straight line between two stored points. StartLaserAnimation picks the points and
 * emits. The live state then advances the time and, at the end, snaps to the end point and stops
 * the particle.
 */
using UnityEngine;

public class midetorMainBG_LaserController : midetorUnity
{
	public midetorParticleController laserParticle;
	public bool isRandomRoute;
	
	bool	m_bAnimation;
	float	m_tAni;
	float	m_tAniLength;
	float	m_accAni;

	// Random Route Mode
	int		m_iPosStart;
	int		m_iPosMiddle1;
	int		m_iPosMiddle2;
	int		m_iPosEnd;
	
	Vector3[]	m_pos_Start;
	Vector3[]	m_pos_Middle;
	Vector3[]	m_pos_End;

	// Linear Route Mode
	Vector3 m_pos_Start_Linear;
	Vector3 m_pos_End_Linear;

	enum STATE {
		ST_LIVE,
	}

	protected override void Initialize ()
	{
		m_tAni = 0.0f;
		m_bAnimation = false;

		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		SetStartState((int)STATE.ST_LIVE);
	}

	void st_live ()
	{
		if(m_bAnimation) {
			m_tAni += Time.deltaTime;
			Vector3 pos = Vector3.zero;

			if(isRandomRoute) {
				if(m_tAni > m_tAniLength) {
					m_tAni = 0.0f;
					m_bAnimation = false;
					pos = m_pos_End[m_iPosEnd];
					laserParticle.Stop();
				}
				else {
					pos = midetorFunc.Interpolation_Acc(	m_pos_Start[m_iPosStart],
													m_pos_Middle[m_iPosMiddle1],
													m_pos_Middle[m_iPosMiddle2],
													m_pos_End[m_iPosEnd],
													m_tAni,
													m_tAniLength,
													m_accAni );
				}
			}
			else {
				if(m_tAni > m_tAniLength) {
					m_tAni = 0.0f;
					m_bAnimation = false;
					pos = m_pos_End_Linear;
					laserParticle.Stop();
				}
				else {
					pos = midetorFunc.Interpolation(m_pos_Start_Linear, m_pos_End_Linear, m_tAni, m_tAniLength);
				}
			}

			// Translates by the gap to the target in world space, so the object lands exactly on
			// pos each frame.
			m_transform.Translate(pos - m_transform.position, Space.World);
		}
	}

	// 레이저 포지션 정보 입력
	public void SetPositions_ForRandomRoute(midetorTagController[] startPositions, midetorTagController[] middlePositions, midetorTagController[] endPositions) {
		// Copies the tag positions at call time, so later moves of the tags are not followed. This
		// must run before a random-route start, since the arrays are null until then.
		m_pos_Start = new Vector3[startPositions.Length];
		m_pos_Middle = new Vector3[middlePositions.Length];
		m_pos_End = new Vector3[endPositions.Length];

		for(int i=0 ; i<startPositions.Length ; i++)
			m_pos_Start[i] = startPositions[i].GetPosition();
		for(int i=0 ; i<middlePositions.Length ; i++)
			m_pos_Middle[i] = middlePositions[i].GetPosition();
		for(int i=0 ; i<endPositions.Length ; i++)
			m_pos_End[i] = endPositions[i].GetPosition();
	}

	public void SetPositions_ForLinearRoute(midetorTagController startPos, midetorTagController endPos) {
		m_pos_Start_Linear = startPos.GetPosition();
		m_pos_End_Linear = endPos.GetPosition();
	}

	public bool IsAnimated() {
		return m_bAnimation;
	}

	// 애니메이션 시작
	public void StartLaserAnimation(float tEffectLength, float accEffect) {
		// Restarting a running laser resets its time and, in random mode, picks new points.
		m_bAnimation = true;
		m_tAni = 0.0f;
		m_tAniLength = tEffectLength;

		if(isRandomRoute) {
			// Acceleration is stored only for the random route; the linear route uses plain
			// interpolation.
			m_accAni = accEffect;
			m_iPosStart = Random.Range(0, m_pos_Start.Length-1);
			m_iPosMiddle1 = Random.Range(0, m_pos_Middle.Length-1);
			m_iPosMiddle2 = Random.Range(0, m_pos_Middle.Length-1);
			m_iPosEnd = Random.Range(0, m_pos_End.Length-1);
		}

		laserParticle.Emit();
	}
}
