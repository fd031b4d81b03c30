/*
 * Shows point packages as a horizontally sliding, wrapping carousel and reports taps on the
 * centred one. Each entry into LIVE_IN rebuilds one button per point entry in sorted order, with a
 * prefab chosen by position. When there are fewer than five entries they are repeated, so the five
 * slots always hold different buttons. SetAdaptSlide maps the base cursor onto five wrapped slots
 * and interpolates buttons between neighbouring tags, showing a buy button only on the centred one
 * in LIVE. Horizontal positions are negated before reaching the slide calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class scnShopPointList : midetorSlidable {

	/// <summary>
	/// Receives the background colour matching the centred package's size level when LIVE is
	/// entered.
	/// </summary>
	public midetorMainBGManager bgManager;

	/// <summary>
	/// Prefabs are picked by build position: S first, then M, L and XL, with XXL for the fifth and
	/// every later one.
	/// </summary>
	public GameObject preloadedPointButton_S;
	public GameObject preloadedPointButton_M;
	public GameObject preloadedPointButton_L;
	public GameObject preloadedPointButton_XL;
	public GameObject preloadedPointButton_XXL;

	public int startIndex;
	public midetorUIButtonController buttonListPrev;
	public midetorUIButtonController buttonListNext;
			
	/// <summary>
	/// SetAdaptSlide uses tags 0 to 4, with the centred slot moving between tags 1-2 or 2-3.
	/// </summary>
	public midetorTagController[] tags = new midetorTagController[ 5 ];
			
	public float touchSense = 1.5f;
	public float recoveryTime = 0.5f;

	/// <summary>
	/// Background colours per size level, applied on the first frame of st_live.
	/// </summary>
	public Color bgColor_S = new Color( 0.2f, 0.7f, 1.0f, 1.0f );
	public Color bgColor_M = new Color( 0.2f, 1.0f, 7.0f, 1.0f );
	public Color bgColor_L = new Color( 1.0f, 0.2f, 0.2f, 1.0f );
	public Color bgColor_XL = new Color( 1.0f, 0.2f, 0.2f, 1.0f );
	public Color bgColor_XXL = new Color( 1.0f, 0.2f, 0.2f, 1.0f );

	private List< scnShopPointUnit > m_lBtn;	//리스트의 모든 버튼.

	private enum LIST_CURSOR{
		PREV2,	//화면상에서는 버튼이 사라지지만 인터폴레이션을 위해 버튼을 숨겨놓기 위해 만들어진 태그들.
		PREV1,
		CUR,
		NEXT1,
		NEXT2,
		NUM,
	};

	/// <summary>
	/// Button index for each slot; every slot holds a valid index once loaded, because UpdateCursor
	/// wraps around the ends.
	/// </summary>
	private int[] m_lIndex = new int[ ( int )LIST_CURSOR.NUM ];
	private float[] m_lAlpha = new float[ ( int )LIST_CURSOR.NUM ];
		
	//======

	private bool m_bLoad = false;
	/// <summary>
	/// Raised by a tap on the centred button; it stays set until InitButtonSelected or the first
	/// frame of LIVE_IN.
	/// </summary>
	private bool m_bSelected = false;

	protected override void Initialize_Slide(){
		m_lBtn = new List< scnShopPointUnit >();
		
		//일단 숨겨놓고.
		SetNumItems( m_lBtn.Count );
		SetTouchSense( touchSense );
		SetInitCursor( startIndex );
		SetAutoMoveTime( recoveryTime );
	}

	/// <summary>
	/// Destroys the previous buttons before rebuilding, so repeated entries into LIVE_IN do not
	/// pile up instances.
	/// </summary>
	private void LoadPointList(){
		m_bLoad = false;

		foreach( scnShopPointUnit u in m_lBtn ){
			u.DestroyMySelf();
		}

		m_lBtn.Clear();

		midetorFilePointPack.I.SortByPoint();

		int iSizeCounter = 0;
		
		// With no points the slide is locked at zero items and the method returns with m_bLoad
		// false and no state change, so st_live_in calls it again on its next run.
		if( midetorFilePointPack.I.GetNumPoint() == 0 ){
			LockSlide();
			SetNumItems( m_lBtn.Count );
			return;
		}
			
		//포인트 개수가 5개 미만일 때.
		if( midetorFilePointPack.I.GetNumPoint() < 5 ){
			//버튼 추가.
			int iPointNum = midetorFilePointPack.I.GetNumPoint();
			// Repeats the entries until there are at least six buttons: 1 point gives 1*(5/1+1)=6,
			// 2 gives 2*(2+1)=6, 3 gives 3*(1+1)=6 and 4 gives 4*(1+1)=8. This keeps the wrapped
			// slots from naming the same button twice.
			int iNumLoop = iPointNum * ( 5 / iPointNum + 1 );
			int iPointIndex = 0;
			
			for( int i = 0; i < iNumLoop; i++ ){
				// Each repeat starts again from the first entry and the smallest prefab, so every
				// copy of an entry gets the same size.
				if( iPointIndex >= iPointNum )	{
					iPointIndex = 0;
					iSizeCounter = 0;
				}
				
				scnShopPointUnit tBtn = null;
				if( iSizeCounter == 0 )			tBtn = ( scnShopPointUnit )LoadUnity( preloadedPointButton_S );
				else if( iSizeCounter == 1 )	tBtn = ( scnShopPointUnit )LoadUnity( preloadedPointButton_M );
				else if( iSizeCounter == 2 )	tBtn = ( scnShopPointUnit )LoadUnity( preloadedPointButton_L );
				else if( iSizeCounter == 3 )	tBtn = ( scnShopPointUnit )LoadUnity( preloadedPointButton_XL );
				else							tBtn = ( scnShopPointUnit )LoadUnity( preloadedPointButton_XXL );
				tBtn.HideBuyButton();
				
				// Passes the position-based size counter along with the entry data.
				tBtn.SetPointData( midetorFilePointPack.I.GetPointData( iPointIndex ), iSizeCounter );
				m_lBtn.Add( tBtn );
				
				iPointIndex++;
				iSizeCounter++;
			}
		}else{
			//버튼 추가.
			for( int i = 0; i < midetorFilePointPack.I.GetNumPoint(); i++ ){
				scnShopPointUnit tBtn = null;
				if( iSizeCounter == 0 )			tBtn = ( scnShopPointUnit )LoadUnity( preloadedPointButton_S );
				else if( iSizeCounter == 1 )	tBtn = ( scnShopPointUnit )LoadUnity( preloadedPointButton_M );
				else if( iSizeCounter == 2 )	tBtn = ( scnShopPointUnit )LoadUnity( preloadedPointButton_L );
				else if( iSizeCounter == 3 )	tBtn = ( scnShopPointUnit )LoadUnity( preloadedPointButton_XL );
				else							tBtn = ( scnShopPointUnit )LoadUnity( preloadedPointButton_XXL );
				tBtn.HideBuyButton();
				tBtn.Hide();

				tBtn.SetPointData( midetorFilePointPack.I.GetPointData( i ), iSizeCounter );
				m_lBtn.Add( tBtn );

				iSizeCounter++;
			}
		}
		SetNumItems( m_lBtn.Count );
		m_bLoad = true;

		// Moves to LIVE here; st_live_in also does this after laying out the buttons.
		ChangeObjState( ( int )ST.LIVE );
	}

	/// <summary>
	/// Refreshes visibility only on an index change, but sets positions on every call.
	/// </summary>
	protected override void SetAdaptSlide(){
		//로딩이 다 끝난 상태
		if( m_bLoad ){
			
			//커서 값에 변점이 생겼을 때에만 갱신
			if( IsIndexChange() ){
				UpdateCursor();	
				
				for( int i = 0; i < m_lBtn.Count; i++ ){
					if( IsShowButton( i ) ){					
						if( i == m_lIndex[ ( int )LIST_CURSOR.CUR ] ){
							// The centred package shows its buy button only in LIVE; in any other
							// state it stays Off with the buy button hidden.
							if( GetObjState() == ( int )ST.LIVE ){
								m_lBtn[ i ].On();
								m_lBtn[ i ].ShowBuyButton();
							}else{
								m_lBtn[ i ].Off();
								m_lBtn[ i ].HideBuyButton();
							}
						}else{
							m_lBtn[ i ].Off();
							m_lBtn[ i ].HideBuyButton();
						}

						m_lBtn[ i ].Show();
					}else{
						m_lBtn[ i ].Hide();
					}
				}
				AdaptIndexChange();
			}
			
			//유지되는 벡터값 따라서 버튼 설정
			int iPrev2 = m_lIndex[ ( int )LIST_CURSOR.PREV2 ];
			int iPrev1 = m_lIndex[ ( int )LIST_CURSOR.PREV1 ];
			int iCur = m_lIndex[ ( int )LIST_CURSOR.CUR ];
			int iNext1 = m_lIndex[ ( int )LIST_CURSOR.NEXT1 ];
			int iNext2 = m_lIndex[ ( int )LIST_CURSOR.NEXT2 ];
			
			float fPercent;
			
			// fPercent = 1 - (interpolated - current); for example 2.4 against index 2 gives 0.6.
			// Each slot runs between the tag before its own and its own tag, with PREV2 pinned at
			// tag 0.
			if( IsSubCursorOver() ){
				fPercent = GetInterpolatedCursor() - GetCurrentIndex();
				fPercent = 1.0f - fPercent;
				
				SetButtonSetting( iPrev2, 0, 0, fPercent );
				SetButtonSetting( iPrev1, 0, 1, fPercent );
				SetButtonSetting( iCur, 1, 2, fPercent );
				SetButtonSetting( iNext1, 2, 3, fPercent );
				SetButtonSetting( iNext2, 3, 4, fPercent );
			}else{
				// Measured from current index - 1: 1.7 against index 2 gives 1 - 0.7 = 0.3. Each
				// slot runs between its own tag and the next one, with NEXT2 pinned at tag 4.
				fPercent = GetInterpolatedCursor() - ( GetCurrentIndex() - 1 );
				fPercent = 1.0f - fPercent;
				
				SetButtonSetting( iPrev2, 0, 1, fPercent );
				SetButtonSetting( iPrev1, 1, 2, fPercent );
				SetButtonSetting( iCur, 2, 3, fPercent );
				SetButtonSetting( iNext1, 3, 4, fPercent );
				SetButtonSetting( iNext2, 4, 4, fPercent );
			}
		}
	}
	
	/// <summary>
	/// Each neighbour is taken from the one before it with a single wrap step; with 6 buttons and
	/// current 0, PREV1 is 5, PREV2 is 4, NEXT1 is 1 and NEXT2 is 2.
	/// </summary>
	private void UpdateCursor(){
		m_lIndex[ ( int )LIST_CURSOR.CUR ] = GetCurrentIndex();
		
		m_lIndex[ ( int )LIST_CURSOR.PREV1 ] = m_lIndex[ ( int )LIST_CURSOR.CUR ] - 1;
		if( m_lIndex[ ( int )LIST_CURSOR.PREV1 ] < 0 )	m_lIndex[ ( int )LIST_CURSOR.PREV1 ] = GetNumItem() - 1;
		
		m_lIndex[ ( int )LIST_CURSOR.PREV2 ] = m_lIndex[ ( int )LIST_CURSOR.PREV1 ] - 1;
		if( m_lIndex[ ( int )LIST_CURSOR.PREV2 ] < 0 ) m_lIndex[ ( int )LIST_CURSOR.PREV2 ] = GetNumItem() - 1;

		m_lIndex[ ( int )LIST_CURSOR.NEXT1 ] = m_lIndex[ ( int )LIST_CURSOR.CUR ] + 1;
		if( m_lIndex[ ( int )LIST_CURSOR.NEXT1 ] >= GetNumItem() )	m_lIndex[ ( int )LIST_CURSOR.NEXT1 ] = 0;
		
		m_lIndex[ ( int )LIST_CURSOR.NEXT2 ] = m_lIndex[ ( int )LIST_CURSOR.NEXT1 ] + 1;
		if( m_lIndex[ ( int )LIST_CURSOR.NEXT2 ] >= GetNumItem() )	m_lIndex[ ( int )LIST_CURSOR.NEXT2 ] = 0;
	}
	
	/// <summary>
	/// Linear search over the five slots for the given button index.
	/// </summary>
	private bool IsShowButton( int cursor ){
		for( int i = 0; i < ( int )LIST_CURSOR.NUM; i++ ){
			if( m_lIndex[ i ] == cursor )	return true;
		}
		
		return false;
	}
	
	private void SetButtonSetting( int iBtn, int iTag_A, int iTag_B, float tITP ){
		// Ignores any index outside 0..count-1.
		if( iBtn > -1 && iBtn < GetNumItem() )	m_lBtn[ iBtn ].SetPos( GetITPLPos( iTag_A, iTag_B, tITP ) );
	}
	
	private Vector3 GetITPLPos( int iTag_A, int iTag_B, float tITP ){
		return midetorFunc.Interpolation( tags[ iTag_A ].m_transform.position
		                             , tags[ iTag_B ].m_transform.position
		                             , tITP
		                             , 1.0f );
	}

	/// <summary>
	/// Rebuilds the buttons on each run, puts the cursor on the first package, shows the slotted
	/// buttons Off with buy buttons hidden and hides the rest, then switches to LIVE, whose first
	/// frame lights the centred one.
	/// </summary>
	protected override void st_live_in(){
		base.st_live_in();

		if( m_bFirstFrame ){
			m_bSelected = false;
		}

		LoadPointList();

		if( m_bLoad ){
			SetInitCursor( 0 );
			UpdateCursor();	

			for( int i = 0; i < m_lBtn.Count; i++ ){
				if( IsShowButton( i ) ){					
					if( i == m_lIndex[ ( int )LIST_CURSOR.CUR ] ){
						m_lBtn[ i ].Off();
						m_lBtn[ i ].HideBuyButton();
					}else{
						m_lBtn[ i ].Off();
						m_lBtn[ i ].HideBuyButton();
					}
					m_lBtn[ i ].Show();
				}else{
					m_lBtn[ i ].Hide();
				}
			}
		
			ChangeObjState( ( int )ST.LIVE );
		}
	}
	
	protected override void st_live(){
		base.st_live();
		
		if( m_bFirstFrame ){
			// On the first frame of LIVE, lights the centred button, shows its buy button and
			// fades the background over 0.7 to its size level's colour; later cursor moves do not
			// change the colour here.
			m_lBtn[ m_lIndex[ ( int )LIST_CURSOR.CUR ] ].On();
			m_lBtn[ m_lIndex[ ( int )LIST_CURSOR.CUR ] ].ShowBuyButton();

			switch( m_lBtn[ m_lIndex[ ( int )LIST_CURSOR.CUR ] ].GetPointSizeLevel() ){
			case POINT_SIZE_LEVEL.SMALL:		bgManager.SetBGColorDelayed( bgColor_S, 0.7f );		break;
			case POINT_SIZE_LEVEL.MEDIUM:		bgManager.SetBGColorDelayed( bgColor_M, 0.7f );		break;
			case POINT_SIZE_LEVEL.LARGE:		bgManager.SetBGColorDelayed( bgColor_L, 0.7f );		break;
			case POINT_SIZE_LEVEL.X_LARGE:		bgManager.SetBGColorDelayed( bgColor_XL, 0.7f );	break;
			case POINT_SIZE_LEVEL.XX_LARGE:		bgManager.SetBGColorDelayed( bgColor_XXL, 0.7f );	break;
			}
		}


		bool bTouch = false;
		
		if( midetorInput.I.GetTouchCount() > 0 ){
			if( midetorInput.I.GetTouch( 0 ).CURRENT_STATE == TOUCH_STATE.PRESS ){
				// A press becomes a slide once its slide vector's squared length exceeds 30; the
				// negated x makes the slide axis run opposite to screen x.
				if( Vector2.SqrMagnitude( midetorInput.I.GetTouch( 0 ).GetSlideVector() ) > 30.0f ){
					bTouch = true;
					StartSlide( -midetorInput.I.GetTouch( 0 ).CURRENT_POS.x );
				}
			}
		}
		
		if( !bTouch ){
			// A tap on the centred button raises m_bSelected and clears that button's touch, so
			// one tap is reported once.
			if( m_lBtn[ m_lIndex[ ( int )LIST_CURSOR.CUR ] ].IsTouch() ){
				m_bSelected = true;
				m_lBtn[ m_lIndex[ ( int )LIST_CURSOR.CUR ] ].InitTouch();
			}else if( buttonListNext.GetButtonTouchState() == TOUCH_STATE.UP ){
				buttonListNext.InitTouchState();
				MoveToCursor( GetCurrentIndex() + 1 );
			}else if( buttonListPrev.GetButtonTouchState() == TOUCH_STATE.UP ){
				buttonListPrev.InitTouchState();
				MoveToCursor( GetCurrentIndex() - 1 );
			}
			// Editor-only keys: left moves to the previous package, right to the next.
			if( midetorApplication.I.IsEditorMode() ){
				if( Input.GetKeyDown( KeyCode.LeftArrow ) ){
					MoveToCursor( GetCurrentIndex() - 1 );
				}else if( Input.GetKeyDown( KeyCode.RightArrow ) ){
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
				SetTouchData( -midetorInput.I.GetTouch( 0 ).CURRENT_POS.x ); 
				bTouching = true;
			}
		}
		
		if( !bTouching ){
			// On release, the negated horizontal velocity goes to EndSlide, matching the negated
			// positions fed while touching.
			EndSlide( -midetorInput.I.GetTouch( 0 ).GetSlideVelocityVector().x );
		}
	}
	
	protected override void st_auto_moving(){
		base.st_auto_moving();
		
		if( midetorInput.I.GetTouchCount() > 0 ){
			if( midetorInput.I.GetTouch( 0 ).CURRENT_STATE == TOUCH_STATE.DOWN ){
				// A new touch during automatic movement restarts a slide from where the finger
				// came down.
				StartSlide( -midetorInput.I.GetTouch( 0 ).DOWN_POS.x );
			}
		}
	}
	
	protected override void st_auto_index_moving(){
		base.st_auto_index_moving();
		
		if( midetorInput.I.GetTouchCount() > 0 ){
			if( midetorInput.I.GetTouch( 0 ).CURRENT_STATE == TOUCH_STATE.DOWN ){
				StartSlide( -midetorInput.I.GetTouch( 0 ).DOWN_POS.x );
			}
		}
	}

	public bool IsButtonSelected(){
		return m_bSelected;
	}

	public void InitButtonSelected(){
		// Clears the flag raised in st_live; apart from this, only the first frame of LIVE_IN
		// resets it.
		m_bSelected = false;
	}

	public scnShopPointUnit GetSelectedButton(){
		// Returns the centred button and needs a loaded, non-empty list.
		return m_lBtn[ m_lIndex[ ( int )LIST_CURSOR.CUR ] ];
	}

}
