/*
 * Shows the HP gauge plus warning meshes that blink between two colors when HP falls. SetHPvalue
 * forwards the ratio to the gauge and reacts only when the status changes. For NORMAL it hides the
 * meshes. Otherwise it shows them with the warning or die color pair and period and restarts the
 * blink timer. While the update flag is set, each live pass drives the color blend along a sine
 * wave.
 */
using UnityEngine;

//-----------------------------------------------------------------------------------------
public class rsqGameUIHPGroup : rsqUnity
{
    private enum STATE
    {
        ST_LIVE,
    }

    public      rsqGameUIHPGauge    gauge;
    public      rsqMeshController[] warningMesh;

    public      Color[]             color_Warning = new Color[2];
    public      Color[]             color_Die     = new Color[2];

    public      float               timeWarning = 0.7f;
    public      float               timeDie     = 0.4f;

    private     HP_STATUS           m_HPStatus;

    /// <summary>
    /// The blink timer and its period; the period comes from timeWarning or timeDie when the status
    /// changes.
    /// </summary>
    private     float               m_tWarningAni;
    private     float               m_tWarningAni_Length;

    private     bool                m_bUpdateWarningMesh;

    private     Color[]             m_colorWarinig = new Color[2];
    // tItp : timing intepolation value
    private     float               m_tItpWarning;

    protected override void Initialize()
    {
        AddState((int)STATE.ST_LIVE,  new STATE_FUNC(st_live));
        SetStartState((int)STATE.ST_LIVE);
    }

    private void st_ready()
    {
        for (int i = 0; i < warningMesh.Length; i++)
        {
            warningMesh[i].Hide();
        }

        m_bUpdateWarningMesh = false;

        ChangeObjState((int)STATE.ST_LIVE);
    }

    private void st_live()
    {
        if (m_bUpdateWarningMesh == true)
        {
            m_tWarningAni += Time.deltaTime;

            // A single subtraction keeps the timer near one period, and the sine below is
            // periodic, so any leftover overshoot still gives a valid phase.
            if (m_tWarningAni > m_tWarningAni_Length)
            {
                m_tWarningAni -= m_tWarningAni_Length;
            }

            // The sine over one period is shifted from [-1, 1] to [0, 1]. The blend starts at 0.5
            // when the timer restarts, reaches 1 at a quarter period (about 0.175 s with
            // timeWarning 0.7) and 0 at three quarters.
            m_tItpWarning = Mathf.Sin(m_tWarningAni / m_tWarningAni_Length * 2f * Mathf.PI);
            m_tItpWarning = (m_tItpWarning * 0.5f) + 0.5f;

            for (int i = 0; i < warningMesh.Length; i++)
            {
                // Every mesh gets the same blend of the two stored colors, weighted by the sine
                // value against a length of 1.
                warningMesh[i].SetColor(rsqFunc.Interpolation(m_colorWarinig[0], m_colorWarinig[1], m_tItpWarning, 1.0f));
            }
        }
    }

    public void SetHPvalue(float HPRatio)
    {
        gauge.SetHPValue(HPRatio);

        HP_STATUS HPstatus = HP_STATUS.NORMAL;

        if (HPRatio <= 0.3f)
        {
            HPstatus = HP_STATUS.LESS_10;
        }
        else if (HPRatio <= 0.6f)
        {
            HPstatus = HP_STATUS.LESS_50;
        }

        // Meshes and timers are touched only on a status change, so repeated calls within one band
        // keep the blink running without restarts. A drop from LESS_50 to LESS_10 swaps in the die
        // period and colors.
        if (m_HPStatus != HPstatus)
        {
            m_HPStatus = HPstatus;

            switch (m_HPStatus)
            {
                case HP_STATUS.NORMAL:
                    {
                        for (int i = 0; i < warningMesh.Length; i++)
                        {
                            warningMesh[i].Hide();
                        }

                        m_bUpdateWarningMesh    = false;

                        break;
                    }
                case HP_STATUS.LESS_50:
                    {
                        for (int i = 0; i < warningMesh.Length; i++)
                        {
                            warningMesh[i].Show();
                        }

                        m_tWarningAni               = 0.0f;
                        m_tWarningAni_Length        = timeWarning;

                        m_colorWarinig[0]           = color_Warning[0];
                        m_colorWarinig[1]           = color_Warning[1];

                        m_bUpdateWarningMesh        = true;

                        break;
                    }

                case HP_STATUS.LESS_10:
                    {
                        for (int i = 0; i < warningMesh.Length; i++)
                        {
                            warningMesh[i].Show();
                        }

                        m_tWarningAni               = 0.0f;
                        m_tWarningAni_Length        = timeDie;

                        m_colorWarinig[0]           = color_Die[0];
                        m_colorWarinig[1]           = color_Die[1];

                        m_bUpdateWarningMesh        = true;

                        break;
                    }
            }
        }
    }
}
