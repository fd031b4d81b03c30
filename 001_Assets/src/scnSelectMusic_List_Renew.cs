/*
 * Runs a scrolling music selection list on top of the rsqSlidable slider. It loads the sorted
 * music entries for the current sort category and difficulty, and fills the units in musicUnit
 * with entries starting at the current index. While the cursor moves, the rows are interpolated
 * between neighbouring tag positions. The state methods turn touches into slides or unit
 * selections. In st_live, a tap on the category button advances m_sortType and enters LIVE_IN, and
 * st_live_in then reloads the list and returns to ALIVE. A fading scroll bar and one sliding
 * thumbnail per category are animated alongside. Outside code reads the chosen entry through
 * IsSelectMusic, IsLongPressedMusic and GetSelectedMusicUnit, then clears it with InitSelectMusic.
 */
using UnityEngine;

public class scnSelectMusic_List_Renew : rsqSlidable {
	
	// Def
	private enum MUSIC_SORT_TYPE {
		/// <summary>
		/// The order matters here. The values index bgColor_*, thumbGroup, the thumb images and
		/// thumbParticle, and the category button steps through them by adding one modulo NUM, so
		/// NEW comes after OST.
		/// </summary>
		NEW		= 0,
		TOP		= 1,
		CLASSIC	= 2,
		K_POP	= 3,
		OST		= 4,
		NUM		= 5,
	};
	private enum THUMB_IMAGE_TAG {
		/// <summary>
		/// These name the slots of tagThumbPos. An incoming thumbnail slides from IN to CUR, and an
		/// outgoing one slides from where it is to OUT.
		/// </summary>
		IN		= 0,
		CUR		= 1,
		OUT		= 2,
		NUM		= 3,
	}
	
	// How to setUp
	public Color[] bgColor_Easy = new Color[5];
	/// <summary>
	/// Holds one colour per sort category, picked in LoadMusicList by (int)m_sortType for the
	/// matching difficulty, so each array needs at least MUSIC_SORT_TYPE.NUM entries.
	/// </summary>
	public Color[] bgColor_Normal = new Color[5];
	public Color[] bgColor_Hard = new Color[5];
	public rsqMainBGManager bgManager;
	public rsqGUI_Button buttonUpperBG;
	// Def // InputManager
	public float touchSense = 1.5f;
	/// <summary>
	/// Passed to the base slider as its auto-move time.
	/// </summary>
	public float recoveryTime = 0.5f;
	/// <summary>
	/// Number of seconds st_live takes to fade the scroll bar from scrollBarAlpha down to zero
	/// after a scroll before hiding it.
	/// </summary>
	public float scrollBarShowTime = 1.0f;
	public float scrollBarAlpha = 0.5f;
	// Def // MusicList
	public int startIndex = 0;
	/// <summary>
	/// Visible row slots: unit i shows the entry at current index plus i. tag_ListBody and
	/// tag_ListIcon need one more entry than this array, and the musicList_* arrays need at least
	/// as many.
	/// </summary>
	public scnSelectMusic_Unit[] musicUnit = new scnSelectMusic_Unit[6];
	public rsqGroupController scrollBar;
	public rsqMeshController scrollBarMesh;
	public rsqTagController scrollBarPos_Start;
	public rsqTagController scrollBarPos_End;
	/// <summary>
	/// LoadMusicList recomputes the y of this tag for the current item count, so that the shrunken
	/// scroll bar stops at the bottom edge instead of running past it.
	/// </summary>
	public rsqTagController scrollBarPos_End_Dynamic;
	// Def // ThumbAnimation
	public Transform[] thumbGroup = new Transform[(int)MUSIC_SORT_TYPE.NUM];
	public rsqMeshController[] thumbImage = new rsqMeshController[(int)MUSIC_SORT_TYPE.NUM];
	public rsqMeshController[] thumbImage_Eng = new rsqMeshController[(int)MUSIC_SORT_TYPE.NUM];
	public rsqTagController[] tagThumbPos = new rsqTagController[(int)THUMB_IMAGE_TAG.NUM];
	public float thumbLiveInTime = 0.4f;
	public float thumbLiveOutTime = 0.2f;
	/// <summary>
	/// Screen x given as fractions of screen width for the IN and OUT thumbnail tags. The negative
	/// values put them left of screen x 0, while CUR uses 0.12.
	/// </summary>
	public float tagThumbScreenPosX_In = -0.4f;
	public float tagThumbScreenPosX_Out = -0.6f;
	public rsqParticleGroupController[] thumbParticle = new rsqParticleGroupController[(int)MUSIC_SORT_TYPE.NUM];
	// Def // SortButton
	public rsqUIButtonController btnCategoryChange;
	// Def // CurAllState
	public Transform curDifficultyMeshGroup;
	public rsqMeshController[] curDifficultyMesh = new rsqMeshController[4];
	public rsqParticleGroupController[] curDifficultyParticle = new rsqParticleGroupController[4];
	// Def // SlideBar
	public rsqGUITagController[] tag_ListBody = new rsqGUITagController[7];
	public rsqGUITagController[] tag_ListIcon = new rsqGUITagController[7];
	public rsqGUIBaseController[] musicList_Body_Odd = new rsqGUIBaseController[6];
	public rsqGUIBaseController[] musicList_Body_Even = new rsqGUIBaseController[6];
	public rsqGUIBaseController[] musicList_Body_Active = new rsqGUIBaseController[6];
	public rsqGUIBaseController[] musicList_IconGroup = new rsqGUIBaseController[6];
	// Def // Sound
	public rsqSoundController soundChangeIndex;
	public rsqSoundController soundChangeCategory;
	
	/// <summary>
	/// Per-category thumbnail animation state, indexed by (int)MUSIC_SORT_TYPE: the running flag,
	/// hide-when-done flag, elapsed and total time, the acc argument to Interpolation_Acc, and the
	/// start, target and current alpha and position.
	/// </summary>
	private bool[] m_bThumbAni = new bool[(int)MUSIC_SORT_TYPE.NUM];
	private bool[] m_bThumb_HideAfterAni = new bool[(int)MUSIC_SORT_TYPE.NUM];
	private float[] m_tThumb = new float[(int)MUSIC_SORT_TYPE.NUM];
	private float[] m_tThumb_Length = new float[(int)MUSIC_SORT_TYPE.NUM];
	private float[] m_accThumb = new float[(int)MUSIC_SORT_TYPE.NUM];
	private float[] m_thumb_PrevAlpha = new float[(int)MUSIC_SORT_TYPE.NUM];
	private float[] m_thumb_NextAlpha = new float[(int)MUSIC_SORT_TYPE.NUM];
	private float[] m_thumb_CurAlpha = new float[(int)MUSIC_SORT_TYPE.NUM];
	private Vector3[] m_thumb_PrevPos = new Vector3[(int)MUSIC_SORT_TYPE.NUM];
	private Vector3[] m_thumb_NextPos = new Vector3[(int)MUSIC_SORT_TYPE.NUM];
	private Vector3[] m_thumb_CurPos = new Vector3[(int)MUSIC_SORT_TYPE.NUM];
	/// <summary>
	/// The thumbnail set chosen by localization in Initialize_Slide. All animation code reads this
	/// array rather than thumbImage or thumbImage_Eng.
	/// </summary>
	private rsqMeshController[] m_thumbImage = new rsqMeshController[(int)MUSIC_SORT_TYPE.NUM];

	/// <summary>
	/// Null until the first LoadMusicList, which is why st_live checks it before reading Count.
	/// </summary>
	private System.Collections.Generic.List<rsqFileMusicUnit> m_lSortedMusic;
	
	/// <summary>
	/// Set by CheckTouchedMusicUnit and read from outside. Only InitSelectMusic clears them.
	/// </summary>
	private bool m_bSelect = false;
	private bool m_bLongPress = false;
	private bool m_bLoadList = false;
	private rsqFileMusicUnit m_pSelectedMusicUnit;
	
	private bool m_bScrollBarShow;
	private float m_tScrollBarShow;
	
	/// <summary>
	/// Gates UpdateListData and SetAdaptSlide. LoadMusicList holds it false while it rebuilds the
	/// list and item count.
	/// </summary>
	private bool m_bLoad = false;
	/// <summary>
	/// The index recorded when st_live is entered. The index-change sound plays only when it
	/// differs from the one recorded the previous time.
	/// </summary>
	private int m_iMusic_InLive;
	private int m_iMusic_InLivePrev;
	
	/// <summary>
	/// A cursor saved by SaveCurrentCursorByPurchase and restored once by SetPrevCursorByPurchase.
	/// </summary>
	private int m_iCursor_PrevPurchase;
	private bool m_bMoveCursor_ByPurchase;
	
	private MUSIC_SORT_TYPE m_sortType = MUSIC_SORT_TYPE.NEW;
	
	//
	//																								func.
	//
	override protected void Initialize_Slide () {
		// Static UI & InputManager Init
		SetNumItems(0);
		// Initialize_Slide starts with zero items and no cursor wrap-around. LoadMusicList sets
		// the real item count later.
		SetTouchSense(touchSense);
		SetInitCursor(startIndex);
		SetAutoMoveTime(recoveryTime);
		SetRoundedCursor(false);
		// Rows rest on tag i+1. Tag 0 sits one slot before the first row and serves as the other
		// endpoint when SetAdaptSlide interpolates rows during a slide.
		for (int i=0; i<musicUnit.Length; ++i) {
			musicList_Body_Odd[i].SetLinkTag(tag_ListBody[i+1]);
			musicList_Body_Even[i].SetLinkTag(tag_ListBody[i+1]);
			musicList_Body_Active[i].SetLinkTag(tag_ListBody[i+1]);
			musicList_IconGroup[i].SetLinkTag(tag_ListIcon[i+1]);
			musicList_Body_Odd[i].MoveUI_TopDown();
			musicList_Body_Even[i].MoveUI_TopDown();
			musicList_Body_Active[i].MoveUI_TopDown();
			musicList_IconGroup[i].MoveUI_TopDown();
		}
		// Static UI & MusicList Init
		for (int i=0; i<musicUnit.Length; ++i) {
			musicUnit[i].HideAllComponent(false);
		}
		// Static UI & Scroll Bar Init
		float scrollBarPosX_Start = (0.0f)*rsqDefine.SCREEN_WIDTH;
		// The scroll bar track runs from 87.5% of screen height (90% on HD) down to screen y 0,
		// both at screen x 0. The start tag's z is used to convert both points.
		float scrollBarPosY_Start = 0.875f*rsqDefine.SCREEN_HEIGHT;
		if(rsqDefine.IS_HD_RESOLUTION) {
			scrollBarPosY_Start = 0.9f*rsqDefine.SCREEN_HEIGHT;
		}
		Vector3 v3ScrollBarScrPos_Start = rsqFunc.ScreenPosToWorldPos(new Vector2(scrollBarPosX_Start, scrollBarPosY_Start), scrollBarPos_Start.GetPosition().z);
		
		float scrollBarPosX_End = (0.0f)*rsqDefine.SCREEN_WIDTH;
		float scrollBarPosY_End = 0.0f*rsqDefine.SCREEN_HEIGHT;
		Vector3 v3ScrollBarScrPos_End = rsqFunc.ScreenPosToWorldPos(new Vector2(scrollBarPosX_End, scrollBarPosY_End), scrollBarPos_Start.GetPosition().z);
		
		// Adjust pos
		scrollBarPos_Start.SetPos(new Vector3(v3ScrollBarScrPos_Start.x, v3ScrollBarScrPos_Start.y, scrollBarPos_Start.GetPosition().z));
		scrollBarPos_End.SetPos(new Vector3(v3ScrollBarScrPos_End.x, v3ScrollBarScrPos_End.y, scrollBarPos_End.GetPosition().z));
		// The dynamic end starts at the start tag's x and the end tag's y. LoadMusicList later
		// replaces its y according to the list length.
		scrollBarPos_End_Dynamic.SetPos(new Vector3(v3ScrollBarScrPos_Start.x, scrollBarPos_End.GetPosition().y, scrollBarPos_End.GetPosition().z));
		
		// Hide
		scrollBarMesh.Hide();
		
		// Thumb ani init
		float fThumbYPos = tagThumbPos[0].transform.position.y;
		Vector3 v3ScrPos_ThumbIn = rsqFunc.ScreenPosToWorldPos(new Vector2(tagThumbScreenPosX_In*rsqDefine.SCREEN_WIDTH, 0.5f*rsqDefine.SCREEN_HEIGHT), tagThumbPos[0].GetPosition().z);
		Vector3 v3ScrPos_ThumbCur = rsqFunc.ScreenPosToWorldPos(new Vector2(0.12f*rsqDefine.SCREEN_WIDTH, 0.5f*rsqDefine.SCREEN_HEIGHT), tagThumbPos[1].GetPosition().z);
		Vector3 v3ScrPos_ThumbOut = rsqFunc.ScreenPosToWorldPos(new Vector2(tagThumbScreenPosX_Out*rsqDefine.SCREEN_WIDTH, 0.5f*rsqDefine.SCREEN_HEIGHT), tagThumbPos[2].GetPosition().z);
		v3ScrPos_ThumbIn.y = fThumbYPos;
		v3ScrPos_ThumbCur.y = fThumbYPos;
		v3ScrPos_ThumbOut.y = fThumbYPos;
		tagThumbPos[0].transform.Translate(v3ScrPos_ThumbIn - tagThumbPos[0].GetPosition(), Space.World); 
		tagThumbPos[1].transform.Translate(v3ScrPos_ThumbCur - tagThumbPos[1].GetPosition(), Space.World);
		tagThumbPos[2].transform.Translate(v3ScrPos_ThumbOut - tagThumbPos[2].GetPosition(), Space.World);
		
		// Category btn init
		btnCategoryChange.SetPos(tagThumbPos[1].GetPosition());
		btnCategoryChange.SetProjectTouchArea();
		
		// Thumb img init
		for (int i=0; i<thumbImage.Length; ++i) {
			thumbImage[i].enabled = true;
			thumbImage[i].Show();
			
			thumbImage_Eng[i].enabled = true;
			thumbImage_Eng[i].Show();
		}
		if ((int)rsqFileSystem.I.GetLocalization() == (int)LANGUAGE_TYPE.KOR) {
			for (int i=0; i<thumbImage.Length; ++i) {
				m_thumbImage[i] = thumbImage[i];
				thumbImage_Eng[i].Hide();
			}
		} else {
			for (int i=0; i<thumbImage_Eng.Length; ++i) {
				m_thumbImage[i] = thumbImage_Eng[i];
				thumbImage[i].Hide();
			}
		}
		SetThumbActive(0);
		
		// Current Difficulty Mesh
		Vector3 v3CurDifficultyPos = rsqFunc.ScreenPosToWorldPos(new Vector2(0, 0), curDifficultyMeshGroup.position.z);
		v3CurDifficultyPos.y = curDifficultyMeshGroup.position.y;
		v3CurDifficultyPos.z = curDifficultyMeshGroup.position.z;
		curDifficultyMeshGroup.Translate(v3CurDifficultyPos - curDifficultyMeshGroup.position, Space.World);
		
		// Uses mesh and particle index 1, 2 and 3 for EASY, NORMAL and HARD, and index 0 for any
		// other difficulty value, shown in grey at 0.7 alpha.
		switch(rsqGameData.I.GetCurrentBMSDifficulty()) {
			case BMS_DIFFICULTY.EASY:
				curDifficultyMesh[1].enabled = true;
				curDifficultyMesh[1].Show();
				curDifficultyMesh[1].SetColor(new Color(0.5f,0.5f,0.5f,0.7f));
				curDifficultyParticle[1].Emit();
				break;
			case BMS_DIFFICULTY.NORMAL:
				curDifficultyMesh[2].enabled = true;
				curDifficultyMesh[2].Show();
				curDifficultyMesh[2].SetColor(new Color(0.5f,0.5f,0.5f,0.7f));
				curDifficultyParticle[2].Emit();
				break;
			case BMS_DIFFICULTY.HARD:
				curDifficultyMesh[3].enabled = true;
				curDifficultyMesh[3].Show();
				curDifficultyMesh[3].SetColor(new Color(0.5f,0.5f,0.5f,0.7f));
				curDifficultyParticle[3].Emit();
				break;
			default:
				curDifficultyMesh[0].enabled = true;
				curDifficultyMesh[0].Show();
				curDifficultyMesh[0].SetColor(new Color(0.5f,0.5f,0.5f,0.7f));
				curDifficultyParticle[0].Emit();
				break;
		}
		
		ChangeObjState((int)SLIDE_OBJ_STATE.READY);
	}
	override protected void SetAdaptSlide () {
		// SetAdaptSlide does nothing while LoadMusicList is rebuilding. When the index changes, it
		// refreshes unit data and locks unit buttons. st_live unlocks the visible ones again on
		// its first frame.
		if (m_bLoad) {
			// Check change
			if (IsIndexChange()) {
				// Update list
				UpdateListData();
				
				// Lock unit
				for (int i=0; i<musicUnit.Length; ++i) {
					musicUnit[i].LockButton();
				}
				
				// Change Anim Scrn pos -> Scrn pos instantly
				AdaptIndexChange();
			}
			
			// Check change by state
			if (GetObjState() == (int)SLIDE_OBJ_STATE.ALIVE) {
				// On the first ALIVE frame the data is refreshed and the rows snap to their
				// resting tags with no interpolation.
				if (m_bFirstFrame) {
					UpdateListData();
					for (int i=0; i<musicUnit.Length; ++i) {
						musicList_Body_Odd[i].MoveUI_TopDown();
						musicList_Body_Even[i].MoveUI_TopDown();
						musicList_Body_Active[i].MoveUI_TopDown();
						musicList_IconGroup[i].MoveUI_TopDown();
					}
				}
			} else {
				// Interpolation
				float fInterpolatedCursor = GetInterpolatedCursor() - GetCurrentIndex();
				fInterpolatedCursor = 1.0f - fInterpolatedCursor;
				for (int i=0; i<musicUnit.Length; ++i) {
					musicList_Body_Odd[i].SetITP(tag_ListBody[i], tag_ListBody[i+1], fInterpolatedCursor);
					musicList_Body_Even[i].SetITP(tag_ListBody[i], tag_ListBody[i+1], fInterpolatedCursor);
					musicList_Body_Active[i].SetITP(tag_ListBody[i], tag_ListBody[i+1], fInterpolatedCursor);
					musicList_IconGroup[i].SetITP(tag_ListIcon[i], tag_ListIcon[i+1], fInterpolatedCursor);
					musicList_Body_Odd[i].MoveUI_TopDown();
					musicList_Body_Even[i].MoveUI_TopDown();
					musicList_Body_Active[i].MoveUI_TopDown();
					musicList_IconGroup[i].MoveUI_TopDown();
				}
				
				// Scroll bar
				if (m_bScrollBarShow) {
					// Show
					if (!scrollBarMesh.IsVisible()) {
						scrollBarMesh.SetAlpha(scrollBarAlpha);
						scrollBarMesh.Show();
						m_tScrollBarShow = 0;
					}
					
					// Adjust pos
					if (GetNumItem() > 1) {
						float fInterpolatedCursor2 = GetInterpolatedCursor();
						if (fInterpolatedCursor2 < 0) {
							fInterpolatedCursor2 = 0;
						} else if (fInterpolatedCursor2 > GetNumItem()-1) {
							fInterpolatedCursor2 = GetNumItem()-1;
						}
						scrollBar.SetPos(rsqFunc.Interpolation(scrollBarPos_Start.GetPosition(), scrollBarPos_End_Dynamic.GetPosition(), fInterpolatedCursor2, GetNumItem()-1));
					} else {
						scrollBar.SetPos(scrollBarPos_Start.GetPosition());
					}
				}
			}
		}
	}
	
	//
	//																								custom func.
	//
	public void LoadMusicList() {
		// Off m_bLoad
		m_bLoad = false;
		// Calc Sorted List
		SetNumItems(0);
		// Maps each category to a sort way for the current difficulty. The default branch leaves
		// m_lSortedMusic unchanged.
		switch (m_sortType) {
			case MUSIC_SORT_TYPE.NEW:
				m_lSortedMusic = rsqFileMusicPack.I.GetSortedList(MUSIC_SORT_WAY.ORDER_DEC, rsqGameData.I.GetCurrentBMSDifficulty());
				break;
			case MUSIC_SORT_TYPE.TOP:
				m_lSortedMusic = rsqFileMusicPack.I.GetSortedList(MUSIC_SORT_WAY.POPULAR_DEC, rsqGameData.I.GetCurrentBMSDifficulty());
				break;
			case MUSIC_SORT_TYPE.CLASSIC:
				m_lSortedMusic = rsqFileMusicPack.I.GetSortedList(MUSIC_SORT_WAY.CLASSIC_ONLY, rsqGameData.I.GetCurrentBMSDifficulty());
				break;
			case MUSIC_SORT_TYPE.K_POP:
				m_lSortedMusic = rsqFileMusicPack.I.GetSortedList(MUSIC_SORT_WAY.POP_ONLY, rsqGameData.I.GetCurrentBMSDifficulty());
				break;
			case MUSIC_SORT_TYPE.OST:
				m_lSortedMusic = rsqFileMusicPack.I.GetSortedList(MUSIC_SORT_WAY.OST_ONLY, rsqGameData.I.GetCurrentBMSDifficulty());
				break;
			default:
				break;
		}
		
		// Change BG Color, By current Difficulty
		switch (rsqGameData.I.GetCurrentBMSDifficulty())
		{
			// The background colour depends on both difficulty and category. Any other difficulty
			// value leaves the background as it was.
			case BMS_DIFFICULTY.EASY:
				bgManager.SetBGColorDelayed(bgColor_Easy[(int)m_sortType], 0.5f);
				break;
			case BMS_DIFFICULTY.NORMAL:
				bgManager.SetBGColorDelayed(bgColor_Normal[(int)m_sortType], 0.5f);
				break;
			case BMS_DIFFICULTY.HARD:
				bgManager.SetBGColorDelayed(bgColor_Hard[(int)m_sortType], 0.5f);
				break;
		}
			
		// Disable component
		for (int i=0; i<musicUnit.Length; ++i) {
			musicUnit[i].HideAllComponent(false);
		}
		
		// Calc cur index
		if (m_lSortedMusic.Count == 0) {
			// The item count is the number of possible first-row indices, Count - (units - 2).
			// With 6 units, 30 entries give 26 items, any count from 1 to 5 gives 1 item, and an
			// empty list gives 0.
			SetNumItems(0);
		} else if (m_lSortedMusic.Count < musicUnit.Length-1) {
			SetNumItems(1);
		} else {
			SetNumItems(m_lSortedMusic.Count - (musicUnit.Length-2));
		}
		
		// On m_bLoad
		m_bLoad = true;
		
		// Hide bar
		m_bScrollBarShow = false;
		// The bar is enabled but hidden, and m_bScrollBarShow is cleared so no fade continues from
		// the previous list.
		scrollBarMesh.enabled = true;
		scrollBarMesh.Hide();
		
		// Scroll bar Tag Adjust
		if (GetNumItem() <= 1) {
			// With one item or none, the bar spans the full track. Otherwise its height is 1/n and
			// its travel ends one bar height above the bottom.
			scrollBarPos_End_Dynamic.SetPos(scrollBarPos_End.GetPosition());
		} else {
			// Adjust end dynamic tag
			int iTempListCount = GetNumItem();
			// The cap keeps the bar at no less than 1/20 of the track height for long lists.
			if (iTempListCount > 20) {
				iTempListCount = 20;
			}
			
			// For example, with the start at y 10, the end at y 0 and 4 items: the delta is -10,
			// the dynamic end is 10 + 3*(-10)/4 = 2.5 and the y scale is 0.25, so the bar's travel
			// stops at 2.5.
			float v3ScrollBarScrPos_Y = scrollBarPos_End.GetPosition().y - scrollBarPos_Start.GetPosition().y;
			float v3ScrollBarScrPos_YDyn = scrollBarPos_Start.GetPosition().y + (iTempListCount-1)*v3ScrollBarScrPos_Y/iTempListCount;
			
			scrollBarPos_End_Dynamic.SetPos(new Vector3(scrollBarPos_End_Dynamic.GetPosition().x, v3ScrollBarScrPos_YDyn, scrollBarPos_End_Dynamic.GetPosition().z));
			
			scrollBar.SetScale(new Vector3(1.0f, 1.0f/iTempListCount, 1.0f));
		}
		
		// Force center cursor
		SetInitCursor(0);
	}
	/// <summary>
	/// Unit i gets entry index+i with a 1-based rank of index+i+1. For example, index 10 fills
	/// entries 10 to 15 ranked 11 to 16. Units past the list end are reset and hidden.
	/// </summary>
	private void UpdateListData() {
		// List data update when m_bLoade is On
		if (m_bLoad) {
			int iTempCursor = GetCurrentIndex();
			for (int i=0; i<musicUnit.Length; ++i) {
				if (iTempCursor + i < m_lSortedMusic.Count) {
					musicUnit[i].SetMusicUnit(m_lSortedMusic[iTempCursor+i], iTempCursor+i+1, rsqGameData.I.GetCurrentBMSDifficulty());
					musicUnit[i].ShowComponent();
				} else {
					musicUnit[i].SetInitMusic();
					musicUnit[i].HideAllComponent(true);
				}
			}
		}
	}
	
	//
	//																								state func.
	//
	override protected void st_ready () {
		if (m_bFirstFrame) {
			// Only on the first READY frame: runs the base logic, links the rows to their resting
			// tags and hides all units.
			base.st_ready();
			// Entire List UI Init
			for (int i=0; i<musicUnit.Length; ++i) {
				musicList_Body_Odd[i].SetLinkTag(tag_ListBody[i+1]);
				musicList_Body_Even[i].SetLinkTag(tag_ListBody[i+1]);
				musicList_Body_Active[i].SetLinkTag(tag_ListBody[i+1]);
				musicList_IconGroup[i].SetLinkTag(tag_ListIcon[i+1]);
				musicList_Body_Odd[i].MoveUI_TopDown();
				musicList_Body_Even[i].MoveUI_TopDown();
				musicList_Body_Active[i].MoveUI_TopDown();
				musicList_IconGroup[i].MoveUI_TopDown();
			}
			// Static UI & MusicList Init
			for (int i=0; i<musicUnit.Length; ++i) {
				musicUnit[i].HideAllComponent(false);
			}
		}
	}
	override protected void st_live_in () {
		// st_live_in is entered after a category change. Its first frame reloads the list, and
		// LoadMusicList sets m_bLoad itself.
		base.st_live_in();
		if (m_bFirstFrame) {
			LoadMusicList();
			for (int i=0; i<musicUnit.Length; ++i) {
				musicUnit[i].HideAllComponent(false);
			}
			// Entire List UI Init
			for (int i=0; i<musicUnit.Length; ++i) {
				musicList_Body_Odd[i].SetLinkTag(tag_ListBody[i+1]);
				musicList_Body_Even[i].SetLinkTag(tag_ListBody[i+1]);
				musicList_Body_Active[i].SetLinkTag(tag_ListBody[i+1]);
				musicList_IconGroup[i].SetLinkTag(tag_ListIcon[i+1]);
				musicList_Body_Odd[i].MoveUI_TopDown();
				musicList_Body_Even[i].MoveUI_TopDown();
				musicList_Body_Active[i].MoveUI_TopDown();
				musicList_IconGroup[i].MoveUI_TopDown();
			}
			// Init 1st Frame
			m_bLoad = true;
		} 
		
		// Because m_bLoad is true after loading, this normally runs on the same frame: cursor back
		// to 0, data refreshed, rows snapped, then switch to ALIVE.
		if (m_bLoad) {
			// Force Change Cursor when loaded
			SetCursor(0);
			UpdateListData();
			
			for (int i=0; i<musicUnit.Length; ++i) {
				musicList_Body_Odd[i].SetLinkTag(tag_ListBody[i+1]);
				musicList_Body_Even[i].SetLinkTag(tag_ListBody[i+1]);
				musicList_Body_Active[i].SetLinkTag(tag_ListBody[i+1]);
				musicList_IconGroup[i].SetLinkTag(tag_ListIcon[i+1]);
				musicList_Body_Odd[i].MoveUI_TopDown();
				musicList_Body_Even[i].MoveUI_TopDown();
				musicList_Body_Active[i].MoveUI_TopDown();
				musicList_IconGroup[i].MoveUI_TopDown();
			}
			
			// Change State
			ChangeObjState((int)SLIDE_OBJ_STATE.ALIVE);
		}
	}
	override protected void st_live () {
		base.st_live();
		// On entering live: reset the bar timer, clear any stale category tap, play the index
		// sound if the index changed, and unlock units that are visible.
		if (m_bFirstFrame) {
			m_tScrollBarShow = 0;
			btnCategoryChange.InitTouchState();
			m_iMusic_InLive = GetCurrentIndex();
			if (m_iMusic_InLive != m_iMusic_InLivePrev) {
				soundChangeIndex.Play();
				m_iMusic_InLivePrev = m_iMusic_InLive;
			}
			// Reset Buttons
			for (int i=0; i<musicUnit.Length; ++i) {
				if (musicUnit[i].IsVisible())
					musicUnit[i].UnlockButton();
			}
			
		} else {
			// Scroll bar
			if (m_bScrollBarShow) {
				// Counting time
				m_tScrollBarShow += Time.deltaTime;
				// Change alpha and see 
				if (m_tScrollBarShow < scrollBarShowTime) {
					// Fades the bar from scrollBarAlpha to 0 over scrollBarShowTime, then hides it
					// and stops the fade.
					scrollBarMesh.SetAlpha(rsqFunc.Interpolation(scrollBarAlpha, 0, m_tScrollBarShow, scrollBarShowTime));
				} else {
					scrollBarMesh.SetAlpha(0);
					m_bScrollBarShow = false;
					m_tScrollBarShow = 0;
					scrollBarMesh.Hide();
				}
			}
			
			// Check touch down
			bool bIsScroll = false;
			// A scroll starts only when the list is longer than units-2, the finger is held, and
			// it has moved vertically beyond startDragLength. The slide starts from the touch-down
			// y, and the category tap is cleared so the drag does not also cycle categories.
			if (rsqInput.I.GetTouchCount() > 0 && m_lSortedMusic != null && m_lSortedMusic.Count > (musicUnit.Length-2)) {
				if (rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.PRESS) {
					if (Mathf.Abs(rsqInput.I.GetTouch(0).GetSlideVector().y) > startDragLength) {
						bIsScroll = true;
						StartSlide(rsqInput.I.GetTouch(0).DOWN_POS.y);
						m_bScrollBarShow = true;
						scrollBarMesh.enabled = true;
						btnCategoryChange.InitTouchState();
					}
				}
			} 
			
			if (!bIsScroll) {
				// Check CategoryChange btn
				if (btnCategoryChange.GetButtonTouchState() == TOUCH_STATE.UP) {
					soundChangeCategory.Play();
					
					// The next category is (current + 1) % NUM, so OST (4) goes to 5 % 5 = 0, NEW.
					// LIVE_IN then reloads the list, and the thumbnails swap at the same time.
					int iTempButtonState = (int)m_sortType + 1;
					btnCategoryChange.InitTouchState();
					m_sortType = (MUSIC_SORT_TYPE)(iTempButtonState%(int)MUSIC_SORT_TYPE.NUM);
					ChangeObjState((int)SLIDE_OBJ_STATE.LIVE_IN);
					// Animation
					SetThumbActive(iTempButtonState%(int)MUSIC_SORT_TYPE.NUM);
					
					SetCursor(0);
				} else {
					// Check selected music
					CheckTouchedMusicUnit();
				}
				
				// InGame debug
				if (rsqApplication.I.IsEditorMode()) {
					// Up and down arrow keys move the cursor one index in editor mode, under the
					// same list-length condition as touch scrolling.
					if (m_lSortedMusic.Count > (musicUnit.Length-2)) {
						if (Input.GetKeyDown(KeyCode.UpArrow)) {
							MoveToCursor(GetCurrentIndex() - 1);
							m_bScrollBarShow = true;
							scrollBarMesh.enabled = true;
						} else if (Input.GetKeyDown(KeyCode.DownArrow)) {
							MoveToCursor(GetCurrentIndex() + 1);
							m_bScrollBarShow = true;
							scrollBarMesh.enabled = true;
						}
					}
				}
			}
		}
	}
	override protected void st_touching () {
		// While the finger is DOWN or PRESS, its y drives the slide. A drag beyond onlyDragLength
		// clears and locks all units so the drag is not read as a tap. Otherwise EndSlide receives
		// the vertical release velocity.
		base.st_touching();
		if (m_bFirstFrame) {
			scrollBarMesh.SetAlpha(scrollBarAlpha);
			scrollBarMesh.Show();
			m_tScrollBarShow = 0;
		}
		
		// Done touching
		bool bDoneScroll = false;
		// Check touch still held
		if (rsqInput.I.GetTouchCount() > 0) {
			if (rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.DOWN || rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.PRESS) {
				SetTouchData(rsqInput.I.GetTouch(0).CURRENT_POS.y);
				bDoneScroll = true;
			}
			if (rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.PRESS) {
				if (Mathf.Abs(rsqInput.I.GetTouch(0).GetSlideVector().y) > onlyDragLength) {
					// Block all unit
					for (int i=0; i<musicUnit.Length; ++i) {
						musicUnit[i].InitSelect();
						musicUnit[i].LockButton();
					}
				}
			}
		}
		
		// Check selected music
		CheckTouchedMusicUnit();
		
		// Execute normal func
		if (!bDoneScroll)	EndSlide(rsqInput.I.GetTouch(0).GetSlideVelocityVector().y);
	}
	override protected void st_auto_moving () {
		// A new touch-down during auto movement interrupts it and starts a fresh slide from that
		// point.
		base.st_auto_moving();
		if (m_bFirstFrame) {
			scrollBarMesh.SetAlpha(scrollBarAlpha);
			scrollBarMesh.Show();
			m_tScrollBarShow = 0;
		}
		
		if (rsqInput.I.GetTouchCount() > 0) {
			if (rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.DOWN) {
				StartSlide(rsqInput.I.GetTouch(0).DOWN_POS.y);
			}
		}
	}
	override protected void st_auto_index_moving () {
		// Handles a new touch-down in the same way as st_auto_moving.
		base.st_auto_index_moving();
		if (m_bFirstFrame) {
			scrollBarMesh.SetAlpha(scrollBarAlpha);
			scrollBarMesh.Show();
			m_tScrollBarShow = 0;
		}
		
		if (rsqInput.I.GetTouchCount() > 0) {
			if (rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.DOWN) {
				StartSlide(rsqInput.I.GetTouch(0).DOWN_POS.y);
			}
		}
	}
	
	// Custom func
	public bool IsSelectMusic () {
		return m_bSelect;
	}
	public bool IsLongPressedMusic () {
		return m_bLongPress;
	}
	public rsqFileMusicUnit GetSelectedMusicUnit () {
		return m_pSelectedMusicUnit;
	}
	/// <summary>
	/// Call this after acting on a selection. CheckTouchedMusicUnit only sets the flags, so they
	/// stay set until this clears them and resets each unit's selection.
	/// </summary>
	public void InitSelectMusic () {
		m_bSelect = false;
		m_bLongPress = false;
		// reset all units
		for (int i=0; i<musicUnit.Length; ++i) {
			musicUnit[i].InitSelect();
		}
	}
	public void LockAll () {
		// lock all units
		for (int i=0; i<musicUnit.Length; ++i) {
			musicUnit[i].LockButton();
		}
	}
	public void UnlockIfVisible () {
		// Units hidden past the list end stay locked.
		for (int i=0; i<musicUnit.Length; ++i) {
			if (musicUnit[i].IsVisible()) {
				musicUnit[i].UnlockButton();
			}
		}
	}
	
	override protected void UpdateBeyondState () {
		// The thumbnail animation advances every frame, whatever the slide state.
		base.UpdateBeyondState();
		
		Update_ThumbAnimation();
	}
	
	/// <summary>
	/// Adds frame time to each running animation. Once elapsed reaches the length (0.4 s in, 0.2 s
	/// out by default), it snaps to the target position and alpha and hides outgoing thumbnails.
	/// </summary>
	private void Update_ThumbAnimation () {
		for (int i=0; i<m_thumbImage.Length; ++i) {
			if (m_bThumbAni[i]) {
				m_tThumb[i] += Time.deltaTime;
				if (m_tThumb[i] < m_tThumb_Length[i]) {
					SetThumbAnimation(i);
				} else {
					m_bThumbAni[i] = false;
					m_thumb_CurPos[i] = m_thumb_NextPos[i];
					m_thumb_CurAlpha[i] = m_thumb_NextAlpha[i];
					thumbGroup[i].Translate(m_thumb_CurPos[i] - thumbGroup[i].position, Space.World);
					m_thumbImage[i].SetAlpha(m_thumb_CurAlpha[i]);
					if (m_bThumb_HideAfterAni[i]) {
						m_thumbImage[i].Hide();
					}
				}
			}
		}
	}
	/// <summary>
	/// Applies the eased pose for one category at its current elapsed time, skipping images that
	/// are not visible. Translating by the difference sets the world position directly.
	/// </summary>
	private void SetThumbAnimation (int i) {
		if (m_thumbImage[i].IsVisible()) {
			m_thumb_CurPos[i] = rsqFunc.Interpolation_Acc(m_thumb_PrevPos[i], m_thumb_NextPos[i], m_tThumb[i], m_tThumb_Length[i], m_accThumb[i]);
			m_thumb_CurAlpha[i] = rsqFunc.Interpolation_Acc(m_thumb_PrevAlpha[i], m_thumb_NextAlpha[i], m_tThumb[i], m_tThumb_Length[i], m_accThumb[i]);
			thumbGroup[i].Translate(m_thumb_CurPos[i] - thumbGroup[i].position, Space.World);
			m_thumbImage[i].SetAlpha(m_thumb_CurAlpha[i]);
		}
	}
	/// <summary>
	/// Applies the pose for every visible category. SetThumbActive calls it so that the reset pose
	/// takes effect at once rather than on the next frame.
	/// </summary>
	private void SetThumbAnimation () {
		for (int i=0; i<m_thumbImage.Length; ++i) {
			if (m_thumbImage[i].IsVisible()) {
				m_thumb_CurPos[i] = rsqFunc.Interpolation_Acc(m_thumb_PrevPos[i], m_thumb_NextPos[i], m_tThumb[i], m_tThumb_Length[i], m_accThumb[i]);
				m_thumb_CurAlpha[i] = rsqFunc.Interpolation_Acc(m_thumb_PrevAlpha[i], m_thumb_NextAlpha[i], m_tThumb[i], m_tThumb_Length[i], m_accThumb[i]);
				thumbGroup[i].Translate(m_thumb_CurPos[i] - thumbGroup[i].position, Space.World);
				m_thumbImage[i].SetAlpha(m_thumb_CurAlpha[i]);
			}
		}
	}
	/// <summary>
	/// The chosen category, if hidden, starts at alpha 0 at IN. It then animates from IN to CUR and
	/// up to alpha 1 over thumbLiveInTime, with its particles emitted. If it is already visible, it
	/// keeps its current alpha but its position restarts from IN. Every other visible category
	/// animates from where it is to OUT and alpha 0 over thumbLiveOutTime, then hides. All
	/// non-chosen particles are stopped.
	/// </summary>
	private void SetThumbActive (int curCategory) {
		for (int i=0; i<m_thumbImage.Length; ++i) {
			if (i == curCategory) {
				if (!m_thumbImage[i].IsVisible()) {
					m_thumb_CurAlpha[i] = 0.0f;
					m_thumb_CurPos[i] = tagThumbPos[0].GetPosition();
					
					m_thumbImage[i].enabled = true;
					m_thumbImage[i].Show();
				}
				
				m_bThumbAni[i] = true;
				m_bThumb_HideAfterAni[i] = false;
				
				m_tThumb[i] = 0;
				m_tThumb_Length[i] = thumbLiveInTime;
				m_accThumb[i] = -1;
				m_thumb_PrevAlpha[i] = m_thumb_CurAlpha[i];
				m_thumb_NextAlpha[i] = 1.0f;
				m_thumb_PrevPos[i] = tagThumbPos[0].GetPosition();
				m_thumb_NextPos[i] = tagThumbPos[1].GetPosition();
				
				thumbParticle[i].Emit();
			} else {
				if (m_thumbImage[i].IsVisible()) {
					m_bThumbAni[i] = true;
					m_bThumb_HideAfterAni[i] = true;
					
					m_tThumb[i] = 0;
					m_tThumb_Length[i] = thumbLiveOutTime;
					m_accThumb[i] = 0.5f;
					m_thumb_PrevAlpha[i] = m_thumb_CurAlpha[i];
					m_thumb_NextAlpha[i] = 0.0f;
					m_thumb_PrevPos[i] = m_thumb_CurPos[i];
					m_thumb_NextPos[i] = tagThumbPos[2].GetPosition();
				}
				
				thumbParticle[i].Stop();
			}
		}
		SetThumbAnimation();
	}
	
	/// <summary>
	/// Stores the cursor and arms a one-shot restore.
	/// </summary>
	public void SaveCurrentCursorByPurchase () {
		m_iCursor_PrevPurchase = GetCurrentIndex();
		m_bMoveCursor_ByPurchase = true;
	}
	public void SetPrevCursorByPurchase () {
		// Acts only once per save: the flag is cleared before moving back, and the scroll bar is
		// shown for the move.
		if (m_bMoveCursor_ByPurchase) {
			m_bMoveCursor_ByPurchase = false;
			MoveToCursor(m_iCursor_PrevPurchase);
			m_bScrollBarShow = true;
			scrollBarMesh.enabled = true;
		}
	}
	
	private void CheckTouchedMusicUnit ()
	{
		// The first unit found selected or long-pressed ends the search. If buttonUpperBG has any
		// touch status at that point, that unit's selection is discarded instead of being
		// reported.
		for (int i = 0; i < musicUnit.Length; ++i) {
			if (musicUnit[i].IsSelect()) {
				if (buttonUpperBG.GetButtonTouchStatus() == TOUCH_STATE.NONE) {
					m_pSelectedMusicUnit = musicUnit[i].GetMusicUnit();
					if (m_pSelectedMusicUnit != null) {
						// The flag is set only when the unit holds an entry, but
						// m_pSelectedMusicUnit is overwritten either way.
						m_bSelect = true;
					}
					break;
				} else {
					musicUnit[i].InitSelect();
					break;
				}
			} else if (musicUnit[i].IsLongPress()) {
				if (buttonUpperBG.GetButtonTouchStatus() == TOUCH_STATE.NONE) {
					m_pSelectedMusicUnit = musicUnit[i].GetMusicUnit();
					if (m_pSelectedMusicUnit != null) {
						m_bLongPress = true;
					}
					break;
				} else {
					musicUnit[i].InitSelect();
					break;
				}
			} else {
				// For units with no selection, a pending upper background touch status is reset.
				if (buttonUpperBG.GetButtonTouchStatus() != TOUCH_STATE.NONE) {
					buttonUpperBG.InitButtonTouchStatus();
				}
			}
		}
	}
}
