/*
 * Loads Unity assets, asset bundles and images either from the built-in Resources folder (source
 * type 1) or from `.unity3d` and image files under rsqApplication.I.DocumentPath, and hands back
 * the loaded object. One shared instance keeps the current object, bundle and WWW handle in
 * fields, so each new load or Close replaces what the previous load left there. Synchronous loads
 * return an int code: 1 success, 2 exception, 3 no object, 7 file not found. Coroutine loads
 * report through a callback and the IsAsyncLoadComplete / IsProcessingImageFile flags. Close and
 * the Clear methods unload the bundles this class holds.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using LitJson;


public class rsqResource
{
	private int m_fileSrcType;	// file source type(embeded, documents)
	private int m_filePackType;	// file pack type(1 file, asset bundle)
	
	/// <summary>
	/// Kept so Close and ClearAllDownloadResources can unload the bundle it produced; set to null
	/// after each unload.
	/// </summary>
	private WWW m_www;	// when loading from real encoded file
	/// <summary>
	/// Set true when a load succeeds; read through IsLoad.
	/// </summary>
	private bool m_bLoad;
	private UnityEngine.Object m_object;
	private AssetBundle m_assetBundle;
	/// <summary>
	/// Bundles added through AddExternalAssetBundle; both Clear methods unload every entry and
	/// empty the list.
	/// </summary>
	private List<AssetBundle> m_lExternalAssetBundle;
	
	/// <summary>
	/// False while the LoadAssetBundle coroutine runs; true once it has finished, whether the load
	/// succeeded or failed.
	/// </summary>
	private bool m_bLoadAsyncComplete;
	/// <summary>
	/// True from the start of Crt_LoadImage until it finishes (or after SetImageProcess); polled
	/// through IsProcessingImageFile.
	/// </summary>
	private bool m_bProcessImage;

	// Load's int result under the name midetorGameNoteManager compares with
	public static class RESOURCE_LOAD_RETURN { public const int SUCCESS = rsqDefine.RETURN__OK; }
    
	// constructor
	private rsqResource() {
		m_www = null;
		m_bLoad = false;
		m_object = null;
		m_assetBundle = null;
		m_lExternalAssetBundle = new List<AssetBundle>();
	}

	// singleton
	private static rsqResource m_instance = new rsqResource();
	/// <summary>
	/// The instance is created by the static initializer, so the lock only guards the read and
	/// never creates anything.
	/// </summary>
	private static readonly object padlock = new object();
	public static rsqResource I{
		get {
			lock(padlock) {
				return m_instance;
			}
		}
	}
	
	// load once
	public int Load(string fileName, int resSrcType, int resPackType){
		// Any exception closes the current resources and returns 2.
		try{
			// file source set
			m_fileSrcType = resSrcType;
			m_filePackType = resPackType;
			
			// 만약 Resource 폴더에서 받은 객체가 뭔가 있다면, 바로 넣어주기.
			if(m_fileSrcType == 1){
				// If the Resources lookup finds nothing, control still falls through to the
				// documents-folder `.unity3d` search below.
				m_object = Resources.Load(fileName);
			}else{
				// 그 외의 경우는 리소스 닫아버린다.
				Close();
			}
			
			if(m_object != null){
				m_bLoad = true;
				return 1;
			}else{
				// The name goes through rsqFunc.GetFileName_OnlyName and gets `.unity3d` appended,
				// under the documents path.
				string fullFileName = rsqApplication.I.DocumentPath + "/" + rsqFunc.GetFileName_OnlyName(fileName) + ".unity3d";
				if(IsFileExist(fullFileName)){
					// File Open
					Close();
					m_www = new WWW("file://"+ fullFileName);
					m_www.threadPriority = ThreadPriority.High;
					// The WWW is not yielded here, so reading assetBundle blocks until the file
					// has loaded.
					m_assetBundle = m_www.assetBundle;
					m_object = m_assetBundle.mainAsset;
					if(m_object == null){
						Close();
						return 3;
					}
					m_bLoad = true;
					return 1;
				}else{
					return 7;
				}
			}
		}catch(Exception){
			Close();
			return 2;
		}
	}

	// front function - Asset Bundle Loading
	public IEnumerator LoadAssetBundle(string fileName, int resSrcType, int resPackType, FUNC_UPDATE_ASSETBUNDLE func, object loadKey){
		// Cleared first so pollers of IsAsyncLoadComplete see a fresh load as unfinished.
		m_bLoadAsyncComplete = false;

		// file source set
		m_fileSrcType = resSrcType;
		m_filePackType = resPackType;

		bool bLoadComplete = false;
		
		// 만약 Resource 폴더에서 받은 객체가 뭔가 있다면, 바로 넣어주기.
		if(m_fileSrcType == 1){
			// With source type 1 the callback fires right away. A null result leaves m_object
			// null, so the documents-folder branch below is still tried.
			AssetBundle newAssetBundle = (AssetBundle)Resources.Load(fileName);
			m_object = newAssetBundle;
			
           if (newAssetBundle != null && func!=null) func(newAssetBundle, loadKey);
			bLoadComplete = true;

		} else {
			m_object = null;
			m_assetBundle = null;
			m_www = null;
		}
		
		// check object
		if(m_object != null && bLoadComplete == true){
			// loaded
			m_bLoad = true;
		} else {
			// get file in documents
			string filePath = rsqApplication.I.DocumentPath + "/" + rsqFunc.GetFileName_OnlyName(fileName) + ".unity3d";

			// File Open
			Close();
			// Close runs before this, so the previous object and bundle are unloaded before the
			// new file is opened.
			WWW www_file = new WWW("file://"+filePath);
			yield return www_file;

			// wait for www async stage
			while(true){
				// Exactly one callback is made per file attempt: the bundle on success, or null on
				// a WWW error or exception.
				if(www_file.isDone == true) {
					try {
						if(www_file.error == null && www_file != null) {
							m_assetBundle = www_file.assetBundle;
							www_file.Dispose();
							www_file = null;
							m_object = m_assetBundle;
							//callback function
							AssetBundle newAssetBundle = m_assetBundle;
			           if (func!=null) func(newAssetBundle, loadKey);
							bLoadComplete = true;

							break;
						} else {

                       if (func!=null) func(null, loadKey);
							bLoadComplete = true;

							break;
						}
					}
					catch(System.Exception ex) {
		               if (func!=null) func(null, loadKey);
						bLoadComplete = true;

						break;
					}
				}

				// Polls every 0.1 seconds until the request reports done.
				yield return new WaitForSeconds(0.1f);
			}

		}

		// check loaded
		m_bLoadAsyncComplete = true;

		// check func
		if(bLoadComplete == false && func != null){
        func(null, loadKey);
		}
	}
	
	public bool IsAsyncLoadComplete(){
		return m_bLoadAsyncComplete;
	}

	/// <summary>
	/// Hands the request to the native layer and returns 1; returns 0 without ever calling func
	/// when rsqApplication.I.NATIVE is null.
	/// </summary>
	public int LoadImage(string fileName, int resSrcType, string expansion, bool bFromFirstInternal,
		FUNC_RESOURCE__ADJUST_IMAGE func, int width, int height, object loadKey){
		if(rsqApplication.I.NATIVE != null){
			rsqApplication.I.NATIVE.AddImageProcess(fileName, resSrcType, expansion, bFromFirstInternal, func, width, height, loadKey);

			return 1;
		}

		return 0;
	}

	// without a load key : -1, as the callers without one pass it
	public int LoadImage(string fileName, int resSrcType, string expansion, bool bFromFirstInternal,
		FUNC_RESOURCE__ADJUST_IMAGE func, int width, int height){
		return LoadImage(fileName, resSrcType, expansion, bFromFirstInternal, func, width, height, -1);
	}

	public void SetImageProcess() {
		m_bProcessImage = true;
	}

	/// <summary>
	/// The result goes to func as (texture, loadKey), with null when the file is absent. Callback
	/// exceptions are caught and ignored so the flag reset still happens.
	/// </summary>
	public IEnumerator Crt_LoadImage(string fileName, int resSrcType, string expansion, bool bFromFirstInternal,
		FUNC_RESOURCE__ADJUST_IMAGE func, int width, int height, object loadKey){
		m_bProcessImage = true;
		// A leading dot is stripped, so ".png" and "png" both build "name.png".
		expansion = expansion.Replace(".", string.Empty);
		
		// file source set
		m_fileSrcType = resSrcType;

		// 만약 Resource 폴더에서 받은 객체가 뭔가 있다면, 바로 넣어주기.
		Texture2D newImage_Embed = null;

		if(m_fileSrcType == 1){


			// Only source type 1 looks in Resources; any other type closes current resources, so
			// m_object is null and the documents path is used.
			newImage_Embed = (Texture2D)Resources.Load(fileName);
			m_object = newImage_Embed;


		} else {
			Close();
		}
		
		// check object
		if(m_object != null){
			m_bLoad = true;
			try {
				if (func!=null) func(newImage_Embed, loadKey);
			}
			catch(System.Exception ex) {
				
				// warning : attention 이벤트 핸들러 오류 처리 - callback event handler error
			}

			
			// 강제 처리
			m_bProcessImage = false;
			yield return 1;

		}else{
			// get file in documents
            fileName = rsqFunc.GetFileName_OnlyName(fileName);
            string filePath = rsqApplication.I.DocumentPath + "/" + fileName + "." + expansion;
            bool bFileFind_Internal = false;
			if(bFromFirstInternal == true){
				// When the internal copy is preferred, the external Android data prefix is
				// rewritten to the internal one. If no file is there, the path reverts to the
				// documents path.
				filePath = filePath.Replace("/mnt/sdcard/Android/data/", "/data/data/");
				if (IsFileExist(filePath)){
					bFromFirstInternal = true;
				} else {
                filePath = rsqApplication.I.DocumentPath + "/" + fileName + "." + expansion;
					bFileFind_Internal = false;
				}
			} else {
                filePath = rsqApplication.I.DocumentPath + "/" + fileName + "." + expansion;
				bFileFind_Internal = false;
			}
			
			bool bTryLoad = true;
			// yield return 7 only pauses the coroutine. On the next step bTryLoad is false, so
			// func receives null and the flag is cleared.
			if(bFileFind_Internal == false && !IsFileExist(filePath)){
				bTryLoad = false;
				yield return 7;
			}
			
			if(bTryLoad){
				WWW www = new WWW("file://" + filePath);
                www.threadPriority = ThreadPriority.High;

				// wait for www async stage
				yield return www;

                if (www != null)
                {
                    while (true)
                    {
                        if (www.isDone == true)
                        {
                            m_object = www.texture;

                            // jpg/JPG decodes as RGB24; png and every other extension use ARGB32.
                            TextureFormat decodingFormat = TextureFormat.ARGB32;
                            if ((expansion == "jpg") || (expansion == "JPG")) decodingFormat = TextureFormat.RGB24;
                            else if ((expansion == "png") || (expansion == "PNG")) decodingFormat = TextureFormat.ARGB32;

                            // Built without mipmaps and in linear space; width and height are the
                            // size it is created with before LoadImageIntoTexture fills it.
                            Texture2D newImage = new Texture2D(width, height, decodingFormat, false, true);
                            www.LoadImageIntoTexture(newImage);
                            m_object = newImage;
                            try
                            {
                                if (func != null) func(newImage, loadKey);
                            }
                            catch (System.Exception ex)
                            {
                                // warning : attention 이벤트 핸들러 오류 처리 - callback event handler error
                            }

                            break;
                        }

                        yield return new WaitForSeconds(0.1f);
                    }
                }
                else
                {
                    try
                    {
                        if (func != null) func(null, loadKey);
                    }
                    catch (System.Exception ex)
                    {
                        // warning : attention 이벤트 핸들러 오류 처리 - callback event handler error
                    }
                }
			} else {
				// callback function
				try {
					if (func!=null) func(null, loadKey);
				}catch(System.Exception ex){
					// warning : attention 이벤트 핸들러 오류 처리 - callback event handler error
				}
			}


			// Cleared before the final wait, so IsProcessingImageFile is already false during the
			// last 0.1 seconds.
			m_bProcessImage = false;
			yield return new WaitForSeconds(0.1f);
		}
	}

	public bool IsProcessingImageFile {
		get {
			return m_bProcessImage;
		}
	}

    /// <summary>
    /// Loads one named asset out of a bundle. Source type 1 reads the bundle from Resources, 0
    /// reads `.unity3d` from documents, and any other type returns 3.
    /// </summary>
    public int LoadAssetBundle(string assetName, string assetbundleFileName, int resSrcType)
	{
		try{
            assetbundleFileName = rsqFunc.GetFileName_OnlyName(assetbundleFileName);

			// file source set
			m_fileSrcType = resSrcType;
			m_filePackType = 1;

			// 만약 Resource 폴더에서 받은 객체가 뭔가 있다면, 바로 넣어주기.
			if(m_fileSrcType == 1){
                m_assetBundle = (AssetBundle)Resources.Load(assetbundleFileName);
				// A bundle missing from Resources makes this line throw, which the catch turns
				// into return code 2.
				m_object = m_assetBundle.Load(assetName);
			}else if(m_fileSrcType == 0){
                string fullFileName = rsqApplication.I.DocumentPath + "/" + assetbundleFileName + ".unity3d";
				if(IsFileExist(fullFileName)){
					// File Open
					Close();
					m_www = new WWW("file://"+ fullFileName);
					m_www.threadPriority = ThreadPriority.High;
					
					// get target data
					m_assetBundle = m_www.assetBundle;
					m_object = m_assetBundle.Load(assetName);
				}else{
					return 7;
				}	
			}else{
				Close();
				return 3;
			}
			
			// check object
			if(m_object != null){
				m_bLoad = true;
				return 1;
			}else{
				Close();
				return 3;
			}
		}catch(System.Exception){
			Close();
			return 2;
		}
	}

	/// <summary>
	/// Runs ClearAllDownloadResources, then also unloads the current object and bundle; any
	/// exception is swallowed, so callers can call it freely before a new load.
	/// </summary>
	public void Close()
	{
		try{
			ClearAllDownloadResources();
			
			// On error the fields may stay set, because the exception skips the nulling below.
			if(m_object != null) Resources.UnloadAsset(m_object);
			if(m_assetBundle != null){
				m_assetBundle.Unload(true);
				Resources.UnloadAsset(m_assetBundle);
			}
			
			Resources.UnloadUnusedAssets();
			
			m_object = null;
			m_assetBundle = null;
			m_www = null;
		}catch(System.Exception){
		}
	}

	public void UnloadUnUsed() {
		Resources.UnloadUnusedAssets();
	}
	
	public void ClearAllDownloadResources()
	{
		try{
			if(m_www != null){
				// Unload(true) also destroys every asset already loaded from the bundle, including
				// ones still referenced.
				if(m_www.assetBundle != null) m_www.assetBundle.Unload(true);
				m_www = null;
			}
            
            System.GC.AddMemoryPressure(rsqDefine.MEMORY_COLLETOR_SIZE);
            System.GC.Collect();


            // m_assetBundle is unloaded but not set to null here; Close does that afterwards.
            if (m_assetBundle!=null) m_assetBundle.Unload(true);
				
			foreach(AssetBundle externalAssetBundle in m_lExternalAssetBundle){
				if(externalAssetBundle != null) externalAssetBundle.Unload(true);
			}
			m_lExternalAssetBundle.Clear();

            UnloadUnUsed();
			// Also removes bundles in Unity's download cache, not only those held by this class.
			Caching.CleanCache();
		}catch(System.Exception){
		}
	}

	/// <summary>
	/// Same sequence as ClearAllDownloadResources, but Unload(false) frees only the bundle data and
	/// leaves already loaded assets alive. The WWW handle is also left untouched.
	/// </summary>
	public void ClearAllDownloadResources_OnlyNotLoaded()
	{
        
		System.GC.AddMemoryPressure(rsqDefine.MEMORY_COLLETOR_SIZE);
        System.GC.Collect(); 
		
		if(m_assetBundle != null)m_assetBundle.Unload(false);

		foreach(AssetBundle externalAssetBundle in m_lExternalAssetBundle){
			if(externalAssetBundle != null) externalAssetBundle.Unload(false);
		}
		m_lExternalAssetBundle.Clear();

		UnloadUnUsed();
		Caching.CleanCache();
    }



	#region get - function
	public bool IsLoad() {
		return m_bLoad;
	}
	
	public UnityEngine.Object GetLoadObject() {
		return m_object;
	}
	
	public UnityEngine.AssetBundle GetAssetBundle() {
		return m_assetBundle;
	}
	
	/// <summary>
	/// The caller hands ownership over: the bundle is unloaded and dropped at the next Clear call.
	/// </summary>
	public void AddExternalAssetBundle(AssetBundle externalAssetBundle) {
		// AssetBundle에서 참조하는 Asset이 다른 AssetBundle에 있을 경우 적용한다.
		m_lExternalAssetBundle.Add(externalAssetBundle);
	}
	

	// common function - load prefab
	public GameObject LoadPrefab(string prefabName, int resSrcType, int resPackType) {
		if(Load(prefabName, resSrcType, resPackType) != 1) {
			return null;
		}
		
		// The cast throws when the loaded object is not a GameObject, and the caller gets a new
		// instance rather than the asset itself.
		return (GameObject)GameObject.Instantiate(GetLoadObject());
	}
	
	public GameObject LoadPrefabFromAssetBundle(string prefabName, string assetbundleFileName, int resType) {
		if(LoadAssetBundle(prefabName, assetbundleFileName, resType) != 1) {
			return null;
		}
		
		return (GameObject)GameObject.Instantiate(GetLoadObject());
	}
	
	public rsqUnity GetUnityScript(GameObject _gameObject) {
		return _gameObject.GetComponent<rsqUnity>();
	}
	
	public rsqUnity LoadUnityFromPrefab(string prefabName, int resSrcType, int resPackType) {
		if(Load(prefabName, resSrcType, resPackType) != 1) {
			return null;
		}
		
		return GetUnityScript((GameObject)GameObject.Instantiate(GetLoadObject()));
	}
	
	public rsqUnity LoadUnityFromAssetBundle(string prefabName, string assetbundleFileName, int resType) {
		if(LoadAssetBundle(prefabName, assetbundleFileName, resType) != 1) {
			return null;
		}
		
		return GetUnityScript((GameObject)GameObject.Instantiate(GetLoadObject()));
	}
	#endregion

	#region file exist - function
	/// <summary>
	/// FileInfo.Exists is false for a missing file and also for a path that names a directory.
	/// </summary>
	public bool IsFileExist(string filePath) {
		// get file info.
		System.IO.FileInfo finfo = new System.IO.FileInfo(filePath);
		
		// return check
		return finfo.Exists;
	}

	public bool IsFileExistInDocumentsFolder(string fileName) {
        fileName = rsqFunc.GetFileName_OnlyName(fileName);
        string filePath = rsqApplication.I.DocumentPath + "/" + fileName + ".unity3d";

		return IsFileExist(filePath);
	}

	public bool IsFileExistInDocumentsFolder(string fileName, string fileExp) {
        fileName = rsqFunc.GetFileName_OnlyName(fileName);
		string filePath = rsqApplication.I.DocumentPath + "/" + fileName + "." + fileExp.Replace(".", string.Empty);
		return IsFileExist(filePath);
	}

	/// <summary>
	/// Only the `.unity3d` file is deleted, and any delete error is ignored.
	/// </summary>
	public void DeleteExistFileInDocumentsFolder(string fileName) {
		if(IsFileExistInDocumentsFolder(fileName)){
			// File is EXIST
            fileName = rsqFunc.GetFileName_OnlyName(fileName);
            string filePath = rsqApplication.I.DocumentPath + "/" + fileName + ".unity3d";
			
			// Delete
			System.IO.FileInfo finfo = new System.IO.FileInfo(filePath);
			try {
				finfo.Delete();
			} catch(Exception e){
			}
		}
	}
	#endregion
	

	/// <summary>
	/// Callback shapes. The image or bundle argument is null when loading failed, and loadKey is
	/// passed back unchanged so callers can match replies to requests.
	/// </summary>
	public delegate void FUNC_RESOURCE__ADJUST_IMAGE(Texture2D loadedTexture, object loadKey);
	public delegate void FUNC_UPDATE_ASSETBUNDLE(AssetBundle assetBundle, object loadKey);
}
