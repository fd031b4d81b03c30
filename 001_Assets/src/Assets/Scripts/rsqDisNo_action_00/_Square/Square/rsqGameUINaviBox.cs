/*
 * Tints this object's material every update from m_color, which stays white because nothing in the
 * class changes it, through a single ST_LIVE state.
 */
using UnityEngine;

public class rsqGameUINaviBox : rsqUnity {
	
	public rsqGameTotalSystem	gameBase;

	public rsqGameUINaviManager	naviManager;
	
	private Material			m_mat;

	private Color				m_color = Color.white;

	private enum STATE : int {
		ST_LIVE = 0,
		ST_LIVE_OUT,
	}

	protected override void Initialize() {

		// In Unity, renderer.material gives this renderer its own material instance, so the colour
		// set in AdaptColor affects only this object.
		m_mat = m_transform.renderer.material;

		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));

		SetStartState((int)STATE.ST_LIVE);
	}

	void st_live() {
		AdaptColor();
	}

	void AdaptColor() {
		m_mat.SetColor("_Color", m_color);
	}
}
