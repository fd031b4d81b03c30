/*
 * Turns the chargeable gauge into an HP bar whose color follows the HP ratio and pulses brighter
 * and back on a looping timer. SetHPValue sorts the ratio into three statuses and sets the gauge
 * as a percentage. On each status change it also restarts the pulse with a status-specific period.
 * Each live pass runs the base UV update, picks colorHP_Full, colorHP_50p or colorHP_Death from
 * rsqGameData's HP ratio, and adds the pulse brightness before calling SetColor.
 */
using UnityEngine;

//-----------------------------------------------------------------------------------------
public class rsqGameUIHPGauge : rsqGameUIGaugeChargable
{
    public      float           m_tColorLive;

    public      Color           colorHP_Full    = new Color(0f, 1.0f, 0.2f, 1f);
    public      Color           colorHP_50p     = new Color(1.0f, 1.0f, 0f, 1f);
    public      Color           colorHP_Death   = new Color(1.0f, 0f, 0f, 1f);

    public      float           colorEffectTime_Normal  = 2.0f;
    public      float           colorEffectTime_Less60  = 1.0f;
    public      float           colorEffectTime_Less30  = 0.4f;

    public      float           m_colorLiveParam        = 0.5f;
    public      float           m_tColorLiveLength      = 2.0f;

    private     Color           m_colorCur;

    private     HP_STATUS       m_HPStatus;

    protected override void st_ready()
    {
        base.st_ready();

        // When the base's first-frame flag is set, the pulse restarts with the normal period.
        if (m_bFirstFrame == true)
        {
            m_tColorLive = 0f;
            m_tColorLiveLength = colorEffectTime_Normal;
        }
    }

    protected override void st_live()
    {
        base.st_live();

        if (rsqGameData.I.GetPlay_HPRatio() > 0.6f)
        {
            m_colorCur = colorHP_Full;
        }
        else if (rsqGameData.I.GetPlay_HPRatio() > 0.3f)
        {
            m_colorCur = colorHP_50p;
        }
        else
        {
            m_colorCur = colorHP_Death;
        }

        Color tColor = m_colorCur;

        m_tColorLive += Time.deltaTime;

        // A loop rather than a single subtraction, so a frame longer than several periods still
        // leaves the timer within [0, length].
        while (m_tColorLive > m_tColorLiveLength)
        {
            m_tColorLive -= m_tColorLiveLength;
        }

        float param;

        // Brightness rises from 0 toward m_colorLiveParam over the first half of the period and
        // falls back to 0 over the second half, and the same amount is added to R, G and B.
        if (m_tColorLive < m_tColorLiveLength * 0.5f)
        {
            param = rsqFunc.Interpolation(0.0f, m_colorLiveParam, m_tColorLive, m_tColorLiveLength * 0.5f);        
        }
        else
        {
            param = rsqFunc.Interpolation(m_colorLiveParam, 0.0f, m_tColorLive - m_tColorLiveLength * 0.5f, m_tColorLiveLength * 0.5f);
        }

        tColor += new Color(param, param, param);
                
        SetColor(tColor);
    }

    public void SetHPValue(float HP_Ratio)
    {
        HP_STATUS HPstatus = HP_STATUS.NORMAL;

        // These are the same boundaries as the colors in st_live: 0.3 or less is LESS_10, up to
        // 0.6 is LESS_50, and above 0.6 is NORMAL. LESS_50 uses colorEffectTime_Less60 and LESS_10
        // uses colorEffectTime_Less30.
        if (HP_Ratio <= 0.3f)
        {
            HPstatus = HP_STATUS.LESS_10;
        }
        else if (HP_Ratio <= 0.6f)
        {
            HPstatus = HP_STATUS.LESS_50;
        }

        if (m_HPStatus != HPstatus)
        {
            m_HPStatus = HPstatus;
            m_tColorLive = 0f;

            switch (m_HPStatus)
            {
                case HP_STATUS.NORMAL:
                    {
                        m_tColorLiveLength = colorEffectTime_Normal;
                        break;
                    }
                case HP_STATUS.LESS_50:
                    {
                        m_tColorLiveLength = colorEffectTime_Less60;
                        break;
                    }
                case HP_STATUS.LESS_10:
                    {
                        m_tColorLiveLength = colorEffectTime_Less30;
                        break;
                    }
            }
        }

        // A ratio of 0.45 becomes 45 percent, stored as 4500 of 10000; a ratio of 1.0 becomes 100,
        // which is above 99.9 and so gives exactly 10000.
        SetGaugePercent(HP_Ratio * 100f);
    }
}
