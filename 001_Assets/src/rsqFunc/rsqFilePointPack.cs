/*
 * Holds the in-app point products, each with a store product ID, a point amount and a price
 * string. The constructor registers eight entries from rsqDefine, then sorts them by point
 * ascending and stamps each unit with its list position. Every accessor reads by that position, so
 * indices depend on which sort ran last. SortByPoint_Decended reverses the order, and each sort
 * re-stamps the indexes.
 */
using System.Collections.Generic;
using UnityEngine;

public class rsqFilePointPack
{
    List<rsqFilePointUnit> m_lPoint = null;

    //-----------------------------------------------------------------
    rsqFilePointPack()
    {
        m_lPoint = new List<rsqFilePointUnit>();
        // Insertion order does not matter because the list is sorted right after.
        SetPointData(rsqDefine.POINT_PID_APP_STORE__ITEM_0, rsqDefine.POINT_VALUE__ITEM_0, rsqDefine.POINT_PRICE__ITEM_0);
        SetPointData(rsqDefine.POINT_PID_APP_STORE__ITEM_1, rsqDefine.POINT_VALUE__ITEM_1, rsqDefine.POINT_PRICE__ITEM_1);
        SetPointData(rsqDefine.POINT_PID_APP_STORE__ITEM_2, rsqDefine.POINT_VALUE__ITEM_2, rsqDefine.POINT_PRICE__ITEM_2);
        SetPointData(rsqDefine.POINT_PID_APP_STORE__ITEM_3, rsqDefine.POINT_VALUE__ITEM_3, rsqDefine.POINT_PRICE__ITEM_3);
        SetPointData(rsqDefine.POINT_PID_APP_STORE__ITEM_4, rsqDefine.POINT_VALUE__ITEM_4, rsqDefine.POINT_PRICE__ITEM_4);
        SetPointData(rsqDefine.POINT_PID_APP_STORE__ITEM_5, rsqDefine.POINT_VALUE__ITEM_5, rsqDefine.POINT_PRICE__ITEM_5);
        SetPointData(rsqDefine.POINT_PID_APP_STORE__ITEM_6, rsqDefine.POINT_VALUE__ITEM_6, rsqDefine.POINT_PRICE__ITEM_6);
        SetPointData(rsqDefine.POINT_PID_APP_STORE__ITEM_7, rsqDefine.POINT_VALUE__ITEM_7, rsqDefine.POINT_PRICE__ITEM_7);

        SortByPoint();
    }

    //-----------------------------------------------------------------
    static rsqFilePointPack m_instance = new rsqFilePointPack();
    static readonly object padlock = new object();

    public static rsqFilePointPack I
    {
        get
        {
            lock (padlock)
            {
                return m_instance;
            }
        }
    }

    //-----------------------------------------------------------------
    public void SetPointData(string PID_AppStore, int point, string priceCASH)
    {
        rsqFilePointUnit unit = new rsqFilePointUnit();
        unit.SetPointData(PID_AppStore, point, priceCASH);
        // Units added after construction are appended unsorted and without an index until one of
        // the sort methods runs.
        m_lPoint.Add(unit);
    }

    //---------------------------------------------------------------
    public void SortByPoint()
    {
        // List.Sort is not stable, so products with equal points may end up in either order.
        m_lPoint.Sort(delegate (rsqFilePointUnit a, rsqFilePointUnit b) { return a.GetPoint() - b.GetPoint(); });
        SetIndexes();
    }

    public void SortByPoint_Decended()
    {
        m_lPoint.Sort(delegate (rsqFilePointUnit a, rsqFilePointUnit b) { return b.GetPoint() - a.GetPoint(); });
        SetIndexes();
    }

    void SetIndexes()
    {
        for (int i = 0; i < m_lPoint.Count; ++i)
        {
            m_lPoint[i].SetIndex(i);
        }
    }

    //---------------------------------------------------------------
    public rsqFilePointUnit GetPointData(int index)
    {
        // An index outside 0 to count - 1 throws ArgumentOutOfRangeException from the list, as do
        // the accessors below.
        return m_lPoint[index];
    }

    //---------------------------------------------------------------
    public int GetNumPoint()
    {
        return m_lPoint.Count;
    }

    //---------------------------------------------------------------
    public string GetPID_InAppStore(int index)
    {
        return m_lPoint[index].GetPID_InAppStore();
    }

    //---------------------------------------------------------------
    public string GetPrice(int index)
    {
        return m_lPoint[index].GetPrice();
    }

    //---------------------------------------------------------------
    public int GetPoint(int index)
    {
        return m_lPoint[index].GetPoint();
    }
}
