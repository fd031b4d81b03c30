/*
 * Declares the music shop scene's links to the scene system, music list, network manager and five
 * navigation buttons, plus private enums for the next destination and for popup, purchase and
 * download steps; Initialize registers no states.
 */
using UnityEngine;

public class scnShopMaster_Music : rsqUnity
{
	private enum LEVEL_NEXT
	{
		MAIN_MENU,
		SHOP_POINT,
		SHOP_MUSIC,
		SHOP_SKIN,
	}
	
	public rsqSceneSystem			sceneSystem;
	public scnShopMusicList			musicListManager;
	public rsqNetworkManager		netManager;
	public rsqUIButtonController	buttonBack;
	public rsqUIButtonController	buttonPoint;
	public rsqUIButtonController	buttonPointShop;
	public rsqUIButtonController	buttonMusicShop;
	public rsqUIButtonController	buttonSkinShop;
	
	private LEVEL_NEXT 				m_nextLevel;
	
	private enum STATE
	{
		ST_LIVE_IN,
		ST_LIVE,
		
		ST_P_01_POPUP_INFO,
		ST_P_02_PURCHASE,
		ST_P_03_START_DOWNLOAD,
		ST_P_04_DOWNLOADING,
		ST_P_05_END_DOWNLOAD,
		
		ST_LIVE_OUT,
	}
	
	protected override void Initialize()
	{
	}
}
