/*
 * Drives the main background's effects each frame. While live, it fires a random brightness pulse
 * on the background controller every five seconds. It also forwards colour, brightness, speaker
 * and laser requests to the child controllers, and sends speaker and laser requests only to
 * controllers whose animation is idle.
 */
using UnityEngine;

public class midetorMainBGManager : midetorUnity
{
	public bool isBrightEffect = true;

	public midetorMainBG_BGController bgController;

	public midetorMainBG_SpeakerController[] speakerEffects = new midetorMainBG_SpeakerController[6];

	// 레이저 이펙트
	public midetorMainBG_LaserController[] lasers = new midetorMainBG_LaserController[2];
	public midetorTagController[] laserPos_Start;
	public midetorTagController[] laserPos_Middle;
	public midetorTagController[] laserPos_End;
	public midetorTagController[] laserPos_Start_Linear = new midetorTagController[2];
	public midetorTagController[] laserPos_End_Linear = new midetorTagController[2];

	public midetorGameCamera gameCamera;
	public midetorGameTouchTail[] touchTail = new midetorGameTouchTail[2];

	enum STATE {
		ST_LIVE,
		ST_LIVE_OUT,		
	}

	protected override void Initialize ()
	{
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));
		SetStartState((int)STATE.ST_LIVE);
	}

	/// <summary>
	/// Starts at 5 so that the first live frame already passes the threshold and fires a pulse at
	/// once. After that, every 5 s requests a new brightness of 0.5–2 over 0.5–2 s.
	/// </summary>
	float m_tTest = 5.0f;

	void st_live () {

		if(m_bFirstFrame) {
		}

		if(isBrightEffect) {
			m_tTest += Time.deltaTime;
			if(m_tTest > 5.0f) {
				m_tTest = 0.0f;
				SetBrightEffect(Random.Range(0.5f, 2.0f), Random.Range(0.5f, 2.0f));
			}			
		}
	}

	void st_live_out () {
		
	}

	// 메인 배경 색상 변경
	public void SetBGColor(Color color) {

		if(bgController != null)
			bgController.SetColor(color);
	}

	public void SetBGColorDelayed(Color color, float nextTime) {

		if(bgController != null)
			bgController.SetColorDelayed(color, nextTime);
	}

	// 밝기 변경
	public void SetBrightEffect(float nextBright, float tEffectLength) {
		if(bgController != null)
			bgController.SetBrightAnimation(nextBright, tEffectLength);
	}

	/// <summary>
	/// Turning this off stops new random pulses, but a brightness change already running in
	/// bgController still finishes.
	/// </summary>
	public void SetBrightEffect(bool bBrightEffect) {
		isBrightEffect = bBrightEffect;
	}

	// 우퍼 효과
	public void SetSpeakerEffect(float tEffectLength, float accEffect, int nEffect) {
		int nMultiEffect = nEffect;
		// Starts up to nEffect idle speakers, each with its own jitter of ±0.2 on acceleration and
		// ±0.4 s on length. For example, with nEffect 2 and speaker 0 busy, speakers 1 and 2
		// start. A value of 0 or less still starts one speaker, because the check comes after the
		// decrement.
		for(int i=0 ; i<speakerEffects.Length ; i++) {
			if(!speakerEffects[i].IsAnimation()) {
				float accMulti = accEffect + Random.Range(-0.2f, 0.2f);
				float tMulti = tEffectLength + Random.Range(-0.4f, 0.4f);
				speakerEffects[i].SetAnimation(tMulti, accMulti);	// Call
				nMultiEffect--;
				if(nMultiEffect <= 0)
					break;
			}
		}
	}
	// 레이저 효과	
	public void SetLaserEffect(float tEffectLength, float accEffect) {
		// Only the first idle laser starts; if every laser is busy, the request does nothing.
		for(int i=0 ; i<lasers.Length ; i++) {
			if(!lasers[i].IsAnimated()) {
				lasers[i].StartLaserAnimation(tEffectLength, accEffect); // Call
				break;
			}
		}
	}
}
