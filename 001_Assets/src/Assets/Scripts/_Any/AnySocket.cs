/*
 * Keeps four socket wrappers, one for each ANY_SOCKET_TYPE value 0 to 3, all wired to this class's
 * callbacks, plus a connection result for each. Connect sets the result to PROCESS, and the
 * connect callback later changes it to SUCCESS or FAIL; callers poll it with GetResult and reset
 * it with InitResult. SendPacket only queues bytes, so UpdateSocketSending must be called
 * repeatedly to send them. Received bytes go to the AnyClient's RecvProcess, so SetAnyClient must
 * be called before traffic arrives.
 */
using System;
using System.Collections.Generic;

public class AnySocket 
{
	private const int B_TCP = 0 ;
	private const int B_UDP = 1 ;
	private const int D_TCP = 2 ;
	private const int D_UDP = 3 ;
	private const int NUM_PACKET_TYPE = 4;

	private const int MAX_PACKET_SIZE = 1024 ;	// Socket에서 받아들이는 최대 패킷 사이즈 

	private System.Text.Encoding m_encoding ;
	private AnyClient m_anyClient ;
	private Dictionary<ANY_SOCKET_TYPE, AnySocketParam> m_lSocket	= new Dictionary<ANY_SOCKET_TYPE, AnySocketParam>() ;	// Socket 을 이을 주소
	/// <summary>
	/// Indexed by (int)ANY_SOCKET_TYPE, so the enum values must match the 0 to 3 range used by the
	/// constructor loop.
	/// </summary>
	private ANY_NET_RESULT[] m_result		= new ANY_NET_RESULT[NUM_PACKET_TYPE];

	public AnySocket()
	{
		m_encoding		= System.Text.Encoding.UTF8 ;

		for( int i=0; i<NUM_PACKET_TYPE; i++ )
		{
			AnySocketParam socketParam = new AnySocketParam((ANY_SOCKET_TYPE)i);
			socketParam.SetCallBackFunc_Connect( CallBack_Connect ) ;
			socketParam.SetCallBackFunc_Send( CallBack_Send ) ;
			socketParam.SetCallBackFunc_Recv( CallBack_Receive ) ;
			m_lSocket.Add( (ANY_SOCKET_TYPE)i, socketParam ) ;
			m_result[i] = ANY_NET_RESULT.NONE;
		}
	}
	public void SetAnyClient( AnyClient anyClient )
	{
		m_anyClient = anyClient;
	}

	public ANY_NET_RESULT GetResult( ANY_SOCKET_TYPE target )
	{
		return m_result[(int)target];
	}
	public void InitResult( ANY_SOCKET_TYPE target )
	{
		m_result[(int)target] = ANY_NET_RESULT.NONE;
	}

	public void Connect( ANY_SOCKET_TYPE target, string serverIP, int serverPort )
	{
		try
		{
			// A poller sees PROCESS until CallBack_Connect or the catch below sets the final
			// value.
			m_result[(int)target] = ANY_NET_RESULT.PROCESS;

			lock( m_lSocket[target] )
			{
				// Closing first drops any earlier socket of this type along with its queued sends.
				m_lSocket[target].Close();

				// Only the two TCP types get stream sockets; the other types get UDP.
				if( target == ANY_SOCKET_TYPE.BROUTER_TCP || target == ANY_SOCKET_TYPE.DEDICATED_TCP )
				{
					m_lSocket[target].CreateSocketAndConnect( serverIP, serverPort, true );
				}
				else
				{
					m_lSocket[target].CreateSocketAndConnect( serverIP, serverPort, false );
				}
			}
		}
		catch( System.Exception e )
		{
			m_result[(int)target] = ANY_NET_RESULT.FAIL;
		}
	}

	public bool SendPacket( ANY_SOCKET_TYPE target, byte[] byteData )
	{
		return m_lSocket[target].SendByte( byteData );
	}

	public void Close( ANY_SOCKET_TYPE target )
	{
		try
		{
			m_lSocket[target].Close();
		}
		catch( System.Exception e )
		{
		}
	}

	public void CloseAll()
	{
		for( int i=0; i<NUM_PACKET_TYPE; i++ )
		{
			lock( m_lSocket[(ANY_SOCKET_TYPE)i] )
			{
				m_lSocket[(ANY_SOCKET_TYPE)i].Close();
			}
		}
	}

	public bool IsConnected( ANY_SOCKET_TYPE target )
	{
		return m_lSocket[target].m_bConnected && m_lSocket[target].m_socket != null;
	}


	//////////////////////
	// 패킷 전송 관련
	//////////////////////
	// 소켓이 연결되었는가 확인한다. 연결이 된 경우, Success return
	private void CallBack_Connect( ANY_SOCKET_TYPE socketType )
	{
		try
		{
			lock( m_lSocket[socketType] )
			{
				if( m_lSocket[socketType].m_bConnected == true )
				{
					m_result[(int)socketType] = ANY_NET_RESULT.SUCCESS;
				}
				else
				{
					m_result[(int)socketType] = ANY_NET_RESULT.FAIL;
				}
			}
		} 
		catch( System.Exception e )
		{
		}
	}

	// 패킷 수신과 관련된 Result
	private void CallBack_Receive( ANY_SOCKET_TYPE socketType, byte[] recv)
	{
		try
		{
			// Data that arrives after the wrapper has marked itself disconnected is dropped.
			if( m_lSocket[socketType].m_bConnected == true )
			{
				m_anyClient.RecvProcess( recv, socketType );
			}
		} 
		catch( System.Exception e )
		{
		}
	}

	// 패킷 전송과 관련된 Result
	private void CallBack_Send( ANY_SOCKET_TYPE socketType )
	{
		try
		{
			if( m_lSocket[socketType].m_bConnected == true )
			{
				// A single finished send returns every pooled send packet at once, not just the
				// one sent.
				m_anyClient.ReturnAllSendPacket();
			}
		}
		catch( System.Exception e )
		{
		}
	}

	//----------------------------------------------------------------------------------//
	// 패킷 전송
	//----------------------------------------------------------------------------------//
	public void UpdateSocketSending()
	{
		// The dedicated sockets pass true, so a send exception closes them even under the
		// reconnect lock; the brouter sockets close only when no reconnect lock is held.
		m_lSocket[ANY_SOCKET_TYPE.BROUTER_TCP].UpdateSend( false );
		m_lSocket[ANY_SOCKET_TYPE.BROUTER_UDP].UpdateSend( false );
		m_lSocket[ANY_SOCKET_TYPE.DEDICATED_TCP].UpdateSend( true );
		m_lSocket[ANY_SOCKET_TYPE.DEDICATED_UDP].UpdateSend( true );
	}
}
