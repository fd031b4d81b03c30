using UnityEngine;
using System;
using LitJson;
using System.Security.Cryptography;

public struct AVATAR_ABILITY
{
    public int m_HP_percent;
    public int m_Score_percent;
    public int m_AllComboBonus_percent;
    public int m_BoosterUseTime_percent;
    public int m_BoosterCharge_percent;

    public int m_MissGuard; // 숫자가 플러스 될때마다 MISS 판정 1건에 데미지 분산(숫자가 2이면 2건의 MISS 시 1건의 데미지, 숫자가 3이면 3건의 MISS 시 1건의 데미지)  
}

public struct AnyPacketStruct
{
    public Byte[] Packet;
    public int Offset; // where this packet starts in Packet
}
