// stand-in for the in-app store behind the activity's IAP_* calls: no product can be had and every purchase fails unpaid, unless a test marks that product paid
using System.Collections.Generic;

namespace StandIn
{
    public static class Store
    {
        static readonly HashSet<string> m_paid = new HashSet<string>();

        /// <summary>For tests only: the next purchase of this product is paid.</summary>
        public static void MarkPaid(string productID) { m_paid.Add(productID); }

        internal static void Reset() { m_paid.Clear(); }

        internal static bool Answer(string method, object[] args)
        {
            switch (method)
            {
                case "IAP_RequestProduct":
                    Device.Send("IAP_LoadInfoResult", "INVALID_DATA!" + args[0]);
                    return true;
                case "IAP_PurchaseProduct":
                    Device.Send("IAP_PurchaseResult", m_paid.Remove(args[0].ToString()) ? "Purchase" : "Failed");
                    return true;
            }
            return false;
        }
    }
}
