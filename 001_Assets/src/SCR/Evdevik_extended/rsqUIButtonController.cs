/*
 * Implements a touch button with on and off visuals, each a static mesh and/or a flipbook, plus
 * optional text and number meshes. Every frame in the live state it asks rsqInput for a touch
 * inside its touch area and turns the result into a touch state that other code reads through
 * GetButtonTouchState. Depending on its flags it also switches on and off, plays a sound, scales
 * up while held and blinks a text cursor while on. The touch area is built lazily from
 * touchAreaSize, expressed as a percentage of the screen height.
 */
using UnityEngine;

public class rsqUIButtonController : rsqUnity
{
	private enum STATE
	{
		ST_LIVE_IN,
		ST_LIVE
	}

	public rsqMeshController button_On;

	public rsqMeshController button_Off;

	public rsqSubTextureAnimationController button_On_Ani;

	public rsqSubTextureAnimationController button_Off_Ani;

	public rsq3DTextController text;

	public bool isShowTextCursor;

	public rsq3DNumberController numberMesh;

	private bool m_bOn;

	private float m_tShowTextCursor;

	/// <summary>
	/// The blink cycle is 1.4 s: the cursor is shown after half the cycle and hidden again at the
	/// end.
	/// </summary>
	private float m_tShowTextCursor_Length = 1.4f;

	private bool m_bShowTextCursor;

	public bool autoON_OFF_Trigger;

	public bool triggerRemained;

	public Vector2 touchAreaSize = Vector2.zero;

	public TOUCH_AREA_TYPE touchAreaType;

	public int buttonIndex;

	protected rsqTouchData m_touchAreaData;

	/// <summary>
	/// Records that the touch began with a DOWN on this button, so PRESS and UP are only reported
	/// after a DOWN was seen here.
	/// </summary>
	protected bool m_bTouchDownValid;

	private bool m_bTouchable = true;

	private Vector2 m_touchPos = Vector2.zero;

	public bool isDownScaleEvent;

	public float downScaleSize = 1.2f;

	protected Vector3 m_orgScale;

	public rsqSoundController soundEffect;

	public bool isAbleUPByRollOut;

	public bool isLockWhenLoaded;

	protected override void Initialize()
	{
		if (isLockWhenLoaded)
		{
			m_bTouchable = false;
		}
		if (button_On != null)
		{
			button_On.Hide();
		}
		if (button_Off != null)
		{
			button_Off.Show();
		}
		if (button_On_Ani != null)
		{
			button_On_Ani.Hide();
			button_On_Ani.Stop();
		}
		if (button_Off_Ani != null)
		{
			button_Off_Ani.Play();
			button_Off_Ani.Show();
		}
		if (text != null)
		{
			text.Show();
		}
		if (m_touchAreaData == null)
		{
			if (touchAreaType == TOUCH_AREA_TYPE.RECT)
			{
				// Sizes are percentages of the screen height. For example, an x of 10 at a screen
				// height of 720 gives 72 for a rect, and the circle form uses half of that, 36.
				m_touchAreaData = new rsqTouchData(base.transform.position, buttonIndex, touchAreaSize.x * rsqDefine.SCREEN_HEIGHT / 100f, touchAreaSize.y * rsqDefine.SCREEN_HEIGHT / 100f);
			}
			else
			{
				m_touchAreaData = new rsqTouchData(base.transform.position, buttonIndex, touchAreaSize.x * rsqDefine.SCREEN_HEIGHT * 0.5f / 100f);
			}
		}
		m_orgScale = base.transform.localScale;
		AddState(0, st_live_in);
		AddState(1, st_live);
		// The button starts directly in the live state; the live-in state only forwards to it.
		SetStartState(1);
	}

	private void st_live_in()
	{
		ChangeObjState(1);
	}

	private void st_live()
	{
		if (m_bFirstFrame)
		{
			if (button_On != null)
			{
				button_On.Hide();
			}
			if (button_Off != null)
			{
				button_Off.Show();
			}
			if (button_On_Ani != null)
			{
				button_On_Ani.Hide();
				button_On_Ani.Stop();
			}
			if (button_Off_Ani != null)
			{
				button_Off_Ani.Play();
				button_Off_Ani.Show();
			}
			if (text != null)
			{
				text.Show();
			}
			if (numberMesh != null)
			{
				numberMesh.Show();
			}
			// Re-syncs the touch area with the transform each time the live state is entered.
			m_touchAreaData.SetWorldPosition(m_transform.position);
		}
		if (m_bTouchable)
		{
			rsqTouch touch = rsqInput.I.IsHit_InScreen(m_touchAreaData);
			if (touch != null)
			{
				// DOWN is always accepted. Any other touch state is ignored unless a DOWN on this
				// button came first.
				if (touch.CURRENT_STATE == TOUCH_STATE.DOWN)
				{
					m_bTouchDownValid = true;
					m_stTouch = TOUCH_STATE.DOWN;
					m_touchPos = touch.CURRENT_POS;
					if (autoON_OFF_Trigger)
					{
						On();
					}
					if (soundEffect != null)
					{
						soundEffect.Play();
					}
				}
				else if (!m_bTouchDownValid)
				{
					// A touch that slid in from outside produces no state and switches an auto
					// trigger off.
					m_stTouch = TOUCH_STATE.NUM__ACTIVED_STATE;
					if (autoON_OFF_Trigger && !triggerRemained)
					{
						Off();
					}
				}
				else if (touch.CURRENT_STATE == TOUCH_STATE.PRESS)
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
				}
				else
				{
					m_bTouchDownValid = false;
					m_stTouch = TOUCH_STATE.NUM__ACTIVED_STATE;
					if (autoON_OFF_Trigger && !triggerRemained)
					{
						Off();
					}
				}
			}
			else
			{
				// A held touch that leaves the area counts as a release (UP) only when
				// isAbleUPByRollOut is set; otherwise it is cancelled.
				if (m_bTouchDownValid)
				{
					m_bTouchDownValid = false;
					if (isAbleUPByRollOut)
					{
						m_stTouch = TOUCH_STATE.UP;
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
				// Without triggerRemained, an auto trigger turns off on any frame with no touch.
				// After an UP the button therefore stays on for that frame and turns off on the
				// next.
				if (autoON_OFF_Trigger && !triggerRemained)
				{
					Off();
				}
			}
			if (isDownScaleEvent)
			{
				if (m_stTouch == TOUCH_STATE.DOWN || m_stTouch == TOUCH_STATE.PRESS)
				{
					// Scaling from m_orgScale, captured at Initialize, keeps repeated frames from
					// compounding the scale.
					base.transform.localScale = m_orgScale * downScaleSize;
				}
				else
				{
					base.transform.localScale = m_orgScale;
				}
			}
		}
		if (!(text != null) || !m_bOn || !isShowTextCursor)
		{
			return;
		}
		// For example, once the timer passes 0.7 s the cursor is shown, and past 1.4 s it is
		// hidden and the timer resets.
		m_tShowTextCursor += Time.deltaTime;
		if (m_tShowTextCursor > m_tShowTextCursor_Length)
		{
			if (m_bShowTextCursor)
			{
				m_tShowTextCursor = 0f;
				m_bShowTextCursor = false;
				text.SetTextCursor(false);
			}
		}
		else if (m_tShowTextCursor > m_tShowTextCursor_Length / 2f && !m_bShowTextCursor)
		{
			m_bShowTextCursor = true;
			text.SetTextCursor(true);
		}
	}

	public void InitTouchState()
	{
		m_stTouch = TOUCH_STATE.NUM__ACTIVED_STATE;
	}

	public void On()
	{
		// On and Off do nothing when the button is already in that state, and both restart the
		// cursor blink hidden.
		if (!m_bOn)
		{
			m_bOn = true;
			if (button_Off != null)
			{
				button_Off.Hide();
			}
			if (button_Off_Ani != null)
			{
				button_Off_Ani.Hide();
				button_Off_Ani.Stop();
			}
			if (button_On != null)
			{
				button_On.Show();
			}
			if (button_On_Ani != null)
			{
				button_On_Ani.Play();
				button_On_Ani.Show();
			}
			m_tShowTextCursor = 0f;
			m_bShowTextCursor = false;
			if (text != null)
			{
				text.SetTextCursor(false);
			}
		}
	}

	public void Off()
	{
		if (m_bOn)
		{
			m_bOn = false;
			if (button_On != null)
			{
				button_On.Hide();
			}
			if (button_On_Ani != null)
			{
				button_On_Ani.Hide();
				button_On_Ani.Stop();
			}
			if (button_Off != null)
			{
				button_Off.Show();
			}
			if (button_Off_Ani != null)
			{
				button_Off_Ani.Play();
				button_Off_Ani.Show();
			}
			m_tShowTextCursor = 0f;
			m_bShowTextCursor = false;
			if (text != null)
			{
				text.SetTextCursor(false);
			}
		}
	}

	public bool IsOn()
	{
		return m_bOn;
	}

	public void Hide()
	{
		if (button_On != null)
		{
			button_On.Hide();
		}
		if (button_On_Ani != null)
		{
			button_On_Ani.Hide();
			button_On_Ani.Stop();
		}
		if (button_Off != null)
		{
			button_Off.Hide();
		}
		if (button_Off_Ani != null)
		{
			button_Off_Ani.Hide();
			button_Off_Ani.Stop();
		}
		if (text != null)
		{
			text.Hide();
		}
	}

	public void Show()
	{
		// Flipping m_bOn first lets the guarded On or Off call actually re-apply the visuals for
		// the current state.
		if (m_bOn)
		{
			m_bOn = false;
			On();
		}
		else
		{
			m_bOn = true;
			Off();
		}
		if (text != null)
		{
			text.Show();
		}
	}

	public void SetText(string strText)
	{
		if (text != null)
		{
			text.SetText(strText);
		}
	}

	public string GetText()
	{
		if (text != null)
		{
			return text.GetText();
		}
		return string.Empty;
	}

	public void SetNumber(int number)
	{
		if (numberMesh != null)
		{
			numberMesh.SetNumber(number);
		}
	}

	public int GetNumber()
	{
		if (numberMesh != null)
		{
			return numberMesh.GetNumber();
		}
		return 0;
	}

	public void SetAlpha(float alpha)
	{
		// Only visible parts receive the alpha, so the hidden variant keeps its previous alpha.
		if (button_On != null && button_On.IsVisible())
		{
			button_On.SetAlpha(alpha);
		}
		if (button_On_Ani != null && button_On_Ani.IsVisible())
		{
			button_On_Ani.SetAlpha(alpha);
		}
		if (button_Off != null && button_Off.IsVisible())
		{
			button_Off.SetAlpha(alpha);
		}
		if (button_Off_Ani != null && button_Off_Ani.IsVisible())
		{
			button_Off_Ani.SetAlpha(alpha);
		}
	}

	public TOUCH_STATE GetButtonTouchState()
	{
		return m_stTouch;
	}

	public void SetTouchEnable()
	{
		m_bTouchable = true;
	}

	public void SetTouchDisable()
	{
		m_bTouchable = false;
	}

	public void SetPos(Vector3 pos)
	{
		if (m_transform == null)
		{
			m_transform = base.transform;
		}
		m_transform.Translate(pos - m_transform.position, Space.World);
		if (m_touchAreaData == null)
		{
			if (touchAreaType == TOUCH_AREA_TYPE.RECT)
			{
				m_touchAreaData = new rsqTouchData(base.transform.position, buttonIndex, touchAreaSize.x * rsqDefine.SCREEN_HEIGHT / 100f, touchAreaSize.y * rsqDefine.SCREEN_HEIGHT / 100f);
			}
			else
			{
				m_touchAreaData = new rsqTouchData(base.transform.position, buttonIndex, touchAreaSize.x * rsqDefine.SCREEN_HEIGHT * 0.5f / 100f);
			}
		}
		m_touchAreaData.SetWorldPosition(m_transform.position);
	}

	public void SetPos_WithoutTouchArea(Vector3 pos)
	{
		if (m_transform == null)
		{
			m_transform = base.transform;
		}
		// Creates the touch area if it is missing but does not move it, so it stays where it was
		// until SetProjectTouchArea or SetPos syncs it.
		if (m_touchAreaData == null)
		{
			if (touchAreaType == TOUCH_AREA_TYPE.RECT)
			{
				m_touchAreaData = new rsqTouchData(base.transform.position, buttonIndex, touchAreaSize.x * rsqDefine.SCREEN_HEIGHT / 100f, touchAreaSize.y * rsqDefine.SCREEN_HEIGHT / 100f);
			}
			else
			{
				m_touchAreaData = new rsqTouchData(base.transform.position, buttonIndex, touchAreaSize.x * rsqDefine.SCREEN_HEIGHT * 0.5f / 100f);
			}
		}
		m_transform.Translate(pos - m_transform.position, Space.World);
	}

	public void SetProjectTouchArea()
	{
		if (m_transform == null)
		{
			m_transform = base.transform;
		}
		if (m_touchAreaData == null)
		{
			if (touchAreaType == TOUCH_AREA_TYPE.RECT)
			{
				m_touchAreaData = new rsqTouchData(base.transform.position, buttonIndex, touchAreaSize.x * rsqDefine.SCREEN_HEIGHT / 100f, touchAreaSize.y * rsqDefine.SCREEN_HEIGHT / 100f);
			}
			else
			{
				m_touchAreaData = new rsqTouchData(base.transform.position, buttonIndex, touchAreaSize.x * rsqDefine.SCREEN_HEIGHT * 0.5f / 100f);
			}
		}
		m_touchAreaData.SetWorldPosition(m_transform.position);
	}

	public Vector2 GetTouchedScreenPos()
	{
		return m_touchPos;
	}
}
