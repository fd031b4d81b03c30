/// 처음 시작시에 수행하는 네트워크 처리 과정 스크립트 입니다.

using UnityEngine;

public class midetorFirstNetwork_Process : midetorUnity
{
    private enum STATE
    {
        ST_LIVE_IN = 0,

        ST_DEVICE_CHECK,

        ST_FILE_LOAD__SAVE,
        ST_FILE_LOAD__MUSIC_LIST,

        ST_NET__CHECK_NETWORK,
        ST_NET__CONNECT_AND_VER_CHECK, 
        ST_NET__AUTO_LOGIN,
        ST_NET__DOWNLOAD_MUSIC_LIST,
        ST_NET__PURCHASE_LOG_UPLOAD,
        ST_NET__GET_USER_POINT,

        ST_LIVE, 
        ST_LIVE_OUT,
    }

    public enum LOADING_STATUS
    { 
        READY = 0, 

        DEVICE_CHECK, 
        FILE_LOAD, 
        CONNECT_TO_WEB_SERVER, 
        DOWNLOAD_MUSIC_LIST,
        GET_USER_POINT,  

        LOAD_END, 
    }

    /// <summary>
    /// Each state is registered under its enum value. ST_LIVE_IN does nothing, so the sequence
    /// waits until StartLoad moves it to ST_DEVICE_CHECK.
    /// </summary>
    protected override void Initialize()
    {
        AddState((int)STATE.ST_LIVE_IN, st_live_in);

        AddState((int)STATE.ST_DEVICE_CHECK, st_device_check);

        AddState((int)STATE.ST_FILE_LOAD__SAVE, st_file_load__save);
        AddState((int)STATE.ST_FILE_LOAD__MUSIC_LIST, st_file_load__music_list);

        AddState((int)STATE.ST_NET__CHECK_NETWORK, st_net__check_network);
        AddState((int)STATE.ST_NET__CONNECT_AND_VER_CHECK, st_net__connect_and_ver_check);
        AddState((int)STATE.ST_NET__AUTO_LOGIN, st_net__auto_login);
        AddState((int)STATE.ST_NET__DOWNLOAD_MUSIC_LIST, st_net__download_music_list);
        AddState((int)STATE.ST_NET__PURCHASE_LOG_UPLOAD, st_net__purchase_log_upload);
        AddState((int)STATE.ST_NET__GET_USER_POINT, st_net__get_user_point);

        AddState((int)STATE.ST_LIVE, st_live);
        AddState((int)STATE.ST_LIVE_OUT, st_live_out);

        SetStartState((int)STATE.ST_LIVE_IN);

        // Only the first instance registers itself as the first loader and survives scene loads.
        // Any later one is destroyed once its states are registered.
        if (midetorApplication.I.FIRST_LOAD == null)
        {
            DontDestroyOnLoad(this.transform.gameObject);
            midetorApplication.I.SetFirstNetwork(this);
        }
        else
            Destroy(this.transform.gameObject);
    }

    /// <summary>
    /// Sub-message for the current loading step. Each state clears it on entry, and
    /// SetLoadingSubMessage lets other code fill it.
    /// </summary>
    string m_loadMsg = string.Empty;

    float m_tLoad;
    bool m_bLoad;
    bool m_bLoad_Complete;
    bool m_bError;

    LOADING_STATUS m_loadStatus;
    public LOADING_STATUS CUR_LOADING_STATUS
    {
        get
        {
            return m_loadStatus;
        }
    }
    public string CUR_LOADING_SUB_MESSAGE
    {
        get
        {
            return m_loadMsg;
        }
    }
    public void SetLoadingSubMessage(string subMessage)
    {
        m_loadMsg = subMessage;
    }

   
    /// <summary>
    /// Called once with true when the serviced version check passes, or with false when it fails or
    /// the request fails.
    /// </summary>
    FUNC_WAIT_FIRST_LOAD m_funcFirstLoadEvent;
    private void st_live_in()
    {
    }
    public void StartLoad(FUNC_WAIT_FIRST_LOAD funcFirstEvent)
    {
        m_loadStatus = LOADING_STATUS.READY;
        m_loadMsg = string.Empty;

        m_funcFirstLoadEvent = funcFirstEvent;

        m_tLoad = 0.0f;
        m_bLoad = true;
        m_bLoad_Complete = false;

        ChangeObjState((int)STATE.ST_DEVICE_CHECK);
    }
    private void st_device_check()
    {
        // On its first frame each state records its loading status and sends its request. Later
        // frames poll NATIVE's loading status until it leaves LOADING.
        if (m_bFirstFrame)
        {
            m_loadStatus = LOADING_STATUS.DEVICE_CHECK;
            m_loadMsg = string.Empty;
            midetorApplication.I.NATIVE.CheckDeviceName();
        }
        else if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE)
        {
            ChangeObjState((int)STATE.ST_FILE_LOAD__SAVE);
        }
    }

    int m_iLoad_SubStep;
    private void st_file_load__save()
    {
        if (m_bFirstFrame)
        {
            m_loadStatus = LOADING_STATUS.FILE_LOAD;
            m_loadMsg = string.Empty;

            m_iLoad_SubStep = 0;
        }
        else
        {
            // One file is loaded per frame. Sub-step 0 is an empty frame, steps 1 to 3 load the
            // purchase log, skin pack and new-music pack, and the state moves on once the counter
            // passes 3.
            switch (m_iLoad_SubStep)
            {
                case 0: break;
                case 1: midetorFilePurchaseLog.I.Load(); break;
                case 2: midetorFileSkinPack.I.Load(); break;
                case 3: midetorFileNewMusicPack.I.Load(); break;
            }
            m_iLoad_SubStep++;
            if (m_iLoad_SubStep > 3)
            {
                ChangeObjState((int)STATE.ST_FILE_LOAD__MUSIC_LIST);
            }
        }
    }
    private void st_file_load__music_list()
    {
        if (m_bFirstFrame)
        {
            // Load_Process is called once per frame until the music pack reports completion.
            midetorFileMusicPack.I.Load_Start();
        }
        else if (!midetorFileMusicPack.I.IsLoadComplete())
        {
            midetorFileMusicPack.I.Load_Process();
        }
        else
        {
            ChangeObjState((int)STATE.ST_NET__CHECK_NETWORK);
        }
    }
     
    private void st_net__check_network()
    {
        if (m_bFirstFrame)
        {
            m_loadStatus = LOADING_STATUS.CONNECT_TO_WEB_SERVER;
            m_loadMsg = string.Empty;
        }
        else
        {
            ChangeObjState((int)STATE.ST_NET__CONNECT_AND_VER_CHECK);
        }
    }
    private void st_net__connect_and_ver_check()
    {
        if (m_bFirstFrame)
        {
            m_loadStatus = LOADING_STATUS.CONNECT_TO_WEB_SERVER;
            m_loadMsg = string.Empty;
            midetorApplication.I.NATIVE.RequestConnectAndVerCheck();
        }
       
        // This check is not an else branch, so a result already available on the first frame is
        // handled in that same frame.
        if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE)
        {
            // Only the exact serviced version "v100" lets loading continue to auto login. Any
            // other version marks an error and jumps to ST_LIVE, skipping the remaining network
            // steps.
            if ("v100" == midetorFileSystem.I.GetServicedAppVer())
            {
                if (m_funcFirstLoadEvent != null)
                    m_funcFirstLoadEvent(true);
                ChangeObjState((int)STATE.ST_NET__AUTO_LOGIN);
            }
            else
            {
                if (m_funcFirstLoadEvent != null)
                    m_funcFirstLoadEvent(false);

                m_bError = true;
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
        else if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL)
        {
            // A failed request also reports false but leaves m_bError unset.
            if (m_funcFirstLoadEvent != null)
                m_funcFirstLoadEvent(false);

            ChangeObjState((int)STATE.ST_LIVE);
        }
    }
    private void st_net__auto_login()
    {
        if (m_bFirstFrame)
        {
            m_loadStatus = LOADING_STATUS.CONNECT_TO_WEB_SERVER;
            m_loadMsg = string.Empty;
            midetorApplication.I.NATIVE.RequestAutoLogin();
        }
        else if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE)
        {
            ChangeObjState((int)STATE.ST_NET__DOWNLOAD_MUSIC_LIST);
        }
        else if (midetorApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL)
        {
            // Failure doesn't stop the sequence: the music list download happens whether or not
            // auto login succeeded.
            ChangeObjState((int)STATE.ST_NET__DOWNLOAD_MUSIC_LIST);
        }
    }

    private void st_net__download_music_list()
    {
        if (m_bFirstFrame)
        {
            m_loadStatus = LOADING_STATUS.DOWNLOAD_MUSIC_LIST;
            m_loadMsg = string.Empty;
            midetorApplication.I.NATIVE.UpdateMusicList();
        }
        
        // Any result other than LOADING, success or failure, saves the new-music pack. Only
        // authenticated users go on to the purchase-log and user-point steps.
        if (midetorApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING)
        {
            midetorFileNewMusicPack.I.Save();

            if (midetorFileSaveData.I.IsAuthenticatedUser())
            {
                ChangeObjState((int)STATE.ST_NET__PURCHASE_LOG_UPLOAD);
            }
            else
            {
                ChangeObjState((int)STATE.ST_LIVE);
            }
        }
    }
    private void st_net__purchase_log_upload()
    {
        // Passes straight through to fetching user points within a single frame.
        ChangeObjState((int)STATE.ST_NET__GET_USER_POINT);
    }
    private void st_net__get_user_point()
    {
        if (m_bFirstFrame)
        {
            m_loadStatus = LOADING_STATUS.GET_USER_POINT;
            m_loadMsg = string.Empty;
            midetorApplication.I.NATIVE.UpdateUserPoint();
        }
        else if (midetorApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING)
        {
            ChangeObjState((int)STATE.ST_LIVE);
        }
    }

    
    private void st_live()
    {
        if (m_bFirstFrame)
        {
            m_loadStatus = LOADING_STATUS.LOAD_END;
            m_loadMsg = string.Empty;
            
            // LOAD_END is set and the state moves on in the same frame. ST_LIVE_OUT then sets the
            // completion flag that IsLoadEnd reports.
            ChangeObjState((int)STATE.ST_LIVE_OUT);
        }
    }
    private void st_live_out()
    {
        if (m_bFirstFrame)
        {
            m_bLoad = true;
            m_bLoad_Complete = true;
        }
    }

    public bool IsLoadEnd()
    {
        return m_bLoad_Complete;
    }
    protected override void UpdateBeyondState()
    {
        base.UpdateBeyondState();
        // m_tLoad grows by each frame's delta only between StartLoad and completion.
        if(m_bLoad)
            if (!m_bLoad_Complete)
            {
                m_tLoad += Time.deltaTime;
            }
    }

    public float GetLoadedRate()
    {
        // Divides the current state value by that of ST_LIVE_OUT, which is 11. During auto login
        // (6) the rate is about 0.545, and it reaches 1 only in ST_LIVE_OUT. Paths that jump to
        // ST_LIVE skip from a lower value straight to 10/11.
        return (float)GetObjState() / (float)(STATE.ST_LIVE_OUT);
    }
}
