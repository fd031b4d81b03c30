/*
 * Shows the difficulty choice screen and routes the player onward. Initialize unlocks Normal after
 * at least one Easy play or a viewed tutorial, and Hard after at least one Normal play; a locked
 * level shows its lock mesh and gets its button forced off and untouchable. st_live polls the
 * buttons on each update, storing the chosen difficulty and the target scene, and st_live_out maps
 * that target to an application level.
 */
using UnityEngine;


public class scnSelectDifficulty_Master : midetorUnity
{
	public midetorSceneSystem sceneSystem;

	public midetorUIButtonController buttonBack;
	public midetorUIButtonController buttonPoint;

	public midetorUIButtonController buttonTutorial;

	// 난이도 버튼
	public midetorUIButtonController buttonEasy;
	public midetorUIButtonController buttonNormal;
	public midetorUIButtonController buttonHard;

	// 잠금 처리
	public midetorMeshController lockNormal;
	public midetorMeshController lockHard;

	// 오픈 여부
	bool m_bOpenNormal;
	bool m_bOpenHard;
	
	// State
	private enum STATE
	{
		ST_LIVE,
		ST_LIVE_OUT,
	}

	// Event
	private enum NEXT_SCENE
	{
		MAIN_MENU,
		POINT_SHOP,
		TUTORIAL,
		SELECT_MUSIC,
	}

	// NEXT
	NEXT_SCENE m_nextScene;

	protected override void Initialize()
	{


		AddState((int)STATE.ST_LIVE,		new STATE_FUNC(st_live));
		AddState((int)STATE.ST_LIVE_OUT,	new STATE_FUNC(st_live_out));

		// 쉬움 난이도에서 1판 이상 한 경우은 일반을 연다
		if ( midetorFileSaveData.I.GetNumPlay(BMS_DIFFICULTY.EASY) > 0 || midetorFileSaveData.I.IsViewTutorial() )
		{
			// Viewing the tutorial also opens Normal, even with zero Easy plays.
			m_bOpenNormal = true;
		}

		// 일반 난이도에서 1판 이상 한 경우 어려움을 연다.
		if ( midetorFileSaveData.I.GetNumPlay(BMS_DIFFICULTY.NORMAL) > 0 )
		{
			m_bOpenHard = true;
		}

		// 일반 난이도에 대한 처리
		if ( m_bOpenNormal )
		{
			lockNormal.Hide();
		}
		else
		{
			lockNormal.Show();
			// Off only sets the button's look; SetTouchDisable is what stops a locked level from
			// being picked.
			buttonNormal.Off();						// 강제 Off
			buttonNormal.SetTouchDisable();			// 강제 터치 비활성화
		}

		// 어굥미 난이도에 대한 처리
		if ( m_bOpenHard )
		{
			lockHard.Hide();
		}
		else
		{
			lockHard.Show();
			buttonHard.Off();						// 강제 Off
			buttonHard.SetTouchDisable();			// 강제 터치 비활성화
		}

		// 소지 포인트에 대한 처리
		buttonPoint.SetNumber(midetorFileSaveData.I.USER_NOTE);

		// Start
		SetStartState((int)STATE.ST_LIVE);
	}

	private void st_live()
	{
		// The else-if chain handles at most one released button per update, checked in this order,
		// so Back wins if two are released together.
		if ( buttonBack.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			m_nextScene = NEXT_SCENE.MAIN_MENU;
			ChangeObjState((int)STATE.ST_LIVE_OUT);
		}
		else if ( buttonPoint.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			m_nextScene = NEXT_SCENE.POINT_SHOP;
			ChangeObjState((int)STATE.ST_LIVE_OUT);
		}
		else if ( buttonTutorial.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			m_nextScene = NEXT_SCENE.TUTORIAL;
			ChangeObjState((int)STATE.ST_LIVE_OUT);
		}
		else if ( buttonEasy.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			// The difficulty is stored before leaving, so the music selection level can read it.
			midetorGameData.I.SetCurrentBMSDifficulty(BMS_DIFFICULTY.EASY);

			m_nextScene = NEXT_SCENE.SELECT_MUSIC;
			ChangeObjState((int)STATE.ST_LIVE_OUT);
		}
		else if ( buttonNormal.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			midetorGameData.I.SetCurrentBMSDifficulty(BMS_DIFFICULTY.NORMAL);

			m_nextScene = NEXT_SCENE.SELECT_MUSIC;
			ChangeObjState((int)STATE.ST_LIVE_OUT);
		}
		else if ( buttonHard.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			midetorGameData.I.SetCurrentBMSDifficulty(BMS_DIFFICULTY.HARD);

			m_nextScene = NEXT_SCENE.SELECT_MUSIC;
			ChangeObjState((int)STATE.ST_LIVE_OUT);
		}
	}

	private void st_live_out()
	{
		if ( m_bFirstFrame )
		{
			// Each NEXT_SCENE value maps to exactly one level constant.
			switch ( m_nextScene )
			{
				case NEXT_SCENE.MAIN_MENU:
				{
					midetorApplication.I.ChangeAppState(this, midetorDefine.LEVEL__MAIN_MENU);
				}
				break;

				case NEXT_SCENE.POINT_SHOP:
				{
					midetorApplication.I.ChangeAppState(this, midetorDefine.LEVEL__SHOP__POINT);
				}
				break;

				case NEXT_SCENE.SELECT_MUSIC:
				{
					midetorApplication.I.ChangeAppState(this, midetorDefine.LEVEL__SELECT_MUSIC);
				}
				break;

				case NEXT_SCENE.TUTORIAL:
				{
					midetorApplication.I.ChangeAppState(this, midetorDefine.LEVEL__TUTORIAL);
				}
				break;
			}
		}
	}
}
