/*
 * Holds the battle scene's auto-play switch and its button. Awake publishes the component through
 * the static Instance and OnDestroy clears it. m_EnableAuto is the mode in effect, m_ReserveAuto
 * is the mode the player has asked for, and AutoAIPlaying marks auto play started from the button.
 * Start picks the first mode: PVP league forces auto, and other chapters restore a saved choice if
 * the chapter allows auto. A click either starts auto at once or toggles the reserved choice,
 * which SetEnableAutoAI copies into m_EnableAuto and SaveAutoAI stores.
 */
using UnityEngine;


/// <summary>
/// FileName : BattleAutoAIManager.cs
/// 사유 : 배틀씬 자동 AI 정보
/// </summary>
public class BattleAutoAIManager : MonoBehaviour 
{
	/// <summary>
	/// PlayerPrefs key for the saved choice: 1 means on, any other value means off.
	/// </summary>
	public const string c_strSaveAutoAI = "AutoAI";

	public static BattleAutoAIManager Instance;

	public UIButtonMessage m_BtnAutoAI;

    public bool m_ReserveAuto
    {
        get;
        set;
    }

    public bool m_EnableAuto
    {
        get;
        set;
    }

    public bool AutoAIPlaying
    {
        get;
        set;
    }

	#region MonoBehaviour Method
	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	// Use this for initialization
	void Start () 
	{
        // Auto is forced on here without writing PlayerPrefs, so the saved choice is left as it
        // was.
        if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP && Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.LEAGUE)
        {
            // 리그 경기 한정 자동 진행
            m_EnableAuto = true;
            AutoAIPlaying = false;
            m_ReserveAuto = true;
            m_BtnAutoAI.transform.Find("Enable").gameObject.SetActive(true);
            m_BtnAutoAI.transform.Find("Disable").gameObject.SetActive(false);
        }
        else
        {
            m_EnableAuto = IsValidAutoAI(Singleton<BattleInfo>.Instance.BattleMatch, Singleton<BattleInfo>.Instance.m_eChapterType);
            if (m_EnableAuto == true)
            {
                // GetInt returns 0 for a missing key, so auto starts off until it has been saved
                // as 1.
                m_EnableAuto = (PlayerPrefs.GetInt(c_strSaveAutoAI) == 1) ? true : false;
            }

            m_BtnAutoAI.transform.Find("Enable").gameObject.SetActive(m_EnableAuto);
            m_BtnAutoAI.transform.Find("Disable").gameObject.SetActive(!m_EnableAuto);

            int nSaveAuto = m_EnableAuto ? 1 : 0;
            // Writing back normalises the stored value, e.g. a saved 1 becomes 0 when the chapter
            // does not allow auto.
            PlayerPrefs.SetInt(c_strSaveAutoAI, nSaveAuto);

            m_ReserveAuto = m_EnableAuto;
        }
	}
	#endregion

    /// <summary>
    /// Chapters COLOSSEUM, FREE, SPECIAL, LEAGUE and ARENA allow auto; every other chapter returns
    /// false.
    /// </summary>
    private bool IsValidAutoAI(Match MatchData, eCHAPTER ChapterType)
    {
        // 해당 조건에서 Auto 사용 가능
        if (ChapterType == eCHAPTER.COLOSSEUM)
        {
            return true;
        }
        if (ChapterType == eCHAPTER.FREE)														
        { 
            return true;
        }
        if (ChapterType == eCHAPTER.SPECIAL)														
        { 
            return true;
        }
        if (ChapterType == eCHAPTER.LEAGUE)														
        { 
            return true;
        }
        if (ChapterType == eCHAPTER.ARENA) 														
        { 
            return true;
        }

        return false;
    }

    /// <summary>
    /// Auto AI 버튼 이벤트
    /// </summary>
    private void AutoAIBtnClick()
    {
        // Clicks are ignored in PVP league, where auto is fixed on.
        if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP && Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.LEAGUE)
        {
            return;
        }

        if (IsValidAutoAI(Singleton<BattleInfo>.Instance.BattleMatch, Singleton<BattleInfo>.Instance.m_eChapterType) == false)
        {
            PopupPanelManager.Instance.MsgBoxNotice.Open(null, "auto_warning_title", "auto_warning");
            if (PopupPanelManager.Instance.MsgBoxNotice.m_CloseBtn != null)
            {
                PopupPanelManager.Instance.MsgBoxNotice.m_CloseBtn.gameObject.SetActive(false);
            }
            return;
        }

        // Auto starts at once only when it is off, was not already started here, and commands are
        // accepted; any other case only toggles the reservation below.
        if (m_EnableAuto == false && AutoAIPlaying == false && CommandPanelManager.Instance.IsEnableCommand() == true)
        {
            Debug.Log("AutoAIBtnClick");
            
            AutoAIPlaying = true;
			m_EnableAuto = true;
            m_ReserveAuto = true;
            
            // During the intro state auto begins with the kick-off pass; otherwise the current
            // action card starts its AI.
            if (BattleSceneManager.Instance.GetComponent<BattleState_Intro>() != null)
            {
                CommandPanelManager.Instance.KickOffPassCommandClick();
            }
            else
            {
                CardPanelManager.Instance.m_BattleActionCard.StartBattleAI();
            }

            CommandPanelManager.Instance.HideCommand();

            CommandPanelManager.Instance.CommandClick = true;

            m_BtnAutoAI.transform.Find("Enable").gameObject.SetActive(m_ReserveAuto);
            m_BtnAutoAI.transform.Find("Disable").gameObject.SetActive(!m_ReserveAuto);
        }
        else
        {
            // Only the reservation changes; m_EnableAuto keeps its value until SetEnableAutoAI
            // runs.
            m_ReserveAuto = !m_ReserveAuto;

            m_BtnAutoAI.transform.Find("Enable").gameObject.SetActive(m_ReserveAuto);
            m_BtnAutoAI.transform.Find("Disable").gameObject.SetActive(!m_ReserveAuto);
        }
    }

    /// <summary>
    /// 예약된 자동 AI 설정을 적용한다.
    /// </summary>
    public void SetEnableAutoAI()
    {
        m_EnableAuto = m_ReserveAuto;
    }

    public void SaveAutoAI()
    {
        int nSaveAuto = m_EnableAuto ? 1 : 0;
        PlayerPrefs.SetInt(c_strSaveAutoAI, nSaveAuto);
    }
}
