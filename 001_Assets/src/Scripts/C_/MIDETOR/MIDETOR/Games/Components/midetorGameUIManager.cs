using UnityEngine;

/// <summary>
/// Holds the in-game UI widgets assigned in the inspector.
/// </summary>
public class midetorGameUIManager : midetorUnity
{
	public midetorGameUIBoostButton boostButton;	// Boost 버튼
	public midetorGameUIBoostGauge boostGauge;		// Boost 게이지
	public midetorGameUIPauseButton pauseButton;	// 퍼즈버튼
	public midetorGameUIHPGauge hpGauge;			// HP 게이지
	public midetorGameUICombo comboNumber;			// 실시간 콤보 갯수
	public midetorGameUIComboBonus comboBonusNumber;// 실시간 콤보 보너스 갯수
	public midetorGameUIScore scoreNumber;			// 점수


	enum STATE {
		ST_LIVE,
		ST_LIVE_OUT,		
	}

	/// <summary>
	/// Registers both states with the base state machine and starts in ST_LIVE.
	/// </summary>
	protected override void Initialize ()
	{
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));
		SetStartState((int)STATE.ST_LIVE);
	}

	void st_live () {
		
	}

	void st_live_out () {
		
	}
}
