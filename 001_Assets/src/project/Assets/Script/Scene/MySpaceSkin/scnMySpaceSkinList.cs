/*
 * Shows the owned skins as a horizontal carousel of seven visible buttons, driven by the
 * rsqSlidable base. LoadMusicList resets the state and enters the live-in state, where st_live_in
 * builds one button per frame through LoadMusic_Processing until the list is complete, then resets
 * the cursor and enters the live state. SetAdaptSlide recomputes the seven wrapped button indices
 * whenever the index changes and places those buttons between the tag anchors. Touch drags, the
 * prev and next buttons and the editor arrow keys move the cursor. A second tap on the centre
 * button raises the flag that IsSelectSkin reports until UnselectSkin clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class scnMySpaceSkinList : rsqSlidable
{
	/// <summary>
	/// Seven visible slots, three on each side of the centre; NUM (7) sizes m_lIndex, which holds
	/// the button index shown in each slot.
	/// </summary>
	private enum LIST_CURSOR
	{
		PREV3 = 0,
		PREV2,
		PREV1,
		CUR,
		NEXT1,
		NEXT2,
		NEXT3,

		NUM
	}

	// for pooling
	public GameObject preloadedSkinButton;
	public int startIndex = 0;

	public rsqUIButtonController buttonListCurrent;
	public rsqUIButtonController buttonListPrev;
	public rsqUIButtonController buttonListNext;

	// private
	private List<scnMySpaceSkinUnit> m_lBtn = null;
	private List<rsqFileSkinUnit> m_lSortedSkin = null;
	/// <summary>
	/// Counts the buttons created so far; m_iRealLoadSkin is that count wrapped into m_lSortedSkin
	/// when skins are repeated.
	/// </summary>
	private int m_iLoadSkin							= 0;
	private int m_iRealLoadSkin					= 0;
	private bool m_bSelect							= false;
	private bool m_bLoadList						= false;
	private bool m_bLoad							= false;

	/// <summary>
	/// Buttons whose skin has this SID show the use icon.
	/// </summary>
	private string m_strUsedSkin					= string.Empty;

	/// <summary>
	/// Anchor transforms for button positions, interpolated in neighbouring pairs; the array length
	/// is also the minimum number of buttons built when skins repeat.
	/// </summary>
	public rsqTagController[] tags = new rsqTagController[9];
	public float touchSense = 1.5f;
	public float recoveryTime = 0.5f;

	private int[] m_lIndex		= new int[7];
	private float[] m_lAlpha	= new float[7];

	protected override void Initialize_Slide()
	{
		m_lBtn		= new List<scnMySpaceSkinUnit>();
		
		SetNumItems(m_lBtn.Count);
		SetTouchSense(touchSense);
		SetInitCursor(startIndex);
		SetAutoMoveTime(recoveryTime);

		LoadMusicList();
	}

	/// <summary>
	/// Does nothing until loading ends. On an index change it refreshes the slot map, hides buttons
	/// outside the seven slots, turns the centre one on and the rest off. It then moves the seven
	/// slot buttons along the tag anchors by the fractional scroll.
	/// </summary>
	protected override void SetAdaptSlide()
	{
		if(m_bLoad)
		{	
			if(IsIndexChange())
			{
				UpdateCursor();
				for(int ib = 0; ib < m_lBtn.Count; ++ib)
				{
					if(false == IsShowButton(ib))
					{
						m_lBtn[ib].Hide();
						continue;
					}
					
					if(ib == m_lIndex[(int)LIST_CURSOR.CUR])
					{
						m_lBtn[ib].On();
						continue;
					}
					
					m_lBtn[ib].Off();
				}	
				AdaptIndexChange();
			}

			int iBtn_Prev3	= m_lIndex[(int)LIST_CURSOR.PREV3];
			int iBtn_Prev2	= m_lIndex[(int)LIST_CURSOR.PREV2];
			int iBtn_Prev1	= m_lIndex[(int)LIST_CURSOR.PREV1];
			int iBtn_Cur	= m_lIndex[(int)LIST_CURSOR.CUR];
			int iBtn_Next1	= m_lIndex[(int)LIST_CURSOR.NEXT1];
			int iBtn_Next2	= m_lIndex[(int)LIST_CURSOR.NEXT2];
			int iBtn_Next3	= m_lIndex[(int)LIST_CURSOR.NEXT3];
			
			float tITP = 0;
			
			// The branches shift the tag pairs by one so the fraction stays inside one gap. For
			// example, interpolated 5.25 with current 5 gives 1-0.25=0.75 over pairs from tag 0,
			// while interpolated 4.75 with current 5 gives 1-(4.75-4)=0.25 over pairs from tag 1.
			if(IsSubCursorOver())
			{
				tITP = GetInterpolatedCursor() - GetCurrentIndex();
				tITP = 1.0f - tITP;
				SetButtonSetting(iBtn_Prev3, 0, 1, tITP);
				SetButtonSetting(iBtn_Prev2, 1, 2, tITP);
				SetButtonSetting(iBtn_Prev1, 2, 3, tITP);
				SetButtonSetting(iBtn_Cur  , 3, 4, tITP);
				SetButtonSetting(iBtn_Next1, 4, 5, tITP);
				SetButtonSetting(iBtn_Next2, 5, 6, tITP);
				SetButtonSetting(iBtn_Next3, 6, 7, tITP);
			}
			else
			{
				tITP = GetInterpolatedCursor() - (GetCurrentIndex()-1);
				tITP = 1.0f - tITP;
				SetButtonSetting(iBtn_Prev3, 1, 2, tITP);
				SetButtonSetting(iBtn_Prev2, 2, 3, tITP);
				SetButtonSetting(iBtn_Prev1, 3, 4, tITP);
				SetButtonSetting(iBtn_Cur  , 4, 5, tITP);
				SetButtonSetting(iBtn_Next1, 5, 6, tITP);
				SetButtonSetting(iBtn_Next2, 6, 7, tITP);
				SetButtonSetting(iBtn_Next3, 7, 8, tITP);
			}
		}
	}

	/// <summary>
	/// Fills the slots around the current index, wrapping at both ends: with 12 buttons and current
	/// 0 the slots hold 9, 10, 11, 0, 1, 2, 3. Each step moves one away from a valid index, so a
	/// single wrap check suffices.
	/// </summary>
	void UpdateCursor()
	{
		m_lIndex[(int)LIST_CURSOR.CUR]	= GetCurrentIndex();
		m_lIndex[(int)LIST_CURSOR.PREV1]	= m_lIndex[(int)LIST_CURSOR.CUR] - 1;
		if(m_lIndex[(int)LIST_CURSOR.PREV1] < 0)
			m_lIndex[(int)LIST_CURSOR.PREV1] = GetNumItem()-1;
		m_lIndex[(int)LIST_CURSOR.PREV2]	= m_lIndex[(int)LIST_CURSOR.PREV1] - 1;
		if(m_lIndex[(int)LIST_CURSOR.PREV2] < 0)
			m_lIndex[(int)LIST_CURSOR.PREV2] = GetNumItem()-1;
		m_lIndex[(int)LIST_CURSOR.PREV3]	= m_lIndex[(int)LIST_CURSOR.PREV2] - 1;
		if(m_lIndex[(int)LIST_CURSOR.PREV3] < 0)
			m_lIndex[(int)LIST_CURSOR.PREV3] = GetNumItem()-1;
		m_lIndex[(int)LIST_CURSOR.NEXT1]	= m_lIndex[(int)LIST_CURSOR.CUR] + 1;
		if(m_lIndex[(int)LIST_CURSOR.NEXT1] >= GetNumItem())
			m_lIndex[(int)LIST_CURSOR.NEXT1] = 0;	
		m_lIndex[(int)LIST_CURSOR.NEXT2]	= m_lIndex[(int)LIST_CURSOR.NEXT1] + 1;
		if(m_lIndex[(int)LIST_CURSOR.NEXT2] >= GetNumItem())
			m_lIndex[(int)LIST_CURSOR.NEXT2] = 0;	
		m_lIndex[(int)LIST_CURSOR.NEXT3]	= m_lIndex[(int)LIST_CURSOR.NEXT2] + 1;
		if(m_lIndex[(int)LIST_CURSOR.NEXT3] >= GetNumItem())
			m_lIndex[(int)LIST_CURSOR.NEXT3] = 0;		
	}

	bool IsShowButton(int cursor)
	{
		for(int i = 0; i < (int)LIST_CURSOR.NUM; ++i)
		{
			if(m_lIndex[i] == cursor)
				return true;
		}
		return false;
	}

	void SetButtonSetting(int iBtn, int iTag_A, int iTag_B, float tITP)
	{
		// Guards against slot indices outside the button list, such as when it is empty.
		if(-1 < iBtn && iBtn < GetNumItem())
			m_lBtn[iBtn].SetPos(GetITPLPos(iTag_A, iTag_B, tITP));
	}

	Vector3 GetITPLPos(int iTag_A, int iTag_B, float tITP)
	{
		return rsqFunc.Interpolation(tags[iTag_A].m_transform.position, tags[iTag_B].m_transform.position, tITP, 1.0f);
	}

	#region Music List

	// Func
	public void LoadMusicList()
	{
		// Restarts loading: the item count is zeroed and the buttons list cleared before the
		// owned-only sorted list is fetched; st_live_in then builds the buttons over later frames.
		m_bLoad = false;
		SetNumItems(0);

		m_lBtn.Clear();

		m_lSortedSkin = rsqFileSkinPack.I.GetSortedList(SKIN_SORT_WAY.OWN_ONLY);

		rsqFileSkinUnit skin = rsqFileSkinPack.I.GetSkin("S00");
		if(null != skin)
			m_strUsedSkin = skin.m_SID;
		else
			m_strUsedSkin = string.Empty;

		m_iLoadSkin = 0;
		m_iRealLoadSkin = 0;
		
		ChangeObjState((int)STATE.ST_LIVE_IN);
	}

	void LoadMusic_Processing()
	{
		// load skin unitButton
		if(false == m_bLoad)
		{
			scnMySpaceSkinUnit skinButton;

			// With more skins than tags, each skin gets one button. Otherwise the skins repeat in
			// order until at least tags.Length buttons exist and a full cycle has ended.
			if(m_lSortedSkin.Count > tags.Length)
			{
				if(m_iLoadSkin >= m_lSortedSkin.Count)
				{
					m_bLoad = true;
					SetNumItems(m_lBtn.Count);
					return;
				}

				skinButton = (scnMySpaceSkinUnit)LoadUnity(preloadedSkinButton);
				skinButton.SetSkinUnit(m_lSortedSkin[m_iLoadSkin]);
				if(m_strUsedSkin == m_lSortedSkin[m_iLoadSkin].m_SID)
					skinButton.SetUse(true);
				else
					skinButton.SetUse(false);
			}
			else
			{
				if(m_lSortedSkin.Count == 0)
				{
					m_bLoad = true;
					SetNumItems(m_lBtn.Count);
					return;
				}

				// With 4 skins and 9 tags, buttons are made for counts 0 to 11 (skins 0 to 3 three
				// times), and loading stops at count 12, where the count is past 9 and the wrapped
				// index is 0.
				m_iRealLoadSkin = m_iLoadSkin % m_lSortedSkin.Count;

				if((m_iLoadSkin >= tags.Length) && (m_iRealLoadSkin == 0))
				{
					m_bLoad = true;
					SetNumItems(m_lBtn.Count);
					return;
				}

				skinButton = (scnMySpaceSkinUnit)LoadUnity(preloadedSkinButton);
				skinButton.SetSkinUnit(m_lSortedSkin[m_iRealLoadSkin]);
				if(m_strUsedSkin == m_lSortedSkin[m_iRealLoadSkin].m_SID)
					skinButton.SetUse(true);
				else
					skinButton.SetUse(false);
			}

			skinButton.Hide();
			m_lBtn.Add(skinButton);		

			m_iLoadSkin++;
			return;
		}
	}

	#endregion

	#region State

	protected override void st_live_in()
	{
		base.st_live_in();
		LoadMusic_Processing();
		if(m_bLoad)
		{
			// An empty skin list stays in this state with no buttons.
			SetInitCursor(0);
			if(m_lSortedSkin.Count > 0)
				ChangeObjState((int)STATE.ST_LIVE);
		}
	}

	protected override void st_live()
	{
		base.st_live();
		{
			bool bOK = false;

			// A held touch becomes a drag only once its slide vector's squared length exceeds 30.
			// The x position is negated for the slide input, as in the other touch states.
			if(rsqInput.I.GetTouchCount() > 0)
				if(TOUCH_STATE.PRESS == rsqInput.I.GetTouch(0).CURRENT_STATE)
					if(Vector2.SqrMagnitude(rsqInput.I.GetTouch(0).GetSlideVector()) > 30)
					{
						bOK = true;
						StartSlide(-rsqInput.I.GetTouch(0).CURRENT_POS.x);
					}
			
			if(false == bOK)
			{
				// Button Check
				if(buttonListCurrent.GetButtonTouchState() == TOUCH_STATE.UP)
				{
					if(false == m_lBtn[m_lIndex[(int)LIST_CURSOR.CUR]].IsSelected())
						m_lBtn[m_lIndex[(int)LIST_CURSOR.CUR]].SetSelected();
					else
						m_bSelect = true;
					
					buttonListCurrent.InitTouchState();
				}
				else if(buttonListNext.GetButtonTouchState() == TOUCH_STATE.UP)
				{
					buttonListNext.InitTouchState();
					MoveToCursor(GetCurrentIndex() + 1);
				}
				else if(buttonListPrev.GetButtonTouchState() == TOUCH_STATE.UP)
				{
					buttonListPrev.InitTouchState();
					MoveToCursor(GetCurrentIndex() - 1);
				}
				
				if(rsqApplication.I.IsEditorMode())
				{
					if(Input.GetKeyDown(KeyCode.RightArrow))
					{
						MoveToCursor(GetCurrentIndex() + 1);
					}
					else if(Input.GetKeyDown(KeyCode.LeftArrow))
					{
						MoveToCursor(GetCurrentIndex() - 1);
					}
				}
			}
		}
	}

	protected override void st_touching()
	{
		base.st_touching();
		{
			bool bOK = false;

			if(rsqInput.I.GetTouchCount() > 0)
				if(	rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.DOWN ||
				   	rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.PRESS)
				{
					SetTouchData(-rsqInput.I.GetTouch(0).CURRENT_POS.x);
					bOK = true;
				}
			
			// Once the touch is neither down nor pressed, the slide ends with the negated
			// horizontal release velocity.
			if(false == bOK)
				EndSlide(-rsqInput.I.GetTouch(0).GetSlideVelocityVector().x);
		}
	}

	protected override void st_auto_moving()
	{
		base.st_auto_moving();

		// A fresh touch interrupts automatic movement and starts a new slide from where the finger
		// went down.
		if(rsqInput.I.GetTouchCount() > 0)
			if(rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.DOWN)
				StartSlide(-rsqInput.I.GetTouch(0).DOWN_POS.x);
	}

	protected override void st_auto_index_moving()
	{
		base.st_auto_index_moving();
		
		if(rsqInput.I.GetTouchCount() > 0)
			if(rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.DOWN)
				StartSlide(-rsqInput.I.GetTouch(0).DOWN_POS.x);
	}

	#endregion

	public bool IsSelectSkin()
	{
		return m_bSelect;
	}

	public rsqFileSkinUnit GetSelectedSkinUnit()
	{
		// Returns the centre slot's skin; with repeated buttons, several indices give the same
		// skin.
		return m_lBtn[m_lIndex[(int)LIST_CURSOR.CUR]].GetSkinUnit();
	}

	public void UnselectSkin()
	{
		m_bSelect = false;
	}

	/// <summary>
	/// Only buttons whose skin SID equals the given one show the use icon, so every repeated copy
	/// of that skin is marked.
	/// </summary>
	public void ReloadUsingSkin(string SID)
	{
		m_strUsedSkin = SID;
		foreach(scnMySpaceSkinUnit elem in m_lBtn)
		{
			if(elem.GetSkinUnit().m_SID == SID)
				elem.SetUse(true);
			else
				elem.SetUse(false);
		}
	}
}
