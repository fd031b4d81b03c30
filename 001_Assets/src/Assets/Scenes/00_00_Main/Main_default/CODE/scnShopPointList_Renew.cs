using System;
using UnityEngine;

// --------------------------------------------------
// Name : scnShopPointList_Renew
// Desc : 포인트샵 목록 관리자 클래스
// --------------------------------------------------
public class scnShopPointList_Renew : midetorSlidable
{
	// 관리 인터페이스
	public midetorMainBGManager	bgManager;
	
	public midetorUIButtonController[]		pointButtons	= new midetorUIButtonController[10];

	public midetorParticleGroupController[]	pointParticles	= new midetorParticleGroupController[10];
	public Color[]						pointColor		= new Color[10];
	
	// 메쉬
	public midetorMeshController[]	pointMesh_On_iOS	= new midetorMeshController[10];		// 선택 상태
	public midetorMeshController[]	pointMesh_Off_iOS	= new midetorMeshController[10];		// 미선택 상태
	
	public midetorMeshController[]	pointMesh_On_Android	= new midetorMeshController[10];		// 선택 상태
	public midetorMeshController[]	pointMesh_Off_Android	= new midetorMeshController[10];		// 미선택 상태
	
	// 태그 리스트
	public midetorTagController[]	tags = new midetorTagController[5];
	
	// 방향키
	public midetorUIButtonController	arrowLeft	= null;
	public midetorUIButtonController	arrowRight	= null;
	public midetorUIButtonController	centerBtn	= null;

	// 파라미터
	public int		startIndex	= 0;
	public float	touchSense	= 1.0f;
	public float	recoveryTime= 0.2f;
	
	// 내부 데이터
	private bool	m_bStartAnimationEnd	= false;
	private int		m_iSelectedPoint		= 0;

	private int[]	m_lIndex				= new int[(int)LIST_CURSOR.NUM];
	private SHOP_BUTTON	m_iBtn_InLive;
	private SHOP_BUTTON	m_iBtn_InLivePrev	= SHOP_BUTTON.P_13000;

	private bool		m_bSelectPoint = false;

	public enum SHOP_BUTTON
	{
		P_1000,		// 1000원
		P_3300,		// 3300원
		P_6000,		// 6000원
		P_13000,	// 13000원
		P_20000,	// 20000원
		P_28000,	// 28000원
		P_48000,	// 48000원
		P_96000,	// 96000원
		P_140000,	// 140000원
		P_200000,	// 200000원
		NUM,
	}
	
	private enum LIST_CURSOR
	{
		PREV2,
		PREV1,
		CUR,
		NEXT1,
		NEXT2,
		NUM,
	}

	private enum TOUCH_AREA
	{
		BTN_PREV,		// 이전 항목 선택
		BTN_CUR,		// 이 항목 선택
		BTN_NEXT,		// 이후 항목 선택
		
		ARROW_PREV,
		ARROW_NEXT,
		
		NUM,
	}
	
	// Slide 처리후 화면 맞추기 --------------------------
	protected override void Initialize_Slide()
	{
		SetNumItems( (int)(SHOP_BUTTON.NUM) );
		SetTouchSense( touchSense );
		
		SetInitCursor( startIndex );
		SetAutoMoveTime( recoveryTime );
		
		// 버튼 모두 숨기기
		for ( int cnt = 0; cnt < pointButtons.Length; cnt ++ )
		{
			pointParticles[cnt].Stop();
			
#if UNITY_IPHONE

			pointButtons[cnt].button_On		= pointMesh_On_iOS[cnt];
			pointButtons[cnt].button_Off	= pointMesh_Off_iOS[cnt];
			
			DestroyImmediate( pointMesh_On_Android[cnt].gameObject );
			DestroyImmediate( pointMesh_Off_Android[cnt].gameObject );
			
#elif UNITY_ANDROID

			pointButtons[cnt].button_On		= pointMesh_On_Android[cnt];
			pointButtons[cnt].button_Off	= pointMesh_Off_Android[cnt];
			
			DestroyImmediate( pointMesh_On_iOS[cnt].gameObject );
			DestroyImmediate( pointMesh_Off_iOS[cnt].gameObject );
			
#endif

			pointButtons[cnt].Hide();
			pointButtons[cnt].Off();			
		}
		
		// 시작 준비 완료
		ChangeObjState( (int)STATE.ST_LIVE_IN );
	}
	
	protected override void SetAdaptSlide()
	{
		try
		{
			if ( IsIndexChange() )
			{	
				// 커서 정보 업데이트
				UpdateCursor();
				
				// 노티체크 에러 회피 방법 : 전부 검사하여 보이지 않게끔 설정 해준다.
				for ( int cnt = 0; cnt < pointButtons.Length; cnt ++ )
				{
					pointParticles[cnt].Stop();
					
					if ( !IsShowButton( cnt ) )
					{
						pointButtons[cnt].Hide();
					}
					else
					{
						if ( GetObjState() == (int)STATE.ST_P_03_START_DOWNLOAD 
							|| GetObjState() == (int)STATE.ST_P_04_DOWNLOADING
							|| GetObjState() == (int)STATE.ST_P_02_PURCHASE )
						{
							pointButtons[cnt].Off();
						}
						else
						{
							pointButtons[cnt].Off();
						}
					
						pointButtons[cnt].Show();
					}
				}
				
				// 대기 상태일 경우 variable note list 처럼 선택상태 액션 처리
				if ( GetObjState() == (int)STATE.ST_LIVE )
				{
					pointButtons[ m_lIndex[(int)LIST_CURSOR.CUR] ].On();
					pointButtons[ m_lIndex[(int)LIST_CURSOR.CUR] ].Show();			
					pointParticles[ m_lIndex[(int)LIST_CURSOR.CUR] ].Emit();
				}
				
				AdaptIndexChange();
			}
			
			// 보간 체크
			
			float rTag;
			
			// 인덱스 번호 결정 (과거 위치)
			int indexCur	= m_lIndex[(int)LIST_CURSOR.PREV2];
			int indexNext	= m_lIndex[(int)LIST_CURSOR.PREV1];
			int indexNext2	= m_lIndex[(int)LIST_CURSOR.CUR];
			int indexNext3	= m_lIndex[(int)LIST_CURSOR.NEXT1];
			int indexNext4	= m_lIndex[(int)LIST_CURSOR.NEXT2];
			
			if ( IsSubCursorOver() )
			{
				// 보간 조각
				rTag = GetInterpolatedCursor() - (float)(GetCurrentIndex());
				rTag = ( 1.0f - rTag);
				
				SetButtonSetting( indexCur, 0, 0, rTag );				
				SetButtonSetting( indexNext, 0, 1, rTag );				
				SetButtonSetting( indexNext2, 1, 2, rTag );				
				SetButtonSetting( indexNext3, 2, 3, rTag );				
				SetButtonSetting( indexNext4, 3, 4, rTag );
				
				// 색깔도
				bgManager.SetBGColor( midetorFunc.Interpolation( pointColor[indexNext3],  pointColor[indexNext2], rTag, 1.0f ) );
			}
			else
			{
				// 보간 조각
				rTag = GetInterpolatedCursor() - (float)(GetCurrentIndex()-1);
				rTag = ( 1.0f - rTag);
				
				SetButtonSetting( indexCur, 0, 1, rTag );				
				SetButtonSetting( indexNext, 1, 2, rTag );				
				SetButtonSetting( indexNext2, 2, 3, rTag );				
				SetButtonSetting( indexNext3, 3, 4, rTag );
				SetButtonSetting( indexNext4, 4, 4, rTag );				
				
				// 색깔도
				bgManager.SetBGColor( midetorFunc.Interpolation( pointColor[indexNext2],  pointColor[indexNext], rTag, 1.0f ) );
			}
		}
		catch ( Exception )
		{
			return;
		}
	}
	
	
	private void UpdateCursor()
	{
		// 항상 cur은 중앙에 나온다.
		m_lIndex[(int)LIST_CURSOR.CUR] = GetCurrentIndex();
		
		if ( m_lIndex[2] < 0 )
		{
			m_lIndex[2] = GetNumItem() -1;
		}
		else if (m_lIndex[2] >= GetNumItem() )
		{
			m_lIndex[2] = 0;
		}
		
		m_lIndex[1] = m_lIndex[2] -1;
		if ( m_lIndex[1] < 0 )
		{
			m_lIndex[1] = GetNumItem() -1;
		}

		m_lIndex[0] = m_lIndex[1] -1;
		if ( m_lIndex[0] < 0 )
		{
			m_lIndex[0] = GetNumItem() -1;
		}

		m_lIndex[ (int)LIST_CURSOR.NEXT1 ] = m_lIndex[2] +1;
		if ( m_lIndex[ (int)LIST_CURSOR.NEXT1 ] >= GetNumItem() )
		{
			m_lIndex[ (int)LIST_CURSOR.NEXT1 ] = 0;
		}

		m_lIndex[ (int)LIST_CURSOR.NEXT2 ] = m_lIndex[ (int)LIST_CURSOR.NEXT1 ] +1;
		if ( m_lIndex[ (int)LIST_CURSOR.NEXT2 ] >= GetNumItem() )
		{
			m_lIndex[ (int)LIST_CURSOR.NEXT2 ] = 0;
		}
	}
	
	private bool IsShowButton( int cursor )
	{
		for ( int cnt = 0; cnt < (int)LIST_CURSOR.NUM; cnt ++ )
		{
			if ( cursor == m_lIndex[cnt] )
			{
				return true;
			}
		}
		
		return false;
	}
	
	private void SetButtonSetting( int iBtn, int iTag_A, int iTag_B, float tITP )
	{
		if ( iBtn > -1 && iBtn < GetNumItem() )
		{
			pointButtons[iBtn].SetPos( GetITPLPos( iTag_A, iTag_B, tITP ) );
		}
	}
	
	private Vector3 GetITPLPos( int iTag_A, int iTag_B, float tITP )
	{
		return midetorFunc.Interpolation( tags[iTag_A].m_transform.position, tags[iTag_B].m_transform.position, tITP, 1.0f );	
	}
	
	public midetorUIButtonController GetButton( SHOP_BUTTON cursor )
	{
		return pointButtons[ m_lIndex[(int)cursor] ];
	}
	
	
	// 기본 상속 ----------------------------------------
	protected override void st_live_in()
	{
		base.st_live_in();
		
		if ( m_bFirstFrame )
		{
			arrowLeft.Off();
			arrowRight.Off();
			
			m_bStartAnimationEnd = true;
		}
		
		if ( m_bStartAnimationEnd )
		{
			SetInitCursor(0);
			MoveToCursor(0);
			
			ChangeObjState( (int)STATE.ST_LIVE );
		}
	}
	// 기본 상속 ----------------------------------------
	private bool	m_bAutoIndexingByCursorBtn	= false;
	
	protected override void st_live()
	{
		base.st_live();
		
		if ( m_bFirstFrame )
		{
			m_bAutoIndexingByCursorBtn = false;
			UpdateCursor();
			for ( int cnt = 0; cnt < pointButtons.Length; cnt ++ )
			{				
				if ( !IsShowButton( cnt ) )
				{
					// 모두 끄기
					pointButtons[cnt].Off();
					pointButtons[cnt].Hide();
				}
				else
				{
					// 자신 상태로
					pointButtons[cnt].Off();
					pointButtons[cnt].Show();
				}
			}
			
			// 터치버튼 초기화
			arrowLeft.InitTouchState();
			arrowRight.InitTouchState();
			
			m_iBtn_InLive = (SHOP_BUTTON)(m_lIndex[ (int)LIST_CURSOR.CUR ]);
					
			pointButtons[ m_lIndex[ (int)LIST_CURSOR.CUR ] ].Show();
			pointButtons[ m_lIndex[ (int)LIST_CURSOR.CUR ] ].On();
			pointParticles[ m_lIndex[ (int)LIST_CURSOR.CUR ] ].Emit();
		}

		bool bTouchScreen = false;
		
		// 스와이프 체크
		if ( midetorInput.I.GetTouch( 0 ).CURRENT_STATE == TOUCH_STATE.PRESS )
		{
			if ( Mathf.Abs( midetorInput.I.GetTouch( 0 ).GetSlideVector().x ) > 30.0f )
			{
				bTouchScreen = true;
				StartSlide( -midetorInput.I.GetTouch( 0 ).CURRENT_POS.x );
				
				m_bSelectPoint = false;
			}
		}
		
		if ( !bTouchScreen )
		{			
			if ( centerBtn.GetButtonTouchState() == TOUCH_STATE.UP )
			{
				// 중앙 선택
				m_iSelectedPoint = GetCurrentIndex();
				centerBtn.InitTouchState();
				m_bSelectPoint = true;
			}
			else if ( arrowLeft.GetButtonTouchState() == TOUCH_STATE.DOWN )
			{
				// 이전 항목 이동
				arrowLeft.InitTouchState();
				MoveToCursor( GetCurrentIndex() -1 );
				m_bSelectPoint = false;
				
				// cursor buttons
				m_bAutoIndexingByCursorBtn = true;
			}
			else if ( arrowRight.GetButtonTouchState() == TOUCH_STATE.DOWN )
			{
				// 다음 항목 이동
				arrowRight.InitTouchState();
				MoveToCursor( GetCurrentIndex() +1 );
				m_bSelectPoint = false;
				
				// cursor buttons
				m_bAutoIndexingByCursorBtn = true;
			}
		}

		// 키보드 입력 체크
		if ( midetorApplication.I.IsEditorMode() )
		{
			if ( Input.GetKeyDown( KeyCode.RightArrow ) )
			{
				MoveToCursor( GetCurrentIndex() +1 );
				m_bSelectPoint = false;
			}
			else if ( Input.GetKeyDown(KeyCode.LeftArrow) )
			{
				MoveToCursor( GetCurrentIndex() -1 );
				m_bSelectPoint = false;
			}
		}
	}

	protected override void st_touching()
	{
		base.st_touching();
		
		bool bTouchScreen = false;
		
		// 포인트 버튼 체크
		if ( midetorInput.I.GetTouchCount() > 0 && !(m_bAutoIndexingByCursorBtn) )
		{
			if ( midetorInput.I.GetTouch( 0 ).CURRENT_STATE == TOUCH_STATE.DOWN ||
				 midetorInput.I.GetTouch( 0 ).CURRENT_STATE == TOUCH_STATE.PRESS )
			{
				SetTouchData( -midetorInput.I.GetTouch( 0 ).CURRENT_POS.x );
				bTouchScreen = true;
			}
		}
		
		if ( !bTouchScreen )
		{
			EndSlide( -midetorInput.I.GetTouch( 0 ).GetSlideVelocityVector().x );
		}
	}
	
	protected override void st_auto_moving()
	{
		base.st_auto_moving();
		
		// 자동 이동중 터치 한번 더하면 새로이 가속 붙이기
		if ( midetorInput.I.GetTouchCount() > 0 && !(m_bAutoIndexingByCursorBtn) )
		{
			if ( midetorInput.I.GetTouch( 0 ).CURRENT_STATE == TOUCH_STATE.DOWN )
			{
				StartSlide( -midetorInput.I.GetTouch( 0 ).DOWN_POS.x );
			}
		}
	}
	
	protected override void st_auto_index_moving()
	{
		base.st_auto_index_moving();
		
		// 자동 이동중 터치 한번 더하면 새로이 가속 붙이기
		if ( midetorInput.I.GetTouchCount() > 0 && !(m_bAutoIndexingByCursorBtn) )
		{
			if ( midetorInput.I.GetTouch( 0 ).CURRENT_STATE == TOUCH_STATE.DOWN )
			{
				StartSlide( -midetorInput.I.GetTouch( 0 ).DOWN_POS.x );
			}
		}
	}	
	
	protected override void st_live_out()
	{
		base.st_live_out();
		
		if ( m_bFirstFrame )
		{
		}
	}
	
	public bool IsSelected()
	{
		return m_bSelectPoint;
	}
	
	public void InitSelectPoint()
	{
		m_bSelectPoint = false;	
	}
	
	public int GetPointIndex()
	{
		return m_iSelectedPoint;
	}
}
