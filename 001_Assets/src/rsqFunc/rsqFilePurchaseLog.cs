/*
 * Exposes a single shared purchase-log object with load, save, query and update methods keyed by
 * the IDX string. In the code here the queries return a count of 0 and null units, and the update
 * methods change no state.
 */
using System.Collections.Generic;

public class rsqFilePurchaseLog
{
    rsqScript m_script = null;

    bool m_bLoad = false;
    /// <summary>
    /// Not read or written by any method here.
    /// </summary>
    List<rsqFilePurchaseLogUnit> m_lLog = new List<rsqFilePurchaseLogUnit>();

    //-----------------------------------------------------------------
    rsqFilePurchaseLog()
    {
    }

    //-----------------------------------------------------------------
    static rsqFilePurchaseLog m_instance = new rsqFilePurchaseLog();
    static readonly object padlock = new object();

    public static rsqFilePurchaseLog I
    {
        get
        {
            lock (padlock)
            {
                return m_instance;
            }
        }
    }

    //------------------------------------------------------------------------------
    public void Load()
    {

    }

    //-----------------------------------------------------------------
    public void Save()
    {
        
    }

    //---------------------------------------------------------------
    public int GetNumLog()
    {
        // With 0 returned, a caller looping from 0 to this count visits no units.
        return 0;        
    }

    //---------------------------------------------------------------
    public rsqFilePurchaseLogUnit GetLogUnit(int index)
    {
        // Callers receive null for any index and must handle it.
        return null;
    }

    //---------------------------------------------------------------
    public rsqFilePurchaseLogUnit GetLogUnit(string IDX)
    {
        // Lookup by IDX likewise returns null for any value.
        return null;        
    }

    //---------------------------------------------------------------
    public void AddLog(string PID, string IDX, string Receipt)
    {
        
    }

    //---------------------------------------------------------------
    public void SetReceipt(string IDX, string Receipt)
    {
        
    }

    //---------------------------------------------------------------
    public void SetSuccessPurchaseInIAP(string IDX)
    {
        
    }

    //---------------------------------------------------------------
    public void SetAdaptedToServer(string IDX)
    {
        
    }
    
    //---------------------------------------------------------------
    public void ClearCompletedLog()
    {
        
    }
}
