/*
 * Holds one store item's app-store product ID, point amount and price text. Trailing zeros are
 * trimmed from the price when SetPointData stores it, and the list index is kept apart from the
 * reset data.
 */
using UnityEngine;

///
/// 상점에서 판매하는 리얼아이템 정보
///
public class rsqFilePointUnit
{
    public string m_PID_AppStore;
    public int m_point;
    public string m_priceCASH;
    /// <summary>
    /// Initialize does not reset this, so the index survives a reset of the point data.
    /// </summary>
    public int m_index = 0;

    public rsqFilePointUnit()
    {
        Initialize();
    }

    public void SetPointData(string PID_AppStore, int point, string priceCASH)
    {
        m_PID_AppStore = PID_AppStore;
        m_point = point;

        //앱스토어에서 가격 .00까지 붙어오는 현상 수정
        //1111.11인 경우를 잡기 위해 아래와 같이 변경
        string temp = priceCASH;
        // Scans from the last character backwards and cuts just after the first character that is
        // not '0'. For example, "1100.00" becomes "1100." and "1111.11" stays whole. Index 0 is
        // never examined, so an all-zero string such as "000" comes back unchanged. A null
        // priceCASH throws on .Length.
        for (int a = temp.Length - 1; a > 0; a--)
        {
            if (temp.Substring(a, 1) != "0")
            {
                temp = temp.Substring(0, a + 1);
                break;
            }
        }
        m_priceCASH = temp;
    }

    public void Initialize()
    {
        m_PID_AppStore = string.Empty;
        m_point = 0;
        m_priceCASH = string.Empty;
    }

    public string GetPID_InAppStore()
    {
        return m_PID_AppStore;
    }

    public string GetPrice()
    {
        return m_priceCASH;
    }

    public int GetPoint()
    {
        return m_point;
    }

    public void SetIndex(int index)
    {
        m_index = index;
    }

    public int GetIndex()
    {
        return m_index;
    }
}
