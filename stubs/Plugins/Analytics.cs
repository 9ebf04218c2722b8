// Stand-ins for the two analytics SDKs: AdXTracking (app open and named events, with a value and a
// currency) and Partytrack (app start, numbered events, payments). Nothing is sent anywhere: each
// event is written to the log.
using UnityEngine;

public static class AdXTracking
{
    public static void reportAppOpen(string clientId, string appId) { Send("open"); }
    public static void SendAdXEvent(string clientId, string eventName, string data, string currency)
    {
        Send(eventName + " " + data + " " + currency);
    }
    static void Send(string e) { Debug.Log("AdX: " + e); }
}

public static class Partytrack
{
    public static void start(int appId, string appKey) { Send("start"); }
    public static void disableAdvertisementOptimize() { }
    public static void sendEvent(int eventId) { Send("event " + eventId); }
    public static void sendPayment(string itemName, int count, string currency, float price)
    {
        Send("payment " + itemName + " " + count + " " + currency + " " + price);
    }
    static void Send(string e) { Debug.Log("Partytrack: " + e); }
}
