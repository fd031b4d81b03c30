using UnityEngine;

public class midetorMenuScenarioManager : midetorUnity
{
	public midetorMenuScenarioUnit[] animationUnit;

	public midetorMeshController[] animationMesh;	// 카메라에 연결되었거나, 움직임하지 않는 메시는 등록해준다.

	// params
	public bool isHideAfterAnimation;

	// animation local variable
	float m_tPlay = 0.0f;
	float m_tLongestUnit;		// 가장 긴 연출의 시간 길이 저장
	bool m_bEnd;				// 애님이 종료되었는지 판단
	bool m_bEndAnimation;
	Animation	m_animation;	// 애니메이션 루트의 경우는 Animation 컴포넌트를 체크한다.

	enum STATE {
		ST_READY,
		ST_LIVE,
		ST_LIVE_OUT,			
	}

	protected override void Initialize ()
	{
		// 시나리오 중 가장 긴 길이 찾음
		m_tLongestUnit = 0.0f;
		// The scenario lasts until the latest unit endTime plus 0.2 seconds; with no units it ends
		// 0.2 seconds after Play.
		for(int i=0 ; i<animationUnit.Length ; i++)
			if(animationUnit[i].endTime > m_tLongestUnit)
				m_tLongestUnit = animationUnit[i].endTime;

		// 연출 후 잠시 보여주기 위하여 추가 시간 (0.2f)
		m_tLongestUnit += 0.2f;

		// Animation check
		m_animation = transform.animation;
		// Stopped here so a clip that plays automatically waits for Play.
		if(m_animation != null)
			m_animation.Stop();

		AddState((int)STATE.ST_READY, new STATE_FUNC(st_ready));
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));
		SetStartState((int)STATE.ST_READY);
	}

	void st_ready () {

	}

	void st_live () {
		if(m_bFirstFrame) {
			m_tPlay = 0.0f;
			if(m_animation != null) {
				m_animation.Stop();
				m_animation.Play();
			}
			ShowAll();
		}

		// 메시 연출
		if(!m_bEnd) {
			m_tPlay += Time.deltaTime;

			for(int i=0 ; i<animationUnit.Length ; i++) {
				animationUnit[i].SetAnimation(m_tPlay);
			}

			// End Check
			if(m_tPlay > m_tLongestUnit) {
				// Set once; units stop updating until Play clears it.
				m_bEnd = true;
				if(isHideAfterAnimation) {
					HideAll();
				}
			}
		}

		// 애니메이션 종료 확인
		if(m_animation != null && !m_animation.isPlaying)
			m_bEndAnimation = true;
	}

	void st_live_out () {
		
	}


	/* - Public -- */
	public bool IsAllEnd() {
		// Ends when units exist and their timeline has passed, or an Animation exists and has
		// stopped; with neither, this never returns true.
		return (animationUnit.Length > 0 && m_bEnd) || (m_animation != null && m_bEndAnimation);
	}

	public void Play() {
		// Both end flags are cleared only here, so each replay must go through Play.
		m_bEnd = false;
		m_bEndAnimation = false;
		m_tPlay = 0.0f;		// animation time
		ChangeObjState((int)STATE.ST_LIVE);
	}

	public void ShowAll() {
		for(int i=0 ; i<animationUnit.Length ; i++)
			animationUnit[i].Show();
		for(int i=0 ; i<animationMesh.Length ; i++)
			animationMesh[i].Show();
	}

	public void HideAll() {
		for(int i=0 ; i<animationUnit.Length ; i++)
			animationUnit[i].Hide();
		for(int i=0 ; i<animationMesh.Length ; i++)
			animationMesh[i].Hide();
	}
}
