/*
 * Holds one row of a room list: room ID, number, name, song ID and the song's title, difficulty,
 * player count and wait flag.
 */
using UnityEngine;

public class scnTUXAddOn_RoomList_DataUnit {
	
	public int m_RID;
	public int m_roomNumber;
	public string m_name = string.Empty;
	public string m_MID = string.Empty;
	public string m_musicTitle = string.Empty;
	public BMS_DIFFICULTY m_difficulty;
	public int m_numPlayer;
	
	public bool m_bWait = true;
	
	public scnTUXAddOn_RoomList_DataUnit() {
		this.m_RID = 0;
		// A new row has room number -1 and m_bWait false, overriding the field initializer's true.
		this.m_roomNumber = -1;
		this.m_name = string.Empty;
		this.m_MID = string.Empty;
		this.m_musicTitle = string.Empty;
		this.m_difficulty = BMS_DIFFICULTY.EASY;
		this.m_numPlayer = 0;
		this.m_bWait = false;
	}
	
	public void SetData(int RID, int RoomNumber, string Name, string MID, BMS_DIFFICULTY Difficulty, int NumPlayer, bool bWait)
    {
		this.m_RID = RID;
		this.m_roomNumber = RoomNumber;
		this.m_name = Name;
		this.m_MID = MID;
		
		// The title is looked up from the song ID. An unknown ID leaves the title empty.
		rsqFileMusicUnit unit = rsqFileMusicPack.I.GetMusicUnit(m_MID);
		
		if (unit != null) 
		{
			this.m_musicTitle = unit.m_title;
		}
		else 
		{
			this.m_musicTitle = string.Empty;
		}

		this.m_difficulty = Difficulty;
		this.m_numPlayer = NumPlayer;
		this.m_bWait = bWait;
    }
	

}
