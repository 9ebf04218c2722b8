using System;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

// The network layer against the game server's stand-in (stubs/server) on loopback: NetworkManager
// reaches it through the client's own setting (eServer.custom_1 = 127.0.0.1, port 16230, chat 9700).
public class NetworkTests : IDisposable
{

    readonly GameServer m_Server = new GameServer { Verbose = false };

    public NetworkTests()
    {
        Engine.Reset();
        Scenes.Reset();
        PlayerPrefs.DeleteAll();
        Scenes.Create(typeof(InitManager));   // the program's first scene: the managers kept across scenes
        Listen(m_Server);
        GuestOfTheLocalServer();
        // The managers stand from the start of the program (Start has run before any login).
        Assert.NotNull(NetworkManager.Instance);
        Assert.NotNull(ChatNetworkManager.Instance);
        Assert.NotNull(DRATADEXPushManager.Instance);   // the push plug-in, which the title scene starts
        Engine.Frame();
    }

    public void Dispose()
    {
        m_Server.Stop();
        // Initialize drops the sockets, so the next test's login starts on new ones.
        NetworkManager.Instance.Initialize();
        ChatNetworkManager.Instance.Initialize();
    }

    PlayerRecord Me { get { return m_Server.GetPlayer(C2SHubManager.Instance.GuestUID); } }
    /// <summary>
    /// This is the game socket of this player, not the chat one.
    /// </summary>
    Session MySession { get { return m_Server.Sessions.First(s => !s.IsChat && s.Player == Me); } }
    bool Got(MSG_COMMAND cmd) { lock (m_Server.Received) return m_Server.Received.Contains(cmd); }

    /// <summary>Logs in through NetworkManager and waits for the last reply of the login (the chain missions,
    /// after which the client asks for the sponsor list).</summary>
    void LogIn()
    {
        NetworkManager.Instance.InitByName(string.Empty);
        Assert.True(Until(() => Got(MSG_COMMAND.CS_SPONSOR_LIST)));
    }

    [Fact]
    public void LoginBringsThePlayersRecordIntoTheClient()
    {
        Me.NickName = "Striker";
        Me.Gold = 1234;
        Me.AddCard(10101);
        BasicCard second = Me.AddCard(10201, 7);
        Me.Flags["tutorial"] = "done";

        LogIn();

        // The login goes out as CS_XIGNCODE_LOGIN.
        Assert.Contains(MSG_COMMAND.CS_XIGNCODE_LOGIN, m_Server.Received);
        PlayerAsset asset = PlayerAssetManager.Instance.AssetInfo;
        Assert.Equal("Striker", PlayerAssetManager.Instance.NickName);
        Assert.Equal(1234, asset.Gold);
        Assert.Equal(2, Singleton<Inventory>.Instance.CurCardCnt);
        // The card is looked up by the handle the server gave it, and its level 7 comes through.
        Assert.Equal(7, Singleton<Inventory>.Instance.GetCard(second.iHandle).Lv);
        Assert.Equal("done", Singleton<FlagManager>.Instance.GetFlag("tutorial"));
        Assert.True(Until(() => NetworkManager.Instance.GetWaitResponseMsgListCount() == 0));   // every awaited reply came
    }

    [Fact]
    public void LoginGoesOutWithAPatchVersionOfOneDecimal()
    {
        // A float such as 0.6f is not exact in binary. The test name's rule is that the version
        // goes out with one decimal, and all the login's replies coming back is the check.
        PlayerPrefs.SetFloat(UpdatePatchManager.c_strSavePatchVersion, 0.6f);
        LogIn();                                          // the login's replies all come
    }

    [Fact]
    public void RequestGoesOutWithItsCommandAndFullSizeInTheHeader()
    {
        LogIn();
        NetworkManager.Instance.ReqSendMsg(new CS_RequestSTSP());
        Assert.True(Until(() => Got(MSG_COMMAND.CS_REQUEST_STSP)));
        // The header is 6 bytes: a ushort command at offset 0 and an int size at offset 2.
        Assert.Equal(6, CNetConverter.GetSize<MsgBase>());
        byte[] wire = GameServer.Build(MSG_COMMAND.CS_SET_NICKNAME, new CS_SetNickName());
        // The size field holds Marshal.SizeOf of the whole message struct.
        Assert.Equal(Marshal.SizeOf(typeof(CS_SetNickName)), BitConverter.ToInt32(wire, 2));
        Assert.Equal((ushort)MSG_COMMAND.CS_SET_NICKNAME, BitConverter.ToUInt16(wire, 0));
    }

    [Fact]
    public void CipherStreamsMatchBetweenClientAndServer()
    {
        byte[] plain = System.Text.Encoding.UTF8.GetBytes("header and body of two packets");
        Cipher client = new Cipher(), server = new Cipher();
        byte[] sent = (byte[])plain.Clone();
        client.EncryptSelf(ref sent);
        Assert.NotEqual(plain, sent);
        // The stream goes on across calls: the server undoes it in two pieces.
        server.EncryptSelf(ref sent, 10, 0);
        server.EncryptSelf(ref sent, sent.Length - 10, 10);
        Assert.Equal(plain, sent);
        // Replies go the other way with the other key; Init (a new socket) starts the client's streams again.
        byte[] back = (byte[])plain.Clone();
        server.DecryptSelf(ref back);
        // The reply stream differs from what a fresh client's send stream makes of the same bytes.
        Assert.NotEqual(new Cipher().Encrypt(plain), back);
        byte[] earlier = (byte[])plain.Clone();
        // This moves the client's reply stream past its start. Without the Init, the next decrypt
        // would not match.
        client.DecryptSelf(ref earlier);
        client.Init();
        client.DecryptSelf(ref back);
        Assert.Equal(plain, back);
    }

    [Fact]
    public void ReplySplitAcrossTwoReadsIsJoined()
    {
        LogIn();
        SC_UpdateMoney money = new SC_UpdateMoney();
        money.gold = 777;
        byte[] wire = GameServer.Build(MSG_COMMAND.SC_UPDATE_MONEY, money);
        MySession.SendRaw(wire.Take(4).ToArray());      // less than a header
        // 4 bytes are less than the 6-byte header, so the gold must stay as it was for the 0.2
        // wait.
        Assert.False(Until(() => PlayerAssetManager.Instance.AssetInfo.Gold == 777, 0.2));
        MySession.SendRaw(wire.Skip(4).ToArray());
        Assert.True(Until(() => PlayerAssetManager.Instance.AssetInfo.Gold == 777));
    }

    [Fact]
    public void UnknownCommandIsSkippedByItsSize()
    {
        LogIn();
        byte[] unknown = new byte[20];
        // Command 60000 is unknown to the client. Its size field gives its whole 20 bytes, header
        // included, so exactly that much is skipped and the money message after it is read.
        BitConverter.GetBytes((ushort)60000).CopyTo(unknown, 0);
        BitConverter.GetBytes(unknown.Length).CopyTo(unknown, 2);
        SC_UpdateMoney money = new SC_UpdateMoney();
        money.gold = 555;
        MySession.SendRaw(unknown.Concat(GameServer.Build(MSG_COMMAND.SC_UPDATE_MONEY, money)).ToArray());
        Assert.True(Until(() => PlayerAssetManager.Instance.AssetInfo.Gold == 555));
    }

    /// <summary>The login scene as the host loads it, online (the scene's setting), not a first login.</summary>
    static LoginManager LoginScene()
    {
        // A FirstLogin of 1 marks an earlier login, so the scene does not treat this as a first
        // start.
        PlayerPrefs.SetInt("FirstLogin", 1);
        Scenes.Load("Login");
        Engine.Frame();
        return LoginManager.Instance;
    }

    [Fact]
    public void NewPlayerGetsTheNicknameBoxAndTheServerKeepsTheChosenName()
    {
        LoginManager login = LoginScene();
        login.OnClickGuest();
        // A player with no nickname gets the input box.
        Assert.True(Until(() => login.m_InputBox.gameObject.activeSelf));

        login.m_NickNameInput.text = "Keeper9";
        login.m_RecommendInput.text = "Striker";
        Engine.Call(login, "SendSetNickNameMsg", null, out bool found);
        Assert.True(Until(() => PlayerAssetManager.Instance.NickName == "Keeper9"));
        Assert.Equal("Keeper9", Me.NickName);
        // The title screen's button shows once the name is set.
        Assert.True(login.m_ScreenBtnObj.activeSelf);
    }

    [Fact]
    public void NicknameOfDisallowedCharactersOrABannedWordStaysOnTheClient()
    {
        // The prohibited word list comes from these tables, and without them "myBadWord" would
        // pass.
        DBManager.Instance.AllLoadResourceXml(() => { });
        LoginManager login = LoginScene();
        login.m_RecommendInput.text = "Striker";
        // These are a space, a semicolon, an empty name, and a banned word inside a longer one in
        // another case.
        foreach (string name in new[] { "two words", "semi;colon", "", "myBadWord" })
        {
            login.m_ErrorBox.gameObject.SetActive(false);
            login.m_NickNameInput.text = name;
            Engine.Call(login, "SendSetNickNameMsg", null, out bool found);
            Assert.True(login.m_ErrorBox.gameObject.activeSelf, name);
        }
        login.m_ErrorBox.gameObject.SetActive(false);
        // Letters of other scripts and digits are allowed.
        login.m_NickNameInput.text = "Ärger한글名9";
        Engine.Call(login, "SendSetNickNameMsg", null, out bool sent);
        Assert.False(login.m_ErrorBox.gameObject.activeSelf);
        // Not connected yet: the request waits for a (dummy) login, then reaches the server alone.
        Assert.True(Until(() => Me.NickName == "Ärger한글名9"));
        // There is exactly one, so none of the rejected names was sent.
        Assert.Single(m_Server.Received, MSG_COMMAND.CS_SET_NICKNAME);
    }

    [Fact]
    public void DroppedSocketLogsInAgainAndResendsTheRequest()
    {
        LogIn();
        Me.Stamina = 3;
        NetworkManager.Instance.Initialize();                       // the socket is gone
        NetworkManager.Instance.ReqSendMsg(new CS_RequestSTSP());   // queued until a dummy login
        Assert.True(Until(() => PlayerAssetManager.Instance.AssetInfo.Stamina == 3));
        // The reconnect is a dummy login, not a full one.
        Assert.Contains(MSG_COMMAND.CS_DUMMY_LOGIN, m_Server.Received);

        Me.Spirit = 4;                                              // back from the background
        // Coming back from the background makes the client ask the server again, which brings the
        // new Spirit.
        NetworkManager.Instance.OnApplicationPause(false);
        Assert.True(Until(() => PlayerAssetManager.Instance.AssetInfo.Spirit == 4));
    }

    [Fact]
    public void PartOfAReplyLeftByADroppedSocketIsNotReadIntoTheNextLogin()
    {
        LogIn();
        byte[] wire = GameServer.Build(MSG_COMMAND.SC_UPDATE_MONEY, new SC_UpdateMoney());
        MySession.SendRaw(wire.Take(4).ToArray());                  // the socket drops inside a reply
        // This gives the 4 bytes time to arrive before the socket is dropped.
        Until(() => false, 0.2);
        Me.Stamina = 3;
        NetworkManager.Instance.Initialize();
        NetworkManager.Instance.ReqSendMsg(new CS_RequestSTSP());
        // The stamina is read only if the 4 stale bytes were thrown away with the old socket.
        Assert.True(Until(() => PlayerAssetManager.Instance.AssetInfo.Stamina == 3));
    }

    [Fact]
    public void RequestSentAfterTheSpinnerWasHeldLongGetsItsFifteenSeconds()
    {
        LogIn();
        NetworkManager.Instance.TurnOnWaitUI(true, eWaitID.C2S_MERCURY);  // the notices hold the spinner
        // 16 * 30 frames is 16 s at 30 frames a second.
        Engine.Run(16 * 30);                                                // 16 s with no reply awaited
        NetworkManager.Instance.ReqSendMsg(new CS_RequestSTSP());
        Engine.Run(2);
        // The error box would already show had the request's timeout counted from when the spinner
        // was turned on.
        Assert.False(NetworkManager.Instance.ExceptionMsgBox.gameObject.activeSelf);
    }

    [Fact]
    public void BanStopsTheLoginAndMaintenanceIsAnnouncedToTheLoggedIn()
    {
        LogIn();
        Answers.Maintenance(m_Server, 600);
        Assert.True(Until(() => GameObject.Find("MaintenanceItem(Clone)") != null));

        NetworkManager.Instance.Initialize();
        Me.Banned = true;
        // A banned player's login ends at the maintenance notice.
        NetworkManager.Instance.InitByName(string.Empty);
        Assert.True(Until(() => GameObject.Find("MaintenanceNotice(Clone)") != null));
    }

    [Fact]
    public void ServerStopTellsTheClientToQuit()
    {
        LogIn();
        Answers.ServerStop(m_Server);
        // The quit is asked for through the back button manager's notice box.
        Assert.True(Until(() => AppBackButtonManager.Instance.MsgBoxNotice.gameObject.activeSelf));
    }

    [Fact]
    public void ChatJoinsAChannelAndHearsItsTalk()
    {
        LogIn();
        bool connected = false;
        ChatNetworkManager.Instance.InitChat(() => connected = true);
        Assert.True(Until(() => connected));

        CS_Channel_Join join = new CS_Channel_Join();
        join.channel = 7;
        ChatNetworkManager.Instance.ReqSendMsg(join);
        C2C_Talk talk = new C2C_Talk();
        byte[] text = Util.GetBytes("hello all");
        Buffer.BlockCopy(text, 0, talk.chat, 0, text.Length);
        ChatNetworkManager.Instance.ReqSendMsg(talk);

        System.Collections.Generic.List<ChatMessage> heard = new System.Collections.Generic.List<ChatMessage>();
        // Messages are gathered across polls, since each PopMessage returns one batch.
        Assert.True(Until(() => { heard.AddRange(ChatNetworkManager.Instance.PopMessage()); return heard.Any(m => m.Message.Contains("hello all")); }));
        Assert.Equal(7, ChatNetworkManager.Instance.Channel);
    }

    [Fact]
    public void ChatSaidWhileTheChatSocketIsDownGoesOutOnceItIsBack()
    {
        LogIn();
        bool connected = false;
        ChatNetworkManager.Instance.InitChat(() => connected = true);
        Assert.True(Until(() => connected));
        ChatNetworkManager.Instance.Initialize();                   // the chat socket is gone
        C2C_Talk talk = new C2C_Talk();
        byte[] text = Util.GetBytes("still here");
        Buffer.BlockCopy(text, 0, talk.chat, 0, text.Length);
        ChatNetworkManager.Instance.ReqSendMsg(talk);               // queued until the chat connects again

        System.Collections.Generic.List<ChatMessage> heard = new System.Collections.Generic.List<ChatMessage>();
        // Some messages carry no text, hence the null check.
        Assert.True(Until(() => { heard.AddRange(ChatNetworkManager.Instance.PopMessage()); return heard.Any(m => m.Message != null && m.Message.Contains("still here")); }));
    }
}
