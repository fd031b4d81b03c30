/*
 * Loads a queued list of resources, each from the built-in Resources folder or from a ".unity3d"
 * asset bundle file under the document path, and tracks progress. Callers reset with InitData
 * (Start does this), queue items with AddResource, then run LoadStart as a coroutine. LoadStart
 * starts one LoadItem coroutine per item, all sharing one rsqLoadResult, and checks every 0.2
 * seconds until every item is stored or any item has marked failure. Loaded objects are kept by
 * queue index, which GetLoadedObject and GetLoadPercent read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class rsqLoadResItem
{
	public string	m_fileName;
	public int		m_resSrcType;		///< LOADING_RESOURCE_SRCTYPE
	public int		m_resPackType;		///< LOADING_RESOURCE_PACKTYPE
	
	public rsqLoadResItem( string fileName, int resSrcType, int resPackType )
	{
		m_fileName = fileName;
		m_resSrcType = resSrcType;
		m_resPackType = resPackType;
	}
}

public class rsqLoadResult
{
	public LOAD_RESULT_PROGRESS m_progress = LOAD_RESULT_PROGRESS.InProgress;			///< 결과 진행 상태
}
	
public class rsqLoadManager : MonoBehaviour {
	private List<rsqLoadResItem>			m_lLoadResDB;		///< 로딩 목록
	/// <summary>
	/// Keyed by queue position, so GetLoadedObject(i) returns the result of the i-th AddResource
	/// call; its Count is the progress measure.
	/// </summary>
	private Dictionary<int, Object>		m_lLoadedObject;	///< 로딩한 목록
	private int						m_nLoadTotal;		///< 전체 개수
	private rsqLoadResult			m_loadResult;		///< 처리 결과
	
	public void Start()
	{
		m_loadResult = new rsqLoadResult();		
		InitData();
	}
	
	public void InitData()
	{
		if( m_lLoadResDB == null )
			m_lLoadResDB = new List<rsqLoadResItem>();
		else
			m_lLoadResDB.Clear();
		
		if( m_lLoadedObject == null )
			m_lLoadedObject = new Dictionary<int, Object>();
		else
			m_lLoadedObject.Clear();
		
		m_nLoadTotal = 0;
	}
	
	public int AddResource( string fileName, int resSrcType, int resPackType )
	{
		m_lLoadResDB.Add( new rsqLoadResItem( fileName, resSrcType, resPackType ) );
		m_nLoadTotal = m_lLoadResDB.Count;
		return m_nLoadTotal;
	}
	
	public int AddResource(rsqLoadingData loadingData)
	{
		m_lLoadResDB.Add(new rsqLoadResItem(loadingData.m_fileName, loadingData.m_srcType, loadingData.m_packType));
		m_nLoadTotal = m_lLoadResDB.Count;
		return m_nLoadTotal;
	}
	
	public IEnumerator LoadStart()
	{
		rsqLoadResult pLoadResult_Total = LoadList();
		
		// The wait ends when every item is stored or some LoadItem has set the shared result to
		// Failure. With nothing queued the loop is skipped and the result is Success.
		while(m_lLoadedObject.Count < m_nLoadTotal)
		{
			if(pLoadResult_Total.m_progress != LOAD_RESULT_PROGRESS.InProgress)
				break;
			yield return new WaitForSeconds(0.2f);
		}
		
		if(pLoadResult_Total.m_progress == LOAD_RESULT_PROGRESS.Failure)
		{
			// One failed item discards everything already loaded, so GetLoadedObject then returns
			// null for all indexes.
			m_lLoadedObject.Clear();
			m_loadResult.m_progress = LOAD_RESULT_PROGRESS.Failure;
		}
		else
			m_loadResult.m_progress = LOAD_RESULT_PROGRESS.Success;
		
		yield return true;
	}
	
	private rsqLoadResult LoadList()
	{
		rsqLoadResult loadResult = new rsqLoadResult();
		
		for( int i = 0; i < m_nLoadTotal; ++i )
		{
			StartCoroutine(LoadItem(loadResult, m_lLoadResDB[i], i));
		}
		
		return loadResult;
	}
	
	private IEnumerator LoadItem(rsqLoadResult pLoadResult_Total, rsqLoadResItem resItem, int iResDB )
	{
		int subLoadResult = -1;
		
		string			fileName = resItem.m_fileName;
		int			fileSrcType = resItem.m_resSrcType;
		int			filePackType = resItem.m_resPackType;
		
		Object			loadObject = null;
		AssetBundle		loadAssetBundle = null;
		WWW				www = null;
		
		// Source type 1 tries Resources first; any other type, or a Resources miss, falls through
		// to the bundle file below.
		if( fileSrcType == 1 )	//LOADING_RESOURCE_SRCTYPE.INNER_RESOURCE
		{
			loadObject = Resources.Load( fileName );
			yield return true;
				
		}
		else
		{
			loadObject = null;
			loadAssetBundle = null;
			www = null;
		}
		
		if( loadObject != null )
		{
			subLoadResult = 1;
				
			yield return true;
				
		}
		else
		{
			// Bundle path is the document path plus the name from
			// rsqFunc.GetFileName_WithoutExpansion and ".unity3d".
			string filePath = rsqApplication.I.DocumentPath + "/" + rsqFunc.GetFileName_WithoutExpansion( fileName ) + ".unity3d" ;
			if (!IsFileExist(filePath))
			{
				// Result codes: 1 is loaded, 7 is missing file, 3 is a WWW error; any code other
				// than 1 marks the shared result as Failure.
				subLoadResult = 7;
				
				loadObject = null;
				loadAssetBundle = null;
				www = null;
				yield return true;
			}
			else
			{				
				www = new WWW( "file://" + filePath );
				www.threadPriority = ThreadPriority.High;
				yield return true;
				
				while(true)
				{
					if(www.isDone)
					{
						if(www.error == null)
						{
							loadAssetBundle = www.assetBundle;
							loadObject = loadAssetBundle;
							subLoadResult = 1;
							break;
						}
						else
						{
							subLoadResult = 3;
							
							break;
						}
					}
					yield return new WaitForSeconds(0.2f);
				}
			}
		}
		
		yield return subLoadResult;

		if( subLoadResult == 1 )
		{
			m_lLoadedObject.Add(iResDB, loadObject);
				
			// For a Resources load loadAssetBundle is still null when it is passed here.
			rsqResource.I.AddExternalAssetBundle(loadAssetBundle);

		}
		else if( subLoadResult != -1 )
		{
			pLoadResult_Total.m_progress = LOAD_RESULT_PROGRESS.Failure;
		}
		
		yield return subLoadResult;
	}
	
	public float GetLoadPercent()
	{
		// Example: 3 of 4 items loaded gives 3 * 100 / 4f = 75.
		return (m_lLoadedObject.Count * 100/ (float)m_nLoadTotal);
	}
	
	public rsqLoadResult GetLoadResult()
	{
		return m_loadResult;
	}
	
	public Object GetLoadedObject( int iRes )
	{
		if( m_lLoadedObject.ContainsKey(iRes) )
			return m_lLoadedObject[iRes];
		else 
			return null;
	}
	private bool IsFileExist(string filePath)
	{
		FileInfo fileInfo = new FileInfo(filePath);
		return fileInfo.Exists;
	}
}
