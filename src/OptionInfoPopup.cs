/*
 * Drives an in-game options popup: it slides the popup in or out and fills it with localized text,
 * sound and notification toggles, a version string, language choices and server choices. On
 * opening, ShowOptionPopup records the language and server then in effect. Checkbox callbacks
 * write the new choices straight to OptionManager. On closing, OnClickCloseBtn compares those
 * saved values with OptionManager's current ones. If either changed, a notice box is shown whose
 * only way out restarts at the login scene.
 */
using System;
using UnityEngine;

public class OptionInfoPopup : MonoBehaviour {
    private const string c_AppVersion = "v{0}.";

    private Transform                   m_transform         = null;

    public  GameObject                  m_Parent            = null;
    public  GameObject                  m_TabBasic          = null;
    public  GameObject                  m_TabLanguage       = null;
    public  GameObject                  m_TabServer         = null;
    public  GameObject                  m_GuestBind         = null;

    /// <summary>
    /// Six toggle rows, filled in order by ShowOptionPopup; each row's callback stores and saves
    /// one OptionManager flag.
    /// </summary>
    public  OptionItem[]                ItemList            = new OptionItem[6];

    public  UILabel                     m_LabelInquire      = null;
    public  UILabel                     m_LabelAddress      = null;

    public  UILabel                     m_BtnCommunity      = null;
    public  UILabel                     m_BtnAgreeTerms     = null;

    public  UILabel                     m_CurServer         = null;

    public  UICheckbox                  m_BasicOptBtn       = null;
    public  UICheckbox                  m_LanguageBtn       = null;
    public  UICheckbox                  m_ServerBtn         = null;

    public  TweenPosition               m_TwPosTitle        = null;
    public  TweenPosition               m_TwPosPopup        = null;


    /// <summary>
    /// Index-aligned with LangItemList: slot i shows langs[i], and OnActivateLang maps a checked
    /// slot back through the same index.
    /// </summary>
    private eLanguage[] langs = new eLanguage[] { eLanguage.ko, eLanguage.en, eLanguage.fr, eLanguage.de, eLanguage.zh_CN, eLanguage.zh_TW,eLanguage.xu };
    public  GameObject[] LangItemList = new GameObject[7];
    /// <summary>
    /// Six slots to match the longest list GetServerList returns; slots beyond the returned list
    /// are hidden when the popup opens.
    /// </summary>
    public  GameObject[] ServerList = new GameObject[6];

    /// <summary>
    /// Snapshots taken each time the popup opens, so OnClickCloseBtn can tell whether the user
    /// changed language or server during this visit.
    /// </summary>
    private eLanguage changedLang = eLanguage.xu;
    private eServer changedServ = eServer.custom_1;

    /// <summary>
    /// Registering while enabled lets the device back button reach AppBackButtonClick, which closes
    /// the popup.
    /// </summary>
    private void OnEnable()
    {
        AppBackButtonManager.Instance.AddObject(this);
    }

    private void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }

    private void Awake() {
        this.m_transform                = transform;
    }

    public void ShowOptionPopup( bool  bShow ) {
        //  Position
        m_TwPosTitle.Play( bShow );
        m_TwPosTitle.Reset();
        // Only the popup tween reports completion, so a handler left on the title tween from
        // earlier code is cleared here.
        m_TwPosTitle.onFinished = null;

        m_TwPosPopup.Play( bShow );
        m_TwPosPopup.Reset();
        // A finished close tween deactivates m_Parent through EndUnShowMove; a finished open tween
        // calls EndShowMove, which does nothing.
        m_TwPosPopup.onFinished = ( tween ) => {
            if( bShow ) {
                EndShowMove( tween );
            }
            else {
                EndUnShowMove( tween );
            }
        };

        // Closing only needs the tweens; everything below refreshes content for display.
        if ( !bShow )
           return;


        //  Basic - Reset
        m_BasicOptBtn.isChecked = true;

        //  Text - Language
        m_LabelInquire.text = DBManager.Instance.GetText( "option_inquiry" );
        m_LabelAddress.text = DBManager.Instance.GetText( "option_mail_address" );
        m_BtnCommunity.text = DBManager.Instance.GetText( "option_community" );
        m_BtnAgreeTerms.text = DBManager.Instance.GetText( "option_provision" );


        //  Data - Load
        ItemList[0].SetOptionItem( "option_bgm", OptionManager.Instance.SndBGMOn  , ActOptionSndBgm );
        ItemList[1].SetOptionItem( "option_effect", OptionManager.Instance.SndEffOn  , ActOptionSndEff );
        ItemList[2].SetOptionItem( "option_voice", OptionManager.Instance.SndMentOn , ActOptionSndMent );
        ItemList[3].SetOptionItem( "option_push", OptionManager.Instance.PushOn     , ActOptionPush );
        ItemList[4].SetOptionItem( "option_vibration", OptionManager.Instance.Vibration  , ActOptionVibration );
        ItemList[5].SetOptionItem("option_speechbubble", OptionManager.Instance.SpeechBubble, ActOptionSpeechBubble);

        //  version
        string strVersion   = string.Format( c_AppVersion, Util.GetAppVersion() );
        // Example: app version "1.2" and patch version "3.4" give "v1.2." plus "34", that is
        // "v1.2.34"; sandbox mode then appends "s".
        string strVersionLog    = strVersion + UpdatePatchManager.LocalSavePatchVersion.ToString().Replace(".", string.Empty);
        if (OptionManager.Instance.SandBox == true)
            strVersionLog += "s";

        eCONNECTURL urlKind = (eCONNECTURL)PlayerPrefs.GetInt("ConnectUpdateURL");
        // Adds the first three characters of the update-URL enum name in brackets, read from the
        // int stored under "ConnectUpdateURL".
        strVersionLog += "(" + urlKind.ToString().Substring(0,3) + ")";
        
        m_TwPosPopup.transform.Find("LabelVersion").GetComponent<UILabel>().text = string.Format( DBManager.Instance.GetText("option_version"), strVersionLog );

        // GuestBind
        if (m_GuestBind != null)
        {
            m_GuestBind.SetActive(PlayerAssetManager.Instance.AssetInfo.IsGuest);
        }
                
        //  Language
        eLanguage curLang = OptionManager.Instance.KnownLanguage;
        // The checkbox is set from KnownLanguage, but the close-time comparison uses this Language
        // snapshot.
        changedLang = OptionManager.Instance.Language;

        changedServ = OptionManager.Instance.Server;

        for (int i = 0; i < LangItemList.Length; ++i)
        {
            if (curLang == langs[i])
            {
                // Checks the first checkbox found under the slot, including inactive children, so
                // the current language shows as selected.
                LangItemList[i].GetComponentsInChildren<UICheckbox>(true)[0].isChecked = true;
            }

            if (langs[i] == eLanguage.xu)
            {
                // The xu entry is never offered, so its slot is hidden; its label is not filled.
                LangItemList[i].SetActive(false);
            }
            else
            {
                UILabel[] lbs = LangItemList[i].GetComponentsInChildren<UILabel>(true);
                foreach (UILabel lb in lbs)
                    lb.text = DBManager.Instance.GetText(string.Format("option_lang_{0}", langs[i]));
            }
        }

        bool isSetCurServer = false;

        // Managers get six servers and everyone else gets two, so for non-managers slots 2 to 5
        // are hidden by the check below.
        eServer[] serverList = this.GetServerList();
        for (int i = 0; i < ServerList.Length; ++i)
        {
            if (serverList.Length <= i)
            {
                ServerList[i].SetActive(false);
                continue;
            }

            // Marks the slot of the current server and writes its name to m_CurServer;
            // isSetCurServer records that a match was shown.
            if (changedServ == serverList[i])
            {
                ServerList[i].GetComponentsInChildren<UICheckbox>(true)[0].isChecked = true;
                string strCurServer = $"{DBManager.Instance.GetText("option_current_server")} : {DBManager.Instance.GetText($"option_server_{serverList[i]}")}";
                m_CurServer.text = strCurServer;
                isSetCurServer = true;
            }

            {
                UILabel[] lbs = ServerList[i].GetComponentsInChildren<UILabel>(true);
                foreach (UILabel lb in lbs)
                    lb.text = DBManager.Instance.GetText(string.Format("option_server_{0}", serverList[i]));
            }
        }


        /// 테스트 유저는 라이브/글로벌 외에는 선택 하지 못하므로 
        /// 이미 세팅된 체인지 서버 정보가 표기되지 않는 문제가 있어 별도로 처리
        if (isSetCurServer == false && OptionManager.Instance.SpecServer != -1)
        {
            for (int i = 0; i < ServerList.Length; ++i)
            {
                if (serverList.Length <= i)
                {
                    continue;
                }

                if (serverList[i] == eServer.live_global)
                {
                    ServerList[i].GetComponentsInChildren<UICheckbox>(true)[0].isChecked = true;
                    string strCurServer = $"{DBManager.Instance.GetText("option_current_server")} : {DBManager.Instance.GetText($"option_server_{serverList[i]}")}";
                    m_CurServer.text = strCurServer;
                }
            }
        }
    }

    private void Start() {
    }

    private void EndShowMove( UITweener tween ) {
    }

    private void EndUnShowMove( UITweener tween ) {
        m_Parent.SetActive( false );
    }

    private void ActOptionSndBgm( bool  bOn ) {
        OptionManager.Instance.SndBGMOn = bOn;
        OptionManager.Instance.SaveOptionValue( eOPTION.BGM, OptionManager.Instance.SndBGMOn );
        if ( bOn ) {
            // Restarts the music for the main menu's current page, whose value is cast to the BGM
            // index.
            CSoundManager.Instance.PlayBGM( (int)MenuMain.instance.CurPage );
        }
        else {
            CSoundManager.Instance.StopBGM();
        }
    }

    private void ActOptionSndEff( bool  bOn ) {
        OptionManager.Instance.SndEffOn = bOn;
        OptionManager.Instance.SaveOptionValue( eOPTION.EFF, OptionManager.Instance.SndEffOn );
    }

    private void ActOptionSndMent( bool  bOn ) {
        OptionManager.Instance.SndMentOn = bOn;
        OptionManager.Instance.SaveOptionValue( eOPTION.MENT, OptionManager.Instance.SndMentOn );
    }

    private void ActOptionPush( bool  bOn ) {
        OptionManager.Instance.PushOn = bOn;
        OptionManager.Instance.SaveOptionValue( eOPTION.PUSH, OptionManager.Instance.PushOn );
        // Also passes the new push setting on to the push manager, not just the saved option.
        DRATADEXPushManager.Instance.OnOff( OptionManager.Instance.PushOn );
    }

    private void ActOptionVibration( bool  bOn ) {
        OptionManager.Instance.Vibration = bOn;
        OptionManager.Instance.SaveOptionValue( eOPTION.VIBRATION, OptionManager.Instance.Vibration );
    }

    private void ActOptionSpeechBubble(bool bOn)
    {
        OptionManager.Instance.SpeechBubble = bOn;
        OptionManager.Instance.SaveOptionValue(eOPTION.SPEECHBUBBLE, OptionManager.Instance.SpeechBubble);
    }

    private void CommunityBtnClick()
    {
        UnityEngine.Application.OpenURL(OptionManager.Instance.GetCommunityURL());
    }

    private void AgreeTermsBtnClick()
    {
        C2SHubManager.Instance.ShowUserAgreeTerms();
    }

    private void OnClickShowHubDialog()
    {
        // Guests go to the bind flow, while signed-in users get the hub home dialog.
        if (PlayerAssetManager.Instance.AssetInfo.IsGuest)
        {
            // 게스트면 무조건 연동화면
            NetworkManager.Instance.HubGuestBind();
        }
        else
        {
            C2SHubManager.Instance.OpenDialogHome();
        }

    }

    private void OnActivateLang()
    {
        for (int i = 0; i < LangItemList.Length; ++i )
        {
            // GetComponentInChildren without includeInactive skips inactive objects, so the hidden
            // xu slot returns null and is passed over.
            UICheckbox cbox = LangItemList[i].GetComponentInChildren<UICheckbox>();

            if (cbox != null && cbox.isChecked)
            {
                // Applies and saves the language at once; a restart is requested later in
                // OnClickCloseBtn.
                OptionManager.Instance.Language = langs[i];

                OptionManager.Instance.SaveLanguageValue(langs[i]);
            }

        }
    }

    private void OnActivateServer()
    {
        // When a SpecServer is set, checkbox changes never alter the saved server.
        if(OptionManager.Instance.SpecServer != -1)
            return;

        eServer[] serverList = this.GetServerList();
        for (int i = 0; i < ServerList.Length; ++i)
        {
            // As with languages, hidden slots return no checkbox; a visible checked slot i selects
            // serverList[i].
            UICheckbox cbox = ServerList[i].GetComponentInChildren<UICheckbox>();

            if (cbox != null && cbox.isChecked)
            {
                OptionManager.Instance.Server = serverList[i];

                OptionManager.Instance.SaveServerValue(serverList[i]);
            }

        }
    }

    private void OnClickCloseBtn()
    {
        this.ShowOptionPopup(false);

        // A server change takes precedence: if both changed, only the server notice is shown, and
        // it restarts the same way.
        if (changedServ != OptionManager.Instance.Server)
        {
            var msgBox = MsgBoxManager.Instance.MsgBoxNotice;
            msgBox.Open(GoLoginScene, "option_setup_server", "option_setup_restart");
            // Hiding the close button leaves confirmation as the only way out, so the notice
            // always ends in GoLoginScene.
            if (msgBox.m_CloseBtn != null)
                msgBox.m_CloseBtn.gameObject.SetActive(false);
        }
        else if (changedLang != OptionManager.Instance.Language)
        {
            var msgBox = MsgBoxManager.Instance.MsgBoxNotice;
            msgBox.Open(GoLoginScene, "option_setup_language", "option_setup_restart");
            if (msgBox.m_CloseBtn != null)
                msgBox.m_CloseBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Callback for both restart notices. It reinitializes the game and chat network managers and
    /// clears FlagManager state before loading the login scene.
    /// </summary>
    private void GoLoginScene()
    {
        SingletonBehaviour<NetworkManager>.Instance.Initialize();
        SingletonBehaviour<ChatNetworkManager>.Instance.Initialize();

        Singleton<FlagManager>.Instance.Clear();

        SingletonBehaviour<LoadSceneManager>.Instance.LoadScene(eSCENE.LOGIN);
    }

    private void OnClickPlayMovieBtn()
    {
        Util.PlayPromoMovie();
    }

    #region IF - AppBackButtonHandler

    /// <summary>
    /// Back button behaves like the close button, including the restart notice when settings
    /// changed.
    /// </summary>
    public void AppBackButtonClick()
    {
        this.OnClickCloseBtn();
    }

    #endregion



    /// <summary>
    /// Builds a new array on each call. ShowOptionPopup and OnActivateServer both index it by slot
    /// position, so the order here fixes which slot holds which server.
    /// </summary>
    eServer[] GetServerList()
    {
        // (i) : 인게임 설정창
        //매니저는 더 많은 서버가 보이도록
        if(PlayerAssetManager.Instance.AssetInfo.IsManager)
        {
            return new eServer[] { eServer.live_ko, eServer.live_global, eServer.dev_ko, eServer.dev_global, eServer.review, eServer.custom_1 };
        }
        else
        {
            return new eServer[] { eServer.live_ko, eServer.live_global };
        }
    }
}
