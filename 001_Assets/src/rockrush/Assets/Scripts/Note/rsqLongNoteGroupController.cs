/*
 * Groups long notes under one transform. StartEffect, StartLive and EndEffect forward to every
 * rsqLongNoteController found under it, and st_live destroys the group once it has no child
 * transforms left.
 */
using UnityEngine;

public class rsqLongNoteGroupController : rsqUnity
{
	private enum STATE
	{
		ST_LIVE, ST_LIVE_OUT
	}


	protected override void Initialize()
	{
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));

		SetStartState((int)STATE.ST_LIVE);
	}

	private void st_live()
	{
		// childCount counts direct children only, so the group leaves ST_LIVE once the last of
		// them is gone.
		if (m_transform.childCount == 0)
		{
			ChangeObjState((int)STATE.ST_LIVE_OUT);
		}
	}

	private void st_live_out()
	{
		DestroyMySelf();
	}

	public void StartEffect(float tArriveFromNow)
	{
		// GetComponentsInChildren also searches this object itself and, by default, skips inactive
		// objects.
		rsqLongNoteController[] notes = gameObject.GetComponentsInChildren<rsqLongNoteController>();

		foreach (rsqLongNoteController note in notes)
		{
			note.StartEffect(tArriveFromNow);
		}
	}

	public void StartLive()
	{
		rsqLongNoteController[] notes = gameObject.GetComponentsInChildren<rsqLongNoteController>();

		foreach (rsqLongNoteController note in notes)
		{
			note.StartLive();
		}
	}

	public void EndEffect()
	{
		rsqLongNoteController[] notes = gameObject.GetComponentsInChildren<rsqLongNoteController>();

		foreach (rsqLongNoteController note in notes)
		{
			note.EndEffect();
		}
	}
}
