/*
 * Plays a one-shot speaker pulse. SetAnimation shows the mesh, and the live state then grows its
 * scale from 1 to 90 over the given length with the given acceleration before hiding it.
 */
using UnityEngine;

public class midetorMainBG_SpeakerController : midetorUnity
{
	public midetorMeshController speakerMesh;

	bool	m_bAnimation;
	float	m_tAni;
	float	m_tAni_Length;
	float	m_accAni;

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

	void st_live ()
	{
		if(m_bAnimation) {
			m_tAni += Time.deltaTime;
			float scaleSize = 90.0f;

			// Past the length, the mesh is hidden and left at scale 90; a new SetAnimation
			// restarts it from 1.
			if(m_tAni > m_tAni_Length) {
				m_tAni = 0.0f;
				m_bAnimation = false;
				speakerMesh.Hide();
			}
			else {
				scaleSize = midetorFunc.Interpolation_Acc(1.0f, 90.0f, m_tAni, m_tAni_Length, m_accAni);
			}

			speakerMesh.SetScale(scaleSize);
		}
	}

	void st_live_out () {
		
	}

	public void SetAnimation(float tAniLength, float accAni) {
		m_bAnimation = true;
		m_tAni = 0.0f;
		m_tAni_Length = tAniLength;
		m_accAni = accAni;
		speakerMesh.Show();
	}

	public bool IsAnimation() {
		return m_bAnimation;
	}
}
