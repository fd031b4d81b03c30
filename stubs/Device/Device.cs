// stand-in for the Android activity behind AndroidToolkitBinding (UnityPlayer.currentActivity): answers each call the way the device does, by a message to AndroidToolkitManager on a later frame
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
    public static class Device
    {
        // settings (the start and tests set them before Install)
        public static string ModelName = SystemInfo.deviceModel;
        public static string DeviceID = SystemInfo.deviceUniqueIdentifier;
        public static string CountryCode = "kr";
        public static string CarrierName = "KT";
        public static string MarketName = "KT";        // SKT, KT, LGT, Google or Etc
        public static int PopupButton = 0;             // the button the player presses on each alert popup, 0 = first
        public static readonly List<string> Popups = new List<string>();   // each alert popup shown, "title: message" (emptied by Install)

        const string Manager = "AndroidToolkitManager"; // the object the plugin sends its answers to (UnitySendMessage)
        const string PumpName = "StandIn.Device";
        static readonly Queue<KeyValuePair<int, KeyValuePair<string, string>>> m_pending = new Queue<KeyValuePair<int, KeyValuePair<string, string>>>();

        /// <summary>Makes this the device the game's AndroidJavaObject calls reach.</summary>
        public static void Install()
        {
            m_pending.Clear();
            Popups.Clear();
            Store.Reset();
            AndroidJavaObject.Handler = Answer;
        }

        static object Answer(string className, string method, object[] args)
        {
            if (args == null) return null;              // a static field (currentActivity): the stand-in object serves
            switch (method)
            {
                case "RequestModelName":
                    Send("RespondModelName", ModelName);
                    break;
                case "CheckDeviceID":
                    Send("RespondCountryCode", CountryCode);
                    Send("RespondCarrierName", CarrierName);
                    Send("RespondMarketName", MarketName);
                    Send("RespondModelID", DeviceID);
                    break;
                case "AlertPopup_1Btn": Click(args, 1); break;
                case "AlertPopup_2Btn": Click(args, 2); break;
                case "AlertPopup_Btns": Click(args, 1 + args[3].ToString().Split("&&").Length); break;
                case "TakePicture":
                    Send("ProfilePicture_Cancel", "");     // no camera or gallery here: the player backs out
                    break;
                default:
                    if (method.StartsWith("WebView_LoadView")) Send("PageCancel", "");   // nobody reads the page: it is closed
                    else if (!SignIn.Answer(method, args) && !Store.Answer(method, args)) Licence.Answer(method, args);
                    break;
            }
            return null;
        }

        static void Click(object[] popup, int buttons)
        {
            Popups.Add(popup[0] + ": " + popup[1]);
            Send("EventAlertViewClick", System.Math.Clamp(PopupButton, 0, buttons - 1).ToString());
        }

        /// <summary>Queues a message to AndroidToolkitManager, delivered on the next frame (UnitySendMessage).</summary>
        internal static void Send(string method, string value)
        {
            if (GameObject.Find(PumpName) == null)      // a fresh player: the answers of the last one are gone
            {
                m_pending.Clear();
                GameObject pump = new GameObject(PumpName);
                pump.AddComponent<Pump>();
                Object.DontDestroyOnLoad(pump);
            }
            m_pending.Enqueue(new KeyValuePair<int, KeyValuePair<string, string>>(Loop.Frame, new KeyValuePair<string, string>(method, value)));
        }

        static void Flush()
        {
            while (m_pending.Count > 0 && m_pending.Peek().Key < Loop.Frame && !Loop.QuitRequested)
            {
                KeyValuePair<string, string> message = m_pending.Dequeue().Value;
                GameObject target = GameObject.Find(Manager);
                if (target != null) target.SendMessage(message.Key, message.Value);
                else Debug.LogWarning("SendMessage: object " + Manager + " not found");
            }
            if (Loop.QuitRequested) m_pending.Clear();   // the application has ended: nothing more arrives
        }

        class Pump : MonoBehaviour
        {
            void Update() { Flush(); }
        }
    }
}
