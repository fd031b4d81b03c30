using System.IO;
using UnityEngine;
using Xunit;

// the classic main menu's entries chosen by taps on its list, the option screen's back to the menu, the difficulty screen's tutorial button and
// the classic song list
public class ClassicMenuTests
{
    // the menu as the scene set it up (touch areas of the centre button and the left arrow), live and past its fade-in
    static scnMainMenu_List Menu()
    {
        scnMainMenu_Master master = GameObject.Find("scnMainMenu").GetComponent<scnMainMenu_Master>();
        scnMainMenu_List list = master.menuList;
        list.centerBtn.touchAreaSize = list.arrowLeft.touchAreaSize = new Vector2(20, 20);
        list.arrowLeft.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(100, 320, 0));
        Loop.Run(40);
        Assert.Equal((int)scnMainMenu_Master.STATE.ST_LIVE, master.m_curState);
        return list;
    }

    static void Tap(Component button)
    {
        Vector3 point = Camera.main.WorldToScreenPoint(button.transform.position);
        Loop.Tap(Loop.Frame, point.x, point.y);
    }

    static void Reach(string scene) { Assert.True(Loop.RunUntil(() => Loop.LoadedScene == scene, 200), Loop.LoadedScene); }

    [Fact]
    public void OptionThenBackThenPlay()
    {
        Game.Fresh();
        rsqMain.Setup();
        Loop.LoadScene("scnMainMenu");
        scnMainMenu_List list = Menu();

        Tap(list.arrowLeft);	// the cursor goes round from PLAY to OPTION
        Loop.Run(30);
        Tap(list.centerBtn);
        Reach("scnOption");

        File.Delete(Game.File("rSystem.txt"));
        Loop.Run(5);
        Input.PressKey(KeyCode.Escape);	// the phone's back key
        Reach("scnMainMenu");
        Assert.True(File.Exists(Game.File("rSystem.txt")));

        Tap(Menu().centerBtn);
        Reach("scnSelectDifficulty");

        // the tutorial button of the difficulty screen heads for the tutorial scene (not part of this project)
        scnSelectDifficulty_Master difficulty = GameObject.Find("scnSelectDifficulty").GetComponent<scnSelectDifficulty_Master>();
        difficulty.buttonTutorial.touchAreaSize = new Vector2(20, 20);
        difficulty.buttonPoint.numberMesh = null;	// the points shown on the point button are not needed here
        Loop.Run(60);	// past the scene's fade-in
        Tap(difficulty.buttonTutorial);
        Assert.True(Loop.RunUntil(() => midetorApplication.I.GetNextScene() == rsqDefine.LEVEL__TUTORIAL, 100), midetorApplication.I.GetNextScene());
    }

    // the classic song list (its button prefab built as the scene held it): each button it makes holds its song, so the list's
    // current song is the first of the embedded songs
    [Fact]
    public void TheClassicSongListsButtonsHoldTheirSongs()
    {
        Game.Fresh();
        rsqMain.Setup();
        Loop.Run(1);
        rsqFileMusicPack.I.Load(false);
        GameObject button = new GameObject("MusicButton");
        Loop.Fill(button.AddComponent<scnMusicUnitButton>());
        scnSelectMusic_List list = new GameObject("List").AddComponent<scnSelectMusic_List>();
        list.preloadedMusicButton = button;
        Loop.Fill(list);
        Loop.Run(30);
        Assert.Equal("E001", list.GetSelectedMusicUnit()?.m_MID);
    }
}
