/*
 * Drives the title and login scene. It plays the logo intro tweens and music, initializes game
 * managers, and waits for the hub manager to finish loading. It then tries a one-time automatic
 * login, or shows the login buttons or the touch-screen prompt. Two PlayerPrefs flags, written
 * when the login packet is sent, record whether a login was ever sent and whether the last one was
 * a non-guest login; CheckGuestLogin reads them. The guest and screen paths send that packet at
 * most once, guarded by IsSendLoginMsg. Later calls only load the main scene, and only after
 * IsMercuryClosed is set. A nickname flow validates input and sends it with an optional
 * recommender.
 */
using UnityEngine;
using System;
using System.Text;
using Object=System.Object;
using CodeStage.AntiCheat.Storage;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Utils;

// 로그인 씬.
public class LoginManager : MonoBehaviour
{
    #region DEFINE

    /// <summary>
    /// PlayerPrefs key; 0 or absent means no online login packet has been sent yet, and both login
    /// paths set it to 1 when they send one.
    /// </summary>
    private const string               c_SaveFirstLogin        = "FirstLogin";
    /// <summary>
    /// PlayerPrefs key; the guest path writes 0 and the screen path writes 1, and an absent key
    /// reads as 0, i.e. guest.
    /// </summary>
    private const string               c_SaveGuestLogin        = "GuestLogin";
    
    [SerializeField]
    public GameObject                   m_ScreenBtnObj;

    [SerializeField]
    public MsgBoxYNBehaviour            m_InputBox;

    [SerializeField]
    public UIInput                      m_NickNameInput;

    [SerializeField]
    public UIInput                      m_RecommendInput;

    [SerializeField]
    public MsgBoxYNBehaviour            m_ErrorBox;

    [SerializeField]
    public MsgBox2BtnBehaviour          m_2BtnBox;     
    [SerializeField]
    public MsgBox2BtnBehaviour          m_hubBtnBox;
    /// <summary>
    /// When false, both login paths skip network init and load the main scene directly; Awake also
    /// copies it into NetworkManager.IsActivated.
    /// </summary>
    [SerializeField]
    public bool                         m_IsOnline;

    [SerializeField]
    public GameObject                   m_LoginBtns;

    [SerializeField]
    public UILabel                      m_VersionLabel;

    /// <summary>
    /// Its visibility always mirrors m_bShowTouchScreen wherever that flag is changed with it.
    /// </summary>
    [SerializeField]
    public GameObject                   TouchScreenObject;

    #region Logo

    [SerializeField]
    public UISprite                     SprLogo01 ;

    [SerializeField]
    public UISprite                     SprLogo02 ;


    [SerializeField]
    public UIPanel                      TitleLogoPanel;

    [SerializeField]
    public UISprite                     SprTitleLogo ;

    [SerializeField]
    public UISprite                     SprTitleLogoWhite ;



    [SerializeField]
    public UISprite                     SprEffectLogo01 ;

    [SerializeField]
    public UISprite                     SprEffectTop ;

    [SerializeField]
    public UISprite                     SprEffectBottom ;

    #endregion

    #endregion


    #region MEMBER

    private string                      m_strNickName;

    private string                      m_strRecommendName;

    /// <summary>
    /// True while the touch-screen prompt is up; Update treats the screen as idle only while this
    /// and both button objects are off.
    /// </summary>
    private bool                        m_bShowTouchScreen;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null outside this scene's lifetime.
    /// </summary>
    public static LoginManager          Instance;

    #region REQUEST GUEST
    /// <summary>
    /// Once true, further OnClickGuest or OnClickScreen calls only try to move to the main scene.
    /// </summary>
    public bool                         IsSendLoginMsg { get; private set; }            // 로그인 패킷 유무.
    public bool                         IsMercuryOpened { get; set; }                   // 머큐리 안내 창이 열렸는지 관한 유무.
    public bool                         IsMercuryClosed { get; set; }                   // 머큐리 안내 창이 닫혔는지에 관한 유무.
    
    /// <summary>
    /// Empty unless InputIdForPcTest fills it; both login paths pass it to InitByName.
    /// </summary>
    private string                      m_IdForPcTest               = string.Empty;         // PC에서 테스트 할 때 사용하는 아이디.
    #endregion
    public bool IsGuestLoginConfirm { get; set; }
    public bool IsFirstLogin { get; set; }
    public bool IsGuestLogin { get; set; }
    /// <summary>
    /// Set by the hub-login choice in the first-guest dialog so OnClickScreen runs HubAuth even if
    /// the hub already reports a login.
    /// </summary>
    private bool forceLoginF = false;
    #endregion
    void Awake()
    {
        Instance = this;
        Debug.Log("LoginManager");

        // Network가 null이 될 수는 없다.
        SingletonBehaviour<NetworkManager>.Instance.IsActivated = m_IsOnline;
        CSoundManager.Instance.Initialize();

        m_strNickName               = string.Empty;
        m_strRecommendName          = string.Empty;
        HubLoadDone = false;
        // An absent key reads as 0, so a fresh install counts as both first login and guest.
        IsFirstLogin = PlayerPrefs.GetInt(c_SaveFirstLogin, 0) == 0;
        IsGuestLogin = PlayerPrefs.GetInt(c_SaveGuestLogin, 0) == 0;
        IsGuestLoginConfirm = false;
    }

    void OnDestroy()
    {
        Instance = null;
    }


	// Use this for initialization
	void Start ()
    { 
        // 기본 텍스트 설정.
        m_NickNameInput.defaultText = SingletonBehaviour<DBManager>.Instance.GetText("ui_nickname_nickname_input");
        m_RecommendInput.defaultText = SingletonBehaviour<DBManager>.Instance.GetText("ui_nickname_recommender_input");

        m_VersionLabel.text = string.Format("v{0}", Util.GetAppVersion());



        // Music starts after a one-second delay; StartPlayBGM keeps rescheduling itself until the
        // push plugin exists.
        Invoke("StartPlayBGM", 1.0f);

        Singleton<OptionManager>.Instance.InitializeSound();

        // 로딩 뒤로 SFX 사운드 플레이 순서 조정
        Invoke("StartPlayTitleLogoSound", 0.05f);
        
        SprLogo01.gameObject.SetActive(true);

        SprEffectLogo01.gameObject.SetActive(true);
        // Chains the intro: the logo move ends in EndMoveSprLogo01, the effect list tween's action
        // 0 calls EndMoveEffectLogo01, and its end calls EndEffectLogoListTween.
        SprLogo01.GetComponent<TweenPosition>().onFinished = EndMoveSprLogo01;
        CListTween listTween = SprEffectLogo01.GetComponent<CListTween>();

        listTween.enabled = true;
        listTween.AddAction( 0 , EndMoveEffectLogo01 );
        listTween.EndListTween = EndEffectLogoListTween;

        if (!SingletonBehaviour<GooglePlayManager>.Instance.getGooglePlayServiceSigned())
        {
            SingletonBehaviour<GooglePlayManager>.Instance.setGooglePlayServiceConnect();
        }
        
        // The callback flips HubLoadDone, after which Update runs CheckGuestLogin once.
        SingletonBehaviour<C2SHubManager>.Instance.Init(() => HubLoadDone = true);
        if (TutorialManager.CreateInstance == true)
            SingletonBehaviour<TutorialManager>.Instance.AllClearTutorialSystem();

        Singleton<MatchManager>.Instance.InitializePlayStart();
        Singleton<PVPManager>.Instance.Initialize();
        Singleton<PVPLeagueManager>.Instance.Initialize();
        Singleton<PVPArenaManager>.Instance.Initialize();
	}
    void OnEnable()
    {
        // Hiding both buttons and clearing the prompt flag puts Update's idle check in effect, so
        // the three-second fallback can later show the prompt.
        InitBtns();
        IsFirstLogin = PlayerPrefs.GetInt(c_SaveFirstLogin,0)==0;
        IsGuestLogin = PlayerPrefs.GetInt(c_SaveGuestLogin, 0) == 0;
        Debug.Log(string.Format("OnEnable Login {0},{1}",IsFirstLogin,IsGuestLogin));
    }
    void InitBtns()
    {
        m_ScreenBtnObj.SetActive(false);
        m_LoginBtns.SetActive(false);
        m_bShowTouchScreen = false;
    }
    public bool HubLoadDone { get; set; }
    void Update()
    {
        // A hub error before loading finishes is cleared so it is shown only once; the wait UI is
        // hidden and a quit box shows the code.
        if(HubLoadDone == false && SingletonBehaviour<C2SHubManager>.Instance.HubErrorCode != 0)
        {
            int error = SingletonBehaviour<C2SHubManager>.Instance.HubErrorCode;
            SingletonBehaviour<C2SHubManager>.Instance.HubErrorCode=0;
            SingletonBehaviour<NetworkManager>.Instance.TurnOnWaitUI(false, eWaitID.NONE); 
            AppBackButtonManager.Instance.OpenQuitMsgBoxByFullStrDesc(string.Format(SingletonBehaviour<DBManager>.Instance.GetText("login_galrarex_hive_error"),error));
            return;
        }
        // 후큐 로딩 체크.
        if(HubLoadDone == true && autoLoginTryF == false)
        {
            CheckGuestLogin();
            return;
        }
        // Idle means no packet sent and no buttons or prompt visible. In that state a nonzero
        // player handle continues login through the guest or screen path, and three idle seconds
        // show the prompt. Any visible UI resets the timer.
        if (IsSendLoginMsg == false && m_LoginBtns.activeSelf == false && m_ScreenBtnObj.activeSelf == false && m_bShowTouchScreen == false)
        {
            m_fChkTime += Time.deltaTime;
            if (SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle!=0)
            {
                IsMercuryClosed = true;
                if (SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.IsGuest == true)
                {
                    OnClickGuest();
                }
                else
                {
                    OnClickScreen();
                }
            }
            if (m_fChkTime > 3f)
            {
                m_fChkTime=0;
                Debug.Log(string.Format("{0},{1},{2}", m_LoginBtns.activeSelf, m_ScreenBtnObj.activeSelf, m_bShowTouchScreen));
                DisableLoginBtn();
            }
        }
        else m_fChkTime = 0;
    }
    bool autoLoginTryF = false;
    float m_fChkTime = 0;
    /// <summary>
    /// 후큐 로딩 시 권한.
    /// </summary>
    public void CheckGuestLogin()
    {
        // Set before any callback runs so later Update frames skip this method.
        autoLoginTryF = true;
        Debug.Log(string.Format("CheckGuestLogin {0},{1}", SingletonBehaviour<C2SHubManager>.Instance.IsGuest,IsGuestLogin),gameObject);
        // 첫 로그인은 자동로그인 안한다
        if (IsFirstLogin) 
        {
            EnableLoginBtn();
        }
        else if (SingletonBehaviour<C2SHubManager>.Instance.IsGuest == true || IsGuestLogin==true)
        {
            // Guest players are logged into the hub as guests first, unless already logged in;
            // EnableLoginBtn then decides what to show.
            if(SingletonBehaviour<C2SHubManager>.Instance.IsLoggedin==false)
                SingletonBehaviour<C2SHubManager>.Instance.GuestLogin(EnableLoginBtn);
            else EnableLoginBtn();
        }
        else
        {
            DisableLoginBtn();
        }
    }

    void StartPlayBGM()
    {
        // Waits for the push plugin before initializing options and playing music, retrying each
        // second.
        if(SingletonBehaviour<DRATADEXPushManager>.Instance.PushPlugin==null)
        {
            Invoke("StartPlayBGM", 1.0f);
            return;
        }
        Singleton<OptionManager>.Instance.Initialize();
        CSoundManager.Instance.PlayLoginBGM();
    }

    void StartPlayTitleLogoSound()
    {
       CSoundManager.Instance.PlayTitleLogo();
    }

    void OnDisable()
    {
        CSoundManager.Instance.StopBGM();
    }

    public void OnClickGuest()
    {
        Debug.Log(string.Format("OnClickGuest {0},{1},{2},{3},{4},{5}", IsSendLoginMsg, IsMercuryClosed, SingletonBehaviour<C2SHubManager>.Instance.IsGuest, SingletonBehaviour<C2SHubManager>.Instance.IsLoggedin, IsFirstLogin, IsGuestLoginConfirm), gameObject);
        // A repeated click after the packet only advances to the main scene once IsMercuryClosed
        // is true.
        if (IsSendLoginMsg == true)
        {
            if (IsMercuryClosed == true)
                SingletonBehaviour<LoadSceneManager>.Instance.LoadScene(eSCENE.MAIN);

            return;
        }
        // Logs in as guest first; GuestLoginDone re-enters this method on success.
        if (SingletonBehaviour<C2SHubManager>.Instance.IsLoggedin == false)
        {
            SingletonBehaviour<C2SHubManager>.Instance.GuestLogin(GuestLoginDone);
            return;
        }
        // On the first login, the player must choose once. Picking guest sets the confirm flag and
        // re-enters this method. Picking hub login forces HubAuth through OnClickScreen.
        if(IsFirstLogin==true && IsGuestLoginConfirm == false)
        {
            m_hubBtnBox.Open(SingletonBehaviour<DBManager>.Instance.GetText("login_guest_title"),//공지
            SingletonBehaviour<DBManager>.Instance.GetText("login_guest_info"),//내용
            SingletonBehaviour<DBManager>.Instance.GetText("login_guest_title"),//게스트 
            SingletonBehaviour<DBManager>.Instance.GetText("login_galrarex_hub_title"),//후큐로그인 
            ()=>{ IsGuestLoginConfirm = true; OnClickGuest(); }, () => { forceLoginF = true; OnClickScreen(); });
            // Hides the close button so the dialog can only end through one of its two choices.
            if(m_hubBtnBox.m_CloseBtn!=null)m_hubBtnBox.m_CloseBtn.gameObject.SetActive(false);
            return;
        }
        else
        {
            SingletonBehaviour<C2SMercuryManager>.Instance.Init();
            SingletonBehaviour<C2SOfferwallManager>.Instance.Init();
            if (IsSendLoginMsg == false)    // 로그인 패킷 보내지 않았다.
            {
                SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.IsGuest = true;
                IsSendLoginMsg = true;

                if (m_IsOnline == true)
                {
                    // Sends the login online, then records that a login happened and that it was a
                    // guest login.
                    SingletonBehaviour<NetworkManager>.Instance.InitByName(m_IdForPcTest);
                    //최초한번만 되는걸 최초 로그인 한번만 바뀌도록...
                    PlayerPrefs.SetInt(c_SaveFirstLogin, 1);
                    PlayerPrefs.SetInt(c_SaveGuestLogin, 0);
                }
                else
                    SingletonBehaviour<LoadSceneManager>.Instance.LoadScene(eSCENE.MAIN);
            }
        }
    }
    public void GuestLoginDone()
    {
        // Runs after the hub guest-login attempt and either reports a failure or resumes
        // OnClickGuest.
        Debug.Log("GuestLoginDone  " + SingletonBehaviour<C2SHubManager>.Instance.IsLoggedin,gameObject);
        if (SingletonBehaviour<C2SHubManager>.Instance.IsLoggedin==false)
        {
            int error = SingletonBehaviour<C2SHubManager>.Instance.HubErrorCode;
            SingletonBehaviour<C2SHubManager>.Instance.HubErrorCode = 0;
            // Error 1402 shows its own message; confirming it shows the prompt and starts hub
            // authentication. Codes 0 and 2001 show nothing; any other code shows the generic
            // error with the number.
            if (error == 1402)
            {
                m_ErrorBox.Open(() =>
                {
                    DisableLoginBtn();
                    OnClickScreen();
                }, "G_ui_ios_hub_error_title_1", "login_guest_not_available", "ui_button_confirm");
            }
            else if(error!=0 && error !=2001) 
            {
                m_ErrorBox.OpenByFullStrDesc(() =>{}, "G_ui_ios_hub_error_title_1", string.Format(SingletonBehaviour<DBManager>.Instance.GetText("login_galrarex_hive_error"),error), "ui_button_confirm");
            }  
            return;
        }
        OnClickGuest();
    }
    public void OnClickScreen()
    {
        Debug.Log(string.Format("OnClickScreen {0},{1},{2},{3}", IsSendLoginMsg, IsMercuryClosed,SingletonBehaviour<C2SHubManager>.Instance.IsGuest,SingletonBehaviour<C2SHubManager>.Instance.IsLoggedin), gameObject);
        if (IsSendLoginMsg == true)
        {
            if (IsMercuryClosed == true)
                SingletonBehaviour<LoadSceneManager>.Instance.LoadScene(eSCENE.MAIN);

            return;
        }
        // HubAuth success hides the buttons and re-enters this method, now logged in; failure goes
        // to EnableLoginBtn.
        if (forceLoginF == true || SingletonBehaviour<C2SHubManager>.Instance.IsLoggedin == false)
        {
            forceLoginF = false;
            SingletonBehaviour<C2SHubManager>.Instance.HubAuth(()=> { DisableLoginBtn();OnClickScreen(); }, ()=> { EnableLoginBtn(); });
        }
        else
        {
            SingletonBehaviour<C2SMercuryManager>.Instance.Init();
            SingletonBehaviour<C2SOfferwallManager>.Instance.Init();
            if (IsSendLoginMsg == false)    // 로그인 패킷 보내지 않았다.
            {
                SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.IsGuest = false;
                IsSendLoginMsg = true;

                if (m_IsOnline == true)
                {
                    SingletonBehaviour<NetworkManager>.Instance.InitByName(m_IdForPcTest);
                    //최초한번만 되는걸 최초 로그인 한번만 바뀌도록...
                    PlayerPrefs.SetInt(c_SaveFirstLogin, 1);
                    // Writes 1 so the next launch does not treat this account as a guest in
                    // CheckGuestLogin.
                    PlayerPrefs.SetInt(c_SaveGuestLogin, 1);
                }
                else
                    SingletonBehaviour<LoadSceneManager>.Instance.LoadScene(eSCENE.MAIN);
            }
        }
    }

    private void EnableLoginBtn()
    {
        // Chooses what the player sees after a hub step: the prompt when logged in, an error when
        // one is pending, otherwise the login buttons.
        Debug.Log(string.Format("EnableLoginBtn {0}",SingletonBehaviour<C2SHubManager>.Instance.IsLoggedin));
        
        if (SingletonBehaviour<C2SHubManager>.Instance.IsLoggedin == true)
        {
            DisableLoginBtn();
            // When the hub is already logged in, the prompt is shown and retargeted to
            // OnClickGuest, so tapping it continues the guest path.
            m_ScreenBtnObj.GetComponent<UIButtonMessage>().functionName = "OnClickGuest";
        }
        else
        {
            int error = SingletonBehaviour<C2SHubManager>.Instance.HubErrorCode;
            // Error 2001 is treated like no error; any other nonzero code is cleared and shown,
            // leaving all login UI hidden until Update's three-second fallback shows the prompt.
            if (error != 0 && error != 2001)
            {
                SingletonBehaviour<C2SHubManager>.Instance.HubErrorCode = 0;
                m_ErrorBox.OpenByFullStrDesc(() => { }, "error_network_1_title", string.Format(SingletonBehaviour<DBManager>.Instance.GetText("login_galrarex_hive_error"), error), "ui_button_confirm");
            }
            else
            {
                m_LoginBtns.SetActive(true);
                // The login buttons fade in, and the touch prompt is hidden.
                m_LoginBtns.GetComponent<TweenAlpha>().Play(true);
                m_ScreenBtnObj.SetActive(false);
                m_bShowTouchScreen = false;
                TouchScreenObject.SetActive(m_bShowTouchScreen);
            }
        }
    }

    /// <summary>
    /// Shows the touch-screen prompt in place of the login buttons.
    /// </summary>
    private void DisableLoginBtn()
    {
        m_LoginBtns.SetActive(false);
        m_ScreenBtnObj.SetActive(true);
        m_bShowTouchScreen = true;
        TouchScreenObject.SetActive(m_bShowTouchScreen);
    }

    /// <summary>
    /// Reuses the nickname box to enter an ID, hiding the recommender field and default texts;
    /// confirming calls InputIdForPcTest.
    /// </summary>
    private void OpenInputBoxForInputTestID()
    {
        m_ScreenBtnObj.SetActive(false);

        m_NickNameInput.defaultText = string.Empty;
        m_RecommendInput.defaultText = string.Empty;

        m_RecommendInput.gameObject.SetActive(false);

        m_InputBox.Open(InputIdForPcTest, "Input your ID(Number only).", null, "ui_button_confirm");

        AppBackButtonManager.Instance.Waiting = true;
    }

    /// <summary>
    /// Restores the box, takes the typed text as the ID, clears the field, and continues through
    /// OnClickScreen.
    /// </summary>
    private void InputIdForPcTest()
    {
        // 기본 텍스트 설정.
        m_NickNameInput.defaultText = SingletonBehaviour<DBManager>.Instance.GetText("ui_nickname_nickname_input");
        m_RecommendInput.defaultText = SingletonBehaviour<DBManager>.Instance.GetText("ui_nickname_recommender_input");
        m_RecommendInput.gameObject.SetActive(true);

        m_IdForPcTest = m_NickNameInput.text;
        m_NickNameInput.text = string.Empty;

        OnClickScreen();
    }

    /// <summary>
    /// Reopens the nickname box, refilling each field with the last value sent so a rejected entry
    /// can be edited.
    /// </summary>
    public void OpenInputBox()
    {
        m_ScreenBtnObj.SetActive(false);

        m_InputBox.Open(SendSetNickNameMsg, "ui_nickname_enter", null, "ui_button_confirm");

        if (string.IsNullOrEmpty(m_strNickName) == false)
        {
            GameObject nickNameInputObj = m_InputBox.transform.Find("NicknameInput").gameObject;
            nickNameInputObj.GetComponent<UIInput>().label.text = m_strNickName;
        }

        if (string.IsNullOrEmpty(m_strRecommendName) == false)
        {
            GameObject recommendInputObj = m_InputBox.transform.Find("Recommend").Find("Input").gameObject;
            recommendInputObj.GetComponent<UIInput>().label.text = m_strRecommendName;
        }
        
        AppBackButtonManager.Instance.Waiting = true;
    }

    /// <summary>
    /// Checks every character against allowed ranges (ASCII letters and digits, Hangul syllables,
    /// Latin extensions, kana and CJK ideographs); the first character outside them opens error 1.
    /// </summary>
    private void SendSetNickNameMsg()
    {
        // 허용된 문자 외의 다른 문자가 오면 Error
        char checkCode;
        string str = m_NickNameInput.text;
        for (int i = 0; i < str.Length; i++)
        {
            checkCode = str[i];

            if (
                ((checkCode >= 'a') && (checkCode <= 'z')) ||       // 영문 소문자.
                ((checkCode >= 'A') && (checkCode <= 'Z')) ||       // 영문 대문자.
                ((checkCode >= '0') && (checkCode <= '9')) ||       // 숫자.
                ((checkCode >= '\uAC00') && (checkCode <= '\uD7AF')) || 			//한글	Hangul Syllables
                ((checkCode >= '\u00C0') && (checkCode <= '\u02AF')) || 			//특수문자 및 라틴어	Latin-1 Supplement
                ((checkCode >= '\u4E00') && (checkCode <= '\u9FBF')) || 			//한자	CJK Unified Ideographs
                ((checkCode >= '\u3040') && (checkCode <= '\u309F')) || 			//히라가나	Hiragana
                ((checkCode >= '\u30A0') && (checkCode <= '\u30FF')) || 			//가타카나	Katakana
                ((checkCode >= '\u4E00') && (checkCode <= '\uA000')) || 			//한자	CJK Unified Ideographs
                ((checkCode >= '\u3400') && (checkCode <= '\u4DC0')) || 			//한자 확장 A	CJK Unified Ideographs Extension A
                ((checkCode >= 0x20000) && (checkCode <= 0x2A6E0)) || 	//한자 확장 B	CJK Unified Ideographs Extension B
                ((checkCode >= 0x2A700) && (checkCode <= 0x2B740)) || 	//한자 확장 C	CJK Unified Ideographs Extension C
                ((checkCode >= 0x2B740) && (checkCode <= 0x2B820)) || 	//한자 확장 D	CJK Unified Ideographs Extension D
                ((checkCode >= '\uF900') && (checkCode <= '\uFB00')) || 			//한자	CJK Compatibility Ideographs
                ((checkCode >= '\u4E00') && (checkCode <= '\uA000')) || 			//한자	CJK Unified Ideographs
                ((checkCode >= 0x2F800) && (checkCode <= 0x2FA20)) ||		//한자	CJK Compatibility Ideographs Supplement
                ((checkCode >= '\u9FA6') && (checkCode <= '\u9FCC'))                  // CJK Ideographs
                )
            {
                continue;
            }

            OpenErrorBox(1);
            return;
        }

        // An empty name passes the character loop, so it is caught here, together with prohibited
        // names.
        if (string.IsNullOrEmpty(m_NickNameInput.text) == true ||
            SingletonBehaviour<DBManager>.Instance.IsProhibited(m_NickNameInput.text,true) == true)
        {
            OpenErrorBox(1);
            return;
        }
        // An empty recommender needs confirmation: confirming sends the nickname anyway, and
        // cancel or close reopens the input box.
        if (string.IsNullOrEmpty(m_RecommendInput.text) == true)
        {
            m_strRecommendName = string.Empty;
            m_2BtnBox.Open(SingletonBehaviour<DBManager>.Instance.GetText("ui_nickname_recommender_fail_title"),
                SingletonBehaviour<DBManager>.Instance.GetText("ui_nickname_recommender_fail"),
                SingletonBehaviour<DBManager>.Instance.GetText("ui_button_confirm"),
                SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_cancel"),
                SendNickNameAndRecommendMsg, Cancel2BtnBox, Cancel2BtnBox);

            AppBackButtonManager.Instance.Waiting = true;
        }
        else
        {
            SendNickNameAndRecommendMsg();
        }        
    }

    private void SendNickNameAndRecommendMsg()
    {
        CS_SetNickName message = new CS_SetNickName();
        
        byte[] nickNameBytes    = Util.GetBytes(m_NickNameInput.text); 
        // Copies each string's bytes into the message's fixed fields by byte count; the texts are
        // also kept so OpenInputBox can refill them.
        CNetConverter.ByteCopy(nickNameBytes, message.nickname, nickNameBytes.Length);

        byte[] recommendBytes   = Util.GetBytes(m_RecommendInput.text);
        CNetConverter.ByteCopy(recommendBytes, message.recommend, recommendBytes.Length);

        m_strNickName           = m_NickNameInput.text;
        m_strRecommendName      = m_RecommendInput.text;

        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(message);
    }

    /// <summary>
    /// Closes the confirmation and returns to editing the nickname.
    /// </summary>
    private void Cancel2BtnBox()
    {
        m_2BtnBox.gameObject.SetActive(false);
        OpenInputBox();
    }

    /// <summary>
    /// Results 1 to 6 choose the matching nickname error text, and confirming reopens the input
    /// box. Any other value opens no box but still sets Waiting.
    /// </summary>
    public void OpenErrorBox(int result)
    {
        if (result == 1)
        {
            m_ErrorBox.Open(OpenInputBox, "ui_nickname_error_title", "ui_nickname_error1", "ui_button_confirm");
        }
        else if (result == 2)
        {
            m_ErrorBox.Open(OpenInputBox, "ui_nickname_error_title", "ui_nickname_error2", "ui_button_confirm");
        }
        else if (result == 3)
        {
            m_ErrorBox.Open(OpenInputBox, "ui_nickname_error_title", "ui_nickname_error3", "ui_button_confirm");
        }
        else if (result == 4)
        {
            m_ErrorBox.Open(OpenInputBox, "ui_nickname_error_title", "ui_nickname_error4", "ui_button_confirm");
        }
        else if (result == 5)
        {
            m_ErrorBox.Open(OpenInputBox, "ui_nickname_error_title", "ui_nickname_error5", "ui_button_confirm");
        }
        else if (result == 6)
        {
            m_ErrorBox.Open(OpenInputBox, "ui_nickname_error_title", "ui_nickname_error6", "ui_button_confirm");
        }

        AppBackButtonManager.Instance.Waiting = true;
    }
    #region LOGO_ANIME
//////////////////////////////////////////////////////////////////////////
// Logo
    private void EndMoveSprLogo01( UITweener tween)
    {
        TweenAlpha tweenAlpha = null;
        tweenAlpha = TweenAlpha.Begin(SprLogo01.gameObject, 0.1f, 0.0f);
        tweenAlpha.delay        = 0.0f;
        tweenAlpha.method       = UITweener.Method.EaseInOut;
        tweenAlpha.style        = UITweener.Style.PingPongLimitedCount;
        tweenAlpha.pingPongCount= 1;
        tweenAlpha.onFinished   = EndTwAlphaSprLogo01;
        
    }
    private void EndTwAlphaSprLogo01( UITweener tween )
    {
        SprLogo01.alpha = 1;
    }
    /// <summary>
    /// Starts the top and bottom effect tweens, attaches a clipping follower for the effect to the
    /// title panel, scales the effect up, and shows the prompt if the flag is already set.
    /// </summary>
    private void EndMoveEffectLogo01( )
    {
        CListTween[] listTweens = null;

        SprEffectTop.gameObject.SetActive(true);
        listTweens = SprEffectTop.GetComponents<CListTween>();

        foreach (CListTween listtween in listTweens)
            listtween.enabled = true;


        SprEffectBottom.gameObject.SetActive(true);
        listTweens = SprEffectBottom.GetComponents<CListTween>();
        foreach (CListTween listtween in listTweens)
            listtween.enabled = true;

        // AddComponent by type-name string returns Component, hence the cast.
        CAttachClippingPos aa = (CAttachClippingPos)TitleLogoPanel.gameObject.AddComponent("CAttachClippingPos");
        aa.SetAttachTransform(SprEffectLogo01.transform, SprTitleLogo.transform.localScale.x, (SprTitleLogo.transform.localScale.x * 0.5f) + 20.0f);

        TweenScale.Begin(SprEffectLogo01.gameObject, 0.2f, new Vector3(350, 346, 1.0f));

        TouchScreenObject.SetActive(m_bShowTouchScreen);
    }

    /// <summary>
    /// Shrinks and fades the effect over 0.3 s while revealing the second logo and the white title.
    /// </summary>
    private void EndEffectLogoListTween(CListTween listtween)
    {
        TweenScale.Begin(SprEffectLogo01.gameObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f));
        TweenAlpha.Begin(SprEffectLogo01.gameObject, 0.3f, 0.0f);

        SprLogo02.gameObject.SetActive(true);
        SprTitleLogoWhite.gameObject.SetActive(true);
    }
    /// <summary>
    /// Guest chain: acquire a UID, then bind, then continue through OnClickScreen.
    /// </summary>
    void OnGuestLoggedin()
    {
        SingletonBehaviour<C2SHubManager>.Instance.GuestAcquireUid(OnGuestAcquiredUid);
    }
    void OnGuestAcquiredUid()
    {
        Debug.Log("OnGuestAcquiredUid", gameObject);
        SingletonBehaviour<C2SHubManager>.Instance.GuestBind(OnGuestBinded);
    }

    void OnGuestBinded()
    {
        Debug.Log("OnGuestBinded" + SingletonBehaviour<C2SHubManager>.Instance.IsGuest, gameObject);
        OnClickScreen();
    }
    #endregion
}
