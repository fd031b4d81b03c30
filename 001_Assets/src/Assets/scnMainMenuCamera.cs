/*
 * Drives a sliding camera from touch input on top of the rsqCameraSlide state machine. Each
 * override runs its base state first and then reads the first touch. In the live state, a press
 * that has moved far enough starts a slide. While touching, each frame feeds in the current x, and
 * a release ends the slide with the touch's horizontal velocity. A touch during either automatic
 * move restarts a slide. m_bST_LIVE is set on entering the live state and cleared when a drag
 * begins, and IsLiveState reports it.
 */
using UnityEngine;

public class scnMainMenuCamera : rsqCameraSlide {
	
	private bool						m_bST_LIVE;
	
	//---------------------------------------------------------------------------
	protected override void st_live_in() {
		base.st_live_in();
				
		// Leaves live-in for ST_ROTATE as the default next state.
		ChangeObjState((int)STATE.ST_ROTATE);		//default
	}	

	//---------------------------------------------------------------------------
	protected override void st_live() {
		if (m_bFirstFrame) {
			m_bST_LIVE	= true;
		}
		
		base.st_live();

		if( rsqInput.I.GetTouchCount() > 0 ) {
			// The squared length is compared, so 20 means a drag of about 4.5 units (the square
			// root of 20) before a slide starts.
			if( rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.PRESS && Vector2.SqrMagnitude(rsqInput.I.GetTouch(0).GetSlideVector()) > 20.0f ) {
				m_bST_LIVE	= false;
				StartSlide(rsqInput.I.GetTouch(0).CURRENT_POS.x);
			}
		}
		
		if( rsqApplication.I.IsEditorMode() ) {
			if( Input.GetKeyDown(KeyCode.RightArrow) ) {
				// Editor-only shortcut: the arrow keys end a slide with a fixed velocity of +300
				// or -300, as a fling would.
				EndSlide(300);
			}
			else if( Input.GetKeyDown(KeyCode.LeftArrow) ) {
				EndSlide(-300);
			}
		}
	}	
	
	//---------------------------------------------------------------------------
	protected override void st_touching() {
		base.st_touching();
		
		bool bTouching	= false;
		
		if( rsqInput.I.GetTouchCount() > 0 ) {
			if( rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.DOWN || 
					rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.PRESS ) {
				SetTouchData(rsqInput.I.GetTouch(0).CURRENT_POS.x);
				bTouching	= true;
			}
		}
		
		// Once the first touch is no longer DOWN or PRESS, its horizontal velocity ends the slide.
		if( !bTouching ) {
			EndSlide(rsqInput.I.GetTouch(0).GetSlideVelocityVector().x);
		}
	}	
	
	//---------------------------------------------------------------------------
	protected override void st_auto_moving() {
		base.st_auto_moving();
		
		if( rsqInput.I.GetTouchCount() > 0 ) {
			// Any state other than NUM__ACTIVED_STATE interrupts the automatic move and restarts a
			// slide from the touch's x.
			if( rsqInput.I.GetTouch(0).CURRENT_STATE != TOUCH_STATE.NUM__ACTIVED_STATE ) {
				StartSlide(rsqInput.I.GetTouch(0).CURRENT_POS.x);
			}
		}
	}
	
	//---------------------------------------------------------------------------
	protected override void st_auto_index_moving() {
		base.st_auto_index_moving();
		
		if( rsqInput.I.GetTouchCount() > 0 ) {
			if( rsqInput.I.GetTouch(0).CURRENT_STATE != TOUCH_STATE.NUM__ACTIVED_STATE ) {
				StartSlide(rsqInput.I.GetTouch(0).CURRENT_POS.x);
			}
		}
	}
	
	//---------------------------------------------------------------------------
	protected override void st_live_out() {
		base.st_live_out();
	}
	
	public bool	IsLiveState() {
		return m_bST_LIVE;
	}
}
