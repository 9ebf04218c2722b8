using System;
using UnityEngine;
using C2SHub2Plugin;

/// <summary>
/// Owner of the hub, the platform's account service: guest and account sign-in, the uid, a guest's
/// binding to an account, and the hub's own dialogs. Each request goes to C2SHub.plugin.AsyncRequest
/// and its JSON answer comes back by name to this object; the code of a failed answer is kept in
/// HubErrorCode (LoginManager reads and clears it) and the request's failure action runs.
/// </summary>
public class C2SHubManager : SingletonBehaviour<C2SHubManager>
{
    public int HubErrorCode { get; set; }
    public bool IsLoggedin { get; private set; }
    public bool IsGuest { get; private set; }
    public string UID { get; private set; }
    public string GuestUID { get; private set; }
    /// <summary>The account uid acquired for a guest, before the guest is bound to it.</summary>
    public string CandidateUID { get; private set; }
    public string DID { get; private set; }
    public string SessionKey { get; private set; }
    public string MacAddress { get; private set; }

    Action m_OnSuccess;
    Action m_OnFail;
    Action<JSONObject> m_OnRecvFBInvitationList;

    public override void Init()
    {
        Init(null);
    }

    /// <summary>Loads the hub; onLoaded runs once it has answered (the login screen then goes on).</summary>
    public void Init(Action onLoaded)
    {
        Request("hub/init", string.Empty, "OnHubInit", onLoaded, null);
    }

    /// <summary>onDone runs whether or not the guest got in: the caller reads IsLoggedin and HubErrorCode.</summary>
    public void GuestLogin(Action onDone) { Request("guest/login", string.Empty, "OnGuestLogin", onDone, onDone); }
    public void HubAuth(Action onSuccess, Action onFail) { Request("auth/login", string.Empty, "OnHubAuth", onSuccess, onFail); }
    public void GuestAcquireUid(Action onDone) { Request("guest/acquire_uid", GuestUID, "OnGuestAcquireUid", onDone, null); }
    public void GuestBind(Action onDone) { Request("guest/bind", CandidateUID, "OnGuestBind", onDone, null); }

    public void ShowUserAgreeTerms() { Request("dialog/terms", UID, "OnHubAnswer", null, null); }
    public void OpenDialogHome() { Request("dialog/home", UID, "OnHubAnswer", null, null); }
    public void OpenDialogMoreGame() { Request("dialog/moregame", UID, "OnHubAnswer", null, null); }
    public void RequestFBAppInvitation(string friendUid) { Request("facebook/invite", friendUid, "OnHubAnswer", null, null); }
    public void RequestFBInvitationList(Action<JSONObject> onRecv)
    {
        m_OnRecvFBInvitationList = onRecv;
        Request("facebook/invitation_list", UID, "OnRecvFBInvitationList", null, null);
    }

    void Request(string path, string body, string callback, Action onSuccess, Action onFail)
    {
        m_OnSuccess = onSuccess;
        m_OnFail = onFail;
        C2SHub.plugin.AsyncRequest(path, body, gameObject, callback);
    }

    /// <summary>The answer when it succeeded, else null with its code kept in HubErrorCode.</summary>
    JSONObject Read(string strJSON)
    {
        JSONObject json = new JSONObject(strJSON);
        if (json.IsErrorCodeSuccess())
            return json;
        HubErrorCode = (int)json.GetField("error_code").n;
        return null;
    }

    /// <summary>Runs the waiting request's success or failure action, once.</summary>
    void Finish(JSONObject answer)
    {
        Action action = answer != null ? m_OnSuccess : m_OnFail;
        m_OnSuccess = m_OnFail = null;
        if (action != null)
            action();
    }

    void OnHubInit(string strJSON)
    {
        JSONObject json = Read(strJSON);
        if (json != null)
        {
            DID = json.GetField("did").str;
            MacAddress = json.GetField("mac").str;
        }
        Finish(json);
    }

    void OnGuestLogin(string strJSON) { SignIn(Read(strJSON), true); }
    void OnHubAuth(string strJSON) { SignIn(Read(strJSON), false); }

    void SignIn(JSONObject json, bool isGuest)
    {
        if (json != null)
        {
            UID = json.GetField("uid").str;
            SessionKey = json.GetField("session_key").str;
            IsGuest = isGuest;
            if (isGuest)
                GuestUID = UID;
            IsLoggedin = true;
        }
        Finish(json);
    }

    void OnGuestAcquireUid(string strJSON)
    {
        JSONObject json = Read(strJSON);
        if (json != null)
            CandidateUID = json.GetField("uid").str;
        Finish(json);
    }

    void OnGuestBind(string strJSON)
    {
        JSONObject json = Read(strJSON);
        if (json != null)
        {
            UID = json.GetField("uid").str;
            IsGuest = false;
            // The device now signs in with the account (LoginManager reads "GuestLogin": 1 is the account path).
            PlayerPrefs.SetInt("GuestLogin", 1);
        }
        Finish(json);
    }

    void OnHubAnswer(string strJSON) { Finish(Read(strJSON)); }

    void OnRecvFBInvitationList(string strJSON)
    {
        JSONObject json = Read(strJSON);
        if (json != null && m_OnRecvFBInvitationList != null)
            m_OnRecvFBInvitationList(json);
        Finish(json);
    }
}
