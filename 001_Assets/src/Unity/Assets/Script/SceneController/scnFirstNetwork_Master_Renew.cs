/*
 * Drives a first-launch loading screen as a per-frame state machine: the base class calls the
 * registered handler for the current state, and m_bFirstFrame marks the first call after each
 * ChangeObjState. The gauge fills to 80% while the first-load process finishes. Authenticated
 * users then connect (90%) and register (100%) with the network client before leaving, while other
 * users skip straight to the exit. The exit state opens scnTUX_Main, or, when IsViewTutorial
 * returns false, sets up the tutorial song and game mode and opens scnGameTutorial.
 */
using UnityEngine;
using LitJson;

public class scnFirstNetwork_Master_Renew : rsqUnity
{
  public Transform loadingBar;
  public rsqMeshController[] loadingImageObject;

  float m_loadRate_AtStartScene;
  float m_loadRate_Length;
  float m_loadRate;

  float m_tConvertTitle;
  bool m_bRotateBGCircle;
  bool m_bAniIcon;
  float m_tAniIcon;
  bool m_bTouchScreen;
  float m_tTouchScreen;

  float m_tConvertTitle_Length = 1.8f;
  float m_velRotateBGCircle_1 = -60.0f;
  float m_velRotateBGCircle_2 = 20.0f;
  float m_tAniIcon_Length = 0.8f;
  float m_tTouchScreen_Length = 1.0f;

  enum STATE
  {
    ST_LIVE,
    ST_CONNECT_TO_ANY_BROUTER,
    ST_REGIST_TO_ANY_BROUTER,
    ST_OPENING,
    ST_LIVE_OUT,
  }

  /// <summary>
  /// Maps each STATE value to its handler; the scene begins in ST_LIVE.
  /// </summary>
  protected override void Initialize()
  {
    AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
    AddState((int)STATE.ST_CONNECT_TO_ANY_BROUTER, new STATE_FUNC(st_connect_to_any_brouter));
    AddState((int)STATE.ST_REGIST_TO_ANY_BROUTER, new STATE_FUNC(st_regist_to_any_brouter));
    AddState((int)STATE.ST_OPENING, new STATE_FUNC(st_opening));
    AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));

    SetStartState((int)STATE.ST_LIVE);
  }


  void st_live()
  {
    if (m_bFirstFrame)
    {
      // Progress made before this scene started becomes the baseline, so the gauge starts at zero
      // and m_loadRate_Length is the part still left, clamped to zero when loading has already
      // finished.
      m_loadRate_AtStartScene = rsqApplication.I.FIRST_LOAD.GetLoadedRate();
      m_loadRate_Length = 1.0f - m_loadRate_AtStartScene;

      if (m_loadRate_Length <= 0.0f)
      {
        m_loadRate_Length = 0.0f;
      }
    }

    if (m_loadRate_Length > 0.0f)
    {
      // Rescales the remaining progress to 0..1: with a baseline of 0.6 and a current rate of 0.8,
      // (0.8 - 0.6) / 0.4 gives 0.5.
      m_loadRate = (rsqApplication.I.FIRST_LOAD.GetLoadedRate() - m_loadRate_AtStartScene) / m_loadRate_Length;
    }
    else
    {
      m_loadRate = 1.0f;
    }

    // Loading only fills the first 80% of the gauge, leaving the rest for the network steps, so
    // 0.5 shows as 0.4.
    loadingBar.renderer.material.SetFloat("_GaugePercent", m_loadRate * 0.8f);

    if (rsqApplication.I.FIRST_LOAD.IsLoadEnd())
    {
      rsqApplication.I.DestroyFirstNetworkProcess();

      // Only authenticated users go through the network connection; others jump to the exit state
      // with a full gauge.
      if (rsqFileSaveData.I.IsAuthenticatedUser())
      {
        loadingBar.renderer.material.SetFloat("_GaugePercent", 0.8f);
        ChangeObjState((int)STATE.ST_CONNECT_TO_ANY_BROUTER);
      }
      else
      {
        loadingBar.renderer.material.SetFloat("_GaugePercent", 1.0f);
        ChangeObjState((int)STATE.ST_LIVE_OUT);
      }
    }
  }

  void st_connect_to_any_brouter()
  {
    try
    {
      if (m_bFirstFrame == true)
      {
        rsqApplication.I.CLIENT.ConnectToAnyBrouter();
      }
      else
      {
        // Polled every frame after the request, where PROCESS means still pending. Any failure,
        // like an exception from the client, skips registration and goes to ST_OPENING.
        if (rsqApplication.I.CLIENT.GetResult() != ANY_NET_RESULT.PROCESS)
        {
          if (rsqApplication.I.CLIENT.GetResult() == ANY_NET_RESULT.SUCCESS)
          {
            loadingBar.renderer.material.SetFloat("_GaugePercent", 0.9f);
            ChangeObjState((int)STATE.ST_REGIST_TO_ANY_BROUTER);
          }
          else
          {
            loadingBar.renderer.material.SetFloat("_GaugePercent", 1.0f);
            ChangeObjState((int)STATE.ST_OPENING);
          }

          // InitResult runs only after a final result has been read; the exception path does not
          // call it.
          rsqApplication.I.CLIENT.InitResult();
        }
      }
    }
    catch (System.Exception)
    {
      ChangeObjState((int)STATE.ST_OPENING);
    }
  }

  void st_regist_to_any_brouter()
  {
    if (m_bFirstFrame == true)
    {
      string stId = rsqFileSaveData.I.USER_ID;

      if (rsqFileSaveData.I.IS_GUEST_USER)
      {
        // Guest users register under a fixed prefix plus a random number from 0 to 999998, because
        // Unity's integer Random.Range excludes its upper bound.
        stId = "!@#$netTestID__" + Random.Range(0, 999999);
      }

      rsqApplication.I.CLIENT.RegistToAnyBrouter(stId, rsqFileSaveData.I.USER_NICK);
    }
    else
    {
      // Registration success and failure are treated alike: either way the gauge is filled and the
      // scene moves on.
      if (rsqApplication.I.CLIENT.GetResult() != ANY_NET_RESULT.PROCESS)
      {
        rsqApplication.I.CLIENT.InitResult();

        loadingBar.renderer.material.SetFloat("_GaugePercent", 1.0f);
        ChangeObjState((int)STATE.ST_OPENING);
      }
    }
  }

  void st_opening()
  {
    if (m_bFirstFrame)
    {
    }
    else
    {
      // The first frame does nothing, so the exit happens one frame after this state is entered.
      ChangeObjState((int)STATE.ST_LIVE_OUT);
    }
  }

  void st_live_out()
  {
    if (m_bFirstFrame)
    {
      // Runs only on the first frame, so the scene change is requested once.
      if (rsqFileSaveData.I.IsViewTutorial())
      {
        rsqApplication.I.TUX.ChangeTUX_OnlyMoveType(TUX_MENU_MOVE_TOWARD.FORWARD);
        rsqApplication.I.ChangeAppState(this, "scnTUX_Main");
      }
      else
      {
        rsqGameData.I.SetCurrentBMSDifficulty(BMS_DIFFICULTY.NORMAL);
        rsqGameData.I.SetGameMusicData(
          "Tutorial",
          "Tutorial_rMP3",
          "Tutorial_rNORMAL",
          "TUTORIAL",
          1,
          1,
          0,
          0,
          1,
          "리듬스퀘어 튜토리얼",
          "QRV",
          rsqFileSystem.I.GetServicedAppVer(),
          SONG_CATEGORY.OST, 0, false);

        rsqSoundManager.I.SetMenuBgmStop();
        rsqFileAlbumImagePack.I.ClearAll();

        rsqGameData.I.SetGameMode(GAME_MODE.SINGLIE_PLAY);
        rsqGameData.I.SetTutorialMode(true);

        // Marking the tutorial viewed and saving makes later launches take the scnTUX_Main branch
        // instead.
        rsqFileSaveData.I.SetViewTutorial();
        rsqFileSaveData.I.Save();

        rsqApplication.I.TUX.SetFirstMainHome(rsqTUX_Manager.TUX_MAIN_HOME.SINGLE);

        rsqApplication.I.TUX.ChangeTUX_OnlyMoveType(TUX_MENU_MOVE_TOWARD.FORWARD);
        rsqApplication.I.ChangeAppState(this, "scnGameTutorial");
      }
    }
  }
}
