/*
 * Holds an on/off menu button drawn with two animated sprite meshes, one for each state. On and
 * Off act only on a real change: they play the mesh for the new state and stop the other. Show
 * displays the mesh that matches m_bOn and hides the other one, while Hide hides both without
 * changing m_bOn.
 */
using UnityEngine;

public class scnMenuButton : rsqUnity {
	
	private enum STATE {
		ST_LIVE_IN			= 0,
		ST_LIVE,
	}
	
	public rsqSubTextureAnimationController	spriteMeshON; 
	public rsqSubTextureAnimationController spriteMeshOFF;
	
	private bool						m_bOn;
	
	//---------------------------------------------------------------------------
	protected override void Initialize() {
		AddState((int)STATE.ST_LIVE_IN, 						new STATE_FUNC(st_live_in));
		AddState((int)STATE.ST_LIVE, 						new STATE_FUNC(st_live));
				
		SetStartState((int)STATE.ST_LIVE_IN);
	}

	//---------------------------------------------------------------------------
	private void st_live_in() {
		
		// Passes straight on to the empty live state; the button is driven only through its public
		// calls.
		ChangeObjState((int)STATE.ST_LIVE);
	}
	
	//---------------------------------------------------------------------------
	private void st_live() {
	}
	
	public void Show() {
		if (m_bOn) {
			spriteMeshON.Show();
			spriteMeshOFF.Stop();
			spriteMeshOFF.Hide();
		} else {
			spriteMeshON.Stop();
			spriteMeshON.Hide();
			spriteMeshOFF.Show();
		}
	}
	
	public void Hide() {
		spriteMeshON.Hide();
		spriteMeshOFF.Hide();
	}
	
	public void On() {
		if (m_bOn == false) {
			m_bOn = true;
			spriteMeshON.Play();
			spriteMeshOFF.Stop();
		}
				
	}	
	
	public void Off() {
		if (m_bOn == true) {
			m_bOn = false;
			spriteMeshON.Stop();			
			spriteMeshOFF.Play();
		}
				
	}
	
	public void	SetPos(Vector3 pos) {
		// Translates by the offset to the target in world space, so the button ends exactly at
		// pos.
		m_transform.Translate(pos - m_transform.position, Space.World);
	}
}
