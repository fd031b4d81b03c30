/*
 * Runs a multiplayer network client as a per-frame state machine. It connects to a routing server
 * (the brouter) over a TCP and a UDP socket, registers the player and pages through the room list.
 * It then creates or joins a room and opens a second TCP/UDP pair to that room's dedicated server,
 * which carries lobby readiness, in-game scores and end-of-game results. Public request methods
 * only store fields and switch state; the matching st_ method sends its packet on the state's
 * first frame, and later ticks poll socket results or wait. Incoming packets are parsed in
 * RecvProcess and dispatched through a command-to-handler table, and the handlers update the
 * shared room and arena user lists, switch state and invoke the registered callbacks. A separate
 * thread calls the socket's UpdateSocketSending every 50 ms, while the per-frame update sends
 * keep-alive packets and hands received notices to the notice list.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// Only one instance survives: Initialize registers the first one with the application and keeps it
/// across scene loads, and any later copy destroys itself.
/// </summary>
public class AnyClient : midetorUnity
{
	private const int BROUTER							=	0;
	private const int DEDICATED							=	1;

	/// <summary>
	/// Routing server endpoint. When isLocalTest is set, the connect states ignore this address and
	/// dial the loopback address with the same ports.
	/// </summary>
	public string		anyBrouterIP					=	"127.0.0.1";
	public int			anyBrouterPort_TCP				=	1234;
	public int			anyBrouterPort_UDP				=	1235;
	/// <summary>
	/// Seconds between automatic room list requests in ST_LIVE__IN_B, counted from when the
	/// previous listing completed. These requests are sent only after SetRoomList_Refresh(true) has
	/// been called.
	/// </summary>
	public float		timeRoomRefresh					=	2.0f;
	/// <summary>
	/// Period in seconds at which DisconnectCheck tests the brouter connection.
	/// </summary>
	public float		timeDisconnectCheck				=	7f;

	/// <summary>
	/// Connection lifecycle: READY, CONNECT__TO_B, WAIT_AFTER_CONNECT, REGIST__TO_B, then
	/// LIVE__IN_B for the room list. From there CREATE_ROOM__TO_D or JOIN__TO_D, then CONNECT__TO_D
	/// and LIVE__IN_D inside a room. Play then runs READY__IN_LOBBY, WAIT__GAME_LOADING,
	/// READY__IN_GAME, LIVE__IN_GAME, READY__IN_GAME_END, WAIT__GAME_RESULT and back to
	/// READY__IN_LOBBY. The RECONNECT states rebuild the brouter link and register again.
	/// </summary>
	private enum STATE
	{
		ST_READY					=	0				,
		ST_CONNECT__TO_B									,
		ST_WAIT_AFTER_CONNECT								,
		ST_REGIST__TO_B										,
		ST_LIVE__IN_B										,
		ST_CREATE_ROOM__TO_D								,
		ST_JOIN__TO_D										,
		ST_CONNECT__TO_D									,
		ST_LIVE__IN_D										,
		ST_READY__IN_LOBBY									,
		ST_WAIT__GAME_LOADING								,
		ST_READY__IN_GAME									,
		ST_LIVE__IN_GAME									,
		ST_READY__IN_GAME_END								,
		ST_WAIT__GAME_RESULT								,
		ST_READY__TO_RETURN_LOBBY							,
		ST_RECONNECT__REQ__TO_B								,
		ST_RECONNECT__REGIST__TO_B							,

		ST_EXIT__FROM_D										,
		ST_EXIT__FROM_B										,
	};

	/// <summary>
	/// When true, every connect state dials the loopback address instead of anyBrouterIP or the
	/// dedicated IP from the brouter, keeping the configured or received ports.
	/// </summary>
	public bool					isLocalTest;

	/// <summary>
	/// Player ID assigned by the brouter when registration succeeds. It is sent as the sender in
	/// most outgoing packets and is used to recognise this player's own entries in broadcasts.
	/// </summary>
	public int					m_UID							;
	private string				m_playerID						;
	public string				m_playerNickName				;
	/// <summary>
	/// This player's slot in the room: 0 for a room it created, otherwise the non-negative result
	/// code of the join reply.
	/// </summary>
	public int					m_iUserInRoom					;

	private string[]			m_IP							=	new string[2]			;
	private int[]				m_port_TCP						=	new int[2]				;
	private int[]				m_port_UDP						=	new int[2]				;

	private AnySocket			m_socket						;

	/// <summary>
	/// Turns received bytes into packets and hands out packet objects for sending through
	/// GetNewPacket. Both kinds are given back to it in bulk through ReturnAllRecvPacket and
	/// ReturnAllSendPacket.
	/// </summary>
	private AnyCommonPacketConverter	m_parser						;
	private AnyPacketStruct				m_packetStruct					;

	/// <summary>
	/// Outcome of the last high-level request (connect, register, create, join, exit): PROCESS
	/// while pending, then SUCCESS or FAIL. Callers poll it through GetResult and reset it with
	/// InitResult.
	/// </summary>
	private ANY_NET_RESULT		m_process						;
	/// <summary>
	/// Seconds spent waiting in a connect state. Each connect attempt resets it, and it is compared
	/// against m_tConnectionTimeOut_Length (10 s).
	/// </summary>
	private float				m_tConnectionTimeOut			;
	private float				m_tConnectionTimeOut_Length		=	10.0f;

	/// <summary>
	/// Set by SetRoomList_Refresh; while false, st_live__in_b never issues timed room list
	/// requests.
	/// </summary>
	private bool				m_bRefreshRoomListContinued		;
	/// <summary>
	/// Becomes true when a full room listing has arrived, which arms the timer in st_live__in_b. It
	/// is cleared when the next timed request goes out, so only one timed request is outstanding at
	/// a time.
	/// </summary>
	private bool				m_bRefreshRoomList				;
	private float				m_tRefreshRoomList				;
	/// <summary>
	/// Paging cursor sent as m_lastRoomIndex in the next room list request; 0 asks for the first
	/// page.
	/// </summary>
	private int					m_iLastRoom						;
	/// <summary>
	/// False while a paged listing is in flight; RequestRoomList(false) sends only when this is
	/// true.
	/// </summary>
	private bool				m_bRefreshRoomListComplete		;

	/// <summary>
	/// Maps a command code to its handler. Initialize fills it once, and RecvProcess reads it for
	/// every parsed packet.
	/// </summary>
	private Dictionary<short,FUNC_PACKET_EVENT>	m_lEvent_Packet	=	new Dictionary<short,FUNC_PACKET_EVENT>();


	/// <summary>
	/// Room ID chosen by RequestJoinToRoom and sent by st_join__to_d.
	/// </summary>
	private int					m_joiningRID					;
	/// <summary>
	/// Dedicated server identity and endpoint, copied from the create-room or join-room reply and
	/// used by st_connect__to_d.
	/// </summary>
	public int					m_DID							;
	private string				m_dedicated_IP				=	string.Empty;
	private int					m_dedicated_Port_TCP			;
	private int					m_dedicated_Port_UDP			;


	/// <summary>
	/// Room this client belongs to. It is set from the create reply, or before a join request is
	/// sent, and is stamped into every dedicated-server packet.
	/// </summary>
	public int					m_RID_Linked					;
	private string				m_MID							=	string.Empty;
	private BMS_DIFFICULTY		m_Diff							;
	/// <summary>
	/// Result of the finished song, stored by Sync_ReadyInGameEnd and sent unchanged whenever the
	/// end-of-game packet goes out again.
	/// </summary>
	private int					m_lastScore						;
	private PLAY_RANK			m_lastRank						=	PLAY_RANK.A;
	private int					m_lastComboRatePercent			;

	/// <summary>
	/// Per-socket connect progress: index 0 is brouter TCP, 1 brouter UDP, 2 dedicated TCP and 3
	/// dedicated UDP. Each slot stays PROCESS until its socket reports a final result.
	/// </summary>
	private ANY_NET_RESULT[]	m_process_Sub					=	new ANY_NET_RESULT[4]	{ANY_NET_RESULT.NONE,ANY_NET_RESULT.NONE,ANY_NET_RESULT.NONE,ANY_NET_RESULT.NONE};

	//	콜벡 함수들.
	private	FUNC_CLIENT_EVENT_STRING	m_func_ChatEvent			;
	/// <summary>
	/// Callbacks invoked by the packet handlers with a UID and a code. The three sync callbacks use
	/// 0 for an update, 1 for moving to the next stage and 2 for the room being left.
	/// </summary>
	private	FUNC_CLIENT_EVENT_INT		m_func_Kicked				;
	private	FUNC_CLIENT_EVENT_INT		m_func_SyncReadyInLobby		;
	private	FUNC_CLIENT_EVENT_INT		m_func_SyncReadyInGame		;
	private	FUNC_CLIENT_EVENT_INT		m_func_SyncReadyInGameEnd	;
	private	FUNC_CLIENT_EVENT_INT		m_func_SyncReadyInGameResult;

	/// <summary>
	/// When set, st_wait_after_connect registers on its own with saved credentials; st_ready and
	/// st_live__in_b clear it on entry.
	/// </summary>
	private	bool						m_bDirectToLiveInBrouter	;
	/// <summary>
	/// Keeps the send thread looping; OnApplicationQuit clears it.
	/// </summary>
	private	bool						m_bRunning					=	true;
	/// <summary>
	/// Set after a failed or timed-out first connect and cleared by ConnectToAnyBrouter. Callers
	/// read it through IsNotConnectToServer.
	/// </summary>
	private	bool						m_bDoNotConnectToServer		;
	/// <summary>
	/// Raised by a reconnect request and on entering any room or game state, and cleared only on
	/// entering ST_LIVE__IN_B. Callers read it through IsReconnectLock.
	/// </summary>
	private	bool						m_bReconnectedLock			;

	// Send를 전담할 스레드
	private	System.Threading.Thread		m_sendThread				;

	/// <summary>
	/// Keep-alive timer. Each time it passes m_tSurvive_Length (7 s), UpdateBeyondState sends a
	/// survive packet to each connected server.
	/// </summary>
	private float						m_tSurvive					= 0;
	private float						m_tSurvive_Length			= 7.0f;

	/// <summary>
	/// Latest notice from the brouter. OnNoticedMessage fills these fields and sets m_bNewNotice,
	/// and UpdateBeyondState passes them on at its next call, so a second notice arriving before
	/// then overwrites the first.
	/// </summary>
	private int							m_newNotice__Level			;
	private string						m_newNotice__Sender			= string.Empty;
	private string						m_newNotice__Msg			= string.Empty;
	private bool						m_bNewNotice				;

	/// <summary>
	/// User count from the brouter's broadcast, exposed as NUM_CONNECTED_USER.
	/// </summary>
	private int							m_nConnectedUser			;

	/// <summary>
	/// The order of setup matters. The singleton check comes first, so a duplicate destroys itself
	/// before creating a socket or thread. Handlers and states are registered before the send
	/// thread starts, and the start state is set last.
	/// </summary>
	protected override void Initialize()
	{
		m_bDoNotConnectToServer				=	false;

		if(midetorApplication.I.CLIENT == null)
		{
			midetorApplication.I.SetAnyClient(this);
			UnityEngine.Object.DontDestroyOnLoad(this.transform.gameObject);
		}
		else
		{
			// A second instance returns here with no socket, handlers or states.
			UnityEngine.Object.Destroy(this.transform.gameObject);
			return;
		}

		m_socket							=	new AnySocket();
		m_socket.SetAnyClient(this);

		m_packetStruct						=	new AnyPacketStruct();
		m_parser							=	new AnyCommonPacketConverter( 128 );

		{//	각 패킷타입마다 수신받았을 시 처리할 이벤트를 등록
			// Handlers are keyed by command code. AddPacketEvent keeps the first registration, so
			// a repeated command leaves the earlier handler in place.
			AddPacketEvent( CMD.ANS__C_B__Regist					, OnPlayerRegistedToBrouter	);
			AddPacketEvent( CMD.ANS__C_B__GetRoomList				, OnRoomListRefresh	);

			AddPacketEvent( CMD.ANS__C_B__CreateRoom				, OnRoomCreated	);
			AddPacketEvent( CMD.BRC__C_B__JoinRoom					, OnPlayerEnteredToRoom	);
			AddPacketEvent( CMD.BRC__D_C__GamePlayerDataChange		, OnPlayerDataChanged	);
			AddPacketEvent( CMD.ANS__C_D__QuitRoom					, OnPlayerQuitFromRoom	);

			AddPacketEvent( CMD.BRC__D_C__Chat						, OnChatMsgReceived	);
			AddPacketEvent( CMD.REQ__D_C__KickedByHost				, OnKickedByHost	);
			AddPacketEvent( CMD.BRC__D_C__AllPlayerReadyInLobby		, OnSyncReadyInLobby	);

			AddPacketEvent( CMD.BRC__D_C__ChangeRoomData			, OnRoomDataChanged	);

			AddPacketEvent( CMD.BRC__D_C__StartGame					, OnSyncReadyInGame	);
			AddPacketEvent( CMD.BRC__D_C__GamePlayerScoreUpdate		, OnGamePlayerScoreUpdate	);
			AddPacketEvent( CMD.BRC__D_C__GameAllPlayerEnd			, OnSyncReadyInGameEnd	);

			AddPacketEvent( CMD.BRC__B_C__NoticeConnectedUser		, OnNoticedConnectedUser	);
			AddPacketEvent( CMD.BRC__B_C__NoticeMessage				, OnNoticedMessage	);
		}
		{//	스테이트 정의
			// Binds each state value to the method run while the client is in that state.
			AddState( (int)STATE.ST_READY								, st_ready	)	;
			AddState( (int)STATE.ST_CONNECT__TO_B						, st_connect__to_b	)	;
			AddState( (int)STATE.ST_WAIT_AFTER_CONNECT					, st_wait_after_connect	)	;
			AddState( (int)STATE.ST_REGIST__TO_B						, st_regist__to_b	)	;
			AddState( (int)STATE.ST_LIVE__IN_B							, st_live__in_b	)	;
			AddState( (int)STATE.ST_CREATE_ROOM__TO_D					, st_create_room__to_d	)	;
			AddState( (int)STATE.ST_JOIN__TO_D							, st_join__to_d	)	;
			AddState( (int)STATE.ST_CONNECT__TO_D						, st_connect__to_d	)	;
			AddState( (int)STATE.ST_LIVE__IN_D							, st_live__in_d	)	;
			AddState( (int)STATE.ST_READY__IN_LOBBY						, st_ready__in_lobby )	;
			AddState( (int)STATE.ST_WAIT__GAME_LOADING					, st_wait__game_loading	)	;
			AddState( (int)STATE.ST_READY__IN_GAME						, st_ready__in_game	)	;
			AddState( (int)STATE.ST_LIVE__IN_GAME						, st_live__in_game	)	;
			AddState( (int)STATE.ST_READY__IN_GAME_END					, st_ready__in_game_end	)	;
			AddState( (int)STATE.ST_WAIT__GAME_RESULT					, st_wait__game_result	)	;

			AddState( (int)STATE.ST_EXIT__FROM_D						, st_exit__from_d	)	;
			AddState( (int)STATE.ST_EXIT__FROM_B						, st_exit__from_b	)	;

			AddState( (int)STATE.ST_RECONNECT__REQ__TO_B				, st_reconnect__req__to_b	)	;
			AddState( (int)STATE.ST_RECONNECT__REGIST__TO_B				, st_reconnect__regist__to_b )	;
		}


		try
		{
			// 스레드 생성 (현재 함수, 시작 부분)
			m_sendThread					= new System.Threading.Thread(new System.Threading.ThreadStart(this.Async_UpdateSend));
			// Raises the send thread to AboveNormal only when it would otherwise start below
			// Normal; a Normal or higher priority is left as is.
			if ( m_sendThread.Priority == System.Threading.ThreadPriority.Lowest || m_sendThread.Priority == System.Threading.ThreadPriority.BelowNormal )
			{
				m_sendThread.Priority	=	System.Threading.ThreadPriority.AboveNormal;
			}

			// 작업 스레드 시작
			m_sendThread.Start();

		}
		catch( System.Exception )
		{
		}

		// Starts idle; nothing connects until ConnectToAnyBrouter is called.
		SetStartState( (int)STATE.ST_READY );
	}

	public int UID
	{
		get { return m_UID; }
	}
	public int RID
	{
		get { return m_RID_Linked; }
	}

	/// <summary>
	/// True after the last first-time brouter connect failed or timed out.
	/// </summary>
	public bool IsNotConnectToServer()
	{
		return m_bDoNotConnectToServer;
	}

	/// <summary>
	/// True only in the room list state ST_LIVE__IN_B.
	/// </summary>
	public bool IsInRoomList()
	{
		return GetObjState() == (int)STATE.ST_LIVE__IN_B;
	}

	public int NUM_CONNECTED_USER
	{
		get { return m_nConnectedUser; }
	}


	/// <summary>
	/// Each setter replaces the previous callback. Passing null turns that notification off,
	/// because every call site checks for null first.
	/// </summary>
	public void SetChatEvent( FUNC_CLIENT_EVENT_STRING func )
	{
		m_func_ChatEvent		=	func;
	}
	public void SetKickedEvent( FUNC_CLIENT_EVENT_INT func )
	{
		m_func_Kicked			=	func;
	}
	public void SetSync_ReadyInLobbyEvent( FUNC_CLIENT_EVENT_INT func )
	{
		m_func_SyncReadyInLobby	=	func;
	}
	public void SetSync_ReadyInGameEvent( FUNC_CLIENT_EVENT_INT func )
	{
		m_func_SyncReadyInGame	=	func;
	}

	public void SetSync_ReadyInGameEndEvent( FUNC_CLIENT_EVENT_INT func )
	{
		m_func_SyncReadyInGameEnd	=	func;
	}

	public void SetSync_ReadyInGameResultEvent( FUNC_CLIENT_EVENT_INT func )
	{
		m_func_SyncReadyInGameResult	=	func;
	}

	/// <summary>
	/// BROUTER requires both the TCP and the UDP socket to be up; any other type checks only the
	/// dedicated TCP socket. An exception reads as not connected.
	/// </summary>
	public bool IsConnected( NET_CONNECT_TYPE connectType )
	{
		try
		{
			if( connectType == NET_CONNECT_TYPE.BROUTER )
			{
				return m_socket.IsConnected(ANY_SOCKET_TYPE.BROUTER_TCP)
					&& m_socket.IsConnected(ANY_SOCKET_TYPE.BROUTER_UDP);
			}
			return m_socket.IsConnected(ANY_SOCKET_TYPE.DEDICATED_TCP);
		}
		catch( System.Exception )
		{
		}

		return false;
	}

	public ANY_NET_RESULT GetResult()
	{
		return m_process;
	}

	public void InitResult()
	{
		m_process	=	ANY_NET_RESULT.NONE;
	}

	/// <summary>
	/// Takes raw bytes from the socket layer; one buffer may yield several packets. Each packet
	/// goes to its handler by command code, and packets with no handler are skipped. All received
	/// packet objects go back to the parser after dispatch, so handlers copy what they need into
	/// fields instead of keeping the packet.
	/// </summary>
	public void RecvProcess( byte[] recvPacket , ANY_SOCKET_TYPE socketType )
	{
		try
		{
			m_packetStruct.Packet		=	recvPacket;
			List<AnyBasePacket> lPacket	=	m_parser.Parse(m_packetStruct);
			if( lPacket != null )
			{
				for( int p=0;p<lPacket.Count;++p )
				{
					if( lPacket[p] != null )
					{
						if( m_lEvent_Packet.ContainsKey( lPacket[p].m_cmd ) == true )
						{
							m_lEvent_Packet[ lPacket[p].m_cmd ](lPacket[p]);
						}
					}
				}
			}
			m_parser.ReturnAllRecvPacket();
		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// Gives every packet obtained through GetNewPacket_ForSend back to the parser at once.
	/// </summary>
	public void ReturnAllSendPacket()
	{
		m_parser.ReturnAllSendPacket();
	}

	/// <summary>
	/// Returns a packet object from the parser for the command; the caller casts it to the concrete
	/// packet type and fills its fields.
	/// </summary>
	public AnyBasePacket GetNewPacket_ForSend( CMD cmd )
	{
		return m_parser.GetNewPacket( (int)cmd , false );
	}

	/// <summary>
	/// Serialises the packet with GetBytes and passes the bytes to the chosen socket, returning the
	/// socket's success flag.
	/// </summary>
	public bool SendPacket( ANY_SOCKET_TYPE socketType , AnyBasePacket sendPacket )
	{
		return m_socket.SendPacket( socketType , sendPacket.GetBytes() );
	}

	/// <summary>
	/// Both overloads lock the table and ignore a command that already has a handler.
	/// </summary>
	private void AddPacketEvent( short iCMD , FUNC_PACKET_EVENT funcPacket )
	{
		lock(m_lEvent_Packet)
		{
			if( m_lEvent_Packet.ContainsKey( iCMD ) == false )
			{
				m_lEvent_Packet.Add( iCMD , funcPacket );
			}
		}
	}
	private void AddPacketEvent( CMD iCMD , FUNC_PACKET_EVENT funcPacket )
	{
		lock(m_lEvent_Packet)
		{
			if( m_lEvent_Packet.ContainsKey( (short)iCMD ) == false )
			{
				m_lEvent_Packet.Add( (short)iCMD , funcPacket );
			}
		}
	}

	void OnApplicationPause( bool pause )
	{
		if( m_socket != null )
		{
		}
	}

	/// <summary>
	/// Marks any pending request as failed and stops the send thread, waiting up to 500 ms for it
	/// to finish. The thread closes all sockets as it exits its loop.
	/// </summary>
	void OnApplicationQuit()
	{
		m_process = ANY_NET_RESULT.FAIL;

		if( m_sendThread != null )
		{
			m_bRunning				=	false;
			m_sendThread.Join(500);
		}
	}

	private float	m_tCheckDisconnect;
	/// <summary>
	/// Adds frame time and tests the brouter connection once every timeDisconnectCheck seconds (7
	/// by default).
	/// </summary>
	private void DisconnectCheck()
	{
		try
		{
			m_tCheckDisconnect += Time.deltaTime;
			if( m_tCheckDisconnect > timeDisconnectCheck )
			{
				m_tCheckDisconnect = 0;
				if( IsConnected( NET_CONNECT_TYPE.BROUTER ) == false )
				{
				}
			}
		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// For the brouter, closes both sockets and forces a reconnect, which leaves the client in
	/// ST_RECONNECT__REQ__TO_B. For the dedicated server, closes both room sockets and returns to
	/// the room list with the brouter link kept.
	/// </summary>
	public void Disconnect( NET_CONNECT_TYPE connectType )
	{
		try
		{
			if( connectType == NET_CONNECT_TYPE.BROUTER )
			{
				m_socket.Close(ANY_SOCKET_TYPE.BROUTER_TCP);
				m_socket.Close(ANY_SOCKET_TYPE.BROUTER_UDP);

				ReConnectToAnyBrouter(true);
			}
			else
			{
				m_socket.Close(ANY_SOCKET_TYPE.DEDICATED_TCP);
				m_socket.Close(ANY_SOCKET_TYPE.DEDICATED_UDP);

				ChangeObjState((int)STATE.ST_LIVE__IN_B);
			}
		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// Reports NOT_CONNECTED whenever the brouter sockets are down, whatever the state. Otherwise
	/// registration, reconnecting and leaving a room map to CONNECTING, and the room list and every
	/// room or game state map to CONNECTED.
	/// </summary>
	public NET_CONNECT_STATUS_TO_BROUTER GetBrouterConnectedStatus()
	{
		try
		{
			if( IsConnected( NET_CONNECT_TYPE.BROUTER ) == false )
			{
				return NET_CONNECT_STATUS_TO_BROUTER.NOT_CONNECTED;
			}

			switch( (STATE)GetObjState() )
			{
			case STATE.ST_READY						:	return NET_CONNECT_STATUS_TO_BROUTER.NOT_CONNECTED	;
			case STATE.ST_CONNECT__TO_B				:	return NET_CONNECT_STATUS_TO_BROUTER.NOT_CONNECTED	;
			case STATE.ST_WAIT_AFTER_CONNECT		:	return NET_CONNECT_STATUS_TO_BROUTER.NOT_CONNECTED	;
			case STATE.ST_REGIST__TO_B				:	return NET_CONNECT_STATUS_TO_BROUTER.CONNECTING		;
			case STATE.ST_LIVE__IN_B				:	return NET_CONNECT_STATUS_TO_BROUTER.CONNECTED		;
			case STATE.ST_CREATE_ROOM__TO_D			:	return NET_CONNECT_STATUS_TO_BROUTER.CONNECTED		;
			case STATE.ST_JOIN__TO_D				:	return NET_CONNECT_STATUS_TO_BROUTER.CONNECTED		;
			case STATE.ST_CONNECT__TO_D				:	return NET_CONNECT_STATUS_TO_BROUTER.CONNECTED		;
			case STATE.ST_LIVE__IN_D				:	return NET_CONNECT_STATUS_TO_BROUTER.CONNECTED		;
			case STATE.ST_READY__IN_LOBBY			:	return NET_CONNECT_STATUS_TO_BROUTER.CONNECTED		;
			case STATE.ST_WAIT__GAME_LOADING		:	return NET_CONNECT_STATUS_TO_BROUTER.CONNECTED		;
			case STATE.ST_READY__IN_GAME			:	return NET_CONNECT_STATUS_TO_BROUTER.CONNECTED		;
			case STATE.ST_LIVE__IN_GAME				:	return NET_CONNECT_STATUS_TO_BROUTER.CONNECTED		;
			case STATE.ST_READY__IN_GAME_END		:	return NET_CONNECT_STATUS_TO_BROUTER.CONNECTED		;
			case STATE.ST_WAIT__GAME_RESULT			:	return NET_CONNECT_STATUS_TO_BROUTER.CONNECTED		;
			case STATE.ST_READY__TO_RETURN_LOBBY	:	return NET_CONNECT_STATUS_TO_BROUTER.CONNECTED		;
			case STATE.ST_RECONNECT__REQ__TO_B		:	return NET_CONNECT_STATUS_TO_BROUTER.CONNECTING		;
			case STATE.ST_RECONNECT__REGIST__TO_B	:	return NET_CONNECT_STATUS_TO_BROUTER.CONNECTING		;
			case STATE.ST_EXIT__FROM_D				:	return NET_CONNECT_STATUS_TO_BROUTER.CONNECTING		;
			case STATE.ST_EXIT__FROM_B				:	return NET_CONNECT_STATUS_TO_BROUTER.NOT_CONNECTED	;
			default									:	return NET_CONNECT_STATUS_TO_BROUTER.NOT_CONNECTED	;
			}
		}
		catch( System.Exception )
		{
		}
		return NET_CONNECT_STATUS_TO_BROUTER.NOT_CONNECTED;
	}



	/// <summary>
	/// Registration reply, acted on only while a registration or reconnect is pending. A result
	/// code of 0 is a refusal: all sockets close and the client returns to ST_READY. Any other code
	/// is success and carries the UID.
	/// </summary>
	private void OnPlayerRegistedToBrouter( AnyBasePacket packet )
	{
		try
		{
			if(GetObjState() == (int)STATE.ST_REGIST__TO_B
				|| GetObjState() == (int)STATE.ST_RECONNECT__REGIST__TO_B
				|| GetObjState() == (int)STATE.ST_RECONNECT__REQ__TO_B)
			{
				AnyPacket_ANS__C_B__Regist recvPacket		= (AnyPacket_ANS__C_B__Regist)packet;
				if(recvPacket.m_resultCode == 0)
				{
					m_process	=	ANY_NET_RESULT.FAIL;
					m_socket.CloseAll();
					ChangeObjState((int)STATE.ST_READY);
				}
				else
				{
					m_UID	=	recvPacket.m_registedUID;
					m_process	=	ANY_NET_RESULT.SUCCESS;
					ChangeObjState((int)STATE.ST_LIVE__IN_B);
				}
			}
			// Runs in every state and releases the send packets handed out so far.
			ReturnAllSendPacket();
		}
		catch( System.Exception )
		{
			// A reply that cannot be read is treated like a refusal.
			m_process	=	ANY_NET_RESULT.FAIL;
			m_socket.CloseAll();
			ChangeObjState((int)STATE.ST_READY);
		}
	}

	/// <summary>
	/// Room list page. Each entry is merged into the shared room list under its lock, and then the
	/// page decides whether more pages follow.
	/// </summary>
	private void OnRoomListRefresh( AnyBasePacket packet )
	{
		try
		{
			AnyPacket_ANS__C_B__GetRoomList recvPacket		= (AnyPacket_ANS__C_B__GetRoomList)packet;
			lock(AnyRoomList.I)
			{
				for( int i=0;i<recvPacket.m_nRoom;++i )
				{
					AnyRoomList.I.SetRoom( recvPacket.m_RID[i]			,
						recvPacket.m_roomNumber[i]		,
						recvPacket.m_roomName[i]		,
						recvPacket.m_roomStatus[i]		,
						recvPacket.m_MID[i]				,
						recvPacket.m_difficulty[i]		,
						recvPacket.m_UID_1[i]			,
						recvPacket.m_UID_2[i]			,
						recvPacket.m_UID_3[i]			,
						recvPacket.m_UID_4[i]			);
				}

				// A short page (fewer than 4 rooms) or a last index of 3 or less ends the listing:
				// the cursor resets, the list is tidied and the refresh timer restarts from 0.
				// Otherwise the next page starts one before the reported last index. For example,
				// 4 rooms with m_lastIndex 9 give a cursor of 8 and an immediate forced request.
				if( recvPacket.m_lastIndex <= 3 || recvPacket.m_nRoom < 4 )
				{
					m_iLastRoom			=	0;
					AnyRoomList.I.ClearAndSortList();
					m_bRefreshRoomList	=	true;
					m_bRefreshRoomListComplete	=	true;
					m_tRefreshRoomList	=	0;
				}
				else
				{
					m_iLastRoom			=	recvPacket.m_lastIndex-1;
					if( m_iLastRoom < 0 )
					{
						m_iLastRoom		=	1;
					}
					m_bRefreshRoomListComplete	=	false;
					RequestRoomList( true );
				}
			}
		}
		catch( System.Exception )
		{
			// On a bad page the listing is closed as if complete, so the timed refresh can try
			// again.
			m_iLastRoom		=	0;
			AnyRoomList.I.ClearAndSortList();
			m_bRefreshRoomList	=	true;
			m_bRefreshRoomListComplete	=	true;
			m_tRefreshRoomList	=	0;
		}
	}

	/// <summary>
	/// Create-room reply, acted on only while ST_CREATE_ROOM__TO_D waits. Code 1 is success: the
	/// dedicated endpoint and room ID are stored, and the room is entered in the local list as
	/// CREATING with this player in the first seat, before the client connects to the dedicated
	/// server. Any other code, or an exception, fails the request and returns to the room list.
	/// </summary>
	private void OnRoomCreated( AnyBasePacket packet )
	{
		try
		{
			AnyPacket_ANS__C_B__CreateRoom	recvPacket = (AnyPacket_ANS__C_B__CreateRoom)packet;
			if(GetObjState() == (int)STATE.ST_CREATE_ROOM__TO_D)
			{
				if(recvPacket.m_resultCode == 1)
				{
					// The creator takes slot 0.
					m_iUserInRoom		=	0;
					m_DID				=	recvPacket.m_registedDID;
					m_dedicated_Port_TCP=	recvPacket.m_dediPort_TCP;
					m_dedicated_Port_UDP=	recvPacket.m_dediPort_UDP;
					m_dedicated_IP		=	recvPacket.m_dediIP;
					m_RID_Linked		=	recvPacket.m_senderID;

					AnyRoomList.I.SetRoom(m_RID_Linked                         ,
						recvPacket.m_roomNumber                 ,
						recvPacket.m_roomName                   ,
						(byte)AnyRoomList.ROOM_STATUS.CREATING  ,
						recvPacket.m_MID                        ,
						(short)recvPacket.m_Diff                ,
						m_UID                                   ,
						0                                       ,
						0                                       ,
						0                                       );

					ChangeObjState((int)STATE.ST_CONNECT__TO_D);
				}
				else
				{
					m_process				=	ANY_NET_RESULT.FAIL;
					ChangeObjState((int)STATE.ST_LIVE__IN_B);
				}
			}
		}
		catch( System.Exception )
		{
			m_process						=	ANY_NET_RESULT.FAIL;
			ChangeObjState((int)STATE.ST_LIVE__IN_B);
		}
	}




	/// <summary>
	/// Join broadcast; packets about other players entering are ignored. For this player, while a
	/// join is pending, a result code of 0 or more is the assigned slot and comes with the
	/// dedicated endpoint. A negative code fails the join and returns to the room list.
	/// </summary>
	public void	OnPlayerEnteredToRoom( AnyBasePacket packet )
	{
		try
		{
			AnyPacket_BRC__C_B__JoinRoom	recvPacket = ( AnyPacket_BRC__C_B__JoinRoom )packet;
			if( m_UID == recvPacket.m_enteredUID )
			{
				if(GetObjState() == (int)STATE.ST_JOIN__TO_D)
				{
					if(recvPacket.m_resultCode >= 0)
					{
						m_iUserInRoom		=	recvPacket.m_resultCode;
						m_DID				=	recvPacket.m_DID;
						m_dedicated_Port_TCP=	recvPacket.m_dedi_Port_TCP;
						m_dedicated_Port_UDP=	recvPacket.m_dedi_Port_UDP;
						m_dedicated_IP		=	recvPacket.m_dedi_IP;

						ChangeObjState((int)STATE.ST_CONNECT__TO_D);
					}
					else 
					{
						m_process			=	ANY_NET_RESULT.FAIL;
						ChangeObjState((int)STATE.ST_LIVE__IN_B);
					}
				}
			}
		}
		catch( System.Exception )
		{
			m_process							=	ANY_NET_RESULT.FAIL;
			ChangeObjState((int)STATE.ST_LIVE__IN_B);
		}
	}

	/// <summary>
	/// Room member snapshot from the dedicated server. It is ignored outside the multiplayer room
	/// menu and for rooms other than m_RID_Linked. ReadyToRefreshUsers must run before the SetUser
	/// calls, and RemoveUser_NotUpdated after them.
	/// </summary>
	public void OnPlayerDataChanged(AnyBasePacket packet)
	{
		try
		{
			if( midetorApplication.I.TUX.PRESET != TUX_MENU_PRESET.MULTI_CHAT_ROOM )
			{
				return;
			}

			AnyPacket_BRC__D_C__GamePlayerDataChange	recvPacket	=	( AnyPacket_BRC__D_C__GamePlayerDataChange )packet;
			if( recvPacket.m_error == 0 )
			{
				if( m_RID_Linked == recvPacket.m_senderID )
				{
					AnyUserList_InArena.I.ReadyToRefreshUsers();
					for( int i=0;i<4;++i )
					{
						// Entries with UID 0 or a negative slot are skipped.
						if( recvPacket.m_targetUID[i] != 0 && recvPacket.m_userNumber[i] >= 0 )
						{
							AnyUserList_InArena.I.SetUser( recvPacket.m_targetUID[i]
							                              ,recvPacket.m_userNumber[i]
							                              ,recvPacket.m_characterCode[i]
							                              ,recvPacket.m_level[i]
							                              ,recvPacket.m_nickName[i] );
						}
					}

					AnyUserList_InArena.I.RemoveUser_NotUpdated();
				}
			}
			else
			{
				// A non-zero error makes the client leave through the normal quit request, which
				// is sent only if the dedicated socket is connected.
				ExitFromRoom( false );
			}
		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// Applies the next song and difficulty to whichever room the packet names, provided that room
	/// is in the local list.
	/// </summary>
	public void OnRoomDataChanged(AnyBasePacket packet)
	{
		try
		{
			if( midetorApplication.I.TUX.PRESET != TUX_MENU_PRESET.MULTI_CHAT_ROOM )
			{
				return;
			}

			AnyPacket_BRC__D_C__ChangeRoomData	recvPacket	=	( AnyPacket_BRC__D_C__ChangeRoomData )packet;
			AnyRoomUnit room = AnyRoomList.I.GetRoomWithRID( recvPacket.m_RID );
			if( room != null )
			{
				room.m_MID			=	recvPacket.m_nextMID;
				room.m_difficulty	=	(BMS_DIFFICULTY)recvPacket.m_nextDiff;
			}
		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// Quit acknowledgement: clears the arena user list, closes the dedicated sockets and returns
	/// to the room list. It acts only in the multiplayer room menu; an exception there still
	/// returns to the room list.
	/// </summary>
	public void	OnPlayerQuitFromRoom( AnyBasePacket packet )
	{
		try
		{
			if( midetorApplication.I.TUX.PRESET != TUX_MENU_PRESET.MULTI_CHAT_ROOM )
			{
				return;
			}

			AnyUserList_InArena.I.Clear();
			m_socket.Close(ANY_SOCKET_TYPE.DEDICATED_TCP);
			m_socket.Close(ANY_SOCKET_TYPE.DEDICATED_UDP);
			ChangeObjState((int)STATE.ST_LIVE__IN_B);
		}
		catch( System.Exception )
		{
			if( midetorApplication.I.TUX.PRESET == TUX_MENU_PRESET.MULTI_CHAT_ROOM )
			{
				ChangeObjState((int)STATE.ST_LIVE__IN_B);
			}
		}
	}

	/// <summary>
	/// Chat reaches the callback only in the room menu, and only when the sender is a known member
	/// of the arena list.
	/// </summary>
	public void	OnChatMsgReceived( AnyBasePacket packet )
	{
		try
		{
			AnyPacket_BRC__D_C__Chat	recvPacket = ( AnyPacket_BRC__D_C__Chat )packet;
			if( midetorApplication.I.TUX.PRESET != TUX_MENU_PRESET.MULTI_CHAT_ROOM )
			{
				return;
			}

			AnyUser_InArena	user	=	AnyUserList_InArena.I.GetUser_WithUID( recvPacket.m_senderID );
			if( user != null )
			{
				if( m_func_ChatEvent != null )
				{
					m_func_ChatEvent( recvPacket.m_senderID , recvPacket.m_chat );
				}
			}
		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// Only calls the kick callback with the sender and code 1; this handler changes no state
	/// itself.
	/// </summary>
	public void OnKickedByHost( AnyBasePacket packet )
	{
		try
		{
			if( midetorApplication.I.TUX.PRESET != TUX_MENU_PRESET.MULTI_CHAT_ROOM )
			{
				return;
			}

			if( m_func_Kicked !=null )
			{
				m_func_Kicked( packet.m_senderID , 1 );
			}
		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// Lobby ready sync, handled under the arena list lock. m_resultSync 0 updates each member's
	/// ready flag and the room's song and difficulty, and 1 does the same and then starts loading.
	/// 2 starts loading when m_currentState is 1 or 2 and otherwise acts like 0, and 3 forces the
	/// client out of the room. Other values do nothing.
	/// </summary>
	public void OnSyncReadyInLobby( AnyBasePacket packet )
	{
		try
		{
			if( midetorApplication.I.TUX.PRESET != TUX_MENU_PRESET.MULTI_CHAT_ROOM )
			{
				return;
			}

			AnyPacket_BRC__D_C__AllPlayerReadyInLobby recvPacket = (AnyPacket_BRC__D_C__AllPlayerReadyInLobby)packet;
			lock(AnyUserList_InArena.I)
			{
				switch(recvPacket.m_resultSync)
				{
				case 0 :
				{
					// Members are matched by UID, and UIDs not in the arena list are skipped. A
					// flag byte of 0 means not ready; any other value means ready.
					for( int i=0;i<4;++i )
					{
						AnyUser_InArena	user	=	AnyUserList_InArena.I.GetUser_WithUID( recvPacket.m_UID[i] );
						if( user != null )
						{
							if( recvPacket.m_bReady[i] == 0 )
							{
								user.bReady	=	false;
							}
							else
							{
								user.bReady	=	true;
							}
						}
					}

					{//	방의 정보를 갱신
						AnyRoomUnit room = AnyRoomList.I.GetRoomWithRID( m_RID_Linked );
						if( room != null )
						{
							room.m_MID			=	recvPacket.m_MID;
							room.m_difficulty	=	(BMS_DIFFICULTY)recvPacket.m_diff;
						}
					}

					try
					{
						if( m_func_SyncReadyInLobby !=null )
						{
							m_func_SyncReadyInLobby( m_UID , 0 );
						}
					}
					catch( System.Exception )
					{
					}
				}
					break;
				case 1 :
				{

					for( int i=0;i<4;++i )
					{
						AnyUser_InArena	user	=	AnyUserList_InArena.I.GetUser_WithUID( recvPacket.m_UID[i] );
						if( user != null )
						{
							if( recvPacket.m_bReady[i] == 0 )
							{
								user.bReady	=	false;
							}
							else
							{
								user.bReady	=	true;
							}
						}
					}
					{//	방의 정보를 갱신
						AnyRoomUnit room = AnyRoomList.I.GetRoomWithRID( m_RID_Linked );
						if( room != null )
						{
							room.m_MID			=	recvPacket.m_MID;
							room.m_difficulty	=	(BMS_DIFFICULTY)recvPacket.m_diff;
						}
					}
					// The state changes before the callback runs, so the callback already sees
					// ST_WAIT__GAME_LOADING.
					ChangeObjState((int)STATE.ST_WAIT__GAME_LOADING);

					try
					{
						if( m_func_SyncReadyInLobby !=null )
						{
							m_func_SyncReadyInLobby( m_UID , 1 );
						}
					}
					catch( System.Exception )
					{
					}
				}
					break;
				case 2 :
				{
					// In this branch the room data is updated but the members' ready flags are
					// left unchanged.
					if( recvPacket.m_currentState == 1 || recvPacket.m_currentState == 2 )
					{//	대기 중인 인원이 변경되었는데
						{//	방의 정보를 갱신
							AnyRoomUnit room = AnyRoomList.I.GetRoomWithRID( m_RID_Linked );
							if( room != null )
							{
								room.m_MID			=	recvPacket.m_MID;
								room.m_difficulty	=	(BMS_DIFFICULTY)recvPacket.m_diff;
							}
						}
						ChangeObjState((int)STATE.ST_WAIT__GAME_LOADING);

						try
						{
							if( m_func_SyncReadyInLobby !=null )
							{
								m_func_SyncReadyInLobby( m_UID , 1 );
							}
						}
						catch( System.Exception )
						{
						}
					}
					else
					{
						for( int i=0;i<4;++i )
						{
							AnyUser_InArena	user	=	AnyUserList_InArena.I.GetUser_WithUID( recvPacket.m_UID[i] );
							if( user != null )
							{
								if( recvPacket.m_bReady[i] == 0 )
								{
									user.bReady	=	false;
								}
								else
								{
									user.bReady	=	true;
								}
							}
						}
						{//	방의 정보를 갱신
							AnyRoomUnit room = AnyRoomList.I.GetRoomWithRID( m_RID_Linked );
							if( room != null )
							{
								room.m_MID			=	recvPacket.m_MID;
								room.m_difficulty	=	(BMS_DIFFICULTY)recvPacket.m_diff;
							}
						}
						try
						{
							if( m_func_SyncReadyInLobby !=null )
							{
								m_func_SyncReadyInLobby( m_UID , 0 );
							}
						}
						catch( System.Exception )
						{
						}
					}
				}
					break;
				case 3 :
				{
					// Leaving by force closes the dedicated sockets before the callback runs.
					ExitFromRoom(true);
					try
					{
						if( m_func_SyncReadyInLobby !=null )
						{
							m_func_SyncReadyInLobby( m_UID , 2 );
						}
					}
					catch( System.Exception )
					{
					}
				}
					break;
				}
			}

		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// Game start sync; unlike the other room handlers, it does not check the menu. Code 0 means
	/// the room is gone: leave by force and report 2. Code 2 updates ready flags and reports 0. Any
	/// other value updates flags, resets ready sync and play records, enters ST_LIVE__IN_GAME and
	/// reports 1.
	/// </summary>
	public void OnSyncReadyInGame( AnyBasePacket packet )
	{
		try
		{
			AnyPacket_BRC__D_C__StartGame recvPacket = (AnyPacket_BRC__D_C__StartGame)packet;
			if( recvPacket.m_resultSync == 0 )
			{
				{
					ExitFromRoom(true);
				}

				try
				{
					if( m_func_SyncReadyInGame !=null )
					{
						m_func_SyncReadyInGame( m_UID , 2 );
					}
				}
				catch( System.Exception )
				{
				}
			}
			else if(recvPacket.m_resultSync == 2)
			{
				{
					// Unlike the lobby handler, the flags are applied to GetUser(0) through
					// GetUser(3) by position rather than by UID.
					for( int i=0;i<4;++i )
					{
						AnyUser_InArena	user	=	AnyUserList_InArena.I.GetUser( i );
						if( recvPacket.m_bReady[i] == 1 )
						{
							user.bReady	=	true;
						}
						else
						{
							user.bReady	=	false;
						}
					}
				}

				try
				{
					if( m_func_SyncReadyInGame !=null )
					{
						m_func_SyncReadyInGame( m_UID , 0 );
					}
				}
				catch( System.Exception )
				{
				}
			}
			else
			{
				{
					for( int i=0;i<4;++i )
					{
						AnyUser_InArena	user	=	AnyUserList_InArena.I.GetUser( i );
						if( recvPacket.m_bReady[i] == 1 )
						{
							user.bReady	=	true;
						}
						else
						{
							user.bReady	=	false;
						}
					}
				}

				AnyUserList_InArena.I.InitReadySync();
				AnyUserList_InArena.I.InitPlayRecord();

				ChangeObjState( (int)STATE.ST_LIVE__IN_GAME );

				try
				{
					if( m_func_SyncReadyInGame !=null )
					{
						m_func_SyncReadyInGame( m_UID , 1 );
					}
				}
				catch( System.Exception )
				{
				}
			}
		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// Score broadcast, used only while the main game level is the application state. If the client
	/// is still in ST_READY__IN_GAME, the first score update performs the start step itself: reset
	/// sync and records, enter ST_LIVE__IN_GAME and report 1.
	/// </summary>
	private void OnGamePlayerScoreUpdate( AnyBasePacket packet )
	{
		try
		{
			if( midetorApplication.I.GetAppState() != midetorDefine.LEVEL__MAIN_GAME )
			{
				return;
			}

			if( GetObjState() == (int)STATE.ST_READY__IN_GAME )
			{
				AnyUserList_InArena.I.InitReadySync();
				AnyUserList_InArena.I.InitPlayRecord();

				ChangeObjState( (int)STATE.ST_LIVE__IN_GAME );

				try
				{
					if( m_func_SyncReadyInGame !=null )
					{
						m_func_SyncReadyInGame( m_UID , 1 );//	이건 테스트 용도로만.
					}
				}
				catch( System.Exception )
				{
				}
			}

			AnyPacket_BRC__D_C__GamePlayerScoreUpdate	recvPacket	=	(AnyPacket_BRC__D_C__GamePlayerScoreUpdate)packet;
			lock(AnyUserList_InArena.I)
			{
				// Only entries with a positive UID carry a score. The list is sorted again after
				// all four slots are applied.
				for( int i=0;i<4;++i )
				{
					if( recvPacket.m_targetUID[i] > 0 )
					{
						AnyUserList_InArena.I.SetUserScoreWithUID( recvPacket.m_targetUID[i] , recvPacket.m_score[i] );
					}
				}
				AnyUserList_InArena.I.Sort();
			}
		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// End-of-game sync, acted on only while the application state is the online result scene named
	/// here. It uses the same codes as the start sync: 0 leaves by force, and 2 refreshes each
	/// slot's ready flag, rank, combo rate and score. Any other value does the same and moves to
	/// ST_WAIT__GAME_RESULT.
	/// </summary>
	public void OnSyncReadyInGameEnd( AnyBasePacket packet )
	{
		try
		{
			if( midetorApplication.I.GetAppState() != "scnTUX_TestUI_7_OnlineResult" )
			{
				return;
			}

			AnyPacket_BRC__D_C__GameAllPlayerEnd recvPacket = (AnyPacket_BRC__D_C__GameAllPlayerEnd)packet;

			if( recvPacket.m_resultSync == 0 )
			{
				{
					ExitFromRoom(true);
				}


				if( m_func_SyncReadyInGameEnd != null )
				{
					m_func_SyncReadyInGameEnd( m_UID , 2 );
				}
			}
			else if(recvPacket.m_resultSync == 2)
			{
				{
					for( int i=0;i<4;++i )
					{
						AnyUser_InArena	user	=	AnyUserList_InArena.I.GetUser( i );
						if( recvPacket.m_bReady[i] == 1 )
						{
							user.bReady	=	true;
						}
						else
						{
							user.bReady	=	false;
						}
						
						// Rank, combo rate and score come from the packet's per-slot arrays and
						// are indexed by position, like the ready flags.
						user.Rank			=	(PLAY_RANK)recvPacket.m_lastRank[i];
						user.ComboRate		=	recvPacket.m_lastComboRate[i];
						user.Score			=	recvPacket.m_lastScore[i];
					}
				}

				// Sorting happens after all four slots are written, so the order reflects the
				// final scores.
				AnyUserList_InArena.I.Sort();

				if( m_func_SyncReadyInGameEnd !=null )
				{
					m_func_SyncReadyInGameEnd( m_UID , 0 );
				}
			}
			else
			{
				{
					for( int i=0;i<4;++i )
					{
						AnyUser_InArena	user	=	AnyUserList_InArena.I.GetUser( i );
						if( recvPacket.m_bReady[i] == 1 )
						{
							user.bReady	=	true;
						}
						else
						{
							user.bReady	=	false;
						}

						user.Rank			=	(PLAY_RANK)recvPacket.m_lastRank[i];
						user.ComboRate		=	recvPacket.m_lastComboRate[i];
						user.Score			=	recvPacket.m_lastScore[i];
					}
				}
				AnyUserList_InArena.I.Sort();

				AnyUserList_InArena.I.InitReadySync();

				ChangeObjState( (int)STATE.ST_WAIT__GAME_RESULT );

				if( m_func_SyncReadyInGameEnd != null )
				{
					m_func_SyncReadyInGameEnd( m_UID , 1 );
				}
			}
		}
		catch( System.Exception )
		{
		}
	}

	private void OnNoticedConnectedUser( AnyBasePacket packet )
	{
		try
		{
			AnyPacket_BRC__B_C__NoticeConnectedUser	recvPacket	= (AnyPacket_BRC__B_C__NoticeConnectedUser)packet;
			m_nConnectedUser = recvPacket.m_connectedUser;

		}
		catch( System.Exception )
		{
		}
	}

	private void OnNoticedMessage( AnyBasePacket packet )
	{
		try
		{
			AnyPacket_BRC__B_C__NoticeMessage	recvPacket	= (AnyPacket_BRC__B_C__NoticeMessage)packet;
			m_bNewNotice			=	true;
			m_newNotice__Sender		=	recvPacket.m_senderRealID;
			m_newNotice__Level		=	recvPacket.m_noticeLevel;
			m_newNotice__Msg		=	recvPacket.m_msg;
		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// Idle state; entering it clears the request result and the auto-registration flag.
	/// </summary>
	private void st_ready()
	{
		if( m_bFirstFrame )
		{
			m_process				=	ANY_NET_RESULT.NONE;
			m_bDirectToLiveInBrouter=	false;
		}
	}

	/// <summary>
	/// The first frame drops old sockets, marks both brouter slots pending and starts the TCP and
	/// UDP connects. Later frames latch each socket's final result once. When both have settled,
	/// two successes move to ST_WAIT_AFTER_CONNECT. Anything else, or 10 s without both settling,
	/// closes everything, sets m_bDoNotConnectToServer and returns to ST_READY.
	/// </summary>
	private void st_connect__to_b()
	{

		if( m_bFirstFrame )
		{
			//	서버에 접속한다.
			try
			{
				// Closing first discards sockets left from an earlier attempt.
				m_socket.CloseAll();
				m_process_Sub[0]	=	ANY_NET_RESULT.PROCESS;
				m_process_Sub[1]	=	ANY_NET_RESULT.PROCESS;
				if( isLocalTest == true )
				{//	로컬 테스트 용도.
					m_socket.Connect(ANY_SOCKET_TYPE.BROUTER_TCP		, "127.0.0.1"	, anyBrouterPort_TCP	);
					m_socket.Connect(ANY_SOCKET_TYPE.BROUTER_UDP		, "127.0.0.1"	, anyBrouterPort_UDP	);
				}
				else
				{//	실제로 접속.
					m_socket.Connect(ANY_SOCKET_TYPE.BROUTER_TCP		, anyBrouterIP	, anyBrouterPort_TCP	);
					m_socket.Connect(ANY_SOCKET_TYPE.BROUTER_UDP		, anyBrouterIP	, anyBrouterPort_UDP	);
				}

				m_tConnectionTimeOut = 0;
			}
			catch( System.Exception )
			{
			}
		}
		else
		{
			//	접속에 대한 결과처리를 한다.
			if(m_process_Sub[0] == ANY_NET_RESULT.PROCESS)
			{
				// NONE and PROCESS both mean the socket has not finished connecting.
				if(m_socket.GetResult(ANY_SOCKET_TYPE.BROUTER_TCP) != ANY_NET_RESULT.PROCESS
					&& m_socket.GetResult(ANY_SOCKET_TYPE.BROUTER_TCP) != ANY_NET_RESULT.NONE)
				{
					//	접속시도가 실패 또는 성공했다면..
					if(m_socket.GetResult(ANY_SOCKET_TYPE.BROUTER_TCP) == ANY_NET_RESULT.SUCCESS)
					{
						m_process_Sub[0]	=	ANY_NET_RESULT.SUCCESS;
					}
					else
					{
						m_process_Sub[0]	=	ANY_NET_RESULT.FAIL;
					}
					// Clearing the socket's result right after latching it keeps the same result
					// from being read twice.
					m_socket.InitResult(ANY_SOCKET_TYPE.BROUTER_TCP);
				}
			}
			if(m_process_Sub[1] == ANY_NET_RESULT.PROCESS)
			{
				if(m_socket.GetResult(ANY_SOCKET_TYPE.BROUTER_UDP) != ANY_NET_RESULT.PROCESS
					&& m_socket.GetResult(ANY_SOCKET_TYPE.BROUTER_UDP) != ANY_NET_RESULT.NONE)
				{
					//	접속시도가 실패 또는 성공했다면..
					if(m_socket.GetResult(ANY_SOCKET_TYPE.BROUTER_UDP) == ANY_NET_RESULT.SUCCESS)
					{
						m_process_Sub[1]	=	ANY_NET_RESULT.SUCCESS;
					}
					else
					{
						m_process_Sub[1]	=	ANY_NET_RESULT.FAIL;
					}
					m_socket.InitResult(ANY_SOCKET_TYPE.BROUTER_UDP);
				}
			}

			// Both slots must have settled; one success with one failure still counts as a
			// failure.
			if( m_process_Sub[0] != ANY_NET_RESULT.PROCESS && m_process_Sub[1] != ANY_NET_RESULT.PROCESS)
			{
				if( m_process_Sub[0] == ANY_NET_RESULT.SUCCESS && m_process_Sub[1] == ANY_NET_RESULT.SUCCESS)
				{
					m_process			=	ANY_NET_RESULT.SUCCESS;
					ChangeObjState((int)STATE.ST_WAIT_AFTER_CONNECT );
				}
				else
				{
					m_process			=	ANY_NET_RESULT.FAIL;
					m_socket.CloseAll();

					m_bDoNotConnectToServer	=	true;

					ChangeObjState((int)STATE.ST_READY );
				}
			}
			else
			{//	아직 접속이 진행중(?)이라면 타임아웃 처리.
				// At 60 frames per second, about 600 frames pass before the 10 s limit trips.
				m_tConnectionTimeOut			+=	Time.deltaTime;
				if(m_tConnectionTimeOut >	m_tConnectionTimeOut_Length)
				{
					m_tConnectionTimeOut		=	0;
					m_bDoNotConnectToServer		=	true;
					m_process					=	ANY_NET_RESULT.FAIL;
					m_socket.CloseAll();
					ChangeObjState((int)STATE.ST_READY );
				}
			}
		}
	}

	/// <summary>
	/// Starts a fresh connect. The caller polls GetResult, which turns SUCCESS on reaching
	/// ST_WAIT_AFTER_CONNECT, before calling RegistToAnyBrouter.
	/// </summary>
	public void ConnectToAnyBrouter()
	{
		m_bDoNotConnectToServer	=	false;
		m_process				=	ANY_NET_RESULT.PROCESS;
		ChangeObjState((int)STATE.ST_CONNECT__TO_B);
	}

	/// <summary>
	/// Without bForce, a reconnect already in progress is not restarted; with bForce, it starts
	/// over from the socket connect. Whenever the request is accepted, the reconnect lock is
	/// raised.
	/// </summary>
	public void ReConnectToAnyBrouter(bool bForce)
	{
		if(bForce || (GetObjState() != (int)STATE.ST_RECONNECT__REQ__TO_B && GetObjState() != (int)STATE.ST_RECONNECT__REGIST__TO_B))
		{
			m_bReconnectedLock	=	true;
			ChangeObjState((int)STATE.ST_RECONNECT__REQ__TO_B	);
			m_process	=	ANY_NET_RESULT.PROCESS;
		}
	}

	public bool IsReconnectLock()
	{
		return m_bReconnectedLock;
	}

	/// <summary>
	/// Waits here for RegistToAnyBrouter unless m_bDirectToLiveInBrouter asks for automatic
	/// registration. That uses the saved user ID for an authenticated user, and otherwise a test ID
	/// with a random number below 999999 appended.
	/// </summary>
	private void st_wait_after_connect()
	{
		if( m_bDirectToLiveInBrouter == true )
		{
			if(midetorFileSaveData.I.IS_AUTH_USER)
			{
				RegistToAnyBrouter(midetorFileSaveData.I.USER_ID , midetorFileSaveData.I.USER_NICK );
			}
			else
			{
				RegistToAnyBrouter( "!@#$netTestID__"+UnityEngine.Random.Range(0,999999) , midetorFileSaveData.I.USER_NICK );
			}
		}
	}

	/// <summary>
	/// Sends the registration request once on entry; OnPlayerRegistedToBrouter then moves the
	/// client on. If the send fails, all sockets close and the client returns to ST_READY.
	/// </summary>
	private void st_regist__to_b()
	{
		if( m_bFirstFrame )
		{
			try
			{
				m_process						=	ANY_NET_RESULT.PROCESS;
				AnyPacket_REQ__C_B__Regist	sendPacket	=	(AnyPacket_REQ__C_B__Regist)GetNewPacket_ForSend( CMD.REQ__C_B__Regist );
				sendPacket.m_playerID			=	m_playerID;
				sendPacket.m_playerNickName		=	m_playerNickName;

				if( SendPacket( ANY_SOCKET_TYPE.BROUTER_TCP , sendPacket ) == false )
				{//	데이터를 보내는 도중에 문제가 발생했다.
					m_socket.CloseAll();
					ChangeObjState((int)STATE.ST_READY );
				}
			}
			catch( System.Exception )
			{
				m_process				=	ANY_NET_RESULT.FAIL;
				m_socket.CloseAll();
				ChangeObjState((int)STATE.ST_READY );
			}
		}
	}

	/// <summary>
	/// Stores the identity that st_regist__to_b sends on its first frame.
	/// </summary>
	public void RegistToAnyBrouter( string ID , string NickName )
	{
		m_playerID				=	ID;
		m_playerNickName		=	NickName;

		m_process				=	ANY_NET_RESULT.PROCESS;

		ChangeObjState((int)STATE.ST_REGIST__TO_B);
	}

	/// <summary>
	/// Room list state. Entering it clears the reconnect lock, forces a first room list request and
	/// hides the progress popup. With continuous refresh on, each further request goes out
	/// timeRoomRefresh seconds after the previous listing completed, about 120 frames at 60 fps
	/// with the default 2 s.
	/// </summary>
	private void st_live__in_b()
	{
		if( m_bFirstFrame )
		{
			m_bReconnectedLock		=	false;
			m_bDirectToLiveInBrouter=	false;

			RequestRoomList(true);
			// Cleared so the timer waits for the forced listing to complete before it starts
			// counting.
			m_bRefreshRoomList		=	false;

			midetorApplication.I.NATIVE.HideProgressPopup();
		}

		if( m_bRefreshRoomList && m_bRefreshRoomListContinued )
		{
			m_tRefreshRoomList			+=	Time.deltaTime;

			if(m_tRefreshRoomList>	timeRoomRefresh)
			{
				m_tRefreshRoomList		=	0;
				m_bRefreshRoomList		=	false;
				RequestRoomList(false);
			}
		}
		DisconnectCheck();
	}

	/// <summary>
	/// Sends a room list request from the current page cursor when both brouter sockets are up;
	/// otherwise starts a reconnect that is not forced. Without bForce, the request is skipped
	/// while a previous listing is still in flight.
	/// </summary>
	public void	RequestRoomList( bool bForce )
	{
		if( m_socket.IsConnected( ANY_SOCKET_TYPE.BROUTER_TCP ) && m_socket.IsConnected( ANY_SOCKET_TYPE.BROUTER_UDP )
		   )
		{
		   	if( m_bRefreshRoomListComplete || bForce )
		   	{
				m_bRefreshRoomListComplete = false;
				AnyPacket_REQ__C_B__GetRoomList	sendPacket	=	(AnyPacket_REQ__C_B__GetRoomList)GetNewPacket_ForSend( CMD.REQ__C_B__GetRoomList );
				sendPacket.m_lastRoomIndex	=	m_iLastRoom;
				SendPacket( ANY_SOCKET_TYPE.BROUTER_TCP , sendPacket );
			}
		}
		else
		{
			ReConnectToAnyBrouter(false);
		}
	}

	public void	SetRoomList_Refresh( bool bEnable )
	{
		m_bRefreshRoomListContinued	=	bEnable;
	}

	/// <summary>
	/// Same connect sequence as st_connect__to_b, but success leads to registering again, and
	/// failure leaves m_bDoNotConnectToServer unchanged.
	/// </summary>
	private void st_reconnect__req__to_b()
	{
		if( m_bFirstFrame )
		{
			try
			{
				m_socket.CloseAll();
				m_process_Sub[0]	=	ANY_NET_RESULT.PROCESS;
				m_process_Sub[1]	=	ANY_NET_RESULT.PROCESS;
				if( isLocalTest == true )
				{//	로컬 테스트 용도.
					m_socket.Connect(ANY_SOCKET_TYPE.BROUTER_TCP	,	"127.0.0.1"		,	anyBrouterPort_TCP	);
					m_socket.Connect(ANY_SOCKET_TYPE.BROUTER_UDP	,	"127.0.0.1"		,	anyBrouterPort_UDP	);
				}
				else
				{//	실제로 접속.
					m_socket.Connect(ANY_SOCKET_TYPE.BROUTER_TCP	,	anyBrouterIP	,	anyBrouterPort_TCP	);
					m_socket.Connect(ANY_SOCKET_TYPE.BROUTER_UDP	,	anyBrouterIP	,	anyBrouterPort_UDP	);
				}
				m_tConnectionTimeOut = 0;
			}
			catch( System.Exception )
			{
			}
		}
		else
		{
			//	접속에 대한 결과처리를 한다.
			if(m_process_Sub[0] == ANY_NET_RESULT.PROCESS)
			{
				if(m_socket.GetResult(ANY_SOCKET_TYPE.BROUTER_TCP) != ANY_NET_RESULT.PROCESS
				     && m_socket.GetResult(ANY_SOCKET_TYPE.BROUTER_TCP) != ANY_NET_RESULT.NONE)
				{
					//	접속시도가 실패 또는 성공했다면..
					if(m_socket.GetResult(ANY_SOCKET_TYPE.BROUTER_TCP) == ANY_NET_RESULT.SUCCESS)
					{
						m_process_Sub[0]	=	ANY_NET_RESULT.SUCCESS;
					}
					else
					{
						m_process_Sub[0]	=	ANY_NET_RESULT.FAIL;
					}
					m_socket.InitResult(ANY_SOCKET_TYPE.BROUTER_TCP);
				}
			}
			if(m_process_Sub[1] == ANY_NET_RESULT.PROCESS)
			{
				if(m_socket.GetResult(ANY_SOCKET_TYPE.BROUTER_UDP) != ANY_NET_RESULT.PROCESS
				     && m_socket.GetResult(ANY_SOCKET_TYPE.BROUTER_UDP) != ANY_NET_RESULT.NONE)
				{
					//	접속시도가 실패 또는 성공했다면..
					if(m_socket.GetResult(ANY_SOCKET_TYPE.BROUTER_UDP) == ANY_NET_RESULT.SUCCESS)
					{
						m_process_Sub[1]	=	ANY_NET_RESULT.SUCCESS;
					}
					else
					{
						m_process_Sub[1]	=	ANY_NET_RESULT.FAIL;
					}
					m_socket.InitResult(ANY_SOCKET_TYPE.BROUTER_UDP);
				}
			}

			if( m_process_Sub[0] != ANY_NET_RESULT.PROCESS && m_process_Sub[1] != ANY_NET_RESULT.PROCESS)
			{
				if( m_process_Sub[0] == ANY_NET_RESULT.SUCCESS && m_process_Sub[1] == ANY_NET_RESULT.SUCCESS)
				{
					m_process			=	ANY_NET_RESULT.SUCCESS;
					ChangeObjState((int)STATE.ST_RECONNECT__REGIST__TO_B );
				}
				else
				{
					m_process			=	ANY_NET_RESULT.FAIL;
					m_socket.CloseAll();
					ChangeObjState((int)STATE.ST_READY );
				}
			}
			else
			{//	아직 접속이 진행중(?)이라면 타임아웃 처리.
				m_tConnectionTimeOut			+=	Time.deltaTime;
				if(m_tConnectionTimeOut >	m_tConnectionTimeOut_Length)
				{
					m_tConnectionTimeOut		=	0;
					m_process					=	ANY_NET_RESULT.FAIL;
					m_socket.CloseAll();
					ChangeObjState((int)STATE.ST_READY );
				}
			}
		}
	}

	/// <summary>
	/// Registers again with an identity taken from saved data rather than the one passed to
	/// RegistToAnyBrouter, so an unauthenticated user gets a new random test ID on each reconnect.
	/// OnPlayerRegistedToBrouter accepts the reply in this state.
	/// </summary>
	private void st_reconnect__regist__to_b()
	{
		if( m_bFirstFrame )
		{
			try
			{
				m_process						=	ANY_NET_RESULT.PROCESS;

				if(midetorFileSaveData.I.IS_AUTH_USER)
				{
					m_playerID					=	midetorFileSaveData.I.USER_ID;
					m_playerNickName			=	midetorFileSaveData.I.USER_NICK;
				}
				else
				{
					m_playerID					=	"!@#$netTestID__"+UnityEngine.Random.Range(0,999999);
					m_playerNickName			=	midetorFileSaveData.I.USER_NICK;
				}

				AnyPacket_REQ__C_B__Regist sendPacket	=	(AnyPacket_REQ__C_B__Regist)GetNewPacket_ForSend( CMD.REQ__C_B__Regist );
				sendPacket.m_playerID			=	m_playerID;
				sendPacket.m_playerNickName		=	m_playerNickName;

				if( SendPacket( ANY_SOCKET_TYPE.BROUTER_TCP , sendPacket ) == false )
				{//	데이터를 보내는 도중에 문제가 발생했다.
					m_socket.CloseAll();
					ChangeObjState((int)STATE.ST_READY );
				}
			}
			catch( System.Exception )
			{
				m_process				=	ANY_NET_RESULT.FAIL;
				m_socket.CloseAll();
				ChangeObjState((int)STATE.ST_READY );
			}
		}
	}

	/// <summary>
	/// Sends the create request once on entry. The room is named after the player's nickname plus a
	/// fixed suffix and starts with song ID none and EASY difficulty; OnRoomCreated drives the next
	/// step.
	/// </summary>
	private void st_create_room__to_d()
	{
		if( m_bFirstFrame )
		{
			AnyPacket_REQ__C_B__CreateRoom	sendPacket		= (AnyPacket_REQ__C_B__CreateRoom)GetNewPacket_ForSend( CMD.REQ__C_B__CreateRoom );
			sendPacket.m_roomName	=	m_playerNickName + "의 방";
			sendPacket.m_senderUID	=	m_UID;
			sendPacket.m_MID		=	"none";
			sendPacket.m_Diff		=	(short)BMS_DIFFICULTY.EASY;
			sendPacket.m_userNick   = 	midetorFileSaveData.I.USER_NICK;

			m_socket.SendPacket( ANY_SOCKET_TYPE.BROUTER_TCP , sendPacket.GetBytes() );
		}
	}

	public void RequestCreateRoom()
	{
		// Allowed only from the room list. From a room or game state it forces a brouter reconnect
		// instead. In every case that is not allowed, m_process ends as FAIL, because that
		// assignment runs after ReConnectToAnyBrouter sets PROCESS.
		if(GetObjState()	==	(int)STATE.ST_LIVE__IN_B )
		{
			//	접속을 처리.
			m_process			=	ANY_NET_RESULT.PROCESS;
			ChangeObjState((int)STATE.ST_CREATE_ROOM__TO_D);
		}
		else
		{
			if(GetObjState() == (int)STATE.ST_LIVE__IN_D)
			{
				ReConnectToAnyBrouter(true);
			}
			else if(GetObjState() == (int)STATE.ST_LIVE__IN_GAME)
			{
				ReConnectToAnyBrouter(true);
			}
			else if(GetObjState() == (int)STATE.ST_READY__IN_LOBBY)
			{
				ReConnectToAnyBrouter(true);
			}
			else if(GetObjState() == (int)STATE.ST_READY__TO_RETURN_LOBBY)
			{
				ReConnectToAnyBrouter(true);
			}
			else if(GetObjState() == (int)STATE.ST_WAIT__GAME_LOADING)
			{
				ReConnectToAnyBrouter(true);
			}
			else if(GetObjState() == (int)STATE.ST_WAIT__GAME_RESULT)
			{
				ReConnectToAnyBrouter(true);
			}
			else if(GetObjState() == (int)STATE.ST_READY__IN_GAME)
			{
				ReConnectToAnyBrouter(true);
			}
			else if(GetObjState() == (int)STATE.ST_READY__IN_GAME_END)
			{
				ReConnectToAnyBrouter(true);
			}

			//	접속을 처리중이거나 이상한 상태라면 그냥 실패처리로 넘김.
			m_process			=	ANY_NET_RESULT.FAIL;
		}
	}

	/// <summary>
	/// Sends the join request once on entry. m_RID_Linked is set now, so later dedicated packets
	/// name this room even before the reply arrives.
	/// </summary>
	private void st_join__to_d()
	{
		if( m_bFirstFrame )
		{
			AnyPacket_REQ__C_B__JoinRoom	sendPacket		= (AnyPacket_REQ__C_B__JoinRoom)GetNewPacket_ForSend( CMD.REQ__C_B__JoinRoom );
			sendPacket.m_targetRID	=	m_joiningRID;
			sendPacket.m_UID		=	m_UID;
			m_RID_Linked			=	m_joiningRID;

			m_socket.SendPacket( ANY_SOCKET_TYPE.BROUTER_TCP , sendPacket.GetBytes() );
		}
	}

	/// <summary>
	/// Same state rules as RequestCreateRoom; room is read only when the client is in the room
	/// list.
	/// </summary>
	public void RequestJoinToRoom(AnyRoomUnit room)
	{
		if(GetObjState()	==	(int)STATE.ST_LIVE__IN_B )
		{
			m_joiningRID		=	room.m_RID;
			//	접속을 처리.
			m_process			=	ANY_NET_RESULT.PROCESS;
			ChangeObjState((int)STATE.ST_JOIN__TO_D);
		}
		else
		{
			if(GetObjState() == (int)STATE.ST_LIVE__IN_D)
			{
				ReConnectToAnyBrouter(true);
			}
			else if(GetObjState() == (int)STATE.ST_LIVE__IN_GAME)
			{
				ReConnectToAnyBrouter(true);
			}
			else if(GetObjState() == (int)STATE.ST_READY__IN_LOBBY)
			{
				ReConnectToAnyBrouter(true);
			}
			else if(GetObjState() == (int)STATE.ST_READY__TO_RETURN_LOBBY)
			{
				ReConnectToAnyBrouter(true);
			}
			else if(GetObjState() == (int)STATE.ST_WAIT__GAME_LOADING)
			{
				ReConnectToAnyBrouter(true);
			}
			else if(GetObjState() == (int)STATE.ST_WAIT__GAME_RESULT)
			{
				ReConnectToAnyBrouter(true);
			}
			else if(GetObjState() == (int)STATE.ST_READY__IN_GAME)
			{
				ReConnectToAnyBrouter(true);
			}
			else if(GetObjState() == (int)STATE.ST_READY__IN_GAME_END)
			{
				ReConnectToAnyBrouter(true);
			}

			//	접속을 처리중이거나 이상한 상태라면 그냥 실패처리로 넘김.
			m_process			=	ANY_NET_RESULT.FAIL;
		}
	}

	private void st_connect__to_d()
	{
		// Connects to the dedicated server at the endpoint from the create or join reply, tracking
		// TCP in slot 2 and UDP in slot 3. Both succeeding enters ST_LIVE__IN_D. A failure or a 10
		// s timeout closes only the dedicated sockets and returns to the room list, keeping the
		// brouter link.
		if( m_bFirstFrame )
		{
			//	서버에 접속한다.
			m_socket.Close(ANY_SOCKET_TYPE.DEDICATED_TCP);
			m_socket.Close(ANY_SOCKET_TYPE.DEDICATED_UDP);
			m_process_Sub[2]	=	ANY_NET_RESULT.PROCESS;
			m_process_Sub[3]	=	ANY_NET_RESULT.PROCESS;
			if( isLocalTest == true )
			{//	로컬 테스트 용도.
				m_socket.Connect(ANY_SOCKET_TYPE.DEDICATED_TCP			, "127.0.0.1"				, m_dedicated_Port_TCP	);
				m_socket.Connect(ANY_SOCKET_TYPE.DEDICATED_UDP			, "127.0.0.1"				, m_dedicated_Port_UDP	);
			}
			else
			{//	실제로 접속.
				m_socket.Connect(ANY_SOCKET_TYPE.DEDICATED_TCP			, m_dedicated_IP			, m_dedicated_Port_TCP	);
				m_socket.Connect(ANY_SOCKET_TYPE.DEDICATED_UDP			, m_dedicated_IP			, m_dedicated_Port_UDP	);
			}

			m_tConnectionTimeOut = 0;

		}
		else
		{
			//	접속에 대한 결과처리를 한다.
			if(m_process_Sub[2] == ANY_NET_RESULT.PROCESS)
			{
				if(m_socket.GetResult(ANY_SOCKET_TYPE.DEDICATED_TCP) != ANY_NET_RESULT.PROCESS
				     && m_socket.GetResult(ANY_SOCKET_TYPE.DEDICATED_TCP) != ANY_NET_RESULT.NONE)
				{
					//	접속시도가 실패 또는 성공했다면..
					if(m_socket.GetResult(ANY_SOCKET_TYPE.DEDICATED_TCP) == ANY_NET_RESULT.SUCCESS)
					{
						m_process_Sub[2]	=	ANY_NET_RESULT.SUCCESS;
					}
					else
					{
						m_process_Sub[2]	=	ANY_NET_RESULT.FAIL;
					}
					m_socket.InitResult(ANY_SOCKET_TYPE.DEDICATED_TCP);
				}
			}
			if(m_process_Sub[3] == ANY_NET_RESULT.PROCESS)
			{
				if(m_socket.GetResult(ANY_SOCKET_TYPE.DEDICATED_UDP) != ANY_NET_RESULT.PROCESS
				     && m_socket.GetResult(ANY_SOCKET_TYPE.DEDICATED_UDP) != ANY_NET_RESULT.NONE)
				{
					//	접속시도가 실패 또는 성공했다면..
					if(m_socket.GetResult(ANY_SOCKET_TYPE.DEDICATED_UDP) == ANY_NET_RESULT.SUCCESS)
					{
						m_process_Sub[3]	=	ANY_NET_RESULT.SUCCESS;
					}
					else
					{
						m_process_Sub[3]	=	ANY_NET_RESULT.FAIL;
					}
					m_socket.InitResult(ANY_SOCKET_TYPE.DEDICATED_UDP);
				}
			}

			if( m_process_Sub[2] != ANY_NET_RESULT.PROCESS && m_process_Sub[3] != ANY_NET_RESULT.PROCESS)
			{
				if( m_process_Sub[2] == ANY_NET_RESULT.SUCCESS && m_process_Sub[3] == ANY_NET_RESULT.SUCCESS)
				{
					m_process			=	ANY_NET_RESULT.SUCCESS;
					ChangeObjState((int)STATE.ST_LIVE__IN_D );
				}
				else
				{
					m_process			=	ANY_NET_RESULT.FAIL;
					m_socket.Close(ANY_SOCKET_TYPE.DEDICATED_TCP);
					m_socket.Close(ANY_SOCKET_TYPE.DEDICATED_UDP);
					ChangeObjState((int)STATE.ST_LIVE__IN_B );
				}
			}
			else
			{//	아직 접속이 진행중(?)이라면 타임아웃 처리.
				m_tConnectionTimeOut			+=	Time.deltaTime;
				if(m_tConnectionTimeOut >	m_tConnectionTimeOut_Length)
				{
					m_process					=	ANY_NET_RESULT.FAIL;
					m_socket.Close(ANY_SOCKET_TYPE.DEDICATED_TCP);
					m_socket.Close(ANY_SOCKET_TYPE.DEDICATED_UDP);
					ChangeObjState((int)STATE.ST_LIVE__IN_B );
				}
			}
		}
	}


	/// <summary>
	/// In-room state: raises the reconnect lock, resets ready sync and announces this player's
	/// profile to the room.
	/// </summary>
	private void st_live__in_d()
	{
		if( m_bFirstFrame )
		{
			m_bReconnectedLock			=	true;

			AnyUserList_InArena.I.InitReadySync();
			BroadCast_MyPlayerDataChange();
		}
	}

	/// <summary>
	/// Puts this player into the arena list at its slot, then overwrites the entry's character
	/// code, level and nickname from saved profile data. The packet carries those overwritten
	/// values together with the entry's current score.
	/// </summary>
	public void	BroadCast_MyPlayerDataChange()
	{
		AnyUserList_InArena.I.SetUser( m_UID , m_iUserInRoom , 1 , 1 , m_playerNickName );//	구버전 인자 설정.


		// The entry set just above must be found here, since its fields are written without a null
		// check.
		AnyUser_InArena	selfUserInfo	=	AnyUserList_InArena.I.GetUser_WithUID(m_UID);
		selfUserInfo.CharacterCode		=	midetorFileProfileImage.I.GetProfileIndex( midetorFileSaveData.I.USER_IMAGE_PATH );
		selfUserInfo.Level				=	midetorFileSaveData.I.Get_Level();;
		selfUserInfo.NickName			=	midetorFileSaveData.I.USER_NICK;

		AnyPacket_REQ__C_D__GamePlayerDataChange pcSend = (AnyPacket_REQ__C_D__GamePlayerDataChange)GetNewPacket_ForSend(CMD.REQ__C_D__GamePlayerDataChange);
		pcSend.m_targetRID				=	m_RID_Linked;
		pcSend.m_senderID				=	m_UID;
		pcSend.m_score					=	selfUserInfo.Score;


		pcSend.m_characterCode			=	selfUserInfo.CharacterCode;
		pcSend.m_level					=	selfUserInfo.Level;
		pcSend.m_nickName				=	selfUserInfo.NickName;
		
		m_socket.SendPacket(ANY_SOCKET_TYPE.DEDICATED_TCP , pcSend.GetBytes() );
	}

	/// <summary>
	/// Sends only while the dedicated connection is up. Text longer than 32 characters is cut, so a
	/// 40-character message sends its first 32 characters.
	/// </summary>
	public void	BroadCast_Chat( string chatText )
	{
		if(IsConnected( NET_CONNECT_TYPE.DEDICATED ) )
		{
			try
			{
				AnyPacket_REQ__C_D__Chat pcSend = (AnyPacket_REQ__C_D__Chat)GetNewPacket_ForSend(CMD.REQ__C_D__Chat);
				if( chatText.Length > 32 )
				{
					pcSend.m_chat				=	chatText.Substring(0,32);
				}
				else
				{
					pcSend.m_chat				=	chatText;
				}

				pcSend.m_senderID				=	m_UID;
				pcSend.m_RID					=	m_RID_Linked;
				m_socket.SendPacket(ANY_SOCKET_TYPE.DEDICATED_TCP , pcSend.GetBytes() );
			}
			catch( System.Exception )
			{
			}
		}
	}

	/// <summary>
	/// Sends the room's next song ID and difficulty to the dedicated server; the local room entry
	/// is not changed here.
	/// </summary>
	public void BroadCast_ChangeRoomData( string nextMID , BMS_DIFFICULTY nextDiff )
	{
		AnyPacket_REQ__C_D__ChangeRoomData pcSend = (AnyPacket_REQ__C_D__ChangeRoomData)GetNewPacket_ForSend(CMD.REQ__C_D__ChangeRoomData);

		pcSend.m_RID					=	m_RID_Linked;
		pcSend.m_senderID				=	m_UID;
		pcSend.m_nextDiff				=	(int)nextDiff;
		pcSend.m_nextMID				=	nextMID;

		m_socket.SendPacket(ANY_SOCKET_TYPE.DEDICATED_TCP , pcSend.GetBytes() );
	}


	/// <summary>
	/// Carries the room ID in the sender field and the UID of the player to remove.
	/// </summary>
	public void	Request_KickPlayer(int UID)
	{
		AnyPacket_REQ__C_D__KickPlayer pcSend = (AnyPacket_REQ__C_D__KickPlayer)GetNewPacket_ForSend(CMD.REQ__C_D__KickPlayer);
		pcSend.m_senderID				=	m_RID_Linked;
		pcSend.m_targetUID				=	UID;
		m_socket.SendPacket(ANY_SOCKET_TYPE.DEDICATED_TCP , pcSend.GetBytes() );
	}


	private void st_ready__in_lobby()
	{
		if( m_bFirstFrame )
		{
			m_bReconnectedLock		=	true;
		}
	}

	/// <summary>
	/// Ready sends sync code 1 and enters ST_READY__IN_LOBBY from any state. Not ready acts only
	/// from ST_READY__IN_LOBBY: it sends code 0 and returns to ST_LIVE__IN_D.
	/// </summary>
	public void	Sync_ReadyInLobby( bool bReady )
	{
		if( bReady == true )
		{
			AnyPacket_REQ__C_D__ReadyInLobby pcSend = (AnyPacket_REQ__C_D__ReadyInLobby)GetNewPacket_ForSend(CMD.REQ__C_D__ReadyInLobby);
			pcSend.m_senderID				=	m_UID;
			pcSend.m_RID					=	m_RID_Linked;
			pcSend.m_synCode				=	1;
			m_socket.SendPacket(ANY_SOCKET_TYPE.DEDICATED_TCP , pcSend.GetBytes() );

			ChangeObjState((int)STATE.ST_READY__IN_LOBBY);
		}
		else
		{
			if(GetObjState() == (int)STATE.ST_READY__IN_LOBBY && bReady == false)
			{
				AnyPacket_REQ__C_D__ReadyInLobby pcSend = (AnyPacket_REQ__C_D__ReadyInLobby)GetNewPacket_ForSend(CMD.REQ__C_D__ReadyInLobby);
				pcSend.m_senderID				=	m_UID;
				pcSend.m_RID					=	m_RID_Linked;
				pcSend.m_synCode				=	0;
				m_socket.SendPacket(ANY_SOCKET_TYPE.DEDICATED_TCP , pcSend.GetBytes() );
				ChangeObjState((int)STATE.ST_LIVE__IN_D);
			}
		}
	}
	
	/// <summary>
	/// Left through Sync_ReadyInGame, which moves to ST_READY__IN_GAME.
	/// </summary>
	private void st_wait__game_loading()
	{
		if( m_bFirstFrame )
		{
			m_bReconnectedLock		=	true;
			AnyUserList_InArena.I.InitReadySync();
		}
	}
	/// <summary>
	/// Sends the in-game ready packet once on entry. OnSyncReadyInGame, or the first score update,
	/// then moves to ST_LIVE__IN_GAME.
	/// </summary>
	private	void st_ready__in_game()
	{
		if( m_bFirstFrame )
		{
			m_bReconnectedLock		=	true;
			AnyPacket_REQ__C_D__ReadyInGame pcSend = (AnyPacket_REQ__C_D__ReadyInGame)GetNewPacket_ForSend(CMD.REQ__C_D__ReadyInGame);
			pcSend.m_RID					=	m_RID_Linked;
			pcSend.m_senderID				=	m_UID;
			m_socket.SendPacket(ANY_SOCKET_TYPE.DEDICATED_TCP , pcSend.GetBytes() );
		}
	}

	/// <summary>
	/// From loading it enters ST_READY__IN_GAME, whose entry sends the ready packet; if already
	/// there, it sends the packet again. During the game the start callback gets code 1 with UID 0,
	/// and in any other state it gets code 2.
	/// </summary>
	public void	Sync_ReadyInGame()
	{
		if(GetObjState() == (int)STATE.ST_WAIT__GAME_LOADING)
		{
			ChangeObjState((int)STATE.ST_READY__IN_GAME);
		}
		else if(GetObjState() == (int)STATE.ST_READY__IN_GAME)
		{
			AnyPacket_REQ__C_D__ReadyInGame pcSend = (AnyPacket_REQ__C_D__ReadyInGame)GetNewPacket_ForSend(CMD.REQ__C_D__ReadyInGame);
			pcSend.m_RID					=	m_RID_Linked;
			pcSend.m_senderID				=	m_UID;
			m_socket.SendPacket(ANY_SOCKET_TYPE.DEDICATED_TCP , pcSend.GetBytes() );
		}
		else if(GetObjState() == (int)STATE.ST_LIVE__IN_GAME)
		{
			if( m_func_SyncReadyInGame != null )
			{
				m_func_SyncReadyInGame(0 , 1 );//	이건 테스트 용도로만.
			}
		}
		else
		{
			if( m_func_SyncReadyInGame != null )
			{
				m_func_SyncReadyInGame(0 , 2 );//	이건 테스트 용도로만.
			}
		}
	}

	private void st_live__in_game()
	{
		if( m_bFirstFrame )
		{
			m_bReconnectedLock		=	true;
		}
	}

	public void	SendCurrentScore( int score )
	{
		try
		{
			AnyPacket_REQ__C_D__GamePlayerScoreUpdate pcSend = (AnyPacket_REQ__C_D__GamePlayerScoreUpdate)GetNewPacket_ForSend(CMD.REQ__C_D__GamePlayerScoreUpdate);
			pcSend.m_targetRID				=	m_RID_Linked;
			pcSend.m_score					=	score;
			pcSend.m_senderID				=	m_UID;
			
			// Score updates go over the dedicated UDP socket, unlike the ready and end packets,
			// which use TCP.
			m_socket.SendPacket(ANY_SOCKET_TYPE.DEDICATED_UDP , pcSend.GetBytes() );
		}
		catch( System.Exception )
		{
		}
	}

	/// <summary>
	/// The first call in game stores the result and enters ST_READY__IN_GAME_END, whose entry sends
	/// it. Later calls in that state send the stored result again and ignore their arguments. In
	/// any other state the end callback gets code 1.
	/// </summary>
	public void	Sync_ReadyInGameEnd( int lastScore , PLAY_RANK rank , int comboRatePercent)
	{
		if(GetObjState() == (int)STATE.ST_LIVE__IN_GAME)
		{//	특별한건 없다. 그냥 리자르들 완료 지은거지.
			m_lastScore				=	lastScore;
			m_lastRank				=	rank;
			m_lastComboRatePercent	=	comboRatePercent;

			ChangeObjState((int)STATE.ST_READY__IN_GAME_END);
		}
		else if(GetObjState() == (int)STATE.ST_READY__IN_GAME_END)
		{
			AnyPacket_REQ__C_D__GamePlayerEnd pcSend = (AnyPacket_REQ__C_D__GamePlayerEnd)GetNewPacket_ForSend(CMD.REQ__C_D__GamePlayerEnd);
			pcSend.m_senderID				=	m_UID;
			pcSend.m_RID					=	m_RID_Linked;
			pcSend.m_lastScore				=	m_lastScore;
			// Rank passes through int so the enum's numeric value can be narrowed to short.
			pcSend.m_rank					=	(short)(int)m_lastRank;
			pcSend.m_comboRate				=	(short)m_lastComboRatePercent;
			m_socket.SendPacket(ANY_SOCKET_TYPE.DEDICATED_TCP , pcSend.GetBytes() );
		}
		else
		{
			if( m_func_SyncReadyInGameEnd != null )
			{
				m_func_SyncReadyInGameEnd(m_UID , 1 );
			}
		}
	}

	private void st_ready__in_game_end()
	{//	준비완료를 알리는 경우.
		if( m_bFirstFrame )
		{
			AnyPacket_REQ__C_D__GamePlayerEnd pcSend = (AnyPacket_REQ__C_D__GamePlayerEnd)GetNewPacket_ForSend(CMD.REQ__C_D__GamePlayerEnd);
			pcSend.m_senderID				=	m_UID;
			pcSend.m_RID					=	m_RID_Linked;
			pcSend.m_lastScore				=	m_lastScore;
			pcSend.m_rank					=	(short)(int)m_lastRank;
			pcSend.m_comboRate				=	(short)m_lastComboRatePercent;
			m_socket.SendPacket(ANY_SOCKET_TYPE.DEDICATED_TCP , pcSend.GetBytes() );
		}
	}

	private void st_wait__game_result()
	{
	}

	/// <summary>
	/// Sends a notice with the given sender name, level and text through the brouter TCP socket.
	/// </summary>
	public void	NoticeMyRecord( string msg , string sender , int noticeLevel )
	{
		AnyPacket_REQ__C_B__NoticeMessage pcSend = (AnyPacket_REQ__C_B__NoticeMessage)GetNewPacket_ForSend(CMD.REQ__C_B__NoticeMessage);
		pcSend.m_senderID				=	m_UID;
		pcSend.m_senderRealID			=	sender;
		pcSend.m_noticeLevel			=	noticeLevel;
		pcSend.m_msg					=	msg;

		m_socket.SendPacket(ANY_SOCKET_TYPE.BROUTER_TCP , pcSend.GetBytes() );
	}

	/// <summary>
	/// Acts only from ST_WAIT__GAME_RESULT: resets ready sync and returns to the lobby ready state
	/// without sending anything.
	/// </summary>
	public void	Sync_ReadyToReturnLobby(  )
	{
		if(GetObjState() == (int)STATE.ST_WAIT__GAME_RESULT)
		{
			AnyUserList_InArena.I.InitReadySync();
			ChangeObjState((int)STATE.ST_READY__IN_LOBBY);
		}
	}

	/// <summary>
	/// Sends the quit request once on entry. When the answer arrives, OnPlayerQuitFromRoom closes
	/// the sockets and returns to the room list.
	/// </summary>
	private void st_exit__from_d()
	{
		if( m_bFirstFrame )
		{
			AnyPacket_REQ__C_D__QuitRoom pcSend		=	(AnyPacket_REQ__C_D__QuitRoom)GetNewPacket_ForSend( CMD.REQ__C_D__QuitRoom );
			pcSend.m_senderID		= m_UID;
			pcSend.m_RID			= m_RID_Linked;
			m_socket.SendPacket( ANY_SOCKET_TYPE.DEDICATED_TCP , pcSend.GetBytes() );
		}
	}

	/// <summary>
	/// A graceful exit first asks the dedicated server, and only when it is connected; otherwise
	/// nothing happens. A forced exit closes the dedicated sockets at once and returns to the room
	/// list, or reconnects when the brouter link is also down.
	/// </summary>
	public void	ExitFromRoom( bool bForce )
	{
		try
		{
			if(bForce == false)
			{
				if(IsConnected( NET_CONNECT_TYPE.DEDICATED ))
				{
					m_process			=	ANY_NET_RESULT.PROCESS;
					ChangeObjState((int)STATE.ST_EXIT__FROM_D);
				}
			}
			else
			{
				m_socket.Close(ANY_SOCKET_TYPE.DEDICATED_TCP);
				m_socket.Close(ANY_SOCKET_TYPE.DEDICATED_UDP);
				if(m_socket.IsConnected(ANY_SOCKET_TYPE.BROUTER_TCP)
				    && m_socket.IsConnected(ANY_SOCKET_TYPE.BROUTER_UDP) )
				{
					ChangeObjState((int)STATE.ST_LIVE__IN_B);
					
				}
				else
				{
					ReConnectToAnyBrouter(true);
				}
			}
		}
		catch( System.Exception )
		{
			ChangeObjState((int)STATE.ST_LIVE__IN_B);
		}
	}

	private void st_exit__from_b()
	{

	}

	/// <summary>
	/// Each call adds frame time to the keep-alive timer. Once the timer passes 7 s it restarts,
	/// and a survive packet goes over UDP to each server whose TCP socket is connected. At most one
	/// pending notice is passed to the notice list per call.
	/// </summary>
	protected override void UpdateBeyondState()
	{
		base.UpdateBeyondState();
		m_tSurvive			=	m_tSurvive + Time.deltaTime;
		if( m_tSurvive		>	m_tSurvive_Length)
		{
			m_tSurvive		=	0;
			try
			{
				if( m_socket.IsConnected( ANY_SOCKET_TYPE.DEDICATED_TCP ) == true )
				{
					AnyPacket_REQ__C_D__Survive pcSend = (AnyPacket_REQ__C_D__Survive)GetNewPacket_ForSend(CMD.REQ__C_D__Survive);
					pcSend.m_senderID			=	m_UID;
					m_socket.SendPacket(ANY_SOCKET_TYPE.DEDICATED_UDP , pcSend.GetBytes() );
				}
			}
			catch( System.Exception )
			{
			}
			try
			{
				if( m_socket.IsConnected( ANY_SOCKET_TYPE.BROUTER_TCP ) == true )
				{
					AnyPacket_REQ__C_B__Survive pcSend	= (AnyPacket_REQ__C_B__Survive)GetNewPacket_ForSend(CMD.REQ__C_B__Survive);
					pcSend.m_senderID			=	m_UID;
					m_socket.SendPacket(ANY_SOCKET_TYPE.BROUTER_UDP , pcSend.GetBytes() );
				}
			}
			catch( System.Exception )
			{
			}
		}

		if( m_bNewNotice == true )
		{
			m_bNewNotice = false;
			midetorNoticeList.I.AddNotice( m_newNotice__Sender , m_newNotice__Level , m_newNotice__Msg );
		}
	}

	/// <summary>
	/// Send thread body: keeps calling UpdateSocketSending until m_bRunning is cleared, then closes
	/// all sockets from this thread.
	/// </summary>
	private void Async_UpdateSend()
	{
		try
		{
			while(m_bRunning)
			{
				m_socket.UpdateSocketSending();
				System.Threading.Thread.Sleep(50);			// 20 cycle / sec
			}
			m_socket.CloseAll();
		}
		catch( System.Exception )
		{
		}
	}
}
