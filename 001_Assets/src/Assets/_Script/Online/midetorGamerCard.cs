/*
 * Drives a gamer-card UI made of seven linked GUI controllers: a background, a profile picture, an
 * experience bar and its background, and three text fields. A small state machine clears the texts
 * and empties the bar once, then idles. LoadUserData fills the card from user values and loads the
 * card art and text colours from resource paths chosen by GAMER_CARD_TYPE. Art and colours are
 * reloaded only when the card type changes, which m_bLoadCard tracks. The static helpers map card
 * types to resource folders and to short string codes, and back.
 */
using UnityEngine;

public class midetorGamerCard : midetorUnity 
{
    public midetorGUIBaseController img_CardBG;
    public midetorGUIBaseController img_GamerPic;
    public midetorGUIBaseController img_ExpBar;
    public midetorGUIBaseController img_ExpBar_BG;
    public midetorGUIBaseController text_Nick;
    public midetorGUIBaseController text_Level;
    public midetorGUIBaseController text_Record;

    string m_nick;
    int m_level;
    float m_expRatio;
    int m_vp;

    string m_userID;

    GAMER_CARD_TYPE m_gamerCardType;
    /// <summary>
    /// When false, the next LoadUserData reloads the card background, gauge images and text
    /// colours. It is cleared whenever the card type changes and set again after a load.
    /// </summary>
    bool m_bSmall;
    bool m_bLoadCard;
    midetorScript m_script;
 
    public enum STATE
    {
        ST_READY = 0,
        ST_LIVE,
    }

    protected override void Initialize()
    {
        m_nick = string.Empty;
        m_level = 1;
        m_expRatio = 0;
        m_vp = 0;

        m_userID = "none";

        m_gamerCardType = GAMER_CARD_TYPE.B_0_BASIC_WHITE;
        m_bSmall = false;
        m_bLoadCard = false;
        m_script = new midetorScript();

        // ST_READY runs st_live_in, which resets the visuals and moves straight on to ST_LIVE,
        // where nothing further happens.
        AddState((int)STATE.ST_READY, st_live_in);
        AddState((int)STATE.ST_LIVE, st_live); 
        
        SetStartState((int)STATE.ST_READY);
    }
    private void st_live_in()
    {
        // A horizontal scale of 0 leaves the experience bar empty until LoadUserData sets the real
        // ratio.
        img_ExpBar.SetScale(new Vector2(0, 1));
        text_Nick.SetText(string.Empty);
        text_Level.SetText(string.Empty);
        text_Record.SetText(string.Empty);

        ChangeObjState((int)STATE.ST_LIVE);
    }
    private void st_live()
    {
    }

    public void LoadUserData_Mine()
    {
        Texture2D profileImg = null;
        // The stored profile image is used only when online profile use is enabled. Otherwise
        // LoadUserData falls back to the basic profile picture.
        if (midetorFileSaveData.I.IsOnline_UseProfile())
        {
            profileImg = midetorFileSaveData.I.GetUserProfile().IMAGE;
        }
        // Experience is passed as 0, so level and bar ratio are whatever midetorFunc returns for
        // zero experience.
        LoadUserData(midetorFileSaveData.I.USER_ID, midetorFileSaveData.I.USER_NICK, 0, midetorFileSaveData.I.GetOnline_VP(), midetorFileSaveData.I.GetOnline_GamerCard(), profileImg, false);
    }

    public void LoadUserData(string userID, string nick , int exp, int vp, GAMER_CARD_TYPE gamerCardType, Texture2D profileImg, bool bSmall)
    {
        m_nick = nick;
        // Level and bar fill are both derived from the one raw experience value.
        m_level = midetorFunc.GetLevel(exp);
        m_expRatio = midetorFunc.GetExpRatio(exp);
        m_vp = vp;

        m_userID = userID;

        // Resetting m_bLoadCard only on a type change means that a new bSmall value alone doesn't
        // reload the small or large background.
        if (m_gamerCardType != gamerCardType)
        {
            m_gamerCardType = gamerCardType;
            m_bLoadCard = false;
        }
        m_bSmall = bSmall;

        // 경험치 바
        img_ExpBar.SetScale(new Vector2(m_expRatio,1));

        // 닉네임 세팅
        text_Nick.SetText(m_nick);

        // 레벨 세팅
        text_Level.SetText(""+m_level);

        // VP 세팅
        text_Record.SetText("VP : "+ m_vp);

        // 프로필 사진 설정

        if (profileImg != null)
        {
            LoadProfileImage(profileImg);
        }
        else
        {
            string path = "Image/GUI/Online/GamerCard/Profile/Basic";
            LoadProfileImage(LoadCardImage(path));
        }

        LoadCardBG();
        LoadCardData();

        // Set only after LoadCardBG and LoadCardData have run, so both see the same flag value
        // within one call.
        if (!m_bLoadCard)
            m_bLoadCard = true;
    }

    public void Show()
    {
        img_CardBG.Show();
        img_GamerPic.Show();
        img_ExpBar.Show();
        img_ExpBar_BG.Show();
        text_Nick.Show();
        text_Level.Show();
        text_Record.Show();
    }
    public void Hide()
    {
        img_CardBG.Hide();
        img_GamerPic.Hide();
        img_ExpBar.Hide();
        img_ExpBar_BG.Hide();
        text_Nick.Hide();
        text_Level.Hide();
        text_Record.Hide();
    }
    public void SetAlpha(float alpha)
    {
        img_CardBG.SetImageAlpha(alpha);
        img_GamerPic.SetImageAlpha(alpha);
        img_ExpBar.SetImageAlpha(alpha);
        img_ExpBar_BG.SetImageAlpha(alpha);
        text_Nick.SetTextAlpha(alpha);
        text_Level.SetTextAlpha(alpha);
        text_Record.SetTextAlpha(alpha);
    }

    public void Move(midetorGUITagController pos_Tag)
    {
        img_CardBG.SetLinkTag(pos_Tag);
        img_CardBG.MoveUI_TopDown();
    }

    public void Move(midetorGUITagController pos_Tag1, midetorGUITagController pos_Tag2,float itp )
    {
        // The background is placed between two tags according to itp, then moved with the same
        // top-down call as the one-tag overload.
        img_CardBG.SetITP(pos_Tag1, pos_Tag2, itp);
        img_CardBG.MoveUI_TopDown();
    }

    private void LoadProfileImage( Texture2D img)
    {
        img_GamerPic.SetImage(img);
    }
    private void LoadCardBG()
    {
        if (!m_bLoadCard)
        {
            // Every image comes from the type's folder plus a fixed file name, for example
            // "Image/GUI/Online/GamerCard/Basic/CardBG_Small" for the basic white small card.
            string path = GetCardPath(m_gamerCardType);

            if (m_bSmall)
            {
                img_CardBG.SetImage(LoadCardImage(path + "CardBG_Small"));
                img_ExpBar_BG.SetImage(LoadCardImage(path + "GaugeBG_Small"));
            }
            else
            {
                img_CardBG.SetImage(LoadCardImage(path + "CardBG"));
                img_ExpBar_BG.SetImage(LoadCardImage(path + "GaugeBG"));
            }

            img_ExpBar.SetImage(LoadCardImage(path + "GaugeBar"));

            // Clearing runs after all three images have been assigned.
            midetorResource.I.ClearAllDownloadResources();
        }
    }
    private void LoadCardData()
    {
        if (!m_bLoadCard)
        {
            string path = GetCardPath(m_gamerCardType);
            // The script is read only if the resource load reports 1. The resource is closed only
            // on that path, after the script has been closed.
            if (midetorResource.I.Load(path + "CardInfo", 1, 0) == 1)
            {
                if (m_script.Load(midetorResource.I.GetLoadObject() as TextAsset) == 1)
                {
                    m_script.NextParse();
                    // Each colour falls back to opaque white when its key is absent.
                    Color colorNick = GetColorFromStrData(m_script.GetParsedData("Color_Nick", "255,255,255,255"));
                    Color colorVP = GetColorFromStrData(m_script.GetParsedData("Color_VP", "255,255,255,255"));
                    Color colorLevel = GetColorFromStrData(m_script.GetParsedData("Color_Level", "255,255,255,255"));


                    text_Nick.SetTextColor(colorNick);
                    text_Record.SetTextColor(colorVP);
                    text_Level.SetTextColor(colorLevel);

                    m_script.Close();
                }
                midetorResource.I.Close();
            }
        }
    }
    private Color GetColorFromStrData(string strColor)
    {
        Color color = new Color(1,1,1,1);
		// "255,128,0,255" splits into four parts and becomes roughly (1, 0.502, 0, 1). With fewer
		// than four parts the colour stays white.
		string[] arrColor = strColor.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
		if (arrColor.Length >= 4)
        {
            try
            {
                // All four values are parsed before any channel is assigned, so one bad number
                // leaves the whole colour white. Values outside the short range throw and are
                // caught. Values above 255 give channels above 1.
                int r = (int)short.Parse(arrColor[0]);
                int g = (int)short.Parse(arrColor[1]);
                int b = (int)short.Parse(arrColor[2]);
                int a = (int)short.Parse(arrColor[3]);
                color.r = (float)r / 255.0f;
                color.g = (float)g / 255.0f;
                color.b = (float)b / 255.0f;
                color.a = (float)a / 255.0f;
            }
            catch (System.Exception)
            {

            }
		}
        return color;
    }

    public static Texture2D LoadCardImage(string path)
    {
        // Returns the loaded texture only when LoadImage reports 1, otherwise null.
        if (midetorResource.I.LoadImage(path, 1, "png", false, null, 256, 256, -1) == 1)
        {
            return midetorResource.I.GetLoadObject() as Texture2D;
        }
        return null;
    }
    public static Texture2D LoadCardThumbnail(GAMER_CARD_TYPE gamerCardType)
    {
        string path = GetCardPath(gamerCardType);
        return LoadCardImage(path + "ThumbImg");
    }

    private static string GetCardPath(GAMER_CARD_TYPE gamerCardType)
    {
        string path = "Image/GUI/Online/GamerCard/";
        switch (gamerCardType)
        {
            case GAMER_CARD_TYPE.N_0_BIGINNER_TEST: path += "Test/"; break;
            case GAMER_CARD_TYPE.N_1_BIGINNER_ROUND: path += "Round/"; break;
            case GAMER_CARD_TYPE.N_2_BIGINNER_TEST2: path += "Test2/"; break;
            case GAMER_CARD_TYPE.N_3_BIGINNER_TEST3: path += "Test3/"; break;
            case GAMER_CARD_TYPE.B_0_BASIC_WHITE: path += "Basic/"; break;
            // Card types not listed here use the "None/" folder.
            default: path += "None/"; break;
        }
        return path;
    }

    public static string GetGamerCardCode(GAMER_CARD_TYPE gamerCardType)
    {
        switch (gamerCardType)
        {
            case GAMER_CARD_TYPE.NONE: return "none";
            case GAMER_CARD_TYPE.N_0_BIGINNER_TEST: return "0BT";
            case GAMER_CARD_TYPE.N_1_BIGINNER_ROUND: return "1BR";
            case GAMER_CARD_TYPE.N_2_BIGINNER_TEST2: return "2BT";
            case GAMER_CARD_TYPE.N_3_BIGINNER_TEST3: return "3BT";
            case GAMER_CARD_TYPE.B_0_BASIC_WHITE: return "B0BW";
            default: return "none";
        }
    }
    public static GAMER_CARD_TYPE GetGamerCardType(string gamerCardCode)
    {
        // Tries each value cast from 0 to 5 and returns the first whose code matches exactly, so
        // "1BR" returns N_1_BIGINNER_ROUND. Unknown codes return NONE.
        for (int i = 0; i < 6; i++)
        {
            if (gamerCardCode == GetGamerCardCode((GAMER_CARD_TYPE)i))
                return (GAMER_CARD_TYPE)i;
        }
        return GAMER_CARD_TYPE.NONE;
    }
}
