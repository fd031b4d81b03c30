// stand-in for the ARM licence check behind the activity's CheckARM call: it always refuses, and like the device it then ends the application (UnityExit)
namespace StandIn
{
    public static class Licence
    {
        internal static bool Answer(string method, object[] args)
        {
            if (method != "CheckARM") return false;
            UnityEngine.Debug.Log("licence: not licensed (ARM refused)");
            Device.Send("UnityExit", "");
            return true;
        }
    }
}
