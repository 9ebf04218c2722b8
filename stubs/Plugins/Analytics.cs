// Stand-ins for the two analytics SDKs: AdXTracking (app open and named events, with a value and a
// currency) and Partytrack (app start, numbered events, payments). Nothing is sent anywhere: each
// event is written to the log and kept, in order, in Sent.
using System.Collections.Generic;
using UnityEngine;

public static class AdXTracking
{
    public static readonly List<string> Sent = new List<string>();

    public static void reportAppOpen(string clientId, string appId) { Keep("open"); }
    public static void SendAdXEvent(string clientId, string eventName, string data, string currency)
    {
        Keep(eventName + " " + data + " " + currency);
    }
    static void Keep(string e) { Sent.Add(e); Debug.Log("AdX: " + e); }
}

public static class Partytrack
{
    public static readonly List<string> Sent = new List<string>();

    public static void start(int appId, string appKey) { Keep("start"); }
    public static void disableAdvertisementOptimize() { }
    public static void sendEvent(int eventId) { Keep("event " + eventId); }
    public static void sendPayment(string itemName, int count, string currency, float price)
    {
        Keep("payment " + itemName + " " + count + " " + currency + " " + price);
    }
    static void Keep(string e) { Sent.Add(e); Debug.Log("Partytrack: " + e); }
}
