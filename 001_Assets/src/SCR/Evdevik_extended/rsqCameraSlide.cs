/*
 * Moves a camera group along a sequence of tagged anchor transforms using the sliding behaviour of
 * rsqSlidable. Initialize_Slide passes the tag count, touch sensitivity, start index and auto-move
 * time to the base. On each adapt callback the camera is either blended between two neighbouring
 * tags or snapped onto the current one.
 */
using UnityEngine;

public class rsqCameraSlide : rsqSlidable
{
	public GameObject cameraGroup;

	public rsqTagController[] tags;

	public int startIndex;

	public float touchSense = 1f;

	public float recoveryTime = 5f;

	protected override void Initialize_Slide()
	{
		SetNumItems(tags.Length);
		SetTouchSense(touchSense);
		SetInitCursor(startIndex);
		SetAutoMoveTime(recoveryTime);
	}

	private void SetCameraTransform()
	{
		if (GetObjState() == (int)SLIDABLE_STATE.MOVE_CENTER || GetObjState() == (int)SLIDABLE_STATE.MOVE_HALF_PAGE || GetObjState() == (int)SLIDABLE_STATE.MOVE_CENTER_BY_BOUNCE)
		{
			// The integer part of the cursor picks the tag and the fraction sets the blend weight.
			// For example, a cursor of 2.25 with 4 tags blends tags 2 and 3 at 0.25, and at 3.5
			// the next index wraps to tag 0.
			int cursorIndex = (int)GetInterpolatedCursor();
			int nextIndex = cursorIndex + 1;
			if (nextIndex >= tags.Length)
			{
				nextIndex -= tags.Length;
			}
			cameraGroup.transform.position = rsqFunc.Interpolation(tags[cursorIndex].m_transform.position, tags[nextIndex].m_transform.position, GetInterpolatedCursor() - (float)cursorIndex, 1f);
			cameraGroup.transform.rotation = Quaternion.Slerp(tags[cursorIndex].m_transform.rotation, tags[nextIndex].m_transform.rotation, GetInterpolatedCursor() - (float)cursorIndex);
		}
		else
		{
			cameraGroup.transform.position = tags[GetCurrentIndex()].m_transform.position;
			cameraGroup.transform.rotation = tags[GetCurrentIndex()].m_transform.rotation;
		}
	}

	protected override void SetAdaptSlide()
	{
		SetCameraTransform();
	}
}
