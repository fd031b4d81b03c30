using UnityEngine;
using System;
using System.Collections.Generic;

//////////////////////////////////////////////////////////////////////////
//
//	클래스명: rsqITPLTable / Non-PatternUnity
//	용도: 선형 보간법(ITPL) 테이블 구현
//
//////////////////////////////////////////////////////////////////////////
public class rsqITPLTable
{
    ///////////////////////////////////
    //  Private & Protected

    // 선형보간 테이블
    private List<rsqITPLTableItem> m_lITPL;


    ///////////////////////////////////
    //  Public

    // 생성자
    public rsqITPLTable()
    {
        // 선형보간 테이블 객체 생성
        m_lITPL = new List<rsqITPLTableItem>();
    }

    /* 선형 보간법(ITPL) 테이블에 데이터 등록 */
    public void AddITPLData(float orgCursor, float newCursor)
    {
        m_lITPL.Add(new rsqITPLTableItem(orgCursor, newCursor));
    }

    /* 선형 보간법(ITPL) 테이블 정렬 */
    public void SortITPLData()
    {
        m_lITPL.Sort(delegate(rsqITPLTableItem a, rsqITPLTableItem b)
                    {
                        if (a.m_orgItplCursor > b.m_orgItplCursor)
                        {
                            return 1;
                        }

                        if (a.m_orgItplCursor < b.m_orgItplCursor)
                        {
                            return -1;
                        }

                        return 0;
                    }
                );
    }

    /* 선형 보간법(ITPL) 테이블을 이용하여 커서 계산 */
    public float GetITPLCursor(float orgCursor)
    {
        // Takes the first entry whose original cursor is strictly above orgCursor. This assumes
        // SortITPLData ran after the last AddITPLData, so entries ascend.
        int prevIdx = -1;
        int nextIdx = -1;
        for(int i=0; i<m_lITPL.Count; i++)
        {
            if(orgCursor < m_lITPL[i].m_orgItplCursor)
            {
                nextIdx = i;
                prevIdx = i-1;
                break;
            }
        }

        // not found
        if(nextIdx < 0)
        {
            // No entry lies above orgCursor, or the table is empty. The result clamps to 1.0, not
            // to the last entry's new cursor.
            return 1.0f;
        }

        // not found
        if(prevIdx < 0)
        {
            // orgCursor lies below the first entry, so the result clamps to 0.0.
            return 0.0f;
        }

        // found
        float ratio = (orgCursor - m_lITPL[prevIdx].m_orgItplCursor) / (m_lITPL[nextIdx].m_orgItplCursor - m_lITPL[prevIdx].m_orgItplCursor);
        // With sorted entries the denominator is always positive. Example: entries (10, 0.2) and
        // (20, 0.6) with orgCursor 15 give ratio 0.5.
        return rsqFunc.Interpolation(m_lITPL[prevIdx].m_newItplCursor, m_lITPL[nextIdx].m_newItplCursor, ratio, 1.0f);
    }

    /* 선형 보간법(ITPL) 테이블 초기화 */
    public void ClearITPL() 
    {
        m_lITPL.Clear();
    }
}
