/*
 * Drives a slidable list in which a pool of unit groups draws the items at a row of tag positions.
 * Initialize_Slide builds the pool from the given units or from clones of the first one.
 * UpdateListData maps each tag to a data index, then to a unit. SetAdaptSlide moves the units
 * between tags by the fractional cursor. On live-in the list loads its data and waits for the main
 * group's start callback, unless ReloadList asked to go live at once. In live, a touch or arrow
 * key starts a slide that locks the touch area and the exclusive lists, and releasing the touch
 * ends it. Subclasses supply the data through LoadUnitEvent, GetNextObject and the SlideEvent
 * hooks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class midetorTUX_SlideListAddOn : midetorSlidable
{
	/// <summary>
	/// When true, each slideUnits entry is one unit and the item count equals their number; when
	/// false, numPreloadedUnits units are built from slideUnits[0] and recycled over the data.
	/// </summary>
	public bool isFixedUnit = false;

	public int numPreloadedUnits = 8;

	public int startIndex = 0;

	public float touchSense = 1.0f;

	public float recoveryTime = 0.2f;

	public bool changeIndexInHalf = true;

	public bool automaticallySlide = false;

	public float timeAutoPreload = 2.0f;

	public FX_RESOURCE soundFX_Scroll = FX_RESOURCE.FX_SPIN_SONG;

	public bool moveReverse = false;

	public midetorTUX_MainGroup mainGroup = null;

	public midetorTUX_GroupBase slideParentGroup = null;

	public midetorTUX_GroupBase[] slideUnits = null;

	/// <summary>
	/// Slots a unit can sit in; their count is the number of visible positions, and mainCursorIndex
	/// picks the slot that shows the current index.
	/// </summary>
	public midetorTUX_Tag[] slideTagPos = null;

	public int mainCursorIndex = 0;

	public midetorTUX_ButtonGroup touchAreaButton = null;

	/// <summary>
	/// Lists locked while this one slides and unlocked again when it returns to live.
	/// </summary>
	public midetorTUX_SlideListAddOn [] otherExclusiveList = null;

	public midetorTUX_ObjectBase scrollBody = null;

	/// <summary>
	/// Two tags: scrollBody travels from scrollTag[0] at the first item to scrollTag[1] at the
	/// last.
	/// </summary>
	public midetorTUX_Tag[] scrollTag = null;

	/// <summary>
	/// Wait between passes of CrtLoadingRoutineSlideListUnit, and also the time each pass adds to a
	/// unit's load delay.
	/// </summary>
	public float timeLoadingCoRoutine = 0.2f;

// Protected member variable ////////////////////
	protected int[] m_lTtoD = null;

	/// <summary>
	/// Per tag, the unit drawn there or -1 for none; m_lTtoD holds the data index per tag in the
	/// same way.
	/// </summary>
	protected int[] m_lTtoU = null;

	/// <summary>
	/// Per unit, the data index it holds in a recycled list.
	/// </summary>
	protected int[] m_lUtoD = null;

	/// <summary>
	/// Tag slot that shows GetCurrentIndex, copied from mainCursorIndex.
	/// </summary>
	protected int m_iCur_Tag = 0;

	protected midetorTUX_SlideListAddOn_Unit[] m_lUnit = null;

	protected int m_nUnit = 0;

	protected int m_nTag = 0;
	/// <summary>
	/// Largest distance in tags from the current slot to either end of the tag row.
	/// </summary>
	private int m_tagSize = 0;
// Private member variable ////////////////////
	private WaitForSeconds m_waitLoadingCrt = null;

	private bool m_bLoad = false;

	/// <summary>
	/// Set once live-in has loaded the data; IsReadyToLive hands it to the main group.
	/// </summary>
	protected bool m_bFirstLoad = false;

	/// <summary>
	/// Set by ReloadList so that live-in shows the units and goes straight to ST_LIVE instead of
	/// waiting for StartAddOn.
	/// </summary>
	private bool m_bLiveAfterLoad = false;

//////////////////////////////////////////////////////////////////////////////////////////////////////
// midetorTUX_SlideListAddOn member function ///////////////////////////////////////////////////////////
	protected override void Initialize_Slidable()
	{
		// Makes Initialize_State start in ST_READY rather than ST_LIVE_IN.
		m_bInitInReadyLiveInState = true;

		// The main group polls IsReadyToLive and, once it starts, calls StartAddOn to show the
		// units and go live.
		this.mainGroup.AddMainGroupRequestStarCallBack(IsReadyToLive);
		this.mainGroup.AddMainGroupStartCallBack(StartAddOn);
	}

	protected override void Initialize_Slide()
	{
		try
		{
			InitSlideUnit_InitializeSlidable();

			if(this.isFixedUnit == true)
			{
				m_nUnit = this.slideUnits.Length;

				m_lUnit = new midetorTUX_SlideListAddOn_Unit[m_nUnit];

				for(int i = 0; i < m_nUnit; i++)
				{
					this.slideUnits[i].LinkChildTUX();
					this.slideUnits[i].AllocRenderer_Force();

					m_lUnit[i] = AddListUnit(slideUnits[i], this.timeAutoPreload);
				}
			}
			else
			{
				// Recycled path: slideUnits[0] becomes unit 0 and the other units are clones of
				// it, named with an _i suffix and appended under slideParentGroup.
				m_nUnit = this.numPreloadedUnits;

				m_lUnit = new midetorTUX_SlideListAddOn_Unit[m_nUnit];
				this.slideUnits[0].LinkChildTUX();
				this.slideUnits[0].AllocRenderer_Force();
				m_lUnit[0] = AddListUnit(this.slideUnits[0], this.timeAutoPreload);

				for(int i = 1; i < m_nUnit; i++)
				{
					midetorTUX_GroupBase cloneUnit = (midetorTUX_GroupBase)LoadUnity(this.slideUnits[0].gameObject);

					cloneUnit.enabled = false;
					cloneUnit.enabled = true;
					cloneUnit.TUX_Name = this.slideUnits[0].TUX_Name + "_" + i;
					cloneUnit.name = this.slideUnits[0].name + "_" + i;
					this.slideParentGroup.Append(cloneUnit.gameObject);

					cloneUnit.LinkChildTUX();
					cloneUnit.AssignTransform_Force();
					cloneUnit.AllocRenderer_Force();
					cloneUnit.SetAlpha(1.0f, true);
					cloneUnit.SetRelativeAlpha(0.0f);

					m_lUnit[i] = AddListUnit(cloneUnit, this.timeAutoPreload);
				}
			}

			this.mainGroup.LinkChildTUX();

			// Every unit starts hidden and locked; live-in, StartAddOn or live unlocks them.
			for(int i = 0; i < m_nUnit; i++)
			{
				m_lUnit[i].Hide();
				m_lUnit[i].Lock();
			}

			if(this.isFixedUnit == true)
			{
				SetNumItems(m_nUnit);
				SetNumItems_Real(m_nUnit);
			}
			else
			{
				// A recycled list starts with no items; LoadListData sets the count later.
				SetNumItems(0);
			}

			SetTouchSense(this.touchSense);
			SetInitCursor(this.startIndex);
			SetAutoMoveTime(this.recoveryTime);
			SetRoundedCursor(this.changeIndexInHalf);

			m_nTag = this.slideTagPos.Length;

			m_lTtoD = new int[m_nTag];
			m_lTtoU = new int[m_nTag];
			m_lUtoD = new int[m_nUnit];

			m_iCur_Tag = this.mainCursorIndex;
			// Example: 5 tags with mainCursorIndex 2 give |5-2| = 3 and |2| = 2, so m_tagSize is
			// 3.
			m_tagSize = Mathf.Abs(m_nTag - this.m_iCur_Tag);
			if(m_tagSize < Mathf.Abs(m_iCur_Tag))
			{
				m_tagSize = Mathf.Abs(m_iCur_Tag);
			}

			if(this.scrollBody != null)
			{
				this.scrollBody.SetPos(this.scrollTag[0].m_transform.position);
			}
		}
		catch(Exception)
		{
		}

		// Created even when the setup above threw, because any exception there is swallowed and
		// setup simply stops at that point.
		this.m_waitLoadingCrt = new WaitForSeconds(this.timeLoadingCoRoutine);
	}

	protected override void Initialize_State()
	{
		// Subclass states are registered before the start state is chosen.
		AddExStates();

		if(this.m_bInitInReadyLiveInState == false)
		{
			SetStartState((int)STATE_DEFAULT.ST_LIVE_IN);
		}
		else
		{
			SetStartState((int) STATE_DEFAULT.ST_READY);
		}
	}

	protected virtual void AddExStates()
	{
		// To be defined in subclasses
	}

	protected override void SetAdaptSlide()
	{
		// The mappings are rebuilt only after live-in has loaded the data, and only when the
		// cursor has crossed to a new index.
		if(m_bLoad == true)
		{
			if(IsIndexChange() == true)
			{
				UpdateListData();

				// While the main group is locked, the mappings update but the units keep their
				// current visibility.
				if(this.mainGroup.IsMainLock() == false)
				{
					for(int i = 0; i < m_nUnit; i++)
					{
						if(IsShowUnit(i) == true)
						{
							ShowUnitComponent(i);
						}
						else
						{
							HideUnitComponent(i);
						}
					}
				}

				AdaptIndexChange();
			}
		}

		try
		{
			// When IsSubCursorOver is true, t = interpolated - current, then 1 - t, then its
			// fractional part. Example: current 3 and interpolated 3.25 give 0.25, then 0.75. The
			// tag-0 unit stays on tag 0, and each tag-i unit goes between tags i-1 and i with
			// factor 0.75.
			if(IsSubCursorOver() == true)
			{
				float tempInterpolationValue = GetInterpolatedCursor() - GetCurrentIndex();

				{
					tempInterpolationValue = (1.0f - (tempInterpolationValue));
				}

				// The int cast truncates toward zero, so only the fractional part is kept; exactly
				// 1 becomes 0.
				tempInterpolationValue -= (int)tempInterpolationValue;

				// -1/0 interpolation with (1 - i)
				{
					SetUnitSetting(m_lTtoU[0], 0, 0, tempInterpolationValue);

					// 0/1 interpolation with (i)
					for(int i = 1; i < m_nTag; i++)
					{
						SetUnitSetting(m_lTtoU[i], i - 1, i, tempInterpolationValue);
					}

					SetCurrentSetting(m_iCur_Tag, m_iCur_Tag + 1, (1.0f - tempInterpolationValue));
				}
			}
			else
			{
				// Example: current 3 and interpolated 2.75 give 2.75 - 2 = 0.75, then 0.25. Each
				// tag-i unit goes between tags i and i+1, and the last tag's unit stays put.
				float tempInterpolationValue = GetInterpolatedCursor() - (GetCurrentIndex() - 1);

				{
					tempInterpolationValue = (1.0f - (tempInterpolationValue));
				}

				tempInterpolationValue -= (int)tempInterpolationValue;

				// 0/1 interpolation with (i)
				{
					for(int i = 0; i < m_nTag - 1; i++)
					{
						SetUnitSetting(m_lTtoU[i], i, i + 1, tempInterpolationValue);
					}

					// -1/0 interpolation with (1 - i)
					SetUnitSetting(m_lTtoU[m_nTag - 1], m_nTag - 1, m_nTag - 1, tempInterpolationValue);

					SetCurrentSetting(m_iCur_Tag, m_iCur_Tag - 1, (1.0f - tempInterpolationValue));
				}
			}

			if(this.scrollBody != null)
			{
				// The body is interpolated by the cursor against GetNumItem_Real() - 1; from the
				// last item on, it is pinned to scrollTag[1].
				if(GetInterpolatedCursor() < (this.GetNumItem_Real() - 1))
				{
					this.scrollBody.SetPos(midetorFunc.Interpolation(this.scrollTag[0].m_transform.position, this.scrollTag[1].m_transform.position, this.GetInterpolatedCursor(), this.GetNumItem_Real() - 1));
				}
				else
				{
					this.scrollBody.SetPos(this.scrollTag[1].m_transform.position);
				}
			}
		}
		catch(Exception)
		{
		}
	}

	// State
	protected override void st_ready_to_live_in()
	{

		// Reached through ReloadFromMainGroup: it rebuilds the units and mappings, then enters
		// live-in.
		Initialize_Slide();

		ChangeObjState((int) STATE_DEFAULT.ST_LIVE_IN);
	}

	protected override void st_ready()
	{
		if(m_bFirstFrame == true)
		{
			// The units are reattached under slideParentGroup before the base ready handling, then
			// hidden and locked again.
			for(int i = 0; i < m_nUnit; i++)
			{
				this.slideParentGroup.Append(m_lUnit[i].m_tuxGroup.gameObject);
			}

			base.st_ready();

			for(int i = 0; i < m_nUnit; i++)
			{
				m_lUnit[i].Hide();
				m_lUnit[i].Lock();
			}

			SlideEvent_ST_READY_FirstFrame();
		}
	}

	protected override void st_live_in()
	{
		if(m_bFirstFrame == true)
		{
			// Data is loaded, m_bLoad is set and the tag mappings are computed before the base
			// live-in, so IsShowUnit has current mappings.
			LoadListData();

			m_bLoad = true;

			UpdateListData();

			base.st_live_in();

			if(m_bLiveAfterLoad == true)
			{
				for(int i = 0; i < m_nUnit; i++)
				{
					if(IsShowUnit(i) == true)
					{
						m_lUnit[i].Unlock();
						ShowUnitComponent(i);
					}
					else
					{
						m_lUnit[i].Unlock();
						HideUnitComponent(i);
					}
				}
			}
			else
			{
				// Without a pending ReloadList every unit stays hidden until StartAddOn shows it.
				for(int i = 0; i < m_nUnit; i++)
				{
					m_lUnit[i].Unlock();
					HideUnitComponent(i);
				}
			}

			SlideEvent_ST_LIVE_IN();

			m_bFirstLoad = true;
		}

		// Checked on every frame, not only the first, so a ReloadList during live-in also moves
		// the list to ST_LIVE.
		if(this.m_bLiveAfterLoad == true)
		{
			ChangeObjState((int) STATE_DEFAULT.ST_LIVE);
		}
	}

	public bool IsReadyToLive()
	{
		return m_bFirstLoad;
	}
	public void StartAddOn(params object[] param)
	{
		for(int i = 0; i < m_nUnit; i++)
		{
			if(IsShowUnit(i) == true)
			{
				m_lUnit[i].Unlock();
				ShowUnitComponent(i);
			}
			else
			{
				m_lUnit[i].Unlock();
				HideUnitComponent(i);
			}
		}

		ChangeObjState((int) STATE_DEFAULT.ST_LIVE);
	}

	/// <summary>
	/// Clearing these makes IsReadyToLive and IsLoadComplete return false until live-in runs again.
	/// </summary>
	public void ReloadFromMainGroup()
	{
		this.m_bLoad = false;
		this.m_bFirstLoad = false;
		m_bLiveAfterLoad = false;

		ChangeObjState((int) STATE_DEFAULT.ST_READY_TO_LIVE_IN);
	}

	public bool IsLoadComplete()
	{
		return this.m_bLoad;
	}

	protected override void st_live()
	{
		base.st_live();
		if(m_bFirstFrame == true)
		{
			// Entering live re-enables the touch area and the exclusive lists that a slide locked.
			touchAreaButton.UnlockUI();
			touchAreaButton.InitTouchState();

			if(otherExclusiveList != null)
			{
				for(int i = 0; i < otherExclusiveList.Length; i++)
				{
					otherExclusiveList[i].UnlockSlide();
				}
			}

			for(int i = 0; i < m_nUnit; i++)
			{
				if(IsShowUnit(i) == true)
				{
					ShowUnitComponent(i);
					m_lUnit[i].Unlock();
				}
				else
				{
					m_lUnit[i].Unlock();
					HideUnitComponent(i);
				}
			}

			SlideEvent_ST_LIVE_FirstFrame();
		}
		else
		{
			// A drag starts only while the touch area is in ACTION or PRESS and the slide vector
			// along the list axis passes startDragLength; on a vertical list, sideways movement
			// never starts one.
			bool isTouch = false;

			if(midetorInput.I.GetTouchCount() > 0)
			{
				if(IsSlidable() == true)
				{
					if(this.touchAreaButton.GetButtonTouchState() == TOUCH_STATE.ACTION ||
						this.touchAreaButton.GetButtonTouchState() == TOUCH_STATE.PRESS)
					{
						if( ( this.isVerticalMove == true && Mathf.Abs(midetorInput.I.GetTouch(0).GetSlideVector().y) > this.startDragLength ) ||
							( this.isVerticalMove == false && Mathf.Abs(midetorInput.I.GetTouch(0).GetSlideVector().x) > this.startDragLength ) )
						{
							isTouch = true;
						}
					}
				}
			}
			// In the editor, arrow keys step the cursor by one, and a press can start a drag by
			// its straight-line distance from the down position.
			if(midetorApplication.I.IsEditorMode() == true)
			{
				if(IsSlidable() == true)
				{
					if(isVerticalMove == true && Input.GetKeyDown(KeyCode.UpArrow) ||
						isVerticalMove == false && Input.GetKeyDown(KeyCode.LeftArrow))
					{
						MoveToCursor(GetCurrentIndex() - 1);
						isTouch = true;
					}
					else if(isVerticalMove == true && Input.GetKeyDown(KeyCode.DownArrow) ||
						isVerticalMove == false && Input.GetKeyDown(KeyCode.RightArrow))
					{
						MoveToCursor(GetCurrentIndex() + 1);
						isTouch = true;
					}
					else if(this.touchAreaButton.GetButtonTouchState() == TOUCH_STATE.ACTION ||
						this.touchAreaButton.GetButtonTouchState() == TOUCH_STATE.PRESS)
					{
						if(Mathf.Abs(Vector2.Distance( midetorInput.I.GetTouch(0).DOWN_POS, midetorInput.I.GetTouch(0).CURRENT_POS)) > this.startDragLength)
						{
							isTouch = true;
						}
					}
				}
			}

			if(isTouch == true)
			{
				// With moveReverse the positions are negated, so the list moves against the
				// finger.
				if(this.moveReverse == false)
				{
					if(this.isVerticalMove == true)
					{
						StartSlide(midetorInput.I.GetTouch(0).DOWN_POS.y);
					}
					else
					{
						StartSlide(midetorInput.I.GetTouch(0).DOWN_POS.x);
					}
				}
				else
				{
					if(this.isVerticalMove == true)
					{
						StartSlide(-midetorInput.I.GetTouch(0).DOWN_POS.y);
					}
					else
					{
						StartSlide(-midetorInput.I.GetTouch(0).DOWN_POS.x);
					}
				}

				// Locking the touch area and the exclusive lists keeps other input out during the
				// slide; st_live unlocks them on return.
				touchAreaButton.InitTouchState();

				touchAreaButton.LockUI();

				if(otherExclusiveList != null)
				{
					for(int i = 0; i < otherExclusiveList.Length; i++)
					{
						otherExclusiveList[i].LockSlide();
					}
				}

				SlideEvent_ST_LIVE_StartSlide();
			}
			else
			{
				SlideEvent_ST_LIVE_NotSlide();
			}
		}
	}

	protected override void st_touching()
	{
		// The index is read before the base update, so the scroll sound plays when this frame
		// changed it.
		int tIndex = GetCurrentIndex();

		base.st_touching();

		if (tIndex != GetCurrentIndex() && soundFX_Scroll != FX_RESOURCE.NONE)
		{
			midetorSoundManager.I.PlayFX(soundFX_Scroll, true);
		}

		if(m_bFirstFrame == true)
		{
			SlideEvent_ST_AfterTouch_FirstFrame();
		}

		bool isTouch = false;

		if(midetorInput.I.GetTouchCount() > 0)
		{
			if(midetorInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.ACTION ||
				midetorInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.PRESS)
			{
				if(this.isVerticalMove == true)
				{
					if(this.moveReverse == false)
					{
						SetTouchData(midetorInput.I.GetTouch(0).CURRENT_POS.y);
					}
					else
					{
						SetTouchData(-midetorInput.I.GetTouch(0).CURRENT_POS.y);
					}

					// Past onlyDragLength the units are locked, so buttons inside them ignore the
					// drag.
					if(Mathf.Abs(midetorInput.I.GetTouch(0).GetSlideVector().y) > this.onlyDragLength)
					{
						for(int i = 0; i < m_nUnit; i++)
						{
							m_lUnit[i].Lock();
						}
					}
				}
				else
				{
					if(moveReverse == false)
					{
						SetTouchData(midetorInput.I.GetTouch(0).CURRENT_POS.x);
					}
					else
					{
						SetTouchData(-midetorInput.I.GetTouch(0).CURRENT_POS.x);
					}

					if(Mathf.Abs(midetorInput.I.GetTouch(0).GetSlideVector().x) > this.onlyDragLength)
					{
						for(int i = 0; i < m_nUnit; i++)
						{
							m_lUnit[i].Lock();
						}
					}
				}

				isTouch = true;
			}
		}

		// When the first touch is no longer in ACTION or PRESS, or there is no touch, the slide
		// ends with the release velocity along the axis.
		if(isTouch == false)
		{
			if(this.isVerticalMove == true)
			{
				if(moveReverse == false)
				{
					EndSlide(midetorInput.I.GetTouch(0).GetSlideVelocityVector().y);
				}
				else
				{
					EndSlide(-midetorInput.I.GetTouch(0).GetSlideVelocityVector().y);
				}
			}
			else
			{
				if(moveReverse == false)
				{
					EndSlide(midetorInput.I.GetTouch(0).GetSlideVelocityVector().x);
				}
				else
				{
					EndSlide(-midetorInput.I.GetTouch(0).GetSlideVelocityVector().x);
				}
			}
		}

		SlideEvent_ST_AfterTouch();
	}

	protected override void st_auto_moving()
	{
		int tIndex = GetCurrentIndex();

		base.st_auto_moving();

		if (tIndex != GetCurrentIndex() && soundFX_Scroll != FX_RESOURCE.NONE)
		{
			midetorSoundManager.I.PlayFX(soundFX_Scroll, true);
		}

		if(m_bFirstFrame == true)
		{
			SlideEvent_ST_AfterTouch_FirstFrame();
		}

		// A new touch during auto movement restarts a slide from its down position.
		if(midetorInput.I.GetTouchCount() > 0)
		{
			if(midetorInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.ACTION)
			{
				if(this.moveReverse == false)
				{
					if(this.isVerticalMove == true)
					{
						StartSlide(midetorInput.I.GetTouch(0).DOWN_POS.y);
					}
					else
					{
						StartSlide(midetorInput.I.GetTouch(0).DOWN_POS.x);
					}
				}
				else
				{
					if(this.isVerticalMove == true)
					{
						StartSlide(-midetorInput.I.GetTouch(0).DOWN_POS.y);
					}
					else
					{
						StartSlide(-midetorInput.I.GetTouch(0).DOWN_POS.x);
					}
				}
			}
		}

		SlideEvent_ST_AfterTouch();
	}

	protected override void st_auto_index_moving()
	{
		int tIndex = GetCurrentIndex();

		base.st_auto_index_moving();

		if (tIndex != GetCurrentIndex() && soundFX_Scroll != FX_RESOURCE.NONE)
		{
			midetorSoundManager.I.PlayFX(soundFX_Scroll, true);
		}

		if(m_bFirstFrame == true)
		{
			SlideEvent_ST_AfterTouch_FirstFrame();
		}

		if(midetorInput.I.GetTouchCount() > 0)
		{
			if(midetorInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.ACTION)
			{
				if(this.moveReverse == false)
				{
					if(this.isVerticalMove == true)
					{
						StartSlide(midetorInput.I.GetTouch(0).DOWN_POS.y);
					}
					else
					{
						StartSlide(midetorInput.I.GetTouch(0).DOWN_POS.x);
					}
				}
				else
				{
					if(this.isVerticalMove == true)
					{
						StartSlide(-midetorInput.I.GetTouch(0).DOWN_POS.y);
					}
					else
					{
						StartSlide(-midetorInput.I.GetTouch(0).DOWN_POS.x);
					}
				}
			}
		}

		SlideEvent_ST_AfterTouch();
	}

	/// <summary>
	/// Endless loop: each unit gets one UpdateLoading step per frame, then the routine waits
	/// timeLoadingCoRoutine; with 8 units a pass takes 8 frames plus that wait.
	/// </summary>
	public IEnumerator CrtLoadingRoutineSlideListUnit()
	{
		while(true)
		{
			for(int i = 0; i < m_nUnit; i++)
			{
				m_lUnit[i].UpdateLoading(timeLoadingCoRoutine);

				yield return new WaitForEndOfFrame();
			}

			yield return m_waitLoadingCrt;
		}
	}

	/// <summary>
	/// A unit is visible only when some tag maps to it through m_lTtoU.
	/// </summary>
	protected virtual bool IsShowUnit(int iUnit)
	{
		for(int i = 0; i < m_nTag; i++)
		{
			if(m_lTtoU[i] == iUnit)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Moves the cursor from code: input is locked as at a drag start, and the movement is left to
	/// ST_AUTO.
	/// </summary>
	public void MoveListCursor(int iNextCursor)
	{
		MoveToCursor(iNextCursor);

		touchAreaButton.InitTouchState();

		touchAreaButton.LockUI();

		if(otherExclusiveList != null)
		{
			for(int i = 0; i < otherExclusiveList.Length; i++)
			{
				otherExclusiveList[i].LockSlide();
			}
		}

		SlideEvent_ST_LIVE_StartSlide();

		ChangeObjState((int)STATE_DEFAULT.ST_AUTO);
	}

	protected virtual midetorTUX_SlideListAddOn_Unit AddListUnit(midetorTUX_GroupBase tuxGroup, float tLoad)
	{
		return new midetorTUX_SlideListAddOn_Unit(tuxGroup, tLoad, LoadUnitEvent );
	}

	protected virtual void LoadListData()
	{
		// A recycled list sets only the item count here, not the real count.
		if(this.isFixedUnit == false)
		{
			SetNumItems(numPreloadedUnits);

			SetCursor(0);
		}
		else
		{
			SetNumItems(m_nUnit);
			SetNumItems_Real(m_nUnit);

			SetCursor(0);
		}
	}

	protected virtual void LoadUnitEvent(params object[] param)
	{
		// To be defined in subclasses
	}

	protected virtual void ShowUnitComponent(int iUnit)
	{
		// Render is unlocked for the show and locked again afterwards; hiding leaves it unlocked.
		m_lUnit[iUnit].m_tuxGroup.UnlockRender();
		m_lUnit[iUnit].m_tuxGroup.Show(true);
		m_lUnit[iUnit].m_tuxGroup.LockRender();
	}

	protected virtual void HideUnitComponent(int iUnit)
	{
		m_lUnit[iUnit].m_tuxGroup.UnlockRender();
		m_lUnit[iUnit].m_tuxGroup.Hide(true);
	}

	protected virtual void UpdateListData()
	{
		try
		{
			// The current tag gets the current index, wrapped for loop lists or clamped otherwise
			// into the real item range; tags before and after it count down and up from there.
			int tIndex = GetCurrentIndex();

			m_lTtoD[m_iCur_Tag] = tIndex;

			int tResNumItem = GetNumItem_Real();

			if(tResNumItem > 0)
			{
				if(this.isLoopList == true)
				{
					// Loop example: 5 items, 3 tags, current tag 1 and index 0 give [4, 0, 1].
					if(m_lTtoD[m_iCur_Tag] < 0)
					{
						m_lTtoD[m_iCur_Tag] = tResNumItem - 1;
					}
					else if(m_lTtoD[m_iCur_Tag] >= tResNumItem)
					{
						m_lTtoD[m_iCur_Tag] = 0;
					}

					for(int i = (m_iCur_Tag - 1); i >= 0; i--)
					{
						m_lTtoD[i] = m_lTtoD[i + 1] - 1;

						if(m_lTtoD[i] < 0)
						{
							m_lTtoD[i] = tResNumItem - 1;
						}
					}

					for(int i = (m_iCur_Tag + 1); i < m_nTag; i++)
					{
						m_lTtoD[i] = m_lTtoD[i - 1] + 1;

						if(m_lTtoD[i] >= tResNumItem)
						{
							m_lTtoD[i] = 0;
						}
					}
				}
				else
				{
					// Non-loop example: 5 items and index 4 give [3, 4, -1]. -1 marks an empty
					// tag, and every tag after a -1 tag is -1 too.
					if(m_lTtoD[m_iCur_Tag] < 0)
					{
						m_lTtoD[m_iCur_Tag] = 0;
					}
					else if(m_lTtoD[m_iCur_Tag] >= tResNumItem)
					{
						m_lTtoD[m_iCur_Tag] = tResNumItem - 1;
					}

					for(int i = (m_iCur_Tag - 1); i >= 0; i--)
					{
						m_lTtoD[i] = m_lTtoD[i + 1] - 1;

						if(m_lTtoD[i] < 0)
						{
							m_lTtoD[i] = -1;
						}
					}

					for(int i = (m_iCur_Tag + 1); i < m_nTag; i++)
					{
						if(m_lTtoD[i - 1] < 0)
						{
							m_lTtoD[i] = -1;
						}
						else
						{
							m_lTtoD[i] = m_lTtoD[i - 1] + 1;

							if(m_lTtoD[i] >= tResNumItem)
							{
								m_lTtoD[i] = -1;
							}
						}
					}
				}

				// The current tag's unit is its data index modulo m_nUnit, and neighbouring tags
				// step by one with wrap-around; e.g. data 9 with 8 units gives unit 1.
				CalculateTtoU(m_iCur_Tag, m_lTtoD[m_iCur_Tag]);

				for(int i = m_iCur_Tag - 1; i >= 0; i--)
				{
					CalculateTtoU(i, m_lTtoU[i+1] - 1);
				}

				for(int i = m_iCur_Tag + 1; i < m_nTag; i++)
				{
					CalculateTtoU(i, m_lTtoU[i-1] + 1);
				}
			}

			if(this.isFixedUnit == false && tResNumItem > 0)
			{
				// In a recycled list, a window of m_nUnit data indices around tIndex is assigned
				// so that data index d lands on unit d mod m_nUnit. Example: 8 units, index 10 and
				// 20 items give iItemOutha 6, from unit 6 holding 6 up to unit 5 holding 13.
				int iItemOutha = tIndex - (m_nUnit / 2);

				// UnitIndex calculate
				int iUnit = 0;

				for(int i = 0; i < m_nUnit; i++)
				{
					iUnit = iItemOutha + i;
					while(iUnit < 0)
					{
						iUnit += m_nUnit;
					}
					if(iUnit >= m_nUnit)
					{
						iUnit %= m_nUnit;
					}
					m_lUtoD[iUnit] = iItemOutha + i;
					while(m_lUtoD[iUnit] < 0)
					{
						// Data indices wrap into the real range, so with fewer items than units
						// several units hold the same item.
						m_lUtoD[iUnit] += tResNumItem;
					}
					if(m_lUtoD[iUnit] >= tResNumItem)
					{
						m_lUtoD[iUnit] = m_lUtoD[iUnit] % tResNumItem;
					}
				}

				// UnitIndex and Unit(TUX) linkage
				for(int i = 0; i < m_nUnit; i++)
				{
					int tabs = Mathf.Abs(m_lUtoD[i] - tIndex);

					if(tabs <= this.m_tagSize || (tResNumItem - tabs) <= this.m_tagSize)
					{
						// DirectLoading calls the unit's load callback only when its data index
						// changed.
						m_lUnit[i].DirectLoading(m_lUtoD[i], GetNextObject(m_lUtoD[i]));
					}
					else
					{
						m_lUnit[i].DirectLoading(m_lUtoD[i], GetNextObject(m_lUtoD[i]));
					}
				}
			}
		}
		catch(Exception)
		{
		}
	}

	private void CalculateTtoU(int iTag, int value)
	{
		// A tag with no data gets unit -1, which SetUnitSetting and IsShowUnit treat as no unit.
		if(m_lTtoD[iTag] < 0)
		{
			m_lTtoU[iTag] = -1;
		}
		else
		{
			m_lTtoU[iTag] = value;

			// Wraps into 0..m_nUnit-1; e.g. -1 with 8 units becomes 7.
			while(m_lTtoU[iTag] < 0)
			{
				m_lTtoU[iTag] += m_nUnit;
			}
			if(m_lTtoU[iTag] >= m_nUnit)
			{
				m_lTtoU[iTag] = m_lTtoU[iTag] % m_nUnit;
			}
		}
	}

	protected virtual void SetUnitSetting(int iUnit, int iTag_A, int iTag_B, float tITP)
	{
		// Indices outside the pool, such as -1, are skipped, so empty tags move nothing.
		if(iUnit > -1 && iUnit < m_nUnit)
		{
			m_lUnit[iUnit].m_tuxGroup.SetPos(midetorFunc.Interpolation(slideTagPos[iTag_A].m_transform.position, slideTagPos[iTag_B].m_transform.position, tITP, 1.0f));
		}
	}

	protected virtual void SetCurrentSetting(int iA, int iB, float tItp)
	{
		// To be defined in subclasses
	}

	/// <summary>
	/// The base returns null; the value reaches the unit's load callback as its data.
	/// </summary>
	protected virtual object GetNextObject(int iData)
	{
		// To be defined in subclasses
		return null;
	}

	protected virtual bool IsSlidable()
	{
		// To be defined in subclasses

		return true;
	}

	protected virtual void InitSlideUnit_InitializeSlidable()
	{
		// To be defined in subclasses
	}

	protected virtual void SlideEvent_ST_READY_FirstFrame()
	{
		//To be defined in subclasses
	}

	protected virtual void SlideEvent_ST_LIVE_IN()
	{
		//To be defined in subclasses
	}

	protected virtual void SlideEvent_ST_LIVE_FirstFrame()
	{
		//To be defined in subclasses
	}

	protected virtual void SlideEvent_ST_LIVE_StartSlide()
	{
		//To be defined in subclasses
	}

	protected virtual void SlideEvent_ST_LIVE_NotSlide()
	{
		//To be defined in subclasses
	}

	protected virtual void SlideEvent_ST_AfterTouch_FirstFrame()
	{
		//To be defined in subclasses
	}

	protected virtual void SlideEvent_ST_AfterTouch()
	{
		//To be defined in subclasses
	}

	public override void ReloadList()
	{
		base.ReloadList();
		// Makes the next live-in show the units and go straight to live.
		m_bLiveAfterLoad = true;
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(this.transform.position, "TUX_ListAddOn_Non.png");
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.DrawIcon(this.transform.position, "TUX_ListAddOn_Sel.png");
	}
///////////////////////////////////////////////////////////////////////////////////////////////////
}

/// <summary>
/// One pooled slot: it wraps a group and tracks which data index it shows. A load happens at once
/// through DirectLoading, or after a delay that UpdateLoading builds up.
/// </summary>
public class midetorTUX_SlideListAddOn_Unit
{
	public midetorTUX_GroupBase m_tuxGroup = null;

	private float m_tLoadDelay = 0;
	private float m_tLoadDelay_Length = 1.0f;

	/// <summary>
	/// Data index shown and the one queued; -1 means none.
	/// </summary>
	private int m_iData_Cur = -1;
	private int m_iData_Next = -1;
	private object m_data = null;

	private Dictionary<string, midetorTUX_Graphic> m_lGraphic = new Dictionary<string, midetorTUX_Graphic>();
	private Dictionary<string, midetorTUX_Text> m_lText = new Dictionary<string, midetorTUX_Text>();
	private List<midetorTUX_ObjectBase> m_lObject = new List<midetorTUX_ObjectBase>();

	private TUX_CALLBACK m_loadEvent = null;

	public midetorTUX_SlideListAddOn_Unit(midetorTUX_GroupBase tuxGroup, float tLoadDelay_Length, TUX_CALLBACK loadEvent)
	{
		m_tuxGroup = tuxGroup;
		m_tLoadDelay_Length = tLoadDelay_Length;
		m_loadEvent = loadEvent;
	}

	/// <summary>
	/// Queues a load only for a different index and restarts the delay; the callback runs later
	/// from UpdateLoading.
	/// </summary>
	public void StartLoading(int iData, object nextData)
	{
		if(m_iData_Cur != iData)
		{
			m_iData_Next = iData;
			m_tLoadDelay = 0;
			m_data = nextData;
		}
	}

	public void UpdateLoading(float tElapsed)
	{
		if(m_iData_Next != -1 && m_iData_Cur != m_iData_Next)
		{
			m_tLoadDelay += tElapsed;

			// Example: a 2.0 delay with steps of 0.2 fires once the summed steps pass 2.0. The
			// queued index then becomes current, so the callback does not fire again.
			if(m_tLoadDelay > m_tLoadDelay_Length)
			{
				m_loadEvent(m_tuxGroup, m_data, this);

				m_iData_Cur = m_iData_Next;
			}
		}
	}

	public void ClearData()
	{
		m_data = null;
		m_iData_Cur = -1;
		m_iData_Next = -1;

		// The callback gets the group and null data, without this unit.
		m_loadEvent(m_tuxGroup, null);
	}

	public void CancelLoaded()
	{
		m_iData_Cur = -1;
		m_iData_Next = -1;
	}

	public void DirectLoading(int iData, object nextData)
	{
		if(m_iData_Cur != iData)
		{
			m_iData_Next = iData;
			m_data = nextData;

			m_loadEvent(m_tuxGroup, m_data, this);

			m_iData_Cur = m_iData_Next;
		}
	}

	public void Show()
	{
		m_tuxGroup.Show(true);
	}
	
	public void Hide()
	{
		m_tuxGroup.Hide();
	}

	public void Lock()
	{
		m_tuxGroup.LockUI();
	}

	public void Unlock()
	{
		m_tuxGroup.UnlockUI();
		// Also clears the group's main lock.
		m_tuxGroup.SetMainLock(false);
	}

	public object GetSavedData()
	{
		return m_data;
	}

	public void AddGraphic(string name, midetorTUX_Graphic graphic)
	{
		// Dictionary.Add throws for a name already added, and the object then is not added to the
		// list either.
		m_lGraphic.Add(name, graphic);

		m_lObject.Add(graphic);
	}

	public void AddText(string name, midetorTUX_Text textObj)
	{
		m_lText.Add(name, textObj);

		m_lObject.Add(textObj);
	}

	public midetorTUX_Graphic GetGraphic(string name)
	{
		if(m_lGraphic.ContainsKey(name) == false)
		{
			return null;
		}

		return m_lGraphic[name];
	}

	public midetorTUX_Text GetText(string name)
	{
		if(m_lText.ContainsKey(name) == false)
		{
			return null;
		}

		return m_lText[name];
	}

	public List<midetorTUX_ObjectBase> GetObjectList()
	{
		// Returns the internal list itself, so a caller's changes affect this unit.
		return m_lObject;
	}
}
