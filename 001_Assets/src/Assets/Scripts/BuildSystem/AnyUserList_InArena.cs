using System;
using System.Collections.Generic;

/// <summary>
/// 인게임 아레나에 들어간 유저의 정보.
/// </summary>
public class AnyUser_InArena
{
	public int						UID ;
	public bool						bLive ;
	public string					NickName 		= string.Empty ;
	public int						Level			= 1;
	
	public int						Score;			// Score = note exact 만큼 증가, Stage가 Sync 될때, 실제 점수로 전환한다.

	public PLAY_RANK				Rank 			= PLAY_RANK.F;
	public int						ComboRate ;
	
	public List<int>				m_lScore		= new List<int>() ;			///< 점수 기록

	public	int						UserNumber;			// 크기 비교용
	public int						CharacterCode ;		// 공격력, 방어력, 특수스킬에 사용하는 Code

	public	bool					bUpdate ;
	public	bool					bReady ;
	
	public AnyUser_InArena()
	{
		UserNumber = 0;

		Clear();
	}

	public void Clear()
	{
		UID = 0;
		bLive = false;
		Score = 0;
		CharacterCode = 0;
		Level = 1;

		NickName = string.Empty;
		bReady = false;
		
		Rank			= PLAY_RANK.F;
		ComboRate 		= 0;
		
		m_lScore.Clear();
	}

	// 실행전, 플레이 데이터를 초기화 한다.
	public void InitPlayRecord()
	{
		if( bLive == true )
		{
			Score = 0;
		}
		else
		{
			// A user who is not live starts at -1, below every live user's 0, so empty slots rank
			// last when scores are sorted.
			Score = -1;
		}
		
		Rank			= PLAY_RANK.F;
		ComboRate 		= 0;
		
		lock( m_lScore )
		{
			m_lScore.Clear();
		}
	}

	// 실행전, Ready 상태 초기화 한다.
	public void InitReady()
	{
		bReady = false;
	}

	public bool IsHost
	{
		get
		{
			// Slot 0 is the host slot, but an empty slot 0 is never the host.
			return UserNumber == 0 && bLive == true;
		}
	}
	
	public List<int>	GetScoreRecordList()
	{
		return m_lScore;
	}
}

/// <summary>
/// The ingame user list.
/// </summary>
public class AnyUserList_InArena
{
	/// <summary>
	/// There are four fixed slots, and a user's UserNumber is its index here. The constructor sets
	/// it once and SetUser indexes by it.
	/// </summary>
	private AnyUser_InArena[]	m_lUser		= new AnyUser_InArena[4] ;	
	private AnyUser_InArena[]	m_lSotedUser = new AnyUser_InArena[4];		// 점수 순으로 정렬된 유저 리스트

	private AnyUserList_InArena()
	{
		for( int i=0; i<m_lUser.Length; i++ )
		{
			m_lUser[i] = new AnyUser_InArena();
			m_lUser[i].UserNumber = i;
			// The sorted view holds the same objects as m_lUser, so a change to a user shows in
			// both arrays.
			m_lSotedUser[i] = m_lUser[i];
		}
	}

	/// <summary>
	/// The m_instance.
	/// </summary>
	private static AnyUserList_InArena m_instance = new AnyUserList_InArena();
	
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
	public static AnyUserList_InArena I
	{
		get
		{
			lock (padlock)
			{
				return m_instance;
			}
		}
	}

	/// <summary>
	/// 고유 UID로 Live인 User를 찾는다.
	/// </summary>
	/// <returns>
	/// The user_ with UI.
	/// </returns>
	/// <param name='UID'>
	/// UI.
	/// </param>
	public AnyUser_InArena GetUser_WithUID( int UID )
	{
		for( int i=0; i<4; i++ )
		{
			if( m_lUser[i].bLive == true && m_lUser[i].UID == UID )
			{
				return m_lUser[i];
			}
		}

		return null;
	}

	/// <summary>
	/// 유저를 얻는다.
	/// </summary>
	/// <returns>
	/// The user.
	/// </returns>
	/// <param name='index'>
	/// Index.
	/// </param>
	public AnyUser_InArena GetUser( int index )
	{
		return m_lUser[index];
	}

	public int COUNT_LIVE
	{
		get
		{
			int count =0;
			for( int i=0; i<4; i++ )
			{
				if( m_lUser[i].bLive == true )
				{
					count++;
				}
			}
			return count;
		}
	}
	
	public void SetUserScoreWithUID( int UID, int Score )
	{
		for( int i=0; i<4; i++ )
		{
			if( m_lUser[i].bLive == true && m_lUser[i].UID == UID )
			{
				// Scores only rise. A lower score for the UID is neither stored nor added to the
				// record list, and the loop goes on to the next slot.
				if( Score >= m_lUser[i].Score )
				{
					m_lUser[i].Score = Score;
					
					m_lUser[i].m_lScore.Add( Score );
					break;
				}
			}
		}
	}
	
	public void Sort()
	{
		for( int i=0; i<4; i++ )
		{
			m_lSotedUser[i] = m_lUser[i];
		}

		AnyUser_InArena	temp;
		int				tmpScore = 0;
		
		// This orders the sorted view by Score, highest first, by swapping any higher score into
		// position i. m_lUser keeps slot order.
		for( int i=0; i<3; i++ )
		{
			tmpScore = m_lSotedUser[i].Score;
		
			for( int j=i+1; j<4; j++ )
			{
				if( m_lSotedUser[j].Score > tmpScore )
				{
					tmpScore = m_lSotedUser[j].Score;
					
					temp = m_lSotedUser[i];
					m_lSotedUser[i] = m_lSotedUser[j];
					m_lSotedUser[j] = temp;
				}
			}
		}
	}

	public AnyUser_InArena[] GetSortedUserList()
	{
		return m_lSotedUser;
	}


	public void SetUser(	int UID, int UserNumber, int CharacterCode, 
							int Level, string NickName )
	{
		// UserNumber must be 0 to 3, otherwise this throws IndexOutOfRangeException.
		m_lUser[UserNumber].UID = UID;
		m_lUser[UserNumber].bLive = true;
		m_lUser[UserNumber].Score = 0;
		m_lUser[UserNumber].CharacterCode = CharacterCode;
		m_lUser[UserNumber].Level = Level;
		m_lUser[UserNumber].NickName = NickName;
		// bUpdate marks the slot as refreshed, so RemoveUser_NotUpdated keeps it after
		// ReadyToRefreshUsers has reset the flags.
		m_lUser[UserNumber].bUpdate = true;
	}
	
	public void Clear()
	{
		for( int i=0; i<m_lUser.Length; i++ )
		{
			m_lUser[i].Clear();
		}
	}

	public void InitReadySync()
	{
		for( int i=0; i<m_lUser.Length; i++ )
		{
			m_lUser[i].InitReady();
		}
	}

	public void InitPlayRecord()
	{
		for( int i=0; i<m_lUser.Length; i++ )
		{
			m_lUser[i].InitPlayRecord();
			m_lSotedUser[i] = m_lUser[i];
		}
	}
	
	public void RemoveUser( int index )
	{
		m_lUser[index].Clear();
	}
	
	public void RemoveUser_WithUID( int UID )
	{
		for( int i=0; i<4; i++ )
		{
			// This matches on UID without checking bLive, and only the first matching slot is
			// cleared.
			if( m_lUser[i].UID == UID )
			{
				m_lUser[i].Clear();
				break;
			}
		}
	}
	
	public void RemoveUser_NotUpdated()
	{
		for( int i=0; i<4; i++ )
		{
			// Run this after ReadyToRefreshUsers and the SetUser calls of one refresh: every slot
			// not set again in between is cleared.
			if( m_lUser[i].bUpdate == false )
			{
				m_lUser[i].Clear();
			}
		}
	}

	public void ReadyToRefreshUsers()
	{
		for( int i=0; i<4; i++ )
		{
			m_lUser[i].bUpdate = false;
		}
	}

}
