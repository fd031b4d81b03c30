/*
 * A slider whose body mesh moves between two tag markers according to a scroll value from 0 to 1,
 * driven by touches on areaButton. InitProcessUI and UnlockUI project the tags to screen space;
 * ProcessUI then maps the touch coordinate between those points to the value. It also switches
 * colours and scale, raises DOWN and UP events, and plays a sound on press and on release. With
 * snapping on, the value rounds to one of numSnapTag evenly spaced stops whenever the slider is
 * not touched, and SNAP_VALUE_CHANGE fires whenever the nearest stop changes. The init,
 * soft-animation and unlock hooks all clear the touch state and redraw at the current value.
 */
using UnityEngine;

public class midetorTUX_ScrollGroup : midetorTUX_GroupBase
{
	/// <summary>
	/// Indices into tagPos and m_posTag_Screen.
	/// </summary>
	private const int TAG_MIN = 0;
	private const int TAG_MAX = 1;
		
	public midetorTUX_Tag[] tagPos = new midetorTUX_Tag[2];
	public midetorTUX_Graphic bgMesh;
	public midetorTUX_Graphic bodyMesh;
	public midetorTUX_ButtonGroup areaButton;
	
	public bool isSnapToTag = true;
	public int numSnapTag = 5;

	public bool isHorizantalScroll = true;

	public Color color_BG_Normal = new Color(1, 1, 1, 1);
	public Color color_BG_Touch = new Color(1, 1, 1, 1);
	
	public Color color_Body_Normal = new Color(1, 1, 1, 1);
	public Color color_Body_Touch = new Color(1, 1, 1, 1);
	
	public bool isColorAdaptToTintColorParameter;
	public bool scaleWhenTouch = true;
	public float scale_Normal = 1.0f;
	public float scale_Touch = 1.5f;
	
	public FX_RESOURCE soundFX = FX_RESOURCE.FX_BAR;

	public bool isGlobalMenuColor;
	public bool isLockWhenLoaded;
	
	private bool m_bTouch;
	/// <summary>
	/// Screen positions of the tags, filled in by InitProcessUI and UnlockUI and used to turn a
	/// touch into a value.
	/// </summary>
	private Vector2[] m_posTag_Screen = new Vector2[2];
	private float m_scrollValue;

	public midetorTUX_ScrollGroup()
	{
	}

	protected override void InitUI()
	{
		if(isLockWhenLoaded)
		{
			LockUI();
		}

		areaButton.InitTouchState();
		
		m_bTouch = false;
		
		SetScrollMeshSetting();
		SetBodyPos(false);
		
		// One queue slot above the background means the body is drawn after it, so it appears on
		// top.
		bodyMesh.m_mat.renderQueue = bgMesh.m_mat.renderQueue + 1;

		isProcessingUI = true;
	}

	protected override void InitProcessUI()
	{
		areaButton.SetTouchAreaPosition();
		areaButton.InitTouchState();
		
		m_bTouch = false;

		SetScrollMeshSetting();
		SetBodyPos(false);

		m_posTag_Screen[TAG_MIN] = Camera.main.WorldToScreenPoint(tagPos[TAG_MIN].m_transform.position);
		m_posTag_Screen[TAG_MAX] = Camera.main.WorldToScreenPoint(tagPos[TAG_MAX].m_transform.position);
	}
	
	public override void UnlockUI()
	{
		base.UnlockUI();
		
		areaButton.SetTouchAreaPosition();
		areaButton.InitTouchState();
		
		m_posTag_Screen[TAG_MIN] = Camera.main.WorldToScreenPoint(tagPos[TAG_MIN].m_transform.position);
		m_posTag_Screen[TAG_MAX] = Camera.main.WorldToScreenPoint(tagPos[TAG_MAX].m_transform.position);
		
		m_bTouch = false;

		SetScrollMeshSetting();
		SetBodyPos(false);
	}

	protected override void ProcessUI()
	{
		// Press edge: the touch starts, so the slider switches to touch visuals, raises DOWN and
		// plays the sound.
		if(m_bTouch == false)	// 입력 중인 경우가 아님.
		{
			if(areaButton.GetButtonTouchState() == TOUCH_STATE.ON || areaButton.GetButtonTouchState() == TOUCH_STATE.PRESS)
			{
				m_bTouch = true;
				
				SetScrollMeshSetting();
				SetBodyPos(true);

				if(m_event != null)
				{
					m_event(this, SCROLL_EVENT.DOWN);
				}
				
				if(soundFX != FX_RESOURCE.NONE)
					midetorSoundManager.I.PlayFX(soundFX);
			}
		}
		else	// 입력 중인 경우임.
		{
			if(areaButton.GetButtonTouchState() == TOUCH_STATE.ON || areaButton.GetButtonTouchState() == TOUCH_STATE.PRESS)
			{
				m_bTouch = true;

				SetScrollMeshSetting();
				SetBodyPos(true);
			}
			else
			{
				// Release edge: the touch ends, so the visuals return to normal, the value snaps
				// if snapping is on, UP is raised and the sound plays.
				m_bTouch = false;
				
				SetScrollMeshSetting();
				SetBodyPos(false);
				
				if(m_event != null)
				{
					m_event(this, SCROLL_EVENT.UP);
				}

				if(soundFX != FX_RESOURCE.NONE)
					midetorSoundManager.I.PlayFX(soundFX);
			}
		}
	}

	override protected void BeforeSoftAni()
	{
		base.BeforeSoftAni();

		// Input is locked while the animation runs; AfterSoftAni unlocks it and refreshes the
		// touch area.
		LockUI();
		
		m_bTouch = false;
		
		SetScrollMeshSetting();
		SetBodyPos(false);
	}
	
	override protected void AfterSoftAni()
	{
		base.AfterSoftAni();
		
		areaButton.InitTouchState();
		areaButton.SetTouchAreaPosition();

		UnlockRender();
		UnlockUI();
		
		m_bTouch = false;

		SetScrollMeshSetting();
		SetBodyPos(false);
	}
	
	/// <summary>
	/// Chooses the normal or touch colour set from m_bTouch, applies it as a tint or as a plain
	/// colour depending on the flag, and sets the body scale only when scaleWhenTouch is on.
	/// </summary>
	private void SetScrollMeshSetting()
	{
		if(m_bTouch == false)
		{
			if(isColorAdaptToTintColorParameter)
			{
				bgMesh.SetTintColor(color_BG_Normal);
				bodyMesh.SetTintColor(color_Body_Normal);
			}
			else
			{
				bgMesh.SetColor(color_BG_Normal);
				bodyMesh.SetColor(color_Body_Normal);
			}
			
			if(scaleWhenTouch)
			{
				bodyMesh.SetScale_Relative(scale_Normal);
			}
		}
		else
		{
			if(isColorAdaptToTintColorParameter)
			{
				bgMesh.SetTintColor(color_BG_Touch);
				bodyMesh.SetTintColor(color_Body_Touch);
			}
			else
			{
				bgMesh.SetColor(color_BG_Touch);
				bodyMesh.SetColor(color_Body_Touch);
			}
			
			if(scaleWhenTouch)
			{
				bodyMesh.SetScale_Relative(scale_Touch);
			}
		}	
	}
	
	public override void ReportGlobalColorEvent()
	{
		base.ReportGlobalColorEvent();

		if(isGlobalMenuColor)
		{
			// The handler is registered only for sliders that follow the global menu colours.
			midetorApplication.I.TUX.AddGlobalColorEvent(Event_GlobalColorChange);
		}
	}
	
	/// <summary>
	/// Copies all four colours from the global set, then reapplies them straight away so the change
	/// shows without a touch.
	/// </summary>
	public void Event_GlobalColorChange(params object[] param)
	{
		color_BG_Normal = midetorApplication.I.TUX.GLOBAL_COLOR.scrollBG_Normal;
		color_BG_Touch = midetorApplication.I.TUX.GLOBAL_COLOR.scrollBG_Touch;
		color_Body_Normal = midetorApplication.I.TUX.GLOBAL_COLOR.scrollBody_Normal;	
		color_Body_Touch = midetorApplication.I.TUX.GLOBAL_COLOR.scrollBody_Touch;	
	
		SetScrollMeshSetting();
	}

	private void SetBodyPos(bool bFromTouchPos)
	{
		// The stop index is taken before the value changes so a crossing can be detected.
		int prevSnapIndex = GetSnappedIndex(m_scrollValue);
		
		if(bFromTouchPos)
		{
			if(isHorizantalScroll)
			{
				if(areaButton.TOUCH_POS.x > m_posTag_Screen[TAG_MAX].x)
				{
					m_scrollValue = 1.0f;
				}
				else if(areaButton.TOUCH_POS.x < m_posTag_Screen[TAG_MIN].x)
				{
					m_scrollValue = 0.0f;
				}
				else
				{
					// Example: tags at screen x 100 and 300 with a touch at 250 give (250 - 100) /
					// 200 = 0.75. Touches past either tag clamp to 1 or 0.
					m_scrollValue = (areaButton.TOUCH_POS.x - m_posTag_Screen[TAG_MIN].x) / (m_posTag_Screen[TAG_MAX].x - m_posTag_Screen[TAG_MIN].x);
				}
			}
			else
			{
				if(areaButton.TOUCH_POS.y > m_posTag_Screen[TAG_MAX].y)
				{
					m_scrollValue = 1.0f;
				}
				else if(areaButton.TOUCH_POS.y < m_posTag_Screen[TAG_MIN].y)
				{
					m_scrollValue = 0.0f;
				}
				else
				{
					m_scrollValue = (areaButton.TOUCH_POS.y - m_posTag_Screen[TAG_MIN].y) / (m_posTag_Screen[TAG_MAX].y - m_posTag_Screen[TAG_MIN].y);
				}
			}
		}
		
		int curSnapIndex = GetSnappedIndex(m_scrollValue);

		// This fires during a drag too, once for each change of nearest stop, but only when
		// snapping is on.
		if(prevSnapIndex != curSnapIndex)
		{
			if(isSnapToTag)
			{
				if(m_event != null)
				{
					m_event(this, SCROLL_EVENT.SNAP_VALUE_CHANGE);
				}
			}
		}
		
		if(isSnapToTag && m_bTouch == false)
		{
			// Example: numSnapTag 5 and value 0.6 give index 2, which becomes 2 / 4 = 0.5. While
			// touched, the body follows the finger freely.
			m_scrollValue = (float)GetSnappedIndex(m_scrollValue) / (float)(numSnapTag - 1);
		}

		// Needed because SetScrollValue accepts any float.
		if(m_scrollValue < 0)
			m_scrollValue = 0;
		if(m_scrollValue > 1)
			m_scrollValue = 1;
		
		bodyMesh.SetPos(midetorFunc.Interpolation(tagPos[TAG_MIN].m_transform.position, tagPos[TAG_MAX].m_transform.position, m_scrollValue, 1.0f));
	}

	private int GetSnappedIndex(float scrollValue)
	{
		// Adding 0.5 and truncating rounds a non-negative value to the nearest stop, capped at the
		// last one. Example with 5 stops: 0.1 gives 0.9, which truncates to 0; 0.2 gives 1.3,
		// which truncates to 1.
		float tmp = scrollValue * (numSnapTag - 1);
		tmp += 0.5f;	// +0.5f는 업 사이드에서 int로 형변환하는 과정을 거치기 위해.
		
		if(tmp > numSnapTag - 1)
		{
			tmp = numSnapTag - 1;
		}

		return (int)tmp;
	}

	/// <summary>
	/// With snapping on and no touch, the value snaps at once, and this can raise
	/// SNAP_VALUE_CHANGE.
	/// </summary>
	public void SetScrollValue(float scrollValue)
	{
		m_scrollValue = scrollValue;
		SetBodyPos(false);
	}
	
	public float SCROLL_VALUE
	{
		get
		{
			return m_scrollValue;
		}
	}
}
