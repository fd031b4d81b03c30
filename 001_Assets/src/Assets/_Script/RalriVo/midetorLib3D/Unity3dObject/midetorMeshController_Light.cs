/*
 * Pulses the mesh colour back and forth between two colours, one cycle every timeAnimation
 * seconds.
 */
using UnityEngine;

public class midetorMeshController_Light : midetorMeshController {
	public float timeAnimation = 1f;
	public Color[] colorLighten = new Color[2];

	float m_tAni;
	float m_tItpAni;
	
	protected override void InitializeComponent() {
	}

	void Update() {
		if( m_renderer != null && m_renderer.enabled ) {
			m_tAni += Time.deltaTime;
			if( m_tAni > timeAnimation ) {
				m_tAni -= timeAnimation;
			}

			// The sine maps phase to 0..1: with timeAnimation 1, m_tAni 0.25 gives 1, m_tAni 0.75
			// gives 0.
			m_tItpAni = Mathf.Sin( m_tAni / timeAnimation * 2f * Mathf.PI ) * 0.5f + 0.5f;
			SetColor( midetorFunc.Interpolation( colorLighten[ 0 ], colorLighten[ 1 ], m_tItpAni, 1f ) );
		}
	}
}
