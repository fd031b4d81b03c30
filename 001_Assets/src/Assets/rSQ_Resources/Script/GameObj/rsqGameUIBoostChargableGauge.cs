/*
 * Drives the boost gauge's fill and color from the boost state. SetBoostValue is called from
 * outside with the boost value, its sub value and a fill ratio. A change of value or sub value, or
 * a boost change flagged in rsqGameData, starts an eased transition, while a change to the ratio
 * alone is applied at once. st_live runs that transition on each frame and forwards color and fill
 * to boostGaugeBody only when a flag marks them as changed.
 */
using UnityEngine;
public class rsqGameUIBoostChargableGauge : rsqUnity {
	
	
	private enum STATE {
		ST_LIVE		= 0,
		ST_LIVE_OUT	= 1,
	}
	
	//property
	public rsqGameUIGaugeChargable boostGaugeBody;
	
	/// <summary>
	/// When false, the transition leaves the colors alone and only the fill animates, so colors can
	/// be set through SetBarColor_External instead.
	/// </summary>
	public bool isAutoColorChanged = true;
	
	public Color colorCharge_X1 = new Color(0.6f, 0.5f, 0.0f, 1.0f);
	public Color colorCharge_X2 = new Color(0.7f, 0.3f, 0.0f, 1.0f);
	public Color colorCharge_X3 = new Color(0.8f, 0.2f, 0.0f, 1.0f);
	public Color colorCharge_X4 = new Color(0.9f, 0.0f, 0.0f, 1.0f);
	public Color colorCharge_X5 = new Color(1.0f, 0.0f, 0.0f, 1.0f);
	public Color colorUsingBoost = new Color(1.0f, 1.0f, 0.0f, 1.0f);
	
	
	public float maxUVRatio = 1.0f;
	public float minUVRatio = 0.0f;
	
	public float gaugeChangeStepTime = 0.3f;
	public float gaugeChangeStepAcc = -1f;
	public float gaugeChangeUseTime = 0.2f;
	public float gaugeChangeUseAcc = -1f;
	
	
	private float m_curGaugeRatio;
	private Color m_curColor_Progress = Color.white;
	private Color m_curColor_BG = Color.white;
	private bool m_bChangeAni;
	private float m_tChangeAni;
	private float m_tChangeAniLength;
	private float m_accChangeAni;
	private float m_gaugeRatio_Prev;
	private float m_gaugeRatio_Next;
	private Color m_color_Progress_Prev;
	private Color m_color_Progress_Next;
	private Color m_color_BG_Prev;
	private Color m_color_BG_Next;
	/// <summary>
	/// Dirty flags that limit SetColor and SetGaugePercent calls to frames where the value changed.
	/// </summary>
	private bool m_bUpdate_Color;
	private bool m_bUpdate_GaugeRatio;
	
	private BOOST_VALUE m_boostValue;
	private BOOST_VALUE_SUB m_boostValueSub;
	
	protected override void Initialize ()
	{
		AddState((int)STATE.ST_LIVE, st_live);
		AddState((int)STATE.ST_LIVE_OUT, st_live_out);
		SetStartState((int)STATE.ST_LIVE);
	}
	
	private void st_live()
	{
		// First-frame reset: a transition requested before this point is cancelled, and the gauge
		// starts empty with the X1 color.
		if(m_bFirstFrame)
		{
			m_bUpdate_Color = true;
			m_bUpdate_GaugeRatio = true;
			m_bChangeAni = false;
			m_curGaugeRatio = 0f;
			m_tChangeAniLength = 0f;
			m_accChangeAni = 0f;
			m_curColor_Progress = colorCharge_X1;
		}
		
		if(m_bChangeAni)
		{
			m_tChangeAni += Time.deltaTime;
			// Colors and fill ease over m_tChangeAniLength with the acceleration chosen in
			// SetBoostValue; when the time runs out, they snap to their targets and the animation
			// ends.
			if(m_tChangeAni < m_tChangeAniLength)
			{
				if(isAutoColorChanged)
				{
					m_curColor_BG = rsqFunc.Interpolation_Acc(m_color_BG_Prev, m_color_BG_Next, m_tChangeAni, m_tChangeAniLength, m_accChangeAni);
					m_curColor_Progress = rsqFunc.Interpolation_Acc(m_color_Progress_Prev, m_color_Progress_Next, m_tChangeAni, m_tChangeAniLength, m_accChangeAni);
				}
				m_curGaugeRatio = rsqFunc.Interpolation_Acc(m_gaugeRatio_Prev, m_gaugeRatio_Next, m_tChangeAni, m_tChangeAniLength, m_accChangeAni);
			}
			else
			{
				if(isAutoColorChanged)
				{
					m_curColor_BG = m_color_BG_Next;
					m_curColor_Progress = m_color_Progress_Next;
				}
				m_curGaugeRatio = m_gaugeRatio_Next;
				m_tChangeAni = 0f;
				m_bChangeAni = false;
			}
			
			m_bUpdate_Color = true;
			m_bUpdate_GaugeRatio = true;
		}
		
		if(m_bUpdate_Color && isAutoColorChanged)
		{
			boostGaugeBody.SetColor(m_curColor_Progress);
			m_bUpdate_Color = false;
		}
		
		if(m_bUpdate_GaugeRatio)
		{
			// With the default ratios (max 1, min 0), this passes m_curGaugeRatio through
			// unchanged; for example, 0.4 stays 0.4.
			boostGaugeBody.SetGaugePercent((maxUVRatio - minUVRatio)*m_curGaugeRatio + minUVRatio *100f);
			
			m_bUpdate_GaugeRatio = false;
		}
	}
	
	private void st_live_out()
	{
	}
	
	
	public void SetBoostValue(BOOST_VALUE boostValue  , BOOST_VALUE_SUB boostValueSub,  float boostPercent)
	{
		// The target ratio is stored whenever it differs, even during a transition, so the
		// transition ends at the latest value.
		if(m_gaugeRatio_Next != boostPercent)
		{
			m_gaugeRatio_Next = boostPercent;
			m_bUpdate_GaugeRatio = true;
		}
		
		// The rsqGameData check restarts the transition even when both values are unchanged, on
		// each call where it reports a change. Without any such change, a new ratio goes straight
		// into m_curGaugeRatio with no easing.
		if(m_boostValue != boostValue
		   || m_boostValueSub != boostValueSub
		   || rsqGameData.I.GetPlay_IsBoostChange())
		{
			m_boostValue = boostValue;
			m_boostValueSub = boostValueSub;
			m_bChangeAni = true;
			m_tChangeAni = 0f;
			// The transition starts from whatever is currently shown, so an interrupted one
			// continues from where it was rather than jumping.
			m_color_Progress_Prev = m_curColor_Progress;
			m_color_BG_Prev = m_curColor_BG;
			m_gaugeRatio_Prev = m_curGaugeRatio;
			
			// CHARGE levels use the step timing and their own color. USE levels use the use timing
			// and show the charge reached during use when a sub boost is available, and
			// colorUsingBoost otherwise.
			switch(m_boostValue)
			{
			case BOOST_VALUE.CHARGE_X1:
				m_color_Progress_Next = colorCharge_X1;
				m_tChangeAniLength = gaugeChangeStepTime;
				m_accChangeAni = gaugeChangeStepAcc;
				break;
			case BOOST_VALUE.CHARGE_X2:
				m_color_Progress_Next = colorCharge_X2;
				m_tChangeAniLength = gaugeChangeStepTime;
				m_accChangeAni = gaugeChangeStepAcc;
				break;
			case BOOST_VALUE.CHARGE_X3:
				m_color_Progress_Next = colorCharge_X3;
				m_tChangeAniLength = gaugeChangeStepTime;
				m_accChangeAni = gaugeChangeStepAcc;
				break;
			case BOOST_VALUE.CHARGE_X4:
				m_color_Progress_Next = colorCharge_X4;
				m_tChangeAniLength = gaugeChangeStepTime;
				m_accChangeAni = gaugeChangeStepAcc;
				break;
			case BOOST_VALUE.CHARGE_X5:
				m_color_Progress_Next = colorCharge_X5;
				m_tChangeAniLength = gaugeChangeStepTime;
				m_accChangeAni = gaugeChangeStepAcc;
				break;
			case BOOST_VALUE.USE_X2:
				if(rsqGameData.I.GetPlay_IsSubBoostAvailable())
					SetSubBoostColor();
				else
					m_color_Progress_Next = colorUsingBoost;
				
				m_tChangeAniLength = gaugeChangeUseTime;
				m_accChangeAni = gaugeChangeUseAcc;
				break;
			case BOOST_VALUE.USE_X3:
				if(rsqGameData.I.GetPlay_IsSubBoostAvailable())
					SetSubBoostColor();
				else
					m_color_Progress_Next = colorUsingBoost;
				
				m_tChangeAniLength = gaugeChangeUseTime;
				m_accChangeAni = gaugeChangeUseAcc;
				break;
			case BOOST_VALUE.USE_X4:
				if(rsqGameData.I.GetPlay_IsSubBoostAvailable())
					SetSubBoostColor();
				else
					m_color_Progress_Next = colorUsingBoost;
				
				m_tChangeAniLength = gaugeChangeUseTime;
				m_accChangeAni = gaugeChangeUseAcc;
				break;
			case BOOST_VALUE.USE_X5:
				if(rsqGameData.I.GetPlay_IsSubBoostAvailable())
					SetSubBoostColor();
				else
					m_color_Progress_Next = colorUsingBoost;
				
				m_tChangeAniLength = gaugeChangeUseTime;
				m_accChangeAni = gaugeChangeUseAcc;
				break;
			}
		}
		else if(m_bUpdate_GaugeRatio)
			m_curGaugeRatio = boostPercent;
	}
	
	/// <summary>
	/// Maps the sub value's CHARGE_IN_USING level to the matching charge color; any other sub value
	/// falls back to colorUsingBoost.
	/// </summary>
	private void SetSubBoostColor()
	{
		switch(m_boostValueSub)
		{
		case BOOST_VALUE_SUB.CHARGE_IN_USING_X1:
			m_color_Progress_Next = colorCharge_X1;
			break;
		case BOOST_VALUE_SUB.CHARGE_IN_USING_X2:
			m_color_Progress_Next = colorCharge_X2;
			break;
		case BOOST_VALUE_SUB.CHARGE_IN_USING_X3:
			m_color_Progress_Next = colorCharge_X3;
			break;
		case BOOST_VALUE_SUB.CHARGE_IN_USING_X4:
			m_color_Progress_Next = colorCharge_X4;
			break;
		case BOOST_VALUE_SUB.CHARGE_IN_USING_X5:
			m_color_Progress_Next = colorCharge_X5;
			break;
		default:
			m_color_Progress_Next = colorUsingBoost;
			break;
		}
	}
	
	/// <summary>
	/// Sets the gauge color directly; with isAutoColorChanged on, the next color update from
	/// st_live overwrites it.
	/// </summary>
	public void SetBarColor_External(Color changeColor)
	{
		boostGaugeBody.SetColor(changeColor);
	}
}
