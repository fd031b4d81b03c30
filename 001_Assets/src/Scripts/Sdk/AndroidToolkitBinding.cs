/*
 * Forwards calls from Unity C# to Java methods on the current Android activity, each by method
 * name with string arguments. Init must run first, since it fetches the activity from UnityPlayer,
 * and every call goes through CallJNIFunc. Nothing here returns a value from Java. The static
 * profile fields are declared but never assigned in this class.
 */
using UnityEngine;

public class AndroidToolkitBinding {
	/// <summary>
	/// The profile fields are only declared here; the string ones start empty.
	/// </summary>
	public static PLAYER_AUTH_TYPE NetmarbleS_PlayerType;
	public static string NetmarbleS_NetmarbleID = string.Empty;
	public static string NetmarbleS_InstantID = string.Empty;
	public static string NetmarbleS_NickName = string.Empty;
	public static string NetmarbleS_ImagePath = string.Empty;
	public static string NetmarbleS_BirthDate = string.Empty;
	public static PLAYER_GENDER NetmarbleS_Gender;
	/// <summary>
	/// Set by each of the three login requests below; no method here resets it.
	/// </summary>
	public static bool IsNetmarbleRequesting = false;

	/// <summary>
	/// Stays null until Init runs, so any earlier call fails with a NullReferenceException.
	/// </summary>
	public static AndroidJavaObject activity;
	
	// Use this for initialization
	public static void Init() {
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = up.GetStatic<AndroidJavaObject>("currentActivity");
	}

	/// <summary>
	/// Arguments are passed in order, and the method name must match the Java side exactly.
	/// </summary>
	private static void CallJNIFunc(string method, params System.Object[] param){
		activity.Call(method, param);
	}

	public static void UnityPause() {
	}
	/// <summary>
	/// Restores normal game speed; UnityPause leaves Time.timeScale alone.
	/// </summary>
	public static void UnityResume() {
		Time.timeScale = 1;
	}
	public static void DeactivateUI() {
		CallJNIFunc("HideAllView");
	}
	public static void UnityExit() {
		Application.Quit();
	}
	public static void ResetFullScreen() {
		CallJNIFunc("ResetFullScreen");
	}

	public static void CheckARM() {
		CallJNIFunc("CheckARM");
	}
	public static void RequestModelName() {
		CallJNIFunc("RequestModelName");
	}


	public static void PrintAlertPopup( string title, string message, string btn1 ){
		CallJNIFunc("AlertPopup_1Btn", title, message, btn1);
	}
	public static void PrintAlertPopup( string title, string message, string btn1, string btn2 ){
		CallJNIFunc("AlertPopup_2Btn", title, message, btn1, btn2);
	}
	/// <summary>
	/// Zero extra labels uses the one-button popup and one uses the two-button popup; two or more
	/// are joined with "&amp;&amp;", and any beyond the third are dropped.
	/// </summary>
	public static void PrintAlertPopup( string title, string message, string btn1, string[] btns ){
		if(btns.Length == 0)
			CallJNIFunc("AlertPopup_1Btn", title, message, btn1);
		if(btns.Length == 1)
			CallJNIFunc("AlertPopup_2Btn", title, message, btn1, btns[0]);
		// For example, extra labels "A" and "B" arrive as "A&&B".
		if(btns.Length == 2)
			CallJNIFunc("AlertPopup_Btns", title, message, btn1, btns[0] + "&&" + btns[1]);
		else if(btns.Length >= 3)
			CallJNIFunc("AlertPopup_Btns", title, message, btn1, btns[0] + "&&" + btns[1] + "&&" + btns[2]);
	}

	public static void IAP_RequestProductData( string productID ){
		CallJNIFunc("IAP_RequestProduct", productID);
	}
	public static void IAP_PurchaseProductWithProductID( string productID, string productName, string productInfo ){
		CallJNIFunc("IAP_PurchaseProduct", productID, productName, productInfo);
	}

	public static void Web_LoadView( string url ){
		CallJNIFunc("WebView_LoadView", url);
	}
	/// <summary>
	/// Each overload sends a different number of POST field and value pairs, up to six, to a Java
	/// method whose name ends in that count.
	/// </summary>
	public static void Web_LoadView( string url, string postField1, string postData1 ){
		CallJNIFunc("WebView_LoadView_WithPost1", url, postField1, postData1);
	}
	public static void Web_LoadView( string url, string postField1, string postData1, string postField2, string postData2 ){
		CallJNIFunc("WebView_LoadView_WithPost2", url, postField1, postData1, postField2, postData2);
	}
	public static void Web_LoadView( string url, string postField1, string postData1, string postField2, string postData2,
	                                string postField3, string postData3 ){
		CallJNIFunc("WebView_LoadView_WithPost3", url, postField1, postData1, postField2, postData2, postField3, postData3);
	}
	public static void Web_LoadView( string url, string postField1, string postData1, string postField2, string postData2,
	                                string postField3, string postData3, string postField4, string postData4){
		CallJNIFunc("WebView_LoadView_WithPost4", url, postField1, postData1, postField2, postData2, postField3, postData3, postField4, postData4);
	}
	public static void Web_LoadView( string url, string postField1, string postData1, string postField2, string postData2,
	                                string postField3, string postData3, string postField4, string postData4,
	                                string postField5, string postData5){
		CallJNIFunc("WebView_LoadView_WithPost5", url, postField1, postData1, postField2, postData2, postField3, postData3, postField4, postData4,
		            postField5, postData5);
	}
	public static void Web_LoadView( string url, string postField1, string postData1, string postField2, string postData2,
	                                string postField3, string postData3, string postField4, string postData4,
	                                string postField5, string postData5, string postField6, string postData6){
		CallJNIFunc("WebView_LoadView_WithPost6", url, postField1, postData1, postField2, postData2, postField3, postData3, postField4, postData4,
		            postField5, postData5, postField6, postData6);
	}

	public static void Loading_ShowIndicator(){
		CallJNIFunc("ShowLoadingIndicator");
	}
	public static void Show_ProgressPopup(){
		CallJNIFunc("ShowProgressPopup");
	}
	public static void Hide_ProgressPopup(){
		CallJNIFunc("HideProgressPopup");
	}

	public static void RequestDeviceID(){
		CallJNIFunc("CheckDeviceID");
	}

	public static void OpenMarketPage(){
		CallJNIFunc("OpenMarketPage");
	}

	/// <summary>
	/// The flag chooses which source label is sent as the second argument.
	/// </summary>
	public static void ProfilePicture( string fileName, bool bCamera ){
		if( bCamera == true ) CallJNIFunc("TakePicture", fileName, "CAMERA");
		else CallJNIFunc("TakePicture", fileName, "GALLLERY");
	}



	// netmarbles
	public static void NetmarbleS_AutoLogin() {
		// The login calls set the requesting flag and call UnityPause first; the profile and
		// friend calls below do neither.
		IsNetmarbleRequesting = true;
		UnityPause();
		CallJNIFunc("NetmarbleS_AutoLogin");
	}
	public static void NetmarbleS_OpenDashboardOrLogin() {
		IsNetmarbleRequesting = true;
		UnityPause();
		CallJNIFunc("NetmarbleS_OpenDashboardOrLogin");
	}
	public static void NetmarbleS_Relogin() {
		IsNetmarbleRequesting = true;
		UnityPause();
		CallJNIFunc("NetmarbleS_Relogin");
	}
	public static void NetmarbleS_GetMyProfile() {
		CallJNIFunc("NetmarbleS_GetMyProfile");
	}
	public static void NetmarbleS_GetFriendProfile(string friendInstantID) {
		CallJNIFunc("NetmarbleS_GetFriendProfile", friendInstantID);
	}
	public static void NetmarbleS_GetFriendList() {
		CallJNIFunc("NetmarbleS_GetFriendList");
	}
	public static void NetmarbleS_AddFriend(string friendInstantID) {
		CallJNIFunc("NetmarbleS_AddFriend", friendInstantID);
	}
}
