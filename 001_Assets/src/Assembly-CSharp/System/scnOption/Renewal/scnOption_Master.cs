/*
 * Drives an options screen as a four-state machine that starts in st_live_in. On its first frame,
 * st_live_in turns the controls off, loads the saved BGM and FX percentages and the point count,
 * and starts the narration. Once the narration reports its end, it enables touch areas, lights the
 * saved vibrate choice and moves to st_live. st_live polls the controls each frame and writes
 * changes to midetorFileSystem. st_live_out saves the settings and returns to the main menu.
 */
using UnityEngine;

public class scnOption_Master : midetorUnity
{
	private enum STATE
	{
		ST_LIVE_IN,
		ST_LIVE,
		ST_DEVICE_REGIST,
		ST_LIVE_OUT
	};
	
	private enum CURSOR_BTN
	{
		NONE,
		BGM_VOLUME,
		FX_VOLUME,
		VIBRATE,
		DEVICE_REGIST,
	};
	
	// BGM볼륨 조절 컨트롤러.
	public midetorUIDragedButtonController BGM_VolumeController = null;
	
	// FX볼륨 조절 컨트롤러.
	public midetorUIDragedButtonController FX_VolumeController = null;
	
	// 진동 On/Off.
	public midetorUIButtonController vibrate_On = null;
	
	public midetorUIButtonController vibrate_Off = null;
	
	// 기기등록
	public midetorUIButtonController deviceRegist = null;
	
	public midetorUIButtonController buttonBack = null;
	
	// 포인트 버튼.
	public midetorUIButtonController buttonPoint = null;
	
	// 내레이션.
	public midetorMenuScenarioManager introScenario = null;
	
	// FX.
	public midetorSoundController fx = null;
	
	/// <summary>
	/// m_curBtn is the control handled this frame and m_prevBtn the last one seen, so the
	/// switch-off and sound cue in st_live run only when the active control changes.
	/// </summary>
	private CURSOR_BTN m_curBtn = CURSOR_BTN.NONE;
	private CURSOR_BTN m_prevBtn = CURSOR_BTN.NONE;
	
	/* =============================================================
	| override.
	 ==============================================================*/
	protected override void Initialize()
	{
		SetModalOption( true );
		AddState( (int)STATE.ST_LIVE_IN, new STATE_FUNC( this.st_live_in ) );
		AddState( (int)STATE.ST_LIVE, new STATE_FUNC( this.st_live ) );
		AddState( (int)STATE.ST_DEVICE_REGIST, new STATE_FUNC( this.st_device_regist ) );
		AddState( (int)STATE.ST_LIVE_OUT, new STATE_FUNC( this.st_live_out ) );
		
		SetStartState( (int)STATE.ST_LIVE_IN );
	}
	
	/* =============================================================
	| state.
	 ==============================================================*/
	private void st_live_in()
	{
		if ( m_bFirstFrame )
		{
			// 각종 버튼들의 위치값은.. 유니티에서 배치시킨 위치에 준한다.
			BGM_VolumeController.Off();
			FX_VolumeController.Off();
			vibrate_On.Off();
			vibrate_Off.Off();
			deviceRegist.Off();
			
			BGM_VolumeController.SetValue( midetorFileSystem.I.GetBGMVolume_Percent() );
			FX_VolumeController.SetValue( midetorFileSystem.I.GetFXVolume_Percent() );
			
			buttonPoint.SetText( "" + midetorFileSaveData.I.USER_NOTE );
			
			// 내레이션 스타트!
			introScenario.Play();
		}

		// 내레이션 완료.
		if ( introScenario.IsAllEnd() )
		{
			BGM_VolumeController.SetTouchArea();
			FX_VolumeController.SetTouchArea();
			vibrate_On.SetProjectTouchArea();
			vibrate_Off.SetProjectTouchArea();
			deviceRegist.SetProjectTouchArea();
			
			// Only one of the two vibrate buttons is lit, matching the saved flag, because both
			// were turned off on the first frame.
			if ( midetorFileSystem.I.IsVibrate() == true )
			{
				vibrate_On.On();
			}
			else
			{
				vibrate_Off.On();
			}
			
			ChangeObjState( (int)STATE.ST_LIVE );
		}
	}
	
	private void st_live()
	{
		// The else-if chain handles at most one control per frame, in this order: BGM drag, FX
		// drag, vibrate on, vibrate off, back. While BGM is dragging, every other input is
		// ignored.
		if ( BGM_VolumeController.IsDragging() == true )
		{
			m_curBtn = CURSOR_BTN.BGM_VOLUME;
			
			midetorFileSystem.I.SetBGMVolume( BGM_VolumeController.GetValue() );
			// Only the BGM branch refreshes the sound manager, so the music follows the slider
			// during the drag; the FX level is only stored.
			midetorSoundManager.I.RefreshVolume();
		}
		else if ( FX_VolumeController.IsDragging() == true )
		{
			m_curBtn = CURSOR_BTN.FX_VOLUME;
			
			midetorFileSystem.I.SetFXVolume( FX_VolumeController.GetValue() );
		}
		else if ( vibrate_On.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			m_curBtn = CURSOR_BTN.VIBRATE;
			
			vibrate_On.On();
			vibrate_Off.Off();
			
			midetorFileSystem.I.SetVibrate( true );
		}
		else if ( vibrate_Off.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			m_curBtn = CURSOR_BTN.VIBRATE;
			
			vibrate_On.Off();
			vibrate_Off.On();
			
			midetorFileSystem.I.SetVibrate( false );
		}
		else if ( buttonBack.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
		else
		{
			m_curBtn = CURSOR_BTN.NONE;
		}
		
		// Example: after an FX drag ends, m_curBtn goes from FX_VOLUME to NONE and no case
		// matches. Because m_prevBtn is still FX_VOLUME, fx plays once, and then m_prevBtn becomes
		// NONE.
		if ( m_prevBtn != m_curBtn )
		{
			switch ( m_curBtn )
			{
			case CURSOR_BTN.BGM_VOLUME :
				{
					FX_VolumeController.Off();
					deviceRegist.Off();
				}
				break;
			case CURSOR_BTN.FX_VOLUME :
				{
					BGM_VolumeController.Off();
					deviceRegist.Off();
				}
				break;
			case CURSOR_BTN.DEVICE_REGIST :
				{
					BGM_VolumeController.Off();
					FX_VolumeController.Off();
				}
				break;
			}
			
			if ( m_prevBtn == CURSOR_BTN.FX_VOLUME )
			{
				fx.Play();
			}
				
			m_prevBtn = m_curBtn;
		}
	}
	
	private void st_device_regist()
	{
		if ( m_bFirstFrame == true )
		{
		}
	}

	private void st_live_out()
	{
		// Saving comes before the scene change so that the values set in st_live are written out
		// first.
		midetorFileSystem.I.Save();
		midetorApplication.I.ChangeAppState( this, midetorDefine.LEVEL__MAIN_MENU );
	}
}
