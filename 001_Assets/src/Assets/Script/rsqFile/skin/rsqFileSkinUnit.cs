using UnityEngine;

public class rsqFileSkinUnit
{
    public string m_SID;		// 스킨의 고유 ID
    public string m_skinName;   // 스킨 명칭
    public string m_skinInfo;   // 스킨 설명정보
    public int m_skinType;      // 스킨의 종류. 음표, 배경, 정크라인, 폭발효과
    public int m_order;         // 장착 순서
    public int m_registTime;    // 등록 시간
    public int m_nDownload;		// 다운로드 누적 형황
    public bool m_bDownload;    // 다운로드 했는지 여부 

    public string m_fileName;   // 스킨파일 명칭
    public string m_imgName;    // 대표 이미지

    public CONTENT_SELL_TYPE m_sellType;    // 판매형태 : 무료/캐쉬/포인트
    public int m_priceCash;     		    // 캐쉬로 구입가능한 경우 가격
    public bool m_bPaid;        // 결제가 필요할 지 여부
    public int m_nPlay;         // 게임에서 선택되어 플레이 된 횟수.

    // 로컬관리 항목
    public bool m_bEmbed;
    public bool m_bUsable;

    public rsqFileSkinUnit()
    {
        Initialize();
    }

    /// <summary>
    /// Resets to a free, unusable, non-embedded skin that has not been downloaded.
    /// </summary>
    public void Initialize()
    {
        m_SID = string.Empty;
        m_skinName = string.Empty;
        m_skinType = 0;
        m_order = 0;
        m_registTime = 0;
        m_nDownload = 0;
        m_bDownload = false;

        m_fileName = string.Empty;
        m_imgName = string.Empty;

        // 판매형태/가격/결제필요여부
        m_sellType = CONTENT_SELL_TYPE.FREE;
        m_priceCash = 0;
        m_bPaid = false;

        m_nPlay = 0;

        m_bEmbed = false;
        m_bUsable = false;
    }

    /// <summary>
    /// Server data makes the skin usable but not downloaded. sell_type is cast without a range
    /// check, so an unknown code becomes an unnamed enum value.
    /// </summary>
    public void DownloadData(string SID,
        string skin_Name,
        string skin_info,
        int skin_type,
        int sell_type,
        int price,
        int order,
        int reg_time,
        int nDownload,
        string skin_file,
        string image_file,
        bool isPaid)
    {
        m_SID = SID;
        m_skinName = skin_Name;
        m_skinInfo = skin_info;
        m_skinType = skin_type;
        m_order = order;
        m_registTime = reg_time;
        m_nDownload = nDownload;
        m_bDownload = false;
        m_fileName = skin_file;
        m_imgName = image_file;

        m_sellType = (CONTENT_SELL_TYPE)sell_type;
        m_priceCash = price;
        m_bPaid = isPaid;

        m_bEmbed = false;
        m_bUsable = true;
    }

    public string GetPackName()
    {
        return m_fileName;
    }

    public string GetSkinSceneName()
    {
        // For example, file "abc" gives scene "abc_rSkin".
        return m_fileName + "_rSkin";
    }

    public string GetSID()
    {
        return m_SID;
    }

    public bool IsUsable()
    {
        return m_bUsable;
    }
}
