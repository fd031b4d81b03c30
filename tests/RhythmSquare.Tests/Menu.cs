using System;
using System.Linq;
using StandIn;
using UnityEngine;

// the scene scnTUX_Main as the tests give it (scene data, not the game's): the objects it held beside its master, each
// filled with blank objects as the scene loads
#pragma warning disable CS0649
class MenuScene : scnTUX_Main_Master
{
	public rsqSceneSystem sceneSystem;
	public rsqTUX_Proc_MainToolBar toolBar;
	public rsqTUX_Proc_Point top;
	public scnTUXProc_TestUI_2_SelectMusic songList;
	public scnTUXProc_MainLoading loading;
	public rsqTUX_Proc_Option option;
	public rsqTUX_Proc_MySpace mySpace;
	public rsqTUX_AddOn_RecordList records;
	public rsqTUX_AddOn_QuestList quests;
	public rsqTUX_Proc_Ranking ranking;
	public midetorTUX_ScreenFX_Notice notice;
	public midetorTUX_ScreenFX_QuestClear questClear;
	public rsqTUX_ScreenFX_LevelUP levelUp;
}
#pragma warning restore CS0649

// the main menu reached as the player reaches it, and the Inspector values its screens read: TUX main groups with their
// component types and child trees, list units, array sizes, the buttons' places and touch areas, the manager's colours
static class Menu
{
	// the start booted on the web server stand-in to the main menu (a first run shows the tutorial, so the app starts
	// again); the scene's objects are placed before its first frame, then the title is touched and single play chosen
	public static MenuScene Open(GameServer server)
	{
		Game.Fresh();
		rsqMain.webURL = server.BaseURL;
		// A first run boots into the tutorial; the start is set up again until the main menu is
		// reached.
		do
		{
			rsqMain.Setup();
			// The scene type is registered after each Setup, so scnTUX_Main loads as MenuScene.
			Loop.Scenes["scnTUX_Main"] = typeof(MenuScene);
			// The manager's colours are set before the splash loads.
			Colours(GameObject.Find("rsqTUX_Manager").GetComponent<rsqTUX_Manager>());
			Loop.LoadScene(rsqDefine.LEVEL__SPLASH);
			Xunit.Assert.True(Phone.Wait(() => Loop.LoadedScene == "scnTUX_Main" || Loop.LoadedScene == "scnGameTutorial", 30), "booted");
		}
		while (Loop.LoadedScene != "scnTUX_Main");

		MenuScene scene = GameObject.Find("scnTUX_Main").GetComponent<MenuScene>();
		// 20 by 20 covers the centre tap at (480,320) that starts single play.
		scene.StartButton__Single.touchAreaSize = new Vector2(20, 20);
		ToolBar(scene.toolBar);
		SongList(scene.songList.musicList, scene.loading);
		Option(scene.option);
		MySpace(scene);
		Ranking(scene.ranking);
		scene.notice.pos_Slide = new[] { Blank(scene.notice, "In"), Blank(scene.notice, "Out") };
		// Each group links its child tree when it is made, so every part above is built first.
		Group(scene.toolBar, TUX_MAIN_COMPONENT.BOTTOM_MAIN);
		Group(scene.top, TUX_MAIN_COMPONENT.TOP_POINT);
		Group(scene.songList, TUX_MAIN_COMPONENT.CENTER_SONG_LIST);
		Group(scene.loading, TUX_MAIN_COMPONENT.POPUP_SONG_SELECT);
		Group(scene.option, TUX_MAIN_COMPONENT.CENTER_OPTION);
		Group(scene.mySpace, TUX_MAIN_COMPONENT.CENTER_MYSPACE);
		Group(scene.ranking, TUX_MAIN_COMPONENT.CENTER_RANKING);

		// The title waits for state 3 before it takes the touch.
		Xunit.Assert.True(Loop.RunUntil(() => scene.GetObjState() == 3, 600), "title");			// the master's ST_LIVE_TITLE
		// One frame after the tap, since the wait below runs on until the next state.
		Tap(480, 320, 1);
		Xunit.Assert.True(Loop.RunUntil(() => scene.GetObjState() == 5, 600), "start buttons");	// ST_LIVE_START_BUTTON
		Tap(480, 320, 1);										// single play, at the screen's centre
		// The song list and the tool bar must both be live before any tap reaches them.
		Xunit.Assert.True(Loop.RunUntil(() => scene.songList.musicList.GetObjState() == 2 && scene.toolBar.GetObjState() == 2, 600), "song list");	// both ST_LIVE
		return scene;
	}

	/// <summary>A tap at screen point x,y, then frames for the screen to answer.</summary>
	public static void Tap(float x, float y, int frames = 70)
	{
		Loop.Tap(Loop.Frame, x, y);
		Loop.Run(frames);
	}

	// where the tests touch: the tool bar's menu toggle (60,40), home (900,40) and its menu items; the songs; the
	// loading popup's difficulty tabs and play button (480,100); each screen's category buttons
	public static float MenuItemX(int item) { return 100 + 100 * item; }			// height 320
	public static float SongX(int i) { return 100 + 100 * i; }					// height 480
	public static float DifficultyX(int i) { return 300 + 100 * i; }				// height 200
	public static float CategoryX(int i) { return 200 + 100 * i; }				// height 560

	static void ToolBar(rsqTUX_Proc_MainToolBar toolBar)
	{
		Button(toolBar.button_MenuToggle, 60, 40);
		Button(toolBar.button_Home, 900, 40);
		// The menu items answer only while the TUX is in MAIN_MENU.
		for (int i = 0; i < toolBar.button_Menu.Length; i++) Button(toolBar.button_Menu[i], MenuItemX(i), 320).activeStatus = TUX_STATUS.MAIN_MENU;
	}

	// the song list shows eight songs a unit, each with the parts it fills; the loading popup's buttons
	static void SongList(scnTUXAddOn_TestUI_2_SelectMusic list, scnTUXProc_MainLoading loading)
	{
		rsqTUX_GroupBase unit = Part<rsqTUX_GroupBase>(list, "SongUnit");
		for (int i = 0; i < 8; i++)
		{
			rsqTUX_GroupBase song = Part<rsqTUX_GroupBase>(unit, "MusicGroup_" + i);
			Part<rsqTUX_ButtonGroup>(song, "SelectionArea").touchAreaSize = new Vector2(10, 10);
			// Both layouts place slot i at the same point, so a tap at SongX(i),480 hits it
			// whichever layout shows.
			list.slideUnitPos_Square[i].transform.position = list.slideUnitPos_Wide[i].transform.position = At(SongX(i), 480);
			// Level_01 to Level_10: the "00" format pads 1 to "01".
			Parts<midetorTUX_Graphic>(Part<rsqTUX_GroupBase>(song, "MusicInfoLevelGroup"), Enumerable.Range(1, 10).Select(n => "Level_" + n.ToString("00")).ToArray());
			Parts<midetorTUX_Graphic>(Part<rsqTUX_GroupBase>(song, "MusicInfoPlayIconGroup"), "Rank_SSS", "Rank_SS", "Rank_S", "Rank_A", "Rank_B", "Rank_C", "Rank_F", "Rank_All");
			rsqTUX_GroupBase bm = Part<rsqTUX_GroupBase>(song, "BM");
			Parts<midetorTUX_Graphic>(bm, "BM_BG", "Cubic_Mark", "Point_Mark", "NewMark", "QuestMark", "LockIcon");
			Parts<midetorTUX_Text>(bm, "Price_Point", "Price_Cubic");
			Parts<midetorTUX_Text>(Part<rsqTUX_GroupBase>(song, "MusicInfoGroup"), "MusicInfoText_Title", "MusicInfoText_Singer");
			Parts<midetorTUX_Graphic>(Part<rsqTUX_GroupBase>(song, "MusicAlbumGroup"), "AlbumImage");
		}
		// The list's one unit sits at (480,320).
		Unit(list, unit, 480, 320);						// the unit where the songs are placed
		// One entry per unit, matching the single slide unit.
		list.unitActive = new[] { true };
		list.unitColor = new[] { Color.white };
		for (int i = 0; i < 3; i++) Button(loading.buttonDifficultyTab[i], DifficultyX(i), 200);
		Button(loading.button_Play, 480, 100);
	}

	static void Option(rsqTUX_Proc_Option option)
	{
		option.label_Game = Parts<midetorTUX_Text>(option, "label_Game0", "label_Game1", "label_Game2");
		option.label_Sound = Parts<midetorTUX_Text>(option, "label_Sound0", "label_Sound1", "label_Sound2");
		option.tagPos_Label_Game_Prev = Parts<rsqTUX_Tag>(option, "Prev0", "Prev1", "Prev2");
		option.tagPos_Label_Game_Cur = Parts<rsqTUX_Tag>(option, "Cur0", "Cur1", "Cur2");
		for (int i = 0; i < 2; i++) Button(option.button_Vibrate[i], CategoryX(i), 560);
	}

	// my space: profile, records and quest tabs; its lists are the scene's record and quest lists
	static void MySpace(MenuScene scene)
	{
		rsqTUX_Proc_MySpace mySpace = scene.mySpace;
		mySpace.btnCategory = Parts<rsqTUX_ButtonGroup>(mySpace, "Profile", "Score", "Quest");
		for (int i = 0; i < 3; i++) Button(mySpace.btnCategory[i], CategoryX(i), 560);
		mySpace.scoreText_SingleRecord = Parts<midetorTUX_Text>(mySpace, Enumerable.Range(0, 5).Select(i => "Record" + i).ToArray());
		mySpace.scoreText_SingleRank = Parts<midetorTUX_Text>(mySpace, Enumerable.Range(0, 14).Select(i => "Rank" + i).ToArray());
		// The blank list is destroyed, and the scene's own list is moved under my space in its
		// place.
		mySpace.list_Score = Replace(mySpace.list_Score, scene.records, mySpace);
		mySpace.list_Quest = Replace(mySpace.list_Quest, scene.quests, mySpace);
		Unit(scene.records, Part<rsqTUX_GroupBase>(scene.records, "RecordUnit"), 480, 400);
		scene.records.unitActive = new[] { true };
		scene.records.unitColor = new[] { Color.white };

		rsqTUX_GroupBase unit = Part<rsqTUX_GroupBase>(scene.quests, "QuestUnit");
		rsqTUX_GroupBase info = Part<rsqTUX_GroupBase>(unit, "QuestInfo");
		Parts<midetorTUX_Text>(info, "QuestName", "QuestInfo", "QuestInfo_Reward", "QuestTip");
		Parts<midetorTUX_Graphic>(info, "QuestInfo_Thumbnail", "QuestInfo_ClearMark", "QuestInfo_LockMark");
		Part<rsqTUX_ButtonGroup>(Part<rsqTUX_GroupBase>(unit, "RewardGroup"), "RewardButton").touchAreaSize = new Vector2(10, 10);
		Part<rsqTUX_ButtonGroup>(Part<rsqTUX_GroupBase>(unit, "QuickGuideGroup"), "QuickGuideButton");
		Unit(scene.quests, unit, 480, 400);
		scene.quests.unitActive = new[] { true };
		scene.quests.unitColor = new[] { Color.white };
	}

	// the ranking list shows six rankers a unit; its buttons choose single or online, top or around the player
	static void Ranking(rsqTUX_Proc_Ranking ranking)
	{
		rsqTUX_AddOn_RankingList list = ranking.rankingList;
		ranking.btnCategory = Parts<rsqTUX_ButtonGroup>(ranking, "Single", "Online");
		ranking.rankListAddOn = Replace(ranking.rankListAddOn, list, ranking);
		rsqTUX_GroupBase unit = Part<rsqTUX_GroupBase>(list, "RankUnit");
		for (int i = 1; i <= 6; i++)
		{
			rsqTUX_GroupBase ranker = Part<rsqTUX_GroupBase>(unit, "Ranker_" + i);
			Parts<midetorTUX_Text>(ranker, "Num_Rank", "Name", "Score");
			Part<midetorTUX_Graphic>(ranker, "RankBG");
		}
		Unit(list, unit, 480, 400);
		list.unitActive = new[] { true };
		list.unitColor = new[] { Color.white };
		Button(list.button_SingleRanking, CategoryX(0), 560);
		Button(list.button_MultiRanking, CategoryX(1), 560);
		Button(list.button_Top100, CategoryX(2), 560);
		Button(list.button_MyRank, CategoryX(3), 560);
	}

	static void Colours(rsqTUX_Manager tux)
	{
		// Distinct drops the repeats that aliased enum members would give, so each colour type
		// appears once.
		TUX_GLOBAL__COLOR_TYPE[] types = Enum.GetValues<TUX_GLOBAL__COLOR_TYPE>().Distinct().ToArray();
		// One white per colour type, so every colour array matches the type array's length.
		Color[] white = Array.ConvertAll(types, t => Color.white);
		tux.globalColor__Type = types;
		tux.globalColor__BtnAuto__Normal = tux.globalColor__BtnAuto__Touch = tux.globalColor__BtnToggle__Off = tux.globalColor__BtnToggle__Touch = tux.globalColor__BtnToggle__On = white;
		tux.globalColor__SclBG_Normal = tux.globalColor__SclBG_Touch = tux.globalColor__SclBody_Normal = tux.globalColor__SclBody_Touch = white;
		tux.globalColor__BG_HueColor = tux.globalColor__BG_MainCircle_Small = tux.globalColor__BG_MainCircle_Large = white;
	}

	// a list with one unit, shown at a screen point
	static void Unit(midetorTUX_SlideListAddOn list, rsqTUX_GroupBase unit, float x, float y)
	{
		list.slideUnits = new[] { unit };
		// One unit is preloaded, matching the one slide unit.
		list.numPreloadedUnits = 1;
		list.slideTagPos = new[] { Part<rsqTUX_Tag>(list, "SlideTag") };
		list.slideTagPos[0].transform.position = At(x, y);
	}

	// a button's place on the screen and its touch area (64 pixels square)
	static rsqTUX_ButtonGroup Button(rsqTUX_ButtonGroup button, float x, float y)
	{
		button.transform.position = At(x, y);
		button.touchAreaSize = new Vector2(10, 10);
		return button;
	}

	static Vector3 At(float x, float y) { return Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0)); }

	// a list the scene linked in place of the blank one, moved under the screen that shows it
	static T Replace<T>(midetorTUX_SlideListAddOn blank, T list, Component screen) where T : midetorTUX_SlideListAddOn
	{
		// Unity's Destroy takes effect at the end of the frame, so the blank stays until then.
		UnityEngine.Object.Destroy(blank.gameObject);
		list.transform.SetParent(screen.transform, false);
		return list;
	}

	// a part of the screen under the name the scene gave it, with the engine parts it shows with
	public static T Part<T>(Component parent, string name) where T : Component
	{
		GameObject obj = Blank(parent, name).gameObject;
		// Engine parts are added before T, because AddComponent runs T's Awake at once and it
		// finds them there.
		if (typeof(rsqTUX_ObjectBase).IsAssignableFrom(typeof(T))) obj.AddComponent<Renderer>();
		if (typeof(midetorTUX_Text).IsAssignableFrom(typeof(T))) obj.AddComponent<TextMesh>();
		T part = obj.AddComponent<T>();
		// TUX_Name is the name lookups such as GetChildTUXGroup search by.
		if (part is rsqTUX_GroupBase group) group.TUX_Name = name;
		if (part is rsqTUX_ObjectBase tuxObject) tuxObject.TUX_Name = name;
		return part;
	}

	public static T[] Parts<T>(Component parent, params string[] names) where T : Component
	{
		return names.Select(name => Part<T>(parent, name)).ToArray();
	}

	// a number group's digits: its two end tags (each linked to its own transform) and the objects Num_0 to Num_9 of the digit it copies
	public static void Digits(midetorTUX_NumberGroup number)
	{
		number.decimalTag = Parts<rsqTUX_Tag>(number, "Tag_Right", "Tag_Left");
		// Each tag points at its own transform.
		foreach (rsqTUX_Tag tag in number.decimalTag) tag.m_transform = tag.transform;
		// Num_0 to Num_9: the number group's prefix followed by each digit.
		Parts<midetorTUX_Graphic>(number.decimalGroup, Enumerable.Range(0, 10).Select(n => number.numObjPrefix + n).ToArray());
	}

	static Transform Blank(Component parent, string name)
	{
		GameObject obj = new GameObject(name);
		obj.transform.SetParent(parent.transform, false);
		return obj.transform;
	}

	// a TUX main group of the scene: its component type, its processor, its lists and the child tree the editor linked
	public static void Group(rsqTUX_ProcBase proc, TUX_MAIN_COMPONENT type)
	{
		rsqTUX_MainGroup group = proc.gameObject.AddComponent<rsqTUX_MainGroup>();
		group.TUX_ComponentType = type;
		foreach (midetorTUX_SlideListAddOn list in proc.GetComponentsInChildren<midetorTUX_SlideListAddOn>())
		{
			// The blank main group each list came with is destroyed, and the list is pointed at
			// the real group.
			UnityEngine.Object.Destroy(list.mainGroup.gameObject);
			list.mainGroup = group;
		}
		// Linked last, after the lists point at this group.
		group.LinkChildTUX_FromMain();
	}
}
