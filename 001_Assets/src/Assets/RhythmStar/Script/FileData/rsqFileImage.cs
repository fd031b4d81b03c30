using System;
using System.Collections.Generic;
using UnityEngine;

//게이머 카드의 프로필 이미지를 교환 하기 위한 정보 패킷
// <!> 2012.05.01 : 게이머 카드 프로필 이미지의 Save/Load 를 위해 코드 구조 자체를 약간 변경함
public class rsqFileImage
{
    const int RESIZED_WIDTH = 64;
    const int RESIZED_HEIGHT = 64;
    Texture2D m_img;
    int m_hashCode;
    int m_width;
    int m_height;
    int m_lengthStrData;
    Dictionary<int, string> m_lStrImgData = new Dictionary<int, string>();

    public rsqFileImage()
    {
        Clear();
    }

    public void Clear()
    {
        // This unloads whatever texture is held, including one handed in through SetImage.
        Resources.UnloadAsset(m_img);
        m_img = null;

        // A hash of -1 means no image is held.
        m_hashCode = -1;
        m_lStrImgData.Clear();
        m_lengthStrData = 0;
        m_width = 0;
        m_height = 0;
    }

    public void SetImage(Texture2D srcImg)
    {
        // Clearing first keeps chunks of the previous image out of the new split.
        Clear(); // 2012.08.16 : rsqFileImage 인스턴스 unity static 캐쉬 메모리 문제/

        m_img = srcImg;
        if (srcImg == null)
        {
            string szPath = "Image/GUI/Online/GamerCard/Profile/Basic";
            m_img = rsqGamerCard.LoadCardImage(szPath);
        }

        EncodeImageData();
    }

    //프로필 이미지 파일의 정보를 받을때마다 조각 난 파일들을 순차적으로 조합한다.
    public bool SetImageData(int hashCode, int width, int height, int lengthStrData, int iImageData, string imgData)
    {
        m_hashCode = hashCode;
        m_width = width;
        m_height = height;
        // A resent index overwrites its chunk, but its length is still added below, so it counts
        // twice toward completion.
        if (!m_lStrImgData.ContainsKey(iImageData))
            m_lStrImgData.Add(iImageData, imgData);
        else
            m_lStrImgData[iImageData] = imgData;
        m_lengthStrData += imgData.Length;

        // Completion is judged by total character count, not chunk count. It returns true only on
        // the call that triggers decoding.
        if (m_lengthStrData >= lengthStrData)
        {
            DecodeImageData();
            return true;
        }

        return false;
    }

    public Texture2D IMAGE
    {
        get { return m_img; }
    }

    public int WIDTH
    {
        get { return m_width; }
    }

    public int HEIGHT
    {
        get { return m_height; }
    }

    public int HASH_CODE
    {
        get { return m_hashCode; }
    }

    //최초 Texture2D 데이터를 Base64 String 형식으로 변환하여 분할 저장한다.
    void EncodeImageData()
    {
        if (m_img == null)
            return;

        m_lStrImgData.Clear();
        m_hashCode = m_img.GetHashCode(); //인스턴스의 hashCode 는 버전에 따라 달라질 수 있으므로 재저장.
        if (m_img != null)
        {
            //소형화 - 텍스쳐 떠 레드가 아닌 단순 변환이, 모바일 환경에선 최적화 될 수 있음.
            Texture2D resizedImg = new Texture2D(RESIZED_WIDTH, RESIZED_HEIGHT, TextureFormat.RGB24, false);
            for (int x = 0; x < RESIZED_WIDTH; ++x)
            {
                for (int y = 0; y < RESIZED_HEIGHT; ++y)
                {
                    // Nearest-pixel sampling: with a 256-wide source, x=10 reads source column
                    // 10*256/64 = 40.
                    int i = x * m_img.width / RESIZED_WIDTH;
                    int j = y * m_img.height / RESIZED_HEIGHT;
                    resizedImg.SetPixel(x, y, m_img.GetPixel(i, j));
                }
            }
            resizedImg.Apply(false);

            byte[] src = resizedImg.EncodeToPNG();
            m_width = resizedImg.width;
            m_height = resizedImg.height;
            string strSrc = Convert.ToBase64String(src);

            int i2 = 0;
            int j2 = 0;
            // A 2500-character string becomes chunks 0, 1 and 2 of 1024, 1024 and 452 characters.
            int len = 1024;// 아이폰에서 받는 데이터만 512 용량으로 간주되는 오류가 있어 1024용량으로 한번에 줌.
            int sizeData = strSrc.Length;
            while (j2 < sizeData)
            {
                if (j2 + len < sizeData)
                    m_lStrImgData.Add(i2, strSrc.Substring(j2, len));
                else
                    m_lStrImgData.Add(i2, strSrc.Substring(j2));
                ++i2;
                j2 += len;
            }

            m_lengthStrData = strSrc.Length;

            Resources.UnloadAsset(resizedImg);
            resizedImg = null;

            GC.Collect(); // 2012.08.16 : 메모리 관리
        }
        else
        {
            m_lengthStrData = 0;
            m_lStrImgData.Clear();
        }
    }

    //String 형식의 이미지 데이터를 결합하여 Base64 에서 디코딩하고, 최후 Texture2D 로 인스턴싱을 한다
    void DecodeImageData()
    {
        try
        {
            // Nothing is decoded while a texture is already held. The chunks are stored but m_img
            // is unchanged.
            if (m_img == null)
            {
                string strSrc = string.Empty;
                // Keys must run from 0 to Count-1. A missing index throws, and the catch below
                // handles it.
                for (int i = 0; i < m_lStrImgData.Count; ++i)
                    strSrc += m_lStrImgData[i];

                byte[] src = Convert.FromBase64String(strSrc);
                m_img = null;
                // LoadImage resizes the texture to the PNG's own size, so width and height only
                // seed it.
                m_img = new Texture2D(m_width, m_height);
                m_img.LoadImage(src);
            }
        }
        catch (Exception)
        {
            // On any failure the basic profile image is requested with no callback, so m_img is
            // not set here.
            rsqResource.I.LoadImage("Image/GUI/Online/GamerCard/Profile/Basic", (int)RESOURCE_IMAGE_TYPE.EMBEDDED, "jpg", false, null, 256, 256, -1);
        }
    }

    public string GetEncodeData(int iData)
    {
        return m_lStrImgData[iData];
    }

    public int GetNumEncodedData()
    {
        return m_lStrImgData.Count;
    }

    public int GetLengthData()
    {
        return m_lengthStrData;
    }
}
