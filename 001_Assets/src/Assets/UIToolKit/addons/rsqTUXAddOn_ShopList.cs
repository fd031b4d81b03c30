/*
 * Shows point packs one per slide item and buys the centered pack when Buy is pressed. Pack data
 * comes from rsqFilePointPack.I by index, and SetCurrentSetting writes the price of the current
 * index into textCurPrice. A purchase passes through two extra states: ST_PROCESS_PURCHASE starts
 * the native in-app purchase and polls its status, then ST_POPUP_PURCHASE_END shows a popup chosen
 * by m_bPurchaseResult. Once that popup is no longer processing, the state requests the user's
 * points and returns to LIVE. UpdateUserPoint stores the server values and reports the change.
 */
using UnityEngine;

public class rsqTUX_AddOn_ShopList : rsqTUX_SlideListAddOn
{
	/// <summary>
	/// These three arrays are indexed by the pack index from GetIndex; idx is clamped only against
	/// pointImage.Length, so the other two arrays need at least that many entries.
	/// </summary>
	public Texture2D[]	pointImage		=	new Texture2D[8];
	public Color[]		color_NoteText	=	new Color[8];
	public Vector2[]	scalePointImage	=	new Vector2[8];

	/// <summary>
	/// Combined with scalePointImage over 256: a scale of 256 gives 55, and a scale of 128 gives
	/// 27.5.
	/// </summary>
	public Vector2		baseScale		=	new Vector2(55.0f,55.0f);

	public Color[]	unitColor;
	public bool[]	unitActive;

	public rsqTUX_ButtonGroup	button_Buy;
	public rsqTUX_Text			textCurPrice;

	/// <summary>
	/// Not assigned anywhere in this class, so LoadListData always starts at item 0.
	/// </summary>
	private int		m_iStartCursor;

	// Ext State Var
	private string		m_item__PID		=	string.Empty;
	private string		m_item__Price	=	string.Empty;
	private int			m_item__Point;
	/// <summary>
	/// Set before every switch into ST_POPUP_PURCHASE_END, where it selects the popup text; NONE
	/// falls into the default message.
	/// </summary>
	PURCHASE_RESULT		m_bPurchaseResult;

// ------------------------------------------------------------
	private enum PURCHASE_RESULT
	{
		NONE,

		COMPLETE,
		FAIL_BEFORE_APPSTORE,
		FAIL_BUT_COMPLETE_IN_APPSTORE,

		GUEST_USER,
		TEST_VER,
	}

	/// <summary>
	/// These ids are registered with AddState in AddExStates, so ChangeObjState can enter them.
	/// </summary>
	private enum STATE_EX
	{
		ST_PROCESS_PURCHASE		= 150,
		ST_POPUP_PURCHASE_END	= 151,
	}


	protected override void AddExStates()
	{
		AddState( (int)STATE_EX.ST_PROCESS_PURCHASE,	new STATE_FUNC(st_process_purchase) );
		AddState( (int)STATE_EX.ST_POPUP_PURCHASE_END,	new STATE_FUNC(st_popup_purchase_end) );

		button_Buy.SetEventCall(new TUX_CALLBACK(ButtonTouchEvent));

		mainGroup.AddMainGroupCallBack(new TUX_CALLBACK(MainGroupEvent));
	}

	protected override void InitSlideUnit_InitializeSlidable()
	{
	}

	protected override rsqTUX_SlideListAddOn_Unit AddListUnit( rsqTUX_GroupBase tuxGroup, float tLoad )
	{
		try
		{
			rsqTUX_SlideListAddOn_Unit	unit	= base.AddListUnit( tuxGroup, tLoad );

			// ----------------
			tuxGroup.LinkChildTUX();

			return( unit );
		}
		catch( System.Exception )
		{
		}
		
		return( null );
	}

	/// <summary>
	/// One item per pack, with at least 1 item even when there are no packs.
	/// </summary>
	protected override void LoadListData()
	{
		int	nRealItem	= rsqFilePointPack.I.GetNumPoint();

		if( nRealItem <= 0 )	nRealItem = 1;

		int	nItem	= nRealItem;

		if( nItem < 1 )	nItem = 1;

		if( nRealItem < 1 )	nRealItem = 1;

		SetNumItems(nItem);
		SetNumItems_Real(nRealItem);

		// --------------------------------------------------
		SetCursor(m_iStartCursor);

		// ----------------
		for( int i = 0; i < m_lUnit.Length; i++ )
		{
			m_lUnit[i].CancelLoaded();

			m_lUnit[i].m_tuxGroup.UnlockRender();
			m_lUnit[i].m_tuxGroup.Hide(true);
		}
	}

	/// <summary>
	/// A null saved data hides the unit; otherwise the point text, its color, the thumbnail texture
	/// and the thumbnail scale are set from the pack index.
	/// </summary>
	protected override void ShowUnitComponent( int iUnit )
	{
		try
		{
			rsqTUX_GroupBase	tuxGroup	= m_lUnit[iUnit].m_tuxGroup;
			rsqFilePointUnit	saveData	= (rsqFilePointUnit)( m_lUnit[iUnit].GetSavedData() );

			if( saveData == null )
			{
				tuxGroup.UnlockRender();
				tuxGroup.Hide(true);
			}
			else
			{
				tuxGroup.UnlockRender();
				tuxGroup.Show(true);

				rsqTUX_Text		tuxText_Point			=	(rsqTUX_Text)tuxGroup.GetChildTUXObject("Point");
				rsqTUX_Graphic	tuxGraphic_Thumbnail	=	(rsqTUX_Graphic)tuxGroup.GetChildTUXObject("Point_Thumbnail");

				tuxText_Point.SetText(saveData.GetPoint() + "");

				// An index past the end uses the last image; for example, index 10 with 8 images
				// uses 7. Negative indexes are not clamped.
				int	idx		=	saveData.GetIndex();
				
				if(idx >= pointImage.Length)
					idx = pointImage.Length - 1;

				tuxText_Point.SetColor( color_NoteText[idx] );

				tuxGraphic_Thumbnail.SetTexture(pointImage[idx]);

				Vector3	vScale = new Vector3(1+0,1+0,1.0f);

				// Worked example: scalePointImage (128, 256) with baseScale (55, 55) gives a scale
				// of (27.5, 55).
				vScale.x = scalePointImage[idx].x * baseScale.x / 256.0f;
				vScale.y = scalePointImage[idx].y * baseScale.y / 256.0f;

				tuxGraphic_Thumbnail.SetScale(vScale);

				tuxGroup.LockRender();
			}
		}
		catch( System.Exception )
		{
		}
	}

	public override void ReloadList()
	{
		base.ReloadList();
	}

	protected override void SetUnitSetting(int iUnit, int iTag_A, int iTag_B, float tITP)
	{
		if( iUnit > -1 && iUnit < m_nUnit )
		{
			// ---------- Pos
			m_lUnit[iUnit].m_tuxGroup.SetPos( rsqFunc.Interpolation( slideTagPos[iTag_A].m_transform.position, slideTagPos[iTag_B].m_transform.position, tITP ) );

			// ---------- Color
			m_lUnit[iUnit].m_tuxGroup.SetAlpha( rsqFunc.Interpolation( unitColor[iTag_A].a, unitColor[iTag_B].a, tITP ), true );
		}
	}

	/// <summary>
	/// After the base blend, an index outside 0 to GetNumPoint() - 1 clears the price text.
	/// </summary>
	protected override void SetCurrentSetting(int iA, int iB, float tItp)
	{
		base.SetCurrentSetting(iA, iB, tItp);

		int iIndex	=	GetCurrentIndex();

		if( iIndex >= 0 && iIndex < rsqFilePointPack.I.GetNumPoint() )
		{
			textCurPrice.SetText( rsqFilePointPack.I.GetPrice(iIndex) );
		}
		else
		{
			textCurPrice.SetText( string.Empty );
		}
	}

	/// <summary>
	/// Each item is one pack; an out-of-range index returns null, and ShowUnitComponent then hides
	/// that unit.
	/// </summary>
	protected override object GetNextObject(int iData)
	{
		if( iData < 0 )									return( null );
		if( iData >= rsqFilePointPack.I.GetNumPoint() )	return( null );

		return( rsqFilePointPack.I.GetPointData(iData) );
	}


	// -------------------- SlideState
	protected override bool IsSlidable()
	{
		return( true );
	}

	protected override void SlideEvent_ST_READY_FirstFrame()
	{
	}

	protected override void SlideEvent_ST_LIVE_IN()
	{
		// Loaded GUI 가 아닌 경우에만...
		if( !m_bFirstLoad )
		{
			// Pos를 변경하지 않고 보이게만...
		}
	}

	protected override void SlideEvent_ST_LIVE_FirstFrame()
	{
		for( int i = 0; i < m_nUnit; i++ )
		{
			bool	bActiveUnit	=	false;

			for( int j = 0; j < m_nTag; j++ )
			{
				if( m_lTtoU[j] == i )
				{
					// 이 Unit인 Tag가 Active가 되느냐!

					if( unitActive[j] == true )
					{
						bActiveUnit	=	true;
					}

					break;
				}
			}

			if( bActiveUnit == true )
			{
				m_lUnit[i].Unlock();
				m_lUnit[i].Show();
			}
			else
			{
				m_lUnit[i].Lock();
				m_lUnit[i].Hide();
			}
		}
	}

	protected override void SlideEvent_ST_LIVE_StartSlide()
	{
		// 모두 Alpha 1이 될 가능성...!
		for( int i = 0; i < m_nUnit; i++ )
		{
			// 이 Unit에 해당하는 Tag가 있으면 Unlock 해 줌!
			for( int j = 0; j < m_nTag; j++ )
			{
				if( m_lTtoU[j] == i )
				{
					m_lUnit[i].Unlock();
					m_lUnit[i].Show();

					// Alpha가 중간에 1이 되기 직전이 되는 경우가 있는데
					// 이를 방지하기 위한 조치
					m_lUnit[i].Lock();
				}
			}
		}
	}

	protected override void SlideEvent_ST_LIVE_NotSlide()
	{
	}

	protected override void SlideEvent_ST_AfterTouch_FirstFrame()
	{
	}

	protected override void SlideEvent_ST_AfterTouch()
	{
	}

	/// <summary>
	/// Checks run in order: a guest user, then the test version, then a valid current index. An
	/// index out of range does nothing, and only a valid one starts a purchase.
	/// </summary>
	public void ButtonTouchEvent( params System.Object[] param )
	{
		bool	bProc	=	false;

		if( (int)param[1] == (int)TUX_EVENT.TOUCH_UP )
		{
			bProc	=	true;
		}

		// 구매 시도
		if( bProc == true )
		{
			if( GetObjState() == (int)STATE.BTN_IN || GetObjState() == (int)STATE.BTN_OUT )
			{
				if( rsqFileSaveData.I.IS_GUEST_USER )
				{
					m_bPurchaseResult	=	PURCHASE_RESULT.GUEST_USER;

					ChangeObjState( (int)STATE_EX.ST_POPUP_PURCHASE_END );
				}
				else if( rsqDefine.IS_CBT_VER1 )
				{
					// 테스트 버전에선 음표 구매 불가
					m_bPurchaseResult	=	PURCHASE_RESULT.TEST_VER;

					ChangeObjState( (int)STATE_EX.ST_POPUP_PURCHASE_END );
				}
				else
				{
					// Purchase Check!
					int	iIndex		=	GetCurrentIndex();

					if( iIndex >= 0 && iIndex < rsqFilePointPack.I.GetNumPoint() )
					{
						m_item__PID			=	rsqFilePointPack.I.GetPID_InAppStore(iIndex);
						m_item__Price			=	rsqFilePointPack.I.GetPrice(iIndex);
						m_item__Point		=	rsqFilePointPack.I.GetPoint(iIndex);

						ChangeObjState( (int)STATE_EX.ST_PROCESS_PURCHASE );
					}
				}
			}
		}
	}

	// ---------- Main GUI Group Event
	public void MainGroupEvent(params System.Object[] param)
	{
		TUX_MAIN_GROUP_EVENT	eEvent	=	(TUX_MAIN_GROUP_EVENT)param[0];

		switch( eEvent )
		{
			case TUX_MAIN_GROUP_EVENT.LOCK:
				break;

			case TUX_MAIN_GROUP_EVENT.UNLOCK:
				ChangeObjState((int)STATE.LIVE);
				break;
		}
	}

	public void ResumeProcData()
	{
		ReloadList();
	}

	// ---------- Processing Purchase
	private void st_process_purchase()
	{
		// The first frame clears the three native event queues, shows the loading indicator and
		// starts the purchase. Later frames poll, and any status other than COMPLETE or FAIL keeps
		// this state.
		if( m_bFirstFrame )
		{
			NativeEventData.I.ClearEvent("AlertView");
			NativeEventData.I.ClearEvent("IAP_Info");
			NativeEventData.I.ClearEvent("IAP_Purchase");

			rsqApplication.I.NATIVE.ShowLoadingIndicator();
			rsqApplication.I.NATIVE.IAP_Purchase_Point( m_item__PID, m_item__Price, m_item__Point );
		}
		else
		{
			if( rsqApplication.I.NATIVE.GetLoadingStatus_IAP() == LOAD_PROCESS_STATUS.COMPLETE )
			{
				// 음표 구매 완료
			m_bPurchaseResult	=	PURCHASE_RESULT.COMPLETE;

				// ----------
				rsqApplication.I.NATIVE.HideAllView();
				NativeEventData.I.ClearEvent("AlertView");
				NativeEventData.I.ClearEvent("IAP_Info");
				NativeEventData.I.ClearEvent("IAP_Purchase");

				// On success a point refresh is requested here, and another is requested when the
				// popup closes.
				if( rsqFileSaveData.I.IS_GUEST_USER == false )
				{
					rsqPacket		send_packet	= new rsqPacket_send_GET_USER_POINT();

					rsqApplication.I.NATIVE.BackgroundNetworking( send_packet, NETWORK_PACKET_TYPE.GET_USER_POINT, new FUNC_BACKGROUND_WEB_CONNECTION( UpdateUserPoint ) );
				}

				ChangeObjState( (int)STATE_EX.ST_POPUP_PURCHASE_END );
			}
			else if( rsqApplication.I.NATIVE.GetLoadingStatus_IAP() == LOAD_PROCESS_STATUS.FAIL )
			{
				// Cancel or Fail
				if( rsqApplication.I.NATIVE.IsPurchaseCompleteInAppStore() == true )
				{
					// Fail but purchase is complete in AppStore
					m_bPurchaseResult	=	PURCHASE_RESULT.FAIL_BUT_COMPLETE_IN_APPSTORE;
				}
				else
				{
					// Fail before request purchase to AppStore
					m_bPurchaseResult	=	PURCHASE_RESULT.FAIL_BEFORE_APPSTORE;
				}

				// ----------
				rsqApplication.I.NATIVE.HideAllView();
				NativeEventData.I.ClearEvent("AlertView");
				NativeEventData.I.ClearEvent("IAP_Info");
				NativeEventData.I.ClearEvent("IAP_Purchase");

				ChangeObjState( (int)STATE_EX.ST_POPUP_PURCHASE_END );
			}
		}
	}

	// ---------- Popup Purchase End
	private void st_popup_purchase_end()
	{
		// The first frame builds the popup from the result. Later frames wait until GetReturnType
		// is no longer PROCESSING, then refresh points for non-guests and return to LIVE.
		if( m_bFirstFrame )
		{
			// ---------- Show Popup
			string	strTitle	=	string.Empty;
			string	strMsg		=	string.Empty;

			switch( m_bPurchaseResult )
			{
				case PURCHASE_RESULT.COMPLETE:
					strTitle	=	"음표 구매 완료";
					strMsg		=	"음표를 구매했습니다.";
					break;

				case PURCHASE_RESULT.FAIL_BEFORE_APPSTORE:
					strTitle	=	"음표 구매 실패";
					strMsg		=	"구매 요청을 할 수 없습니다.";
					break;

				case PURCHASE_RESULT.FAIL_BUT_COMPLETE_IN_APPSTORE:
					strTitle	=	"음표 구매 실패";
					strMsg		=	"음표 구매를 완료하지 못했습니다.";
					break;

				case PURCHASE_RESULT.GUEST_USER:
					strTitle	=	"음표 구매 불가";
					strMsg		=	"체험 중에는 음표를 구입할 수 없습니다.\n[메뉴->넷마블S]에서 정식 계정으로 전환하세요.";
					break;

				case PURCHASE_RESULT.TEST_VER:
					strTitle	=	"음표 구매 불가";
					strMsg		=	"테스트 버전에서는 음표를 구매할 수 없습니다.";
					break;

				default:
					strTitle	=	"음표 구매 실패";
					strMsg		=	"네트워크 문제가 발생했습니다.";
					break;
			}
			rsqApplication.I.NATIVE.Create_Popup_Info( strTitle, strMsg, "확인" );
		}
		else
		{
			if( rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING )
			{
				if( rsqFileSaveData.I.IS_GUEST_USER == false )
				{
					// ---------- Refresh User Cubic & Point Value
					rsqPacket		send_packet	= new rsqPacket_send_GET_USER_POINT();

					rsqApplication.I.NATIVE.BackgroundNetworking( send_packet, NETWORK_PACKET_TYPE.GET_USER_POINT, new FUNC_BACKGROUND_WEB_CONNECTION( UpdateUserPoint ) );
				}

			ChangeObjState((int)STATE.LIVE);
			}
		}
	}

	/// <summary>
	/// Reads the previous cubic and note values before saving, clamps negative server values to 0,
	/// and reports the differences; for example, 100 notes before and 150 from the server report
	/// +50.
	/// </summary>
	private void UpdateUserPoint( rsqPacket recvPacket )
	{
		rsqPacket_recv_GET_USER_POINT	packet	=	(rsqPacket_recv_GET_USER_POINT)recvPacket;

		int			cubic_pre		=	rsqFileSaveData.I.USER_CUBIC;
		int			note_pre		=	rsqFileSaveData.I.USER_NOTE;

		int			cubic			=	packet.cubic;
		int			point			=	packet.point;

		if( cubic < 0 )	cubic = 0;
		if( point < 0 )	point = 0;

		rsqFileSaveData.I.SetServerCubic( cubic );
		rsqFileSaveData.I.SetServerNote( point );
		rsqFileSaveData.I.Save();

		rsqApplication.I.TUX.Event_UserInfoUpdate(0, (cubic-cubic_pre), (point-note_pre));
	}
}
