/*
 * Implements a slider: a knob button is placed between two tag endpoints by a value from 0 to 100,
 * and touches on a separate area button drive that value. Each live frame reads the area's touch
 * state. While it is DOWN or PRESS, the touch's screen position is projected into the world,
 * mapped to a value, the knob is moved and switched on. When the touch ends, the knob is switched
 * off.
 */
using UnityEngine;

public class rsqUIDragedButtonController : rsqUnity
{
	private enum STATE
	{
		ST_LIVE
	}

	public rsqTagController[] dragRangePos = new rsqTagController[2];

	public float initValue = 50f;

	public rsqUIButtonController draggedButton;

	public rsqUIButtonController draggedArea;

	public bool isVertical;

	public bool initOn;

	private float m_value;

	private bool m_bTouching;

	private Vector3 m_posTouchWorld;

	protected override void Initialize()
	{
		if (initOn)
		{
			draggedButton.On();
		}
		else
		{
			draggedButton.Off();
		}
		m_value = initValue;
		SetPosByValue();
		AddState(0, st_live);
		SetStartState(0);
	}

	private void st_live()
	{
		if (!m_bTouching)
		{
			if (draggedArea.GetButtonTouchState() == TOUCH_STATE.DOWN || draggedArea.GetButtonTouchState() == TOUCH_STATE.PRESS)
			{
				m_bTouching = true;
				// The first endpoint's z is used as the depth argument for the screen-to-world
				// projection.
				m_posTouchWorld = Camera.main.ScreenToWorldPoint(new Vector3(draggedArea.GetTouchedScreenPos().x, draggedArea.GetTouchedScreenPos().y, dragRangePos[0].GetPosition().z));
				CalculateValueByTouch();
				SetPosByValue();
				draggedButton.On();
			}
		}
		else if (draggedArea.GetButtonTouchState() == TOUCH_STATE.DOWN || draggedArea.GetButtonTouchState() == TOUCH_STATE.PRESS)
		{
			m_posTouchWorld = Camera.main.ScreenToWorldPoint(new Vector3(draggedArea.GetTouchedScreenPos().x, draggedArea.GetTouchedScreenPos().y, dragRangePos[0].GetPosition().z));
			CalculateValueByTouch();
			SetPosByValue();
		}
		else
		{
			m_bTouching = false;
			draggedButton.Off();
		}
	}

	private void CalculateValueByTouch()
	{
		if (isVertical)
		{
			if (m_posTouchWorld.y < dragRangePos[0].GetPosition().y)
			{
				// Touches beyond either endpoint produce -0.1 or 100.1. SetPosByValue pins the
				// knob to that endpoint, but GetValue returns the raw out-of-range number.
				m_value = -0.1f;
			}
			else if (m_posTouchWorld.y > dragRangePos[1].GetPosition().y)
			{
				m_value = 100.1f;
			}
			else
			{
				// For example, endpoints at y 0 and 4 with a touch at y 1 give (1 − 0) × 100 / 4 =
				// 25.
				m_value = (m_posTouchWorld.y - dragRangePos[0].GetPosition().y) * 100f / (dragRangePos[1].GetPosition().y - dragRangePos[0].GetPosition().y);
			}
		}
		else if (m_posTouchWorld.x < dragRangePos[0].GetPosition().x)
		{
			m_value = -0.1f;
		}
		else if (m_posTouchWorld.x > dragRangePos[1].GetPosition().x)
		{
			m_value = 100.1f;
		}
		else
		{
			m_value = (m_posTouchWorld.x - dragRangePos[0].GetPosition().x) * 100f / (dragRangePos[1].GetPosition().x - dragRangePos[0].GetPosition().x);
		}
	}

	private void SetPosByValue()
	{
		if (m_value < 0f)
		{
			// The knob moves without moving its own touch area, since the touches come from
			// draggedArea.
			draggedButton.SetPos_WithoutTouchArea(dragRangePos[0].GetPosition());
		}
		else if (m_value > 100f)
		{
			draggedButton.SetPos_WithoutTouchArea(dragRangePos[1].GetPosition());
		}
		else
		{
			draggedButton.SetPos_WithoutTouchArea(rsqFunc.Interpolation(dragRangePos[0].GetPosition(), dragRangePos[1].GetPosition(), m_value, 100f));
		}
	}

	public void SetValue(int percent)
	{
		// Percentages outside 0 to 100 are stored as given and only clamped visually to the
		// endpoints.
		m_value = percent;
		SetPosByValue();
	}

	public float GetValue()
	{
		return m_value;
	}

	public bool IsDragging()
	{
		return m_bTouching;
	}

	public void On()
	{
		draggedButton.On();
	}

	public void Off()
	{
		draggedButton.Off();
		// Clearing the touching flag here means a touch that is still held starts a new drag on
		// the next live frame and switches the knob back on.
		m_bTouching = false;
	}

	public void SetTouchArea()
	{
		draggedArea.SetProjectTouchArea();
	}
}
