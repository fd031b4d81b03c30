/*
 * Fetches one numbered profile icon and hands the texture to a FUNC_GET_PROFILE_IMAGE callback
 * along with the index and a caller key. It loads the icon from the Documents folder when a local
 * copy exists and downloads it otherwise. m_loadKey marks that a load has started or finished, and
 * LoadProfileImage starts a load only while it is null. The completion callbacks,
 * UpdateProfileImage for the local load and DownloadProfileImage for the download, reset it to
 * null when no texture resulted, so the next request retries. Exceptions in all three methods are
 * swallowed.
 */
using UnityEngine;
using System;

public class rsqFileProfileImageUnit
{
    private const string BaseFenretoUrl = "http://cdn.example/profile/icon_n";
    private int m_iProfile;
    private string m_profileURL = string.Empty;
    private string m_profileFileName = string.Empty;
    private bool m_bLoad;
    private Texture2D m_imgProfile = null;
    private FUNC_GET_PROFILE_IMAGE m_func_GetProfileImage = null;

    /// <summary>
    /// Also serves as the busy marker described for LoadProfileImage.
    /// </summary>
    private object m_loadKey = null;

    public rsqFileProfileImageUnit(int iProfile)
    {
        m_iProfile = iProfile;

        // Index 3 gives the file name icon_n3.png and a URL made of the base address followed by
        // 3.png.
        m_profileURL = BaseFenretoUrl + m_iProfile + ".png";
        m_profileFileName = "icon_n" + m_iProfile + ".png";

        m_bLoad = false;
    }

    public void LoadProfileImage(FUNC_GET_PROFILE_IMAGE funcGetProfile, object loadKey)
    {
        try
        {
            // The callback is replaced on every call, so asynchronous results go to the most
            // recent caller.
            m_func_GetProfileImage = funcGetProfile;

            if (m_imgProfile == null)
            {
                // 한번도 로드하지 않았을 경우 로컬/웹에서 로드 등 처리.
                if (m_loadKey == null)
                {
                    // On the first request the key is stored before the asynchronous load starts.
                    // While that load is pending, further calls take the waiting branch and report
                    // null to the callback.
                    m_loadKey = loadKey;

                    // The file name is passed as the load key, and UpdateProfileImage compares
                    // against it before accepting the texture.
                    if (rsqResource.I.IsFileExistInDocumentsFolder(m_profileFileName, "png"))
                    {
                        // png 적재가 완료되면 UpdateProfileImage 함수의 콜백 함수 호출.
                        int nRequestID = rsqResource.I.LoadImage(m_profileFileName, 0, "png", true,
                            UpdateProfileImage, 128, 128, m_profileFileName);
                    }
                    else
                    {
                        // 최초에 로컬에 저장하지 못해서 로컬 파일이 없는 경우.
                        rsqApplication.I.NATIVE.DirectDownloadFromTotalURL(
                            rsqFunc.GetFileName_OnlyName(m_profileFileName), "png", FILE_DOWNLOAD_TYPE.TEXTURE, m_profileURL, DownloadProfileImage);
                    }
                }
                else
                {
                    // 로컬에 저장된 알비중인 이미지가 로드가 되어 있지 않으면(예: 게임을 오프라인 상태에서 시작한 경우) 다시 접근해 로드시도.
                    if (m_func_GetProfileImage != null)
                    {
                        // 지속적으로 시도되므로, 파일명도 같이 넘겨서 아이콘이 로그인한 유저의 것과 같으면 처리하도록 해야 오류에 대비할 수 있을 듯.
                        m_func_GetProfileImage(null, m_iProfile, m_loadKey);
                    }
                }
            }
            else if (m_loadKey == null)
            {
                // When a texture is present but no key is stored, the caller's key is adopted and
                // the texture reported at once.
                m_loadKey = loadKey;

                if (m_func_GetProfileImage != null)
                {
                    m_func_GetProfileImage(m_imgProfile, m_iProfile, m_loadKey);
                }
            }
            else if (loadKey != null)
            {
                // 로그인에 따른 유저 계정이 변경될 때 loadKey가 바뀌는 케이스 처리.
                if (m_loadKey != loadKey)
                {
                    // A different non-null key replaces the stored one, so later reports carry the
                    // new key. A null loadKey while a texture and key are present makes no
                    // callback.
                    m_loadKey = loadKey;
                }
                
                if (m_func_GetProfileImage != null)
                {
                    m_func_GetProfileImage(m_imgProfile, m_iProfile, m_loadKey);
                }
            }
        }
        catch (Exception)
        {

        }
    }

    public void UpdateProfileImage(Texture2D loadedTexture, object loadKey)
    {
        try
        {
            bool bSend = false;
            // Only a texture whose key equals the file name used at load time is kept; anything
            // else is reported to the callback as null.
            if (loadKey != null && loadKey.ToString() == m_profileFileName)
            {
                m_imgProfile = loadedTexture;

                if (m_func_GetProfileImage != null)
                {
                    // The callback receives the stored caller key, not the resource loader's key.
                    m_func_GetProfileImage(loadedTexture, m_iProfile, m_loadKey);
                }

                bSend = true;
            }

            if (bSend == false && m_func_GetProfileImage != null)
            {
                m_func_GetProfileImage(null, m_iProfile, m_loadKey);
            }

            // 적재하지 못했으면 다음 요청 때 다시 로드를 시도하도록 키를 비운다.
            if (m_imgProfile == null)
            {
                m_loadKey = null;
            }
        }
        catch (Exception)
        {

        }
    }

    public void DownloadProfileImage(object downloadedObject, string fileName)
    {
        try
        {
            m_bLoad = true;
            // A null object casts to a null texture and leads to a retry on the next request. An
            // object of another type throws, and the catch reports null.
            m_imgProfile = (Texture2D)downloadedObject;

            if (m_func_GetProfileImage != null)
            {
                m_func_GetProfileImage(m_imgProfile, m_iProfile, m_loadKey);
            }

            if (m_imgProfile == null)
            {
                m_loadKey = null;
            }
        }
        catch (Exception)
        {
            m_bLoad = false;
            m_imgProfile = null;
            if (m_func_GetProfileImage != null)
            {
                m_func_GetProfileImage(null, m_iProfile, m_loadKey);
            }
            m_loadKey = null;
        }
    }
}
