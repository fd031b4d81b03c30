/*
 * Animates the background meshes' colour each frame from four layered effects: a 3 s sine pulse, a
 * timed brightness change, a timed blend to a new colour, and a one-second fade-in from the
 * meshes' first colour. SetColor, SetColorDelayed and SetBrightAnimation only store targets.
 * UpdateColor, run from the live state, advances the timers and writes the result, so nothing
 * changes on screen until the next frame.
 */
using UnityEngine;

public class midetorMainBG_BGController : midetorUnity
{
	public midetorMeshController meshBG_LR;
	public midetorMeshController meshBG_UD;

	public Color bgStartColor;
	public bool isStartBG;

	// 밝기 변경용
	float m_tStartColorLength = 1.0f;
	float m_bgBright_Cur;
	float m_bgBright_Prev;
	float m_bgBright_Next;
	float m_tBgBright_Cur;
	float m_tBgBright_Length;
	bool m_bBGBrightEffect;
	
	// 컬러에 여유를 둠
	float m_loopColorOffset;
	float m_tLoopColor;
	float m_tLoopColorLength;
	
	// 배경 색 데이터
	Color m_bgColor;		// 배경 컬러
	Color m_baseColor;		// 기본 컬러

	// 처음 스타트 컬러
	float m_tStartColor;
	
	// 웨이팅 중인 컬러가 있을경우
	Color m_prevColor;
	Color m_nextColor;
	float m_tNextColor;
	float m_tNextColorLength;
	bool m_bNextColor;


	enum STATE {
		ST_LIVE,
		ST_LIVE_OUT,
	}

	protected override void Initialize ()
	{
		m_bgBright_Cur = 1.0f;
		m_loopColorOffset = 0.0f;
		m_tLoopColor = 0.0f;
		m_tLoopColorLength = 3.0f;
		m_bgColor = bgStartColor;
		m_bBGBrightEffect = false;

		// The fade-in starts from the colour the mesh already has, taken from meshBG_LR, then
		// meshBG_UD, else black.
		if(meshBG_LR != null)
			m_baseColor = meshBG_LR.GetColor();
		else if(meshBG_UD != null)
			m_baseColor = meshBG_UD.GetColor();
		else
			m_baseColor = Color.black;

		m_tStartColor = 0.0f;
		m_bNextColor = false;		


		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));
		SetStartState((int)STATE.ST_LIVE);
	}

	void st_live ()
	{
		UpdateColor();
	}

	void st_live_out () {
		
	}

	public void SetColor(Color color) {
		m_bgColor = color;
	}

	public void SetColorDelayed(Color color, float tLength) {
		// Starts from the current colour, so a call during a running blend continues from the
		// part-blended value. While this blend runs, anything set by SetColor is overwritten every
		// frame.
		m_prevColor = m_bgColor;
		m_nextColor = color;
		m_tNextColorLength = tLength;
		m_tNextColor = 0.0f;
		m_bNextColor = true;
	}

	public void SetBrightAnimation(float nextBright, float tEffectLength) {
		m_bgBright_Prev = m_bgBright_Cur;
		m_bgBright_Next = nextBright;
		m_tBgBright_Length = tEffectLength;
		m_tBgBright_Cur = 0.0f;
		m_bBGBrightEffect = true;
	}

	void UpdateColor() {
		// 배경 컬러 변경
		m_tLoopColor += Time.deltaTime;
		if(m_tLoopColor > m_tLoopColorLength)
			m_tLoopColor -= m_tLoopColorLength;

		// Gives a factor between 0.5 and 1.5 with a 3 s period; for example, at 0.75 s, sin(π/2)=1
		// gives 1.5.
		m_loopColorOffset = (Mathf.Sin((m_tLoopColor/m_tLoopColorLength) * Mathf.PI * 2.0f)* 0.5f) + 1.0f;
		// 밝기 변경
		if(m_bBGBrightEffect) {
			m_tBgBright_Cur += Time.deltaTime;
			if(m_tBgBright_Cur > m_tBgBright_Length) {
				m_bgBright_Cur = m_bgBright_Next;
				m_tBgBright_Cur = 0.0f;
				m_bBGBrightEffect = false;
			}
			else {
				m_bgBright_Cur = midetorFunc.Interpolation( m_bgBright_Prev, 
														m_bgBright_Next, 
														m_tBgBright_Cur, 
														m_tBgBright_Length);	
			}
		}

		// 컬러 변경 대기
		if(m_bNextColor) {
			// A length of zero or less skips the blend and applies the target colour at once.
			if(m_tNextColor < m_tNextColorLength) {
				m_tNextColor += Time.deltaTime;
				if(m_tNextColor < m_tNextColorLength) {
					m_bgColor = midetorFunc.Interpolation_Acc(	m_prevColor,
															m_nextColor,
															m_tNextColor,
															m_tNextColorLength,
															-1.0f);
				}
				else {
					m_bNextColor = false;
					m_bgColor = m_nextColor;
				}
			}
			else {
				m_bNextColor = false;
				m_bgColor = m_nextColor;				
			}
		}


		// 처음 시작 컬러 변경
		Color bgColor;

		// With isStartBG set, the fade-in is skipped. Otherwise the first second blends from
		// m_baseColor to the target, following target changes as they happen.
		if(isStartBG)
			bgColor = m_bgColor;
		else {

		if(m_tStartColor < m_tStartColorLength) {
			m_tStartColor += Time.deltaTime;
			if(m_tStartColor < m_tStartColorLength) {
				bgColor = midetorFunc.Interpolation_Acc(m_baseColor, m_bgColor, m_tStartColor, m_tStartColorLength, -1.0f);
			}
			else
				bgColor = m_bgColor;
		}
		else
			bgColor = m_bgColor;
		}
		


		
		// 배경 메쉬에 적용하기
		if(meshBG_LR != null)
			meshBG_LR.SetColor(bgColor * (m_bgBright_Cur * m_loopColorOffset));
		// meshBG_UD takes the brightness alone, while meshBG_LR above also takes the sine pulse.
		if(meshBG_UD != null)
			meshBG_UD.SetColor(bgColor * m_bgBright_Cur);
	}
}
