/*
 * Holds the device-wide settings in an eagerly created singleton and stores them as a single
 * parsing unit in rSystem.txt through rsqScript. The settings are volumes, vibration, boost
 * sensitivity, quality, touch sound, language, game-center flags, CPU core count and a generated
 * device id. The constructor seeds defaults from the OS language and processor count. Load then
 * overwrites them from the file. If the file cannot be opened, Load treats the run as a first
 * launch, builds fresh defaults with a new id and writes them back. Whenever Load reads or creates
 * an id, it passes it to rsqApplication.I.SetDeviceID. Setters change memory only, and Save writes
 * the same keys Load reads.
 */
using System;
using UnityEngine;

public class rsqFileSystem {
    // Private
	rsqScript              m_script;
    /// <summary>
    /// Set by Load only after the file was read or the first-launch defaults were saved; it stays
    /// false when Load throws.
    /// </summary>
    bool                   m_bLoad;

    /// <summary>
    /// Version string whose digit characters GetServicedAppVer_Int reads; "-v0.00" before Load,
    /// "v100" after a first launch.
    /// </summary>
    string                 m_servicedAppVer = string.Empty;
    /// <summary>
    /// Device id: "none" until Load reads one or CreateUDID builds it.
    /// </summary>
    string                 m_udid;
    /// <summary>
    /// Volumes are whole percentages, held within 0..100 by the setters; the float getters scale
    /// them to 0..1.
    /// </summary>
    int                    m_bgmVolume;
    int                    m_fxVolume;
    bool                   m_bVibrate;
    BOOST_SENSIBILITY      m_boostSenseValue;
    bool                   m_bGameCenterConnectedForcely;
    bool                   m_bGameCenterAuthentication;
    string                 m_deviceName;

    GAME_QUALITY_OPT       m_gameQuality;
    TOUCH_SOUND_TYPE       m_touchSoundType;
    LOCALIZATION_TYPE      m_localization;
    /// <summary>
    /// Language reported by the system, kept apart from m_localization, the language in use;
    /// SetSystemLocalization decides when one overwrites the other.
    /// </summary>
    LOCALIZATION_TYPE      m_systemLocalization;

    /// <summary>
    /// Starts at 1, then replaced by SystemInfo.processorCount in the constructor or by the saved
    /// value.
    /// </summary>
    int                    m_nCore = 1;
    bool                   m_bOptimusPhone;

    /// <summary>
    /// True only when Load found no file; then every SetSystemLocalization call also sets
    /// m_localization.
    /// </summary>
    bool                   m_bFirstLoading;
    bool                   m_bScreenEffect = true;

    /// <summary>
    /// Seeds the in-memory defaults used before any Load. The language pair follows the OS
    /// language: Korean, or else US.
    /// </summary>
    private rsqFileSystem() {
        m_servicedAppVer    = "-v0.00";
        m_udid              = "none";
        m_bgmVolume         = 100;
        m_fxVolume          = 100;
        m_bVibrate          = false;
        m_gameQuality       = GAME_QUALITY_OPT.LOW;
        m_touchSoundType    = TOUCH_SOUND_TYPE.CUBE_A;
        m_boostSenseValue     = BOOST_SENSIBILITY.SENSITIVE;
        m_bFirstLoading     = false;
        m_deviceName        = "TestDevice";
        m_bGameCenterConnectedForcely = false;
        m_bGameCenterAuthentication = false;

        // set system locale
        if( Application.systemLanguage == SystemLanguage.Korean ) {
            m_localization = LOCALIZATION_TYPE.KOREA;
            m_systemLocalization = LOCALIZATION_TYPE.KOREA;
        }
        else {
            m_localization = LOCALIZATION_TYPE.US;
            m_systemLocalization = LOCALIZATION_TYPE.US;
        }

        // save optimus info
        m_nCore = SystemInfo.processorCount;
        m_bOptimusPhone = false;
        m_bScreenEffect = true;

        m_script = new rsqScript();
    }

    private static rsqFileSystem m_instance = new rsqFileSystem();
    private static readonly object padlock = new object();
    /// <summary>
    /// The instance is built at type initialization; the lock only wraps returning it.
    /// </summary>
    public static rsqFileSystem I {
        get {
            lock (padlock) {
                return m_instance;
            }
        }
    }

    #region Save / Load
    public void Load()
    {
        try {
            // opend file stream for reading
            if( m_script.Open(  "rSystem.txt", true ) != 1 ) {
                // Any Open result other than 1 is treated as a missing file. The run counts as a
                // first launch, defaults and a new id are created, registered and saved, and the
                // load is marked done.
                m_bFirstLoading = true;
                InitSystemData();
        
                rsqApplication.I.SetDeviceID( m_udid );
        
                Save();
                m_bLoad = true;
                return;
            }
        

            // parsing script file
            if( !m_script.IsEnd() ) {
                // Only the first parsing unit is read, since Save writes a single unit. Each key
                // falls back to a default when absent.
                m_script.NextParse();
        
                m_servicedAppVer = m_script.GetParsedData( "sAppVer", "v0.00" );
                
                m_udid              = m_script.GetParsedData( "uniqueDID", "FileErroredDID" );
                m_bgmVolume         = m_script.GetParsedData_Int( "bgm", 100 );
                m_fxVolume          = m_script.GetParsedData_Int( "fx", 100 );
                m_bVibrate          = m_script.GetParsedData_Bool( "vib", false );
                m_boostSenseValue   = ( BOOST_SENSIBILITY )m_script.GetParsedData_Int( "boostSenseValue", 0 );
                m_bGameCenterConnectedForcely   = m_script.GetParsedData_Bool( "gcForce", false );
                m_bGameCenterAuthentication     = m_script.GetParsedData_Bool( "gcAuth", false );
                m_deviceName        = m_script.GetParsedData( "deviceName", "TestDevice" );
                m_localization      = ( LOCALIZATION_TYPE )m_script.GetParsedData_Int( "localization", 0 );
                m_systemLocalization = ( LOCALIZATION_TYPE )m_script.GetParsedData_Int( "syslocalization", 0 );
                m_touchSoundType    = ( TOUCH_SOUND_TYPE )m_script.GetParsedData_Int( "touchSoundType", 0 );
                m_gameQuality       = ( GAME_QUALITY_OPT )m_script.GetParsedData_Int( "gameQuality", 1 );
                
                // for optimus phone
                m_nCore             = m_script.GetParsedData_Int( "cpu_Core", 1 );
                m_bOptimusPhone     = m_script.GetParsedData_Bool( "isOptimus", false );
                m_bScreenEffect     = m_script.GetParsedData_Bool( "isScreenEffect", true );
        
                // The fallback value marks a missing uniqueDID key, and a new id is generated
                // then. It stays in memory only until the next Save.
                if( m_udid == "FileErroredDID" ) {
                    CreateUDID();
                }

                rsqApplication.I.SetDeviceID( m_udid );
            }
        

            // Set before Close, so a throw anywhere above leaves m_bLoad false; the catch only
            // closes the script.
            m_bLoad = true;
            m_script.Close();
        }
        catch( System.Exception ) {
            m_script.Close();
        }
    }

    /// <summary>
    /// Writes all settings as one unit with the keys Load reads. A failed open returns without
    /// writing, and an exception only closes the script.
    /// </summary>
    public void Save()
    {
        try {
            // opend file stream for writing
            if( m_script.Open(  "rSystem.txt", false ) != 1 )
                return;
        
            m_script.ClearParsingUnit();
            
            m_script.AddParsingData( "sAppVer", m_servicedAppVer );
            m_script.AddParsingData( "uniqueDID", m_udid );
            m_script.AddParsingData( "bgm", m_bgmVolume );
            m_script.AddParsingData( "fx", m_fxVolume );
            m_script.AddParsingData( "vib", m_bVibrate );
            m_script.AddParsingData( "boostSenseValue", ( int )m_boostSenseValue );
            m_script.AddParsingData( "gcForce", m_bGameCenterConnectedForcely );
            m_script.AddParsingData( "gcAuth", m_bGameCenterAuthentication );
            m_script.AddParsingData( "deviceName", m_deviceName );
            m_script.AddParsingData( "localization", ( int )m_localization );
            m_script.AddParsingData( "syslocalization", ( int )m_systemLocalization );
            m_script.AddParsingData( "touchSoundType", ( int )m_touchSoundType );
            m_script.AddParsingData( "gameQuality", ( int )m_gameQuality );
            m_script.AddParsingData( "cpu_Core", m_nCore );
            m_script.AddParsingData( "isOptimus", m_bOptimusPhone );
            m_script.AddParsingData( "isScreenEffect", m_bScreenEffect );
        
            m_script.WriteParsingUnit();
        
            m_script.Flush();
            m_script.Close();
        }
        catch( System.Exception ) {
            m_script.Close();
        }
    }

    /// <summary>
    /// Defaults for a first launch, including a new device id. Unlike the constructor, it sets
    /// m_localization to KOREA whatever the OS language and leaves m_systemLocalization unchanged.
    /// </summary>
    void InitSystemData()
    {
        CreateUDID();

        m_servicedAppVer    = "v100";
        
        m_bgmVolume         = 100;
        m_fxVolume          = 100;
        m_bVibrate          = false;
        if( rsqDefine.IS_HD_RESOLUTION ) {
            m_gameQuality   = GAME_QUALITY_OPT.HIGH;
        }
        else {
            m_gameQuality   = GAME_QUALITY_OPT.HIGH;
        }
        m_touchSoundType    = TOUCH_SOUND_TYPE.NONE;
        if( rsqDefine.IS_HD_RESOLUTION ) {
            m_gameQuality   = GAME_QUALITY_OPT.HIGH;
        }
        else {
            m_gameQuality   = GAME_QUALITY_OPT.HIGH;
        }
        m_boostSenseValue     = BOOST_SENSIBILITY.SENSITIVE;
        m_deviceName        = "TestDevice";
        m_localization      = LOCALIZATION_TYPE.KOREA;
        
        // save optimus info
        m_nCore = SystemInfo.processorCount;
        m_bOptimusPhone = false;
        m_bScreenEffect = true;
    }
    #endregion

    #region Accessor
    public bool IsLoad()
    {
        return m_bLoad;
    }

    public float GetBGMVolume()
    {
        // Clamps to 0..1: a stored 55 returns 0.55, and 150 returns 1.0.
        if( m_bgmVolume >= 100 )    return 1.0f;
        if( m_bgmVolume <= 0 )      return 0.0f;

        return ( ( float )m_bgmVolume / 100.0f );
    }

    public float GetFXVolume()
    {
        if( m_fxVolume >= 100 )     return 1.0f;
        if( m_fxVolume <= 0 )       return 0.0f;

        return ( ( float )m_fxVolume / 100.0f );
    }

    public int GetBGMVolume_Percent()
    {
        return m_bgmVolume;
    }

    public int GetFXVolume_Percent()
    {
        return m_fxVolume;
    }

    public bool IsVibrate()
    {
        return m_bVibrate;
    }

    public bool IsEffect()
    {
        // Effects are on for any quality other than LOW and MID.
        if( m_gameQuality == GAME_QUALITY_OPT.LOW ||
            m_gameQuality == GAME_QUALITY_OPT.MID )
            return false;

        return true;
    }

    public bool IsVibrate_WithoutOpt()
    {
        return m_bVibrate;
    }

    public bool IsEffect_WithoutOpt()
    {
        return true;
    }

    public BOOST_SENSIBILITY GetBoostSenseValue()
    {
        return m_boostSenseValue;
    }

    public float GetBoostSense_Float()
    {
        // Only SENSITIVE shifts the value, by -0.3. NORMAL, AUTO and any other value give 0.
        switch( m_boostSenseValue ) {
        case BOOST_SENSIBILITY.SENSITIVE:   return -0.3f;
        case BOOST_SENSIBILITY.NORMAL:      return 0.0f;
        case BOOST_SENSIBILITY.AUTO:        return 0.0f;
        }
        return 0.0f;
    }

    public void SetBoostSenseValue( BOOST_SENSIBILITY boostSenseValue )
    {
        m_boostSenseValue = boostSenseValue;
    }

    public void SetBGMVolume( float percent )
    {
        // Out-of-range values clamp to 0 or 100, and the cast truncates, so 55.9 stores 55.
        if( percent > 100.0f )   m_bgmVolume = 100;
        else if( percent < 0.0f )       m_bgmVolume = 0;
        else                            m_bgmVolume = ( int )percent;
    }

    public void SetFXVolume( float percent )
    {
        if( percent > 100.0f )   m_fxVolume = 100;
        else if( percent < 0.0f )       m_fxVolume = 0;
        else                            m_fxVolume = ( int )percent;
    }

    public void SetVibrate( bool bVibrate )
    {
        m_bVibrate = bVibrate;
    }

    public string GetUDID()
    {
        return m_udid;
    }

    public void SetServicedAppVer( string appVer )
    {
        m_servicedAppVer = appVer;
    }

    public string GetServicedAppVer()
    {
        return m_servicedAppVer;
    }

    /// <summary>
    /// Builds an int from the version's digit characters in order, skipping all others. Each digit
    /// is added and the total multiplied by 10; the final division removes the extra factor.
    /// "v1.2.3" gives 10, 120, 1230, then 123; "-v0.00" gives 0.
    /// </summary>
    public int GetServicedAppVer_Int()
    {
        string str = string.Empty;
        int num = 0;

        for( int ls = 0; ls < m_servicedAppVer.Length; ++ls ) {
            str = m_servicedAppVer.Substring( ls, 1 );

            if( str == "1" ||
                str == "2" ||
                str == "3" ||
                str == "4" ||
                str == "5" ||
                str == "6" ||
                str == "7" ||
                str == "8" ||
                str == "9" ||
                str == "0" )
            {
                num += int.Parse( str );
                num *= 10;
            }
        }

        num /= 10;

        return num;
    }

    public int GetClientAppVer_Int()
    {
        string str = string.Empty;
        // The client version is fixed to "v100", so the same digit walk always returns 100.
        string strAppver = "v100";
    
        int num = 0;

        for( int ls = 0; ls < strAppver.Length; ++ls ) {
            str =  strAppver.Substring( ls, 1 );

            if( str == "1" ||
                str == "2" ||
                str == "3" ||
                str == "4" ||
                str == "5" ||
                str == "6" ||
                str == "7" ||
                str == "8" ||
                str == "9" ||
                str == "0" )
            {
                num += int.Parse( str );
                num *= 10;
            }
        }

        num /= 10;

        return num;
    }

    public void SetGameCenterConnectForcely()
    {
        m_bGameCenterConnectedForcely = true;
    }

    public void SetGameCenterAuthticated( bool bComplete )
    {
        m_bGameCenterAuthentication = true;
    }

    public bool IsGameCenterConnectedForcely()
    {
        return m_bGameCenterConnectedForcely;
    }

    public bool IsGameCenterAuthenticated()
    {
        return m_bGameCenterAuthentication;
    }

    public void SetLocalization( LOCALIZATION_TYPE localization )
    {
        m_localization = localization;
    }

    public LOCALIZATION_TYPE GetLocalization()
    {
        return m_localization;
    }
    
    public void SetSystemLocalization( LOCALIZATION_TYPE localization )
    {
        // m_localization follows the new system language on a first launch or when it differs from
        // the stored one; otherwise the language already chosen is kept.
        bool bDiff = !( m_systemLocalization == localization );
        m_systemLocalization = localization;

        if( m_bFirstLoading || bDiff ) {
            m_localization = m_systemLocalization;
        }
    }
    
    public LOCALIZATION_TYPE GetSystemLocalization()
    {
        return m_systemLocalization;
    }

    public void SetDeviceName( string deviceName )
    {
        m_deviceName = deviceName;
    }

    public string GetDeviceName()
    {
        return m_deviceName;
    }

    /// <summary>
    /// Stores the id and forwards it to rsqApplication; it reaches the file only on Save.
    /// </summary>
    public void SetDeviceID( string DID )
    {
        m_udid = DID;
        rsqApplication.I.SetDeviceID( m_udid );
    }

    public void SetGameQuality( GAME_QUALITY_OPT qualityOpt )
    {
        m_gameQuality = qualityOpt;
    }

    public GAME_QUALITY_OPT GetGameQuality()
    {
        return m_gameQuality;
    }

    public void SetTouchSound( TOUCH_SOUND_TYPE soundType )
    {
        m_touchSoundType = soundType;
    }

    public void SetCPUCore( int nCore )
    {
        m_nCore = nCore;
    }

    public void SetOptimusPhone( bool isOptimus )
    {
        m_bOptimusPhone = isOptimus;
    }

    public void SetScreenEffect( bool isScreenEffect )
    {
        m_bScreenEffect = isScreenEffect;
    }

    public int GetNumCPUCore()
    {
        return m_nCore;
    }

    public bool IsOptimusPhone()
    {
        return m_bOptimusPhone;
    }

    public bool IsScreenEffectUsable()
    {
        return m_bScreenEffect;
    }

    public TOUCH_SOUND_TYPE GetTouchSoundType()
    {
        return m_touchSoundType;
    }
    #endregion
    #region GENERATE AVAILABLE UDID
    /// <summary>
    /// Builds a 26-character id from random two-digit numbers, month, year, HHmmss time, day and
    /// two fixed pairs. It then randomly turns some inner digits into letters and stores the result
    /// only in m_udid.
    /// </summary>
    private void CreateUDID()
    {
        int nSec = DateTime.Now.Second;
        int nMin = DateTime.Now.Minute;
        int nHour = DateTime.Now.Hour;
        int nDay = DateTime.Now.Day;
        int nMon = DateTime.Now.Month;
        int nYear = DateTime.Now.Year;

        // strSec collects the time as zero-padded HHmmss.
        string strSec;
        if( nHour < 10 )    strSec = "0" + nHour;
        else                strSec = string.Empty + nHour;

        if( nMin < 10 )     strSec += "0" + nMin;
        else                strSec += nMin;

        if( nSec < 10 )     strSec += "0" + nSec;
        else                strSec += nSec;


        
        string strDay;
        if( nDay < 10 )     strDay = "0" + nDay;
        else                strDay = string.Empty + nDay;

        string strMon;
        if( nMon < 10 )     strMon = "0" + nMon;
        else                strMon = string.Empty + nMon;

        string strYear;
        // Current years have four digits and are appended unpadded.
        if( nYear < 10 )    strYear = "0" + nYear;
        else                strYear = string.Empty + nYear;



        string strRan0;
        // Random.Range with int bounds excludes the upper bound, giving 0..98, padded to two
        // digits.
        int num2 = UnityEngine.Random.Range( 0, 99 );
        if( num2 < 10 )     strRan0 = "0" + num2;
        else                strRan0 = string.Empty + num2;

        string strRan1;
        num2 = UnityEngine.Random.Range( 0, 99 );
        if( num2 < 10 )     strRan1 = "0" + num2;
        else                strRan1 = string.Empty + num2;

        string strRan2;
        num2 = UnityEngine.Random.Range( 0, 99 );
        if( num2 < 10 )     strRan2 = "0" + num2;
        else                strRan2 = string.Empty + num2;

        string strRan3;
        num2 = UnityEngine.Random.Range( 0, 99 );
        if( num2 < 10 )     strRan3 = "0" + num2;
        else                strRan3 = string.Empty + num2;



        string strConA = "37";
        string strConB = "19";

        strConA = "17";
        strConB = "90";

        // Segment lengths 2+2+2+2+4+2+6+2+2+2 give 26 characters.
        string udidBase = strRan0 + strMon + strConA + strRan1 + strYear + strRan2 + strSec + strConB + strDay + strRan3;

        // Visits positions 1 to length-2, each with a 50% chance. The chosen character is replaced
        // by the letter indexed by (three-digit window centred on it + 100) % 26: window 123 gives
        // 223 % 26 = 15. The string is updated in place, so a window already holding a letter
        // makes int.Parse throw, and the catch leaves that position unchanged. The length never
        // changes, since one character replaces one.
        for( int ls = 1; ls < ( udidBase.Length - 1 ); ++ls ) {
            if( UnityEngine.Random.Range( 0, 100 ) < 50 ) {
                string p1 = udidBase.Substring( 0, ls );
                string p2 = udidBase.Substring( ls, 1 );
                string p3 = udidBase.Substring( ls + 1 );

                try{
                    int nLim = int.Parse( udidBase.Substring( ls - 1, 3 ) );
                    switch( ( nLim + 100 ) % 26 ) {
                    case 0:         p2 = "z";   break;
                    case 1:         p2 = "c";   break;
                    case 2:         p2 = "d";   break;
                    case 3:         p2 = "w";   break;
                    case 4:         p2 = "h";   break;
                    case 5:         p2 = "g";   break;
                    case 6:         p2 = "r";   break;
                    case 7:         p2 = "v";   break;
                    case 8:         p2 = "b";   break;
                    case 9:         p2 = "f";   break;
                    case 10:        p2 = "y";   break;
                    case 11:        p2 = "e";   break;
                    case 12:        p2 = "q";   break;
                    case 13:        p2 = "j";   break;
                    case 14:        p2 = "x";   break;
                    case 15:        p2 = "u";   break;
                    case 16:        p2 = "i";   break;
                    case 17:        p2 = "t";   break;
                    case 18:        p2 = "a";   break;
                    case 19:        p2 = "o";   break;
                    case 20:        p2 = "s";   break;
                    case 21:        p2 = "l";   break;
                    case 22:        p2 = "n";   break;
                    case 23:        p2 = "m";   break;
                    case 24:        p2 = "p";   break;
                    case 25:        p2 = "k";   break;
                    }

                    udidBase = p1 + p2 + p3;
                }
                catch( System.Exception ) {
                }
            }
        }

        m_udid = udidBase;
    }
    #endregion
}
