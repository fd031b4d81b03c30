/*
 * Turns a boost-button release or a strong device shake into a boost activation, and slides the
 * per-level button units in and out as the boost value changes. Initialize gives each unit the
 * three tag positions and the move timing, and sets the shake threshold from the saved boost
 * sensitivity. st_live polls for input on each frame while the game is not held. SetBoostValue is
 * called from outside with the current boost value.
 */
using UnityEngine;

//***********************************************************************
//메인 버튼	,
//***********************************************************************
public class rsqGameUIBoostButton : rsqUnity {
	private enum BUTTON_MOVE_STATE
	{
		HIDE = 0,
		IN = 1,
		LIVE = 2,
		OUT = 3,
	}
	
	private enum BUTTON_POS
	{
		IN = 0,
		CENTER = 1,
		OUT = 2,
	}
	
	private enum STATE {
		ST_LIVE = 0,
	}
	
	//property
	public rsqGameTotalSystem gameBase;
	
	public rsqUIButtonController     boostButton;
	public rsqSubTextureAnimationController  boosterBoomEffect;
	
	private BOOST_VALUE m_boostValue;
	
	public rsqGameUIBoostButtonUnit[] buttonUnit = new rsqGameUIBoostButtonUnit[4];
	public rsqTagController[] buttonPos = new rsqTagController[3];
	
	public float        buttonMoveTime = 0.2f;
	public float        buttonMoveAcc = -1f;
	
	private float m_boostAcc = 1.4f;
	
	// Use this for initialization
	protected override void Initialize ()
	{
		for(int i=0;i<buttonUnit.Length;i++)
			buttonUnit[i].SetButonMoveSetting(buttonPos[0].GetPosition(), buttonPos[1].GetPosition(), buttonPos[2].GetPosition(), buttonMoveTime, buttonMoveAcc);
		
		// Threshold on the magnitude of Input.acceleration: 1.6 plus the user's sensitivity
		// setting, so a setting of 0.4 needs a shake above 2.0.
		m_boostAcc = 1.6f + rsqFileSystem.I.GetBoostSense_Float();
		//부스트 민감도 추가


		
		AddState((int)STATE.ST_LIVE, st_live);
		
		SetStartState((int)STATE.ST_LIVE);
	}
	
	// Update is called once per frame
	//부스트 버튼 입력 시 UI 반응 : 버튼 모션 + BOOST 이펙트, 게임엔 부스트 배율을 UP하게 처리
	private void st_live()
	{
		if(gameBase.IsGameHold() == false)
		{
			// Either a finished touch on the button or a shake above the threshold triggers the
			// boost.
			if((boostButton.GetButtonTouchState() == TOUCH_STATE.UP)
			   || (Input.acceleration.magnitude > m_boostAcc))
			{
				if(rsqGameData.I.IsBoostActive() == false)
				{
					// CHARGE_X1 is left out, so a boost needs at least the X2 charge level.
					if(rsqGameData.I.GetPlay_BoostValue() == BOOST_VALUE.CHARGE_X2
					   || rsqGameData.I.GetPlay_BoostValue() == BOOST_VALUE.CHARGE_X3
					   || rsqGameData.I.GetPlay_BoostValue() == BOOST_VALUE.CHARGE_X4
					   || rsqGameData.I.GetPlay_BoostValue() == BOOST_VALUE.CHARGE_X5)
					{
						// The boost value is read again after Play_UseBoost, so the switch below
						// sees the post-use value: a USE level picks its matching main color
						// event, and a CHARGE value falls back to BOOST__X1.
						rsqGameData.I.Play_UseBoost();
						
						gameBase.SYS_MAP.u_boostFX.Play();
						boosterBoomEffect.Stop();
						boosterBoomEffect.Play();
						//부스트 이펙트 플레이
						
						switch(rsqGameData.I.GetPlay_BoostValue())
						{
						case BOOST_VALUE.CHARGE_X1:
						case BOOST_VALUE.CHARGE_X2:
						case BOOST_VALUE.CHARGE_X3:
						case BOOST_VALUE.CHARGE_X4:
						case BOOST_VALUE.CHARGE_X5:
							gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X1);
							break;
						case BOOST_VALUE.USE_X2:
							gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X2);
							break;
						case BOOST_VALUE.USE_X3:
							gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X3);
							break;
						case BOOST_VALUE.USE_X4:
							gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X4);
							break;
						case BOOST_VALUE.USE_X5:
							gameBase.ChangeNextMainColor(CUBE_LIGHT_EVENT.BOOST__X5);
							break;
						}

					}
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing unless the value changed. A CHARGE level slides in the single unit at index
	/// (int)value - 1 and slides out the rest, while a USE level sends every unit out.
	/// </summary>
	public void SetBoostValue(BOOST_VALUE boostValue)
	{
		if(m_boostValue != boostValue)
		{
			m_boostValue = boostValue;
			
			int active = 0;
			int boostLevel = -1;
			
			switch(m_boostValue)
			{
			case BOOST_VALUE.CHARGE_X1:
			case BOOST_VALUE.CHARGE_X2:
			case BOOST_VALUE.CHARGE_X3:
			case BOOST_VALUE.CHARGE_X4:
			case BOOST_VALUE.CHARGE_X5:
				active = (int)m_boostValue - 1;
				break;
			case BOOST_VALUE.USE_X2:
			case BOOST_VALUE.USE_X3:
			case BOOST_VALUE.USE_X4:
			case BOOST_VALUE.USE_X5:
				active = -1;
				boostLevel = (int)m_boostValue - 5;
				break;
			}
			
			for(int i=0;i<buttonUnit.Length;i++)
			{
				if(i == active)
					buttonUnit[i].SetAniLiveIN(); //버튼 활성화
				else
					buttonUnit[i].SetAniLiveOUT(); //버튼 비활성화
			}
		}
	}
}
