/*
 * Declares the point shop scene's links to the scene system, point list, network manager and five
 * navigation buttons, a destination enum that adds USER_DATA, and states for fetching the user's
 * points, an in-app purchase sequence and an error step; Initialize only turns on the modal
 * option.
 */
using UnityEngine;

public class scnShopMaster_Point : rsqUnity
{
	private enum LEVEL_NEXT
	{
		MAIN_MENU,
		SHOP_POINT,
		SHOP_MUSIC,
		SHOP_SKIN,
		USER_DATA,
	}
	
	public rsqSceneSystem			sceneSystem;
	public scnShopPointList			pointListManager;
	public rsqNetworkManager		netManager;
	public rsqUIButtonController	buttonBack;
	public rsqUIButtonController	buttonPoint;
	public rsqUIButtonController	buttonPointShop;
	public rsqUIButtonController	buttonMusicShop;
	public rsqUIButtonController	buttonSkinShop;
	
	private LEVEL_NEXT 				m_nextLevel;
	
	private int						m_curPoint;

	//IAP ADD
	private string					m_curPID_InAppStore		= string.Empty;
	/// <summary>
	/// Together with the field above, the in-app purchase fields all start empty or false.
	/// </summary>
	private string					m_curPrice				= string.Empty;
	private string					m_curPurchaseIDX		= string.Empty;
	private bool					m_bIAP_Result			= false;
	private string					m_strError				= string.Empty;
	
	private enum STATE
	{
		ST_LIVE_IN,
		ST_GET_USER_POINT,
		ST_LIVE,
		
		ST_P_POPUP_NOT_USER_DATA,
		ST_P_POPUP_INFO,
		ST_P_START_PURCHASE,
		ST_P_IAP_PREPARE,
		ST_P_IAP,
		ST_P_END_PURCHASE,
		ST_P_POPUP_END_INFO,
		ST_P_ERROR,
		ST_LIVE_OUT,
	}
	
	STATE m_stNextError = STATE.ST_LIVE;
	
	protected override void Initialize()
	{
		SetModalOption(true);
	}
	
}
