using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 앨범 이미지 저장소. 곡별 앨범 이미지를 보관하며, 이미지가 없으면 기본(None) 이미지를 반환한다.
/// </summary>
public class rsqFileAlbumImagePack
{
    private Dictionary<string, rsqFileAlbumImageUnit> m_lAlbum = new Dictionary<string, rsqFileAlbumImageUnit>();
    private Texture2D m_noneImage = null;    
    private string m_selectedMID = "none";

    private rsqFileAlbumImagePack()
    {   
        // The None image loads through a callback. Until that callback runs, m_noneImage is null
        // and GetAlbum can return null.
        int nImageLoadRequestID = rsqResource.I.LoadImage("AlbumImage/None", 1, "png", true, UpdateAlbumImabe_None, 256, 256, "M_NONE");
    }

    // Create the singleton using a Primitive to C# Singleton static constructor that is invoked when the class is first referenced.
    static rsqFileAlbumImagePack m_instance = new rsqFileAlbumImagePack();
    static readonly object padlock = new object();

    public static rsqFileAlbumImagePack I
    {
        get
        {
            lock (padlock)
            {
                return m_instance;
            }
        }
    }

    /// <summary>
    /// Only the key "M_NONE", passed in the constructor, is accepted.
    /// </summary>
    private void UpdateAlbumImabe_None(Texture2D texture, object loadKey)
    {
        if (loadKey != null &&
            loadKey.ToString() == "M_NONE")
        {
            m_noneImage = texture;
        }
    }

    /// <summary>
    /// The first request for a MID creates and caches a unit. While that unit has no texture yet,
    /// the None image is returned instead.
    /// </summary>
    public Texture2D GetAlbum(rsqFileMusicUnit musicUnit, FUNC_UPDATE_ALBUM_IMAGE_AFTER_DOWNLOAD func_feedback, object loadKey)
    {
        // 곡 정보가 없으면 None 이미지 출력.
        if (musicUnit == null)
        {
            return m_noneImage;
        }

        Texture2D rtnTexture = null;
        // 곡에 대한 key가 있는지 확인.
        if (m_lAlbum.ContainsKey(musicUnit.m_MID))
        {
            rtnTexture = m_lAlbum[musicUnit.m_MID].GetAlbum(func_feedback, loadKey);
        }
        else
        {
            m_lAlbum.Add(musicUnit.m_MID, new rsqFileAlbumImageUnit(musicUnit.m_MID, musicUnit.m_bEmbed));
            rtnTexture = m_lAlbum[musicUnit.m_MID].GetAlbum(func_feedback, loadKey);
        }

        if (rtnTexture == null)
        {
            rtnTexture = m_noneImage;
        }

        return rtnTexture;
    }

    public Texture2D GetAlbum(string MID, FUNC_UPDATE_ALBUM_IMAGE_AFTER_DOWNLOAD func_feedback, object loadKey)
    {
        // A MID that is not in the music pack returns the None image and adds nothing to the
        // cache.
        rsqFileMusicUnit musicUnit = rsqFileMusicPack.I.GetMusicUnit(MID);

        // 곡 정보가 없으면 None 이미지 출력.
        if (musicUnit == null)
        {
            return m_noneImage;
        }

        Texture2D rtnTexture = null;
        // 곡에 대한 key가 있는지 확인.
        if (m_lAlbum.ContainsKey(musicUnit.m_MID))
        {
            rtnTexture = m_lAlbum[musicUnit.m_MID].GetAlbum(func_feedback, loadKey);
        }
        else
        {
            m_lAlbum.Add(musicUnit.m_MID, new rsqFileAlbumImageUnit(musicUnit.m_MID, musicUnit.m_bEmbed));
            rtnTexture = m_lAlbum[musicUnit.m_MID].GetAlbum(func_feedback, loadKey);
        }

        if (rtnTexture == null)
        {
            rtnTexture = m_noneImage;
        }
        
        return rtnTexture;
    }

    /// <summary>
    /// 저장소에 등록된 앨범 이미지를 모두 제거한다. 현재 게임에 선택된 곡을 제외한 모든 곡의 이미지는 제거되며 
    /// 이미지는 최초 로딩시처럼 로컬>>웹 순서로 검색한다.
    /// </summary>
    public void ClearAll()
    {
        // IDs are collected first because removing from m_lAlbum while enumerating Values would
        // throw InvalidOperationException.
        List<string> lResetAlbum = new List<string>();

        foreach (rsqFileAlbumImageUnit album in m_lAlbum.Values)
        {
            // The current game's song is kept, and so is any unit whose ClearImage returns false.
            if (album.m_MID != rsqGameData.I.GetMusicID() &&
                album.ClearImage())
            {
                lResetAlbum.Add(album.m_MID);
            }
        }

        for (int i = 0; i < lResetAlbum.Count; ++i)
        {
            if (m_lAlbum.ContainsKey(lResetAlbum[i]))
            {
                m_lAlbum.Remove(lResetAlbum[i]);
            }
        }

        // 리소스 매니저의 이미지도 정리해주어 메모리를 확보해 준다.
        rsqResource.I.UnloadUnUsed();
    }

    /// <summary>
    /// 이미지를 삭제하지 않고 보존해야 하는 곡을 등록한다.
    /// </summary>
    /// <param name="MID"></param>
    public void SetUndeleteAlbum(string MID)
    {
        m_selectedMID = MID;
    }

    /// <summary>
    /// 이미지를 삭제하지 않고 보존해야 하는 곡을 등록한다.
    /// </summary>
    /// <param name="music"></param>
    public void SetUndeleteAlbum(rsqFileMusicUnit music)
    {
        if (music != null)
        {
            m_selectedMID = music.GetMID();
        }
        else
        {
            m_selectedMID = "none";
        }
    }

    /// <summary>
    /// 이미지 보존을 수행한 곡을 초기화한다.
    /// </summary>
    public void InitUndeleteAlbum()
    {
        m_selectedMID = "none";
    }
}
