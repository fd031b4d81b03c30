// NativeToolkitBinding: the game's calls into the iOS native toolkit (resume, Game Center); its answers come back through NativeToolkitManager. Only an iOS player has that toolkit.
using UnityEngine;
using System.Runtime.InteropServices;

public class NativeToolkitBinding {
	[DllImport("__Internal")] private static extern void _GameCenter_Authenticate();
	[DllImport("__Internal")] private static extern void _GameCenter_ShowLeaderboard();
	[DllImport("__Internal")] private static extern void _GameCenter_ShowAchievementBoard();
	[DllImport("__Internal")] private static extern void _GameCenter_ReportAchievement(string achievementID, float percent);

	// iOS 네이티브 코드가 있는 곳(iOS 기기)에서만 true.
	public static bool IsNativeCodeAvailable() {
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static void UnityResume() {
		Time.timeScale = 1;
	}

	// 결과 : NativeToolkitManager.GameCenter_Connected -> "GameCenter_Connected"
	public static void GameCenter_Authenticate() {
		if( IsNativeCodeAvailable() ) _GameCenter_Authenticate();
	}
	// 결과 : NativeToolkitManager.GameCenter_CloseBoard -> "GameCenter_CloseBoard"
	public static void GameCenter_ShowLeaderboard() {
		if( IsNativeCodeAvailable() ) _GameCenter_ShowLeaderboard();
	}
	public static void GameCenter_ShowAchievementBoard() {
		if( IsNativeCodeAvailable() ) _GameCenter_ShowAchievementBoard();
	}
	// 결과 : NativeToolkitManager.GameCenter_CompleteAchievement -> "GameCenter_NewAchievement"
	public static void GameCenter_ReportAchievement( string achievementID, float percent ) {
		if( IsNativeCodeAvailable() ) _GameCenter_ReportAchievement(achievementID, percent);
	}
}
