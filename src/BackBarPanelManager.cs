using UnityEngine;

public class BackBarPanelManager : MonoBehaviour
{
    #region Components
    private Transform                   m_transform;
    public Transform                    m_BackPanel;
    public Transform                    m_BackKickOff;
    public Transform                    m_ParentStatusGK;
    public Transform                    m_ParentUserSpirits;
    public Transform                    m_ParentRivalSpirits;
    public Transform[]                  m_ParentUserSpiritsEffs = new Transform[3];
    public Transform[]                  m_ParentRivalSpiritsEffs = new Transform[3];

    public CCameraShakeLocal            m_CameraShake;
    #endregion

    #region private
    private Vector3                     []ar_CommandTexturePos = new Vector3[2];
    private float                       m_fCommandBGCenterPosY;
    private float                       m_fCommandBGOriginPosY;
    /// <summary>
    /// These are NGUI colour tags wrapped around the localized text.
    /// </summary>
    private const string c_strSkillInfoTitle = "[FF351A]{0}";
    private const string c_strSkillInfoDesc = "[FFF098]{0}";
    #endregion

    #region Singleton
    private static BackBarPanelManager  s_Instance = null;
    public static BackBarPanelManager Instance
    {
        get 
        { 
            return s_Instance; 
        }
    }
    #endregion

    // Use this for initialization
    void Awake () 
    {
        s_Instance = this;
        m_transform = transform;

        // Captured here before any tween moves the panel. The centre Y drives
        // MoveBGBySpecialAttackDefense and the origin Y drives InitPosCommandBG, and the rival
        // side uses the same values mirrored.
        m_fCommandBGCenterPosY = GetCommandBGParent(Singleton<BattleInfo>.Instance.UserPlayer).Find("BG").localPosition.y;
        m_fCommandBGOriginPosY = GetCommandBGParent(Singleton<BattleInfo>.Instance.UserPlayer).localPosition.y;

        // Both GK status objects copy CardPanelManager's tween factor, so
        // CardPanelManager.Instance must already exist when this Awake runs.
        SetEnableStatusGK(false, Singleton<BattleInfo>.Instance.UserPlayer);
        SetEnableStatusGK(false, Singleton<BattleInfo>.Instance.RivalPlayer);

        var isTutorial = TutorialManager.CreateInstance;
        m_transform.Find("Auto").gameObject.SetActive(!isTutorial);
        m_transform.Find("Menu").gameObject.SetActive(!isTutorial);
    }

    void OnDestroy() { s_Instance = null; }

    void FixedUpdate()
    {
        User userPlayer = Singleton<BattleInfo>.Instance.UserPlayer;
        User rivalPlayer = Singleton<BattleInfo>.Instance.RivalPlayer;

        UpdateSpirits(m_ParentUserSpirits, userPlayer);
        UpdateSpirits(m_ParentRivalSpirits, rivalPlayer);

        SetEnableSpiritsEff(m_ParentUserSpiritsEffs, userPlayer);
        SetEnableSpiritsEff(m_ParentRivalSpiritsEffs, rivalPlayer);
    }

    public void Initialize()
    {
        Transform parent = GetCommandBGParent(Singleton<BattleInfo>.Instance.UserPlayer);
        ar_CommandTexturePos[0] = parent.Find("ImgTexture").transform.localPosition;
        // Card art stays hidden until EnableCommandBG shows it for a chosen card.
        parent.Find("ImgTexture").gameObject.SetActive(false);

        parent = GetCommandBGParent(Singleton<BattleInfo>.Instance.RivalPlayer);
        ar_CommandTexturePos[1] = parent.Find("ImgTexture").transform.localPosition;
        parent.Find("ImgTexture").gameObject.SetActive(false);
    }

    public void HideKickOffBG() { m_BackKickOff.gameObject.SetActive(false); }

    public void EnableKickOff(bool bEnable, UITweener.OnFinished EndKickOff)
    {
        m_BackKickOff.gameObject.SetActive(true);

        TweenScale tweenScale = m_BackKickOff.GetComponent<TweenScale>();
        // Play sets the direction and Reset rewinds to that direction's start, so the banner
        // always replays from the beginning. Only the scale tween reports completion.
        tweenScale.Play(bEnable);
        tweenScale.Reset();
        tweenScale.onFinished = EndKickOff;

        TweenAlpha tweenAlpha = m_BackKickOff.GetComponent<TweenAlpha>();
        tweenAlpha.Play(bEnable);
        tweenAlpha.Reset();
    }

    // 선수 타입에 따라서 BG Parent Transform 가져옴
    private Transform GetCommandBGParent(User player)
    {
        // Any User that is not a Player, including null, maps to the rival panel.
        if (player is Player)
            return m_BackPanel.Find("UserPlayer").Find("CommandBGPanel");
        else
            return m_BackPanel.Find("RivalPlayer").Find("CommandBGPanel");
    }

    public Transform GetPlayerBackPanel(User player)
    {
        if (player is Player)
            return m_BackPanel.Find("UserPlayer");
        else
            return m_BackPanel.Find("RivalPlayer");
    }

    private Transform GetPlayerStatusGK(User player)
    {
        if (player is Player)
            return m_ParentStatusGK.Find("UserPlayer");
        else
            return m_ParentStatusGK.Find("RivalPlayer");
    }

    private void UpdateSpirits(Transform ParentSlider, User player)
    {
        UISlider slider = ParentSlider.GetComponent<UISlider>();
        // The gauge is scaled against 300, the value that fills all three effect slots. For
        // example, 150 spirits gives 0.5.
        slider.sliderValue = (float)player.BattleSpirits / 300f;
    }

    private void SetEnableSpiritsEff(Transform[] ParentEffs, User player)
    {
        // Idx 유지 해주어야 함
        int curIdx = ParentEffs[0].GetComponent<UISpriteAnimation>().GetCurIndex();
        // Each full 100 spirits lights one more effect. For example, 250 / 100 = 2, so slots 0 and
        // 1 are on and slot 2 is off.
        int curSpirit = player.BattleSpirits / 100;
        for (int i = 0; i < ParentEffs.Length ; ++i)
        {   
            if (i < curSpirit)
            {
                GameObject go = ParentEffs[i].gameObject;
                go.SetActive(true);
                go.GetComponent<UISpriteAnimation>().SetIndex(curIdx);
            }
            else
            {
                ParentEffs[i].gameObject.SetActive(false);
            }
        }
    }

    public void EnableCommandBG(User player, bool bEnable, int CardId, UITweener.OnFinished EndMoveCommandBG = null)
    {
        Transform parent = GetCommandBGParent(player);
        parent.GetComponent<TweenPosition>().Play(bEnable);
        parent.GetComponent<TweenPosition>().Reset();
        parent.GetComponent<TweenPosition>().onFinished = EndMoveCommandBG;

        // Art is loaded only when showing. When hiding, the texture stays active until it is
        // hidden elsewhere.
        if (bEnable)
        {
            parent.Find("ImgTexture").gameObject.SetActive(bEnable);
            Character c = SingletonBehaviour<DBManager>.Instance.GetCharacter(CardId);
            string imgData = Singleton<ResourceManager>.Instance.GetCardImageCOName(c);

            SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(parent.Find("ImgTexture").gameObject,
                imgData, typeof(UITexture), eASSETSHADER.NONE);
        }
    }

    public void DisableAllCommandBG()
    {
        Transform parent = GetCommandBGParent(Singleton<BattleInfo>.Instance.UserPlayer);
        // Only a panel whose show tween has fully finished is reversed. A panel that is hidden or
        // still moving is left as it is.
        if (parent.GetComponent<TweenPosition>().tweenFactor >= 1.0f)
        {
            parent.GetComponent<TweenPosition>().Play(false);
            parent.GetComponent<TweenPosition>().Reset();
            // Only the user's reverse tween gets the callback, and that callback hides the card
            // art on both sides.
            parent.GetComponent<TweenPosition>().onFinished = EndDisableAll;
        }
   
        parent = GetCommandBGParent(Singleton<BattleInfo>.Instance.RivalPlayer);
        if (parent.GetComponent<TweenPosition>().tweenFactor >= 1.0f)
        {
            parent.GetComponent<TweenPosition>().Play(false);
            parent.GetComponent<TweenPosition>().Reset();
            parent.GetComponent<TweenPosition>().onFinished = null;
        }
    }

    private void EndDisableAll(UITweener tween)
    {
        Transform parent = null;
        parent = GetCommandBGParent(Singleton<BattleInfo>.Instance.UserPlayer);
        parent.Find("ImgTexture").gameObject.SetActive(false);

        parent = GetCommandBGParent(Singleton<BattleInfo>.Instance.RivalPlayer);
        parent.Find("ImgTexture").gameObject.SetActive(false);
    }

    public void MoveBGBySpecialAttackDefense(UITweener.OnFinished EndMoveBGSpeical)
    {
        Transform UserCommandBG = GetCommandBGParent(Singleton<BattleInfo>.Instance.UserPlayer);
        TweenPosition UserTweenPos = UserCommandBG.GetComponent<TweenPosition>();
        UserTweenPos.Reset();
        // This overwrites the tween's from/to, and InitPosCommandBG puts them back. The user panel
        // slides down by the centre offset and the rival panel slides up by it, with Z held at 1.
        UserTweenPos.from = Vector3.forward;
        UserTweenPos.to = Vector3.up * -m_fCommandBGCenterPosY + Vector3.forward;
        UserTweenPos.enabled = true;
        UserTweenPos.onFinished = EndMoveBGSpeical;

        Transform RivalCommandBG = GetCommandBGParent(Singleton<BattleInfo>.Instance.RivalPlayer);
        TweenPosition RivalTweenPos = RivalCommandBG.GetComponent<TweenPosition>();
        RivalTweenPos.Reset();
        RivalTweenPos.from = Vector3.forward;
        RivalTweenPos.to = Vector3.up * m_fCommandBGCenterPosY + Vector3.forward;
        RivalTweenPos.enabled = true;
        RivalTweenPos.onFinished = null;
    }

    public void HideCommandCardTexture()
    {   
        Transform parent = GetCommandBGParent(Singleton<BattleInfo>.Instance.UserPlayer);
        parent.Find("ImgTexture").gameObject.SetActive(false);

        parent = GetCommandBGParent(Singleton<BattleInfo>.Instance.RivalPlayer);
        parent.Find("ImgTexture").gameObject.SetActive(false);
    }

    public void InitPosCommandBG()
    {
        Transform UserCommandBG = GetCommandBGParent(Singleton<BattleInfo>.Instance.UserPlayer);
        // This restores the resting spot, with the user above and the rival mirrored below. It
        // also resets the tween to run from that spot to the centre.
        UserCommandBG.transform.localPosition = Vector3.up * m_fCommandBGOriginPosY + Vector3.forward;
        TweenPosition UserTweenPos = UserCommandBG.GetComponent<TweenPosition>();
        UserTweenPos.from = UserCommandBG.transform.localPosition;
        UserTweenPos.to = Vector3.forward;
        
        Transform RivalCommandBG = GetCommandBGParent(Singleton<BattleInfo>.Instance.RivalPlayer);
        RivalCommandBG.transform.localPosition = Vector3.up * -m_fCommandBGOriginPosY + Vector3.forward;
        TweenPosition RivalTweenPos = RivalCommandBG.GetComponent<TweenPosition>();
        RivalTweenPos.from = RivalCommandBG.transform.localPosition;
        RivalTweenPos.to = Vector3.forward;
    }

    public void SetEnableStatusGK(bool Enable, User player)
    {
        Transform playerBack = GetPlayerBackPanel(player);
        GameObject Messenger = playerBack.Find("StatusGK").gameObject;
        Messenger.gameObject.SetActive(Enable);
        Messenger.GetComponent<TweenAlpha>().Play(true);
        Messenger.GetComponent<TweenAlpha>().Reset();
        Messenger.GetComponent<TweenAlpha>().enabled = true;
        // The blink phase is copied from the card panel's messenger alpha so the two blinks stay
        // in sync.
        Messenger.GetComponent<TweenAlpha>().tweenFactor = CardPanelManager.Instance.m_MessengerAlpha.tweenFactor;

        GameObject SlimMessenger = GetPlayerStatusGK(player).gameObject;
        SlimMessenger.gameObject.SetActive(Enable);
        SlimMessenger.GetComponent<TweenAlpha>().Play(true);
        SlimMessenger.GetComponent<TweenAlpha>().Reset();
        SlimMessenger.GetComponent<TweenAlpha>().tweenFactor = CardPanelManager.Instance.m_MessengerAlpha.tweenFactor;
    }

    private Transform GetSkillInfoParent(User player)
    {
        if (player is Player)
            return m_transform.Find("PlayerSkillInfo");
        else
            return m_transform.Find("RivalSkillInfo");
    }

    public void ShowAceSkillInfoBar(User player, Card AceCard, FriendInfo _FriendInfo, eHELPCARD? eHelp)
    {
        Transform parent = GetSkillInfoParent(player);
        int nViewSkillNum = 0;

        Transform curInfo = null;
        if (AceCard != null && AceCard.data.AceSkill != null)
        {
            curInfo = parent.Find("LeftInfo");
            curInfo.gameObject.SetActive(true);

            Transform leftType = parent.Find("SprText").Find("LeftSprText");
            leftType.gameObject.SetActive(true);

            Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(curInfo.Find("SprCard").GetComponent<UISprite>(), AceCard.data, true, null);

            Transform Label = curInfo.Find("LabelInfo");
            Label.Find("LabelInfoTitle").GetComponent<UILabel>().text = string.Format(c_strSkillInfoTitle, SingletonBehaviour<DBManager>.Instance.GetText(AceCard.data.AceSkill.Sk_na_id_Symbol));
            Label.Find("LabelInfoDesc").GetComponent<UILabel>().text = string.Format(c_strSkillInfoDesc, SingletonBehaviour<DBManager>.Instance.GetText(AceCard.data.AceSkill.GetDescStr(1, 1)));

            nViewSkillNum++;
        }
        else
        {
            parent.Find("LeftInfo").gameObject.SetActive(false);
        }

        // A friend card in the ADVENTURER state never shows its ace skill here.
        if(_FriendInfo != null && _FriendInfo.CardInfo.AceSkill != null &&_FriendInfo.State != FriendInfo.FriendState.ADVENTURER)
        {
            curInfo = parent.Find("RightInfo");
            curInfo.gameObject.SetActive(true);

            Transform rightType = parent.Find("SprText").Find("RightSprText");
            rightType.gameObject.SetActive(true);
            rightType.GetComponent<UISprite>().spriteName = Singleton<ResourceManager>.Instance.GetHelpCardTypeSprName(eHelp);
            Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(curInfo.Find("SprCard").GetComponent<UISprite>(), _FriendInfo.CardInfo, true, null);

            Transform Label = curInfo.Find("LabelInfo");
            Label.Find("LabelInfoTitle").GetComponent<UILabel>().text = string.Format(c_strSkillInfoTitle, SingletonBehaviour<DBManager>.Instance.GetText(_FriendInfo.CardInfo.AceSkill.Sk_na_id_Symbol));
            Label.Find("LabelInfoDesc").GetComponent<UILabel>().text = string.Format(c_strSkillInfoDesc, SingletonBehaviour<DBManager>.Instance.GetText(_FriendInfo.CardInfo.AceSkill.GetDescStr(1, 1)));

            nViewSkillNum++;
        }
        else
        {
            parent.Find("RightInfo").gameObject.SetActive(false);
        }

        // With nothing to show, the bar object is destroyed, so later Find calls for it return
        // null. UnShowAceSkillInfo checks for that.
        if(nViewSkillNum == 0)
        {
            Destroy(parent.gameObject);
            return;
        }
        else if(nViewSkillNum == 1)
        {
            // With a single entry, curInfo is whichever side was filled, and its label is pulled
            // forward.
            curInfo.Find("LabelInfo").localPosition = Vector3.back * 4.0f;
        }

        parent.gameObject.SetActive(true);
        parent.GetComponent<TweenPosition>().Play(true);
        parent.GetComponent<TweenPosition>().Reset();
    }

    // 탐험 (적) 전용
    public void ShowAceSkillInfoBar(User player, int nAceSkillId)
    {
        Transform parent = GetSkillInfoParent(player);

        Transform curInfo = null;
        Skill aceskill = SingletonBehaviour<DBManager>.Instance.GetSkill(nAceSkillId);
        if (aceskill != null)
        {
            parent.Find("RightInfo").gameObject.SetActive(false);

            curInfo = parent.Find("LeftInfo");
            curInfo.gameObject.SetActive(true);

            Transform leftType = parent.Find("SprText").Find("LeftSprText");
            leftType.gameObject.SetActive(true);

            // The skill comes from the id, but the portrait is the player's own ace card. The
            // right-hand slot is always hidden here.
            Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(curInfo.Find("SprCard").GetComponent<UISprite>(), player.GetAceCard().data, true, null);

            Transform Label = curInfo.Find("LabelInfo");
            Label.Find("LabelInfoTitle").GetComponent<UILabel>().text = string.Format(c_strSkillInfoTitle, SingletonBehaviour<DBManager>.Instance.GetText(aceskill.Sk_na_id_Symbol));
            Label.Find("LabelInfoDesc").GetComponent<UILabel>().text = string.Format(c_strSkillInfoDesc, SingletonBehaviour<DBManager>.Instance.GetText(aceskill.GetDescStr(1, 1)));
            Label.localPosition = Vector3.back * 4.0f;

            parent.gameObject.SetActive(true);
            parent.GetComponent<TweenPosition>().Play(true);
            parent.GetComponent<TweenPosition>().Reset();
        }
        else
        {
            Destroy(parent.gameObject);
        }
    }

    public void UnShowAceSkillInfo()
    {
        Transform parent = GetSkillInfoParent(Singleton<BattleInfo>.Instance.UserPlayer);
        // The bar may have been destroyed in ShowAceSkillInfoBar. Both sides destroy themselves
        // once their hide tween ends.
        if (parent != null)
        {
            parent.GetComponent<TweenPosition>().Play(false);
            parent.GetComponent<TweenPosition>().onFinished = EndUnShowSkillInfo;
        }
        
        parent = GetSkillInfoParent(Singleton<BattleInfo>.Instance.RivalPlayer);
        if (parent != null)
        {
            parent.GetComponent<TweenPosition>().Play(false);
            parent.GetComponent<TweenPosition>().onFinished = EndUnShowSkillInfo;
        }
    }
    /// <summary>
    /// The whole info bar is destroyed, so it can be shown only once per object.
    /// </summary>
    private void EndUnShowSkillInfo(UITweener tween) { Destroy(tween.gameObject); }


    // 탐험과 Tutorial 전용
    public void HideAuto() { m_transform.Find("Auto").gameObject.SetActive(false); }
    public void HideMenu() { m_transform.Find("Menu").gameObject.SetActive(false); }

    // Other
    public void SetCameraShake()
    {
        // The component is enabled before shaking.
        m_CameraShake.enabled = true;
        m_CameraShake.Shake(false);
    }
}
