/*
 * Plays the title intro as a timed chain of states, then waits for a touch to leave for the main
 * scene. m_tAniCount keeps adding up across the sound, line-effect and text states, so their 0.9,
 * 1.95 and 1.5 second thresholds are measured from the start of the intro. The title fade and the
 * touch-prompt fade use their own timers. Once the prompt has faded in, the live state pulses it
 * until any touch. When the app is paused, it is sent to the pause state with the start level.
 */
using UnityEngine;

public class scnStartScene_Master : rsqUnity {
	
	private enum STATE {
		ST_LIVE_IN				= 0,
		
		ST_ANI_PLAY_SOUND,
		ST_ANI_LINE_EFFECT,
		ST_ANI_TEXT,
		ST_ANI_OTHER_OBJ,
		ST_ANI_HIGHLIGHT,
		
		
		ST_LIVE,
		
		ST_LIVE_OUT,
	}
	
	public rsqSceneSystem				sceneSystem;
	public rsqMainBGManager				bgManager;
	
	public rsqAnimationController		lineAnimation;
	public rsqAnimationController		cameraAnimation;
	
	public rsqSoundController			sound_Voice;
	public rsqSoundController			sound_Intro;
	
	public rsqMeshController			mainText;
	public rsqParticleGroupController	titleParticle;
	public rsqMeshController			textTouchTheScreen;
	public rsqMeshController			meshReflect;
	public rsqParticleGroupController	bgParticle;
	
	private float						m_tTouchScreenText;
	private float						m_tTouchScreenText_Length	= 0.3f;
	
	private float						m_tAniCount;
	private float						m_tAniTitle;
	
	private float						m_orgAlpha_Reflect			= 0.1f;
	
	public Color						colorBG						= Color.blue;
	
	//---------------------------------------------------------------------------
	protected override void Initialize() {
		AddState((int)STATE.ST_LIVE_IN, 					new STATE_FUNC(st_live_in));
		AddState((int)STATE.ST_ANI_PLAY_SOUND, 				new STATE_FUNC(st_ani_play_sound));
		AddState((int)STATE.ST_ANI_LINE_EFFECT, 			new STATE_FUNC(st_ani_line_effect));
		AddState((int)STATE.ST_ANI_TEXT, 					new STATE_FUNC(st_ani_text));
		AddState((int)STATE.ST_ANI_HIGHLIGHT, 				new STATE_FUNC(st_ani_highlight));
		AddState((int)STATE.ST_ANI_OTHER_OBJ, 				new STATE_FUNC(st_ani_other_obj));
		AddState((int)STATE.ST_LIVE, 						new STATE_FUNC(st_live));
		AddState((int)STATE.ST_LIVE_OUT, 					new STATE_FUNC(st_live_out));

		SetStartState((int)STATE.ST_ANI_PLAY_SOUND);
	}

	//---------------------------------------------------------------------------
	private void st_live_in() {
		if (m_bFirstFrame) {
			textTouchTheScreen.Hide();
			meshReflect.Hide();
			SetModalOption(true);
		} else {
			ChangeObjState((int)STATE.ST_LIVE);
		}
	}
	//---------------------------------------------------------------------------
	private void st_ani_play_sound() {
		if( m_bFirstFrame ) {
			m_tAniCount					= 0.0f;
			rsqApplication.I.NATIVE.HideAllView();
			bgManager.SetBGColor(Color.black);
			sound_Intro.Play();
		}
		
		m_tAniCount						+= Time.deltaTime;
		// About 0.9 s after the intro sound starts, the line and camera animations begin.
		if( m_tAniCount >= 0.9f ) {
			lineAnimation.Play();
			cameraAnimation.Play();
			ChangeObjState((int)STATE.ST_ANI_LINE_EFFECT);			
		}
	}
	//---------------------------------------------------------------------------
	private void st_ani_line_effect() {
		if( m_bFirstFrame ) {			
			
		}
		
		m_tAniCount						+= Time.deltaTime;
		// The counter is not reset, so this fires about 1.05 s after the line effect began. The
		// background flashes white and then changes to colorBG after 0.5 s.
		if( m_tAniCount >= 1.95f ) {
			titleParticle.Emit();
			rsqSoundManager.I.MENU_BGM.PlayFromReady();
			ChangeObjState((int)STATE.ST_ANI_TEXT);
			bgManager.SetBGColor(new Color(1, 1, 1, 1));
			bgManager.SetBGColorDelayed(colorBG, 0.5f);
		}
	}
	//---------------------------------------------------------------------------
	public void st_ani_text() {
		if (m_bFirstFrame) {
			mainText.enabled 			= true;
			mainText.Show();
			mainText.SetAlpha(0);
			mainText.SetColor(new Color(1, 1, 1, 1));
			m_tAniTitle					= 0;
		}

		m_tAniTitle						+= Time.deltaTime;
		if( m_tAniTitle < 0.8f ) {
			// The title colour goes from white to black over 0.8 s of m_tAniTitle and is then held
			// black.
			mainText.SetColor(rsqFunc.Interpolation(new Color(1,1,1,1), new Color(0, 0, 0, 1), m_tAniTitle, 0.8f));
		} else {
			mainText.SetColor(new Color(0, 0, 0, 1));
		}
		
		m_tAniCount						+= Time.deltaTime;
		// m_tAniCount is already at least 1.95 on entry, so the 1.5 check always holds here and
		// the title fade passing 0.8 s decides the exit.
		if( m_tAniCount >= (1.5f) && m_tAniTitle > 0.8f ) {
			ChangeObjState((int)STATE.ST_ANI_HIGHLIGHT);			
		}
	}
	//---------------------------------------------------------------------------
	private void st_ani_highlight() {
		if( m_bFirstFrame ) {
		}

		ChangeObjState((int)STATE.ST_ANI_OTHER_OBJ);			
	}
	//---------------------------------------------------------------------------
	public void st_ani_other_obj() {
		if (m_bFirstFrame) {
			bgManager.SetBrightEffect(true);
			sound_Voice.Play();
			
			m_tTouchScreenText				= 0.0f;
			textTouchTheScreen.enabled 		= true;
			textTouchTheScreen.Show();
			textTouchTheScreen.SetAlpha(0);
			
			meshReflect.enabled				= true;
			meshReflect.Show();
			meshReflect.SetAlpha(0);
		}
		
		m_tTouchScreenText				+= Time.deltaTime;
		if( m_tTouchScreenText < m_tTouchScreenText_Length ) {
			// Over m_tTouchScreenText_Length (0.3 s) the prompt fades to full alpha and the
			// reflection to m_orgAlpha_Reflect (0.1). When the time runs out, the final values are
			// set directly.
			textTouchTheScreen.SetAlpha(rsqFunc.Interpolation_Acc(0, 1, m_tTouchScreenText, m_tTouchScreenText_Length));
			
			meshReflect.SetAlpha(rsqFunc.Interpolation_Acc(0, m_orgAlpha_Reflect, m_tTouchScreenText, m_tTouchScreenText_Length, 0.5f));
		} else {
			textTouchTheScreen.SetAlpha(1);
			
			meshReflect.SetAlpha(m_orgAlpha_Reflect);
			ChangeObjState((int)STATE.ST_LIVE);
		}
	}
	
	//---------------------------------------------------------------------------
	private void st_live() {
		
		if( m_bFirstFrame ) {
			bgParticle.Emit();
			m_tTouchScreenText					= 0.0f;
			
			rsqApplication.I.NATIVE.HideAllView();
		}
		
		
		// Any touch leaves the state, but the pulse below still runs for this frame.
		if( rsqInput.I.GetTouchCount() > 0 ) {
			ChangeObjState((int)STATE.ST_LIVE_OUT);
		}
		
		m_tTouchScreenText					+= Time.deltaTime;
		// Wraps the timer into a 2 s period.
		if( m_tTouchScreenText > 2.0f ) {
			m_tTouchScreenText				-= 2.0f;
		}
		
		// Alpha = 0.7 + 0.3*cos(2π t/2), which is 1.0 at t = 0, 0.4 at t = 1 and 1.0 again at t =
		// 2.
		textTouchTheScreen.SetAlpha(Mathf.Cos((m_tTouchScreenText / 2.0f) * Mathf.PI * 2) * 0.3f + 0.7f);
	}
	
	//---------------------------------------------------------------------------

	private void st_live_out() {
		// There is no first-frame guard, so these calls repeat on every frame this state runs.
		rsqApplication.I.NATIVE.HideAllView();
		rsqApplication.I.ModalOff();
		NativeToolkitBinding.UnityResume();
		rsqApplication.I.ChangeAppState(this, "scnTUX_Main");		
	}
	void OnApplicationPause(bool pause) {
		// Only the pause event is handled; it enters the pause state, passing the start level.
		if(pause){
			rsqApplication.I.ChangeAppState_ToPauseState(this, rsqDefine.LEVEL__START);
		}
	}
}
