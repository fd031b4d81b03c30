/*
 * Drives the multiplayer room-list screen as a per-frame state machine: the base class runs the
 * handler registered for the current STATE, and `m_bFirstFrame` marks the first frame after each
 * change. Entering live (through the in-animation or `StartDirect`) leaves any room and starts
 * room-list refreshing. While live, the list is re-requested every `timeRefreshLength` seconds,
 * and the connection status is polled every `timeCheckConnection` seconds and shown on
 * `graphic_Connection`. The out-animation switches refreshing off before the screen goes idle in
 * live-out.
 */
using UnityEngine;

public class scnTUXProc_RoomList : rsqTUX_ProcBase
{
    enum STATE
    {
        ST_READY,
        ST_ANI_IN,
        ST_LIVE,
        ST_ANI_OUT,
        ST_LIVE_OUT
    }

    public rsqTUX_Graphic graphic_Connection;
    public Texture2D img_Connected_1;
    public Texture2D img_Connected_2;
    public Texture2D img_Connected_3;
    public Texture2D img_NotConnected;

    /// <summary>
    /// Seconds between room-list requests while live. The check is a strict `&gt;`, so with 4.0 a
    /// request goes out on the first frame whose accumulated time passes 4 seconds.
    /// </summary>
    public float timeRefreshLength = 4.0f;
    float m_tRefresh = 0.0f;
    public float timeCheckConnection = 1.0f;

    /// <summary>
    /// The next five fields run the "connecting" animation. It steps through `img_Connected_1`,
    /// `_2` and `_3` once every `m_tAniConnect_Length` seconds. `m_nAniConnect` (3) must match the
    /// three cases of the frame switch in `st_live`.
    /// </summary>
    float m_tCheckConnection = 0.0f;
    int m_nAniConnect = 3;
    int m_iAniConnect = 0;
    float m_tAniConnect_Length = 0.3f;
    float m_tAniConnect = 0.0f;
    /// <summary>
    /// Last status that was shown. It starts at 0, which is `NOT_CONNECTED`, so a first poll that
    /// also reports `NOT_CONNECTED` sets no texture.
    /// </summary>
    NET_CONNECT_STATUS_TO_BROUTER m_connectStatus;

    protected override void InitializeProcState()
    {
        AddState((int)STATE.ST_READY, st_ready);
        AddState((int)STATE.ST_ANI_IN, st_ani_in);
        AddState((int)STATE.ST_LIVE, st_live);
        AddState((int)STATE.ST_ANI_OUT, st_ani_out);
        AddState((int)STATE.ST_LIVE_OUT, st_live_out);

        SetStartState((int)STATE.ST_READY);
    }

	void st_ready()
	{
	}

    void st_ani_in()
    {
        // Asks the native layer to rejoin only on the first frame of the in-animation, and only
        // when that layer exists. `StartDirect` skips this state, so that path makes no rejoin
        // request.
        if (m_bFirstFrame && rsqApplication.I.NATIVE != null)
            rsqApplication.I.NATIVE.RequestReJoin();

        CalculateBasicAnimation_LiveIn(Time.deltaTime);

        if(m_bAniComplete)
            ChangeObjState((int)STATE.ST_LIVE);
    }

    void st_live()
    {
        if (m_bFirstFrame)
        {
            try
            {
                // All three calls share one try. If `ExitFromRoom` throws, the refresh flag and
                // the list request are skipped and the exception is swallowed.
                rsqApplication.I.CLIENT.ExitFromRoom(true);
                rsqApplication.I.CLIENT.SetRoomList_Refresh(true);
                rsqApplication.I.CLIENT.RequestRoomList(false);
            }
            catch { }

            // Restarts the timer so the first periodic request comes a full `timeRefreshLength`
            // after entering live.
            m_tRefresh = 0.0f;

            if (rsqApplication.I.TUX.IsMainHomeIntroSound())
            {
                rsqSoundManager.I.PlayFX(FX_RESOURCE.FX_VOICE_2_MULTI_PLAY);
            }
        }

        m_tRefresh += Time.deltaTime;
        if (m_tRefresh > timeRefreshLength)
        {
            m_tRefresh = 0.0f;
            try
            {
                rsqApplication.I.CLIENT.SetRoomList_Refresh(true);
                rsqApplication.I.CLIENT.RequestRoomList(false);
            }
            catch { }
        }

        // 접속 상태 체크
        m_tCheckConnection += Time.deltaTime;
        // The status is polled at most once per `timeCheckConnection`. The texture changes only
        // when the status differs from the one last shown.
        if(m_tCheckConnection > timeCheckConnection)
        {
            m_tCheckConnection = 0.0f;
            try
            {
                NET_CONNECT_STATUS_TO_BROUTER connectStatus = rsqApplication.I.CLIENT.GetBrouterConnectedStatus();
                if (m_connectStatus != connectStatus)
                {
                    m_connectStatus = connectStatus;
                    switch (m_connectStatus)
                    {
                        // When connected, the third frame is shown as a still image.
                        case NET_CONNECT_STATUS_TO_BROUTER.CONNECTED:
                            graphic_Connection.SetTexture(img_Connected_3);
                            break;

                        case NET_CONNECT_STATUS_TO_BROUTER.CONNECTING:
                            // Restarts the animation at frame 1 each time the status turns to
                            // `CONNECTING`.
                            m_iAniConnect = 0;
                            m_tAniConnect = 0.0f;
                            graphic_Connection.SetTexture(img_Connected_1);
                            break;

                        case NET_CONNECT_STATUS_TO_BROUTER.NOT_CONNECTED:
                            graphic_Connection.SetTexture(img_NotConnected);
                            break;
                    }
                }
            }
            catch
            {
                // Any exception from the status query counts as disconnected. The texture is set
                // only if the status was something else.
                if (m_connectStatus != NET_CONNECT_STATUS_TO_BROUTER.NOT_CONNECTED)
                {
                    m_connectStatus = NET_CONNECT_STATUS_TO_BROUTER.NOT_CONNECTED;
                    graphic_Connection.SetTexture(img_NotConnected);
                }
            }
        }

        // 접속 애니
        if(m_connectStatus == NET_CONNECT_STATUS_TO_BROUTER.CONNECTING)
        {
            // Runs every frame, but only while the shown status is `CONNECTING`. With a 0.3 s step
            // the frames go 1→2→3→1, so a full cycle takes about 0.9 s.
            m_tAniConnect += Time.deltaTime;
            if (m_tAniConnect > m_tAniConnect_Length)
            {
                m_tAniConnect = 0.0f;
                m_iAniConnect++;
                if (m_iAniConnect >= m_nAniConnect)
                    m_iAniConnect = 0;
                switch (m_iAniConnect)
                {
                    case 0: graphic_Connection.SetTexture(img_Connected_1); break;
                    case 1: graphic_Connection.SetTexture(img_Connected_2); break;
                    case 2: graphic_Connection.SetTexture(img_Connected_3); break;
                }
            }
        }
    }

    void st_ani_out()
    {
        if(m_bFirstFrame)
        {
            try
            {
                // Stops room-list refreshing as soon as the out-animation begins.
                rsqApplication.I.CLIENT.SetRoomList_Refresh(false);
            }
            catch { }
        }

        CalculateBasicAnimation_LiveOut(Time.deltaTime);

        if(m_bAniComplete)
            ChangeObjState((int)STATE.ST_LIVE_OUT);
    }

    void st_live_out()
    {
        if (m_bFirstFrame)
        {
            rsqApplication.I.CLIENT.SetRoomList_Refresh(false);
        }
    }

    public override void InitProc()
    {
    }

    public override void StartLiveInAni()
    {
        // Clears completion first. Otherwise a finished earlier animation would make the new state
        // leave on its first frame.
        m_bAniComplete = false;
        ChangeObjState((int)STATE.ST_ANI_IN);
    }

    public override void StartLiveOutAni()
    {
        m_bAniComplete = false;
        ChangeObjState((int)STATE.ST_ANI_OUT);
    }

    /// <summary>
    /// Jumps straight to live. The first-frame work in `st_live` (leave room, start refresh) still
    /// runs.
    /// </summary>
    public override void StartDirect()
    {
        ChangeObjState((int)STATE.ST_LIVE);
    }

    protected override void UpdateBeyondState()
    {
        base.UpdateBeyondState();
    }
}
