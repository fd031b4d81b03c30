/*
 * A sliding carousel of paid skins built on rsqSlidable. LoadMusicList fetches the paid-only
 * sorted skins and enters ST_LIVE_IN, where each run creates one button until the list is full;
 * then the cursor is reset and ST_LIVE begins. SetAdaptSlide keeps seven slots around the current
 * index, shows only the buttons in those slots and places each one between two tag positions
 * according to the slide's fractional cursor. In ST_LIVE, swipes, the prev/next buttons and editor
 * arrow keys move the cursor, and tapping the current button first marks it and then raises the
 * flag that IsSelectSkin and GetSelectedSkinUnit serve.
 */
using UnityEngine;
using System.Collections.Generic;

public class scnShopSkinList : rsqSlidable
{
	public GameObject preloadedSkinButton;
	public int startIndex = 0;
	public rsqUIButtonController buttonListCurrent;
	public rsqUIButtonController buttonListPrev;
	public rsqUIButtonController buttonListNext;
	/// <summary>
	/// Placement anchors; SetAdaptSlide reads indexes up to NEXT3 + 2 = 8, so at least nine tags
	/// are needed, and the loader also uses this length as the minimum button count.
	/// </summary>
	public rsqTagController[] tags = new rsqTagController[9];

	private enum LIST_CURSOR
	{
		PREV3		= 0,
		PREV2		= 1,
		PREV1		= 2,
		CUR			= 3,
		NEXT1		= 4,
		NEXT2		= 5,
		NEXT3		= 6,
		
		NUM			= 7,
	}
	private List<scnShopSkinUnit>	m_lBtn;
	
	public float touchSense		= 1.5f;
	public float recoveryTime	= 0.5f;
	
	/// <summary>
	/// Button index shown in each of the seven slots, refreshed by UpdateCursor.
	/// </summary>
	private int[]	m_lIndex	= new int[(int)LIST_CURSOR.NUM];
	private float[]	m_lAlpha	= new float[(int)LIST_CURSOR.NUM];
	
	private List<rsqFileSkinUnit> m_lSortedSkin;
	private int m_iLoadSkin;
	private int m_iRealLoadSkin;
	private bool m_bSelect;
	private bool m_bLoadList;
	private bool m_bLoad;
	
	//--------------------------------------------------------
	//--------------------------------------------------------
	
	protected override void Initialize_Slide()
	{
		m_lBtn			= new List<scnShopSkinUnit>();
		
		// The list is still empty here, so the slider starts with zero items until loading
		// finishes.
		SetNumItems(m_lBtn.Count);
		SetTouchSense(touchSense);
		SetInitCursor(startIndex);
		SetAutoMoveTime(recoveryTime);
		
		LoadMusicList();
	}
	
	protected override void SetAdaptSlide()
	{
		if(m_bLoad)
		{
			if(IsIndexChange())
			{
				UpdateCursor();
				for(int i=0; i<m_lBtn.Count; i++)
				{
					if(IsShowButton(i) == false)
					{
						m_lBtn[i].Hide();
					}
					else if(i == m_lIndex[(int)LIST_CURSOR.CUR])
					{
						m_lBtn[i].On();
					}
					else
					{
						m_lBtn[i].Off();
					}
				}
				
				AdaptIndexChange();
			}
			
			//----------------------------
			int btnIndex_PREV3			= m_lIndex[(int)LIST_CURSOR.PREV3];
			int btnIndex_PREV2			= m_lIndex[(int)LIST_CURSOR.PREV2];
			int btnIndex_PREV1			= m_lIndex[(int)LIST_CURSOR.PREV1];
			int btnIndex_CUR			= m_lIndex[(int)LIST_CURSOR.CUR];
			int btnIndex_NEXT1			= m_lIndex[(int)LIST_CURSOR.NEXT1];
			int btnIndex_NEXT2			= m_lIndex[(int)LIST_CURSOR.NEXT2];
			int btnIndex_NEXT3			= m_lIndex[(int)LIST_CURSOR.NEXT3];
			
			float tITP;
			// tITP is one minus the cursor's fraction past its reference index; e.g. an
			// interpolated cursor of 3.25 with current index 3 gives 0.75, and each button is
			// blended from its own slot tag toward the next slot's tag.
			if(IsSubCursorOver())
			{
				tITP = GetInterpolatedCursor() - GetCurrentIndex();
				tITP = 1.0f - tITP;
				SetButtonSetting(btnIndex_PREV3		, (int)LIST_CURSOR.PREV3, (int)LIST_CURSOR.PREV2, tITP);
				SetButtonSetting(btnIndex_PREV2		, (int)LIST_CURSOR.PREV2, (int)LIST_CURSOR.PREV1, tITP);
				SetButtonSetting(btnIndex_PREV1		, (int)LIST_CURSOR.PREV1, (int)LIST_CURSOR.CUR	, tITP);
				SetButtonSetting(btnIndex_CUR		, (int)LIST_CURSOR.CUR	, (int)LIST_CURSOR.NEXT1, tITP);
				SetButtonSetting(btnIndex_NEXT1		, (int)LIST_CURSOR.NEXT1, (int)LIST_CURSOR.NEXT2, tITP);
				SetButtonSetting(btnIndex_NEXT2		, (int)LIST_CURSOR.NEXT2, (int)LIST_CURSOR.NEXT3, tITP);
				SetButtonSetting(btnIndex_NEXT3		, (int)LIST_CURSOR.NEXT3, (int)LIST_CURSOR.NEXT3 + 1, tITP);
			}
			else
			{
				// Here the reference is one index earlier and every button uses tags one slot
				// later, e.g. cursor 2.75 with current index 3 gives 2.75 - 2 = 0.75, so tITP is
				// 0.25.
				tITP = GetInterpolatedCursor() - (GetCurrentIndex() - 1);
				tITP = 1.0f - tITP;
				SetButtonSetting(btnIndex_PREV3		, (int)LIST_CURSOR.PREV2, (int)LIST_CURSOR.PREV1, tITP);
				SetButtonSetting(btnIndex_PREV2		, (int)LIST_CURSOR.PREV1, (int)LIST_CURSOR.CUR	, tITP);
				SetButtonSetting(btnIndex_PREV1		, (int)LIST_CURSOR.CUR	, (int)LIST_CURSOR.NEXT1, tITP);
				SetButtonSetting(btnIndex_CUR		, (int)LIST_CURSOR.NEXT1, (int)LIST_CURSOR.NEXT2, tITP);
				SetButtonSetting(btnIndex_NEXT1		, (int)LIST_CURSOR.NEXT2, (int)LIST_CURSOR.NEXT3, tITP);
				SetButtonSetting(btnIndex_NEXT2		, (int)LIST_CURSOR.NEXT3, (int)LIST_CURSOR.NEXT3 + 1, tITP);
				SetButtonSetting(btnIndex_NEXT3		, (int)LIST_CURSOR.NEXT3 + 1, (int)LIST_CURSOR.NEXT3 + 2, tITP);
			}
		}
	}
	
	private void UpdateCursor()
	{
		// Neighbours wrap around the list; e.g. with 12 items and current index 0, PREV1 to PREV3
		// are 11, 10, 9 and NEXT1 to NEXT3 are 1, 2, 3.
		m_lIndex[(int)LIST_CURSOR.CUR] = GetCurrentIndex();
		
		m_lIndex[(int)LIST_CURSOR.PREV1] = m_lIndex[(int)LIST_CURSOR.CUR] - 1;
		if(m_lIndex[(int)LIST_CURSOR.PREV1] < 0)
			m_lIndex[(int)LIST_CURSOR.PREV1] = GetNumItem() - 1;
		
		m_lIndex[(int)LIST_CURSOR.PREV2] = m_lIndex[(int)LIST_CURSOR.PREV1] - 1;
		if(m_lIndex[(int)LIST_CURSOR.PREV2] < 0)
			m_lIndex[(int)LIST_CURSOR.PREV2] = GetNumItem() - 1;
		
		m_lIndex[(int)LIST_CURSOR.PREV3] = m_lIndex[(int)LIST_CURSOR.PREV2] - 1;
		if(m_lIndex[(int)LIST_CURSOR.PREV3] < 0)
			m_lIndex[(int)LIST_CURSOR.PREV3] = GetNumItem() - 1;
		
		//----
		
		m_lIndex[(int)LIST_CURSOR.NEXT1] = m_lIndex[(int)LIST_CURSOR.CUR] + 1;
		if(m_lIndex[(int)LIST_CURSOR.NEXT1] >= GetNumItem())
			m_lIndex[(int)LIST_CURSOR.NEXT1] = 0;
		
		m_lIndex[(int)LIST_CURSOR.NEXT2] = m_lIndex[(int)LIST_CURSOR.NEXT1] + 1;
		if(m_lIndex[(int)LIST_CURSOR.NEXT2] >= GetNumItem())
			m_lIndex[(int)LIST_CURSOR.NEXT2] = 0;
		
		m_lIndex[(int)LIST_CURSOR.NEXT3] = m_lIndex[(int)LIST_CURSOR.NEXT2] + 1;
		if(m_lIndex[(int)LIST_CURSOR.NEXT3] >= GetNumItem())
			m_lIndex[(int)LIST_CURSOR.NEXT3] = 0;
	}
	
	private bool IsShowButton(int cursor)
	{
		// A button is shown only if its index sits in one of the seven slots.
		for(int i=0;i<(int)LIST_CURSOR.NUM;i++)
		{
			if(m_lIndex[i]	== cursor)
				return true;
		}
		return false;
	}
	
	private void SetButtonSetting(int iBtn, int iTag_A, int iTag_B, float tITP)
	{
		// Out-of-range button indexes are skipped instead of throwing.
		if(iBtn > -1 && iBtn < GetNumItem())
		{
			m_lBtn[iBtn].SetPos(GetITPLPos(iTag_A, iTag_B, tITP));
		}
	}
	
	private Vector3 GetITPLPos(int iTag_A, int iTag_B, float tITP)
	{
		return rsqFunc.Interpolation(tags[iTag_A].m_transform.position, tags[iTag_B].m_transform.position, tITP, 1f);
	}
	
	//-------------------------------------------------------------------
	public void LoadMusicList()
	{
		// Resets loading so st_live_in rebuilds the buttons from this fresh sorted list.
		m_bLoad = false;
		SetNumItems(0);
		m_lBtn.Clear();
		m_lSortedSkin = rsqFileSkinPack.I.GetSortedList(SKIN_SORT_WAY.PAID_ONLY);
		
		m_iLoadSkin = 0;
		m_iRealLoadSkin = 0;

		ChangeObjState( (int)STATE.ST_LIVE_IN );
	}
	
	private void LoadMusic_Processing()
	{
		if(m_bLoad == false)
		{
			scnShopSkinUnit tObj;
			// With more skins than tags, each skin gets exactly one button, and loading ends once
			// every skin has one.
			if(m_lSortedSkin.Count > tags.Length)
			{
				if(m_iLoadSkin >= m_lSortedSkin.Count)
				{
					m_bLoad = true;
					SetNumItems( m_lBtn.Count );
					
					return;
				}
				
				tObj = (scnShopSkinUnit)LoadUnity(preloadedSkinButton);
				tObj.SetSkinUnit( m_lSortedSkin[m_iLoadSkin] );
			}
			else
			{
				// Otherwise skins repeat in order until there are at least tags.Length buttons and
				// the count is a multiple of the skin count; with nine tags, 4 skins give 12
				// buttons (stop at 12 since 12 >= 9 and 12 % 4 == 0), 2 skins give 10, and 9 skins
				// give 9.
				m_iRealLoadSkin = m_iLoadSkin%m_lSortedSkin.Count;
				if(m_iLoadSkin >= tags.Length && m_iRealLoadSkin == 0)
				{
					m_bLoad = true;
					SetNumItems( m_lBtn.Count );
					
					return;
				}
				
				tObj = (scnShopSkinUnit)LoadUnity(preloadedSkinButton);
				tObj.SetSkinUnit( m_lSortedSkin[m_iRealLoadSkin] );
			}
			
			tObj.Hide();
			m_lBtn.Add(tObj);
			
			// One button is created per call, so loading spreads over several runs of st_live_in.
			m_iLoadSkin++;
		}
		
	}
	
	//-------------------------------------------------------------------
	protected override void st_live_in()
	{
		base.st_live_in();
		
		// The count is checked first because LoadMusic_Processing takes a modulo by it; an empty
		// list counts as loaded but never leaves ST_LIVE_IN.
		if(m_lSortedSkin.Count > 0)
			LoadMusic_Processing();
		else
			m_bLoad = true;
		
		if(m_bLoad)
		{
			SetInitCursor(0);
			if(m_lSortedSkin.Count > 0)
			{
				ChangeObjState( (int)STATE.ST_LIVE );
			}
		}
	}
	
	protected override void st_live()
	{
		base.st_live();

		bool bSlide = false;
		
		//알맞은 곡으로 타겟팅 조정
		if(rsqInput.I.GetTouchCount() > 0 && rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.PRESS && rsqInput.I.GetTouch(0).GetSlideVector().sqrMagnitude > 30)
		{
			// A press whose slide vector's squared length passes 30 has started a drag, so buttons
			// are not handled in this run.
			bSlide = true;
			StartSlide(-rsqInput.I.GetTouch(0).CURRENT_POS.x);
		}
		
		if(!bSlide)
		{			
			if(buttonListCurrent.GetButtonTouchState() == TOUCH_STATE.UP)
			{
				// A first release on the current button marks it selected; a second release on the
				// already selected button raises m_bSelect.
				if(m_lBtn[m_lIndex[(int)LIST_CURSOR.CUR]].IsSelected() == false)
				{
					m_lBtn[m_lIndex[(int)LIST_CURSOR.CUR]].SetSelected();
				}
				else
				{
					m_bSelect = true;
				}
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
			
			// Arrow keys step the cursor only in editor mode.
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
	
	//-------------------
	protected override void st_touching()
	{
		base.st_touching();
		
		bool bTouch = false;
		if(rsqInput.I.GetTouchCount() > 0)
		{
			if(rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.DOWN ||
			   rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.PRESS)
			{
				SetTouchData(-rsqInput.I.GetTouch(0).CURRENT_POS.x);
				bTouch = true;
			}
		}
		
		// Once the touch is neither down nor pressed, the slide ends with the touch's horizontal
		// slide velocity, negated like the positions.
		if(!bTouch)
			EndSlide(-rsqInput.I.GetTouch(0).GetSlideVelocityVector().x);
	}

	//-------------------
	protected override void st_auto_moving()
	{
		base.st_auto_moving();
		
		// Recovery시 체크
		if(rsqInput.I.GetTouchCount() > 0 && 
		   rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.DOWN)
		{
			// A new touch during automatic movement interrupts it and starts a drag from where the
			// finger went down.
			StartSlide(-rsqInput.I.GetTouch(0).DOWN_POS.x);
		}
	}

	//---------------------
	protected override void st_auto_index_moving()
	{
		base.st_auto_index_moving();
		
		// Recovery시 체크
		if(rsqInput.I.GetTouchCount() > 0 && 
		   rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.DOWN)
		{
			// Same interruption as in st_auto_moving.
			StartSlide(-rsqInput.I.GetTouch(0).DOWN_POS.x);
		}
	}
	
	//------------------
	public bool IsSelectSkin()
	{
		return m_bSelect;
	}
	
	public rsqFileSkinUnit GetSelectedSkinUnit()
	{
		// Returns the data of the button in the CUR slot.
		return m_lBtn[m_lIndex[(int)LIST_CURSOR.CUR]].GetSkinUnit();
	}
}
