using UnityEngine;

/// <summary>
/// 앨범 이미지 파일 정보[MID 별 1장]
/// </summary>
public class rsqFileAlbumImageUnit
{
	public string m_MID = string.Empty;
	
	bool		m_bEmbed;
	bool		m_bLoad;
	Texture2D	m_imgAlbum;
	FUNC_UPDATE_ALBUM_IMAGE_AFTER_DOWNLOAD	m_func_feedBack;
	object		m_loadKey;
    bool        m_bProcessing;		//Load 과정에서 다시 Load 요청 할 경우 무한 Load 발생하여 에러 발생함 -> 특정 Load 과정 중엔 다시 Load 되지 못하게 하는 플래그 선언
	
	public rsqFileAlbumImageUnit(string MID, bool isEmbeded)
	{
		m_MID						= MID;
		m_bEmbed					= true;
		m_bLoad						= false;
		
		m_func_feedBack		= null;
		m_loadKey			= null;
        m_bProcessing       = false;
	}
	
	
	public void LoadAlbum()
	{
		// A finished load blocks further requests even if it produced no texture. Only ClearImage
		// resets m_bLoad.
		if (m_imgAlbum == null && !m_bLoad)
		{
			if(m_bEmbed)
            {
                // Set before the request, so GetAlbum does not start a second load while this one
                // is pending.
                m_bProcessing = true;
				// The trailing m_MID comes back as loadKey, and UpdateAlbumImage matches it
				// against m_MID.
				rsqResource.I.LoadImage("AlbumImage/" + m_MID, (int)RESOURCE_IMAGE_TYPE.EMBEDDED, "png", true, UpdateAlbumImage, 256, 256, m_MID);
            }
			else
            {
                m_bProcessing = true;
				rsqResource.I.LoadImage(m_MID, (int)RESOURCE_IMAGE_TYPE.EXTERNAL, "png", true, UpdateAlbumImage, 256, 256, m_MID);
            }
		}		
	}	
	
	void UpdateAlbumImage(Texture2D texture, object loadKey)
	{
		// Marked loaded even when the key mismatches or the texture is null.
		m_bLoad = true;
		
		if (loadKey != null && loadKey.ToString() == m_MID)
		{
			m_imgAlbum = texture;
		
			// The callback gets the key saved by the last GetAlbum call, not the resource key.
			if(m_func_feedBack != null && m_imgAlbum != null)
				m_func_feedBack(m_imgAlbum, m_loadKey);
		}

        m_bProcessing = false;
	}
	
	
	public Texture2D GetAlbum(FUNC_UPDATE_ALBUM_IMAGE_AFTER_DOWNLOAD func_feedBack, object loadKey)
	{		
		if (m_imgAlbum != null && m_bLoad)
        {
            m_bProcessing = false;     //홈->플레이->홈 등의 이동 루트 간 Load 과정이 일치하지 않는 현상 방지
			return m_imgAlbum;
        }
		
		// Only one callback is kept, so a later caller replaces an earlier one.
		m_func_feedBack	= func_feedBack;
		m_loadKey		= loadKey;
		
        if( !m_bProcessing )
		    LoadAlbum();
		
		// This is null while the load is pending, and the texture then arrives through the
		// callback.
		return m_imgAlbum;		
	}
	
	
	public bool ClearImage()
	{
		if (m_imgAlbum != null)
		{
			// An embedded texture is kept and false is returned.
			if (!m_bEmbed)
			{
				Resources.UnloadAsset(m_imgAlbum);
				m_imgAlbum = null;
					
				m_bLoad	= false;
                m_bProcessing = false;
				
				return true;
			}
		}
		else
		{
			m_bLoad = false;	
            m_bProcessing = false;
			return true;	
		}
		
		return false;
	}
	
	
	public bool IsLoaded
	{
		get { return this.m_bLoad; }
	}
}
