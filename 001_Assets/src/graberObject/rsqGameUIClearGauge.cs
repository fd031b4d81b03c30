/*
 * Clamps a clear ratio to 0..1 and maps it into the minGauge..maxGauge band as a percent; with the
 * defaults, a ratio of 0.5 gives 50.
 */
using UnityEngine;

public class rsqGameUIClearGauge : rsqGameUIGaugeChargable
{
    public float minGauge = 0.1f;
    public float maxGauge = 0.9f;

    public void SetClearRatio(float ClearRatio)
    {
        if(ClearRatio < 0.0f)
            ClearRatio = 0.0f;

        if(ClearRatio > 1.0f)
            ClearRatio = 1.0f;

        SetGaugePercent(((maxGauge - minGauge) * ClearRatio + minGauge) * 100.0f);
    }
}





/* End of File */
