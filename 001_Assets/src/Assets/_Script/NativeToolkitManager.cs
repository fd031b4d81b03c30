/*
 * Receives string messages on a single persistent GameObject and turns each one into entries in
 * NativeEventData.I, keyed by an event name and a field name, for other code to read later. Every
 * handler takes one string argument, even where it ignores it. Handlers that report a result write
 * bResult together with any detail fields for the same event name. Only Bluetooth_Recv also
 * changes shared state, by advancing the Bluetooth revision counter after storing each packet.
 */
using UnityEngine;

public class NativeToolkitManager : MonoBehaviour {
	
	// ApplicationWillResignActive event
	public delegate void ApplicationWillResignActiveHandler();
	public static event ApplicationWillResignActiveHandler appWillResignActive;

	private static NativeToolkitManager _instance = null;
	
	void Awake()
	{
		// The first instance to wake up is kept across scene loads and every later copy destroys
		// itself, so at most one receiver stays alive.
		if( _instance == null )
		{
			_instance = this;
            DontDestroyOnLoad( transform.gameObject );
			// Renames the object to the class name, giving it a fixed name that callers looking it
			// up by name can find.
			gameObject.name = this.GetType().ToString();
		}
		else
		{
			Destroy(transform.gameObject);
		}	
	}
	
	public void applicationWillResignActive( string empty )
	{
		// With no subscribers the event is null, and invoking it would throw
		// NullReferenceException.
		if( appWillResignActive != null )
			appWillResignActive();
	}
	

	public void loadLevel( string scene )
	{
	}
	
	public void loadLevelAsync( string scene )
	{
	}
	
	public void loadLevelAdditive( string scene )
	{
	}
	
	public void loadLevelAdditiveAsync( string scene )
	{
	}

    public void EventAlertViewClick(string buttonIndex)
    {
        try
        {
            // If the button index can't be parsed as an int, the exception is swallowed and no
            // AlertView event is recorded.
            int index = int.Parse(buttonIndex);
            NativeEventData.I.AddEvent("AlertView", "iButton", index);
        }
        catch (System.Exception)
        { }
    }

    #region IAP variable
    public void IAP_LoadInfoResult(string productData)
    {   //iap data load 결과
        // The data is split on "!" with empty pieces dropped, so "VALID_DATA!Gold!1.99" gives
        // three fields.
        string[] values = productData.Split(new string[] { "!" }, System.StringSplitOptions.RemoveEmptyEntries);

        bool valid = false;
        bool ip = false;

        // The scan stops at the first marker found, so whichever of VALID_DATA and NOT_USE_IAP
        // comes first decides the case.
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] == "VALID_DATA")
            {
                valid = true;
                break;
            }
            else if (values[i] == "NOT_USE_IAP")
            {
                ip = true;
                break;
            }
        }

        // Title and price are always read from positions 1 and 2, wherever the marker sits. For
        // "VALID_DATA!Gold!1.99" the title is "Gold" and the price is "1.99". A valid marker with
        // fewer than three fields is reported as InvalidProduct.
        if (valid && (values.Length > 2))
        {
            string productTitle = values[1];
            string productPrice = values[2];

            NativeEventData.I.AddEvent("IAP_Info", "bResult", true);
            NativeEventData.I.AddEvent("IAP_Info", "strProductTitle", productTitle);
            NativeEventData.I.AddEvent("IAP_Info", "strProductPrice", productPrice);
        }
        else
        {
            NativeEventData.I.AddEvent("IAP_Info", "bResult", false);
            if (ip)
            {
                NativeEventData.I.AddEvent("IAP_Info", "strError", "Ban");    //상점 사용 금지
            }
            else
            {
                NativeEventData.I.AddEvent("IAP_Info", "strError", "InvalidProduct");    //상품 정보 로드 실패
            }
        }
    }
    public void IAP_PurchaseResult(string purchaseResult)
    {   //구매 결과
        // Only exact matches are recognised. AlreadyPurchased counts as a success (bResult true),
        // while any unlisted string gives bResult false with "Unknown Error".
        if (purchaseResult == "Purchase")
        {
            NativeEventData.I.AddEvent("IAP_PurchaseResult", "bResult", true);
            NativeEventData.I.AddEvent("IAP_PurchaseResult", "strError", "SuccessPurchase");    // 첫 구매 성공
        }
        else if (purchaseResult == "Failed")
        {
            NativeEventData.I.AddEvent("IAP_PurchaseResult", "bResult", false);
            NativeEventData.I.AddEvent("IAP_PurchaseResult", "strError", "Fail");   // 구매 실패
        }
        else if (purchaseResult == "AlreadyPurchased")
        {
            NativeEventData.I.AddEvent("IAP_PurchaseResult", "bResult", true);
            NativeEventData.I.AddEvent("IAP_PurchaseResult", "strError", "AleadyPurchase"); // 이미 구매한 상품
        }
        else if (purchaseResult == "Cancel")
        {
            NativeEventData.I.AddEvent("IAP_PurchaseResult", "bResult", false);
            NativeEventData.I.AddEvent("IAP_PurchaseResult", "strError", "Canceled");
        }
        else
        {
            NativeEventData.I.AddEvent("IAP_PurchaseResult", "bResult", false);
            NativeEventData.I.AddEvent("IAP_PurchaseResult", "strError", "Unknown Error");
        }
    }
    public void IAP_PurchaseReceipt(string receiptStr)
    {
        // The receipt goes under the same event name as the purchase result, so readers of
        // IAP_PurchaseResult find it next to bResult.
        NativeEventData.I.AddEvent("IAP_PurchaseResult", "strReceipt", receiptStr);
    }
    #endregion

    #region GameCenter
    public void GameCenter_ResponseIsAvailable(string result)
    {
        if (result == "Available")
        {
            NativeEventData.I.AddEvent("GameCenter_IsAvailable", "bResult", true);
        }
        else
        {
            NativeEventData.I.AddEvent("GameCenter_IsAvailable", "bResult", false);
        }
    }
    public void GameCenter_Connected(string result)
    {
        if (result == "Connected")
        {
            NativeEventData.I.AddEvent("GameCenter_Connected", "bResult", true);
        }
        else
        {
            NativeEventData.I.AddEvent("GameCenter_Connected", "bResult", false);
        }
    }
    public void GameCenter_CloseBoard(string result)
    {
        NativeEventData.I.AddEvent("GameCenter_CloseBoard", "bResult", true);
    }
    public void GameCenter_CompleteAchievement(string id)
    {
        // The key is built from the id, so each achievement gets its own field: id "a1" is stored
        // under "stra1" with value "a1".
        NativeEventData.I.AddEvent("GameCenter_NewAchievement", "str" + id, id);
    }
    public void GameCenter_Error(string error)
    {
        NativeEventData.I.AddEvent("GameCenter_Error", "strError", error);
    }
    #endregion

    public void PageCancel(string result)
    {
        NativeEventData.I.AddEvent("PageCancel", "strResult", result);
    }

    #region Native UserData
    public void UserData_Request_Login_ID(string id)
    {

    }
    public void UserData_Request_Login_PW(string pw)
    {

    }
    public void UserData_Request_Logout(string result)
    {

    }

    public void UserData_Request_Join_ID(string id)
    {
    }
    public void UserData_Request_Join_PW(string pw)
    {
    }
    public void UserData_Request_Join_PW_Confirm(string pw_confirm)
    {
    }
    public void UserData_Request_Find_PW(string id)
    {
    }

    public void UserData_Request_Auth_Device_ID(string id)
    {
    }
    public void UserData_Request_Auth_Device_PW(string pw)
    {
    }

    public void UserData_Request_ChangePW_PW_Prev(string pw_prev)
    {
    }
    public void UserData_Request_ChangePW_PW_New(string pw_new)
    {
    }
    public void UserData_Request_ChangePW_PW_Confirm(string pw_confirm)
    {
    }
    #endregion

    #region Native Login
    public void LoginSuccess(string loginID)
    {
        NativeEventData.I.AddEvent("Login", "bResult", true);
        NativeEventData.I.AddEvent("Login", "strID", loginID);
    }
    public void LoginSuccess_Nick(string nick)
    {
        NativeEventData.I.AddEvent("Login", "strNick", nick);
    }
    public void LoginError(string errorResult)
    {
        NativeEventData.I.AddEvent("Login", "bResult", false);
        // The errorResult text is ignored, and the fixed string "Error" is stored under the key
        // bError.
        NativeEventData.I.AddEvent("Login", "bError", "Error");
    }
    public void LoginCancel(string result)
    {
        NativeEventData.I.AddEvent("Login", "bResult", false);
        NativeEventData.I.AddEvent("Login", "bError", "Cancel");
    }
    public void LogoutSuccess(string result)
    {
        NativeEventData.I.AddEvent("Logout", "bResult", true);
    }
    public void LogoutCancel(string result)
    {
        NativeEventData.I.AddEvent("Logout", "bResult", false);
    }
    #endregion

    #region Native DeviceLocalization
    public void SetDeviceLocalization(string localeCode)
    {
        // Only the exact code "ko" maps to 0. Any other value, including "ko-KR", maps to 1.
        if (localeCode == "ko")
        {
            NativeEventData.I.AddEvent("DeviceLocale", "localeCode", 0);
        }
        else
        {
            NativeEventData.I.AddEvent("DeviceLocale", "localeCode", 1);
        }
    }
    #endregion

    #region Native Bluetooth
    public void Bluetooth_ConnectSuccess(string peerName)
    {
        NativeEventData.I.AddEvent("BluetoothConnect", "bResult", true);
        NativeEventData.I.AddEvent("BluetoothConnect", "peerName", peerName);
    }
    public void Bluetooth_ConnectFail(string result)
    {
        NativeEventData.I.AddEvent("BluetoothConnect", "bResult", false);
    }

    public void Bluetooth_Disconnect(string result)
    {
        NativeEventData.I.AddEvent("BluetoothDisconnect", "bResult", true);
    }

    public void Bluetooth_Recv(string recvData)
    {
        // Each packet is stored under a key carrying the current revision, such as "data3", and
        // the revision is advanced only afterwards. Swapping these two calls would file the packet
        // under the next key.
        NativeEventData.I.AddEvent("BluetoothRecv", "data"+NativeEventData.I.BLUETOOTH_REVISION, recvData);
        NativeEventData.I.IncreaseBluetoothRevision();
    }
    #endregion

    #region Native ProfilePicture

    public void ProfilePicture_Success(string result)
    {
        NativeEventData.I.AddEvent("ProfilePicture", "bResult", true);
    }
    public void ProfilePicture_Cancel(string result)
    {
        NativeEventData.I.AddEvent("ProfilePicture", "bResult", false);
    }
    #endregion


}
