/*
 * Receives string callbacks from the Android side and turns each one into game state changes or
 * into entries on NativeEventData, which are keyed by an event name and a field name for other
 * code to read. Awake keeps one persistent instance, renames its GameObject to the class name and
 * disables the component, so only the public handler methods do work. Device info handlers write
 * into rsqFileSystem and rsqApplication, while the IAP, login, Bluetooth and picture handlers only
 * post result events. NetS_ReturnValue decodes a delimited parameter string with ParseParams,
 * stores the account fields on AndroidToolkitBinding and in the save data, refreshes the UI, and
 * may restart the app at the splash level.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

using LitJson;

public class AndroidToolkitManager : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance to reach Awake, and later copies are destroyed, so the handlers run
    /// on one object for the whole app run.
    /// </summary>
    private static AndroidToolkitManager m_instance = null;
    void Awake()
    {
        if(m_instance == null)
        {
            m_instance = this;
            DontDestroyOnLoad(transform.gameObject);
            // Fixes the object's name to the class name, "AndroidToolkitManager", whatever it was
            // called in the scene.
            gameObject.name = GetType().ToString();
        }
        else
        {
            // A duplicate, such as one in a reloaded scene, destroys its own GameObject and leaves
            // the first instance in place.
            Destroy(transform.gameObject);
        }
        
        // Runs for both the kept copy and the destroyed copy. Disabling only stops per-frame
        // callbacks; the public methods can still be called.
        enabled = false;
    }
    
    //Unity에 Debug 로그
    public void UnityDebug(string log) {
    }
    
    
    //Unity Pause
    public void UnityPause(string dummy) {
    }
    //Unity Resume
    public void UnityResume(string dummy) {
    	// Restores normal game speed. UnityPause does not change timeScale, so this matters only
    	// when other code has lowered it.
    	Time.timeScale = 1.0f;
    }
    //Unity Android application exit
    public void UnityExit(string dummy) {
    	Application.Quit();
    }
    
    //Android 기기 제품명 요청 결과
    public void RespondModelName(string deviceName)
    {
        rsqFileSystem.I.SetDeviceName(deviceName);
		
		// Posts success without checking the name; the device-specific rules below run afterwards.
		NativeEventData.I.AddEvent("DeviceName", "bResult", "true");
		
		
		//	예외처리
		if(deviceName.Contains("Galaxy Nexus"))
		{
			// Turns the screen effect off for any name containing the first listed device string.
			rsqFileSystem.I.SetScreenEffect(false);
		}
		
		
		//	Optimus폰인지 확인
		if(deviceName.Contains("Optimus") || deviceName.Contains("optimus") || deviceName.Contains("옵티머스") ||
			deviceName.Contains("LG-SU") || deviceName.Contains("LG-LU") || deviceName.Contains("LG-KU") || deviceName.Contains("LG-F") || deviceName.Contains("LG-")) 
		{
			// Any name containing one of the listed substrings marks the device. For example, a
			// name containing "LG-" is enough on its own.
			rsqFileSystem.I.SetOptimusPhone(true);
		}
		
		
        int processorCount = SystemInfo.processorCount;
        int graphicsMemorySize = SystemInfo.graphicsMemorySize;
        int systemMemorySize = SystemInfo.systemMemorySize;
        // Only the core count is stored, and it comes from Unity's SystemInfo, not from the
        // deviceName argument.
        rsqFileSystem.I.SetCPUCore(processorCount);
        
    }
    
    
    //	Android 기기 ID 요청 결과
    public void RespondModelID(string modelIDorNum)
    {
    	// "none" means no value: the stored ID is left as it is, yet the DeviceID result is still
    	// posted as true.
    	if(modelIDorNum != "none") 
    		rsqFileSystem.I.SetDeviceID(modelIDorNum);
    	
    	NativeEventData.I.AddEvent("DeviceID", "bResult", "true");
    }
    
    //	국가코드 요청 결과
    public void RespondCountryCode(string countryCode)
    {
    	// Uses the same "none" rule as RespondModelID, but posts no event, so callers see the
    	// result only through rsqApplication.
    	if(countryCode != "none") 
    		rsqApplication.I.SetCountryCode(countryCode);	
    	
    }
    
    
    
    public void RespondCarrierName(string carrier)
    {
    	if(carrier != "none")
    		rsqApplication.I.SetCarrierName(carrier);
    		
    }
    
    
    //	Android 마켓 정보 요청 결과
    public void RespondMarketName(string marketName)
    {
    	// Matches five market strings exactly and case-sensitively. Any other value leaves the
    	// current market unchanged.
    	if(marketName == "SKT")
    		rsqDefine.ChangeMarket(TARGET_MARKET.Android_SKT);
    	else if(marketName == "KT")
    		rsqDefine.ChangeMarket(TARGET_MARKET.Android_KT);
    	else if(marketName == "LGT")
    		rsqDefine.ChangeMarket(TARGET_MARKET.Android_LGT);
    	else if(marketName == "Google")
    		rsqDefine.ChangeMarket(TARGET_MARKET.Android_Google);
    	else if(marketName == "Etc")
    		rsqDefine.ChangeMarket(TARGET_MARKET.Android_Etc);
    }
    
    
    
    //	****************************************************************
    //	Android Toolkit Event 처리
    //	****************************************************************
    
    public void EventAlertViewClick(string buttonIndex)
    {
    	try
    	{
    		// Parse throws on text such as "" or "abc", and the catch then drops the click, so no
    		// AlertView event is posted. "2" posts iButton 2.
    		int index = System.Int32.Parse(buttonIndex);    		
    		NativeEventData.I.AddEvent("AlertView", "iButton", index);
    	}
    	catch(System.Exception)
    	{
    	}
    	
    }
    
    
    //	Android IAP Info Load 비동기.
    public void IAP_LoadInfoResult(string productData) 
    {
    	string[] seprator = {"!"};
    	// Splits on "!" and drops empty pieces. "VALID_DATA!Sword!1000" gives three entries, while
    	// "!!" gives none.
    	string[] datas = productData.Split(seprator, System.StringSplitOptions.RemoveEmptyEntries);
    	bool validData = false;
    	bool useIAP = false;
    	int idx;
    	
    	//	유효한 Data인지 찾아보기.
    	{
    		// Stops at the first marker of either kind, so a "NOT_USE_IAP" that comes before
    		// "VALID_DATA" wins.
    		for(idx=0;idx<datas.Length;idx++)
    		{
    			if(datas[idx] == "VALID_DATA") 
    			{
    				validData = true;
    				break;
    			}
    			if(datas[idx] == "NOT_USE_IAP") 
    			{
    				// The flag set here by "NOT_USE_IAP" later selects the "Ban" error.
    				useIAP = true;
    				break;
    			}
    		}
    		
    	}
    
    	
    	// Title and price are read from fixed positions 1 and 2, wherever the marker was found.
    	// With the example above, strProductTitle is "Sword" and strProductPrice is "1000". Fewer
    	// than three entries fails even when the marker is present.
    	if(validData && datas.Length >2)
    	{
    		
        	string purchaseProductTitle = datas[1];
        	string purchaseProductPrice = datas[2];
        	NativeEventData.I.AddEvent("IAP_Info", "bResult", true);
        	NativeEventData.I.AddEvent("IAP_Info", "strProductTitle", purchaseProductTitle);
        	NativeEventData.I.AddEvent("IAP_Info", "strProductPrice", purchaseProductPrice);
        	
    	}
    	else
    	{
    		NativeEventData.I.AddEvent("IAP_Info", "bResult", false);
    		
    		if(useIAP)
    			NativeEventData.I.AddEvent("IAP_Info", "strError", "Ban");
    		else
    			NativeEventData.I.AddEvent("IAP_Info", "strError", "InvalidProduct");
    	}
    
    }
    
    
    //	Android IAP 구입 비동기.
    public void IAP_PurchaseResult(string purchaseResult) 
    {
    	if(purchaseResult == "Purchase")
    	{
        	NativeEventData.I.AddEvent("IAP_PurchaseResult", "bResult", true);
    	}
    	else if(purchaseResult == "Failed")
    	{
        	NativeEventData.I.AddEvent("IAP_PurchaseResult", "bResult", false);
        	NativeEventData.I.AddEvent("IAP_PurchaseResult", "strError", "Fail");	
    	}
    	else if(purchaseResult == "AlreadyPurchased")
    	{
        	// "AlreadyPurchased" counts as success, and strError tells it apart from a fresh
        	// purchase.
        	NativeEventData.I.AddEvent("IAP_PurchaseResult", "bResult", true);
        	NativeEventData.I.AddEvent("IAP_PurchaseResult", "strError", "AleadyPurchase");	
    	}
    	else if(purchaseResult == "Cancel")
    	{
        	NativeEventData.I.AddEvent("IAP_PurchaseResult", "bResult", false);
        	NativeEventData.I.AddEvent("IAP_PurchaseResult", "strError", "Canceled");	        	
    	}
    	else
    	{
        	// Any other string, including null or different casing, is reported as a failure.
        	NativeEventData.I.AddEvent("IAP_PurchaseResult", "bResult", false);
        	NativeEventData.I.AddEvent("IAP_PurchaseResult", "strError", "Unknown Error");	        	
    	}
    	
    }

    //  페이지 취소.
    public void PageCancel(string result)
    {
    	NativeEventData.I.AddEvent("PageCancel", "strResult", result);
    }


    //	로그인 성공.
    public void LoginSuccess(string loginID)
    {

    	// The login ID and the nickname arrive in separate calls; LoginSuccess_Nick adds strNick
    	// to the same Login event.
    	NativeEventData.I.AddEvent("Login", "bResult", true);
    	NativeEventData.I.AddEvent("Login", "strID", loginID);

    }	
    
    public void LoginSuccess_Nick(string nick)
    {
    	NativeEventData.I.AddEvent("Login", "strNick", nick);
    }

    //	로그인 실패.    
    public void LoginError(string errorResult)
    {
    	// Failure and cancel both post bResult false, and the bError value, "Error" or "Cancel",
    	// tells them apart.
    	NativeEventData.I.AddEvent("Login", "bResult", false);
    	NativeEventData.I.AddEvent("Login", "bError", "Error");
    }
    
    //	로그인 취소.
    public void LoginCancel(string result)
    {
    	NativeEventData.I.AddEvent("Login", "bResult", false);
    	NativeEventData.I.AddEvent("Login", "bError", "Cancel");
    }
    
	
	//	로그아웃 성공   
    public void LogoutSuccess(string result)
    {
    	NativeEventData.I.AddEvent("Logout", "bResult", true);
    }
    
    //	로그아웃 취소
    public void LogoutCancel(string result)
    {
    	NativeEventData.I.AddEvent("Logout", "bResult", false);
    }
    
    
    //	블루투스 연결 성공
    public void Bluetooth_ConnectSuccess(string peerName)
    {
    	NativeEventData.I.AddEvent("BluetoothConnect", "bResult", true);
    	NativeEventData.I.AddEvent("BluetoothConnect", "peerName", peerName);
    }
    
    //	블루투스 연결 실패
    public void Bluetooth_ConnectFail(string result)
    {
    	NativeEventData.I.AddEvent("BluetoothConnect", "bResult", false);
    }    
    
    //	블루투스 연결 끊기
    public void Bluetooth_Disconnect(string result)
    {
    	NativeEventData.I.AddEvent("BluetoothDisconnect", "bResult", true);
    }
    
    //	블루투스 데이터 수신
    public void Bluetooth_Recv(string recvData)
    {
    	// The key includes the current BLUETOOTH_REVISION, read before IncreaseBluetoothRevision
    	// is called. With revision 4, the payload is stored under "data4".
    	NativeEventData.I.AddEvent("BluetoothRecv", "data"+NativeEventData.I.BLUETOOTH_REVISION, recvData);
    	NativeEventData.I.IncreaseBluetoothRevision();
    }  
        
    
    //	사진첩에서 사용자 이미지 선택 성공.
    public void ProfilePicture_Success(string result)
    {
    	NativeEventData.I.AddEvent("ProfilePicture", "bResult", true);
    }
    
    public void ProfilePicture_Cancel(string result)
    {
    	NativeEventData.I.AddEvent("ProfilePicture", "bResult", false);
    }
    
    
    
    
    
    
    
    #region Core Auth
    //	Netmarble S SDK
    public void NetS_Result_Success(string result)
    {
    	// Each NetS handler calls AndroidToolkitBinding.UnityResume before posting its result.
    	AndroidToolkitBinding.UnityResume();
    	NativeEventData.I.AddEvent("Netmarble", "bResult", true);
    	
    }
    
    
    public void NetS_Result_Error(string result)
    {
    	AndroidToolkitBinding.UnityResume();
    	NativeEventData.I.AddEvent("Netmarble", "bResult", false);
    	// The raw result string is passed on unchanged under the Error field.
    	NativeEventData.I.AddEvent("Netmarble", "Error", result);
    }
    public void NetS_ReturnValue(string encodedParam)
    {
    	AndroidToolkitBinding.UnityResume();
    	NativeEventData.I.AddEvent("Netmarble", "bResult", true);
    	
	    try
	    {
	    	
	    	// Keeps the values from before this call to decide later whether the account changed.
	    	string oldNetmarbleID = AndroidToolkitBinding.NetmarbleS_NetmarbleID;
	    	PLAYER_AUTH_TYPE oldPlayerType = AndroidToolkitBinding.NetmarbleS_PlayerType;
	    	
	    	string instantID = string.Empty;
	    	string authToken = string.Empty;
	    	string deviceKey = string.Empty;
	    	
	    	string netmarbleID = string.Empty;
	    	// These defaults apply when a key is missing. An accountType of 0 passes the later >=
	    	// 0 check, so the fields are stored even without ACCOUNT_TYPE.
	    	int accountType = 0;
	    	string nickName = string.Empty;
	    	string imagePath = string.Empty;
	    	int sexType = 0;
	    	
	
	    	Dictionary<string, string> netmarblesParam = ParseParams(encodedParam);
	    	foreach (KeyValuePair<string, string> kv in netmarblesParam)
	    	{
				if(kv.Key == "INSTANT_ID")
				{
					instantID = kv.Value;
				}
				else if(kv.Key == "AUTH_TOKEN")
				{
					authToken = kv.Value;
				}
				else if(kv.Key == "DEVICE_KEY")
				{
					deviceKey = kv.Value;
				}
				else if(kv.Key == "NETMARBLE_ID")
				{
					netmarbleID = kv.Value;
				}
				else if(kv.Key == "ACCOUNT_TYPE")
				{
					try
					{
				    	accountType = Int32.Parse(kv.Value);
				    }
				    catch(System.Exception)
				    {
				    	// A non-numeric ACCOUNT_TYPE falls back to the GUEST value instead of
				    	// aborting the whole parse.
				    	accountType = (int)PLAYER_AUTH_TYPE.GUEST;
				    }
				}
				else if(kv.Key == "NICK_NAME")
				{
					nickName = kv.Value;
				}
				else if(kv.Key == "PROFILE_IMAGE")
				{
					imagePath = kv.Value;
				}
				else if(kv.Key == "SEX_TYPE")
				{
					try
					{
				    	sexType = Int32.Parse(kv.Value);
				    }
				    catch(System.Exception)
				    {
				    	sexType = (int)PLAYER_GENDER.EMPTY;
				    }
				}
				else if(kv.Key == "FRIEND_NUM")
				{
					// Exact friend-count keys are skipped here, before the prefix checks below.
					continue;
				}
				else if(kv.Key == "ADDED_FRIEND_NUM")
				{
					continue;
				}
				else if(kv.Key == "ADDED_FRIEND_INSTANT_ID")
				{
					continue;
				}
				else if(kv.Key == "ADDED_FRIEND_NICK_NAME")
				{
					continue;
				}
				else if(kv.Key.Contains("FRIEND_INSTANT_ID_"))
				{
					try
					{
						// 18 is the length of "FRIEND_INSTANT_ID_", so "FRIEND_INSTANT_ID_3"
						// parses to 3. A non-numeric suffix is swallowed by the catch.
						int idx = Int32.Parse(kv.Key.Substring(18));
					}
					catch(System.Exception)
					{
					}
				}
				else if(kv.Key.Contains("FRIEND_NICK_NAME_"))
				{
					try
					{
						// 17 is the length of "FRIEND_NICK_NAME_", so "FRIEND_NICK_NAME_12" parses
						// to 12.
						int idx = Int32.Parse(kv.Key.Substring(17));
					}
					catch(System.Exception)
					{
					}
				}
			}
			
			//	Login시
			if(accountType >= 0)
			{
				AndroidToolkitBinding.NetmarbleS_NetmarbleID = netmarbleID;
				AndroidToolkitBinding.NetmarbleS_NickName = nickName;
				AndroidToolkitBinding.NetmarbleS_InstantID = instantID;
				// The integer is cast without a range check, and an EMPTY result is promoted to
				// GUEST right after.
				AndroidToolkitBinding.NetmarbleS_PlayerType = (PLAYER_AUTH_TYPE)accountType;
				AndroidToolkitBinding.NetmarbleS_Gender = (PLAYER_GENDER)sexType;
				AndroidToolkitBinding.NetmarbleS_ImagePath = imagePath;
				if(AndroidToolkitBinding.NetmarbleS_PlayerType == PLAYER_AUTH_TYPE.EMPTY)
				{
					AndroidToolkitBinding.NetmarbleS_PlayerType = PLAYER_AUTH_TYPE.GUEST;
				}
				
				//	넷마블 기본 이미지일 경우, 이미지 삭제하도록 체크.
				if(rsqFunc.GetFileName_OnlyName(AndroidToolkitBinding.NetmarbleS_ImagePath) == "icon_n0")
				{
					// An image whose file name, without extension, is "icon_n0" is treated as the
					// default image and cleared.
					AndroidToolkitBinding.NetmarbleS_ImagePath = string.Empty;
				}
					
					
				//	User Data 갱신.
	    		rsqFileSaveData.I.SetUserData(
    			AndroidToolkitBinding.NetmarbleS_NetmarbleID, AndroidToolkitBinding.NetmarbleS_NickName, AndroidToolkitBinding.NetmarbleS_InstantID, AndroidToolkitBinding.NetmarbleS_PlayerType, 
    			AndroidToolkitBinding.NetmarbleS_BirthDate,	AndroidToolkitBinding.NetmarbleS_Gender, AndroidToolkitBinding.NetmarbleS_ImagePath);

				
			}


			//	UI 갱신.
			if(rsqApplication.I.TUX != null) rsqApplication.I.TUX.Event_RefreshUserInfo();
			// An exception earlier in the try skips this reset, because the catch below does
			// nothing.
			AndroidToolkitBinding.IsNetmarbleRequesting = false;
			
			if(accountType >= 0)
			{
				//	Login 정보가 변경되었을때 리붓.
				if(oldNetmarbleID != AndroidToolkitBinding.NetmarbleS_NetmarbleID && oldPlayerType != PLAYER_AUTH_TYPE.EMPTY)
				{
	    	    	// The restart happens only when the ID changed and there was a previous
	    	    	// account. A first login from EMPTY does not restart.
	    	    	rsqSoundManager.I.SetMenuBgmStop();
	    			rsqApplication.I.ChangeAppState(null, rsqDefine.LEVEL__SPLASH);
				}
			}
			
	    }
	    catch(System.Exception)
	    {
	    }
    	
    }
    
    
    
	/// <summary>
	///	Parameter String 파싱
	/// </summary>    
    private Dictionary<string, string> ParseParams(string ParamsData)
    {

    	Dictionary<string, string> dResult = new Dictionary<string, string>();
    	// Entries are split on the first separator, and each entry on the second; empty entries
    	// are dropped.
    	string[] lineSepArray = new string[1] {"]*]^[*["};
    	string[] keyValueSepArray = new string[1] {"[!^!]"};
    	string[] paramsLine = ParamsData.Split(lineSepArray, StringSplitOptions.RemoveEmptyEntries);

		for (int i = 0; i < paramsLine.Length; i++)
		{
		    // "A[!^!]1]*]^[*[B" gives A mapped to "1" and B mapped to an empty string. Text after
		    // a second key-value separator is ignored.
		    string[] splitKeyValue = paramsLine[i].Split(keyValueSepArray, StringSplitOptions.None);

		    if (splitKeyValue.Length == 1)
		    {
		        // For duplicate keys, the first value seen is kept.
		        if (!dResult.ContainsKey(splitKeyValue[0])) { dResult.Add(splitKeyValue[0], string.Empty); }
		    }
		    else if (splitKeyValue.Length > 1)
		    {
		        if (!dResult.ContainsKey(splitKeyValue[0])) { dResult.Add(splitKeyValue[0], splitKeyValue[1]); }
		    }
		    else
		    {
		    	continue;
		    }
		}
		
		
		return dResult;
    }

    #endregion    
    
    
    private void OnApplicationPause(bool pause)
	{
		if(!pause)
		{
		}
	}
    
}
