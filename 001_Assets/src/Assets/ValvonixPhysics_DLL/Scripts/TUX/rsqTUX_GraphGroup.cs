/*
 * Draws a list of integer values as a line inside a four-cornered area marked by tags. SetData
 * resamples the input to numSampleData points in one of three ways: nearest-point picking, window
 * averaging, or linear interpolation. GetGraphPos then maps each point by blending the corner
 * positions by index and by value. The UI lifecycle overrides do no per-frame work, so the graph
 * changes only when SetData is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class rsqTUX_GraphGroup : rsqTUX_GroupBase
{
    private enum GRAPH_TAG_POS
    {
        Xmin_Ymin,
        Xmin_YMax,
        XMax_Ymin,
        XMax_YMax,
    }

    /// <summary>
    /// Indexed by GRAPH_TAG_POS, so it holds four tags whose world positions are the graph corners.
    /// </summary>
    public rsqTUX_Tag[] graphTagPos = new rsqTUX_Tag[(int)GRAPH_TAG_POS.XMax_YMax + 1];

    public rsqTUX_Line graphLine = null;

    public int numSampleData = 20;
    private List<int> m_lSampledData = new List<int>();

    // 그래프 데이터 설정하기
    private int m_minData;
    private int m_maxData;
    private int m_nRealData;
    public void SetData(List<int> lRealData, int minData, int maxData, bool bPointSampling)
    {
        m_lSampledData.Clear();

        m_minData = minData;
        m_maxData = maxData;

        try
        {
            m_nRealData = lRealData.Count;
            // Downsamples when there are at least twice as many values as output points, or when
            // point sampling is asked for; otherwise it interpolates. Example: 50 values with
            // numSampleData 20 gives 50 >= 40, so it downsamples.
            if (m_nRealData >= numSampleData * 2 || bPointSampling)
            {
                float fSampleStep = 0;
                int iSampleStep = 0;
                // Input values per output point, e.g. 50 / 20 = 2.5.
                float fStepCentor = ((float)m_nRealData) / numSampleData;

                // Half-width of each averaging window; a step of 2.5 gives ix = 1.
                int ix = (int)(fStepCentor * 0.5f);

                if (bPointSampling)
                {
                    m_lSampledData.Add(lRealData[0]);
                    // The first and last outputs keep the end values exactly; inner points take
                    // the rounded index, clamped to the last element.
                    for (int i = 1; i < numSampleData - 1; i++)
                    {
                        fSampleStep = i * fStepCentor;
                        iSampleStep = Math.Min((int)(fSampleStep + 0.5f), m_nRealData - 1);
                        m_lSampledData.Add(lRealData[iSampleStep]);
                    }
                    m_lSampledData.Add(lRealData[m_nRealData - 1]);
                }
                else
                {
                    int temp = 0;
                    int div = 0;
                    int total = 0;

                    for (int i = 0; i < ix; i++)
                    {
                        total += lRealData[i];
                        div++;
                    }
                    // Integer division, so averages are truncated.
                    temp = total / div;
                    m_lSampledData.Add(temp);

                    for (int i = 1; i < numSampleData - 1; i++)
                    {
                        temp = 0;
                        div = 0;
                        total = 0;

                        fSampleStep = i * fStepCentor;
                        iSampleStep = (int)(fSampleStep+0.5f);
                        // The window covers ix values on each side of the rounded center. With
                        // step 2.5 and i = 1, the center is 3 and j runs over 2 and 3.
                        for (int j = iSampleStep - ix; j < iSampleStep + ix; j++)
                        {
                            total += lRealData[j];
                            div++;
                        }
                        temp = total / div;
                        m_lSampledData.Add(temp);
                    }

                    temp = 0;
                    div = 0;
                    total = 0;

                    // The last window averages the final ix + 1 values.
                    for (int i = m_nRealData - 1 - ix; i < m_nRealData; i++)
                    {
                        total += lRealData[i];
                        div++;
                    }
                    temp = total / div;
                    m_lSampledData.Add(temp);
                }
            }
            else
            {

                float fSampleIndex = 0;
                int iIndex1 = 0;
                int iIndex2 = 0;
                float f2 = 0;
                float f1 = 0;
                float fStepCentor = ((float)m_nRealData) / numSampleData;

                m_lSampledData.Add(lRealData[0]);
                for (int i = 1; i < numSampleData - 1; i++)
                {
                    fSampleIndex = i * fStepCentor;

                    // Blends the two neighbouring values by the fractional part, e.g. index 1.5
                    // weights values 1 and 2 at 0.5 each; the Min keeps the upper neighbour in
                    // range.
                    iIndex1 = (int)fSampleIndex;
                    iIndex2 = Math.Min(iIndex1 + 1, m_nRealData - 1);

                    f2 = fSampleIndex - iIndex1;
                    f1 = 1 - f2;

                    m_lSampledData.Add((int)(lRealData[iIndex1] * f1 + lRealData[iIndex2] * f2));
                }
                m_lSampledData.Add(lRealData[m_nRealData - 1]);
            }
        }
        catch (Exception e)
        {
            // Returns before graphLine is touched, so the drawn line keeps its previous vertices.
            Debug.LogException(e);
            return;
        }

        if (graphLine != null)
        {
            // The last index is used as the divisor so x ratios run from 0 to 1.
            int xMax = m_lSampledData.Count - 1;
            rsqTUX_LineParam graphLineParam = new rsqTUX_LineParam(m_lSampledData.Count);
            for (int i = 0; i < m_lSampledData.Count; i++)
            {
                graphLineParam.SetPos(i, GetGraphPos(i, xMax, m_lSampledData[i]));
            }
            graphLine.SetVertexSetting(graphLineParam);
        }
    }

    /// <summary>
    /// Copies the array into a list and reuses the list overload.
    /// </summary>
    public void SetData(int[] lRealData, int minData, int maxData, bool bPointSampling)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < lRealData.Length; i++)
        {
            list.Add(lRealData[i]);
        }
        SetData(list, minData, maxData, bPointSampling);
    }

    private Vector3 GetGraphPos(int x, int xMax, int data)
    {
        float XRatio = ((float)x) / xMax;
        // 0 at minData and 1 at maxData; values outside that range fall outside the corner area.
        float DataRatio = ((float)(data - m_minData)) / (m_maxData - m_minData);

        // Interpolates along the bottom and top edges by x, then between those two points by the
        // value ratio.
        Vector3 vYmin = (graphTagPos[(int)GRAPH_TAG_POS.Xmin_Ymin].m_transform.position * (1.0f - XRatio) + graphTagPos[(int)GRAPH_TAG_POS.XMax_Ymin].m_transform.position * XRatio);
        Vector3 vYMax = (graphTagPos[(int)GRAPH_TAG_POS.Xmin_YMax].m_transform.position * (1.0f - XRatio) + graphTagPos[(int)GRAPH_TAG_POS.XMax_YMax].m_transform.position * XRatio);

        return (vYmin * (1.0f - DataRatio) + vYMax * DataRatio);
    }

    protected override void InitGroupBase()
    {
        base.InitGroupBase();
        AssignTransform_Force();
    }

    protected override void InitUI()
    {

    }

    protected override void InitProcessUI()
    {

    }

    protected override void ProcessUI()
    {

    }
}
