/*
 * Reads and writes a fixed binary packet header (command, length, sender ID, error code) and keeps
 * a pool of reusable packet objects. AnyBasePacket keeps one running offset that its Parse_* and
 * Pack_* helpers read and advance, so fields must be parsed in the same order they are packed.
 * AnyPacketConverter.Parse reads a command at each position in the received bytes and takes a
 * packet for it from the pool. That packet parses itself, and Parse then skips ahead by the
 * packet's buffer length. Packets handed out are recorded as receive or send until
 * ReturnAllRecvPacket or ReturnAllSendPacket puts them back in the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class AnyBasePacket
{
	public short	m_cmd;					//	패킷 번호
	public short	m_length;				//	패킷의 전체 길이

	public int		m_senderID;				//	패킷 보내는 사람
	public int		m_error;				//  패킷을 보낸 실행 결과


	/////////////////////////////
	//  Packet Convert.
	/////////////////////////////
	protected byte[] m_buffer;				//	Parse_Struct에 보내야할 패킷의 통신용 버퍼
	public int m_bufferLength;				//	패킷의 전체 길이
	protected int m_bufferOffset;

	protected int SIZE_Int16;
	protected int SIZE_Int32;
	protected int SIZE_Byte;
	protected int SIZE_Char;
	protected int SIZE_Header;

	public AnyBasePacket()
	{
		m_cmd = 0;
		m_length = 0;
		m_senderID = 0;
		m_error = 0;
		SIZE_Int16 = sizeof(short);		// Int16	= 2 Byte
		SIZE_Int32 = sizeof(int);		// Int32	= 4 Byte	to 2147483647
		SIZE_Byte  = sizeof(byte);		// Byte		= 1 Byte	숫자 0 ~ 255
		SIZE_Char  = sizeof(char);		// Char		= 2 Byte	문자 한글자
		// Header size here is 2*2 + 4*2 = 12 bytes.
		SIZE_Header = SIZE_Int16*2 + SIZE_Int32*2 ;

		// InitPacket is virtual and runs before the buffer is allocated, so an override can
		// enlarge m_bufferLength; by default the buffer is 12 bytes.
		InitPacket();
		m_buffer = new byte[m_bufferLength];
	}

	protected virtual void InitPacket()
	{
		m_bufferLength = SIZE_Int16 + SIZE_Int16 + SIZE_Int32 + SIZE_Int32;
	}

	public virtual void SetPacketStruct( AnyPacketStruct packetStruct )
	{
		// Parsing starts at the struct's Offset, and each Parse_* call below moves m_bufferOffset
		// past the field it read.
		m_bufferOffset = packetStruct.Offset;
		
		m_cmd = Parse_Int16( packetStruct );
		m_length = Parse_Int16( packetStruct );
		m_senderID = Parse_Int32( packetStruct );
		m_error = Parse_Int32( packetStruct );
	}

	public virtual byte[] GetBytes()
	{
		m_buffer.Initialize();
		// Packing restarts at byte 0, and the same internal array is returned on every call, so
		// callers share it.
		m_bufferOffset = 0;

		Pack_Int16( m_cmd );
		Pack_Int16( m_length );
		Pack_Int32( m_senderID );
		Pack_Int32( m_error );

		return m_buffer;
	}

	/// <summary>
	/// Writes only the header, leaving m_bufferOffset at 12 so a subclass can pack its own fields
	/// after it.
	/// </summary>
	protected void GetBytes_Header()
	{
		m_buffer.Initialize();
		m_bufferOffset = 0;

		Pack_Int16( m_cmd );
		Pack_Int16( m_length );
		Pack_Int32( m_senderID );
		Pack_Int32( m_error );
	}

	protected short Parse_Int16( AnyPacketStruct packetStruct )
	{
		// BitConverter uses the machine's byte order; on a little-endian machine the bytes 01 00
		// give 1.
		short returnValue = BitConverter.ToInt16( packetStruct.Packet, m_bufferOffset );
		m_bufferOffset += SIZE_Int16;
		
		return returnValue;
	}

	protected int Parse_Int32( AnyPacketStruct packetStruct )
	{
		int returnValue = BitConverter.ToInt32( packetStruct.Packet, m_bufferOffset );
		m_bufferOffset += SIZE_Int32;
		
		return returnValue;
	}

	protected byte Parse_Byte( AnyPacketStruct packetStruct )
	{
		byte returnValue = packetStruct.Packet[m_bufferOffset];
		m_bufferOffset += SIZE_Byte;

		return returnValue;
	}

	protected string Parse_String( AnyPacketStruct packetStruct, int lengthStr )
	{
		// The field always takes 2 * lengthStr bytes; with lengthStr 10, 20 bytes are decoded as
		// UTF-8 and the text is cut at the first NUL.
		String returnString = System.Text.Encoding.UTF8.GetString( packetStruct.Packet, m_bufferOffset, SIZE_Char * lengthStr ) ;
		
		int targetIndex = returnString.IndexOf( "\0" );
		if( targetIndex >= 0 )
			returnString = returnString.Remove( targetIndex );
		
		m_bufferOffset += SIZE_Char * lengthStr;

		return returnString;
	}


		//	데이터 Pack, copy
	protected void Pack_Int16( short data )
	{
		Buffer.BlockCopy( BitConverter.GetBytes(data), 0, 
							m_buffer, m_bufferOffset, 
							SIZE_Int16 );								
		m_bufferOffset += SIZE_Int16;
	}

	protected void Pack_Int32( int data )
	{
		Buffer.BlockCopy( BitConverter.GetBytes(data), 0, 
							m_buffer, m_bufferOffset, 
							SIZE_Int32 );								
		m_bufferOffset += SIZE_Int32;
	}

	protected void Pack_Byte( byte data )
	{
		m_buffer[m_bufferOffset] = data;
		m_bufferOffset += SIZE_Byte;
	}

	protected void Pack_String( string data, int lengthStr )
	{
		// Keeps at most lengthStr-1 characters so the appended NUL fits; with lengthStr 10,
		// "HelloWorld!" becomes "HelloWor" plus NUL, 9 bytes.
		if( data.Length >= lengthStr-1 )
		{
			data = data.Substring( 0, lengthStr-1 ) ;
		}
		
		byte[] strByte = System.Text.Encoding.UTF8.GetBytes( data+"\0" ) ;
		int strLength = strByte.Length;

		// Multibyte UTF-8 text can be longer than the field, so the copy is capped at 2 *
		// lengthStr bytes.
		if( SIZE_Char * lengthStr < strLength )
		{
			strLength = SIZE_Char * lengthStr ;
		}

		Buffer.BlockCopy( strByte, 0, m_buffer, m_bufferOffset, strLength );
		
		// The offset moves by the full field width even when fewer bytes were copied.
		m_bufferOffset += SIZE_Char * lengthStr;
	}
}

public class AnyPacketConverter
{
	////////////////////////
	// Packet 종류
	////////////////////////
	protected	const	int		SEND_USED		= 0 ;		//	보냈을때
	protected	const	int		RECV_USED		= 1 ;		//	받았을때

	////////////////////////
	// Packet Pool
	////////////////////////
	protected		Queue<AnyBasePacket>	m_pool_BasePacket ;
	
	
	////////////////////////
	// 여러개일 수 있는 패킷 처리시 사용
	////////////////////////
	protected		int						m_bufferOffset ;
	protected		short					m_parse_cmd ;
	protected		short 					m_parse_length ;
	protected		int 					m_parse_senderID ;
	
	protected		int						SIZE_Int16 ;
	protected		int						SIZE_Int32 ;
	protected		int						SIZE_Byte ;
	protected		int						SIZE_Char;
	protected		int						SIZE_Header;

	protected		int						i;
	protected		int						j;
	
	/// <summary>
	/// Replaced by the constructor's poolSize before Init fills the pool.
	/// </summary>
	protected		int							m_nPoolSize = 16 ;
	
	/// <summary>
	/// Indexed by SEND_USED and RECV_USED; holds packets handed out and not yet returned.
	/// </summary>
	protected		List<AnyBasePacket>[]		m_lUsedPacket	= new List<AnyBasePacket>[2] ;		//	패킷의 사용 상태
	
	protected readonly object m_object = new object();

	//////////////////////////////////////////////////////////////////////////
	// 네트워크 패킷의 관리는 딱 2가지 상태다
	// 자신이 보내는 패킷
	// 다른 사람으로 부터 받는 패킷
	// 패킷은 용도를 정해서 사용한다. 용량이 발생하지 않도록, 패킷의 개체를 만들어 두고 
	// 돌려가며 사용한다.
	//////////////////////////////////////////////////////////////////////////
	public AnyPacketConverter( int poolSize )
	{
		// Must be set before Init, which creates this many pooled packets.
		m_nPoolSize = poolSize;

		Init();

		SIZE_Int16 = sizeof(short);
		SIZE_Int32 = sizeof(int) ;
		SIZE_Byte  = sizeof(byte) ;
		SIZE_Char  = sizeof(char) ;
		// Header size here is 2*2 + 4 = 8 bytes.
		SIZE_Header = SIZE_Int16*2 + SIZE_Int32 ;
	}

	protected virtual void Init()
	{
		m_pool_BasePacket = new Queue<AnyBasePacket>() ;
		m_lUsedPacket[0] = new List<AnyBasePacket>() ;
		m_lUsedPacket[1] = new List<AnyBasePacket>() ;
		
		for( int i=0; i<m_nPoolSize; i++ )
		{
			m_pool_BasePacket.Enqueue( new AnyBasePacket() );
		}
	}

	//	받은 패킷을 파싱하여, 여러개의 패킷이 리턴되도록 한다.
	public List<AnyBasePacket> Parse( AnyPacketStruct recvPacket )
	{
		try
		{
			lock( m_object )
			{
				//	서버에서 받아온 패킷에 따라 패킷 인스턴스를 생성하여 구조체로 리턴
				m_bufferOffset = 0 ;

				// The command is the first two bytes of the received array.
				m_parse_cmd = BitConverter.ToInt16( recvPacket.Packet, m_bufferOffset );

				List<AnyBasePacket> lpacketList = new List<AnyBasePacket>();

				//	첫번째 패킷 처리
				AnyBasePacket newPacket = GetNewPacket( m_parse_cmd, true ) ;
				
				//	패킷을 모두 저장하는 버퍼에 더 이상 패킷이 저장되어 있지 않다면
				if( newPacket == null )
				{
					return null;
				}

				lpacketList.Add( newPacket ) ;

				newPacket.SetPacketStruct( recvPacket ) ;

				// Packet의 길이 만큼 Offset 이동
				m_bufferOffset += (int)newPacket.m_bufferLength ;
				
				// The loop needs more than two bytes left; with a 24-byte array it stops after the
				// second packet, because 24 + 2 is not below 24.
				while( m_bufferOffset + SIZE_Int16 < recvPacket.Packet.Length )
				{
					m_parse_cmd = BitConverter.ToInt16( recvPacket.Packet, m_bufferOffset );
					
					//	m_cmd가 0인 빈 패킷을 만나자 마자 더 이상 파싱하지 않고 반환한다.
					if( m_parse_cmd == 0 )
					{
						return lpacketList;
					}

					newPacket = GetNewPacket( m_parse_cmd, true ) ;

					//	패킷을 모두 저장하는 버퍼에 더 이상 패킷이 저장되어 있지 않다면
					if( newPacket == null )
					{
						return null;
					}
					
					lpacketList.Add( newPacket ) ;

					//	수신한 패킷의 구조체를 세팅한다
					recvPacket.Offset = m_bufferOffset ;
					newPacket.SetPacketStruct( recvPacket ) ;

					m_bufferOffset += (int)newPacket.m_bufferLength ;
				}

				return lpacketList;
			}
		}
		catch( Exception e )
		{
			// Any exception, such as a read past the end of the array, gives the same null result
			// as an unknown command.
			return null;
		}
	}

	public virtual AnyBasePacket GetNewPacket( int cmd, bool bRecv )
	{
		lock( m_object )
		{
			AnyBasePacket newPacket = null ;

			// Only command 0 maps to a packet here; subclasses override this method to add
			// commands.
			switch( cmd )
			{
				case 0 :	// 기본 패킷
					newPacket = GetNewBasePacket( bRecv ) ;
					break;

				default :
					return null ;
			}

			return newPacket ;
		}
	}

	protected AnyBasePacket GetNewBasePacket( bool bRecv )
	{
		// Pool packet을 처리하는 곳에 락을 건다.
		lock( m_pool_BasePacket )
		{
			// pool packet을 처리하는 곳에 락을 건다.
			lock( m_lUsedPacket[RECV_USED] )
			{
				AnyBasePacket newPacket;
				if( m_pool_BasePacket.Count > 0 )
				{
					newPacket = m_pool_BasePacket.Dequeue() ;
				
					if( bRecv )
					{
						m_lUsedPacket[RECV_USED].Add( newPacket );
					}
					else
					{
						m_lUsedPacket[SEND_USED].Add( newPacket );
					}
				}
				else
				{
					// A packet made when the pool is empty is put in neither used list, so
					// returning packets never adds it to the pool.
					newPacket = new AnyBasePacket();
				}
			
				return newPacket ;
			}
		}
	}

	public void ReturnAllRecvPacket()
	{
		ReturnUsedPacket( RECV_USED ) ;
	}

	public void ReturnAllSendPacket()
	{
		ReturnUsedPacket( SEND_USED ) ;
	}

	protected virtual void ReturnUsedPacket( int packetType )
	{
		lock( m_pool_BasePacket )
		{
			lock( m_lUsedPacket[packetType] )
			{
				// Every listed packet goes back to the pool, so packets still held from Parse
				// results will be handed out again.
				for( int k=0; k<m_lUsedPacket[packetType].Count; k++ )
				{
					m_pool_BasePacket.Enqueue( m_lUsedPacket[packetType][k] );
				}

				m_lUsedPacket[packetType].Clear();
			}
		}
	}
}
