/*
 * Runs the skin page of the My Space scene through three states: set up the menu buttons, react to
 * input, then save and leave. While live, a skin picked in the skin list is applied and the pick
 * is cleared. Back and record taps choose the next level and move to the exit state, which saves
 * before asking the application to change level.
 */
using UnityEngine;

public class scnMySpaceMaster_Skin : midetorUnity {

	public midetorSceneSystem sceneSystem;
	public scnMySpaceSkinList skinListManager;

	public midetorUIButtonController buttonBack;
	public midetorUIButtonController buttonPoint;
	public midetorUIButtonController buttonRecord;
	public midetorUIButtonController buttonReplay;
	public midetorUIButtonController buttonMySkin;

	private LEVEL_NEXT m_nextLevel;
	
	enum STATE{
		ST_LIVE_IN,
		ST_LIVE,
		ST_LIVE_OUT,
	};

	enum LEVEL_NEXT{
		MAIN_MENU,
		MY_SPACE_RECORD,
		MY_SPACE_REPLAY,
		MY_SPACE_MYSKIN,
	};

	protected override void Initialize(){
		AddState( ( int )STATE.ST_LIVE_IN,	st_live_in );
		AddState( ( int )STATE.ST_LIVE,		st_live );
		AddState( ( int )STATE.ST_LIVE_OUT,	st_live_out );
		
		SetStartState( ( int )STATE.ST_LIVE_IN );
	}

	private void st_live_in(){
		buttonBack.Off();
		buttonPoint.Off();
		// Shows the user's USER_NOTE value as the point button's text.
		buttonPoint.SetText( "" + midetorFileSaveData.I.USER_NOTE );
		buttonRecord.Off();
		buttonReplay.Off();
		// Only the My Skin button starts lit, marking this page.
		buttonMySkin.On();

		buttonBack.Show();
		buttonPoint.Show();
		buttonRecord.Show();
		buttonReplay.Show();
		buttonMySkin.Show();

		ChangeObjState( ( int )STATE.ST_LIVE );
	}

	private void st_live(){
		// A pending skin pick is handled first, and no navigation button is checked on that frame.
		if( skinListManager.IsSelectSkin() ){
			midetorFileSkinUnit tSkinUnit = skinListManager.GetSelectedSkinUnit();

			skinListManager.ReloadUsingSkin( tSkinUnit.m_SID );
			skinListManager.UnselectSkin();

		}else{
			if( buttonBack.GetButtonTouchState() == TOUCH_STATE.UP ){
				m_nextLevel = LEVEL_NEXT.MAIN_MENU;
				
				ChangeObjState( ( int )STATE.ST_LIVE_OUT );
			}else if( buttonRecord.GetButtonTouchState() == TOUCH_STATE.UP ){
				m_nextLevel = LEVEL_NEXT.MY_SPACE_RECORD;
				
				ChangeObjState( ( int )STATE.ST_LIVE_OUT );
			}else if( buttonReplay.GetButtonTouchState() == TOUCH_STATE.UP ){
				// Replay only resets its touch and turns off; it does not leave the scene.
				buttonReplay.InitTouchState();
				buttonReplay.Off();
			}
		}
	}

	private void st_live_out(){
		// The save runs before every branch below, including the return to LIVE.
		midetorFileSaveData.I.Save();

		switch( m_nextLevel ){
		case LEVEL_NEXT.MAIN_MENU:
			midetorApplication.I.ChangeAppState( this, midetorDefine.LEVEL__MAIN_MENU );			
			break;
		case LEVEL_NEXT.MY_SPACE_RECORD:
			midetorApplication.I.ChangeAppState( this, midetorDefine.LEVEL__MY_SPACE__RECORD );
			break;
		case LEVEL_NEXT.MY_SPACE_REPLAY:
			midetorApplication.I.ChangeAppState( this, midetorDefine.LEVEL__MY_SPACE__REPLAY );
			break;
		case LEVEL_NEXT.MY_SPACE_MYSKIN:
			// MY_SPACE_MYSKIN stays on this page by going back to LIVE.
			ChangeObjState( ( int )STATE.ST_LIVE );
			break;
		}
	}
}
