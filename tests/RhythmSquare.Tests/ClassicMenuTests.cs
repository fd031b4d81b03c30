using System.IO;
using UnityEngine;
using Xunit;

// the classic main menu's entries chosen by taps on its list, and the option screen's back to the menu
public class ClassicMenuTests
{
    // the menu as the scene set it up (touch areas of the centre button and the left arrow), live and past its fade-in
    static scnMainMenu_List Menu()
    {
        scnMainMenu_Master master = GameObject.Find("scnMainMenu").GetComponent<scnMainMenu_Master>();
        scnMainMenu_List list = master.menuList;
        // At 20 by 20 these touch areas cover the taps aimed at their centres.
        list.centerBtn.touchAreaSize = list.arrowLeft.touchAreaSize = new Vector2(20, 20);
        // The left arrow is put at screen point (100,320), away from the centre button.
        list.arrowLeft.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(100, 320, 0));
        // 40 frames take the menu past its fade-in to ST_LIVE.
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

        // The file is deleted, so its return can only come from leaving the option screen.
        File.Delete(Game.File("rSystem.txt"));
        Loop.Run(5);
        Input.PressKey(KeyCode.Escape);	// the phone's back key
        Reach("scnMainMenu");
        Assert.True(File.Exists(Game.File("rSystem.txt")));

        // The menu is looked up again because returning loads its scene anew.
        Tap(Menu().centerBtn);
        Reach("scnSelectDifficulty");
    }
}
