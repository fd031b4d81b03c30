/*
 * Static, stateless helpers for the game. They cover interpolation of floats, vectors and colors
 * (linear, quadratic, and eased through a quadratic progress curve), screen, ray and
 * world-position conversion through the main camera, and slicing of paths and file names. They
 * also cover clamped addition, text width estimated from per-character weights, Base64 and
 * XOR-Base64 string encoding, and the experience, level, rank and reward tables for play results.
 * Every level and experience helper rebuilds the same step table from GetExpSteps, and the XOR
 * encoder and decoder must use the same key bytes to round-trip.
 */
using UnityEngine;

using System;
using System.Text;
using System.IO;

public static class rsqFunc
{
	// Point Interpolation ==============================================================================================
	// Normal-Binary Itplation
	public static float Interpolation(float A, float B, float count, float length)
	{
		if(length > 0) {
			// Weights A by the remaining share and B by the elapsed share. For example, A=0, B=10,
			// count=3, length=4 gives (0*1+10*3)/4 = 7.5. count is not clamped, so values outside
			// 0..length extrapolate.
			return (A * (length - count) + B * count) / length;
		} else {
			return 0.0f;
		}
	}
	
	// Normal-Binary Itplation by ratio (0 = A, 1 = B)
	public static float Interpolation(float A, float B, float ratio)
	{
		return Interpolation(A, B, ratio, 1.0f);
	}
	
	// Normal-Ternary Itplation
	public static float Interpolation(float A, float B, float C, float count, float length)
	{
		if(length > 0) {
			// Quadratic Bezier with B as the control point. At count = length/2 it gives 0.25A +
			// 0.5B + 0.25C, so the curve does not pass through B.
			return (A*(length-count)*(length-count) + B*2.0f*(length-count)*count + C*count*count) / (length*length);
		} else {
			return 0.0f;
		}
	}
	
	// Normal-Vector3-Binary Itplation
	public static Vector3 Interpolation(Vector3 A, Vector3 B, float count, float length)
	{		
		if(length > 0) {
			return (A * (length - count) + B * count) / length;
		} else {
			return Vector3.zero;
		}
	}
	
	// Normal-Vector3-Binary Itplation by ratio (0 = A, 1 = B)
	public static Vector3 Interpolation(Vector3 A, Vector3 B, float ratio)
	{
		return Interpolation(A, B, ratio, 1.0f);
	}
	
	// Normal-Vector3-Ternary Itplation
	public static Vector3 Interpolation(Vector3 A, Vector3 B, Vector3 C, float count, float length)
	{
		if(length > 0) {
			return (A*(length-count)*(length-count) + B*2.0f*(length-count)*count + C*count*count) / (length*length);
		} else {
			return Vector3.zero;
		}
	}
	
	// Normal-Color-Binary Itplation
	public static Color Interpolation(Color A, Color B, float count, float length)
	{		
		if(length > 0) {
			return (A * (length - count) + B * count) / length;
		} else {
			// A zero or negative length gives white for colors, while the float and vector
			// overloads give zero.
			return Color.white;
		}
	}
	
	// Normal-Color-Binary Itplation by ratio (0 = A, 1 = B)
	public static Color Interpolation(Color A, Color B, float ratio)
	{
		return Interpolation(A, B, ratio, 1.0f);
	}
	
	// Normal-Color-Ternary Itplation
	public static Color Interpolation(Color A, Color B, Color C, float count, float length)
	{
		if(length > 0) {
			return (A*(length-count)*(length-count) + B*2.0f*(length-count)*count + C*count*count) / (length*length);
		} else {
			return Color.white;
		}
	}
	
	// Acc-Binary Itplation
	public static float Interpolation_Acc(float A, float B, float count, float length, float acc)
	{
		if(length > 0)
		{
			// Eases progress with a quadratic curve from 0 to 1 whose middle control is 0.5 -
			// 0.4*acc. Halfway through, acc=-1 (control 0.9) gives 0.7, acc=0 gives 0.5 (linear),
			// and acc=1 (control 0.1) gives 0.3. Negative acc therefore starts fast and slows
			// down.
			float progressed_ratio = Interpolation(0.0f, 0.5f - acc*0.4f, 1.0f, count, length);
			float progressed_length = progressed_ratio * length;
			
			return (A * (length - progressed_length) + B * progressed_length) / length;
		} else {
			return 0.0f;
		}
	}
	
	// AccVector3-Binary Itplation
	public static Vector3 Interpolation_Acc(Vector3 A, Vector3 B, float count, float length, float acc)
	{
		if(length > 0)
		{
			float progressed_ratio = Interpolation(0.0f, 0.5f - acc*0.4f, 1.0f, count, length);
			float progressed_length = progressed_ratio * length;
			
			return (A * (length - progressed_length) + B * progressed_length) / length;
		} else {
			return Vector3.zero;
		}
	}
	
	// AccColor-Binary Itplation
	public static Color Interpolation_Acc(Color A, Color B, float count, float length, float acc)
	{
		if(length > 0)
		{
			float progressed_ratio = Interpolation(0.0f, 0.5f - acc*0.4f, 1.0f, count, length);
			float progressed_length = progressed_ratio * length;
			
			return (A * (length - progressed_length) + B * progressed_length) / length;
		} else {
			return Color.white;
		}
	}
	
	// Acc-Binary Itplation without acc : the usual slow-down (acc -1)
	public static float Interpolation_Acc(float A, float B, float count, float length)
	{
		return Interpolation_Acc(A, B, count, length, -1.0f);
	}
	
	public static Vector3 Interpolation_Acc(Vector3 A, Vector3 B, float count, float length)
	{
		return Interpolation_Acc(A, B, count, length, -1.0f);
	}
	
	public static Color Interpolation_Acc(Color A, Color B, float count, float length)
	{
		return Interpolation_Acc(A, B, count, length, -1.0f);
	}
	
	
	// AccVector3-Ternary Itplation
	// 폭발하는 것 같은 연출에서 쓰임 (A는 약간 멀어지면서 반짝 바로바로 나타나지고, B는 B에서 C로 이동하면서 다가옴.)
	public static Vector3 Interpolation_Acc(Vector3 A, Vector3 B, Vector3 C, Vector3 D, float count, float length, float acc)
	{
		if(length > 0)
		{
			float progressed_ratio = Interpolation(0.0f, 0.5f - acc*0.4f, 1.0f, count, length);
			float progressed_length = progressed_ratio * length;
			// Cubic Bezier from A to D with controls B and C, driven by the eased progress rather
			// than by count directly.
			float rest_length = length - progressed_length;
			
			return (A*rest_length*rest_length*rest_length + B*3.0f*rest_length* rest_length* progressed_length + C*3.0f*rest_length*progressed_length*progressed_length + D*progressed_length*progressed_length*progressed_length) / (length*length*length);
		} else {
			return Vector3.zero;
		}
	}
	
	// ScreenFunctions ==================================================================================================
	public static bool IsRayHit(Vector2 screenPos, Collider targetCollider)
	{
		try {
			Ray rayToClick = Camera.main.ScreenPointToRay(screenPos);
			RaycastHit hitSlide;
			// When the ray hits nothing, hitSlide stays default and its collider is null. Any
			// exception, for example from a missing main camera, makes the method return false.
			Physics.Raycast(rayToClick, out hitSlide);
	
			if(hitSlide.collider == targetCollider) {
				return true;
			} else {
				return false;
			}
		} catch(Exception e) {
			return false;
		}
	}
	
	public static RaycastHit[] GetRayHitColliders(Vector2 screenPos)
	{
		try {
			Ray rayToClick = Camera.main.ScreenPointToRay(screenPos);
			// Hits are limited to 10000 units. On an exception the method returns null rather than
			// an empty array.
			return Physics.RaycastAll(rayToClick, 10000.0f);
		} catch(Exception e) {
			return null;
		}
	}
	
	// Utilization Functions =============================================================================================
	public static string MakeDocumentPath(string AppAssetPath)
	{
		int nFind = 0;
		string documentPath = string.Empty;
		
		// Scans from the end for the second '/' and stops before index 0. For "/a/b/c/Data" it
		// keeps "/a/b/", and appends "Documents" except on Android. It returns an empty string
		// when fewer than two slashes are found.
		for(int i = AppAssetPath.Length - 1; i > 0; --i)
		{
			if(AppAssetPath.Substring(i, 1) == "/")
			{
				nFind++;
				if(nFind == 2)
				{
					if(Application.platform == RuntimePlatform.Android)
					{
						documentPath = AppAssetPath.Substring(0, i + 1);
					}
					else
					{
						documentPath = AppAssetPath.Substring(0, i + 1) + @"Documents";
					}
					
					break;
				}
			}
		}
		
		return documentPath;
	}
	
	public static string GetResourcePath()
	{
		string assetPath = string.Empty;
		assetPath = rsqFunc.MakeDocumentPath(Application.dataPath);
		// The value returned is always Application.persistentDataPath.
		assetPath = Application.persistentDataPath;
		
		return assetPath;
	}
	
	public static string GetFileName(string fullURL)
	{
		string fileName = fullURL;
		// Returns the text after the last '/', or the whole string when there is none. For
		// example, "dir/pic.png" gives "pic.png".
		for(int i = fullURL.Length - 1; i > 0; --i)
		{
			if(fullURL.Substring(i, 1) == "/")
			{
				fileName = fullURL.Substring(i + 1);
				break;
			}
		}
		
		return fileName;
	}
	
	public static string GetFileName_WithoutExpansion(string fullURL)
	{
		string fileName = GetFileName(fullURL);
		
		// Cuts the full input, not the file name, at the last '.'. So "dir/pic.png" gives
		// "dir/pic", and an input with no dot falls back to GetFileName's result.
		for(int i = fullURL.Length - 1; i > 0; --i)
		{
			if(fullURL.Substring(i, 1) == ".")
			{
				fileName = fullURL.Substring(0, i);
				break;
			}
		}
		
		return fileName;
	}
	
	public static string GetFileName_OnlyName(string fullURL)
	{
		string fileName = GetFileName(fullURL);
		
		for(int i = fullURL.Length - 1; i > 0; --i)
		{
			if(fullURL.Substring(i, 1) == ".")
			{
				fileName = fullURL.Substring(0, i);
				break;
			}
		}
		
		// After the extension is removed, strips everything up to the last '/'. Starting at
		// Length-2 ignores a final character. For example, "dir/pic.png" becomes "dir/pic" and
		// then "pic".
		for(int j = fileName.Length-2; j > 0; --j)
		{
			if(fileName.Substring(j, 1) == "/")
			{
				fileName = fileName.Substring(j+1);
				break;
			}
		}
		
		return fileName;
	}

	public static string GetFileExpansion(string fullURL)
	{
		string fileName = fullURL;
		// Returns the text after the last '.', or the whole input when there is no dot. For
		// example, "a.tar.gz" gives "gz".
		for(int i = fullURL.Length-1; i>0; --i)
		{
			if(fullURL.Substring(i,1) == ".") {
				fileName = fullURL.Substring(i+1);
				break;
			}
		}
		return fileName;
	}
	
	public static int HexStringToInt(string str)
	{
		int ret = 0;
		
		// Only 0-9 and uppercase A-F add a value; any other character adds zero but still shifts.
		// The multiply runs after every digit, including the last, and the division by 16 at the
		// end removes that extra shift. For example, "1F" becomes 1, then 16, then 31, then 496,
		// and 496/16 = 31.
		for(int i = 0; i < str.Length; i++) {
			if(str.Substring(i, 1) == "0") {
				ret += 0;
			} else if(str.Substring(i, 1) == "1") {
				ret += 1;
			} else if(str.Substring(i, 1) == "2") {
				ret += 2;
			} else if(str.Substring(i, 1) == "3") {
				ret += 3;
			} else if(str.Substring(i, 1) == "4") {
				ret += 4;
			} else if(str.Substring(i, 1) == "5") {
				ret += 5;
			} else if(str.Substring(i, 1) == "6") {
				ret += 6;
			} else if(str.Substring(i, 1) == "7") {
				ret += 7;
			} else if(str.Substring(i, 1) == "8") {
				ret += 8;
			} else if(str.Substring(i, 1) == "9") {
				ret += 9;
			} else if(str.Substring(i, 1) == "A") {
				ret += 10;
			} else if(str.Substring(i, 1) == "B") {
				ret += 11;
			} else if(str.Substring(i, 1) == "C") {
				ret += 12;
			} else if(str.Substring(i, 1) == "D") {
				ret += 13;
			} else if(str.Substring(i, 1) == "E") {
				ret += 14;
			} else if(str.Substring(i, 1) == "F") {
				ret += 15;
			}
			
			ret *= 16;
		}
		
		ret /= 16;
		
		return ret;
	}

	public static Vector2 ScreenPixelToNormal(Vector2 pixelPos)
	{
		return new Vector2(pixelPos.x / Screen.width, pixelPos.y / Screen.height);
	}

	public static Vector2 ScreenNormalToPixel(Vector2 normalizedPos)
	{
		return new Vector2(normalizedPos.x * Screen.width, normalizedPos.y * Screen.height);
	}

	public static Vector3 ScreenPosToWorldPos(Vector2 screenPos, float projectionDepth)
	{
		// ScreenToWorldPoint takes z as the distance from the camera. Subtracting the camera's z
		// puts the point at world z = projectionDepth for a camera facing along +z.
		return Camera.main.ScreenToWorldPoint( new Vector3(screenPos.x, screenPos.y, projectionDepth-Camera.main.transform.position.z) );
	}

	public static Vector3 ScreenSnapToWorldPos(GUI_ANCHOR anchor, float projectionDepth)
	{
		Vector2 rateForScreenX;
		switch(anchor)
		{
		case GUI_ANCHOR.MIDDLE_CENTER:
			rateForScreenX = new Vector2(0.5f, 0.5f);
			break;
		case GUI_ANCHOR.MIDDLE_LEFT:
			rateForScreenX = new Vector2(0.0f, 0.5f);
			break;
		case GUI_ANCHOR.UPPER_CENTER:
			rateForScreenX = new Vector2(0.5f, 1.0f);
			break;
		case GUI_ANCHOR.MIDDLE_RIGHT:
			rateForScreenX = new Vector2(1.0f, 0.5f);
			break;
		case GUI_ANCHOR.LOWER_CENTER:
			rateForScreenX = new Vector2(0.5f, 0.0f);
			break;
		case GUI_ANCHOR.LOWER_LEFT:
			rateForScreenX = new Vector2(0.0f, 0.0f);
			break;
		case GUI_ANCHOR.UPPER_LEFT:
			rateForScreenX = new Vector2(0.0f, 1.0f);
			break;
		case GUI_ANCHOR.UPPER_RIGHT:
			rateForScreenX = new Vector2(1.0f, 1.0f);
			break;
		case GUI_ANCHOR.LOWER_RIGHT:
			rateForScreenX = new Vector2(1.0f, 0.0f);
			break;
		default:
			rateForScreenX = new Vector2(0.5f, 0.5f);
			break;
		}
		
		rateForScreenX.x *= rsqDefine.SCREEN_WIDTH;
		rateForScreenX.y *= rsqDefine.SCREEN_HEIGHT;

		return ScreenPosToWorldPos( rateForScreenX, projectionDepth );
	}
	
	// Direction Checker ===============================================================================================
	public static int CheckFlipDirection(double angleDegree)
	{
		// Wraps the angle into 0..360, where 360 itself stays 360. It then buckets: below 45 or
		// above 315 gives 2, 45-135 gives 1, 135-225 gives 4, and 225-315 gives 3. For example,
		// -90 wraps to 270 and gives 3.
		while(angleDegree < 0) {
			angleDegree += 360.0;
		}
		
		while(angleDegree > 360.0) {
			angleDegree -= 360.0;
		}
		
		if(angleDegree < 45.0 || angleDegree > 315.0) {
			return 2;
		} else if(angleDegree < 135.0) {
			return 1;
		} else if(angleDegree < 225.0) {
			return 4;
		} else {
			return 3;
		}
	}
	
	// Collision Tag Utilization
	public static bool IsHasTag(RSQ_UNITY_TAG checkedVar, RSQ_UNITY_TAG comparingTag)
	{
		// True only when every bit of comparingTag is set in checkedVar, so a zero comparingTag
		// always matches.
		return ((checkedVar & comparingTag) == comparingTag);
	}
	
	// Value Range Adjuster =========================================================================================
	public static float GetRangedValue(float value, float min, float max)
	{
		// min is applied before max, so if min > max the result is max.
		if(value < min) {
			value = min;
		}
		if(value > max) {
			value = max;
		}
		
		return value;
	}
	
	public static float GetRangedValue_Min(float value, float min)
	{
		if(value < min) {
			value = min;
		}
		
		return value;
	}
	
	public static float GetRangedValue_Max(float value, float max)
	{
		if(value > max) {
			value = max;
		}
		
		return value;
	}
	
	// Save Data - SafeAdd
	public static int GetSafeAdd(int a, int b, int min, int max)
	{
		// When both operands have the same sign, a sum that leaves the range or flips sign through
		// int overflow is clamped. For example, 60000000+50000000 = 110000000, which with the
		// default bounds returns 99999999. Mixed signs cannot overflow and are only range-checked.
		if(a > 0 && b > 0) {
			if(a+b > max || a+b < 0) {
				return max;
			} else {
				return a+b;
			}
		} else if( a < 0 && b < 0) {
			if(a+b < min || a+b > 0) {
				return min;
			} else {
				return a+b;
			}
		} else {
			if(a+b > max) {
				return max;
			} else if(a+b < min) {
				return min;
			} else {
				return a+b;
			}
		}
	}
	
	// Save Data - SafeAdd
	public static int GetSafeAdd(int a, int b)
	{
		return rsqFunc.GetSafeAdd(a, b, -99999999, 99999999);
	}
	
	// E-Mail Checker =================================================================================================
	public static bool IsEmailFormat(string emailStr)
	{
		int GoodMail = 0;
		int GoodDot = 0;
		
		bool bMailFlag = false;
		for(int i=0; i<emailStr.Length; i++)
		{
			if(emailStr.Substring(i,1) == "@") {
				if(bMailFlag == false && GoodMail == 0) {
					GoodMail = 1;
					bMailFlag = true;
				} else {
					return false;
				}
			}
			if(emailStr.Substring(i,1) == "." && bMailFlag == true) {
				if((bMailFlag == true) && GoodDot == 0) {
					GoodDot = 1;
				} else if((bMailFlag == true) && GoodDot > 0) {
					GoodDot++;
				} else {
					return false;
				}
			}
		}
		
		if(bMailFlag == true && GoodMail == 1 && GoodDot >= 1) {
			return true;
		} else	{
			return false;
		}
	}
	
	// Text Length Utilization Function ==================================================================================
	// 최대 글자수를 입력하면 문자열에 글자수 가중치를 적용해서, 한국어 기준에 맞는 최대 길이를 맞춰주는 함수
	public static string GetSubStringLengthBasedKorean(string text, int maxLength)
	{
		char[] splitString = text.ToCharArray();
		
		float sumLen = 0.0f;
		int endPoint = text.Length;
		for(int i = 0; i < splitString.Length; i++)
		{
			// Stops at the first character that pushes the rounded weight over maxLength and
			// excludes that character. For example, "abc" with maxLength 1 has running weights
			// 0.55, 1.10 and 1.65, which round to 1, 1 and 2, so the result is "ab".
			sumLen += GetCharacterLength(splitString[i]);
			
			if((int)(sumLen + 0.5f) > maxLength) {
				endPoint = i;
				break;
			}
		}
		
		if(endPoint < text.Length) {
			return text.Substring(0, endPoint);
		} else {
			return text;
		}
	}
	
	public static int GetTextLengthBasedKorean(string text)
	{
		char[] splitString = text.ToCharArray();
		
		float sumLen = 0.0f;
		for(int i = 0; i < splitString.Length; i++)
		{
			sumLen += GetCharacterLength(splitString[i]);
		}
		
		// Rounds the summed weight half up. For example, "Ab" weighs 0.85+0.55 = 1.4 and gives 1.
		return (int)(sumLen + 0.5f);
	}
	
	private static float GetCharacterLength(char subChar)
	{
		// i, II, l, 1 등은 너무 얇아서 따로 처리
		if(subChar == 'l' ||
		   subChar == 'i'||
		   subChar == 'I'||
		   subChar == '1'
		) {
			// These characters are checked before the letter and digit ranges, so 'l' and 'i' get
			// 0.6 instead of 0.55. Any character not matched below, including Hangul, counts as
			// 1.0.
			return 0.6f;
		}
		
		// 영어 소문자 처리
		if(subChar>='a' && subChar<='z') {
			return 0.55f;
		} else if(subChar >= 'A' && subChar <='Z') {
			return 0.85f;
		} else if(subChar >= '0' && subChar <='9') {
			return 0.6f;
		}
		
		// 특수문자 처리
		if(subChar == ' ' ||
		   subChar == ',' ||
		   subChar == '.' ||
		   subChar == '!' ||
		   subChar == '?' ||
		   subChar == '(' ||
		   subChar == ')' ||
		   subChar == '[' ||
		   subChar == ']' ||
		   subChar == '{' ||
		   subChar == '}' ||
		   subChar == '<' ||
		   subChar == '>') {
			return 0.6f;
		} else if(subChar == ' ') {
			return 0.5f;
		}
		
		return 1.0f;
	}
	
	// Play Tip =============================================================================================
	public static string GetTipText()
	{
		int numTip = 18;
		// With int arguments, Random.Range excludes the upper bound, so the picked number is 1
		// through 17.
		int random = UnityEngine.Random.Range(1, numTip);
		
		if(random >= 1 && random <= numTip)
		{
			return rsqStringTable.I.GetText("플레이팁_" + random);
		}

		return rsqStringTable.I.GetText("플레이팁_1");
	}
	
	// E-Mail Checker =================================================================================================
	public static bool IsLastTextSound_E_Mail(string email)
	{
		// The endings are matched case-sensitively, and inputs of four characters or fewer always
		// return false.
		if(email.Length > 4) {
			string last_2 = email.Substring(email.Length - 2);
			string last_3 = email.Substring(email.Length - 3);
			string last_4 = email.Substring(email.Length - 4);
			
			// ~.org 형태는 .o(아) 로 끝나는 것 처럼 들림
			if(last_3 == "org" || last_3 == "biz" || last_4 == "info" || last_3 == "pro" || last_4 == "aero" ||
			   last_4 == "coop" || last_3 == "edu" || last_3 == "gov" || last_3 == "int" || last_2 == "kr") {
				return true;
			}
		}
		
		return false;
	}
	
	// Keyboard - CubeName Mapping
	public static UnityEngine.KeyCode GetKeyboardMappedSquare(int noteKey)
	{
		switch(noteKey)
		{
		// Keys 0-3 map to the R-U row and keys 4-7 to F-J. Any other value maps to A.
		case 0: return KeyCode.R;
		case 1: return KeyCode.T;
		case 2: return KeyCode.Y;
		case 3: return KeyCode.U;
		case 4: return KeyCode.F;
		case 5: return KeyCode.G;
		case 6: return KeyCode.H;
		case 7: return KeyCode.J;
		default: return KeyCode.A;
		}
	}
	
	// Save Data Encode ================================================================================================
	public static string EncodeToBase64(string src)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(src));
	}
	
	public static string EncodeToBase64(byte[] src_UTF8Byte)
	{
		return Convert.ToBase64String(src_UTF8Byte);
	}
	
	public static string DecodeFromBase64(string src)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(src));
	}
	
	// Save Data XOR Encode
	public static string EncodeToXorBase64(int src)
	{
		// The number is turned into text by string concatenation before being encoded.
		return EncodeToXorBase64(string.Empty + src);
	}
	
	public static string EncodeToXorBase64(string src)
	{
		// Encoding to Base64 and decoding it back just yields the UTF-8 bytes, which are then
		// XORed with the key repeated cyclically.
		string base64_1 = EncodeToBase64(src);
		
		byte[] data = System.Convert.FromBase64String(base64_1);
		byte[] key = System.Text.Encoding.UTF8.GetBytes("XOR_KEY_PLACEHOLDER");
		int sl = data.Length;
		int kl = key.Length;
		byte[] encripted = new byte[sl];
		for (int i = 0 ; i < sl; i++) {
			encripted[i] = (byte)(data[i] ^ key[i % kl]);
		}
		
		string base64_2 = (string)System.Convert.ToBase64String( encripted );
		// rep
		return base64_2.Replace('+','!');
	}
	
	public static string DecodeFromXorBase64(string src)
	{
		try {
			// Any failure, such as input that is not valid Base64, returns the input unchanged
			// instead of throwing.
			string forDec1 = src.Replace("!", "+");
			byte[] data2 = System.Convert.FromBase64String(forDec1);
			byte[] key2 = System.Text.Encoding.UTF8.GetBytes("XOR_KEY_PLACEHOLDER");
			int sl2 = data2.Length;
			int kl2 = key2.Length;
			byte[] decrypted = new byte[sl2];
			for (int i = 0 ; i < sl2; i++) {
				decrypted[i] = (byte)(data2[i] ^ key2[i % kl2]);
			}
			
			return System.Text.Encoding.UTF8.GetString(decrypted);
		} catch (System.Exception e) {
			return src;
		}
	}
	
	// Profile File Name
	public static string GetProfileFileName(string userID)
	{
		return GetProfileFileName_WithoutExp(userID) + ".jpg";
	}
	
	public static string GetProfileFileName_WithoutExp(string userID)
	{
		string repStr = userID.Replace("@", "__").Replace(".", "_").Replace("!", "_").Replace("\\", "_").Replace("/", "_");
		return "rsq_profile_" + repStr;
	}
	
	// Cubic Exp/Level management ========================================================================================
	public static int[] GetExpSteps()
	{
		// Entry i is the experience needed to go from level i+1 to level i+2. There are 49
		// entries, and a new array is built on every call, so callers may modify it.
		int[] steps = new int[48+1];
		steps[0] = 150;
		steps[1] = 200;
		steps[2] = 200;
		steps[3] = 200;
		steps[4] = 600;
		steps[5] = 600;
		steps[6] = 600;
		steps[7] = 600;
		steps[8] = 700;
		steps[9] = 3000;
		steps[10] = 3600;
		steps[11] = 4200;
		steps[12] = 4800;
		steps[13] = 5400;
		steps[14] = 6000;
		steps[15] = 6600;
		steps[16] = 7200;
		steps[17] = 7800;
		steps[18] = 8400;
		steps[19] = 9000;
		steps[20] = 9600;
		steps[21] = 10200;
		steps[22] = 10800;
		steps[23] = 11400;
		steps[24] = 12000;
		steps[25] = 12600;
		steps[26] = 13200;
		steps[27] = 13800;
		steps[28] = 14400;
		steps[29] = 15000;
		steps[30] = 15600;
		steps[31] = 16200;
		steps[32] = 16800;
		steps[33] = 17400;
		steps[34] = 18000;
		steps[35] = 18600;
		steps[36] = 19200;
		steps[37] = 19800;
		steps[38] = 20400;
		steps[39] = 21000;
		steps[40] = 21600;
		steps[41] = 22200;
		steps[42] = 22800;
		steps[43] = 23400;
		steps[44] = 24000;
		steps[45] = 24600;
		steps[46] = 25200;
		steps[47] = 25800;
		steps[48] = 26400;
		
		return steps;
	}
	
	public static int GetMaxLevel()
	{
		int[] steps = GetExpSteps();
		// 49 steps give levels 1 through 50.
		return steps.Length + 1;
	}
	
	public static int GetMaxExp()
	{
		int[] steps = GetExpSteps();
		
		int maxExp = 0;
		for(int i = 0; i < steps.Length; i++)
		{
			// With the current table the total is 591850: 3850 for the first nine steps plus
			// 588000 for the steps from 3000 up to 26400.
			maxExp += steps[i];
		}
		
		return maxExp;
	}
	
	public static float GetExpRatio(int absExp)
	{
		int[] steps = GetExpSteps();
		int resultExp = absExp;
		
		// Subtracts each step while enough experience remains and returns the fraction of the
		// first step not covered. For example, 400 becomes 250, then 50, which gives 50/200 =
		// 0.25. Experience at or above the maximum gives 1.0.
		for(int i = 0; i < steps.Length; i++)
		{
			if(resultExp < steps[i]) {
				return ((float)resultExp/steps[i]);
			} else {
				resultExp -= steps[i];
			}
		}
		
		return 1.0f;
	}
	
	public static int GetExp_PerLevel(int level)
	{
		if(level <= 1) { return 0; }

		int[] steps = GetExpSteps();
		// Returns the cumulative experience at which the given level starts, so level 3 needs
		// 150+200 = 350. Levels above 50 are capped at the full total.
		int find_cnt = level-2;
		if(find_cnt >= steps.Length) {
			find_cnt = steps.Length-1;
		}

		int sum_exp = 0;
		for(int i = 0; i <= find_cnt; i++)
		{
			sum_exp += steps[i];
		}

		return sum_exp;
	}

	public static int GetAddedPlayExp(int exp_Prev, BMS_DIFFICULTY difficulty, PLAY_RANK rank)
	{
		int addExp = exp_Prev + rsqFunc.GetPlayExp(difficulty, rank);
		
		// 완전 맥스에 도달
		int maxExp = rsqFunc.GetMaxExp();
		// Only the upper bound is enforced; the total is never clamped below zero.
		if(addExp > maxExp) {
			addExp = maxExp;
		}
		
		return addExp;
	}
	
	public static int GetAddedQuestExp(int exp_Prev, int QuestExp)
	{
		int addExp = exp_Prev + QuestExp;

		// 완전 맥스에 도달
		int maxExp = rsqFunc.GetMaxExp();
		if(addExp > maxExp) {
			addExp = maxExp;
		}
		
		return addExp;
	}
	
	public static int GetLevel(int absExp)
	{
		int[] steps = GetExpSteps();
		int resultExp = absExp;
		
		for(int i = 0; i < steps.Length; i++)
		{
			if(resultExp < steps[i]) {
				return i+1;
			} else {
				resultExp -= steps[i];
			}
		}
		
		return steps.Length+1;
	}
	
	public static int GetPlayExp(BMS_DIFFICULTY difficulty, PLAY_RANK rank)
	{
		switch(rank)
		{
		case PLAY_RANK.SSS:
			// A difficulty not listed breaks out of the inner switch and falls through to the 0
			// returned at the end.
			switch(difficulty)
			{
			case BMS_DIFFICULTY.EASY: return 100;
			case BMS_DIFFICULTY.NORMAL: return 200;
			case BMS_DIFFICULTY.HARD: return 300;
			}
			break;
		case PLAY_RANK.SS:
			switch(difficulty)
			{
			case BMS_DIFFICULTY.EASY: return 80;
			case BMS_DIFFICULTY.NORMAL: return 180;
			case BMS_DIFFICULTY.HARD: return 270;
			}
			break;
		case PLAY_RANK.S:
			switch(difficulty)
			{
			case BMS_DIFFICULTY.EASY: return 70;
			case BMS_DIFFICULTY.NORMAL: return 140;
			case BMS_DIFFICULTY.HARD: return 220;
			}
			break;
		case PLAY_RANK.A:
			switch(difficulty)
			{
			case BMS_DIFFICULTY.EASY: return 50;
			case BMS_DIFFICULTY.NORMAL: return 100;
			case BMS_DIFFICULTY.HARD: return 150;
			}
			break;
		case PLAY_RANK.B:
			switch(difficulty)
			{
			case BMS_DIFFICULTY.EASY: return 40;
			case BMS_DIFFICULTY.NORMAL: return 80;
			case BMS_DIFFICULTY.HARD: return 110;
			}
			break;
		case PLAY_RANK.C:
			switch(difficulty)
			{
			case BMS_DIFFICULTY.EASY: return 30;
			case BMS_DIFFICULTY.NORMAL: return 70;
			case BMS_DIFFICULTY.HARD: return 80;
			}
			break;
		case PLAY_RANK.F:
			switch(difficulty)
			{
			case BMS_DIFFICULTY.EASY: return 10;
			case BMS_DIFFICULTY.NORMAL: return 10;
			case BMS_DIFFICULTY.HARD: return 10;
			}
			break;
		}
		return 0; // default
	}
	
	// Cubic Count Calculator ===========================================================================================
	public static int GetAddedPlayedCubic(int cubic_prev, BMS_DIFFICULTY diff)
	{
		int addedCubic = cubic_prev;
		switch(diff)
		{
		case BMS_DIFFICULTY.EASY:
			// A difficulty not listed adds nothing.
			addedCubic++;
			break;
		case BMS_DIFFICULTY.NORMAL:
			addedCubic+=2;
			break;
		case BMS_DIFFICULTY.HARD:
			addedCubic+=4;
			break;
		}
		
		if(addedCubic > 999999)
		{
			addedCubic = 999999; // 이 이상이 되면 오버플로우 될 수도 있으니.
		}
		
		return addedCubic;
	}
	
	public static int GetAddedQuestCubic(int cubic_prev, int QuestCubic)
	{
		int addedCubic = cubic_prev + QuestCubic;
		
		if(addedCubic > 999999)
		{
			addedCubic = 999999; // 이 이상이 되면 오버플로우 될 수도 있으니.
		}
		
		return addedCubic;
	}
	
	// 코큐브 획득 포인트 ===============================================================================================
	public static int GetAllComboBonus(PLAY_RANK rank)
	{
		switch(rank)
		{
		case PLAY_RANK.SSS: return 50000;
		case PLAY_RANK.SS: return 20000;
		case PLAY_RANK.S: return 10000;
		case PLAY_RANK.A: return 5000;
		case PLAY_RANK.B: return 3000;
		case PLAY_RANK.C: return 2000;
		case PLAY_RANK.F: return 1000;
		default: return 0;
		}
	}

	// 계급 달성률 계산 =================================================================================================
	public static PLAY_RANK GetPlayRank(int nTotal, int nExcellent, float ballenced_Total)
	{
		// SSS is decided by the hit counts alone, before the balanced total is checked, so a chart
		// with nTotal and nExcellent both 0 also ranks SSS. For example, with 100 notes, 80
		// excellent and 20 great give 86 balanced, which is below 87 but at least 80, so the rank
		// is C.
		if(nTotal == nExcellent)
		{
			return PLAY_RANK.SSS;
		}
		else if(ballenced_Total >= nTotal * 0.99f)
		{
			return PLAY_RANK.SS;
		}
		else if(ballenced_Total >= nTotal * 0.98f)
		{
			return PLAY_RANK.S;
		}
		else if(ballenced_Total >= nTotal * 0.93f)
		{
			return PLAY_RANK.A;
		}
		else if(ballenced_Total >= nTotal * 0.87f)
		{
			return PLAY_RANK.B;
		}
		else if(ballenced_Total >= nTotal * 0.80f)
		{
			return PLAY_RANK.C;
		}
		else
		{
			return PLAY_RANK.F;
		}
	}

	public static float GetPlayRankGoal_Percent(PLAY_RANK rank)
	{
		// These percentages mirror the thresholds in GetPlayRank.
		switch(rank)
		{
		case PLAY_RANK.SSS: return 100.00f;
		case PLAY_RANK.SS: return 99.00f;
		case PLAY_RANK.S: return 98.00f;
		case PLAY_RANK.A: return 93.00f;
		case PLAY_RANK.B: return 87.00f;
		case PLAY_RANK.C: return 80.00f;
		case PLAY_RANK.F: return 0.00f;
		default: return 0.00f;
		}
	}

	public static float GetBalancedTotalHit(int nExcellent, int nGreat, int nFastNSlow, int nMiss)
	{
		// An excellent counts as a full hit, a great as 0.3 and a fast or slow hit as 0.1, which
		// gives the balanced_Total that GetPlayRank compares against nTotal.
		return (nExcellent * 1.0f) + (nGreat * 0.30f) + (nFastNSlow * 0.10f) + (nMiss * 0.00f);
	}

	// 온라인 랭킹 ======================================================================================================
	public static int GetOnlineAddedBaseExp(int rank)
	{
		// Only places 0 to 3 earn experience; any other place gives 0.
		switch(rank)
		{
		case 0: return 9;
		case 1: return 5;
		case 2: return 3;
		case 3: return 1;
		default: return 0;
		}
	}

	public static int[] EncodeTexture2DToInt7(Texture2D srcImg)
	{
		if(srcImg == null) return null;

		byte[] pngBytes = srcImg.EncodeToPNG();
		int width = srcImg.width;
		int height = srcImg.height;

		int[] ret = new int[7];
		for(int i = 0; i<7; i++)
		{
			ret[i] = 0;
		}

		// Integer division splits the PNG bytes into four ranges. For example, 10 bytes give
		// indices 0-1, 2-4, 5-6 and 7-9.
		int quarter = pngBytes.Length/4;
		int half = (pngBytes.Length*2/4);
		int threeQuarter = (pngBytes.Length*3/4);
		int full = pngBytes.Length;
		
		int loop = 1;
		for(int i = 0; i< quarter; i++)
		{
			// Each byte adds its value plus an offset that grows by 256 per byte. A sum that wraps
			// negative is reset to 0.
			ret[0] += (pngBytes[i]+loop);
			if(ret[0] < 0) ret[0] = 0;
			
			loop+=256;
		}
		
		loop = 1;
		for(int i = quarter; i< half; i++)
		{
			ret[1] += (pngBytes[i]+loop);
			if(ret[1] < 0) ret[1] = 0;
			
			loop+=256;
		}
		
		loop = 1;
		for(int i = half; i< threeQuarter; i++)
		{
			ret[2] += (pngBytes[i]+loop);
			if(ret[2] < 0) ret[2] = 0;
			
			loop+=256;
		}
		
		loop = 1;
		for(int i = threeQuarter; i< full; i++)
		{
			ret[3] += (pngBytes[i]+loop);
			if(ret[3] < 0) ret[3] = 0;
			
			loop+=256;
		}
		
		// Entries 4 to 6 hold width, height and PNG byte count, which the decoder uses to size the
		// texture and rebuild the ranges.
		ret[4] = srcImg.width;
		ret[5] = srcImg.height;
		ret[6] = pngBytes.Length;

		return ret;
	}

	public static Texture2D DecodeTexture2DFromInt7(int[] srcInt7)
	{
		// A null array throws here instead of returning null.
		if(srcInt7.Length < 7) return null;

		int width = srcInt7[4];
		int height = srcInt7[5];
		int numBytes = srcInt7[6];

		Texture2D resultTex = new Texture2D(width, height);

		byte[] pngBytes = new byte[numBytes];
		
		int quarter = numBytes/4;
		int half = (numBytes*2/4);
		int threeQuarter = (numBytes*3/4);
		int full = (numBytes);
		
		for(int i = 0; i< quarter; i++)
		{
			// Fills each range with the successive base-256 digits of its sum, least significant
			// first. The division writes back into the caller's array, so entries 0 to 3 are
			// changed after the call.
			pngBytes[i] = (byte)(srcInt7[0] % 256);
			srcInt7[0] /= 256;
		}
		
		for(int i = quarter; i< half; i++)
		{
			pngBytes[i] = (byte)(srcInt7[1] % 256);
			srcInt7[1] /= 256;
		}
		
		for(int i = half; i< threeQuarter; i++)
		{
			pngBytes[i] = (byte)(srcInt7[2] % 256);
			srcInt7[2] /= 256;
		}
		
		for(int i = threeQuarter; i< full; i++)
		{
			pngBytes[i] = (byte)(srcInt7[3] % 256);
			srcInt7[3] /= 256;
		}
		
		// LoadImage replaces the placeholder size given to the constructor with the size of the
		// decoded image.
		resultTex.LoadImage(pngBytes);
		resultTex.GetHashCode();
		return resultTex;
	}
	
	// 문자열 
	public static string GetCombinatedString(string strA, string strB, float itp, float length)
	{
		int lenA = strA.Length;
		int lenB = strB.Length;
		
		// A와 B중 큰 글자 수.
		int bigOne;
		if(lenB > lenA) {
			bigOne = lenB;
		} else {
			bigOne = lenA;
		}
		
		// The half-character bias rounds the split point up at the midpoint.
		float adder = (1.0f / (2.0f*(float)bigOne));
		
		// For example, with "ABCD" and "wxyz", itp 1 and length 2 give (int)(4*1.125/2) = 2, so
		// the result is "AByz". itp 0 gives all of B, and itp equal to length gives all of A.
		int sumLength = (int)(bigOne * (itp + adder) / length);
		if(sumLength > bigOne) {
			sumLength = bigOne;
		}
		
		string remainStrA = string.Empty;
		string combinedStr = string.Empty;
		
		if(sumLength <= lenA) {
			combinedStr += strA.Substring(0, sumLength);
		} else {
			combinedStr += strA.Substring(0, lenA);
			// If A is shorter than the split point, the gap is padded with spaces so that B's tail
			// stays at its own index.
			for(int i = 0; i < sumLength - lenA; i++) {
				remainStrA = remainStrA + " ";
			}
			
			combinedStr += remainStrA;
		}
		
		if(sumLength < lenB) {
			combinedStr += strB.Substring(sumLength, lenB - sumLength);
		}
		
		return combinedStr;
	}
	
	// 점수 변조
	public static int Score_GetEncodedScore(int scoreA, int scoreB, int scoreC)
	{
		// Packs three parts with weights 2365 and 467. For example, A=1, B=2, C=10 gives
		// 2365+934+10 = 3309.
		return (scoreA*2365) + (scoreB*467) + scoreC;
	}
	
	// A(0~3), B(0~5), C(0~466)
	public static bool Score_IsValidScore(int score, int scoreA, int scoreB, int scoreC)
	{
		if(scoreC>467) return false; // C는 467보다 크면 안됨.
		if((scoreB*467) + scoreC > 2365) return false; // BC합은 2365 보다 크면 안됨.
		
		// Rejects C=467 only through the final comparison and not through the first check. A
		// negative part is accepted as long as the packed sum matches.
		return (score == (scoreA*2365) + (scoreB*467) + scoreC);
	}
	
}
