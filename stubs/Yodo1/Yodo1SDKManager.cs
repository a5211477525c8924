// Stand-in for the Yodo1 SDK manager (ads, billing, analytics, notifications, rank page) as the
// game calls it. Nothing goes to a network: every call is logged. A video ad is always ready and
// plays through (callback true); billing answers unpaid (Purchase calls back false, no products).
// Callbacks arrive on the next frame, from the manager's hidden object kept across scenes.
// Tests alone may set the internal Paid to see a purchase go through; the game never sets it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Yodo1SDKManager : MonoBehaviour
{
    private static Yodo1SDKManager instance;
    private readonly List<Action> pending = new List<Action>();
    private readonly Dictionary<string, Yodo1U3dProductData> products = new Dictionary<string, Yodo1U3dProductData>();

    public bool ShowVideoAdvert;
    internal static bool Paid;

    public static Yodo1SDKManager Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("Yodo1SDKManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Yodo1SDKManager>();
            }
            return instance;
        }
    }

    public Dictionary<string, Yodo1U3dProductData> GetYodo1U3dProductData { get { return products; } }

    internal void Later(Action action)
    {
        pending.Add(action);
    }

    void Update()
    {
        Action[] due = pending.ToArray();
        pending.Clear();
        foreach (Action action in due)
            action();
    }

    public void AnalyticsData(string eventName, string value)
    {
        Debug.Log("[Yodo1] analytics " + eventName + " = " + value);
    }

    public bool CheckVideoIsReady()
    {
        return true;
    }

    public void ShowVideoAD(Action<bool> callback)
    {
        Debug.Log("[Yodo1] video ad plays");
        Later(() =>
        {
            Debug.Log("[Yodo1] video ad finished");
            callback(true);
        });
    }

    public void ShowInterstitialAd()
    {
        Debug.Log("[Yodo1] interstitial ad");
    }

    public void RequestProductsInfo()
    {
        Debug.Log("[Yodo1] request products: none");
    }

    public void Purchase(string productId, Action<bool, string> callback)
    {
        bool paid = Paid;
        Debug.Log("[Yodo1] purchase " + productId + (paid ? ": paid" : ": not paid"));
        Later(() => callback(paid, productId));
    }

    public void PushNotification(string key, int id, int seconds, string text)
    {
        Debug.Log("[Yodo1] notification " + key + " #" + id + " in " + seconds + " s: " + text);
    }

    public void RemoveNotification(string key, int id)
    {
        Debug.Log("[Yodo1] notification " + key + " #" + id + " removed");
    }

    public void ShowExitGame()
    {
        Debug.Log("[Yodo1] exit game dialog");
    }

    public static void OpenRank()
    {
        Debug.Log("[Yodo1] rank page");
    }
}
