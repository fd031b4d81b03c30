using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// the main menu's screens, each reached by taps from the song list the boot ends on
public class MainMenuTests
{
	// the tool bar's menu items (rsqTUX_Proc_MainToolBar.MAIN_MENU_BTN)
	const int MY_SPACE = 2, OPTION = 3, RANKING = 4;

	/// <summary>
	/// Taps the tool bar's menu button at (60, 40), then the item's column in the menu row at
	/// height 320.
	/// </summary>
	static void FromMenu(int item)
	{
		Menu.Tap(60, 40);
		Menu.Tap(Menu.MenuItemX(item), 320);
	}

	[Fact]
	public void TheToolBarMenuOpensOptionMySpaceAndRankingAndHomeBringsTheSongListBack()
	{
		using GameServer server = GameServer.Start();
		Menu.Open(server);
		var tux = midetorApplication.I.TUX;
		Assert.Equal(TUX_MENU_PRESET.SONG_LIST, tux.PRESET);

		// Each pass starts from the screen the previous item left, so the menu button has to open
		// the menu from option, My Space and ranking alike.
		foreach ((int item, TUX_MENU_PRESET preset) in new[] { (OPTION, TUX_MENU_PRESET.OPTION), (MY_SPACE, TUX_MENU_PRESET.MY_SPACE), (RANKING, TUX_MENU_PRESET.RANKING) })
		{
			Menu.Tap(60, 40);
			Assert.Equal(TUX_STATUS.MAIN_MENU, tux.GetTUXStatus());
			Menu.Tap(Menu.MenuItemX(item), 320);
			Assert.Equal(preset, tux.PRESET);
		}

		// (900, 40) is the home button; later tests use it the same way.
		Menu.Tap(900, 40);
		Assert.Equal(TUX_MENU_PRESET.SONG_LIST, tux.PRESET);
	}

	[Fact]
	public void TheSongListShowsBuiltInAndServerSongsAndASongPlaysAtTheDifficultyChosen()
	{
		using GameServer server = GameServer.Start();
		// The server songs are added before the menu opens; with order values 901 and 902 they
		// list after the four built-in songs, 902 first.
		foreach (int n in new[] { 901, 902 })
			server.Catalogue.usersonglist.Add(new rsqSubPacket_recv_DOWN_MUSICLIST_Unit { mid = "M" + n, song_name = "Server " + n, order = n, mode1_mdid = "M" + n + "L1", mode1_difficulty = 2 });
		MenuScene scene = Menu.Open(server);
		// Only slot buttons named SelectionArea count; an empty slot holds no music unit and gives
		// null, so the eight slots show six titles and two nulls.
		string[] shown = scene.songList.musicList.GetComponentsInChildren<rsqTUX_ButtonGroup>().Where(b => b.name == "SelectionArea")
			.Select(b => (b.GetSavedData() as rsqFileMusicUnit)?.m_title).ToArray();
		Assert.Equal(new[] { "Club G-JET", "사계 봄 1악장 (Club Mix)", "고양이 춤", "캐논 변주곡", "Server 902", "Server 901", null, null }, shown);

		Menu.Tap(Menu.SongX(7), 480);					// no song there: ignored
		Assert.Equal(TUX_MENU_PRESET.SONG_LIST, midetorApplication.I.TUX.PRESET);
		Menu.Tap(Menu.SongX(0), 480);
		Assert.Equal(TUX_MENU_PRESET.MAIN_LOADING, midetorApplication.I.TUX.PRESET);
		Assert.True(Loop.RunUntil(() => scene.loading.GetObjState() == 2, 300));	// the popup ready to play
		Menu.Tap(Menu.DifficultyX(2), 200);				// HARD: locked below its level
		Assert.Equal("7 레벨부터 플레이 가능합니다.", scene.loading.LockInfoText.m_text);
		Menu.Tap(900, 40);								// home, then another song: its panel opens too
		Assert.Equal(TUX_MENU_PRESET.SONG_LIST, midetorApplication.I.TUX.PRESET);
		Menu.Tap(Menu.SongX(1), 480);
		// The popup keeps the last difficulty chosen, so with HARD still locked it settles in
		// state 5 rather than 2.
		Assert.True(Loop.RunUntil(() => scene.loading.GetObjState() == 5, 300));	// locked: HARD is still chosen
		Menu.Tap(Menu.DifficultyX(0), 200);
		Menu.Tap(480, 100, 1);							// play
		Assert.True(Phone.Wait(() => Loop.LoadedScene == rsqDefine.LEVEL__MAIN_GAME));
		// Slot 1's song is E002, and EASY is the difficulty tapped last; both reach rsqGameData by
		// the time the game scene loads.
		Assert.Equal("E002", rsqGameData.I.GetMusicID());
		Assert.Equal(BMS_DIFFICULTY.EASY, rsqGameData.I.GetCurrentBMSDifficulty());
	}

	[Fact]
	public void AnOptionChangedByItsButtonIsSavedInTheSystemFileWhenItsScreenIsLeft()
	{
		using GameServer server = GameServer.Start();
		Menu.Open(server);
		// The flag is flipped from whatever the fresh save holds, so the test works with either
		// default.
		bool vibrate = !rsqFileSystem.I.IsVibrate();
		FromMenu(OPTION);

		// Category 0 sets vibrate on and 1 sets it off; the in-memory flag changes at once, while
		// the file keeps the old value until home is tapped.
		Menu.Tap(Menu.CategoryX(vibrate ? 0 : 1), 560);
		Assert.Equal(vibrate, rsqFileSystem.I.IsVibrate());
		Assert.NotEqual(vibrate, SavedVibrate());
		Menu.Tap(900, 40);								// home
		Assert.Equal(vibrate, SavedVibrate());
	}

	// what rSystem.txt holds, read as rsqFileSystem reads it
	static bool SavedVibrate()
	{
		rsqScript file = new rsqScript();
		// Open must return 1, and NextParse reads the entries before vib is looked up, with false
		// if it is absent.
		Assert.Equal(1, file.Open("rSystem.txt", true));
		file.NextParse();
		bool vibrate = file.GetParsedData_Bool("vib", false);
		file.Close();
		return vibrate;
	}

	// rivals and the player on the web server stand-in: single play bests on one chart, online victory points
	static void Rivals(GameServer server)
	{
		// Three users, each with one best on chart E001L1 and a count of victory points; the
		// rivals get a capitalised nick (alice becomes Alice), while the player keeps the nick it
		// signed in with.
		foreach ((string id, int score, int victories) in new[] { ("alice", 9000, 20), ("bob", 3000, 10), (rsqFileSaveData.I.USER_ID, 5000, 40) })
		{
			GameUser user = server.User(id);
			if (id != rsqFileSaveData.I.USER_ID) user.nick_name = char.ToUpper(id[0]) + id.Substring(1);
			user.victorypoint = victories;
			user.results["E001L1"] = new rsqPacket_send_SINGLE_RESULT("E001L1", score, 0, 0, 0, 90, 1) { user_id = id };
		}
	}

	[Fact]
	public void TheRankingListsSingleAndOnlinePlayersWithTheRivalsOnTheServerAndThePlayersOwnRank()
	{
		using GameServer server = GameServer.Start();
		MenuScene scene = Menu.Open(server);
		Rivals(server);
		FromMenu(RANKING);

		Menu.Tap(Menu.CategoryX(0), 560);				// single play
		// Single play ranks by score, 9000, 5000, 3000, so the player is second; online play ranks
		// by victory points, 40, 20, 10, putting the player first.
		Assert.Equal(new[] { "1 Alice 9000", "2 " + SignIn.Nick + " 5000", "3 Bob 3000" }, Rows(scene.ranking.rankingList));
		Assert.Equal(2, rsqFileUserRank.I.MY_SINGLE_RANK);
		Menu.Tap(Menu.CategoryX(1), 560);				// online
		Assert.Equal(new[] { "1 " + SignIn.Nick + " 40", "2 Alice 20", "3 Bob 10" }, Rows(scene.ranking.rankingList));
		Assert.Equal(1, rsqFileUserRank.I.MY_MULTI_RANK);
	}

	static string[] Rows(rsqTUX_AddOn_RankingList list)
	{
		// Reads rows Ranker_1 to Ranker_3 of the first slide unit and joins each row's rank, name
		// and score with spaces, e.g. 1 Alice 9000.
		return Enumerable.Range(1, 3).Select(i => list.slideUnits[0].GetChildTUXGroup("Ranker_" + i))
			.Select(r => string.Join(" ", new[] { "Num_Rank", "Name", "Score" }.Select(part => ((midetorTUX_Text)r.GetChildTUXObject(part)).m_text))).ToArray();
	}

	[Fact]
	public void MySpaceShowsTheProfileWithRanksFromTheServerTheRecordsAndTheQuests()
	{
		using GameServer server = GameServer.Start();
		MenuScene scene = Menu.Open(server);
		Rivals(server);
		FromMenu(RANKING);								// the ranks are fetched again each time the ranking opens
		// My Space reads the stored ranks, so the fetch that the ranking screen started has to
		// finish first.
		Assert.True(Phone.Wait(() => rsqFileUserRank.I.MY_MULTI_RANK == 1));
		FromMenu(MY_SPACE);

		Menu.Tap(Menu.CategoryX(0), 560);				// profile
		Assert.Equal(SignIn.Nick, scene.mySpace.userNickName.m_text);
		// The profile's two lines show MY_SINGLE_RANK 2 and MY_MULTI_RANK 1 as set from the
		// server.
		Assert.Equal(new[] { "싱글 플레이 랭킹 : 2 위", "온라인 플레이 랭킹 : 1 위" }, scene.mySpace.tab1_curPlayerRank.Select(t => t.m_text));
		Menu.Tap(Menu.CategoryX(1), 560);				// records
		Assert.Equal("5. 랭킹 : 싱글 플레이 2 위 / 온라인 플레이 : 1 위", scene.mySpace.scoreText_SingleRecord[4].m_text);
		Menu.Tap(Menu.CategoryX(2), 560);				// quests
		// The cleared count is taken from the save data rather than fixed, out of 12 quests.
		Assert.Equal("클리어한 퀘스트 " + rsqFileSaveData.I.GetQuestList_Cleared().Count + " / 12", scene.quests.textClearedQuest.m_text);
	}

	[Fact]
	public void AQuestClearedInTheQuestListSendsQuestClearTheRewardComesBackAndTheScreenEffectsShow()
	{
		using GameServer server = GameServer.Start();
		// The reward is 300 cubic and 150 experience, with the experience given as text.
		server.Catalogue.questlist.Add(new rsqPacket_recv_QUEST_LIST_Unit { quCODE = "Q01", rewardCubic = 300, rewardEXP = "150" });
		MenuScene scene = Menu.Open(server);
		rsqFileSaveData.I.Quest_SetPass(0);				// the first quest passed in a game
		FromMenu(MY_SPACE);								// opens on its quest tab for the new quest

		Menu.Tap(480, 400);								// the quest's reward button
		Assert.Contains("Q01", server.User(rsqFileSaveData.I.USER_ID).quests);
		Assert.Equal(300, rsqFileSaveData.I.USER_CUBIC);
		Assert.Contains(0, rsqFileSaveData.I.GetQuestList_Cleared());
		Assert.Equal("300 큐빅 / 150 경험치 획득", scene.questClear.questText_Info.GetText());
		Loop.Run(200);									// then the level the reward reached
		Assert.Equal("캐논 변주곡 (Easy)", scene.levelUp.unlockText_Title.GetText());

		// A notice added to the list shows up in the notice popup's text within 40 frames.
		rsqNoticeList.I.AddNotice("GM", 2, "Server check tonight");
		Loop.Run(40);
		Assert.Equal("Server check tonight", scene.notice.noticeText.GetText());
	}
}
