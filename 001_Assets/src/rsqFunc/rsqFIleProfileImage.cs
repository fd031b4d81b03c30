/*
 * Caches profile textures, 4 basic images and 23 numbered ones, and picks one for a profile URL or
 * number. PreLoadCheck requests all of them through rsqResource, each with its own load key. As
 * every load completes, the key routes the texture into its slot in UpdateProfileImage. GetImage
 * turns a URL into a number from the digits of its file name. It returns the numbered texture for
 * 1 to 23 and otherwise chooses a basic texture from basicKey. Slots stay null until their
 * callback arrives.
 */
using System;
using UnityEngine;

public class rsqFileProfileImage
{
    /// <summary>
    /// Numbered profiles run from 1 to 23 inclusive and are stored at array index number - 1.
    /// </summary>
    private const int FenretoProfile_Start = 1;
    private const int FenretoProfile_End = 23;

    /// <summary>
    /// Invoked by DownloadFenretoProfile only when it is non-null.
    /// </summary>
    FUNC_GET_PROFILE_IMAGE m_tmpFunc_GetProfileImage = null;

    //---------------------------------------------------------------
    Texture2D[] m_basicProfile = new Texture2D[4];
    Texture2D[] m_fenretoProfile = new Texture2D[FenretoProfile_End];

    //-------------------------------------------------------------------------
    rsqFileProfileImage()
    {
    }

    //-----------------------------------------------------------------
    static rsqFileProfileImage m_instance = new rsqFileProfileImage();
    static readonly object padlock = new object();

    public static rsqFileProfileImage I
    {
        get
        {
            lock (padlock)
            {
                return m_instance;
            }
        }
    }

    //---------------------------------------------------------------
    public void PreLoadCheck()
    {
        for (int i = 0; i < m_basicProfile.Length; ++i)
        {
            // Paths 1P to 4P are loaded under keys profileImage_0 to profileImage_3, which match
            // basic slots 0 to 3.
            rsqResource.I.LoadImage("UserProfile/Profile/" + (i + 1) + "P", (int)rsqDefine.CHAR_TYPE.NOR, "png", true, UpdateProfileImage, 128, 128, "profileImage_" + i);
        }

        for (int i = 0; i < FenretoProfile_End; ++i)
        {
            // Paths and keys are 1-based (icon_n1 to icon_n23, net_profileImage_1 to
            // net_profileImage_23), while the slots are 0-based.
            rsqResource.I.LoadImage("UserProfile/Profile/icon_n" + (i+1), (int)rsqDefine.CHAR_TYPE.NOR, "png", true, UpdateProfileImage, 128, 128, "net_profileImage_" + (i + 1));
        }
    }

    //---------------------------------------------------------------
    void UpdateProfileImage(Texture2D texture, object loadKey)
    {
        // Each texture is matched to its slot by its load key string; for example
        // net_profileImage_5 lands in m_fenretoProfile[4]. A key matching none of these is
        // ignored.
        if (loadKey.ToString() == "profileImage_0") { m_basicProfile[0] = texture; }
        else if (loadKey.ToString() == "profileImage_1") { m_basicProfile[1] = texture; }
        else if (loadKey.ToString() == "profileImage_2") { m_basicProfile[2] = texture; }
        else if (loadKey.ToString() == "profileImage_3") { m_basicProfile[3] = texture; }
        
        else if (loadKey.ToString() == "net_profileImage_1") { m_fenretoProfile[0] = texture; }
        else if (loadKey.ToString() == "net_profileImage_2") { m_fenretoProfile[1] = texture; }
        else if (loadKey.ToString() == "net_profileImage_3") { m_fenretoProfile[2] = texture; }
        else if (loadKey.ToString() == "net_profileImage_4") { m_fenretoProfile[3] = texture; }
        else if (loadKey.ToString() == "net_profileImage_5") { m_fenretoProfile[4] = texture; }
        else if (loadKey.ToString() == "net_profileImage_6") { m_fenretoProfile[5] = texture; }
        else if (loadKey.ToString() == "net_profileImage_7") { m_fenretoProfile[6] = texture; }
        else if (loadKey.ToString() == "net_profileImage_8") { m_fenretoProfile[7] = texture; }
        else if (loadKey.ToString() == "net_profileImage_9") { m_fenretoProfile[8] = texture; }
        else if (loadKey.ToString() == "net_profileImage_10") { m_fenretoProfile[9] = texture; }
        else if (loadKey.ToString() == "net_profileImage_11") { m_fenretoProfile[10] = texture; }
        else if (loadKey.ToString() == "net_profileImage_12") { m_fenretoProfile[11] = texture; }
        else if (loadKey.ToString() == "net_profileImage_13") { m_fenretoProfile[12] = texture; }
        else if (loadKey.ToString() == "net_profileImage_14") { m_fenretoProfile[13] = texture; }
        else if (loadKey.ToString() == "net_profileImage_15") { m_fenretoProfile[14] = texture; }
        else if (loadKey.ToString() == "net_profileImage_16") { m_fenretoProfile[15] = texture; }
        else if (loadKey.ToString() == "net_profileImage_17") { m_fenretoProfile[16] = texture; }
        else if (loadKey.ToString() == "net_profileImage_18") { m_fenretoProfile[17] = texture; }
        else if (loadKey.ToString() == "net_profileImage_19") { m_fenretoProfile[18] = texture; }
        else if (loadKey.ToString() == "net_profileImage_20") { m_fenretoProfile[19] = texture; }
        else if (loadKey.ToString() == "net_profileImage_21") { m_fenretoProfile[20] = texture; }
        else if (loadKey.ToString() == "net_profileImage_22") { m_fenretoProfile[21] = texture; }
        else if (loadKey.ToString() == "net_profileImage_23") { m_fenretoProfile[22] = texture; }
    }

    //---------------------------------------------------------------
    public Texture2D GetImage(string profileUrl, int basicKey)
    {
        // Example: a file name "icon_n7" yields 7, which selects m_fenretoProfile[6]; an
        // unparsable URL yields -1 and falls back to a basic image.
        int iProfile = GetProfileIndex(profileUrl);
        return GetImage(iProfile, basicKey);
    }

    public Texture2D GetImage(int iProfile, int basicKey)
    {
        try
        {
            // Any number outside 1 to 23, including the -1 from GetProfileIndex, selects a basic
            // image instead.
            if (iProfile < 1 || iProfile > FenretoProfile_End)
            {
                if (basicKey < 0)
                {
                    // Example: -6 becomes 6, then 6 % 4 = 2. For int.MinValue the negation
                    // overflows and stays negative, so the later range checks clamp it to 0.
                    basicKey *= -1;
                }

                if (basicKey >= m_basicProfile.Length)
                {
                    basicKey %= m_basicProfile.Length;
                }

                if (basicKey < 0)
                {
                    basicKey = 0;
                }

                if (basicKey >= m_basicProfile.Length)
                {
                    basicKey = m_basicProfile.Length - 1;
                }

                return m_basicProfile[basicKey];
            }

            return m_fenretoProfile[iProfile - 1];
        }
        catch (System.Exception e)
        {
            // Any failure while indexing falls back to the first basic image.
            return m_basicProfile[0];
        }
    }

    //---------------------------------------------------------------
    void DownloadFenretoProfile(Texture2D image, int iProfile, object loadKey)
    {
        // A missing image is reported as basic image 0 with profile number 0.
        if (image == null)
        {
            if (m_tmpFunc_GetProfileImage != null)
            {
                m_tmpFunc_GetProfileImage(m_basicProfile[0], 0, loadKey);
            }
        }
        else if (m_tmpFunc_GetProfileImage != null)
        {
            m_tmpFunc_GetProfileImage(image, iProfile, loadKey);
        }
    }

    //---------------------------------------------------------------
    public int GetProfileIndex(string profileUrl)
    {
        // The -1 returned for null, short or digitless input is out of the 1 to 23 range, so
        // GetImage treats it as "use a basic image".
        if (profileUrl == null)
        {
            return -1;  // 이상반응
        }

        if (profileUrl.Length < 4)
        {
            return -1;  // 이상반응
        }

        // 파일 이름만 출력하고, 숫자만 추출
        string fileName = rsqFunc.GetFileName_OnlyName(profileUrl);
        string fileIndex = string.Empty;
        
        // All digits in the name are joined regardless of position; for example "a1b2" gives "12"
        // and then 12.
        for(int i=0;i<fileName.Length; ++i)     
        {
            string ch = fileName.Substring(i, 1);

            if(ch == "0" || ch == "1" || ch == "2" || ch == "3" || ch == "4" || ch == "5" || ch == "6" || ch == "7" || ch == "8" || ch == "9")
            {
                fileIndex += ch;
            }
        }

        if(fileIndex.Length == 0)
        {
            return -1;      // 이상반응
        }

        try
        {
            // Too many digits make int.Parse overflow, and that case also returns -1.
            return int.Parse(fileIndex);
        }
        catch (Exception e)
        {
            return -1;
        }
    }
}
