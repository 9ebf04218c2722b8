/*
 * Runs the update scene that gets the game's data ready before login, then hands over to the login
 * scene. Coroutines do the network and disk work: an app-info check, an optional OBB download,
 * numbered zip downloads with unzipping, the patch list and patched asset files, then XML and BGM
 * loading. Each stage ends by raising a completion flag. FixedUpdate clears the flag and starts
 * the next stage. The same FixedUpdate also draws progress from the active WWW objects and shares
 * saved versions through PlayerPrefs. The optional CDN speed probe and the popups feed into this
 * chain through callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using ICSharpCode.SharpZipLib.Zip;

using UnityEngine;

using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

/// <summary>
/// Must sit on a scene object whose inspector fields (sliders, labels, message boxes, logo and wifi
/// icons, preload XML assets) are all assigned, since Awake, Start and FixedUpdate dereference them
/// without null checks.
/// </summary>
public class UpdatePatchManager : MonoBehaviour
{
    /// <summary>
    /// Fallback base URL: every CDN switch in the class returns this one when the stored choice
    /// matches neither constant.
    /// </summary>
    public const string UpdateURL_AKAMAI = "http://cdn-primary.example/game19/soccerspirits";
    public const string UpdateURL_ALIYUN = "http://cdn-mirror.example/soccerspirits";
    public const string ServicePath = "/Live";
    public const string DeviceURL = "/Android";
    public const string DownloadNotice = "ui_updatesys_download_ad";
    public const string SpecServicePath = "/Review";
    public const string SpeechCheckPath = "/SoccerSpiritsSpeed.scab";
    public const string c_strConnectURLKey = "ConnectUpdateURL";

    /// <summary>
    /// Zip names are formatted with a 1-based index from DownLoadZipFile, so the files run from
    /// index 1 up to c_ZipFileCount.
    /// </summary>
    public const string strZipFileName = "NewZipFiles_{0}.zip";
    /// <summary>
    /// FixedUpdate compares the saved patch version with this after an OBB download; a saved
    /// version below it means the zip set still has to be fetched.
    /// </summary>
    public const float c_fZipFileVersion = 0.50205f;
    /// <summary>
    /// A saved zip count equal to this marks the zip stage as finished, both in CheckServerAppInfo
    /// and at the end of Unzip.
    /// </summary>
    public const int c_ZipFileCount = 17;

    /// <summary>
    /// At zero the logo hides on the first FixedUpdate that advances time.
    /// </summary>
    public const float c_fLogoShowTime = 0.0f;
    /// <summary>
    /// Seconds between wifi icon refreshes in FixedUpdate.
    /// </summary>
    private const float c_fWifiChkCycle = 1.0f;

    /// <summary>
    /// PlayerPrefs keys; the OBB version, zip count and patch version are read back in Awake, so
    /// values from an earlier run decide which stages repeat.
    /// </summary>
    public const string c_strSaveAppVersion = "AppVer";
    public const string c_strSaveOBBVersion = "OBBVer";
    public const string c_strSaveZipCount = "NewZipCount";
    public const string c_strSavePatchVersion = "patchver";

    /// <summary>
    /// Patch entries newer than LocalVer, keyed by file name; CheckServerInfo fills it,
    /// UpdateNewAssetBundles downloads and then clears it, and its count is the denominator in
    /// UpdateInfo.
    /// </summary>
    public Dictionary<string, PatchFile> m_DicNewUpdateServerInfo;

    //업데이트 쓰레드 세팅. 게임이 준비될때까지 관리.
    bool m_bCompleteOBBFile;
    /// <summary>
    /// Stage-completion flags: a coroutine sets one true and FixedUpdate clears it before it starts
    /// the next stage, so each stage starts once per raise.
    /// </summary>
    private bool m_bCompleteServerXmlDownload = false;
    private bool m_bCompleteUnZipFile = false;
    private bool m_bCompleteNewUpdate = false;
    private bool m_bStopSaveUnZip = false;
    private bool m_bWaitUnZip = false;
    
    /// <summary>
    /// m_fLocalTime counts up from Awake and ends the logo once it passes c_fLogoShowTime, unless
    /// LogoTouch ends it first.
    /// </summary>
    public GameObject m_LogoObject;
    float m_fLocalTime;
    private float m_fWifiChkTime = 0.0f;
    bool m_EndLogoShow;

    public MsgBox2BtnBehaviour m_MsgBoxYN;
    public MsgBoxYNBehaviour m_MsgBoxNotice;
    public MsgBoxOptionSelect m_MsgBoxOption;

    public UISlider m_SliderTotal;
    public UISlider m_SliderOneFile;
    public UILabel m_SliderDesc;
    public UISprite m_SprHeroin;
    public UILabel m_LabelHeroin;
    public UIButtonMessage m_BtnScreen;
    public GameObject m_WifiOn;
    public GameObject m_WifiOff;

    /// <summary>
    /// m_nTouchCount picks the heroine entry and, with the random offset m_nTouchRand, the loading
    /// tip.
    /// </summary>
    int m_nTouchCount;
    int m_nTouchRand;

    /// <summary>
    /// Client value comes from PlayerPrefs; server value from the last AppInfo entry;
    /// Util.IsDownloadOBBFile compares them.
    /// </summary>
    int m_ClientObbVersion = 0;
    int m_ServerObbVersion = 0;

    /// <summary>
    /// Highest zip index unpacked so far, persisted after each Unzip; m_DownloadingZipFile is only
    /// the index shown in the progress text.
    /// </summary>
    int m_ClientZipCount = 0;
    int m_DownloadingZipFile = 0;

    /// <summary>
    /// Running maximum of the patch versions saved to disk; it starts at the saved version, so
    /// later Mathf.Max calls never lower it.
    /// </summary>
    float m_fMaxPatchVersion;

    /// <summary>
    /// FixedUpdate reads progress from these while they are non-null, and the download coroutines
    /// null them after Dispose.
    /// </summary>
    WWW m_OBBFileWWW = null;
    WWW m_ZipFileWWW = null;

    public TextAsset m_PreLoadXMLText = null;
    public TextAsset m_PreLoadXMLHeroin = null;
    public Transform m_SprAnim = null;
    public UILabel m_GameTip = null;

    public UILabel m_DownloadNotice;

    public GameObject m_MaintenanceNotice;


    public static eCONNECTURL eConnectURL
    {
        get { return (eCONNECTURL)PlayerPrefs.GetInt(c_strConnectURLKey); }
    }

    public static string UpdateURL
    {
        get
        {
            switch (eConnectURL)
            {
                case eCONNECTURL.AKAMAI: return UpdateURL_AKAMAI;
                case eCONNECTURL.ALIYUN: return UpdateURL_ALIYUN;
                default: return UpdateURL_AKAMAI;
            }
        }
    }

    public static string ConnectUpdateURL
    {
        get
        {
            switch ((eCONNECTURL)PlayerPrefs.GetInt(c_strConnectURLKey))
            {
                case eCONNECTURL.AKAMAI: return UpdateURL_AKAMAI;
                case eCONNECTURL.ALIYUN: return UpdateURL_ALIYUN;
                default: return UpdateURL_AKAMAI;
            }
        }
    }

    public static string AppInfoURL
    {
        get { return UpdateURL + DeviceURL + ServicePath + "/AppInfo.xml"; }
    }
    public string UpdateInfoURL
    {
        get { return UpdateURL + DeviceURL + ServicePath + "/UpdatePatchXml.xml"; }
    }

    public string OBBFileURL
    {
        get { return UpdateURL + DeviceURL + ServicePath + "/main.{0}.{1}.obb"; }
    }

    /// <summary>
    /// Indexed by (int)eCONNECTURL: elapsed probe seconds and whether each probe finished;
    /// CompleteCheckCDNSpeed picks the smallest finished time once every slot is true.
    /// </summary>
    float[] m_CDNSpeed = new float[] { 30.0f, 30.0f, 30.0f };
    bool[] m_CompCDNSpeed = new bool[] { true, false, false };

    /// <summary>
    /// Servers offered in the server choice popup; the popup's index points into this array.
    /// </summary>
    eServer[] servers = new eServer[]{ eServer.live_ko, eServer.live_global };

    /// <summary>
    /// Saved patch version, read in Awake and reread when the zip stage ends; CheckServerInfo
    /// queues only entries above it.
    /// </summary>
    private float LocalVer { get; set; }
    private string m_ServerAppVersion = string.Empty;

    /// <summary>
    /// Awake sets this false, so XmlLoadCoroutine takes the LoadAllXml branch unless something sets
    /// it true later.
    /// </summary>
    public bool DontLoadPatchServerXml = true;
	
	private int LocalZipFile { get; set; }
    private int UpdateCount { get; set; }

    /// <summary>
    /// PlayerPrefs.GetFloat returns 0 when the key was never saved, so a fresh install reports 0.
    /// </summary>
    public static float LocalSavePatchVersion
    {
        get { return PlayerPrefs.GetFloat(UpdatePatchManager.c_strSavePatchVersion); }
    }
    /// <summary>
    /// Cuts the saved version to at most three digits after the point: 0.50205 gives "0.50205", the
    /// dot is at index 1, and the length is min(7, 1+1+3)=5, giving "0.502"; a value with no dot is
    /// returned whole.
    /// </summary>
    public static string SendLocalSavePatchVersion
    {
        get
        {
            string strLocalPatchVersion = UpdatePatchManager.LocalSavePatchVersion.ToString();
            int nSPos = strLocalPatchVersion.LastIndexOf(".");
            if (nSPos < 0)
                return strLocalPatchVersion;
            return strLocalPatchVersion.Substring(0, Math.Min(strLocalPatchVersion.Length, nSPos + 1 + 3));
        }
    }

    /// <summary>
    /// Resets the stage flags and reads the saved OBB version, patch version and zip count before
    /// Start begins the network checks, so those checks compare against what earlier runs stored.
    /// </summary>
    void Awake()
    {
        Debug.Log("Application.targetFrameRate " + Application.targetFrameRate);
        // Caps the frame rate at 60.
        Application.targetFrameRate = 60;
        
        DontLoadPatchServerXml = false;

        m_fLocalTime = 0.0f;
        m_EndLogoShow = false;
        m_bStopSaveUnZip = false;
        m_bWaitUnZip = false;

        // Keeps the screen awake during long downloads; DownLoadZipFile sets it again.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // 1) Awake( )
        m_DicNewUpdateServerInfo = new Dictionary<string, PatchFile>();
        m_bCompleteServerXmlDownload = false;
        m_bCompleteNewUpdate = false;

        //초기값 Set
        SingletonBehaviour<DBManager>.Instance.LoadUpdateSceneTextXML(m_PreLoadXMLText);
        // The update scene's text and heroine tables load here from bundled TextAssets, because
        // GetText and GetUpdateHeroinIndex are used before any download.
        SingletonBehaviour<DBManager>.Instance.LoadUpdateSceneHeroinXML(m_PreLoadXMLHeroin);

        Singleton<OptionManager>.Instance.InitializeLang();
        Singleton<OptionManager>.Instance.InitializeServer();
        Singleton<OptionManager>.Instance.InitializeSound();

        m_SliderTotal.sliderValue = 0.0f;
        m_SliderDesc.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_updatesys_read");
        m_DownloadNotice.text = string.Empty;

        // Missing keys read as 0, so a first run looks like no OBB, no zips and patch version 0.
        m_ClientObbVersion = PlayerPrefs.GetInt(c_strSaveOBBVersion);
        LocalVer = PlayerPrefs.GetFloat(c_strSavePatchVersion);
        m_ClientZipCount = PlayerPrefs.GetInt(c_strSaveZipCount);
        m_fMaxPatchVersion = LocalVer;

        // back button
        AppBackButtonManager.Instance.Initialize();

        // Must be initialized before CheckServerInfo and Unzip call AddPatchFileInfo and
        // GetPatchFileInfo on it.
        Singleton<ResourceDownLoadManager>.Instance.Initialize();

        // adx app open
        AdXTracking.reportAppOpen(Util.ADX_CLIENT_ID, Util.ADX_ITUNESID);

        Singleton<PartytrackManager>.Instance.Init();

        Debug.Log(Util.GetAppVersion());
        Debug.Log(Util.GetAppVersionCode());
    }
    // Use this for initialization
    void Start()
    {
        // 2-2) Start( )

        // 시간에 따른 터치 Random Sed 설정.
        DateTime CurrTime = DateTime.Now;
        // Seeding with the current millisecond gives a seed from 0 to 999, and Random.Range(0, 23)
        // then gives an offset from 0 to 22.
        Random.seed = CurrTime.Millisecond;
        m_nTouchRand = Random.Range(0, 23);

        Updateheroin HeroinData = SingletonBehaviour<DBManager>.Instance.GetUpdateHeroinIndex(m_nTouchCount);
        // Entries whose face sprite name contains "face1" are treated as placeholders and their
        // sprite is hidden.
        bool bIsDummyHeroin = HeroinData.mc_illust_face.Contains("face1");
        m_SprHeroin.gameObject.SetActive(!bIsDummyHeroin);
        m_SprHeroin.spriteName = HeroinData.mc_illust_face;
        m_SprHeroin.MakePixelPerfect();
        m_LabelHeroin.text = SingletonBehaviour<DBManager>.Instance.GetText(HeroinData.mc_script);
        // The tip index always falls in 1..23: with a touch count of 5 and an offset of 20, (25 %
        // 23) + 1 = 3.
        m_GameTip.text = Singleton<ResourceManager>.Instance.GetLoadingTip(((m_nTouchCount + m_nTouchRand) % 23) + 1);

        m_MsgBoxYN.gameObject.SetActive(false);
        m_MsgBoxNotice.gameObject.SetActive(false);
        
        // Asks the current Android activity whether a blocked app is installed; if so only the
        // quit popup is shown and no update work starts.
        using (AndroidJavaClass unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject current_activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity");
            if (current_activity.Call<bool>("FindHackingApp"))
            {
                NoticePopup(() =>
                {
                    UnityEngine.Application.Quit();

                }, "ui_hacking_sensing_title", "ui_hacking_sensing", "ui_button_confirm");
                return;
            }
        }

        // init google play
        SingletonBehaviour<GooglePlayManager>.Instance.InitGooglePlayServiceActivity();
        SingletonBehaviour<GooglePlayManager>.Instance.setGoolPlayServiceLogged(true);

        // init game center
        SingletonBehaviour<GameCenterManager>.Instance.InitGameCenter();

        // When this check is true, the CDN is chosen by hand from every eCONNECTURL value except
        // Default and MAX, and the probe is skipped.
        if (Util.IsFakeCDNAppInstalled())
        {
            var items = new List<string>();
            foreach (var option in Enum.GetValues(typeof(eCONNECTURL)))
            {
                if ((eCONNECTURL)option != eCONNECTURL.Default && (eCONNECTURL)option != eCONNECTURL.MAX)
                {
                    items.Add(option.ToString());
                }
            }
            m_MsgBoxOption.Open(() =>
            {
                // Stores the chosen list position plus one, which assumes the enum values follow
                // list order one step after Default.
                PlayerPrefs.SetInt(c_strConnectURLKey, m_MsgBoxOption.Result + 1);
                StartServerAppInfoCheck();
            }, "Select CDN", "ui_ch_button_confirm", items.ToArray(), 0);
            return;
        }

        else if (Util.IsOldAppInstalled())
        {
            // Confirm leads to removing the old app and quitting; cancel and close both continue
            // the normal start.
            m_MsgBoxYN.Open(
                  SingletonBehaviour<DBManager>.Instance.GetText("ui_app_delete_question_title")
                , SingletonBehaviour<DBManager>.Instance.GetText("ui_app_delete_question")
                , SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_confirm")
                , SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_cancel")
                , ShowNoticeRemoveOldAppPopup
                , StartServerAppInfoCheckAfterFindCDN
                , StartServerAppInfoCheckAfterFindCDN);
        }
        else
        {
            StartServerAppInfoCheckAfterFindCDN();
        }
    }

    /// <summary>
    /// A stored CDN of Default means no choice has been saved yet, so the speed probe runs first
    /// and CompleteCheckCDNSpeed later calls StartServerAppInfoCheck.
    /// </summary>
    private void StartServerAppInfoCheckAfterFindCDN()
    {
        if (eConnectURL == eCONNECTURL.Default)
        {
            StartFindCDN();
        }
        else
        {
            StartServerAppInfoCheck();
        }
    }

    /// <summary>
    /// OK removes the old app and quits, so the update flow never continues from this branch.
    /// </summary>
    private void ShowNoticeRemoveOldAppPopup()
    {
        NoticePopup(() =>
        {
            Util.RemoveOldApp();
            UnityEngine.Application.Quit();

        }, "ui_app_delete_question_title", "ui_app_delete", "ui_ch_button_confirm");
    }


    /// <summary>
    /// Shows the zip progress text starting at the next zip index, then downloads the OBB.
    /// </summary>
    private void OkMsgBoxAllFiles()
    {
        m_SliderDesc.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_compress_download"), m_ClientZipCount + 1, c_ZipFileCount, 0);
        StartCoroutine(DownLoadOBBFile());
    }
    private void OkMsgBoxOBBFiles()
    {
        StartCoroutine(DownLoadOBBFile());
    }
    /// <summary>
    /// These starters reset the status text and launch their coroutine; they are also passed as
    /// popup callbacks, so OK on an error popup retries the same stage.
    /// </summary>
    private void StartServerAppInfoCheck()
    {
        m_SliderDesc.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_updatesys_read");
        StartCoroutine(CheckServerAppInfo());
    }
    private void StartServerInfoCheck()
    {
        m_SliderDesc.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_updatesys_read");
        StartCoroutine(CheckServerInfo());
    }
    private void StartDownloadZipFiles()
    {
        m_SliderDesc.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_updatesys_read");
        StartCoroutine(DownLoadZipFile());
    }
    /// <summary>
    /// Declining the wifi download prompt quits the app.
    /// </summary>
    private void NoMsgBoxWifi()
    {
        Application.Quit();
    }

    /// <summary>
    /// Frame counters for Update and FixedUpdate, printed only in GoLogin's log.
    /// </summary>
    int cntUpdate = 0, cntFUpdate = 0;
    void Update()
    {
        cntUpdate++;
    }

    /// <summary>
    /// Drives the stage chain: each completion flag is checked every fixed step, cleared, and
    /// turned into the next coroutine, while progress bars follow whichever WWW is still running.
    /// </summary>
    void FixedUpdate()
    {
        cntFUpdate++;

        // Time.deltaTime inside FixedUpdate returns the fixed timestep, so both timers advance by
        // that step per call.
        float fDeltaTime = Time.deltaTime;

        m_fLocalTime += fDeltaTime;
        if ((!m_EndLogoShow) && (m_fLocalTime > c_fLogoShowTime))
        {
            m_EndLogoShow = true;
        }
        m_LogoObject.SetActive(!m_EndLogoShow);

        // Every c_fWifiChkCycle seconds the wifi state is sampled and exactly one of the two icons
        // is shown.
        m_fWifiChkTime += fDeltaTime;
        if (m_fWifiChkTime > c_fWifiChkCycle)
        {
            m_fWifiChkTime = 0.0f;
            bool bWifiChk = IsEnableWifi();
            m_WifiOn.SetActive(bWifiChk);
            m_WifiOff.SetActive(!bWifiChk);
        }

        // 1) FixedUpdate - OBB파일 다운로드가 일어났을 경우.
        if (m_bCompleteOBBFile)
        {
            // 다운로드가 완료되었으니, 다시 Check를 한다.
            m_bCompleteOBBFile = false;
            m_DownloadNotice.text = string.Empty;
            // On a fresh install LocalVer is 0, below 0.50205, so the zip set is downloaded next;
            // otherwise the patch list is checked directly.
            if (LocalVer < c_fZipFileVersion)
                StartCoroutine(DownLoadZipFile());
            else
                StartServerInfoCheck();
        }

        // 1-2) FixedUpdate - Zip파일 수동추가 & 분할다운로드 지원
        if (m_bCompleteUnZipFile)
        {
            // Unzip has already saved the highest unpacked version, so reloading it here raises
            // the threshold CheckServerInfo uses to build the update list.
            LocalVer = PlayerPrefs.GetFloat(c_strSavePatchVersion);
            m_fMaxPatchVersion = LocalVer;
            m_SliderTotal.sliderValue = 1.0f;
            m_SliderOneFile.sliderValue = 1.0f;
            m_bCompleteUnZipFile = false;
            m_DownloadNotice.text = string.Empty;
            StartServerInfoCheck();
        }

        // 2) FixedUpdate - Server의 XML파일 Update 끝.으면.
        if (m_bCompleteServerXmlDownload)
        {
            // The patch list is in place; the asset downloads now start from 0%.
            m_bCompleteServerXmlDownload = false;
            m_SliderDesc.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_updatesys_update"), 0);
            m_DownloadNotice.text = string.Empty;
            StartCoroutine(UpdateNewAssetBundles());
        }

        // 3) FixedUpdate - 새로운 업데이트 된 ZipFile 의 Scene끝.으면.
        if (m_bCompleteNewUpdate)
        {
            // XML, BGM and the progress display start together; LoadProgressCoroutine only watches
            // the rate, and the scene change waits for LoadCompleteAction.
            m_bCompleteNewUpdate = false;
            m_DownloadNotice.text = string.Empty;
            
            // XML loading and BGM loading run as separate coroutines, so neither waits for the
            // other.
            StartCoroutine(XmlLoadCoroutine());
            StartCoroutine(BgmLoadCoroutine());

            StartCoroutine(LoadProgressCoroutine());
        }

        // The progress text is truncated to an int, so a progress of 0.437 shows 43.
        if (m_OBBFileWWW != null && !m_OBBFileWWW.isDone)
        {
            m_SliderTotal.sliderValue = m_OBBFileWWW.progress;
            // Time.frameCount % 2 switches the per-file bar between 0 and 1 each frame, giving a
            // blinking bar while no per-file value exists.
            m_SliderOneFile.sliderValue = (Time.frameCount % 2);
            // 소수점 오입력 방지 int cast
            m_SliderDesc.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_compress_action"), (int)(m_OBBFileWWW.progress * 100));
        }

        if (m_ZipFileWWW != null && !m_ZipFileWWW.isDone)
        {
            m_SliderTotal.sliderValue = m_ZipFileWWW.progress;
            m_SliderOneFile.sliderValue = (Time.frameCount % 2);
            m_SliderDesc.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_compress_download"), m_DownloadingZipFile, c_ZipFileCount, (int)(m_ZipFileWWW.progress * 100));
        }

        // Blinks the bar while DownLoadZipFile waits for unzipping to catch up.
        if (m_bWaitUnZip)
            m_SliderOneFile.sliderValue = (Time.frameCount % 2);
    }

    /// <summary>
    /// Fetches AppInfo.xml and decides the path: a server stop notice, a forced store update, an
    /// OBB download, a zip download, or straight to the patch list check; network or parse failures
    /// reopen an error popup whose OK restarts this check.
    /// </summary>
    IEnumerator CheckServerAppInfo()
    {
        // Waits 0.1 seconds before the request starts.
        yield return new WaitForSeconds(0.1f);

        Debug.Log("CheckServerAppInfo");

        string strServerAppVer = string.Empty;
        int nServerStop = 0;

        // The 3 second timeout is counted in frame time while the request is pending, and it
        // raises the retry popup.
        float fLocalTime = 0.0f;
        float fTimeOut = 3.0f;
        bool bTimeOut = false;

        // The query value is the seconds elapsed since DateTime's zero value, so each request URL
        // differs and cached copies are bypassed.
        string url = string.Format("{0}?nocache={1}", AppInfoURL, (DateTime.Now - new DateTime()).TotalSeconds);
        using (WWW AssetApp = new WWW(url))
        {
            // Breaks out early on timeout or on any error text; the error case then falls through
            // to the error check below.
            while (!AssetApp.isDone)
            {
                fLocalTime += Time.deltaTime;
                if (fLocalTime >= fTimeOut)
                {
                    Debug.Log("WWW Time Out");
                    NoticePopup(StartServerAppInfoCheck, "error_network_1_title", "error_network_1", "ui_ch_button_confirm");
                    bTimeOut = true;
                    yield return null;
                    break;
                }
                else if (!string.IsNullOrEmpty(AssetApp.error))
                {
                    break;
                }

                Debug.Log(fLocalTime);
                yield return null;
            }
            if (bTimeOut)
            {
                AssetApp.Dispose();
                yield break;
            }

            // 1) 파일 Download.
            yield return AssetApp;

            // A failed request disposes the WWW and shows the retry popup.
            if (AssetApp.error != null)
            {
                Debug.Log(AssetApp.error);
                NoticePopup(StartServerAppInfoCheck, "error_network_1_title", "error_network_1", "ui_ch_button_confirm");
                AssetApp.Dispose();
                yield break;
            }

            int specServer = -1;
            bool specServerOnly = false;
            // Passing ShowInvalidAppInfo means a parse exception opens the retry popup before the
            // exception is rethrown.
            List<AppInfoFile> dataList = CustomParseXml<AppInfoFile>(AssetApp, ShowInvalidAppInfo);
            if (dataList != null)
            {
                // Each entry overwrites the same locals, so with several entries the last one
                // wins.
                foreach (AppInfoFile data in dataList)
                {
                    strServerAppVer = data.AppVersion;
                    m_ServerObbVersion = data.ObbVersion;
                    nServerStop = data.ServerStop;
                    specServerOnly = data.SpecServerOnly == 1;
                    specServer = data.SpecServer;
                    DateTime dateValue = DateTime.MinValue;
                    // If the end time does not match the exact pattern, TryParseExact leaves
                    // dateValue at DateTime.MinValue and that is what gets stored.
                    DateTime.TryParseExact(
                        data.MaintenanceEndTime,
                        "yyyy-MM-dd HH:mm:ss zzz",
                        new System.Globalization.CultureInfo("en-US"),
                        System.Globalization.DateTimeStyles.None,
                        out dateValue);
                    Singleton<OptionManager>.Instance.MaintenanceEndTime = dateValue;
                }
            }
            else
            {
                ShowInvalidAppInfo();
                yield break;
            }
            
            // SpecServer is -1 unless the server marks spec-only; other values switch
            // CheckServerInfo and UpdateNewAssetBundles to the Review path.
            if (specServerOnly)
                Singleton<OptionManager>.Instance.SpecServer = specServer;
            else
                Singleton<OptionManager>.Instance.SpecServer = -1;

            // A server stop returns before any version check, so maintenance blocks updating too.
            if (nServerStop == 1)
            {
                ShowServerStopPopup();
                yield break;
            }

            if (string.IsNullOrEmpty(strServerAppVer))
            {
                ShowInvalidAppInfo();
                AssetApp.Dispose();
                yield break;
            }

            // Versions are compared as integers after dots are removed: local "1.2.3" is 123 and
            // server "1.2.4" is 124, so the server is newer and the store popup opens.
            int nLocalAppVersion = int.Parse(C2SHub2Plugin.C2SHub.BUNDLE_VERSION.Replace(".", String.Empty));
            int nServerAppVersion = int.Parse(strServerAppVer.Replace(".", String.Empty));
            // The old OBB files are deleted before the store prompt, because a newer app will need
            // its own OBB.
            if (nServerAppVersion > nLocalAppVersion)
            {
                DeleteOBBFiles();
                ShowNewAppPopup();
                yield break;
            }

            bool bDownLoadObb = false;
            // When the check says yes, a wifi prompt opens; OK starts DownLoadOBBFile and the rest
            // of this method is skipped, with FixedUpdate continuing after the download.
            bDownLoadObb = Util.IsDownloadOBBFile(m_ClientObbVersion, m_ServerObbVersion);
            // 2) OBB파일을 체크한다.
            if (bDownLoadObb)
            {
                m_MsgBoxYN.Open(
                    SingletonBehaviour<DBManager>.Instance.GetText("ui_wifi_title"),
                    SingletonBehaviour<DBManager>.Instance.GetText("ui_wifi_contents"),
                    SingletonBehaviour<DBManager>.Instance.GetText("ui_wifi_yes"),
                    SingletonBehaviour<DBManager>.Instance.GetText("ui_wifi_no"),
                    OkMsgBoxOBBFiles,
                    NoMsgBoxWifi,
                    NoMsgBoxWifi);
                yield break;
            }

            // An incomplete zip set asks for confirmation before DownLoadZipFile; otherwise the
            // patch list check starts at once.
            if (m_ClientZipCount != c_ZipFileCount)
            {
                NoticePopup(StartDownloadZipFiles, SingletonBehaviour<DBManager>.Instance.GetText("ui_wifi_title"), SingletonBehaviour<DBManager>.Instance.GetText("ui_wifi_contents"), SingletonBehaviour<DBManager>.Instance.GetText("ui_wifi_yes"));
            }
            else
            {
                StartServerInfoCheck();
            }

            if (string.IsNullOrEmpty(strServerAppVer))
            {
                ShowInvalidAppInfo();
                AssetApp.Dispose();    
                yield break;
            }

            AssetApp.Dispose();
        }
    }

    void ShowInvalidAppInfo()
    {
        NoticePopup(StartServerAppInfoCheck, "error_network_1_title", "error_network_1", "ui_ch_button_confirm");
    }

    /// <summary>
    /// Downloads the OBB for this app's version code and app ID, saves it, records the server OBB
    /// version and raises m_bCompleteOBBFile; a failure shows a popup whose OK retries the
    /// download.
    /// </summary>
    IEnumerator DownLoadOBBFile()
    {
        // Clears old OBB files first so only the freshly downloaded one is left.
        DeleteOBBFiles();

        m_DownloadNotice.text = SingletonBehaviour<DBManager>.Instance.GetText(DownloadNotice);
        // Fills the {0} and {1} slots of OBBFileURL with the version code and app ID.
        string strOBBFileURL = string.Format(OBBFileURL, Util.GetAppVersionCode(), C2SHub2Plugin.C2SHub.APP_ID);
        using (m_OBBFileWWW = new WWW(strOBBFileURL))
        {
            yield return m_OBBFileWWW;

            if (m_OBBFileWWW.error != null)
            {
                Debug.Log(m_OBBFileWWW.error);
                Debug.Log("OBB File DownLoad Failed..");

                NoticePopup(OkMsgBoxOBBFiles, "error_network_1_title", "error_network_4", "error_network_btn");

                m_OBBFileWWW.Dispose();
                m_OBBFileWWW = null;
                yield break;
            }

            // The save reports a write failure through ActionSaveExeption, which shows the storage
            // popup whose OK quits.
            Util.SaveOBB(m_OBBFileWWW.bytes, ActionSaveExeption);

            // 버전 세이브.
            PlayerPrefs.SetInt(c_strSaveOBBVersion, m_ServerObbVersion);
            // The flag is read by FixedUpdate, which starts the zip or patch stage.
            m_bCompleteOBBFile = true;
            m_OBBFileWWW.Dispose();
            m_OBBFileWWW = null;
        }

        {
            // Reached only after a successful save, because the error branch exits with yield
            // break; it starts another Android activity through an intent built from the current
            // activity.
            using (AndroidJavaClass unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject current_activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", current_activity, new AndroidJavaClass("com.galrarex.soccerspirits.normal2.freefull.google.global.android.common.PushProxyActivity"));
                current_activity.Call("startActivity", intent);
            }
        }
    }
    /// <summary>
    /// Downloads zips 1..c_ZipFileCount in order, starting each Unzip as its own coroutine so the
    /// next download overlaps with unpacking.
    /// </summary>
    IEnumerator DownLoadZipFile()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        for (int i = 0; i < c_ZipFileCount; i++)
        {
            int nFileIndex = i + 1;
            // Indexes below the saved count are skipped; the index equal to it is fetched again.
            if (nFileIndex < m_ClientZipCount)
                continue;
            // Keeps downloads at most three files ahead of unpacking: with a saved count of 2,
            // file 6 waits until Unzip has finished file 3.
            while (m_ClientZipCount < (nFileIndex - 3))
            {
                m_bWaitUnZip = true;
                yield return null;
            }
            m_bWaitUnZip = false;

            // Zip files sit under the device folder directly, without the Live path used for app
            // info.
            string strZipFileURL = UpdateURL + DeviceURL + "/" + string.Format(strZipFileName, nFileIndex);
            m_DownloadNotice.text = SingletonBehaviour<DBManager>.Instance.GetText(DownloadNotice);
            using (m_ZipFileWWW = new WWW(strZipFileURL))
            {
                // Set before the request yields so FixedUpdate shows the right file number in the
                // progress text.
                m_DownloadingZipFile = nFileIndex;

                yield return m_ZipFileWWW;

                if (m_ZipFileWWW.error != null)
                {
                    Debug.Log(m_ZipFileWWW.error);
                    Debug.Log(" Zip File DownLoad Failed..");

                    NoticePopup(StartDownloadZipFiles, "error_network_1_title", "error_network_5", "error_network_btn");

                    m_ZipFileWWW.Dispose();
                    m_ZipFileWWW = null;

                    break;
                }
                m_SliderTotal.sliderValue = 1.0f;
                m_SliderOneFile.sliderValue = 1.0f;
                m_SliderDesc.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_updatesys_read");
                yield return null;

                // The unzip runs on its own, so this loop goes on to the next file while it works;
                // a failed download breaks the loop and the popup's OK restarts it from the saved
                // count.
                StartCoroutine(Unzip(m_ZipFileWWW.bytes, nFileIndex));

                yield return null;
                m_ZipFileWWW.Dispose();
                m_ZipFileWWW = null;
            }
        }
    }
    /// <summary>
    /// Unpacks one downloaded zip from memory and saves each entry known to ResourceDownLoadManager
    /// under the data folder, then records this index as the saved zip count and the highest patch
    /// version seen.
    /// </summary>
    IEnumerator Unzip(byte[] stream, int nFileIndex)
    {
        MemoryStream ms = new MemoryStream(stream);

        //zip파일을 메모리스트림으로 변경

        ZipInputStream zipStream = new ZipInputStream(ms);
        ZipEntry zipEntry;

        // Entry names lose ".scab" before the lookup, so they must match the patch info file names
        // without that extension.
        while ((zipEntry = zipStream.GetNextEntry()) != null)
        {
            string fileName = zipEntry.Name;
            fileName = fileName.Replace(".scab", string.Empty);

            PatchFile savedVersion = null;
            // Entries unknown to the patch info, or whose names resolve outside the data folder,
            // are logged and skipped.
            if (Singleton<ResourceDownLoadManager>.Instance.GetPatchFileInfo(fileName, out savedVersion) == false || IsInDataFolder(fileName) == false)
            {
                Debug.LogError("SaveFileFromVersionInfo readFailed");
                continue;
            }

            // Invariant culture makes "0.5" parse as one half even where the device uses a comma
            // as its decimal mark.
            float fPatchVersion = float.Parse(savedVersion.Version, System.Globalization.CultureInfo.InvariantCulture);

            byte[] by = new byte[zipEntry.Size];
            zipStream.Read(by, 0, (int)zipEntry.Size);
            NGUITools.Save(fileName, by, ActionSaveExeption);
            // Keeps the highest version across all entries and all zips; it is written to
            // PlayerPrefs once the zip ends.
            m_fMaxPatchVersion = Mathf.Max(m_fMaxPatchVersion, fPatchVersion);
            m_SliderOneFile.sliderValue = 1.0f;
        }
        //압축풀기 끝
        zipStream.Close();
        zipStream.Dispose();
        yield return null;

        // Saved after each zip, so a restart resumes from here through the skip in
        // DownLoadZipFile.
        m_ClientZipCount = nFileIndex;
        PlayerPrefs.SetInt(c_strSaveZipCount, m_ClientZipCount);

        PlayerPrefs.SetFloat(c_strSavePatchVersion, m_fMaxPatchVersion);

        // Only the last zip index raises the completion flag; FixedUpdate then rereads the version
        // and checks the patch list.
        if (m_ClientZipCount == c_ZipFileCount)
            m_bCompleteUnZipFile = true;
    }

    /// <summary>
    /// Downloads the patch list, records every entry in ResourceDownLoadManager, queues entries
    /// newer than LocalVer, and raises m_bCompleteServerXmlDownload; a request error opens a popup
    /// whose OK retries.
    /// </summary>
    IEnumerator CheckServerInfo()
    {
        Debug.Log("CheckServerInfo");

        string url = string.Format("{0}?nocache={1}", UpdateInfoURL, (DateTime.Now - new DateTime()).TotalSeconds);
        // Any SpecServer value other than -1 reads the Review list instead of the Live one.
        if (Singleton<OptionManager>.Instance.SpecServer != -1)
        {
            url = string.Format("{0}?nocache={1}", UpdateURL + "/Android/Review/UpdatePatchXml.xml", (DateTime.Now - new DateTime()).TotalSeconds);
        }
        using (WWW Asset = new WWW(url))
        {
            // 1) FixedUpdate - 파일 Download.
            yield return Asset;

            if (Asset.error != null)
            {
                Debug.Log(Asset.error);
                NoticePopup(StartServerInfoCheck, "error_network_1_title", "error_network_1", "ui_ch_button_confirm");
                Asset.Dispose();
                yield break;
            }

            // 2) Server의 Patch File Version의 모든정보를 담은 XML을 Read후 분석.
            // 2-1) 그리고 현재 Version정보를 이용해서, 차이가 발생하는 Resources들을 List로 만들어준다.
            // 3) 서버에 다운로드하는 AssetBundle파일들의 리스트(List<PatchFile>)를 그대로 저장해둔다.
            List<PatchFile> dataList = CustomParseXml<PatchFile>(Asset);
            // A null list is not treated as an error: nothing is queued and the flag is still
            // raised.
            if (dataList != null)
            {
                foreach (PatchFile data in dataList)
                {
                    Singleton<ResourceDownLoadManager>.Instance.AddPatchFileInfo(data);
                    float fDataVersion = float.Parse(data.Version, System.Globalization.CultureInfo.InvariantCulture);
                    // Dictionary.Add throws on a repeated file name, so each file name may appear
                    // only once among the newer entries.
                    if (LocalVer < fDataVersion)
                        m_DicNewUpdateServerInfo.Add(data.FileName, data);
                }
            }
            Asset.Dispose();

            // 4) FixedUpdate - Data XML파일 Update 완료.
            m_bCompleteServerXmlDownload = true;
        }
        yield return null;
    }
    /// <summary>
    /// Downloads each queued file from a folder named after its version and path, saves it, and
    /// raises m_bCompleteNewUpdate; the saved patch version only advances if every download
    /// succeeded.
    /// </summary>
    IEnumerator UpdateNewAssetBundles()
    {
        bool bDownloadFailed = false;
        foreach (PatchFile PatchFile in m_DicNewUpdateServerInfo.Values)
        {
            // Names that would resolve outside the data folder are skipped and are neither
            // downloaded nor counted.
            if (IsInDataFolder(PatchFile.FileName) == false)
                continue;
            float fPatchVersion = float.Parse(PatchFile.Version, System.Globalization.CultureInfo.InvariantCulture);
            // The version is formatted back as a float, so "0.510" is parsed to 0.51 and the
            // folder becomes "ver0.51/".
            string strDirPath = string.Format("ver{0}/{1}/", fPatchVersion, PatchFile.Path);
            string strFilePath = UpdateURL + "/Android/Live/" + strDirPath + PatchFile.FileName + ".scab";

            if (Singleton<OptionManager>.Instance.SpecServer != -1)
            {
                strFilePath = UpdateURL + "/Android/Review/" + strDirPath + PatchFile.FileName + ".scab";
            }

            using (WWW Asset = new WWW(strFilePath))
            {
                yield return Asset;
                // A failed file is logged and the loop goes on; the flag keeps the version
                // unsaved, so that file is queued again next run.
                if (Asset.error != null)
                {
                    Debug.Log(Asset.error);
                    Debug.Log(strFilePath);
                    bDownloadFailed = true;
                }
                else
                {
                    NGUITools.Save(PatchFile.FileName, Asset.bytes, ActionSaveExeption);
                    m_fMaxPatchVersion = Mathf.Max(m_fMaxPatchVersion, fPatchVersion);
                    UpdateInfo();
                    // Switches the per-file bar between 0 and 1 as the count alternates between
                    // odd and even.
                    m_SliderOneFile.sliderValue = ((float)(UpdateCount % 2) / 1.0f);
                    // The loaded bundle is unloaded for every file except an encrypted asset under
                    // the DB path.
                    if (!PatchFile.Path.Equals("DB") || !Util.IsEncAsset(Asset.bytes))
                        Asset.assetBundle.Unload(true);
                }
                Asset.Dispose();
            }
        }
        yield return null;
        // The queue is emptied before the next stage.
        m_DicNewUpdateServerInfo.Clear();
        m_SliderTotal.sliderValue = 1.0f;
        m_SliderOneFile.sliderValue = 1.0f;
        m_SliderDesc.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_updatesys_update"), 100);
        // If any download failed, PlayerPrefs keeps the old version.
        if (!bDownloadFailed)
            PlayerPrefs.SetFloat(c_strSavePatchVersion, m_fMaxPatchVersion);

        // Raised even after failures, so loading continues with whatever files are on disk.
        m_bCompleteNewUpdate = true;
    }
    /// <summary>
    /// Waits one frame, then loads all XML; DBManager calls LoadCompleteAction when it finishes,
    /// which leads to GoLogin.
    /// </summary>
    IEnumerator XmlLoadCoroutine()
    {
        yield return null;
        if (DontLoadPatchServerXml)
        {
            SingletonBehaviour<DBManager>.Instance.AllLoadResourceXml(LoadCompleteAction);
        }
        else
        {
            SingletonBehaviour<DBManager>.Instance.LoadAllXml(LoadCompleteAction);        
        }
    }

    /// <summary>
    /// Runs the action once and returns its wall-clock time in whole milliseconds.
    /// </summary>
    static long TimeMethod(Action methodToTime)
    {
        var sw = Stopwatch.StartNew();
        methodToTime();
        sw.Stop();
        return sw.ElapsedMilliseconds;
    }

    /// <summary>
    /// Waits one frame, then loads all BGM through CSoundManager.
    /// </summary>
    IEnumerator BgmLoadCoroutine()
    {
        yield return null;
        CSoundManager.Instance.LoadAllBgm();
    }
    /// <summary>
    /// Polls DBManager's XML load rate every frame until it reaches 1.0, showing the percent and a
    /// bar that blinks as the whole percent changes between odd and even.
    /// </summary>
    IEnumerator LoadProgressCoroutine()
    {
        yield return null;
        while (true)
        {
            float fLoadRate = SingletonBehaviour<DBManager>.Instance.GetRateLoadXml();
            m_SliderDesc.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_updatesys_apply"), (int)(fLoadRate * 100));
            m_SliderTotal.sliderValue = fLoadRate;
            m_SliderOneFile.sliderValue = ((int)(fLoadRate * 100) % 2);
            if (fLoadRate >= 1.0f)
            {
                m_SliderOneFile.sliderValue = 1.0f;
                break;
            }
            yield return null;
        }
        Debug.Log("Complete");
    }
    /// <summary>
    /// Counts one more finished file and shows it as a share of the queue: 3 of 12 gives 0.25 and
    /// "25".
    /// </summary>
    void UpdateInfo()
    {
        UpdateCount++;
        float fNowNum = (float)UpdateCount;
        float fAllNum = (float)m_DicNewUpdateServerInfo.Count;
        // The queue is cleared only after the loop, so the denominator stays fixed while files
        // download.
        float fRate = fNowNum / fAllNum;
        m_SliderTotal.sliderValue = fRate;
        int nRate = (int)(fRate * 100);
        m_SliderDesc.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_updatesys_update"), nRate);
    }
    /// <summary>
    /// Completion callback for the XML load; it starts the wait for the server choice and the scene
    /// change.
    /// </summary>
    void LoadCompleteAction()
    {
        StartCoroutine(GoLogin());
    }
    /// <summary>
    /// Keeps reopening the server popup every 0.5 seconds until a server is saved, then waits for
    /// the popup to close before loading the login scene.
    /// </summary>
    IEnumerator GoLogin()
    {
        Debug.Log("Begin GoLogin");
        Debug.Log(string.Format("Begin Cnt{0},{1}", cntUpdate, cntFUpdate));
        yield return new WaitForSeconds(0.1f);

        // Each pass schedules the popup; ShowServerOptionPopup returns early while one is open or
        // once a server is saved, so repeats do not stack.
        while (!Singleton<OptionManager>.Instance.IsServerSaved())
        {
            Invoke("ShowServerOptionPopup", 0.1f);
            yield return new WaitForSeconds(0.5f);
        }
        while (m_MsgBoxOption.gameObject.activeSelf)
        {
            yield return new WaitForSeconds(0.1f);
        }
        SingletonBehaviour<LoadSceneManager>.Instance.LoadScene(eSCENE.LOGIN);
    }

    /// <summary>
    /// Screen tap handler: advances the heroine and tip in the same way Start set them, then plays
    /// the heroine's voice line.
    /// </summary>
    void ExecuteTouchScreen()
    {
        m_nTouchCount++;
        m_SprAnim.gameObject.SetActive(false);
        Updateheroin HeroinData = SingletonBehaviour<DBManager>.Instance.GetUpdateHeroinIndex(m_nTouchCount);
        bool bIsDummyHeroin = HeroinData.mc_illust_face.Contains("face1");
        m_SprHeroin.gameObject.SetActive(!bIsDummyHeroin);
        m_SprHeroin.spriteName = HeroinData.mc_illust_face;
        m_SprHeroin.MakePixelPerfect();
        m_LabelHeroin.text = SingletonBehaviour<DBManager>.Instance.GetText(HeroinData.mc_script);
        // Same tip formula as Start, so each tap moves the tip index up by one and wraps from 23
        // back to 1.
        m_GameTip.text = Singleton<ResourceManager>.Instance.GetLoadingTip(((m_nTouchCount + m_nTouchRand) % 23) + 1);
        AudioClip HeroinClip = CSoundManager.Instance.GetMentSoundAudioClip(HeroinData.snd_voice);
        CSoundManager.Instance.UpdateScenePlayMentSound(HeroinClip);
        StartCoroutine(ReEnableScreen(HeroinClip));
    }
    IEnumerator ReEnableScreen(AudioClip HeroinClip)
    {
        // Turns the screen button off for 0.1 seconds, so taps within that window are ignored.
        m_BtnScreen.enabled = false;
        yield return new WaitForSeconds(0.1f);
        m_BtnScreen.enabled = true;
    }

    void LogoTouch()
    {
        m_EndLogoShow = true;
    }
    void OkMsgBoxError()
    {
        Application.Quit();
    }

    /// <summary>
    /// FixedUpdate polls this to choose which wifi icon to show.
    /// </summary>
    bool IsEnableWifi()
    {
        return Util.IsWifiConnect();
    }

    // 서버선택 팝업 호출
    void ShowServerOptionPopup()
    {
        // Guards against the repeated Invoke from GoLogin: nothing happens if a server is saved or
        // the popup is already showing.
        if (Singleton<OptionManager>.Instance.IsServerSaved())
            return;
        if (m_MsgBoxOption.gameObject.activeSelf)
            return;

        string[] items = new string[servers.Length];
        int initSelect = 0;
        eServer defaultServer = Singleton<OptionManager>.Instance.DefaultServer;

        // Any language other than Korean preselects the global server instead of OptionManager's
        // default.
        if (Singleton<OptionManager>.Instance.Language != eLanguage.ko)
            defaultServer = eServer.live_global;

        // Labels come from text keys built from each server's enum name, and the default server's
        // position becomes the first selection.
        for (int i = 0; i < servers.Length; i++)
        {
            eServer server = servers[i];
            items[i] = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("option_server_{0}", server));
            if (server == defaultServer)
                initSelect = i;
        }

        // SaveServerOption runs when the selection is confirmed.
        m_MsgBoxOption.Open(SaveServerOption, "option_setup_server", "ui_button_confirm", items, initSelect);
    }

    /// <summary>
    /// Confirm handler for the server popup; GoLogin's wait ends once the saved value is seen.
    /// </summary>
    void SaveServerOption()
    {
        Debug.Log("SaveServerOption " + Singleton<OptionManager>.Instance.IsServerSaved());
        // The selected index is cast directly to eServer.
        Singleton<OptionManager>.Instance.SaveServerValue((eServer)m_MsgBoxOption.Result);
        Debug.Log("SaveServerOption " + Singleton<OptionManager>.Instance.IsServerSaved());
    }

    /// <summary>
    /// True when a file name from the CDN saves inside the data folder (NGUITools.Save joins it to
    /// persistentDataPath).
    /// </summary>
    static bool IsInDataFolder(string fileName)
    {
        // The trailing "/" makes the prefix test end at a separator, so a sibling such as "data2"
        // does not pass as inside "data", and "../x" resolves outside and returns false.
        string folder = Path.GetFullPath(Application.persistentDataPath + "/");
        return Path.GetFullPath(Path.Combine(folder, fileName)).StartsWith(folder);
    }

    /// <summary>
    /// Passed to the save calls as their failure callback; the only button quits the app.
    /// </summary>
    void ActionSaveExeption()
    {
        m_MsgBoxNotice.Open(
            OkMsgBoxSaveExeption,
            string.Empty,
            "ui_compress_capacity",
            "ui_button_confirm");
        // Hiding the close button leaves confirm as the only way out of the popup.
        if (m_MsgBoxNotice.m_CloseBtn != null)
            m_MsgBoxNotice.m_CloseBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hands the maintenance object to AppBackButtonManager; CheckServerAppInfo stops after calling
    /// this.
    /// </summary>
    void ShowServerStopPopup()
    {
        AppBackButtonManager.Instance.ShowServerStopPopup(m_MaintenanceNotice);
    }

    /// <summary>
    /// Forced-update notice; its OK opens the store page and quits.
    /// </summary>
    void ShowNewAppPopup()
    {
        m_MsgBoxNotice.Open(
            OkMsgBoxNewApp,
            string.Empty,
            "ui_compress_update",
            "ui_button_confirm");
        if (m_MsgBoxNotice.m_CloseBtn != null)
            m_MsgBoxNotice.m_CloseBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Every notice popup is opened through here and has its close button hidden, so the user can
    /// only take the OK action.
    /// </summary>
    void NoticePopup(Action OkAction, string strTitle, string strDesc, string strBtn)
    {
        m_MsgBoxNotice.Open(OkAction, strTitle, strDesc, strBtn);
        if (m_MsgBoxNotice.m_CloseBtn != null)
            m_MsgBoxNotice.m_CloseBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the store page, then quits.
    /// </summary>
    void OkMsgBoxNewApp()
    {
        Application.OpenURL("http://store.example/b?i=7362&g=7326&gc=8474");
        Application.Quit();
    }

    /// <summary>
    /// Deletes the files directly in the OBB folder; subfolders are left, and a missing folder is
    /// skipped.
    /// </summary>
    void DeleteOBBFiles()
    {
        if (!Directory.Exists(Util.GetOBBPath()))
            return;

        string[] filePath = Directory.GetFiles(Util.GetOBBPath());
        for (int i = 0; i < filePath.Length; i++)
            Util.DeleteFile(filePath[i]);
    }

    void OkMsgBoxSaveExeption()
    {
        Application.Quit();
    }

    #region CDN Check

    /// <summary>
    /// Probes both CDNs at once; whichever probe finishes last calls CompleteCheckCDNSpeed with all
    /// slots done and triggers the app-info check.
    /// </summary>
    private void StartFindCDN()
    {
        StartCoroutine(CheckCDNSpeed(eCONNECTURL.AKAMAI));
        StartCoroutine(CheckCDNSpeed(eCONNECTURL.ALIYUN));
    }

    /// <summary>
    /// Times one download of the speed-check file for a CDN, storing the elapsed seconds in that
    /// CDN's slot before marking it complete.
    /// </summary>
    IEnumerator CheckCDNSpeed(eCONNECTURL eURL)
    {
        Debug.Log(eURL);
        bool bTimeOut = false;

        // Resetting the slot first makes CompleteCheckCDNSpeed wait for this probe.
        m_CDNSpeed[(int)eURL] = 0.0f;
        m_CompCDNSpeed[(int)eURL] = false;
        string strURL = GetURL(eURL) + SpeechCheckPath;

        using (WWW SpeedCheckWWW = new WWW(strURL))
        {
            // Elapsed frame time piles up in the slot; at 30 seconds the probe gives up and still
            // marks itself complete with that time.
            while (!SpeedCheckWWW.isDone)
            {
                m_CDNSpeed[(int)eURL] += Time.deltaTime;
                if (m_CDNSpeed[(int)eURL] >= 30.0f)
                {
                    Debug.Log("WWW Time Out");
                    NoticePopup(StartServerAppInfoCheck, "error_network_1_title", "error_network_1", "ui_ch_button_confirm");
                    bTimeOut = true;
                    yield return null;
                    break;
                }
                else if (!string.IsNullOrEmpty(SpeedCheckWWW.error))
                {
                    break;
                }
                yield return null;
            }
            // A timed-out probe counts as finished, so the slower CDN cannot block the choice.
            if (bTimeOut)
            {
                SpeedCheckWWW.Dispose();
                CompleteCheckCDNSpeed(eURL);
                yield break;
            }

            yield return SpeedCheckWWW;
            // A request error opens the retry popup without marking the slot complete, so this
            // probe never selects a CDN and OK goes straight to the app-info check.
            if (SpeedCheckWWW.error != null)
            {
                Debug.Log(SpeedCheckWWW.error);
                SpeedCheckWWW.Dispose();
                NoticePopup(StartServerAppInfoCheck, "error_network_1_title", "error_network_1", "ui_ch_button_confirm");
                yield break;
            }
            CompleteCheckCDNSpeed(eURL);
            SpeedCheckWWW.Dispose();
        }
        yield return null;
    }

    /// <summary>
    /// Maps a CDN enum value to its base URL; values other than the two known ones get the first
    /// URL.
    /// </summary>
    string GetURL(eCONNECTURL eConnect)
    {
        switch (eConnect)
        {
            case eCONNECTURL.AKAMAI: return UpdateURL_AKAMAI;
            case eCONNECTURL.ALIYUN: return UpdateURL_ALIYUN;
            default: return UpdateURL_AKAMAI;
        }
    }

    /// <summary>
    /// Marks one probe as finished and, once every slot is finished, saves the fastest slot's index
    /// as the CDN choice and starts the app-info check.
    /// </summary>
    void CompleteCheckCDNSpeed(eCONNECTURL eURL)
    {
        m_CompCDNSpeed[(int)eURL] = true;
        bool bFinCheck = true;

        int nSelect = 0;
        float fMin = 100.0f;
        // Finds the smallest time among finished slots; with times 30, 1.2 and 0.8 index 2 wins,
        // and because of <= a tie goes to the later index.
        for (int i = 0; i < m_CompCDNSpeed.Length; i++)
        {
            if (m_CompCDNSpeed[i] && m_CDNSpeed[i] <= fMin)
            {
                nSelect = i;
                fMin = m_CDNSpeed[i];
            }

            if (!m_CompCDNSpeed[i])
                bFinCheck = false;

            Debug.Log(string.Format("CDN : {0}  is {1}", (eCONNECTURL)i, m_CDNSpeed[i]));
        }

        // Only the call that sees every slot finished saves the choice and starts the next stage.
        if (bFinCheck)
        {
            PlayerPrefs.SetInt(c_strConnectURLKey, nSelect);
            Debug.Log(string.Format("CDN is {0}", nSelect));
            Singleton<OptionManager>.Instance.CreateCDNSpeedCheck(m_CDNSpeed);
            StartServerAppInfoCheck();
        }
    }
    #endregion

    /// <summary>
    /// Parses the response bytes with SmallXmlParser into a list of T filled by InfoXmlDBHandler.
    /// </summary>
    private List<T> CustomParseXml<T>(WWW xmlAsset, Action ActException = null) where T : new()
    {
        try
        {
            using (StreamReader reader = new StreamReader(new MemoryStream(xmlAsset.bytes)))
            {
                var handler = new InfoXmlDBHandler<T>();
                var parser = new SmallXmlParser();
                parser.Parse(reader, handler);
                parser = null;
                return handler.DataList;
            }       
        }
        catch (Exception e)
        {
            // The callback runs before the exception is rethrown, so the caller's retry popup is
            // already open when the coroutine fails.
            if (ActException != null)
                ActException();

            throw e;
        }
    }
}
