/*
 * Plain record of one in-app purchase: the product and purchase IDs, the receipt text, when it
 * happened, and flags for server verification and purchase success.
 */
using UnityEngine;
using System;

public class rsqFilePurchaseLogUnit
{
    public string m_PID;
    public string m_purchaseIDX;
    public string m_Receipt;     // JSON으로 되어 있는 구매완료 후 받은 정보.
    public int m_occured_Month;
    public int m_occured_Day;
    public int m_occured_Hour;
    public int m_occured_Min;

    public bool m_bAdaptedServer;       // 구매완료 후 서버에 전송하여 검증 절차를 쉬룩하였는가?
    public bool m_bSuccessPurchase;

    public rsqFilePurchaseLogUnit()
    {
        m_PID = string.Empty;
        m_purchaseIDX = string.Empty;
        m_Receipt = string.Empty;
        // Month, day, hour and minute are read from the local clock at construction; no year is
        // stored.
        m_occured_Month = DateTime.Now.Month;
        m_occured_Day = DateTime.Now.Day;
        m_occured_Hour = DateTime.Now.Hour;
        m_occured_Min = DateTime.Now.Minute;
        m_bAdaptedServer = false;
        m_bSuccessPurchase = false;
    }
}
