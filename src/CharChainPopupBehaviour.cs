/*
 * Shows the chain-mission popup for one main character: the effect icon and name, the mission
 * text, the friend characters the mission needs, and a start button. Each of the three Open
 * overloads fills the same shared state (MainCharacter, EffectInfo, Position and the completion
 * and doing flags), marks friend slots through RenderChar, and finishes with RenderOthers.
 * Open(ChainItem) renders only when the mission is completed or in progress; otherwise it sends a
 * CS_MiniCollection request, and the SC_MiniCollection overload renders from a collection_history
 * list. StartTopEffectIconPerform runs a chain of tween callbacks that ends in stars, sound,
 * camera shake and a blinking label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharChainPopupBehaviour : MonoBehaviour
{
    public CharChainConfirmPopup m_CharChainConfirmPopup;
    public UISprite m_TopEffectIcon;
    public UILabel m_TopLabel;
    public GameObject m_TopSpinEffObj;
    public UILabel m_MissionDescLabel;
    public UIGrid m_FriendsGrid;
    public List<GameObject> m_FriendsObj;
    public GameObject m_MainCharObj;
    public UILabel m_MainEffectLabel;
    public UIPanel m_StartBtnPanel;
    public UISprite m_StartBtnDoing;
    public GameObject m_StartBtnOkLabelObj;
    public GameObject m_StartBtnStartLabelObj;
    public GameObject m_StartBtnDoingLabelObj;
    public GameObject m_StarSpread;
    public CCameraShakeLocal m_CameraShake;

    /// <summary>
    /// Set in Awake from the top label; its ping-pong callback swaps the label text each cycle.
    /// </summary>
    private TweenAlpha m_TwTopLabel;
    /// <summary>
    /// Text captured before the label tween starts, so OnTwTopLabelPingPonged can tell which of the
    /// two texts is showing and switch back.
    /// </summary>
    private string m_OriginTopLabelText;
    /// <summary>
    /// Every TweenScale on the effect icon; the perform chain uses index 0 and index 1, so the icon
    /// needs at least two.
    /// </summary>
    private TweenScale[] m_TwScalesTopEffectIcon;

    /// <summary>
    /// NGUI colour markup: {0} is replaced by the text to show in the green colour.
    /// </summary>
    public const string GreenColorTag = "[BFFE00]{0}[-]";
    /// <summary>
    /// Static and shared by all instances. RenderOthers looks up EffectInfo.Effect here, and Awake
    /// adds entries only for AFF, FRI, RIV and FOE.
    /// </summary>
    public static Dictionary<eCnEffect, Color> CnEffectColors = new Dictionary<eCnEffect, Color>();
    public static Dictionary<eCnEffect, Color> CnEffectOutlineColors = new Dictionary<eCnEffect, Color>();

    public Character MainCharacter { get; private set; }

    public CnMissionInfo EffectInfo
    {
        get;
        private set;
    }

    /// <summary>
    /// Open(SC_MiniCollection) looks up the mission at Position - 1, so the value is one-based
    /// there.
    /// </summary>
    public byte Position
    {
        get;
        private set;
    }

    /// <summary>
    /// Gates the start button and picks the mission text in RenderOthers; false only when some
    /// needed friend is not owned.
    /// </summary>
    public bool IsCompletedCollection
    {
        get;
        private set;
    }

    public bool IsCompletedMission
    {
        get;
        private set;
    }

    public bool IsDoingMission
    {
        get;
        private set;
    }

    private void Awake()
    {
        // The tables are filled only while empty, so the first instance to wake fills them for
        // all. Channels are 0-255 values divided by 255, e.g. 253/255 ≈ 0.992.
        if (CnEffectColors.Count == 0)
        {
            CnEffectColors[eCnEffect.AFF] = new Color(253.0f / 255, 88.0f / 255, 139.0f / 255);
            CnEffectOutlineColors[eCnEffect.AFF] = new Color(134.0f / 255, 6.0f / 255, 46.0f / 255);

            CnEffectColors[eCnEffect.FRI] = new Color(254.0f / 255, 238.0f / 255, 63.0f / 255);
            CnEffectOutlineColors[eCnEffect.FRI] = new Color(116.0f / 255, 60.0f / 255, 10.0f / 255);

            CnEffectColors[eCnEffect.RIV] = new Color(110.0f / 255, 187.0f / 255, 254.0f / 255);
            CnEffectOutlineColors[eCnEffect.RIV] = new Color(31.0f / 255, 68.0f / 255, 107.0f / 255);

            CnEffectColors[eCnEffect.FOE] = new Color(216.0f / 255, 101.0f / 255, 254.0f / 255);
            CnEffectOutlineColors[eCnEffect.FOE] = new Color(76.0f / 255, 6.0f / 255, 134.0f / 255);
        }

        m_TwTopLabel = m_TopLabel.GetComponent<TweenAlpha>();
        m_TwTopLabel.onPingPonged = OnTwTopLabelPingPonged;

        m_TwScalesTopEffectIcon = m_TopEffectIcon.GetComponents<TweenScale>();
    }

    /// <summary>
    /// Step order: tween 0 forward, then tween 1 forward with the character covers fading, then the
    /// sprite swaps to its On form and tween 1 plays back, then tween 0 plays back, then the
    /// finale. Each step sets onFinished before playing, so the finish of one tween starts the next
    /// step.
    /// </summary>
    public void StartTopEffectIconPerform()
    {
        if (m_TwScalesTopEffectIcon != null && m_StarSpread != null)
        {
            var tw = m_TwScalesTopEffectIcon[0];
            tw.onFinished = OnTopEffectIconPerformStep1;
            tw.Play(true);
            tw.Reset();
        }
    }

    private void OnTopEffectIconPerformStep1(UITweener tween)
    {
        var tw = m_TwScalesTopEffectIcon[1];
        tw.onFinished = OnTopEffectIconPerformStep2;
        tw.Play(true);
        tw.Reset();

        // 캐릭터 연출
        StartCharEffPerform(m_MainCharObj);
        // Slots are visited in order and the loop stops at the first inactive one, so an active
        // slot after an inactive one gets no effect.
        foreach (var charObj in m_FriendsObj)
        {
            if (!charObj.activeSelf)
                break;
            StartCharEffPerform(charObj);
        }
    }

    private void OnTopEffectIconPerformStep2(UITweener tween)
    {
        // Any "Off" in the sprite name becomes "On", switching to the lit icon; a name without
        // "Off" is left unchanged.
        m_TopEffectIcon.spriteName = m_TopEffectIcon.spriteName.Replace("Off", "On");

        var tw = m_TwScalesTopEffectIcon[1];
        tw.onFinished = OnTopEffectIconPerformStep3;
        tw.Play(false);
        tw.Reset();
    }

    private void OnTopEffectIconPerformStep3(UITweener tween)
    {
        var tw = m_TwScalesTopEffectIcon[0];
        tw.onFinished = OnTopEffectIconPerformStep4;
        tw.Play(false);
        tw.Reset();
    }

    private void OnTopEffectIconPerformStep4(UITweener tween)
    {
        // The finale shows the star particles, plays the star-fall sound, shakes the camera, shows
        // the spinning effect and starts the label blink.
        m_StarSpread.gameObject.SetActive(true);
        m_StarSpread.particleSystem.Play();
        CSoundManager.Instance.PlaySound("snd_show_effect_normal_starfall", true);

        m_CameraShake.enabled = true;
        m_CameraShake.StartShake(32f, false);

        m_TopSpinEffObj.SetActive(true);

        // Saved so the ping-pong handler alternates between this text and the ui_chain_effect1
        // text.
        m_OriginTopLabelText = m_TopLabel.text;
        m_TwTopLabel.Play(true);
        m_TwTopLabel.Reset();
    }

    /// <summary>
    /// Inactive slots are skipped. The slot must have a "Cover" child with a TweenAlpha;
    /// OnCharEffPerformFinished then uses its sibling "Eff" and "CharImg".
    /// </summary>
    private void StartCharEffPerform(GameObject obj)
    {
        if (!obj.activeSelf)
            return;

        var tr = obj.transform;

        var tw = tr.Find("Cover").GetComponent<TweenAlpha>();
        tw.onFinished = OnCharEffPerformFinished;
        tw.gameObject.SetActive(true);
        tw.Play(true);
        tw.Reset();
    }

    /// <summary>
    /// The tween sits on "Cover", so its parent is the slot. Hides the cover, shows the effect,
    /// sets the portrait to full alpha and resets scale, undoing the 0.8 scale RenderOthers gives
    /// an uncompleted main character.
    /// </summary>
    private void OnCharEffPerformFinished(UITweener tween)
    {
        var tr = tween.transform.parent;
        tween.gameObject.SetActive(false);

        tr.Find("Eff").gameObject.SetActive(true);

        var img = tr.Find("CharImg").GetComponent<UISprite>();
        img.alpha = 1f;
        tr.localScale = Vector3.one;
    }

    private void OnTwTopLabelPingPonged(UITweener tween)
    {
        if (m_TopLabel.text == m_OriginTopLabelText)
            m_TopLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_chain_effect1");
        else
            m_TopLabel.text = m_OriginTopLabelText;
    }

    public void Open(SC_MiniCollection msg)
    {
        // The cached character is reused when the id matches and is reloaded otherwise.
        if (MainCharacter == null || MainCharacter.Ch_Number != msg.card_base_id)
            MainCharacter = SingletonBehaviour<DBManager>.Instance.GetCharacter(msg.card_base_id);

        Position = msg.chain_position;

        var charCh = SingletonBehaviour<DBManager>.Instance.GetCharacterCh(MainCharacter.Ch_Chain_Id);
        // With no chain data, or a mission with effect NONE or no first character, the method
        // returns without showing the popup or changing its visibility.
        if (charCh == null)
        {
            return;
        }

        EffectInfo = charCh.GetMissionInfo(Position - 1);
        if (EffectInfo == null || EffectInfo.Effect == eCnEffect.NONE || EffectInfo.Characters[0] == 0)
        {
            return;
        }

        gameObject.SetActive(true);

        // Assumed complete until a shown slot is not owned. IsCompletedMission and IsDoingMission
        // keep whatever an earlier Open set.
        IsCompletedCollection = true;
        GameObject obj = null;
        bool bGet = false;

        // Slot n is shown only if Characters[n] is nonzero, and is owned when
        // collection_history[n] is 1. Example: Characters {101, 102, 0} with history {1, 0, 0}
        // shows two slots, dims the second and clears IsCompletedCollection. Both arrays need at
        // least as many entries as m_FriendsObj.
        for (int n = 0; n < m_FriendsObj.Count; n++)
        {
            obj = m_FriendsObj[n];
            obj.SetActive(EffectInfo.Characters[n] != 0);
            if (obj.activeSelf)
            {
                bGet = msg.collection_history[n] == 1;
                if (!bGet && IsCompletedCollection)
                    IsCompletedCollection = false;

                // 캐릭터
                RenderChar(obj, EffectInfo.Characters[n], bGet, false);
            }
        }

        RenderOthers();
    }

    public void Open(ChainItem chainItem)
    {
        MainCharacter = chainItem.CharInfo;
        IsCompletedMission = chainItem.IsCompleted;
        // The mission is in progress when the chain manager's current character and position both
        // match this item.
        IsDoingMission = Singleton<CharChainManager>.Instance.CurChainCharBaseID == MainCharacter.Ch_Number && 
                         Singleton<CharChainManager>.Instance.CurChainPosition == chainItem.Position;
        EffectInfo = chainItem.EffectInfo;
        Position = chainItem.Position;

        // A completed or in-progress mission implies every friend is collected, so no server query
        // is needed.
        IsCompletedCollection = IsCompletedMission || IsDoingMission;

        if (IsCompletedCollection)
        {
            gameObject.SetActive(true);
            GameObject obj = null;

            for (int n = 0; n < m_FriendsObj.Count; n++)
            {
                obj = m_FriendsObj[n];
                obj.SetActive(EffectInfo.Characters[n] != 0);
                if (obj.activeSelf)
                {
                    // 캐릭터
                    RenderChar(obj, EffectInfo.Characters[n], true, IsCompletedMission);
                }
            }

            RenderOthers();
        }
        else
        {
            // Otherwise ownership is unknown here, so a CS_MiniCollection is sent for this
            // character and position and the popup is not shown by this call.
            var sendMsg = new CS_MiniCollection();
            sendMsg.card_base_id = MainCharacter.Ch_Number;
            sendMsg.chain_position = Position;
            SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(sendMsg);
        }
    }

    /// <summary>
    /// Shows the mission as a preview: every friend is dimmed with its not-owned label, and
    /// RenderOthers(true) skips the start button and the progress count. Position is not changed.
    /// </summary>
    public void OpenByAchievement(int mainCharBaseID, CnMissionInfo missionInfo)
    {
        MainCharacter = SingletonBehaviour<DBManager>.Instance.GetCharacter(mainCharBaseID);
        IsCompletedMission = false;
        IsDoingMission = false;
        EffectInfo = missionInfo;

        IsCompletedCollection = true;
        GameObject obj = null;

        for (int n = 0; n < m_FriendsObj.Count; n++)
        {
            obj = m_FriendsObj[n];
            obj.SetActive(EffectInfo.Characters[n] != 0);
            if (obj.activeSelf)
            {
                // 캐릭터
                RenderChar(obj, EffectInfo.Characters[n], false, false);
            }
        }

        RenderOthers(true);
    }

    /// <summary>
    /// The slot needs "Eff" and "CharImg" children, while "NotGetLabel" is optional. Owned
    /// characters get alpha 1, others 0.3.
    /// </summary>
    private void RenderChar(GameObject obj, int charID, bool bGet, bool bOnEff)
    {
        var tr = obj.transform;

        tr.Find("Eff").gameObject.SetActive(bOnEff);

        var charImg = tr.Find("CharImg").GetComponent<UISprite>();
        Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(charImg, SingletonBehaviour<DBManager>.Instance.GetCharacter(charID), 0, false, null);
        charImg.alpha = bGet ? 1f : 0.3f;

        var tmpLabel = tr.Find("NotGetLabel");
        if (tmpLabel != null)
            tmpLabel.gameObject.SetActive(!bGet);
    }

    /// <summary>
    /// Text keys come from the effect name, e.g. AFF gives "Effect_AFF_Na" for the title and
    /// "Effect_AFF_De" for the description.
    /// </summary>
    private void RenderOthers(bool isByAchievement = false)
    {
        m_FriendsGrid.SetPosCenter();

        // 하단 버튼
        if (!isByAchievement)
            RefreshStartBtn();

        // 효과
        m_TopEffectIcon.spriteName = Singleton<ResourceManager>.Instance.GetChainEffIconSprName(EffectInfo.Effect, IsCompletedMission, false);
        m_TopSpinEffObj.SetActive(IsCompletedMission);
        m_TopLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("Effect_{0}_Na", EffectInfo.Effect.ToString()));
        m_TopLabel.color = CnEffectColors[EffectInfo.Effect];
        m_TopLabel.effectColor = CnEffectOutlineColors[EffectInfo.Effect];
        // Only a completed mission blinks its label; otherwise the tween is disabled so it stays
        // on the effect name.
        if (IsCompletedMission)
        {
            m_OriginTopLabelText = m_TopLabel.text;
            m_TwTopLabel.Play(true);
            m_TwTopLabel.Reset();
        }
        else
        {
            m_TwTopLabel.enabled = false;
        }

        // 메인 캐릭터
        RenderChar(m_MainCharObj, MainCharacter.Ch_Number, !isByAchievement, IsCompletedMission);
        // An uncompleted main character is drawn at 0.8 scale.
        m_MainCharObj.transform.localScale = IsCompletedMission ? Vector3.one : new Vector3(0.8f, 0.8f, 1f);
        m_MainEffectLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("Effect_{0}_De", EffectInfo.Effect.ToString()));

        // 미션 개수
        if (!IsCompletedCollection)
        {
            m_MissionDescLabel.text = string.Format(GreenColorTag, SingletonBehaviour<DBManager>.Instance.GetText("ui_chain_condition_getch"));
        }
        else
        {
            // Progress comes from the chain manager only while this mission is the current one;
            // otherwise it counts as 0. Example: doing with CurChainValue 3 and MissionTarget 10
            // prefixes a green "[3/10]".
            var curMissionValue = IsDoingMission ? Singleton<CharChainManager>.Instance.CurChainValue : 0;
            var missionPercent = string.Empty;

            if (!isByAchievement && !IsCompletedMission)
            {
                missionPercent = string.Format(GreenColorTag, string.Format("[{0}/{1}]", curMissionValue, EffectInfo.MissionTarget));
            }

            // The mi_chain_sc text takes MissionTarget as its {0}.
            m_MissionDescLabel.text = missionPercent + string.Format(SingletonBehaviour<DBManager>.Instance.GetText(string.Format("mi_chain_sc_{0}", EffectInfo.Effect.ToString())), EffectInfo.MissionTarget);
        }
    }

    /// <summary>
    /// With bUpdateDoing, IsDoingMission is recomputed from the chain manager first. All three
    /// labels are hidden, then exactly one is shown: Start when not collected (button dimmed to
    /// 0.3, collider off), OK when completed (doing marker hidden), Doing when in progress, else
    /// Start.
    /// </summary>
    public void RefreshStartBtn(bool bUpdateDoing = false)
    {
        if (bUpdateDoing)
            IsDoingMission = Singleton<CharChainManager>.Instance.CurChainCharBaseID == MainCharacter.Ch_Number && 
                             Singleton<CharChainManager>.Instance.CurChainPosition == Position;

        m_StartBtnDoing.gameObject.SetActive(true);
        m_StartBtnDoing.spriteName = IsDoingMission ? "limitBreak_point_sel" : "limitBreak_point_dis";

        m_StartBtnOkLabelObj.SetActive(false);
        m_StartBtnStartLabelObj.SetActive(false);
        m_StartBtnDoingLabelObj.SetActive(false);
        if (!IsCompletedCollection)
        {
            m_StartBtnPanel.alpha = 0.3f;
            m_StartBtnPanel.collider.enabled = false;
            m_StartBtnStartLabelObj.SetActive(true);
        }
        else
        {
            m_StartBtnPanel.alpha = 1f;
            m_StartBtnPanel.collider.enabled = true;

            if (IsCompletedMission)
            {
                m_StartBtnDoing.gameObject.SetActive(false);
                m_StartBtnOkLabelObj.SetActive(true);
            }
            else if (IsDoingMission)
            {
                m_StartBtnDoingLabelObj.SetActive(true);
            }
            else
            {
                m_StartBtnStartLabelObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 안드로이드 백 버튼으로 호출
    /// </summary>
    public void OnAppBackButtonClick()
    {
        // Back closes the confirm popup first if it is open, and only otherwise closes this popup.
        if (m_CharChainConfirmPopup.gameObject.activeSelf)
        {
            m_CharChainConfirmPopup.Close();
        }
        else
        {
            OnClickCloseBtn();
        }
    }

    private void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }

    private void OnClickStartBtn()
    {
        // A completed or in-progress mission has nothing to start, so the button just closes.
        if (IsCompletedMission || IsDoingMission)
        {
            OnClickCloseBtn();
            return;
        }

        var sendMsg = new CS_CharacterChain();
        // Command 0 together with this position and character forms the start request.
        sendMsg.chain_command = 0;
        sendMsg.chain_position = Position;
        sendMsg.card_base_id = MainCharacter.Ch_Number;

        // If the chain manager already has a mission, the request is handed to the confirm popup;
        // otherwise it is sent at once.
        if (Singleton<CharChainManager>.Instance.CurChainMissionInfo != null)
            m_CharChainConfirmPopup.Open(MainCharacter, sendMsg);
        else
            SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(sendMsg);
    }
}
