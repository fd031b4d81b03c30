/*
 * Keeps the list of skin units in a singleton and stores it in rSkinPackList.txt as one rsqScript
 * parsing unit per skin. Loading runs either in one call (Load) or over repeated calls
 * (Load_Start, then Load_Process until IsLoadComplete is true). Both paths clear the list and map
 * each parsed unit onto a new rsqFileSkinUnit through SettingToNewSkin. When the file cannot be
 * opened or holds no skins, both fall back to two built-in embedded skins and save them at once.
 * Callers then read, filter, sort and update the units in memory. Nothing reaches the file until
 * Save writes every unit with the same keys SettingToNewSkin reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class rsqFileSkinPack 
{
    // Private
    List<rsqFileSkinUnit> m_lSkin;
	/// <summary>
	/// One rsqScript instance serves every open, parse, write and close in this class, on both the
	/// load and the save paths.
	/// </summary>
	rsqScript	m_script;
	/// <summary>
	/// Reused buffer filled by GetSortedList; each call clears and refills it, so a list returned
	/// earlier changes with the next call.
	/// </summary>
	List<rsqFileSkinUnit> m_lSkin_Sorted = new List<rsqFileSkinUnit>();

	/// <summary>
	/// True once the incremental load has finished, or once the built-in defaults replaced it;
	/// IsLoadComplete reports it.
	/// </summary>
	bool m_bLoad;

    /// <summary>
    /// Private, so the only instance is the static one reached through I.
    /// </summary>
    private rsqFileSkinPack() { 
        m_bLoad = false;

        m_lSkin = new List<rsqFileSkinUnit>();
		m_script = new rsqScript();
    }

    private static rsqFileSkinPack m_instance = new rsqFileSkinPack();
    private static readonly object padlock = new object();
    /// <summary>
    /// The instance is created when the type initializes; the lock only wraps returning it.
    /// </summary>
    public static rsqFileSkinPack I
    {
        get {
            lock (padlock) {
                return m_instance;
            }
        }
    }
    
	/// <summary>
	/// Reads the whole file in one call. Open returning anything but 1 is treated as no file: the
	/// defaults are built and written, and nothing is read.
	/// </summary>
	public void Load()
	{
		if( m_script.Open(  "rSkinPackList.txt", true ) != 1 ) {
			InitSkinPack();
            Save();
			return;
		}

        Initialize();
        while( !m_script.IsEnd() ) {
			rsqFileSkinUnit pNewSkin = new rsqFileSkinUnit();

			// Each pass advances to the next parsing unit before its keys are read, so one unit
			// becomes one skin.
			m_script.NextParse();
            SettingToNewSkin( pNewSkin );

            m_lSkin.Add( pNewSkin );
		}
		m_script.Close();

        // A file that opens but holds no units still ends with the two built-in skins, which are
        // then saved.
        if( m_lSkin.Count == 0 ) {
            InitSkinPack();
            Save();
        }
	}

    /// <summary>
    /// First step of the incremental load. It must come before Load_Process, which relies on the
    /// file opened here and on m_bLoad being reset here.
    /// </summary>
    public void Load_Start()
    {
		m_bLoad = false;
		
		if( m_script.Open(  "rSkinPackList.txt", true ) != 1 ) {
			InitSkinPack();
			Save();
            m_bLoad = true;
		}

		// Only a successful open clears the list for reading; the default path has already filled
		// it.
		if( !m_bLoad ) {
        	Initialize();
		}
    }

    /// <summary>
    /// Handles at most one skin per call. It either parses the next unit, or at end of file closes
    /// the script, applies the empty-file fallback and sets m_bLoad. Once m_bLoad is true, further
    /// calls do nothing.
    /// </summary>
    public void Load_Process()
    {
		if( !m_bLoad ) {
        	if( !m_script.IsEnd() ) {
				rsqFileSkinUnit pNewSkin = new rsqFileSkinUnit();

				m_script.NextParse();
            	SettingToNewSkin( pNewSkin );

            	m_lSkin.Add( pNewSkin );
        	}
        	else {
    	    	m_script.Close();

	            if( m_lSkin.Count == 0 ) {
	                InitSkinPack();
	                Save();
				}

            	m_bLoad = true;
 	   		}
		}
    }

    public bool IsLoadComplete()
    {
        return m_bLoad;
    }

    /// <summary>
    /// Copies one parsed unit into newSkin. Every key has a default, so a missing key yields
    /// "none", 0 or false instead of failing.
    /// </summary>
    private void SettingToNewSkin( rsqFileSkinUnit newSkin )
    {
        newSkin.m_SID = m_script.GetParsedData( "sid", "none" );


        /// refresh by update
        newSkin.m_skinName  = m_script.GetParsedData( "name", "none" );
        newSkin.m_skinInfo  = m_script.GetParsedData( "info", "none" );
        newSkin.m_skinType  = m_script.GetParsedData_Int( "skinType", 0 );
        newSkin.m_order     = m_script.GetParsedData_Int( "order", 0 );
        newSkin.m_registTime = m_script.GetParsedData_Int( "tRegist", 0 );
        newSkin.m_nDownload = m_script.GetParsedData_Int( "nDownload", 0 );


        /// refresh by download non-embed
        newSkin.m_bDownload = m_script.GetParsedData_Bool( "isDown", false );
        newSkin.m_fileName  = m_script.GetParsedData( "fileName", "none" );
        newSkin.m_imgName   = m_script.GetParsedData( "imgName", "none" );


        /// refresh by purchasing
        newSkin.m_sellType  = ( CONTENT_SELL_TYPE )m_script.GetParsedData_Int( "sellType", 0 );
        newSkin.m_priceCash = m_script.GetParsedData_Int( "priceCash", 0 );
        newSkin.m_bPaid     = m_script.GetParsedData_Bool( "isPaid", false );
        newSkin.m_bEmbed    = m_script.GetParsedData_Bool( "embed", false );


        /// refresh by fileMan
        if( newSkin.m_fileName == "none" ) {
            // A skin without a file name is always treated as embedded, whatever the embed key
            // says.
            newSkin.m_bEmbed = true;
        }
        
        // Embedded skins are marked usable. m_bUsable is not among the saved keys, so it is
        // derived here on each load.
        if( newSkin.m_bEmbed ) {
            newSkin.m_bUsable = true;
        }


        /// character record
        newSkin.m_nPlay = m_script.GetParsedData_Int( "nPlay", 0 );
    }


    #region Save / Load
    /// <summary>
    /// Writes every skin as one unit, with keys matching SettingToNewSkin. An empty list writes
    /// nothing, which leaves the existing file as is. An exception closes the script and drops the
    /// rest of the write.
    /// </summary>
    public void Save()
	{
        try{
	        // num saved data must have atleast 1 unit
	        if( m_lSkin.Count == 0 )
	            return;
	
	        // opend file stream for writing
	        if( m_script.Open( "rSkinPackList.txt", false ) != 1 )
	            return;
	
	        for( int ls = 0; ls < m_lSkin.Count; ++ls ) {
	            // Clears the previous skin's keys so each written unit holds only one skin.
	            m_script.ClearParsingUnit();
	
	            m_script.AddParsingData( "sid",         m_lSkin[ls].m_SID );
	
	            m_script.AddParsingData( "name",        m_lSkin[ls].m_skinName );
	            m_script.AddParsingData( "info",        m_lSkin[ls].m_skinInfo );
	            m_script.AddParsingData( "skinType",    m_lSkin[ls].m_skinType );
	            m_script.AddParsingData( "order",       m_lSkin[ls].m_order );
	            m_script.AddParsingData( "tRegist",     m_lSkin[ls].m_registTime ); 
	            m_script.AddParsingData( "nDownload",   m_lSkin[ls].m_nDownload );
	
	            m_script.AddParsingData( "isDown",      m_lSkin[ls].m_bDownload );
	            m_script.AddParsingData( "fileName",    m_lSkin[ls].m_fileName );
	            m_script.AddParsingData( "imgName",     m_lSkin[ls].m_imgName );

	            m_script.AddParsingData( "sellType",    ( int )m_lSkin[ls].m_sellType );
	            m_script.AddParsingData( "priceCash",   m_lSkin[ls].m_priceCash );
	            m_script.AddParsingData( "isPaid",      m_lSkin[ls].m_bPaid );
	            m_script.AddParsingData( "embed",       m_lSkin[ls].m_bEmbed );
	
	            m_script.AddParsingData( "nPlay",       m_lSkin[ls].m_nPlay );
	
	            m_script.WriteParsingUnit();
	        }
	
	        m_script.Flush();
	        m_script.Close();
		}
		catch( System.Exception ) {
			m_script.Close();
		}
	}

    void Initialize()
    {
        m_lSkin.Clear();
    }
    #endregion


    /// <summary>
    /// Replaces the list with two built-in skins. Both are set embedded, so SettingToNewSkin marks
    /// them usable after a reload.
    /// </summary>
    void InitSkinPack()
    {
        Initialize();

	    rsqFileSkinUnit pNewSkin1 = new rsqFileSkinUnit();
        pNewSkin1.DownloadData( "017SIDT", "프로토타입", "개발용 스킨", 0, 0, 0, 100, 0, 0, "scnGameBase", "scnGameBase_thumb", true );
        pNewSkin1.m_bEmbed = true;
        rsqFileSkinUnit pNewSkin2 = new rsqFileSkinUnit();
        pNewSkin2.DownloadData( "018SIDT", "Space8", "우주 공간에서 펼쳐지는 리듬 향연", 0, 0, 0, 100, 0, 0, "SpaceEight", "SpaceEight_thumb", true );
        pNewSkin2.m_bEmbed = true;
	    m_lSkin.Add( pNewSkin1 );
	    m_lSkin.Add( pNewSkin2 );
    }


    #region Accssor
    // Require
    public int  GetNumSkin()
    {
        return m_lSkin.Count;
    }

    /// <summary>
    /// No bounds check: index must be in 0..GetNumSkin()-1, or List throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public rsqFileSkinUnit GetSkinUnit( int index )
    {
        return m_lSkin[index];
    }

    public rsqFileSkinUnit GetSkinUnit( string SID )
    {
        // Returns the first unit whose m_SID matches, or null.
        foreach( rsqFileSkinUnit pUnit in m_lSkin ) {
            if( pUnit.m_SID == SID )
                return pUnit;
        }
        return null;
    }

    /// <summary>
    /// Filters into the shared buffer, then sorts by m_order descending (b minus a): orders 3, 7, 5
    /// come back as 7, 5, 3. A sortWay not listed in the switch leaves the result empty. List.Sort
    /// is not stable, so units with equal order may come in any order.
    /// </summary>
    public List<rsqFileSkinUnit> GetSortedList( SKIN_SORT_WAY sortWay )
    {
        m_lSkin_Sorted.Clear();

        switch( sortWay ) {
        case SKIN_SORT_WAY.ALL:         SortList_ALL();         break;
        case SKIN_SORT_WAY.PAID_ONLY:   SortList_PAID_ONLY();   break;
        case SKIN_SORT_WAY.OWN_ONLY:    SortList_OWN_ONLY();    break;
        }
        m_lSkin_Sorted.Sort( ( rsqFileSkinUnit a, rsqFileSkinUnit b ) => {return b.m_order - a.m_order;} );

        return m_lSkin_Sorted;
    }

    /// <summary>
    /// Keeps only units whose IsUsable returns true.
    /// </summary>
    private void SortList_ALL()
    {
        foreach( rsqFileSkinUnit pUnit in m_lSkin ) {
            if( pUnit.IsUsable() ) {
                m_lSkin_Sorted.Add( pUnit );
            }
        }
    }

    /// <summary>
    /// Selects by a price above zero, not by whether the skin was bought.
    /// </summary>
    private void SortList_PAID_ONLY()
    {
        foreach( rsqFileSkinUnit pUnit in m_lSkin ) {
            if( pUnit.m_priceCash > 0 ) {
                m_lSkin_Sorted.Add( pUnit );
            } 
        }
    }

    /// <summary>
    /// Owned means bought or embedded, the same test GetNumOwnedSkin counts.
    /// </summary>
    private void SortList_OWN_ONLY()
    {
        foreach( rsqFileSkinUnit pUnit in m_lSkin ) {
            if( pUnit.m_bPaid || pUnit.m_bEmbed ) {
                m_lSkin_Sorted.Add( pUnit );
            }
        }
    }

    #endregion

    /// <summary>
    /// Same lookup as GetSkinUnit(string), but compares through GetSID; null when absent.
    /// </summary>
    public rsqFileSkinUnit GetSkin( string SID )
    {
        rsqFileSkinUnit pSkin = m_lSkin.Find( 
                delegate( rsqFileSkinUnit orgUnit )
                {
                    return (orgUnit.GetSID() == SID );
                }
        );

        return pSkin;
    }

    public int GetNumOwnedSkin()
    {
        int nSum = 0;

        foreach( rsqFileSkinUnit pSkin in m_lSkin ) {
            if( pSkin.m_bEmbed || pSkin.m_bPaid ) {
                ++nSum;
            }
        }

        return nSum;
    }

    /// <summary>
    /// The largest m_nPlay wins. The strict comparison keeps the earlier skin on ties, so plays 0,
    /// 4, 4 pick index 1. Returns null when the list is empty or every count is 0.
    /// </summary>
    public rsqFileSkinUnit GetMostPlayedSkin()
    {
        if( m_lSkin.Count > 0 ) {
            rsqFileSkinUnit pMostPlayedSkin = null;
            
            pMostPlayedSkin = m_lSkin[0];
            int nMostPlayedBar = pMostPlayedSkin.m_nPlay;


            foreach( rsqFileSkinUnit pSkin in m_lSkin ) { 
                if( pSkin.m_nPlay > nMostPlayedBar ) {
                    pMostPlayedSkin = pSkin;
                    nMostPlayedBar = pSkin.m_nPlay;
                }
            }
            
            if( nMostPlayedBar == 0 ) {
                return null;
            }

            return pMostPlayedSkin;
        }

        return null;
    }

    /// <summary>
    /// Merges a unit into the list, matched by SID. An unknown SID adds the passed object itself. A
    /// known one copies only catalogue and sale fields, keeping download state, file names, embed
    /// flag and play count. Nothing is saved here.
    /// </summary>
    public void UpdateSkinUnit( rsqFileSkinUnit skinUnit )
    {
        // 유효성 판단
        rsqFileSkinUnit pOrg = m_lSkin.Find( 
                delegate( rsqFileSkinUnit orgUnit )
                {
                    return (orgUnit.GetSID() == skinUnit.GetSID() );
                }
        );
        
        // 새로운 데이터
        if( pOrg == null ) {
            m_lSkin.Add( skinUnit );
        }
        // 데이터 갱신
        else {
            pOrg.m_skinName     = skinUnit.m_skinName;
            pOrg.m_skinInfo     = skinUnit.m_skinInfo;
            pOrg.m_skinType     = skinUnit.m_skinType;
            pOrg.m_order        = skinUnit.m_order;
            pOrg.m_registTime    = skinUnit.m_registTime;
            pOrg.m_nDownload    = skinUnit.m_nDownload;

            pOrg.m_sellType     = skinUnit.m_sellType;
            pOrg.m_priceCash    = skinUnit.m_priceCash;
            pOrg.m_bPaid        = skinUnit.m_bPaid;
        }
    }
    
    /// <summary>
    /// Adds one play to the matching skin through rsqFunc.GetSafeAdd; an unknown SID changes
    /// nothing. The count reaches the file only on Save.
    /// </summary>
    public void UpdatePlayRecord( string SID )
    {
        rsqFileSkinUnit pOrg = m_lSkin.Find( 
                delegate( rsqFileSkinUnit orgUnit )
                {
                    return (orgUnit.GetSID() == SID );
                }
        );
        
        // 그런데 없다니 이상하다
        if( pOrg != null ) {
            pOrg.m_nPlay = rsqFunc.GetSafeAdd( pOrg.m_nPlay, 1 );
        }
    }
}
