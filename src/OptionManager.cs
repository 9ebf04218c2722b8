using UnityEngine;
using System.Text;

/// <summary>
/// Loads and saves player options in PlayerPrefs. On/off flags are stored as the strings on and
/// off.
/// </summary>
public class OptionManager : Singleton<OptionManager>
{
	public const string c_CommunityURL = "http://community.example/main";
	public const string c_CommunityURL_global = "https://social.example/page1";
	public const string c_CommunityURL_global_cn = "https://social.example/page2";

	const string c_DontShowPopupLastSee = "MentPopupLastSee";

	const string c_strKoreaPrefsKey = "K_{0}_{1}";
	const string c_strGlobalPrefsKey = "G_{0}_{1}";

	const string c_SaveBGMOn = "OptionBgm";
	const string c_SaveEffOn = "OptionEff";
	const string c_SaveMentOn = "OptionMent";
	const string c_SavePushOn = "OptionPush";
	const string c_SaveVibration = "OptionVibration";
	const string c_SaveSpeechBubble = "OptionSpeechBubble";
	const string c_SaveLang = "OptionLang";
	const string c_SaveServer = "OptionServer";

	const string c_SaveOn = "on";
	const string c_SaveOff = "off";

	const string c_SaveFirstLogin = "FirstLogin";

	public bool SndBGMOn { get; set; }

	public bool SndEffOn { get; set; }

	public bool SndMentOn
	{
		get
		{
			return m_bSndMentOn;
		}
		set
		{
			m_bSndMentOn = value;

			// Every assignment is pushed to the sound manager, even when the value is unchanged.
			CSoundManager.Instance.MentSoundOnOff(SndMentOn);
		}
	}

	public bool SandBox { get; set; }

	public bool PushOn { get; set; }

	public bool Vibration { get; set; }

	public bool SpeechBubble { get; set; }

    public eLanguage Language { get; set; }

	public eServer Server { get; set; }

	/// <summary>
	/// 특정 서버에 접속해야할 때 값을 부여 가능.
	/// </summary>
	public int SpecServer { get; set; }
	
	/// <summary>
	/// 서버 점검 종료 시간 저장.
	/// </summary>
	public System.DateTime MaintenanceEndTime { get; set; }

	public bool IsGlobalServer
	{
		get
		{
			return Server == eServer.live_global || Server == eServer.dev_global;
		}
	}

	public bool IsKoreaServer
	{
		get
		{
			return Server == eServer.live_ko || Server == eServer.dev_ko;
		}
	}
	
	public bool IsReviewServer
	{
		get
		{
			return SpecServer == 4;
		}
	}

	public bool IsDontShowMentSoundPopupLastSee
	{
		get
		{
			// GetInt returns 0 for a missing key, so this reads false until it is set.
			return PlayerPrefs.GetInt(c_DontShowPopupLastSee) == 1;
		}
		set
		{
			int save = value ? 1 : 0;

			PlayerPrefs.SetInt(c_DontShowPopupLastSee, save);
		}
	}

	public string InquireAddress;
	
	public string GetCommunityURL()
	{
		if (IsGlobalServer)
		{
			// Traditional Chinese players on a global server get their own page.
			if (KnownLanguage == eLanguage.zh_TW)
				return c_CommunityURL_global_cn;
			else
				return c_CommunityURL_global;
		}
		else
			return c_CommunityURL;
	}

	bool m_bSndMentOn;

	CS_SpeedCheck[] m_arSpeedCheckMsg;

	/// <summary>
    /// 기본 언어 값 조회.
    /// </summary>
    public eLanguage DefaultLanguage
    {
        // Calls into Android's default Locale on every read. The locale string decides only for
        // Chinese, or for system languages not matched here. English is the fallback.
        get
        {
			eLanguage lang = eLanguage.en;

        	SystemLanguage sysLang = Application.systemLanguage;

			AndroidJavaClass cls_Locale = new AndroidJavaClass("java/util/Locale");
			AndroidJavaObject obj_Locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
			string locale_string = obj_Locale.Call<string>("toString");

			if (sysLang == SystemLanguage.Korean)
				lang = eLanguage.ko;
			else if (sysLang == SystemLanguage.English)
				lang = eLanguage.en;
			else if (sysLang == SystemLanguage.French)
				lang = eLanguage.fr;
			else if (sysLang == SystemLanguage.German)
				lang = eLanguage.de;
			else if (sysLang == SystemLanguage.Chinese)
			{
				// For Chinese, a non-null locale other than zh_CN or zh_TW keeps English, and only
				// a null locale gives zh_CN.
				if (locale_string != null)
				{
					if (locale_string.Equals("zh_CN"))
						lang = eLanguage.zh_CN;
					else if (locale_string.Equals("zh_TW"))
						lang = eLanguage.zh_TW;
				}
				else
					lang = eLanguage.zh_CN;
			}
			else
			{
				if (locale_string != null)
				{
					if (locale_string.StartsWith("ko"))
						lang = eLanguage.ko;
					else if (locale_string.StartsWith("en"))
						lang = eLanguage.en;
					else if (locale_string.StartsWith("fr"))
						lang = eLanguage.fr;
					else if (locale_string.StartsWith("de"))
						lang = eLanguage.de;
					else if (locale_string.Equals("zh_CN"))
						lang = eLanguage.zh_CN;
					else if (locale_string.Equals("zh_TW"))
						lang = eLanguage.zh_TW;
				}
			}

            return lang;
        }
    }

	/// <summary>
	/// 기본 언어값으로 처리할 수 있도록 언어 값 조회.
	/// </summary>
	public eLanguage KnownLanguage
	{
		get
		{
			if (Language == eLanguage.xu)
				return DefaultLanguage;
			else
				return Language;
		}
	}

	/// <summary>
	/// 기본 서버 값 조회.
	/// </summary>
	public eServer DefaultServer
	{
		get
		{
		    return eServer.live_ko;
		}
	}

	/// <summary>
	/// 언어값을 저장했는지 여부.
	/// </summary>
	public bool IsLanguageSaved()
	{
		// -1 marks a missing key, so any stored value, including 0, counts as saved.
		return !(PlayerPrefs.GetInt(c_SaveLang, -1) == -1);
	}

	/// <summary>
	/// 서버값을 저장했는지 여부.
	/// </summary>
	public bool IsServerSaved()
	{
		// A non-negative SpecServer counts as saved even when nothing is stored.
		if (SpecServer >= 0)
			return true;
			
		return !(PlayerPrefs.GetInt(c_SaveServer, -1) == -1);
	}

	/// <summary>
	/// 언어 값을 초기화 합니다. 게임 데이터를 불러오기 이전에 호출합니다.
	/// </summary>
	public void InitializeLang()
	{
		Language = (eLanguage)PlayerPrefs.GetInt(c_SaveLang, (int)DefaultLanguage);

		// 이전 버전에서는 언어 설정을 저장하지 않았기 때문에
		// 모든 유저 정보가 첫 로그인때 한번은 저장 되도록
		// 저장되어있는 정보가 없으면 이 과정을 통해 저장 되도록.
		if (Language == DefaultLanguage && PlayerPrefs.GetInt(c_SaveFirstLogin, 0) != 0)
			SaveLanguageValue(Language);
	}
    
    /// <summary>
    /// 저장된 멘트 출력 여부 값을 불러옵니다.
    /// </summary>
    public void InitializeSoundMent()
    {
        // "-" marks a missing key, since only on or off is ever stored. On first run, ment sound
        // defaults to on for Korean only and that choice is saved.
        string saveKey = "-";

        string save = PlayerPrefs.GetString(c_SaveMentOn, saveKey);

        if (save.Equals(saveKey))
        {
            save = GetSave(Language == eLanguage.ko);
            PlayerPrefs.SetString(c_SaveMentOn, save);
        }

        SndMentOn = IsOn(save);
    }

	/// <summary>
	/// 서버 값을 초기화 합니다. 게임 데이터를 불러오기 이전에 호출합니다.
	/// </summary>
	public void InitializeServer()
	{
		Server = (eServer)PlayerPrefs.GetInt(c_SaveServer, (int)DefaultServer);

		// 이전 버전에서는 서버 설정을 저장하지 않았기 때문에
		// 모든 유저 정보가 첫 로그인때 한번은 저장 되도록
		// 저장되어있는 정보가 없으면 이 과정을 통해 저장 되도록.
		if (Server == DefaultServer && PlayerPrefs.GetInt(c_SaveFirstLogin, 0) != 0)
			SaveServerValue(Server);
	}

	/// <summary>
	/// 게임 데이터를 불러오기 이전에 호출합니다.
	/// </summary>
	public void Initialize()
	{
		// Language must load first, because InitializeSound reads it to pick the default ment
		// setting.
		InitializeLang();
		InitializeServer();

		InitializeSound();

		PushOn = IsOn(PlayerPrefs.GetString(c_SavePushOn));
		Vibration = IsOn(PlayerPrefs.GetString(c_SaveVibration));
		SpeechBubble = IsOn(PlayerPrefs.GetString(c_SaveSpeechBubble));

		// The device's push permission overrides the saved flag. It is written back, and PushOn is
		// re-read from it.
		bool bPermit = DRATADEXPushManager.Instance.GetOnOffState();

		PlayerPrefs.SetString(c_SavePushOn, GetSave(bPermit));

		PushOn = IsOn(PlayerPrefs.GetString(c_SavePushOn));

	}
    
    /// <summary>
    /// 저장된 옵션 정보를 불러옵니다.
    /// </summary>
    public void InitializeSound()
    {
        SndBGMOn = IsOn(PlayerPrefs.GetString(c_SaveBGMOn));
        SndEffOn = IsOn(PlayerPrefs.GetString(c_SaveEffOn));

        InitializeSoundMent();
    }

    /// <summary>
    /// 옵션이 켜져있는지 문자열을 해석해 확인합니다.
    /// </summary>
    bool IsOn(string strSave)
    {
        // A missing key reads as empty, so options default to on.
        if (strSave == string.Empty)
            return true;

        return strSave.Equals(c_SaveOn);
    }

    /// <summary>
    /// 저장하기 위해 변환.
    /// </summary>
    string GetSave(bool bOn)
    {
        return bOn ? c_SaveOn : c_SaveOff;
    }

    /// <summary>
    /// 옵션 정보를 초기화합니다.
    /// </summary>
    public void SetOptionData()
    {
        InquireAddress = DBManager.Instance.GetText(string.Empty);
    }

    /// <summary>
    /// 옵션 값을 변경할 때 호출합니다.
    /// </summary>
    public void SaveOptionValue(eOPTION opt, bool bOn)
    {
        string saveKey = GetOptionSave(opt);

        PlayerPrefs.SetString(saveKey, GetSave(bOn));
    }

    /// <summary>
    /// 옵션 타입을 저장 문자열화.
    /// </summary>
    string GetOptionSave(eOPTION opt)
    {
        switch (opt)
        {
            case eOPTION.BGM: return c_SaveBGMOn;
            case eOPTION.EFF: return c_SaveEffOn;
            case eOPTION.MENT: return c_SaveMentOn;
            case eOPTION.PUSH: return c_SavePushOn;
            case eOPTION.VIBRATION: return c_SaveVibration;
            case eOPTION.SPEECHBUBBLE: return c_SaveSpeechBubble;
        }

        // Options not listed map to an empty key.
        return string.Empty;
    }

    /// <summary>
    /// 이용 약관.
    /// </summary>
    public void OpenUserAgreeTerms()
    {
    }

    /// <summary>
    /// 언어 옵션 값 변경.
    /// </summary>
	public void SaveLanguageValue(eLanguage opt)
	{
		if (opt != Language)
		{
			Language = opt;
		}

		PlayerPrefs.SetInt(c_SaveLang, (int)opt);

		// Every NGUI root relocalizes, even when the language did not change.
		UIRoot.Broadcast("OnLocalize");
	}
    
	/// <summary>
	/// 서버 옵션 값 변경.
	/// </summary>
	public void SaveServerValue(eServer opt)
	{
		if (opt != Server)
			Server = opt;
		
		Debug.Log("SaveServerValue " + opt);

		PlayerPrefs.SetInt(c_SaveServer, (int)opt);
	}

	/// <summary>
	/// PlayerPrefs에서 불러오고, 저장할때 사용하는 Key 값 반환.
	/// </summary>
	/// <param name="strKey">PlayerPrefs에 저장하기 위해 필요한 키 문자열.</param>
	public string GetPlayerPrefsKey(string strKey)
	{
		// Keys are scoped by region and user handle. User 42 with key Tut on a global server gives
		// G_42_Tut.
		if (IsGlobalServer)
			return string.Format(c_strGlobalPrefsKey, PlayerAssetManager.Instance.AssetInfo.UserHandle, strKey);
		else
			return string.Format(c_strKoreaPrefsKey, PlayerAssetManager.Instance.AssetInfo.UserHandle, strKey);
	}

	/// <summary>
	/// PlayerPrefs에서 불러오고, 저장할때 사용하는 Key 값 반환.
	/// </summary>
	/// <param name="nKey">PlayerPrefs에 저장하기 위해 필요한 키 번호.</param>
	public string GetPlayerPrefsKey(int nKey)
	{
		if (IsGlobalServer)
			return string.Format(c_strGlobalPrefsKey, PlayerAssetManager.Instance.AssetInfo.UserHandle, nKey);
		else
			return string.Format(c_strKoreaPrefsKey, PlayerAssetManager.Instance.AssetInfo.UserHandle, nKey);
	}

	/// <summary>
	/// CDN별 측정 단위까지 다운로드 속도 측정 메세지를 생성.
	/// </summary>
	/// <param name="arCDNSpeed">GSC에서 값을 받는 배열이 0번은 body라서 1부터 시작되므로, CDNManger.s_CDNDownSpeed를 그대로 넘겨주면 됩니다.</param>
	public void CreateCDNSpeedCheck(float[] arCDNSpeed)
	{
		// Index 0 of the input is skipped, so the result is one shorter. Input [x, 0.5, 1.25]
		// gives cdn 0 at 500 ms and cdn 1 at 1250 ms.
		m_arSpeedCheckMsg = new CS_SpeedCheck[arCDNSpeed.Length - 1];

		for (int ii = 1; ii < arCDNSpeed.Length; ii++)
		{
			byte cdn = (byte)(ii - 1);
			int complete_ms = (int)(arCDNSpeed[ii] * 1000);
			
			m_arSpeedCheckMsg[cdn] = new CS_SpeedCheck();
			
			m_arSpeedCheckMsg[cdn].cdn = cdn;
			m_arSpeedCheckMsg[cdn].complete_ms = complete_ms;
		}
	}

	/// <summary>
	/// CDN별 측정 단위까지 다운로드 속도 측정 메세지를 전송.
	/// </summary>
	public void SendCDNSpeedCheck()
	{
		if (m_arSpeedCheckMsg == null)
			return;

		for (int ii = 0; ii < m_arSpeedCheckMsg.Length; ii++)
			NetworkManager.Instance.ReqSendMsg(m_arSpeedCheckMsg[ii]);

		// Cleared after sending, so each measurement goes out only once.
		m_arSpeedCheckMsg = null;
	}
}
