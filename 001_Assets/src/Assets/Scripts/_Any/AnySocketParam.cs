using System;
using System.Collections;
using System.Collections.Generic;

using System.Net;
using System.Net.Sockets;




//============================================================================================//
///	1. 한 Socket에 대한 정보를 담고 있다.
///	2. 클라이언트 App.Update.FixedUpdte 에서 계속적으로 보내는 패킷과, 
///		StageData에서 보내는 패킷이 계속적으로 담기게 되는 클래스 (AnySocketParam)
///	3. dBrouter, DedicatedServer에 대한 TCP, UDP Socket이 있다.
//============================================================================================//
public class AnySocketParam
{
	private const int MAX_PACKET_SIZE = 1024;	// 패킷의 크기				
	public Socket m_socket ;					// Socket
	public IPEndPoint m_IPEndPoint ;			// 전송 하는 Server EndPoint
	public string m_serverIP ;					// broute 서버 IP
	public int m_serverPort ;					// broute 서버 PORT
	public bool m_bConnected ;					// 서버에 연결 되었는지 확인 하는 변수
	public byte[] m_recvByte ;
	public ANY_SOCKET_TYPE m_type ;				// ModeType
	public CALLBACK_ANY_SOCKET		m_func_Connect ;
	public CALLBACK_ANY_SOCKET		m_func_Send ;
	public CALLBACK_ANY_SOCKET_RECV m_func_Recv ;

	private AsyncCallback	m_callBack__Connect ;
	private AsyncCallback	m_callBack__Send ;
	private AsyncCallback	m_callBack__Recv ;

	private Queue<byte[]>	m_lSendByte		= new Queue<byte[]>() ;
	private bool			m_bSendable		= true ;

	public AnySocketParam( ANY_SOCKET_TYPE type )
	{
		m_type			= type ;

		m_recvByte		= new byte[MAX_PACKET_SIZE];

		Clear() ;
	}

	public void Clear()
	{
		try
		{
			m_socket		= null ;
			m_IPEndPoint	= null ;
			m_serverIP		= "127.0.0.1" ;
			m_serverPort	= 0 ;
			m_bConnected	= false ;
			// Sending stays off after Clear, and only a successful connect turns it back on.
			m_bSendable		= false ;
		}
		catch( System.Exception e )
		{
		}
	}

	public void CreateSocketAndConnect( string IP, int Port, bool bTCP )
	{
		try
		{
			m_serverIP		= IP;
			m_serverPort	= Port;
			
			// IPAddress.Parse throws on a bad address. The outer catch then closes and calls the
			// connect callback, which sees m_bConnected false and records FAIL.
			m_IPEndPoint = new IPEndPoint( IPAddress.Parse(m_serverIP), m_serverPort );

			try
			{
				if( m_socket != null )
				{
					m_socket.Close();
					m_socket = null;
				}
			}
			catch( System.Exception e )
			{
			}

			if( bTCP == true )
			{
				try
				{
					m_socket = new Socket(	AddressFamily.InterNetwork,		// Internet protocol(IP) version 4.
											SocketType.Stream,				// 전송
											ProtocolType.Tcp );				// TCP/IP

					// The kernel buffers are set to 1024 bytes, the same size as the receive
					// array.
					m_socket.SetSocketOption(	SocketOptionLevel.Socket,
												SocketOptionName.ReceiveBuffer, 
												MAX_PACKET_SIZE );

					m_socket.SetSocketOption(	SocketOptionLevel.Socket, 
												SocketOptionName.SendBuffer,
												MAX_PACKET_SIZE );
				}
				catch( System.Exception e )
				{
				}
			}
			else
			{
				try
				{
					m_socket = new Socket(	AddressFamily.InterNetwork,	
											SocketType.Dgram,
											ProtocolType.Udp );

					m_socket.SetSocketOption(	SocketOptionLevel.Socket, 
												SocketOptionName.ReceiveBuffer,
												MAX_PACKET_SIZE );

					m_socket.SetSocketOption(	SocketOptionLevel.Socket, 
												SocketOptionName.ReceiveBuffer,
												MAX_PACKET_SIZE );
				}
				catch( System.Exception e )
				{
				}
			}

			// The delegates are made before BeginConnect so the connect callback can post its
			// receive with m_callBack__Recv.
			m_callBack__Connect = new AsyncCallback( CallBack_Connect );
			m_callBack__Send = new AsyncCallback( CallBack_Send );
			m_callBack__Recv = new AsyncCallback( CallBack_Recv );


			///////////////////////////////////////////////////////////////////////
			// 중요!!!.
			// Connect가 끝나면 CallBack_Connect 에서 Receive를 같이 건다.
			///////////////////////////////////////////////////////////////////////
			m_socket.BeginConnect( m_IPEndPoint, m_callBack__Connect, m_socket ) ;
		}
		catch( System.Exception e )
		{
			Close() ;

			if( m_func_Connect != null )
			{
				m_func_Connect( m_type ) ;
			}
		}
	}

	public bool SendByte( byte[] byteData )
	{
		try
		{
			if( m_bConnected == true && m_socket != null && byteData != null )
			{
				lock( m_lSendByte )
				{
					// 보내진 패킷을 저장할 byte
					byte[] pSendByte = new byte[ byteData.Length ];
					// The caller's array is copied because packet buffers are shared and
					// overwritten by the next GetBytes.
					System.Buffer.BlockCopy( byteData, 0, pSendByte, 0, byteData.Length );

					// 보내야  할 목록을 Queue에 저장한다.
					m_lSendByte.Enqueue( pSendByte );
					
					return true ;
				}
			}
			else
			{
				// A send attempted while disconnected, with a null socket or with null data also
				// marks the slot disconnected.
				m_bConnected = false;
				return false;
			}
		}
		catch( System.Exception e )
		{
			return false;
		}
	}

	//----------------------------------------------------------------------------------//
	// 패킷 전송
	//----------------------------------------------------------------------------------//
	public bool UpdateSend( bool isExceptionAndDisconnect )
	{
		try
		{
			lock( m_lSendByte )
			{
				if( m_lSendByte.Count == 0 )
					return false;

				// 보낼 패킷이 1개 이상인데, Send 해야 하는 상황이 아니라면,
				// Skip 해야 한다.
				// 이것 안하면 Queue에 쌓여 있는 패킷이 전송되 버린다. 큰 문제다!!!!
				if( m_lSendByte.Count >= 1 && m_bSendable == false )
					return false;
			}

			byte[] pSendByte;
			
			lock( m_lSendByte )
			{
				// 처음 보내야 할 패킷을 꺼낸다.
				pSendByte = m_lSendByte.Dequeue();
			}

			byte[] pMyByte = new byte[ pSendByte.Length ];
			System.Buffer.BlockCopy(	pSendByte, 0, 
										pMyByte, 0, 
										pMyByte.Length );

			
			// Send를 방지 시킨다.
			m_bSendable = false;


			// Only one BeginSend is in flight at a time. m_bSendable stays false until
			// CallBack_Send, so each UpdateSend call sends at most one queued packet.
			try
			{
				if( m_bConnected == true && m_socket != null )
				{
					// 보내본다.
					m_socket.BeginSend(	pMyByte, 0, 
										pMyByte.Length,
										SocketFlags.None, 
										m_callBack__Send, m_socket);
	
					return true;
				}
				else
				{
					return false;
				}
			}
			catch( System.Exception e )
			{
				// While the reconnect lock is held, the socket is kept unless
				// isExceptionAndDisconnect is set. Either way, the dequeued packet is not put back
				// in the queue.
				if( rsqApplication.I.CLIENT.IsReconnectLock() == false || isExceptionAndDisconnect==true )
				{
					m_bConnected = false;
					if( m_socket != null )
					{
						m_socket.Close();
						m_socket = null;
					}
				}
				return false;
			}
		}
		catch( System.Exception e )
		{
			if( rsqApplication.I.CLIENT.IsReconnectLock() == false || isExceptionAndDisconnect==true )
			{
				m_socket.Close();
			}

			return false;
		}
	}

	// Connect Callback 결과
	private void CallBack_Connect( IAsyncResult result )
	{
		try
		{
			if( result.IsCompleted == true )
			{
				// The flag is set before EndConnect. If EndConnect throws, the catch closes, and
				// Clear resets the flag.
				m_bConnected = true;

				Socket connectSock = (Socket)result.AsyncState;
				if( connectSock != null )
				{
					// Socket connect를 끝내야 한다.
					connectSock.EndConnect( result ) ;

					// Socket 연결이 되었다면, 지속적인 Receive 를 걸어준다.
					if( connectSock.Connected == true )
					{
						// 연결 되었다고 세팅
						m_bConnected = true;

						// 보낼 수 있다고
						m_bSendable = true;

						// The receive carries m_socket as its state, and CallBack_Recv uses that
						// socket for the next receive.
						connectSock.BeginReceive( m_recvByte, 0, m_recvByte.Length,
													SocketFlags.None,
													m_callBack__Recv, m_socket );
					}
					// 연결 실패
					else
					{
						m_bConnected = false;
						Close() ;
					}

					// The connect callback fires on success and on failure. AnySocket reads
					// m_bConnected to record SUCCESS or FAIL.
					if( m_func_Connect != null )
					{
						m_func_Connect( m_type ) ;
					}
				}
			}
			else
			{
				Close() ;

				if( m_func_Connect != null )
				{
					m_func_Connect( m_type ) ;
				}
			}
		}
		catch( System.Exception e )
		{
			Close() ;

			if( m_func_Connect != null )
			{
				m_func_Connect( m_type ) ;
			}
		}
	}
		
	// Send Callback 결과
	private void CallBack_Send( IAsyncResult result )
	{
		// m_bSendable is restored only at the end of this try, so an exception in EndSend or the
		// send callback leaves sending off until the next connect.
		try
		{
			//  전송이 끝난 상태라면,
			if( result.IsCompleted == true )
			{
				m_bConnected = true;

				Socket sentSock = (Socket)result.AsyncState;

				// Send 종료.
				sentSock.EndSend( result );

				// 보낸 바이트의 개수를 Return 받을 수도 있지만, 실제 Packet의 길이로 조사해야 하므로,
				// 무시해 버린다.
				if( m_func_Send != null )
				{
					m_func_Send( m_type ) ;
				}
			}
			else
			{
				// 재연결 하지 않는 상황에서만, Connection Close 로 처리한다.
				if( rsqApplication.I.CLIENT.IsReconnectLock()==false )
				{
					Close() ;
				}
			}
			
			// Send 가능상태를 변경
			m_bSendable = true;
		}
		catch( System.Exception e )
		{
			// 재연결 하지 않는 상황에서만, Connection Close 로 처리한다.
			if( rsqApplication.I.CLIENT.IsReconnectLock()==false )
			{
				Close() ;
			}
		}
	}

	// Recv Callback 결과
	private void CallBack_Recv( IAsyncResult result )
	{
		try
		{
			//  전송이 끝난 상태라면,
			if( result.IsCompleted == true )
			{
				m_bConnected = true;

				Socket recvSock = (Socket)result.AsyncState;
				if( recvSock != null )
				{
					// Receive 를 종료한다. 버퍼량을 반환받게 된다.
					int dwLength = recvSock.EndReceive( result ) ;

					// At most 1024 bytes arrive per callback. On TCP one message may arrive split
					// or joined with others, and no framing is done here.
					if( dwLength > 0 )
					{
						// 수신받은 패킷을 저장할 byte
						byte[] pRecvByte = new byte[ dwLength ];
						System.Buffer.BlockCopy(	m_recvByte, 0, 
													pRecvByte, 0, 
													dwLength );

						if( m_func_Recv != null )
						{
							m_func_Recv( m_type, pRecvByte );
						}
					}
					else if( recvSock.SocketType == SocketType.Stream )
					{
						// 상대방이 연결을 종료했다.
						m_bConnected = false;
						Close() ;
						return;
					}

					// 지속적인 Receive를 다시 건다.
					BeginReceive( recvSock );
				}
			}
			else	// 수신한 데이터가 없다는 의미이다.
			{
				// 재연결 하지 않는 상황에서만, Connection Close 로 처리한다.
				// 이때는 Disconnect 상황이므로, Close 해준다.
				if( rsqApplication.I.CLIENT.IsReconnectLock()==false )
				{
					m_bConnected = false;
					Close() ;
				}
				else
				{
					// 재연결 중이라면, 수신 대기를 계속해서 한다.
					BeginReceive( m_socket );
				}
			}
		}
		catch( System.Exception e )
		{
			// 재연결 하지 않는 상황에서만, Connection Close 로 처리한다.
			// 이때는 Disconnect 상황이므로, Close 해준다.
			if( rsqApplication.I.CLIENT.IsReconnectLock()==false )
			{
				m_bConnected = false;
				Close() ;
			}
			else
			{
				// 재연결 중이라면, 수신 대기를 계속해서 한다.
				BeginReceive( m_socket );
			}
		}
	}

	// 수신 대기를 건다.
	private void BeginReceive( Socket socket )
	{
		try
		{
			// Each receive gets a fresh array of the same size, replacing m_recvByte, which
			// CallBack_Recv copies from.
			byte[] recvByte = new byte[m_recvByte.Length] ;
			Array.Clear( recvByte, 0, recvByte.Length );
			m_recvByte = recvByte;

			// 지속적인 수신을 걸어야 한다.
			socket.BeginReceive( m_recvByte, 0, m_recvByte.Length, 
								SocketFlags.None,
								m_callBack__Recv, socket );
		}
		catch( System.Exception e )
		{
		}
	}

	// Callback 함수 설정
	public void SetCallBackFunc_Connect( CALLBACK_ANY_SOCKET func )
	{
		m_func_Connect = func;
	}
	public void SetCallBackFunc_Send( CALLBACK_ANY_SOCKET func )
	{
		m_func_Send = func;
	}
	public void SetCallBackFunc_Recv( CALLBACK_ANY_SOCKET_RECV func )
	{
		m_func_Recv = func;
	}

	public bool Close()
	{
		try
		{
			lock( m_lSendByte )
			{
				// Queued, unsent packets are dropped before the socket closes.
				m_lSendByte.Clear();

				if( m_socket != null )
				{
					m_socket.Close(0);
				}

				// Clear resets the socket reference, address, port and both flags.
				Clear();
				
				return true ;
			}
		}
		catch( System.Exception e )
		{
			Clear() ;
			
			return false ;
		}
	}
}
