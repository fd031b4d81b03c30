/*
 * Plays a boot sequence of logo fades, then shows first-load progress and connects to the network
 * client before changing to the opening level. Each state is a per-frame handler. m_bFirstFrame
 * marks the first call after ChangeObjState, and m_tStart is reset there and reused as the timer
 * by every timed state. The logos appear in the order Fenreto, Caramel, then the game grade mark,
 * with Caramel cross-faded into the grade mark. A white cover then fades out to reveal the loading
 * bar. The gauge fills to 80% during loading, 90% on a connection, and 100% after registration or
 * on any connection failure, while loadingStatus shows text for the current loading step.
 */
using UnityEngine;

public class scnLogo_Master : rsqUnity
{
  public rsqMeshController logo_Fenreto;
  public rsqMeshController logo_Caramel;
  public rsqMeshController gameGradeMark;
  public rsqMeshController bg_white;
  public Transform gameGradeMarkGroup;
  public Transform loadingBar;
  public rsq3DTextController loadingStatus;

  float m_tStart;
  float m_loadRate_AtStartScene;
  float m_loadRate_Length;
  float m_loadRate;
  /// <summary>
  /// Last loading status and sub message shown; loadingStatus is rewritten only when either of them
  /// changes.
  /// </summary>
  rsqFirstNetwork_Process.LOADING_STATUS m_prevLoadStatus;
  string m_prevLoadMessage = string.Empty;

  enum STATE
  {
    ST_LIVE_IN,
    ST_LIVE_IN__FENRETO,
    ST_LIVE_IN__CARAMEL,
    ST_LIVE_GAME_GRADE,
    ST_LIVE,
    ST_LOADING_REMAINED,
    ST_CONNECT_TO_ANY_BROUTER,
    ST_REGIST_TO_ANY_BROUTER,
    ST_OPENING,
    ST_NOTICE,
    ST_LIVE_OUT,
  }

  /// <summary>
  /// Maps each STATE value to its handler and starts at ST_LIVE_IN.
  /// </summary>
  protected override void Initialize()
  {
    AddState((int)STATE.ST_LIVE_IN, new STATE_FUNC(st_live_in));
    AddState((int)STATE.ST_LIVE_IN__FENRETO, new STATE_FUNC(st_live_in__fenreto));
    AddState((int)STATE.ST_LIVE_IN__CARAMEL, new STATE_FUNC(st_live_in__caramel));
    AddState((int)STATE.ST_LIVE_GAME_GRADE, new STATE_FUNC(st_live_game_grade));
    AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
    AddState((int)STATE.ST_LOADING_REMAINED, new STATE_FUNC(st_loading_remained));
    AddState((int)STATE.ST_CONNECT_TO_ANY_BROUTER, new STATE_FUNC(st_connect_to_any_brouter));
    AddState((int)STATE.ST_REGIST_TO_ANY_BROUTER, new STATE_FUNC(st_regist_to_any_brouter));
    AddState((int)STATE.ST_OPENING, new STATE_FUNC(st_opening));
    AddState((int)STATE.ST_NOTICE, new STATE_FUNC(st_notice));
    AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));

    SetStartState((int)STATE.ST_LIVE_IN);
  }

  void st_live_in()
  {
    if (m_bFirstFrame == true)
    {
      // Offsets each material's render queue by a different amount; a higher queue renders later
      // in Unity, so with equal base queues the grade mark draws over Caramel, which draws over
      // Fenreto.
      logo_Fenreto.m_mat.renderQueue += 5;
      logo_Caramel.m_mat.renderQueue += 6;
      gameGradeMark.m_mat.renderQueue += 7;

      bg_white.Show();
      gameGradeMark.Hide();

      // Moves the grade mark group so its origin sits at the world point for screen position
      // (SCREEN_WIDTH, 0), at the group's own depth.
      Vector3 offset = rsqFunc.ScreenPosToWorldPos(new Vector2(rsqDefine.SCREEN_WIDTH, 0.0f), gameGradeMarkGroup.position.z) - gameGradeMarkGroup.position;
      gameGradeMarkGroup.Translate(offset, Space.World);

      m_tStart = 0.0f;
      loadingStatus.SetText("로딩 준비 중입니다");
    }

    m_tStart += Time.deltaTime;

    // Holds the white background for 0.7 seconds before the first logo appears.
    if (m_tStart > 0.7f)
    {
      ChangeObjState((int)STATE.ST_LIVE_IN__FENRETO);
    }
  }

  void st_live_in__fenreto()
  {
    if (m_bFirstFrame == true)
    {
      logo_Fenreto.Show();
      logo_Fenreto.SetAlpha(0.0f);

      m_tStart = 0.0f;
    }

    // Timeline from m_tStart: fade in over 0.3 s, stay fully visible until 1.5 s, fade out until
    // 2.0 s, then hide and move on.
    m_tStart += Time.deltaTime;

    if (m_tStart < 0.3f)
    {
      float time = m_tStart;
      float timeMax = 0.3f;

      logo_Fenreto.SetAlpha(rsqFunc.Interpolation_Acc(0.0f, 1.0f, time, timeMax));
    }
    else if (m_tStart < 0.3f + 1.2f)
    {
      float time = m_tStart - 0.3f;
      float timeMax = 1.2f;

      logo_Fenreto.SetAlpha(1.0f);
    }
    else if (m_tStart < 0.3f + 1.2f + 0.5f)
    {
      float time = m_tStart - 1.5f;
      float timeMax = 0.5f;

      logo_Fenreto.SetAlpha(rsqFunc.Interpolation_Acc(1.0f, 0.0f, time, timeMax));
    }
    else
    {
      logo_Fenreto.Hide();
      ChangeObjState((int)STATE.ST_LIVE_IN__CARAMEL);
    }
  }

  void st_live_in__caramel()
  {
    if (m_bFirstFrame == true)
    {
      logo_Caramel.Show();
      logo_Caramel.SetAlpha(0.0f);

      m_tStart = 0.0f;
    }

    m_tStart += Time.deltaTime;

    // Caramel only fades in and holds, leaving at 1.5 s while still visible; its fade-out happens
    // in st_live_game_grade, crossing with the grade mark's fade-in.
    if (m_tStart < 0.3f)
    {
      float time = m_tStart;
      float timeMax = 0.3f;

      logo_Caramel.SetAlpha(rsqFunc.Interpolation_Acc(0.0f, 1.0f, time, timeMax));
    }
    else if (m_tStart < 0.3f + 1.2f)
    {
      float time = m_tStart - 0.3f;
      float timeMax = 1.2f;

      logo_Caramel.SetAlpha(1.0f);
    }
    else
    {
      ChangeObjState((int)STATE.ST_LIVE_GAME_GRADE);
    }
  }

  void st_live_game_grade()
  {
    if (m_bFirstFrame == true)
    {
      gameGradeMark.Show();
      gameGradeMark.SetAlpha(0.0f);

      m_tStart = 0.0f;
    }

    m_tStart += Time.deltaTime;

    // Cross-fade over 0.3 s: both interpolations use the same time and duration with swapped
    // endpoints.
    if (m_tStart < 0.3f)
    {
      float time = m_tStart;
      float timeMax = 0.3f;

      gameGradeMark.SetAlpha(rsqFunc.Interpolation_Acc(0.0f, 1.0f, time, timeMax));
      logo_Caramel.SetAlpha(rsqFunc.Interpolation_Acc(1.0f, 0.0f, time, timeMax));
    }
    else if (m_tStart < 0.3f + 2.5f)
    {
      // The grade mark stays fully visible until 2.8 s, and Caramel is hidden once the cross-fade
      // is done.
      gameGradeMark.SetAlpha(1.0f);
      logo_Caramel.Hide();
    }
    else if (m_tStart < 0.3f + 2.5f + 0.5f)
    {
      // Fades out between 2.8 s and 3.3 s, with time measured from the end of the hold.
      float time = m_tStart - 2.8f;
      float timeMax = 0.5f;

      gameGradeMark.SetAlpha(rsqFunc.Interpolation_Acc(1.0f, 0.0f, time, timeMax, 1.0f));
    }
    else
    {
      gameGradeMark.Hide();
      logo_Caramel.Hide();

      ChangeObjState((int)STATE.ST_LIVE);
    }
  }

  void st_live()
  {
    if (m_bFirstFrame == true)
    {
      m_tStart = 0.0f;

      bg_white.SetAlpha(1.0f);
      // The gauge is reset to empty before the white cover fades away over 0.5 s.
      loadingBar.renderer.material.SetFloat("_GaugePercent", 0.0f);
    }

    m_tStart += Time.deltaTime;

    if (m_tStart < 0.5f)
    {
      bg_white.SetAlpha(rsqFunc.Interpolation(1.0f, 0.0f, m_tStart, 0.5f));
    }
    else
    {
      bg_white.Hide();
      ChangeObjState((int)STATE.ST_LOADING_REMAINED);
    }
  }

  void st_loading_remained()
  {
    if (m_bFirstFrame)
    {
      // Progress made before this state becomes the baseline, so the gauge rescales only the
      // remaining part; for example, a baseline of 0.6 and a current rate of 0.8 give 0.5, shown
      // as 0.4.
      m_loadRate_AtStartScene = rsqApplication.I.FIRST_LOAD.GetLoadedRate();
      m_loadRate_Length = 1.0f - m_loadRate_AtStartScene;

      if (m_loadRate_Length <= 0.0f)
      {
        m_loadRate_Length = 0.0f;
      }

      loadingStatus.SetText("로딩 준비 중입니다");
      // Seeding the previous status with LOAD_END and an empty message forces a text update on the
      // first frame, unless loading already reports LOAD_END with no sub message.
      m_prevLoadStatus = rsqFirstNetwork_Process.LOADING_STATUS.LOAD_END;
      m_prevLoadMessage = string.Empty;
    }

    if (m_loadRate_Length > 0.0f)
    {
      m_loadRate = (rsqApplication.I.FIRST_LOAD.GetLoadedRate() - m_loadRate_AtStartScene) / m_loadRate_Length;
    }
    else
    {
      m_loadRate = 1.0f;
    }

    loadingBar.renderer.material.SetFloat("_GaugePercent", m_loadRate * 0.8f);

    if (rsqApplication.I.FIRST_LOAD.IsLoadEnd())
    {
      // Unlike the first-network scene, every user proceeds to the network connection here, with
      // no authentication check.
      rsqApplication.I.DestroyFirstNetworkProcess();

      loadingBar.renderer.material.SetFloat("_GaugePercent", 0.8f);
      ChangeObjState((int)STATE.ST_CONNECT_TO_ANY_BROUTER);
    }
    else if (m_prevLoadStatus != rsqApplication.I.FIRST_LOAD.CUR_LOADING_STATUS || false == m_prevLoadMessage.Equals(rsqApplication.I.FIRST_LOAD.CUR_LOADING_SUB_MESSAGE))
    {
      // Only the listed statuses change the text; any other status keeps the previous text, though
      // it is still recorded below.
      switch (rsqApplication.I.FIRST_LOAD.CUR_LOADING_STATUS)
      {
        case rsqFirstNetwork_Process.LOADING_STATUS.READY:
          {
            loadingStatus.SetText("로딩 준비 중입니다");
            break;
          }
        case rsqFirstNetwork_Process.LOADING_STATUS.DEVICE_CHECK:
          {
            loadingStatus.SetText("기기 확인 중입니다.");
            break;
          }
        case rsqFirstNetwork_Process.LOADING_STATUS.FILE_LOAD:
          {
            loadingStatus.SetText("저장된 파일을 불러오고 있습니다.");
            break;
          }
        case rsqFirstNetwork_Process.LOADING_STATUS.CONNECT_TO_WEB_SERVER:
          {
            loadingStatus.SetText("리듬스퀘어 서버에 접속 중입니다.");
            break;
          }
        case rsqFirstNetwork_Process.LOADING_STATUS.DOWNLOAD_MUSIC_LIST:
          {
            // An empty sub message gives the generic music-update text; otherwise the sub message
            // is shown in brackets inside the download text.
            if (rsqApplication.I.FIRST_LOAD.CUR_LOADING_SUB_MESSAGE.Length == 0)
            {
              loadingStatus.SetText("업데이트된 음악 정보를 확인하는 중입니다.\n네트워크 상태에 따라 다소 시간이 걸릴 수 있습니다.");
            }
            else
            {
              loadingStatus.SetText("[" + rsqApplication.I.FIRST_LOAD.CUR_LOADING_SUB_MESSAGE + "] 정보를 다운로드받는 중입니다.\n네트워크 상태에 따라 다소 시간이 걸릴 수 있습니다.");
            }

            break;
          }
        case rsqFirstNetwork_Process.LOADING_STATUS.GET_USER_POINT:
          {
            // The user's nickname from save data is placed in front of this text.
            loadingStatus.SetText(rsqFileSaveData.I.USER_NICK + "님의 음표 정보를 불러오고 있습니다.\n처음 설치시 시간이 다소 걸릴 수 있습니다.");
            break;
          }
        case rsqFirstNetwork_Process.LOADING_STATUS.LOAD_END:
          {
            loadingStatus.SetText("데이터 로딩을 완료하는 중입니다");
            break;
          }
      }

      m_prevLoadStatus = rsqApplication.I.FIRST_LOAD.CUR_LOADING_STATUS;
      m_prevLoadMessage = rsqApplication.I.FIRST_LOAD.CUR_LOADING_SUB_MESSAGE;
    }
  }

  void st_connect_to_any_brouter()
  {
    try
    {
      if (m_bFirstFrame == true)
      {
        loadingStatus.SetText("게임 서버에 접속 중입니다");
        rsqApplication.I.CLIENT.ConnectToAnyBrouter();
      }
      else
      {
        // Polled every frame after the request, where PROCESS means still pending. A failure or an
        // exception skips registration and goes to ST_OPENING.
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
      loadingStatus.SetText("게임 서버에 로그인 중입니다");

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
      // Registration success and failure are treated alike: the gauge is filled and the scene
      // moves on.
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
      // The status text is hidden on entry, and the exit follows on the next frame.
      loadingStatus.Hide();
    }
    else
    {
      ChangeObjState((int)STATE.ST_LIVE_OUT);
    }
  }

  void st_notice()
  {
  }

  void st_live_out()
  {
    if (m_bFirstFrame == true)
    {
      // Requested once, on the first frame only.
      rsqApplication.I.ChangeAppState(this, rsqDefine.LEVEL__OPENING);
    }
  }

  void OnApplicationPause(bool pause)
  {
  }
}
