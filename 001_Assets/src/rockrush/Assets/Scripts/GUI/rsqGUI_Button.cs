/*
 * Turns hit tests against the rsqGUIBaseController on the same object into a per-button touch
 * status. Initialize registers two state functions and may hide the button. st_live_in then copies
 * isTouchable into the base controller once. After that, st_live polls rsqInput each frame,
 * tracking the touch phase and position and moving m_stButtonTouch through first touch, release,
 * second touch and second release. On and Off move a three-level on state, restyle text and
 * visibility when enabled, and cascade to childButton. Callers poll GetButtonTouchStatus or
 * IsButtonStatusUp and clear it with InitButtonTouchStatus, while Lock, Hide and Show decide
 * whether st_live reads touches at all.
 */
using UnityEngine;

public class rsqGUI_Button : rsqUnity
{
	/// <summary>
	/// When set, st_live calls On and Off itself as a finger goes down, slides off or is cancelled,
	/// and the down sound can play.
	/// </summary>
	public bool	autoON_OFF_Trigger = false;
	/// <summary>
	/// With autoON_OFF_Trigger, a cancelled or lifted touch calls On(false) and keeps the button
	/// selected instead of turning it off.
	/// </summary>
	public bool triggerRemained = false;
	/// <summary>
	/// Lets a finger that slides off the button after a valid down count as a release.
	/// </summary>
	public bool isAbleUPByRollOut = false;

	public bool isTouchable = true;
	public bool hideFirst = true;

	public bool isOnShowAndOffHide = false;
	public bool isTextColorEvent = false;
	public Color textColor_Normal = Color.white;
	public Color textColor_Press = Color.white;
	public Color textColor_Selected = Color.white;

	public rsqGUI_Button[] childButton;

	public rsqSoundController soundDownEvent;

	private enum STATE
	{
		ST_LIVE_IN, ST_LIVE
	};

	/// <summary>
	/// Set by Show and Hide, including the Hide call inside Initialize; once true, st_live_in no
	/// longer overwrites touchability from isTouchable.
	/// </summary>
	private bool m_bHideModifiedExternal = false;
	private enum GUI_BUTTON_STATE
	{
		OFF, ON, ON_AND_TOUCH
	};
	private GUI_BUTTON_STATE m_stOn = GUI_BUTTON_STATE.OFF;
	/// <summary>
	/// Only a DOWN that hit this button makes later PRESS and UP phases count.
	/// </summary>
	private bool m_bTouchDownValid = false;

	private BUTTON_TOUCH_STATUS m_stButtonTouch = BUTTON_TOUCH_STATUS.OFF;

	private rsqGUIBaseController m_baseGUI;

	private bool	m_bTouchable = true;
	private Vector2 m_touchPos = Vector2.zero;

	protected override void Initialize()
	{
		m_baseGUI = GetComponent<rsqGUIBaseController>();
		if (m_baseGUI != null)
		{
			m_baseGUI.SetTouchable(isTouchable);
		}

		AddState((int)STATE.ST_LIVE_IN, new STATE_FUNC(st_live_in));
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));

		// Skipped when Show or Hide ran before Initialize, so an earlier external choice of
		// visibility wins. Off(true) forces the off visuals even though m_stOn already starts at
		// OFF.
		if (hideFirst && m_bHideModifiedExternal == false)
		{
			Hide(false);
			Off(true);
		}

		SetStartState((int)STATE.ST_LIVE_IN);
	}

	private void st_live_in()
	{
		if (m_bHideModifiedExternal == false)
		{
			m_bTouchable = isTouchable;
			if (m_baseGUI == null)
			{
				m_baseGUI = GetComponent<rsqGUIBaseController>();
			}
			if (m_baseGUI != null)
			{
				m_baseGUI.SetTouchable(isTouchable);
			}
		}

		ChangeObjState((int)STATE.ST_LIVE);
	}

	private void st_live()
	{
		if (m_bTouchable && m_baseGUI != null && m_bLock == false)
		{
			if (rsqInput.I.GetTouchCount() > 0)
			{
				rsqTouch touch = rsqInput.I.IsHit_InGUI(m_baseGUI);
				if (touch != null)
				{
					if (touch.CURRENT_STATE == TOUCH_STATE.DOWN)
					{
						m_bTouchDownValid = true;
						m_stTouch = TOUCH_STATE.DOWN;
						m_touchPos = touch.CURRENT_POS;

						if (autoON_OFF_Trigger)
						{
							On(true);
						}

						// A DOWN after a release, while the status has not been cleared yet,
						// becomes TOUCH_TWICE; the down sound plays only on the OFF to TOUCH step.
						switch (m_stButtonTouch)
						{
						case BUTTON_TOUCH_STATUS.OFF :

							if (soundDownEvent != null)
							{
								if (autoON_OFF_Trigger)
								{
									soundDownEvent.Play();
								}
							}
							m_stButtonTouch = BUTTON_TOUCH_STATUS.TOUCH;
							break;
						case BUTTON_TOUCH_STATUS.TOUCH :
							m_stButtonTouch = BUTTON_TOUCH_STATUS.TOUCH;
							break;
						case BUTTON_TOUCH_STATUS.TOUCH_UP :
						case BUTTON_TOUCH_STATUS.TOUCH_TWICE :
						case BUTTON_TOUCH_STATUS.TOUCH_TWICE_UP :
							m_stButtonTouch = BUTTON_TOUCH_STATUS.TOUCH_TWICE;
							break;
						}
					}
					else if (m_bTouchDownValid == true)
					{
						if (touch.CURRENT_STATE == TOUCH_STATE.PRESS)
						{
							m_bTouchDownValid = true;
							m_stTouch = TOUCH_STATE.PRESS;
							m_touchPos = touch.CURRENT_POS;
						}
						else if (touch.CURRENT_STATE == TOUCH_STATE.UP)
						{
							m_bTouchDownValid = false;
							m_stTouch = TOUCH_STATE.UP;
							m_touchPos = touch.CURRENT_POS;

							switch (m_stButtonTouch)
							{
							case BUTTON_TOUCH_STATUS.OFF :
								m_stButtonTouch = BUTTON_TOUCH_STATUS.OFF;
								break;
							case BUTTON_TOUCH_STATUS.TOUCH :
							case BUTTON_TOUCH_STATUS.TOUCH_UP :
								m_stButtonTouch = BUTTON_TOUCH_STATUS.TOUCH_UP;
								break;
							case BUTTON_TOUCH_STATUS.TOUCH_TWICE :
							case BUTTON_TOUCH_STATUS.TOUCH_TWICE_UP :
								m_stButtonTouch = BUTTON_TOUCH_STATUS.TOUCH_TWICE_UP;
								break;
							}
						}
						else
						{
							// Any other phase on a tracked touch cancels it and drops the
							// automatic on state back.
							m_bTouchDownValid = false;
							m_stTouch = TOUCH_STATE.NUM__ACTIVED_STATE;

							if (autoON_OFF_Trigger)
							{
								if (triggerRemained && m_stOn != GUI_BUTTON_STATE.OFF)
								{
									On(false);
								}
								else
								{
									Off();
								}
							}
						}
					}
					else
					{
						// A touch over the button that did not start here is ignored and only
						// reverts the automatic on state.
						m_stTouch = TOUCH_STATE.NUM__ACTIVED_STATE;

						if (autoON_OFF_Trigger)
						{
							if (triggerRemained && m_stOn != GUI_BUTTON_STATE.OFF)
							{
								On(false);
							}
							else
							{
								Off();
							}
						}
					}
				}
				else
				{
					// The touch is elsewhere, so a tracked press has rolled off the button.
					if (m_bTouchDownValid == true)
					{
						m_bTouchDownValid = false;

						if (isAbleUPByRollOut)
						{
							m_stTouch = TOUCH_STATE.UP;

							switch (m_stButtonTouch)
							{
							case BUTTON_TOUCH_STATUS.OFF :
								m_stButtonTouch = BUTTON_TOUCH_STATUS.OFF;
								break;
							case BUTTON_TOUCH_STATUS.TOUCH :
							case BUTTON_TOUCH_STATUS.TOUCH_UP :
								m_stButtonTouch = BUTTON_TOUCH_STATUS.TOUCH_UP;
								break;
							case BUTTON_TOUCH_STATUS.TOUCH_TWICE :
							case BUTTON_TOUCH_STATUS.TOUCH_TWICE_UP :
								m_stButtonTouch = BUTTON_TOUCH_STATUS.TOUCH_TWICE_UP;
								break;
							}
						}
						else
						{
							m_stTouch = TOUCH_STATE.NUM__ACTIVED_STATE;
						}
					}
					else
					{
						m_stTouch = TOUCH_STATE.NUM__ACTIVED_STATE;
					}

					if (autoON_OFF_Trigger)
					{
						if (m_stOn != GUI_BUTTON_STATE.OFF)
						{
							// Off clears m_stButtonTouch, so a release recorded on this frame is
							// saved and restored to stay readable.
							BUTTON_TOUCH_STATUS stButtonTouch = m_stButtonTouch;
							Off();
							if (m_stTouch == TOUCH_STATE.UP)
							{
								m_stButtonTouch = stButtonTouch;
							}
						}
					}
				}
			}
			else
			{
				// All fingers are lifted. This path does not check autoON_OFF_Trigger, and Off
				// also clears m_stButtonTouch, so a TOUCH_UP lasts only until the first frame
				// without touches unless triggerRemained keeps the button on.
				if (m_stTouch != TOUCH_STATE.NUM__ACTIVED_STATE)
				{
					m_bTouchDownValid = false;
					m_stTouch = TOUCH_STATE.NUM__ACTIVED_STATE;

					if (triggerRemained && m_stOn != GUI_BUTTON_STATE.OFF)
					{
						On(false);
					}
					else
					{
						Off();
					}
				}
			}
		}
	}

	public void InitTouchState()
	{
		m_stTouch = TOUCH_STATE.NUM__ACTIVED_STATE;
	}

	/// <summary>
	/// Moves OFF to ON_AND_TOUCH or ON, ON to ON_AND_TOUCH on a press, and ON_AND_TOUCH back to ON
	/// on a release; only leaving OFF shows the controller. Children get the same bPress even when
	/// this button did not change. Touch is re-enabled, which undoes Hide(true) but not Lock, since
	/// Lock also sets m_bLock.
	/// </summary>
	public void On(bool bPress)
	{
		m_bTouchable = true;

		switch (m_stOn)
		{
		case GUI_BUTTON_STATE.OFF :
			if (bPress)
			{
				m_stOn = GUI_BUTTON_STATE.ON_AND_TOUCH;
				if (isTextColorEvent)
				{
					m_baseGUI.SetTextColor(textColor_Press);
				}
			}
			else
			{
				m_stOn = GUI_BUTTON_STATE.ON;
				if (isTextColorEvent)
				{
					m_baseGUI.SetTextColor(textColor_Selected);
				}
			}
			if (isOnShowAndOffHide)
			{
				m_baseGUI.Show();
			}
			break;
		case GUI_BUTTON_STATE.ON :
			if (bPress)
			{
				m_stOn = GUI_BUTTON_STATE.ON_AND_TOUCH;
				if (isTextColorEvent)
				{
					m_baseGUI.SetTextColor(textColor_Press);
				}
			}
			break;
		case GUI_BUTTON_STATE.ON_AND_TOUCH :
			if (bPress == false)
			{
				m_stOn = GUI_BUTTON_STATE.ON;
				if (isTextColorEvent)
				{
					m_baseGUI.SetTextColor(textColor_Selected);
				}
			}
			break;
		}

		if (childButton != null)
		{
			foreach (rsqGUI_Button button in childButton)
			{
				button.On(bPress);
			}
		}
	}

	private bool m_bLock = false;
	public void Lock()
	{
		m_bLock = true;
		m_bTouchable = false;
	}

	public void Unlock()
	{
		m_bLock = false;
		m_bTouchable = true;
	}

	public void Off()
	{
		Off (false);
	}

	/// <summary>
	/// When the button is already OFF and not forced, visuals and children are left alone, but
	/// touchability and the button status are still reset.
	/// </summary>
	public void Off(bool bForceOff)
	{
		m_bTouchable = true;

		if (m_stOn != GUI_BUTTON_STATE.OFF || bForceOff == true)
		{
			m_stOn = GUI_BUTTON_STATE.OFF;

			if (m_baseGUI == null)
			{
				m_baseGUI = GetComponent<rsqGUIBaseController>();
			}
			if (isOnShowAndOffHide)
			{
				m_baseGUI.Hide();
			}
			if (isTextColorEvent)
			{
				m_baseGUI.SetTextColor(textColor_Normal);
			}

			if (childButton != null)
			{
				foreach (rsqGUI_Button button in childButton)
				{
					button.Off();
				}
			}
		}

		m_stButtonTouch = BUTTON_TOUCH_STATUS.OFF;
	}

	public BUTTON_TOUCH_STATUS GetButtonTouchStatus()
	{
		return (m_stButtonTouch);
	}

	/// <summary>
	/// True for either release status, first or second.
	/// </summary>
	public bool IsButtonStatusUp()
	{
		return (m_stButtonTouch == BUTTON_TOUCH_STATUS.TOUCH_UP
				||
				m_stButtonTouch == BUTTON_TOUCH_STATUS.TOUCH_TWICE_UP);
	}

	public void InitButtonTouchStatus()
	{
		m_stButtonTouch = BUTTON_TOUCH_STATUS.OFF;
	}

	public void Show()
	{
		m_bTouchable = true;

		if (m_baseGUI != null)
		{
			m_baseGUI.Show();
		}
		m_bHideModifiedExternal = true;
	}

	public void Hide(bool bLock)
	{
		m_bTouchable = (bLock == false);

		if (m_baseGUI != null)
		{
			m_baseGUI.Hide();
		}
		m_bHideModifiedExternal = true;
	}

	public rsqGUIBaseController GetBaseGUI()
	{
		return (m_baseGUI);
	}

	public Vector2 GetTouchPos()
	{
		return (m_touchPos);
	}

	public void SetTextColor_Normal(Color color)
	{
		textColor_Normal = color;
	}

	public void SetTextColor_Press(Color color)
	{
		textColor_Press = color;
	}

	public void SetTextColor_Selected(Color color)
	{
		textColor_Selected = color;
	}
}
