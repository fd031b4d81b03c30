/*
 * Builds a vertically sliding list of shop music buttons and tracks which one the user picks.
 * LoadMusicList fetches the paid-only song list sorted for normal difficulty and enters LIVE_IN.
 * There st_live_in creates one button per run until all exist, and only then does the slidable
 * base get the item count and the state move to LIVE. Each SetAdaptSlide call maps the base
 * class's cursor onto nine slots around the current index and interpolates each slotted button
 * between neighbouring tags. A second tap on the already-selected current button raises the flag
 * read by IsSelectMusic.
 */
using UnityEngine;
using System.Collections.Generic;

public class scnShopMusicList : midetorSlidable {

	public GameObject preloadedMusicButton;
	public int startIndex;
	public midetorUIButtonController buttonListCurrent;
	public midetorUIButtonController buttonListPrev;
	public midetorUIButtonController buttonListNext;
		
	/// <summary>
	/// SetAdaptSlide reads only indices 0 to 8 of these anchor positions.
	/// </summary>
	public midetorTagController[] tags = new midetorTagController[ 11 ];

	public float touchSense = 1.5f;
	public float recoveryTime = 0.5f;

	/// <summary>
	/// Holds one button per entry of m_lSortedMusic, in the same order, so a button index is also a
	/// song index.
	/// </summary>
	private List< scnShopMusicUnit > m_lBtn;	//리스트의 모든 버튼.

	/// <summary>
	/// Enum values double as indices into m_lIndex, and their order PREV4..NEXT4 matches the tag
	/// order 0..8 used in SetAdaptSlide.
	/// </summary>
	private enum LIST_CURSOR{
		PREV4,	//화면상에서는 버튼이 사라지지만 인터폴레이션을 위해 버튼을 숨겨놓기 위해 만들어진 태그들.
		PREV3,
		PREV2,
		PREV1,
		CUR,
		NEXT1,
		NEXT2,
		NEXT3,
		NEXT4,
		NUM,
	};

	/// <summary>
	/// Button index held by each slot, or -1 when the slot falls before the first song or after the
	/// last.
	/// </summary>
	private int[] m_lIndex = new int[ ( int )LIST_CURSOR.NUM ];
	private float[] m_lAlpha = new float[ ( int )LIST_CURSOR.NUM ];
	private List< midetorFileMusicUnit > m_lSortedMusic;	//표시할 노래들.

	//====

	private int m_iLoadMusic = 0;
	/// <summary>
	/// Set by a second tap on the already-selected current button and exposed through
	/// IsSelectMusic.
	/// </summary>
	private bool m_bSelect = false;
	private bool m_bLoadList = false;
	/// <summary>
	/// Stops further LoadMusic_Processing calls once loading has finished; it is reset on the first
	/// frame of each LIVE_IN.
	/// </summary>
	private bool m_bLoadComplete = false;

	/// <summary>
	/// True once every button exists; SetAdaptSlide does nothing before then, so the slots never
	/// index a partly built list.
	/// </summary>
	private bool m_bLoad = false;

	protected override void Initialize_Slide(){
		m_lBtn = new List< scnShopMusicUnit >();
		
		//일단 숨겨놓고.
		SetNumItems( m_lBtn.Count );
		SetTouchSense( touchSense );
		SetInitCursor( startIndex );
		SetAutoMoveTime( recoveryTime );

		// Called last so the button list and slide settings exist before loading begins.
		LoadMusicList();
	}

	/// <summary>
	/// Slots and visibility are refreshed only when the base reports an index change, but positions
	/// are set on every call so buttons follow the drag.
	/// </summary>
	protected override void SetAdaptSlide(){
		//로딩이 다 끝난 상태
		if( m_bLoad ){

			//커서 값에 변점이 생겼을 때에만 갱신
			if( IsIndexChange() ){
				UpdateCursor();

				// A button in a slot gets On if it is the current one and Off otherwise; every
				// button outside the slots is hidden.
				for( int i = 0; i < m_lBtn.Count; i++ ){
					if( IsShowButton( i ) ){					
						if( i == m_lIndex[ ( int )LIST_CURSOR.CUR ] ){
							m_lBtn[ i ].On();
						}else{
							m_lBtn[ i ].Off();
						}
					}else{
						m_lBtn[ i ].Hide();
					}
				}
				AdaptIndexChange();
			}

			//유지되는 벡터값 따라서 버튼 설정
			int iPrev4 = m_lIndex[ ( int )LIST_CURSOR.PREV4 ];
			int iPrev3 = m_lIndex[ ( int )LIST_CURSOR.PREV3 ];
			int iPrev2 = m_lIndex[ ( int )LIST_CURSOR.PREV2 ];
			int iPrev1 = m_lIndex[ ( int )LIST_CURSOR.PREV1 ];

			int iCur = m_lIndex[ ( int )LIST_CURSOR.CUR ];
			int iNext1 = m_lIndex[ ( int )LIST_CURSOR.NEXT1 ];
			int iNext2 = m_lIndex[ ( int )LIST_CURSOR.NEXT2 ];
			int iNext3 = m_lIndex[ ( int )LIST_CURSOR.NEXT3 ];
			int iNext4 = m_lIndex[ ( int )LIST_CURSOR.NEXT4 ];

			float fPercent;

			// fPercent = 1 - (interpolated - current index); for example 5.25 against index 5
			// gives 0.75. Each slot moves between the tag before its own and its own tag, with
			// PREV4 pinned at tag 0.
			if( IsSubCursorOver() ){
				fPercent = GetInterpolatedCursor() - GetCurrentIndex();
				fPercent = 1.0f - fPercent;

				SetButtonSetting( iPrev4, 0, 0, fPercent );
				SetButtonSetting( iPrev3, 0, 1, fPercent );
				SetButtonSetting( iPrev2, 1, 2, fPercent );
				SetButtonSetting( iPrev1, 2, 3, fPercent );
				SetButtonSetting( iCur, 3, 4, fPercent );
				SetButtonSetting( iNext1, 4, 5, fPercent );
				SetButtonSetting( iNext2, 5, 6, fPercent );
				SetButtonSetting( iNext3, 6, 7, fPercent );
				SetButtonSetting( iNext4, 7, 8, fPercent );
			}else{
				// Measured from current index - 1: 4.75 against index 5 gives 1 - (4.75 - 4) =
				// 0.25. Each slot moves between its own tag and the next one, with NEXT4 pinned at
				// tag 8.
				fPercent = GetInterpolatedCursor() - ( GetCurrentIndex() - 1 );
				fPercent = 1.0f - fPercent;
					
				SetButtonSetting( iPrev4, 0, 1, fPercent );
				SetButtonSetting( iPrev3, 1, 2, fPercent );
				SetButtonSetting( iPrev2, 2, 3, fPercent );
				SetButtonSetting( iPrev1, 3, 4, fPercent );
				SetButtonSetting( iCur, 4, 5, fPercent );
				SetButtonSetting( iNext1, 5, 6, fPercent );
				SetButtonSetting( iNext2, 6, 7, fPercent );
				SetButtonSetting( iNext3, 7, 8, fPercent );
				SetButtonSetting( iNext4, 8, 8, fPercent );
			}
		}
	}

	/// <summary>
	/// Fills the nine slots from the current index and blanks any slot outside 0..count-1 with -1;
	/// with current 1 of 10 songs, PREV1 is 0, PREV2..PREV4 are -1 and NEXT1..NEXT4 are 2..5.
	/// </summary>
	private void UpdateCursor(){
		m_lIndex[ ( int )LIST_CURSOR.CUR ] = GetCurrentIndex();

		m_lIndex[ ( int )LIST_CURSOR.PREV1 ] = m_lIndex[ ( int )LIST_CURSOR.CUR ] - 1;
		m_lIndex[ ( int )LIST_CURSOR.PREV2 ] = m_lIndex[ ( int )LIST_CURSOR.CUR ] - 2;
		m_lIndex[ ( int )LIST_CURSOR.PREV3 ] = m_lIndex[ ( int )LIST_CURSOR.CUR ] - 3;
		m_lIndex[ ( int )LIST_CURSOR.PREV4 ] = m_lIndex[ ( int )LIST_CURSOR.CUR ] - 4;

		m_lIndex[ ( int )LIST_CURSOR.NEXT1 ] = m_lIndex[ ( int )LIST_CURSOR.CUR ] + 1;
		m_lIndex[ ( int )LIST_CURSOR.NEXT2 ] = m_lIndex[ ( int )LIST_CURSOR.CUR ] + 2;
		m_lIndex[ ( int )LIST_CURSOR.NEXT3 ] = m_lIndex[ ( int )LIST_CURSOR.CUR ] + 3;
		m_lIndex[ ( int )LIST_CURSOR.NEXT4 ] = m_lIndex[ ( int )LIST_CURSOR.CUR ] + 4;

		//자리에 있는게 유효하지 않을 때 숨겨 놓기.
		for( int i = ( int )LIST_CURSOR.PREV4; i <= ( int )LIST_CURSOR.PREV1; i++ ){
			if( m_lIndex[ i ] < 0 )	m_lIndex[ i ] = -1;
		}

		for( int i = ( int )LIST_CURSOR.NEXT1; i <= ( int )LIST_CURSOR.NEXT4; i++ ){
			if( m_lIndex[ i ] >= GetNumItem() )	m_lIndex[ i ] = -1;
		}
	}

	/// <summary>
	/// Linear search over the nine slots; -1 never matches because callers pass button indices
	/// starting at 0.
	/// </summary>
	private bool IsShowButton( int cursor ){
		for( int i = 0; i < ( int )LIST_CURSOR.NUM; i++ ){
			if( m_lIndex[ i ] == cursor )	return true;
		}

		return false;
	}

	/// <summary>
	/// Skips -1 and any index at or past the item count, so blank slots move nothing.
	/// </summary>
	private void SetButtonSetting( int iBtn, int iTag_A, int iTag_B, float tITP ){
		if( iBtn > -1 && iBtn < GetNumItem() )	m_lBtn[ iBtn ].SetPos( GetITPLPos( iTag_A, iTag_B, tITP ) );
	}

	/// <summary>
	/// Blends the two tags' world positions by tITP through midetorFunc.Interpolation, with a fixed
	/// last argument of 1.
	/// </summary>
	private Vector3 GetITPLPos( int iTag_A, int iTag_B, float tITP ){
		return midetorFunc.Interpolation( tags[ iTag_A ].m_transform.position
									, tags[ iTag_B ].m_transform.position
		                            , tITP
		                            , 1.0f );
	}

	/// <summary>
	/// Drops the item count to zero and empties the button list before reading the new songs, then
	/// enters LIVE_IN, where LoadMusic_Processing rebuilds the list.
	/// </summary>
	public void LoadMusicList(){
		m_bLoad = false;
		SetNumItems( 0 );

		m_lBtn.Clear();

		m_lSortedMusic = midetorFileMusicPack.I.GetSortedList( MUSIC_SORT_WAY.PAID_ONLY, BMS_DIFFICULTY.NORMAL );

		m_iLoadMusic = 0;

		ChangeObjState( ( int )ST.LIVE_IN );
	}

	/// <summary>
	/// Creates at most one button per call, hidden until SetAdaptSlide places it; the call after
	/// the last song publishes the count and sets m_bLoad, so 3 songs take 4 calls.
	/// </summary>
	private void LoadMusic_Processing(){
		if( !m_bLoad ){
			if( m_iLoadMusic >= m_lSortedMusic.Count ){
				m_bLoad = true;
				SetNumItems( m_lBtn.Count );
			}else{
				scnShopMusicUnit tBtn = ( scnShopMusicUnit )LoadUnity( preloadedMusicButton );
				tBtn.SetMusicUnit( m_lSortedMusic[ m_iLoadMusic ] );
				tBtn.Hide();
				m_lBtn.Add( tBtn );

				m_iLoadMusic++;
			}
		}
	}

	protected override void st_live_in(){
		base.st_live_in();

		if( m_bFirstFrame ){
			m_bLoadComplete = false;
		}

		if( !m_bLoadComplete ){
			LoadMusic_Processing();
		}


		//start of this list
		if( m_bLoad ){
			// The cursor returns to the first song after every load; with no songs the list stays
			// in LIVE_IN.
			SetInitCursor( 0 );

			if( GetNumItem() > 0 ){
				ChangeObjState( ( int )ST.LIVE );
			}

			m_bLoadComplete = true;
		}
	}

	protected override void st_live(){
		base.st_live();

		bool bTouch = false;

		if( midetorInput.I.GetTouchCount() > 0 ){
			if( midetorInput.I.GetTouch( 0 ).CURRENT_STATE == TOUCH_STATE.PRESS ){
				// A press counts as a slide only once its slide vector's squared length passes 30,
				// about 5.5 units, so a short tap still reaches the buttons below.
				if( Vector2.SqrMagnitude( midetorInput.I.GetTouch( 0 ).GetSlideVector() ) > 30.0f ){
					bTouch = true;
					StartSlide( midetorInput.I.GetTouch( 0 ).CURRENT_POS.y );
				}
			}
		}

		if( !bTouch ){
			// The first tap on the current button marks it selected; a second tap on the
			// already-selected button confirms the choice through m_bSelect.
			if( buttonListCurrent.GetButtonTouchState() == TOUCH_STATE.UP ){
				if( !m_lBtn[ m_lIndex[ ( int )LIST_CURSOR.CUR ] ].IsSelected() ){
					m_lBtn[ m_lIndex[ ( int )LIST_CURSOR.CUR ] ].SetSelected();
				}else{
					m_bSelect = true;
				}

				buttonListCurrent.InitTouchState();
			}else if( buttonListNext.GetButtonTouchState() == TOUCH_STATE.UP ){
				buttonListNext.InitTouchState();
				MoveToCursor( GetCurrentIndex() + 1 );
			}else if( buttonListPrev.GetButtonTouchState() == TOUCH_STATE.UP ){
				buttonListPrev.InitTouchState();
				MoveToCursor( GetCurrentIndex() - 1 );
			}
			// Editor-only keys: up moves to the previous song, down to the next.
			if( midetorApplication.I.IsEditorMode() ){
				if( Input.GetKeyDown( KeyCode.UpArrow ) ){
					MoveToCursor( GetCurrentIndex() - 1 );
				}else if( Input.GetKeyDown( KeyCode.DownArrow ) ){
					MoveToCursor( GetCurrentIndex() + 1 );
				}
			}
		}
	}

	protected override void st_touching(){
		base.st_touching();

		bool bTouching = false;
		
		if( midetorInput.I.GetTouchCount() > 0 ){
			if( ( midetorInput.I.GetTouch( 0 ).CURRENT_STATE == TOUCH_STATE.DOWN ||
				  midetorInput.I.GetTouch( 0 ).CURRENT_STATE == TOUCH_STATE.PRESS ) )
			{				
				SetTouchData( midetorInput.I.GetTouch( 0 ).CURRENT_POS.y ); 
				bTouching = true;
			}
		}
		
		// Once the first touch is no longer down or pressed, its vertical release velocity ends
		// the slide in the base class.
		if( !bTouching ){
			EndSlide( midetorInput.I.GetTouch( 0 ).GetSlideVelocityVector().y );
		}
	}

	/// <summary>
	/// A new touch during automatic movement starts a fresh slide from where the finger landed.
	/// </summary>
	protected override void st_auto_moving(){
		base.st_auto_moving();
		
		if( midetorInput.I.GetTouchCount() > 0 ){
			if( midetorInput.I.GetTouch( 0 ).CURRENT_STATE == TOUCH_STATE.DOWN ){
				StartSlide( midetorInput.I.GetTouch( 0 ).DOWN_POS.y );
			}
		}
	}

	protected override void st_auto_index_moving(){
		base.st_auto_index_moving();
		
		if( midetorInput.I.GetTouchCount() > 0 ){
			if( midetorInput.I.GetTouch( 0 ).CURRENT_STATE == TOUCH_STATE.DOWN ){
				StartSlide( midetorInput.I.GetTouch( 0 ).DOWN_POS.y );
			}
		}
	}

	public bool IsSelectMusic(){
		return m_bSelect;
	}

	public midetorFileMusicUnit GetSelectedMusicUnit(){
		// Valid only after a load with at least one song, since it indexes the buttons through the
		// current slot.
		return m_lBtn[ m_lIndex[ ( int )LIST_CURSOR.CUR ] ].GetMusicUnit();
	}

}
