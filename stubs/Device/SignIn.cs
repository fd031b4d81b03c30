// stand-in for the Netmarble S (FenretoS) sign-in SDK behind the activity's NetmarbleS_* calls: signs in a player whose account type, id and nick are settings
using System.Text;

namespace StandIn
{
    public static class SignIn
    {
        // settings (the start and tests set them)
        public static string PlayerID = "player";
        public static string Nick = "Player";
        public static bool Guest;                       // a guest sign-in instead of a member's

        const int MemberAccount = 2, GuestAccount = 3;  // the account types a sign-in reports (the game's PLAYER_AUTH_TYPE.NETMARBLE_ID, GUEST)

        internal static bool Answer(string method, object[] args)
        {
            switch (method)
            {
                case "NetmarbleS_AutoLogin":
                case "NetmarbleS_OpenDashboardOrLogin":
                case "NetmarbleS_Relogin":
                case "NetmarbleS_GetMyProfile":
                    Device.Send("NetS_ReturnValue", Params("INSTANT_ID", PlayerID, "NETMARBLE_ID", PlayerID, "ACCOUNT_TYPE", (Guest ? GuestAccount : MemberAccount).ToString(), "NICK_NAME", Nick, "SEX_TYPE", "0"));
                    return true;
                case "NetmarbleS_GetFriendList":
                case "NetmarbleS_GetFriendProfile":
                case "NetmarbleS_AddFriend":
                    Device.Send("NetS_Result_Error", "no friends");
                    return true;
            }
            return false;
        }

        // the SDK's answer: KEY[!^!]VALUE lines joined by ]*]^[*[
        static string Params(params string[] keyValues)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i + 1 < keyValues.Length; i += 2) sb.Append(keyValues[i]).Append("[!^!]").Append(keyValues[i + 1]).Append("]*]^[*[");
            return sb.ToString();
        }
    }
}
