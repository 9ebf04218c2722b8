/*
 * Runs the card management sub-scene, which has four tabs (formation, enchant, upgrade, sell)
 * chosen by radio checkboxes. Awake sets the tab labels from DB text and passes each checkbox's
 * state changes to its tab page. Start loads or reloads the card list, clears queued messages,
 * slides the list and title bar in, and registers with the back button manager. Awake and Start
 * are guarded by flags, so calling them directly and having Unity call them does not repeat the
 * setup. Leaving goes through OnClickPrevSceneBtn, which may advance the tutorial and then unloads
 * the sub-scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardManageMain : MonoBehaviour
{
    public UICheckbox m_FormationRadioBtn;
    public UICheckbox m_EnchantRadioBtn;
    public UICheckbox m_UpgradeRadioBtn;
    public UICheckbox m_SellRadioBtn;
    public TabPageBehaviour m_FormationTap;
    public TabPageBehaviour m_EnchantTap;
    public TabPageBehaviour m_UpgradeTap;
    public TabPageBehaviour m_SellTap;
    public CardListUI m_CardListUI;
    public TweenPosition m_TitleBarTw;

    public UILabel m_FormationLabel;
    public UILabel m_EnchantLabel;
    public UILabel m_UpgradeLabel;
    public UILabel m_SellLabel;

    List<UICheckbox> m_RadioBtnList = new List<UICheckbox>();

    public static CardManageMain Instance
    {
        get;
        private set;
    }

    public bool IsAwaked
    {
        get;
        private set;
    }

    void Awake()
    {
        // Start can call Awake directly, so this guard stops a second run from adding the buttons
        // to m_RadioBtnList twice.
        if(IsAwaked == true)
            return;
        Instance = this;
        IsAwaked = true;

        m_FormationLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_menu_formation");
        m_EnchantLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_menu_enchant");
        m_UpgradeLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_guide_special_training_main");
        m_SellLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_menu_sell");

        m_FormationRadioBtn.onStateChange =
            (bool state) =>{ m_FormationTap.OnStateChange(state); };
        m_EnchantRadioBtn.onStateChange =
            (bool state) =>{ m_EnchantTap.OnStateChange(state); };
        m_UpgradeRadioBtn.onStateChange =
            (bool state) =>{ m_UpgradeTap.OnStateChange(state); };
        m_SellRadioBtn.onStateChange =
            (bool state) =>{ m_SellTap.OnStateChange(state); };
        m_RadioBtnList.Add(m_FormationRadioBtn);
        m_RadioBtnList.Add(m_EnchantRadioBtn);
        m_RadioBtnList.Add(m_UpgradeRadioBtn);
        m_RadioBtnList.Add(m_SellRadioBtn);
    }

    public bool IsStarted
    {
        get; private set;
    }

    public void Start()
    {
        // Start is public and may be called before Unity has run Awake, so it runs the setup
        // first.
        if(IsAwaked == false)
            Awake();

        // The first visit starts the card list; later visits only reload it from the inventory.
        if(m_CardListUI.IsStarted == false)
            m_CardListUI.Start();
        else
            m_CardListUI.LoadFromInven(true);
        foreach(var tap in m_RadioBtnList)
        {
            // Stops the player from unchecking every tab; OnUnload turns this back on so it can
            // clear the checked tab.
            tap.optionCanBeNone = false;
        }

        Singleton<MsgOverScenesManager>.Instance.PopAllMsg(gameObject);

        TweenPosition listTw = m_CardListUI.GetComponent<TweenPosition>();
        // Moves each tween back to its start position so the slide-in replays in full on every
        // Start.
        listTw.position = listTw.from;
        listTw.Play(true);
        listTw.Reset();
        m_TitleBarTw.position = m_TitleBarTw.from;
        m_TitleBarTw.Play(true);
        m_TitleBarTw.Reset();
        
        AppBackButtonManager.Instance.AddObject(this);
        IsStarted = true;
    }

    void OnDestroy()
    {
        IsAwaked = false;
        IsStarted = false;
        Instance = null;
    }

    void OnDisable()
    {
        // Clears the inventory's new-card marks whenever this screen is disabled.
        Singleton<Inventory>.Instance.ClearNew();
    }

    public void OnUnload()
    {
        foreach(UICheckbox tab in m_RadioBtnList)
        {
            if(tab.isChecked == true)
            {
                tab.optionCanBeNone = true;
                tab.isChecked = false;
            }
        }
    }

    public void OnClickPrevSceneBtn()
    {
        // The two tutorial checks are separate, so each matching step advances before the
        // sub-scene unloads.
        if(TutorialManager.CreateInstance &&
            SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_FORMAION15) == true)
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
        if(TutorialManager.CreateInstance &&
            SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_ENCHANT14) == true)
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
        AppBackButtonManager.Instance.RemoveObject(this);
        SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.CARDMANAGE, false);
    }

    public void OnRefreshFavorite()
    {
        // Only the first active tab among enchant, sell and upgrade is refreshed; the formation
        // tab gets no refresh here.
        if(m_EnchantTap.gameObject.activeSelf == true)
        {
            m_EnchantTap.GetComponent<EnchantTap>().OnRefreshFavorite();
        }
        else if(m_SellTap.gameObject.activeSelf == true)
        {
            m_SellTap.GetComponent<SellTap>().OnRefreshFavorite();
        }
        else if(m_UpgradeTap.gameObject.activeSelf == true)
        {
            m_UpgradeTap.GetComponent<UpgradeTap>().OnRefreshFavorite();
        }
    }

    public void OnEvolutionFinished()
    {
        GameObject targetTab = null;
        if(m_FormationTap.gameObject.activeSelf == true)
            targetTab = m_FormationTap.gameObject;
        else if(m_EnchantTap.gameObject.activeSelf == true)
            targetTab = m_EnchantTap.gameObject;
        else if(m_UpgradeTap.gameObject.activeSelf == true)
            targetTab = m_UpgradeTap.gameObject;
        else if(m_SellTap.gameObject.activeSelf == true)
            targetTab = m_SellTap.gameObject;

        if(targetTab != null)
        {
            // The active tab is turned off while the card list reloads and turned back on
            // afterwards.
            targetTab.SetActive(false);
            m_CardListUI.LoadFromInven(true);
            targetTab.SetActive(true);
        }
    }

    void SelectFormation()
    {
        // Checking the box fires the onStateChange set in Awake, which shows the formation tab.
        m_FormationRadioBtn.isChecked = true;
    }

    void SelectEnchant()
    {
        m_EnchantRadioBtn.isChecked = true;
    }

    void SelectUpgrade()
    {
        m_UpgradeRadioBtn.isChecked = true;
    }

    void SelectSell()
    {
        m_SellRadioBtn.isChecked = true;
    }

    public void AppBackButtonClick()
    {
        // The hardware back button takes the same exit path as the on-screen button, including the
        // tutorial checks.
        OnClickPrevSceneBtn();
    }
}
