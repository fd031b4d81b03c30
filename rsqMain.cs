// the start: stands in for the Unity player, which held the first scene's long-lived objects and loaded scnSplash
using System;
using System.Collections.Generic;
using UnityEngine;

public static class rsqMain
{
	// every scene the code loads, with the master that runs it (the _HD scenes run the same masters)
	public static readonly Dictionary<string, Type> SCENES = new Dictionary<string, Type> {
		{ "scnSplash", typeof(scnSplash_Master) },					{ "scnLogo", typeof(scnLogo_Master) },
		{ "scnOpening", typeof(scnOpening_Master) },				{ "scnFirstNetwork", typeof(scnFirstNetwork_Master) },
		{ "scnStartScene", typeof(scnStartScene_Master) },			{ "scnIntersection", typeof(scnIntersection_Master) },
		{ "scnIntersection_ImageProcess", typeof(scnIntersection_ImageProcess_Master) },
		{ "scnNative", typeof(scnNative_Master) },					{ "scnWait", typeof(scnWait_Master) },
		{ "scnTUX_Main", typeof(scnTUX_Main_Master) },				{ "scnTUX_TestUI_3_GameResult", typeof(scnTUX_GameResult_Master) },
		{ "scnTUX_TestUI_7_OnlineResult", typeof(scnTUX_OnlineResult_Master) },
		{ "scnGameBase", typeof(midetorGamePlay) },					{ "scnGameTutorial", typeof(midetorGamePlay) },
		{ "scnGameLoading", typeof(scnGameLoading_Master_Renew) },	{ "scnGameFail", typeof(scnGameFail_Master) },
		{ "scnMainMenu", typeof(scnMainMenu_Master) },				{ "scnSelectMusic", typeof(scnSelectMusic_Master_Renew) },
		{ "scnSelectDifficulty", typeof(scnSelectDifficulty_Master) },
		{ "scnShop_00point", typeof(scnShopMaster_Point_Renew) },	{ "scnShop_01skin", typeof(scnShopMaster_Skin) },
		{ "scnShop_02music", typeof(scnShopMaster_Music) },			{ "scnMySpace_00_MYSKIN", typeof(scnMySpaceMaster_Skin) },
		{ "scnMySpace_01_MYSCORE", typeof(scnMySpaceMaster_Record_Renew) },
		{ "scnOption", typeof(scnOption_Master_Renew) },			{ "scnMultiSync", typeof(scnMultiSync_Master_Renew) },
		{ "scnMultiSetting", typeof(scnMultiSetting_Master_Renew) },	{ "scnMultiExchangeMusic", typeof(scnMultiExchangeMusic_Master) },
		{ "scnMultiSelectMusic", typeof(scnMultiSelectMusic_Master) },	{ "scnOnlineMainMenu", typeof(scnOnlineMainMenu_Master) },
		{ "scnOnlineGameRoom", typeof(scnOnlineGameRoom_Master) },	{ "scnOnlineRoomList", typeof(scnOnlineRoomList_Master) },
		{ "scnOnlineGameResult", typeof(scnOnlineGameResult_Master) },	{ "scnNetTest", typeof(scnNetTest_Master) },
	};

	// settings of the outside services: the web game server, the multiplayer brouter, the signed-in player
	public static string	webURL		= "https://game-api.example";
	public static int		brouterTCP	= 1234;
	public static int		brouterUDP	= 1235;

	// what the first scene held, each kept across scenes; then the first scene
	public static void Boot()
	{
		Setup();
		Loop.LoadScene(rsqDefine.LEVEL__SPLASH);
	}

	public static void Setup()
	{
		Loop.Reset();
		foreach (KeyValuePair<string, Type> scene in SCENES) {
			Loop.Scenes[scene.Key] = scene.Value;
			Loop.Scenes[scene.Key + "_HD"] = scene.Value;
		}
		StandIn.Device.Install();

		Keep<AndroidToolkitManager>("AndroidToolkitManager");
		rsqNetworkManager net = Keep<rsqNetworkManager>("rsqNetworkManager");
		if (webURL != net.baseWebURL) { net.fileURL = webURL + "/rs/Music"; net.newsFeedURL = webURL; }	// the song files and the news feed from the same server once it is set
		net.baseWebURL = webURL;
		Keep<midetorNativeProcessManager>("midetorNativeProcessManager").netManager = net;
		AnyClient client = Keep<AnyClient>("AnyClient");
		client.anyBrouterPort_TCP = brouterTCP;
		client.anyBrouterPort_UDP = brouterUDP;
		Keep<midetorFirstNetwork_Process>("midetorFirstNetwork_Process");
		Keep<rsqTUX_Manager>("rsqTUX_Manager");
		Keep<AudioSource>("rsqMenuBGMController").gameObject.AddComponent<rsqMenuBGMController>();
		Keep<AudioSource>("rsqMenuFXController").gameObject.AddComponent<rsqMenuFXController>();
	}

	static T Keep<T>(string name) where T : Component
	{
		GameObject obj = new GameObject(name);
		UnityEngine.Object.DontDestroyOnLoad(obj);
		return obj.AddComponent<T>();
	}

	// rsqMain FRAMES [frame:x,y ...] [--press frame:LABEL] [--type frame:TEXT,...] [--scene NAME] [--web URL] [--brouter TCP,UDP] [--player ID] [--nick NICK] [--data FOLDER]
	public static int Main(string[] args)
	{
		int frames = int.Parse(args[0]);
		string scene = rsqDefine.LEVEL__SPLASH;
		List<Action> input = new List<Action>();
		for (int i = 1; i < args.Length; i++) {
			string value = i + 1 < args.Length ? args[i + 1] : string.Empty;
			switch (args[i]) {
			case "--web":		webURL = value; i++; break;
			case "--brouter":	brouterTCP = int.Parse(value.Split(',')[0]); brouterUDP = int.Parse(value.Split(',')[1]); i++; break;
			case "--player":	StandIn.SignIn.PlayerID = value; i++; break;
			case "--nick":		StandIn.SignIn.Nick = value; i++; break;
			case "--data":		Application.DataFolder = value; i++; break;
			case "--scene":		scene = value; i++; break;
			case "--press":		input.Add(() => Loop.Press(int.Parse(value.Split(':')[0]), value.Substring(value.IndexOf(':') + 1))); i++; break;
			case "--type":		input.Add(() => Loop.TypeText(int.Parse(value.Split(':')[0]), value.Substring(value.IndexOf(':') + 1).Split(','))); i++; break;
			default:
				string[] tap = args[i].Split(':', ',');
				input.Add(() => Loop.Tap(int.Parse(tap[0]), float.Parse(tap[1]), float.Parse(tap[2])));
				break;
			}
		}
		Loop.RealTime = true;
		Setup();
		Loop.LoadScene(scene);
		foreach (Action each in input) each();
		Loop.Run(frames);
		Loop.End();
		foreach (GUIText shown in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))	// what the screen's texts show at the end
			if (shown.enabled && shown.text != "") Console.WriteLine("text " + shown.text.TrimEnd('\n').Replace("\n", "\ntext "));
		foreach (string label in Loop.Labels) Console.WriteLine("text " + label);	// and what the last frame's GUI labels showed
		return 0;
	}
}
