/*
 * Declares the skin shop's scene references, navigation buttons and state enums. Initialize is
 * empty, so this class registers no state handlers and sets no start state.
 */
using UnityEngine;

// --------------------------------------------------
// Name : scnShopMaster_Skin
// Desc : 스킨샵 마스터 클래스
// --------------------------------------------------
public class scnShopMaster_Skin : midetorUnity
{
	private enum LEVEL_NEXT
	{
		MAIN_MENU,
		SHOP_POINT,
		SHOP_MUSIC,
		SHOP_SKIN,
	}
	
	public midetorSceneSystem	sceneSystem;		// 씬 오브젝트 시스템 오브젝트

	// 스킨 리스트 매니져
	public scnShopSkinList skinListManager;

	public midetorNetworkManager netManager;
	
	// GUI (BUTTON)
	public midetorUIButtonController		buttonBack;
	public midetorUIButtonController		buttonPoint;

	public midetorUIButtonController		buttonPointShop;
	public midetorUIButtonController		buttonMusicShop;
	public midetorUIButtonController		buttonSkinShop;
	
	// 기타 데이터
	private LEVEL_NEXT m_nextLevel = LEVEL_NEXT.MAIN_MENU;
	
	/// <summary>
	/// Values count up from ST_LIVE_IN = 0 in declaration order.
	/// </summary>
	private enum STATE
	{
		ST_LIVE_IN = 0,
		ST_LIVE,
		ST_P_01_POPUP_INFO,
		ST_P_02_PURCHASE,
		ST_P_03_START_DOWNLOAD,
		ST_P_04_DOWNLOADING,
		ST_P_05_END_DOWNLOAD,
		ST_LIVE_OUT,
	};

	// 초기화
	protected override void Initialize()
	{
	}
}
