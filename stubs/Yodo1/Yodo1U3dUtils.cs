// Stand-in for the Yodo1 SDK's Yodo1U3dUtils (app version, review page, native alert), its product
// data and Yodo1.UnityBridge.Yodo1U3dActivationCodeData. The review page is logged; an alert is
// logged and answered on the next frame with "0", its confirm button.
using System;
using UnityEngine;

public static class Yodo1U3dUtils
{
    public static string getVersionName()
    {
        return "1.0.0";
    }

    public static void openReviewPage(string url)
    {
        Debug.Log("[Yodo1] review page " + url);
    }

    public static void ShowAlert(string title, string message, string positiveButton, string negativeButton, string neutralButton, MonoBehaviour receiver, Action<string> callback)
    {
        Debug.Log("[Yodo1] alert \"" + message + "\" [" + positiveButton + "] [" + negativeButton + "]: answered 0");
        Yodo1SDKManager.Instance.Later(() => callback("0"));
    }
}

public class Yodo1U3dProductData
{
    public string Price { get; set; }
    public string PriceDisplay { get; set; }
    public string Currency { get; set; }
}

namespace Yodo1.UnityBridge
{
    public class Yodo1U3dActivationCodeData
    {
    }
}
