/*
 * Holds a room list answer as parallel arrays of MAX_ROOM_DATA slots, one slot per room, plus a
 * room count and an index. Serialization writes the count and the index, then each slot in turn
 * with all its fields together. So the wire is slot by slot even though the data is stored field
 * by field. ClearRoomData resets every slot so the same instance can be reused. Both conversions
 * catch exceptions, so a failed parse or pack leaves the object partly updated instead of
 * throwing.
 */
using System;
using UnityEngine;

public class AnyPacket_ANS__C_B__GetRoomList : AnyBasePacket
{
    /// <summary>
    /// This is the fixed slot count. Every array, the buffer size and both loops use it, so raising
    /// it grows the packet by one full slot of fields per room.
    /// </summary>
    public const int	MAX_ROOM_DATA = 4;

    /// <summary>
    /// m_nRoom is sent separately, and all four slots are always packed and parsed whatever its
    /// value.
    /// </summary>
    public int			        m_nRoom = 0;
    public int			        m_lastIndex = 0;

    public byte[]               m_roomStatus	= new byte[MAX_ROOM_DATA];
    public byte[]               m_difficulty	= new byte[MAX_ROOM_DATA];
    public short[]              m_nUser			= new short[MAX_ROOM_DATA];
    public int[]                m_RID = new int[MAX_ROOM_DATA];
    public int[]                m_roomNumber = new int[MAX_ROOM_DATA];
    public int[]                m_UID_1		= new int[MAX_ROOM_DATA];
    public int[]                m_UID_2		= new int[MAX_ROOM_DATA];
    public int[]                m_UID_3		= new int[MAX_ROOM_DATA];
    public int[]                m_UID_4		= new int[MAX_ROOM_DATA];
    public string[]             m_MID			= new string[MAX_ROOM_DATA];
    public string[]             m_roomName		= new string[MAX_ROOM_DATA];

    /// <summary>
    /// Only the string arrays need filling here, because new byte, short and int arrays already
    /// start at zero while string elements start as null.
    /// </summary>
    public AnyPacket_ANS__C_B__GetRoomList()
    {
        for (int i = 0; i < MAX_ROOM_DATA; i++)
        {
            m_MID[i] = string.Empty;
            m_roomName[i] = string.Empty;
        }
    }

    protected override void InitPacket()
    {
        m_cmd = (int)CMD.ANS__C_B__GetRoomList;
        // Each slot is SIZE_Byte*2 + SIZE_Int16 + 6*SIZE_Int32 + 64 characters. That is multiplied
        // by four slots, plus two Int32 fields for the count and the index.
        m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32
                        + SIZE_Byte * MAX_ROOM_DATA
                        + SIZE_Byte * MAX_ROOM_DATA
                        + SIZE_Int16 * MAX_ROOM_DATA
                        + SIZE_Int32 * MAX_ROOM_DATA
                        + SIZE_Int32 * MAX_ROOM_DATA
                        + SIZE_Int32 * MAX_ROOM_DATA
                        + SIZE_Int32 * MAX_ROOM_DATA
                        + SIZE_Int32 * MAX_ROOM_DATA
                        + SIZE_Int32 * MAX_ROOM_DATA
                        + SIZE_Char * MAX_ROOM_DATA * 32
                        + SIZE_Char * MAX_ROOM_DATA * 32;
        m_cmd = (int)CMD.ANS__C_B__GetRoomList;
    }

    /// <summary>
    /// Zeros the count, the index and every slot and sets the command again, so a reused instance
    /// does not carry rooms from an earlier answer into the next one.
    /// </summary>
    public void ClearRoomData()
    {
        m_cmd = (int)CMD.ANS__C_B__GetRoomList;
        m_nRoom = 0;
        m_lastIndex = 0;
        
        for (int i = 0; i < MAX_ROOM_DATA; i++)
        {
            m_roomStatus[i] = 0;
            m_difficulty[i] = 0;
            m_nUser[i] = 0;
            m_RID[i] = 0;
            m_roomNumber[i] = 0;
            m_MID[i] = string.Empty;
            m_UID_1[i] = 0;
            m_UID_2[i] = 0;
            m_UID_3[i] = 0;
            m_UID_4[i] = 0;
            m_roomName[i] = string.Empty;
        }
    }

    //****** parse packet (RecieveData -> Packet) ********
    public override void SetPacketStruct(AnyPacketStruct packetStruct)
    {
        base.SetPacketStruct(packetStruct);

        // If a read throws, the exception is dropped and the fields not yet reached keep their
        // previous values.
        try
        {
            m_nRoom		= Parse_Int32(packetStruct);
            m_lastIndex	= Parse_Int32(packetStruct);

            // Each pass reads one room's eleven fields in the same order that GetBytes writes
            // them. All four slots are read even if m_nRoom is smaller.
            for (int i = 0; i < MAX_ROOM_DATA; i++)
            {
                m_roomStatus[i]	= Parse_Byte(packetStruct);
                m_difficulty[i]	= Parse_Byte(packetStruct);
                m_nUser[i]		= Parse_Int16(packetStruct);
                m_RID[i] = Parse_Int32(packetStruct);
                m_roomNumber[i] = Parse_Int32(packetStruct);
                m_UID_1[i]		= Parse_Int32(packetStruct);
                m_UID_2[i]		= Parse_Int32(packetStruct);
                m_UID_3[i]		= Parse_Int32(packetStruct);
                m_UID_4[i]		= Parse_Int32(packetStruct);
                m_MID[i]		= Parse_String(packetStruct, 32);
                m_roomName[i]	= Parse_String(packetStruct, 32);
            }
        }
        catch (Exception)
        {
        }
    }
    

    //****** parse packet (Packet -> SendData) ********
    public override byte[] GetBytes()
    {
        // The send side works the same way: an exception stops packing, and m_buffer is returned
        // as filled so far.
        try
        {
            GetBytes_Header();
            Pack_Int32(m_nRoom);
            Pack_Int32(m_lastIndex);
            for (int i = 0; i < MAX_ROOM_DATA; i++)
            {
                Pack_Byte(m_roomStatus[i]);
                Pack_Byte(m_difficulty[i]);
                Pack_Int16(m_nUser[i]);
                Pack_Int32(m_RID[i]);
                Pack_Int32(m_roomNumber[i]);
                Pack_Int32(m_UID_1[i]);
                Pack_Int32(m_UID_2[i]);
                Pack_Int32(m_UID_3[i]);
                Pack_Int32(m_UID_4[i]);
                Pack_String(m_MID[i], 32);
                Pack_String(m_roomName[i], 32);
            }
        }
        catch (Exception)
        {
        }

        return m_buffer;
    }
}
