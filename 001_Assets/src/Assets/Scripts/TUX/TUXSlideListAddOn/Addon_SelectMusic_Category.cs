/*
 * Shows a sliding list of music categories and keeps the linked music list in step with the chosen
 * one. When the slide becomes ready, it rebuilds the category list and reads the last played
 * category from save data. LoadListData, GetNextObject and LoadUnitEvent give the item count, the
 * item at each index and each slot's label. When the list stops on a new category, that category
 * is saved and the music list reloads. The prev and next buttons move the cursor by one step.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class scnTUXAddOn_SelectMusic_Category : midetorTUX_SlideListAddOn {
	/// <summary>
	/// Indexed by slide tag, like slideTagPos, so both arrays need an entry for every tag used.
	/// </summary>
	public float[]	unitAlpha;
	public float[]	unitScale;

	public midetorTUX_ButtonGroup	buttonPrev;
	public midetorTUX_ButtonGroup	buttonNext;
	public midetorTUX_SlideListAddOn	musicList;

	/// <summary>
	/// The last saved or applied category, compared with the cursor item to tell whether the choice
	/// changed.
	/// </summary>
	private MUSIC_SORT_IN_LIST	m_curCategory;

	private List<MUSIC_SORT_IN_LIST> m_lCategory = new List<MUSIC_SORT_IN_LIST>();


	protected override void LoadListData(){
		SetNumItems( this.m_lCategory.Count );
		SetNumItems_Real( this.m_lCategory.Count );

		//! 이전에 선택했던 카테고리로 커서 변경하기.
		int tCursorIndex = 0;
		for(int i=0; i < this.m_lCategory.Count; ++i){
			if(m_curCategory == m_lCategory[i]){
				tCursorIndex = i;
				break;
			}
		}
		SetCursor( tCursorIndex );

		// Every unit is cleared and hidden, so none keeps its old label until it is loaded again.
		for(int i=0;i < this.m_lUnit.Length; ++i){
			this.m_lUnit[i].CancelLoaded();
			this.m_lUnit[i].m_tuxGroup.UnlockRender();
			this.m_lUnit[i].m_tuxGroup.Hide(true);
		}
	}

	protected override void LoadUnitEvent(params object[] param){
		midetorTUX_GroupBase tSlot =  (midetorTUX_GroupBase)param[0];
		
		// A null item comes from GetNextObject for an index outside the list, so the slot is
		// hidden instead of labelled.
		if(param[1] == null){
			tSlot.UnlockRender();
			tSlot.Hide(true);
			return;
		}

		tSlot.UnlockRender();

		MUSIC_SORT_IN_LIST tspCategory = (MUSIC_SORT_IN_LIST)param[1];
		midetorTUX_Text tCategoryName = (midetorTUX_Text)tSlot.GetChildTUXObject("BaseText");
		// All three THEME values show the same label; a category with no case keeps whatever text
		// the slot already had.
		switch(tspCategory){
		case MUSIC_SORT_IN_LIST.NEW:
			tCategoryName.SetText("NEW");
			break;
		case MUSIC_SORT_IN_LIST.MY_SONG:
			tCategoryName.SetText("My Song");
			break;
		case MUSIC_SORT_IN_LIST.CLASSIC:
			tCategoryName.SetText("CLASSIC");
			break;
		case MUSIC_SORT_IN_LIST.K_POP:
			tCategoryName.SetText("K-POP");
			break;
		case MUSIC_SORT_IN_LIST.OST:
			tCategoryName.SetText("OST");
			break;
		case MUSIC_SORT_IN_LIST.THEME_1:
			tCategoryName.SetText("THEME");
			break;
		case MUSIC_SORT_IN_LIST.THEME_2:
			tCategoryName.SetText("THEME");
			break;
		case MUSIC_SORT_IN_LIST.THEME_3:
			tCategoryName.SetText("THEME");
			break;
		}
		tCategoryName.Show_RenderUnlock(true);

		// Rendering is unlocked only while the label is changed and locked again once it is set.
		tSlot.LockRender();
	}
	
	protected override void SetUnitSetting(int iUnit, int iTag_A, int iTag_B, float tITP){
		if(iUnit <= -1 || iUnit >= this.m_nUnit) return;
		
		// One factor, tITP, blends position, alpha and scale together from tag A toward tag B.
		this.m_lUnit[ iUnit ].m_tuxGroup.SetPos( midetorFunc.Interpolation(this.slideTagPos[iTag_A].m_transform.position , this.slideTagPos[iTag_B].m_transform.position, tITP, 1.0f) );	// 유닛 위치 설정
		this.m_lUnit[ iUnit ].m_tuxGroup.SetAlpha( midetorFunc.Interpolation(this.unitAlpha[iTag_A], this.unitAlpha[iTag_B], tITP, 1.0f), true);
		this.m_lUnit[ iUnit ].m_tuxGroup.SetScale( midetorFunc.Interpolation(this.unitScale[iTag_A], this.unitScale[iTag_B], tITP, 1.0f));
	}
	
	protected override object GetNextObject(int iData){
		if(iData < 0 || iData >= this.m_lCategory.Count){
			return null;
		}

		return m_lCategory[iData];
	}

	protected override void SlideEvent_ST_READY_FirstFrame(){
		// 현 선택된 카테고리 가져옴.
		m_curCategory = midetorFileSaveData.I.GetLastPlayedCategory();

		// The order of the adds fixes the indices: NEW is 0, MY_SONG 1, CLASSIC 2, K_POP 3 and OST
		// 4.
		m_lCategory.Clear();
		m_lCategory.Add( MUSIC_SORT_IN_LIST.NEW );
		m_lCategory.Add( MUSIC_SORT_IN_LIST.MY_SONG );

		m_lCategory.Add( MUSIC_SORT_IN_LIST.CLASSIC );
		m_lCategory.Add( MUSIC_SORT_IN_LIST.K_POP );
		m_lCategory.Add( MUSIC_SORT_IN_LIST.OST );
	}

	protected override void SlideEvent_ST_LIVE_IN(){

	}

	protected override void SlideEvent_ST_LIVE_FirstFrame(){
		buttonPrev.InitTouchState();
		buttonNext.InitTouchState();


		// The music list reloads only when the resting category differs, not every time the slide
		// stops.
		if(this.m_curCategory != m_lCategory[ GetCurrentIndex() ]){

			this.m_curCategory = m_lCategory[ GetCurrentIndex() ];
			
			midetorFileSaveData.I.SetPlayingCategory(this.m_curCategory);
			
			musicList.ReloadList();
		}
	}

	protected override void SlideEvent_ST_LIVE_StartSlide(){

	}

	protected override void SlideEvent_ST_LIVE_NotSlide(){
		// If both buttons are released in the same frame, prev wins.
		if(buttonPrev.GetButtonTouchState() == TOUCH_STATE.UP){
			buttonPrev.InitTouchState();
			MoveListCursor( GetCurrentIndex() - 1 );
		}else if(buttonNext.GetButtonTouchState() == TOUCH_STATE.UP){
			buttonNext.InitTouchState();
			MoveListCursor( GetCurrentIndex() + 1 );
		}

	}

	protected override void SlideEvent_ST_AfterTouch_FirstFrame(){
	
	}

	protected override void SlideEvent_ST_AfterTouch(){

	}
}
