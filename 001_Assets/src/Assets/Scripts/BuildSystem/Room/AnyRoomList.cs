using System;
using System.Collections.Generic;

/// <summary>
/// Any room unit.
/// 1. RID는 방의 고유번호다.
/// 2. iRoom은 화면에 화면 순서 대로 보여주기 위한 목적이다. iRoom은 RID와 다르게 화면에 보여주는 순서를 다르게 할 수 있도록 구현되어 있다.
/// 3. stRoom은 방 상태 표시용
/// 
/// 4. 방정보
/// - UID는 방에 있는 사람의 UID == 0이면 사람없음
/// </summary>
public class AnyRoomUnit
{
	public	int							m_RID;									///< 방의 ID RoomID
	public	int							m_iRoom;								///< 방의 ID (낮은 수 순서대로 화면에 보여 진다
	public  ANY_ROOM_STATUS  			m_stRoom;								///< 방의 상태
	
	public	string						m_name				= string.Empty;		///< 방의 이름
	public	string						m_MID;
	public	BMS_DIFFICULTY				m_difficulty;
	public	int[]						m_UID			= new int[4];
	public	bool						m_bLive;

	public int							m_yellowCardToRemove;	// 갱신되지 않으면 Yellow Card 가 증가한다. 일정 이상이 되면, 방을 지운다.

	public AnyRoomUnit()
	{
		m_yellowCardToRemove = 0;
	}

	/// <summary>
	/// Sets the room data.
	/// </summary>
	/// <param name='RID'>
	/// RID.
	/// </param>
	/// <param name='iRoom'>
	/// Room index
	/// </param>
	/// <param name='Name'>
	/// Name.
	/// </param>
	/// <param name='RoomStatus'>
	/// Room status.
	/// </param>
	/// <param name='MID'>
	/// M I.
	/// </param>
	/// <param name='Difficulty'>
	/// Difficulty.
	/// </param>
	/// <param name='UID_1'>
	/// UI d_1.
	/// </param>
	/// <param name='UID_2'>
	/// UI d_2.
	/// </param>
	/// <param name='UID_3'>
	/// UI d_3.
	/// </param>
	/// <param name='UID_4'>
	/// UI d_4.
	/// </param>
	public void SetRoomData (int RID, int iRoom, string Name, byte RoomStatus, string MID, short Difficulty, int UID_1, int UID_2, int UID_3, int UID_4 )
	{
		m_RID 				= RID;
		m_iRoom				= iRoom;
		m_name				= Name;
		m_stRoom			= (ANY_ROOM_STATUS)RoomStatus;
		m_difficulty		= (BMS_DIFFICULTY)Difficulty;
		
		m_UID[0] 			= UID_1;
		m_UID[1] 			= UID_2;
		m_UID[2] 			= UID_3;
		m_UID[3] 			= UID_4;
		
		m_MID				= MID;
		m_bLive				= true;
	}
	
	// 유저가 몇명인지 계산한다.
	public int NUM_PLAYER
	{
		get
		{
			int cnt = 0;
			for( int i=0; i<4; i++ )
			{
				// A UID of 0 or less counts as an empty seat.
				if( m_UID[i]>0 )
				{
					cnt++;
				}
			}
			return cnt;
		}
	}
}

/// <summary>
/// 방 리스트
/// </summary>
public class AnyRoomList
{
	private List<AnyRoomUnit>				m_lRoom 		= new List<AnyRoomUnit>() ;			// Room 원본 리스트
	private List<AnyRoomUnit>				m_lSortedRoom 	= new List<AnyRoomUnit>() ;			// 화면에 보여지는 순서로 된 리스트
	
	private bool							m_bRoomRefreshed;									// 서버와 통신된 방 정보가 갱신 되었는지
	private List<int>						m_lRoom_Mark	= new List<int>() ;					// Refresh 된 Mark 하기 

	// room states under the name AnyClient uses (SetRoom's byte): a room just created waits for its players
	public enum ROOM_STATUS : byte { CREATING = (byte)ANY_ROOM_STATUS.WAIT }

	private AnyRoomList()
	{
		m_lRoom.Clear();
		m_lSortedRoom.Clear();
		m_lRoom_Mark.Clear() ;
	}
	
	/// <summary>
	/// The m_instance.
	/// </summary>
	private static AnyRoomList m_instance = new AnyRoomList();
	
	/// <summary>
	/// The padlock.
	/// </summary>
	private static readonly object padlock = new object();
	
	/// <summary>
	/// Gets the I.
	/// Thread에서 static에 접근할 때 lock으로 처리
	/// </summary>
	/// <value>
	/// The I.
	/// </value>
	public static AnyRoomList I
	{
		get
		{
			lock (padlock)
			{
				return m_instance;
			}
		}
	}
	
	public void SetRoom( int RID, int iRoom, string Name, byte RoomStatus, string MID, short Difficulty, int UID_1, int UID_2, int UID_3, int UID_4 )
	{
		lock( m_lRoom )
		{
			lock( m_lRoom_Mark )
			{
				// RID is the key. A known RID is overwritten in place and its yellow cards reset,
				// and an unknown RID is appended.
				AnyRoomUnit room = m_lRoom.Find( a => a.m_RID == RID );
				if( room != null )
				{
					room.SetRoomData( RID, iRoom, Name, RoomStatus, MID, Difficulty, UID_1, UID_2, UID_3, UID_4 );
					room.m_yellowCardToRemove = 0;
				}
				else
				{
					AnyRoomUnit newRoom = new AnyRoomUnit();
					newRoom.SetRoomData( RID, iRoom, Name, RoomStatus, MID, Difficulty, UID_1, UID_2, UID_3, UID_4 );
					newRoom.m_yellowCardToRemove = 0;
					
					m_lRoom.Add( newRoom );
				}

				// This marks the RID as seen in this refresh cycle, and ClearAndSortList reads and
				// then clears the marks. A repeated RID is simply added again.
				m_lRoom_Mark.Add( RID );
			}
		}
	}
	
	/// <summary>
	/// Clears the and sort list.
	/// </summary>
	public void ClearAndSortList()
	{
		// Locks are taken as m_lRoom, then m_lRoom_Mark, then m_lSortedRoom, the same order
		// SetRoom takes the first two.
		lock( m_lRoom )
		{
			lock( m_lRoom_Mark )
			{
				lock( m_lSortedRoom )
				{
					// Yellow Card 가 일정 이상이 되면, 방을 지워 버린다.
					m_lRoom.RemoveAll( a => { return (a.m_bLive==false || IsMarkedRoom(a)==false) && a.m_yellowCardToRemove > 2; } );

					// 갱신되지 않았으면, Yellow 카드가 한장 늘어난다.
					for( int i=0; i<m_lRoom.Count; i++ )
					{
						// Removal runs before this increment, so a room left unmarked is dropped
						// on its fourth consecutive pass: cards go 0→1→2→3, then 3 > 2 removes it.
						if( IsMarkedRoom(m_lRoom[i]) == false || m_lRoom[i].m_bLive == false )
						{
							m_lRoom[i].m_yellowCardToRemove++;
						}
					}
					
					// 정렬된 리스트
					m_lSortedRoom.Clear();
					for( int i=0; i<m_lRoom.Count; i++ )
					{
						m_lSortedRoom.Add( m_lRoom[i] );
					}
					
					// Rooms are sorted ascending by m_iRoom, the on-screen order. List.Sort is not
					// stable, so rooms with equal m_iRoom have no fixed order.
					m_lSortedRoom.Sort( (a, b) =>
					{
						return a.m_iRoom - b.m_iRoom;
					});

					m_bRoomRefreshed = true;
					// Marks are cleared only here, so each pass judges rooms by the SetRoom calls
					// made since the previous pass.
					m_lRoom_Mark.Clear() ;
				}
			}
		}
	}

	private bool IsMarkedRoom( AnyRoomUnit room )
	{
		// C# lock is re-entrant, so this does not block when ClearAndSortList already holds
		// m_lRoom_Mark.
		lock( m_lRoom_Mark )
		{
			return m_lRoom_Mark.Contains(room.m_RID);
		}
	}


	/// <summary>
	/// 방리스트가 갱신되었는지 확인한다.
	/// </summary>
	/// <returns>
	/// The all room refreshed.
	/// </returns>
	public bool IsAllRoomRefreshed()
	{
		return m_bRoomRefreshed;
	}
	
	/// <summary>
	/// 방리스트의 갱신 정보를 초기화 한다.
	/// </summary>
	public void InitRefreshedData()
	{
		m_bRoomRefreshed = false ;
	}

	/// <summary>
	/// 방리스트를 모두 비운다
	/// </summary>
	public void Clear()
	{
		lock( m_lRoom )
		{
			m_lRoom.Clear();
		}
	}

	/// <summary>
	/// 방
	/// </summary>
	/// <returns>
	/// The room list.
	/// </returns>
	public List<AnyRoomUnit> GetRoomList()
	{
		// This returns the list object itself, which every ClearAndSortList call rebuilds in
		// place.
		return m_lSortedRoom;
	}

	public AnyRoomUnit GetRoom( int index )
	{
		// This indexes the unsorted list, which is not the on-screen order of GetRoomList.
		return m_lRoom[index];
	}

	/// <summary>
	/// 고유 번호 RID 를 갖고 방을 얻는다.
	/// </summary>
	/// <returns>
	/// The room with RI.
	/// </returns>
	/// <param name='RID'>
	/// 방
	/// </param>
	public AnyRoomUnit GetRoomWithRID( int RID )
	{
		lock( m_lRoom )
		{
			AnyRoomUnit returnUnit = m_lRoom.Find( a => a.m_RID == RID );

			return returnUnit;
		}
	}

}
