/*
 * Drives one card on the battle board. It binds a Card and its owning User to the NGUI child
 * widgets, keeps the HP, ATB, element, frame, status and buff-icon displays current, and runs each
 * command a player, the auto AI or a skill picks for the card. Command handlers share one path:
 * reorder priority, set ActionStatus, fire timing passives and effect-count skills through
 * BattleSkillManager, work out damage over CardPanelManager's target list, choose a presentation
 * in BattlePanelManager, reset line-push state, then clear any one-more-action flag. Damage builds
 * up in the Damage property on both sides and is applied later by DecreaseHPByDamage. When that HP
 * bar animation ends, recovery is applied and the per-action critical state is cleared. Initialize
 * must run before SetCardInfo, because the widget references are resolved there, and tween, Invoke
 * and coroutine callbacks chain the animation steps, so many state changes land only after a
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// MonoBehaviour on a card prefab. Game values live in m_CardInfo; this class holds view state,
/// child widget references and the command flows that read and write that data together with the
/// CardPanelManager, BattlePlayManager and BattleSkillManager singletons.
/// </summary>
public class BattleCard : MonoBehaviour {
  // Element Icon
  public class CElementIcon {
    /// <summary>
    /// One element slot of the card. SetCardInfo adds one entry per character element, always with
    /// bEnable false, and entry 0 chooses the frame, back and GK element sprites.
    /// </summary>
    public eChElement element;
    public bool bEnable;

    /// <summary>
    /// Empty constructor; SetCardInfo uses it and then sets both fields one by one.
    /// </summary>
    public CElementIcon() {
    }

    /// <summary>
    /// Chains to the empty constructor; when only the element is passed, bEnable is false.
    /// </summary>
    public CElementIcon(eChElement _element, bool _bEnable = false) : this() {
      element = _element;
      bEnable = _bEnable;
    }
  }

  // Const
  private const float c_fCardSkillEffectSize = 80;

  /// <summary>
  /// Y offset that SetActionOrder uses to lift a line-pushed card. It is positive for the user
  /// player's cards and negated for the rival's, so both lift toward the same screen side relative
  /// to their half.
  /// </summary>
  private const float c_fSelectCardMoveY = 25f;
  /// <summary>
  /// Duration of the lift in SetActionOrder and of the line-push slide-out in BackToOrigin and
  /// BackToOriginLinePush.
  /// </summary>
  private const float c_fMoveTime = 0.15f;
  private const float c_fMainElementRate = 1f;
  private const float c_fSubElementRate = 0.5f;

  private const float c_fIncMultiple = 0.2f;

  /// <summary>
  /// Used as the duration of the return tweens in BackToOrigin and BackToOriginActionDepthZ and of
  /// the select highlight alpha; SetShowReceiveSkillEffect doubles it for the same highlight.
  /// </summary>
  private const float c_fAttackMoveTime = 0.2f;
  private const float c_fCardDepthZ = 5;

  private const float c_fTargetRevisionY = 15f;
  /// <summary>
  /// Distance a line-pushed card slides along Y when it leaves. It is negative for the user
  /// player's cards and positive for the rival's, the opposite sign to the lift.
  /// </summary>
  private const float c_fLinePushOutDistance = 800f;

  /// <summary>
  /// Seconds between TargetEffect playing and RewindEnableTargetEffect deciding whether to hide or
  /// replay the target marker.
  /// </summary>
  private const float c_fTargetEffectDelay = 0.5f;

  /// <summary>
  /// Durations handed to the smooth HP bar components: decrease for UpdateHP, increase for
  /// UpdateIncHP.
  /// </summary>
  private const float c_fSliderDecTime = 0.5f;
  private const float c_fSliderIncTime = 0.2f;

  /// <summary>
  /// Absolute local Y that MoveOutTarget sends a card to. It is used as is for the user player and
  /// negated for the rival, so a user card goes to -500 and a rival card to 500.
  /// </summary>
  private const float c_fMoveOutPosY = -500f;
  private const float c_fMoveOutTime = 0.15f;

  private const float c_fShake = 0.05f;
  /// <summary>
  /// X distance of the short 0.1 second nudge in BallPassMove and SetReceiveBall; its sign always
  /// points away from the other card.
  /// </summary>
  private const float c_fReceiveBounce = 20f;

  /// <summary>
  /// Scale, Z rotation and duration of the wind-up tween in SetShootMove.
  /// </summary>
  private const float c_fShootScale = 1.4f;
  private const float c_fShootRot = 15f;
  private const float c_fShootTime = 0.5f;
  /// <summary>
  /// Duration of SetBackBeforeShoot, which undoes the shoot offset.
  /// </summary>
  private const float c_fBackBeforeShootTime = 0.07f;

  /// <summary>
  /// Duration of the SetLongPassMove tweens; the next constant times SetBackBeforeLongPass, and the
  /// Y bounce is the dip in SetLongPassReceiveBall.
  /// </summary>
  private const float c_fLongPassTime = 0.5f;
  private const float c_fBackBeforeLongPassTime = 0.05f;
  private const float c_fLongPassBounceY = -10f;

  /// <summary>
  /// Number of buff icon slots. UpdateSkillEffectIcon fills and hides children named SprIcon0 to
  /// SprIcon3 under SkillEffectIcon, so the prefab must have that many.
  /// </summary>
  private const int c_MaxEnableSkillEffIcon = 4;

  // Skill Max Recovery HP
  private const float c_fMaxRecoveryHPBySkill = 0.5f;

  // Attribute Variable

  private Transform m_transform;

  /// <summary>
  /// Widget references below are looked up by child name in Initialize and stay null until it runs;
  /// the rest of the class assumes they are set.
  /// </summary>
  private Transform m_Elements;
  private UISprite m_SprFrame;
  private UISprite m_SprBack;
  private UISpriteAnimation m_EnableEffect;
  private UISprite m_SprGray;
  private UISprite m_EnableSelect;
  private UISprite m_FightFlash;
  private GameObject m_BrokenFlash;
  private UITexture m_TexCard;
  private UIButtonMessage m_BtnMsg;
  private BoxCollider m_BtnMsgCollider;
  private UISlider m_SliderHP;
  private UISprite m_SliderHPSprite;
  private UISlider m_SliderHPRed;
  private UISprite m_SliderHPRedSprite;
  private UISlider m_SliderATB;
  private UILabel m_LabelHP;
  private UISpriteAnimation m_SprAnimMaxATB;
  private GameObject m_ParentSkillEffectHP;
  private GameObject m_ParentSkillEffectNotHP;
  private Transform m_GroupGK;
  private CSprAnimInstantEffect m_SprAnimInstant;
  private CEffectByPass m_EffectByPass;
  private CEffectByBlock m_EffectByBlock;
  private Transform m_ParentFrame60;
  private Transform m_ParentDamage;
  private UILabel m_LabelDamage;
  private UISprite m_SprDamage;
  private UISpriteAnimation m_SprAnimDamage;
  private Transform m_ParentDamageCritical;
  private UILabel m_LabelDamageCritical;
  private UISpriteAnimation m_SprAnimCriticalTxt;
  private UISpriteAnimation m_SprAnimDamageCritical;
  private Transform m_ParentBallOwn;
  private Transform m_ParentCollabo;
  private Transform m_ParentInvalidDEF;
  private Transform m_ParentSkillEffectIcon;
  private Transform m_ParentStatusGK;
  private CActiveGoalKeeperGuard m_ActiveGoalKeeperGuard;
  /// <summary>
  /// Backing flag for GoalKeeperGuard; read through the property.
  /// </summary>
  private bool m_GoalKeeperGuard;

  /// <summary>
  /// Setting true immediately creates the goalkeeper-guard active skill, spends SP and resets skill
  /// ATB through CreateBattleActiveSkillGoalKeeperGuard; setting false only clears the flag. Every
  /// true assignment does this again.
  /// </summary>
  public bool GoalKeeperGuard {
    get { return m_GoalKeeperGuard; }
    set {
      m_GoalKeeperGuard = value;
      if (m_GoalKeeperGuard) {
        CreateBattleActiveSkillGoalKeeperGuard();
      }
    }
  }

  /// <summary>
  /// Card data currently bound to this view. It is null until SetCardInfo receives non-null data,
  /// and most methods dereference it without a check.
  /// </summary>
  public Card m_CardInfo { get; set; }
  /// <summary>
  /// Lane slot on the board. IsValidTarget compares it as an integer, so neighbouring enum values
  /// count as adjacent lanes.
  /// </summary>
  public eDETAILPOS m_eDetailPos;
  public User m_Owner;
  /// <summary>
  /// Backing flag for LinePush.
  /// </summary>
  private bool m_LinePush;

  /// <summary>
  /// Line-push state of this card. The setter also writes the value into the bound Card, so both
  /// sides agree; with no card bound only the local flag changes.
  /// </summary>
  public bool LinePush {
    get { return m_LinePush; }
    set {
      m_LinePush = value;
      if (m_CardInfo != null) {
      m_CardInfo.LinePush = value;
      }
    }
  }
  
  /// <summary>
  /// Set by InitLinePushCard when a line-pushed card leaves the action order through anything other
  /// than a pass or a counter; nothing in this class clears it.
  /// </summary>
  public bool PassAfterLineAction;
  /// <summary>
  /// True once SetActionOrder has lifted or selected this card, so a second call does not lift a
  /// line-pushed card twice; InitLinePushCard clears it.
  /// </summary>
  private bool m_bCardUp;
  /// <summary>
  /// Element slots filled by SetCardInfo; entry 0 is the main element used for sprite names.
  /// </summary>
  private List<CElementIcon> m_ElementList = new List<CElementIcon>();

  public List<CElementIcon> ElementList {
    get { return m_ElementList; }
    set { m_ElementList = value; }
  }

  /// <summary>
  /// Backing value for Damage.
  /// </summary>
  private int m_Damage;
  /// <summary>
  /// Damage waiting to be applied to this card. Both the card's own damage setters and the counter
  /// setters on other cards add to it, the setter mirrors it into the Card, and DecreaseHPByDamage
  /// subtracts it from HP and sets it back to 0.
  /// </summary>
  public int Damage {
    get { return m_Damage; }
    set {
      m_Damage = value;
      if (m_CardInfo != null) {
        m_CardInfo.Damage = m_Damage;
      }
    }
  }

  /// <summary>
  /// Rest position and scale, set by SetOriginPos; BackToOrigin, SetBackBeforeShoot,
  /// SetBackBeforeLongPass and BackToOriginActionDepthZ tween back to them.
  /// </summary>
  private Vector3 m_OriginPos;
  private Vector3 m_OriginScale;

  /// <summary>
  /// Skill effect popups spawned under EffectHP; the list count also sets each new popup's index
  /// and Z depth. SetCardInfo empties it and destroys the children.
  /// </summary>
  public List<CardSkillEffectHP> CardSkillEffectHPList = new List<CardSkillEffectHP>();

  /// <summary>
  /// Non-HP skill effect popups spawned under EffectNotHP, at most one per skill id; SetCardInfo
  /// empties it and destroys the children.
  /// </summary>
  public List<CardSkillEffectNotHP> CardSkillEffectNotHPList = new List<CardSkillEffectNotHP>();

  /// <summary>
  /// X scale of the red HP bar's foreground, read once in Initialize before any slider changes.
  /// Both the HP and the ATB bars pass it to UIUtil.GetSlicedProgressBarValue as the full gauge
  /// size.
  /// </summary>
  private float m_fFullGageSize;

  /// <summary>
  /// Copied from Card.IsGK in SetCardInfo; it turns on the GK group, the GK element icon, the red
  /// HP flash and the GK damage modifiers.
  /// </summary>
  private bool m_bIsGK;

  public Vector3 PrepareFightPos;

  /// <summary>
  /// X and Y offset that SetShootMove adds to the current position and SetBackBeforeShoot subtracts
  /// again.
  /// </summary>
  private float[] ar_fShootPos = {-40f, 20f};

  /// <summary>
  /// Long pass tween targets, indexed 0 when the owner is a Player and 1 otherwise.
  /// </summary>
  private float[] ar_LongPassScale = {1.4f, 0.6f};
  private float[] ar_LongPassRot = {15f, -10f};
  /// <summary>
  /// Row per index as above, columns X then Y offset.
  /// </summary>
  private float[,] ar_LongPassPos = {{-40f, 20f}, {20f, 10f}};

  /// <summary>
  /// AI component that StartBattleAI hands this card to.
  /// </summary>
  public BattleAI m_BattleAI;

  #region MonoBehaviour Method
  // Use this for initialization

  public virtual void Awake() {
  }

  /// <summary>
  /// Resolves every child widget under the "BattleCard" child by name. A missing or renamed child
  /// makes this throw, and nothing else in the class works until it has run once.
  /// </summary>
  public void Initialize() {
    m_transform = transform;
    Transform child = m_transform.Find("BattleCard");
    m_Elements = child.Find("Elements");
    m_SprFrame = child.Find("Frame").GetComponent<UISprite>();
    m_SprBack = child.Find("ImgBack").GetComponent<UISprite>();
    m_SprGray = child.Find("SprGray").GetComponent<UISprite>();
    m_EnableSelect = child.Find("EnableSelect").GetComponent<UISprite>();
    m_FightFlash = child.Find("FightFlash").GetComponent<UISprite>();
    m_BrokenFlash = child.Find("BrokenFlash").gameObject;
    m_TexCard = child.Find("ImgTexture").GetComponent<UITexture>();
    m_EnableEffect = child.Find("ImgEnableSkill").GetComponent<UISpriteAnimation>();
    m_BtnMsg = m_transform.GetComponent<UIButtonMessage>();
    m_BtnMsgCollider = m_transform.GetComponent<BoxCollider>();
    m_SliderHP = child.Find("ProgressHP").GetComponent<UISlider>();
    m_SliderHPSprite = m_SliderHP.transform.Find("Foreground").GetComponent<UISprite>();
    m_SliderHPRed = child.Find("ProgressHPRed").GetComponent<UISlider>();
    m_SliderHPRedSprite = m_SliderHPRed.transform.Find("Foreground").GetComponent<UISprite>();
    m_SliderATB = child.Find("ProgressATB").GetComponent<UISlider>();
    m_ParentSkillEffectHP = child.Find("SkillEffect").Find("EffectHP").gameObject;
    m_ParentSkillEffectNotHP = child.Find("SkillEffect").Find("EffectNotHP").gameObject;
    m_ParentDamage = child.Find("Damage");
    m_LabelDamage = m_ParentDamage.Find("LabelDamage").GetComponent<UILabel>();
    m_SprDamage = m_ParentDamage.Find("SprDamage").GetComponent<UISprite>();
    m_SprAnimDamage = m_ParentDamage.Find("ScaleSprAnim").Find("SprAnim").GetComponent<UISpriteAnimation>();
    m_ParentDamageCritical = child.Find("DamageCritical");
    m_LabelDamageCritical = m_ParentDamageCritical.Find("LabelDamage").GetComponent<UILabel>();
    m_SprAnimCriticalTxt = m_ParentDamageCritical.Find("SprAnimCriticalTxt").GetComponent<UISpriteAnimation>();
    m_SprAnimDamageCritical =
        m_ParentDamageCritical.Find("ScaleSprAnim").Find("SprAnim").GetComponent<UISpriteAnimation>();
    m_LabelHP = child.Find("LabelHP").GetComponent<UILabel>();
    m_SprAnimMaxATB = child.Find("ProgressATB").Find("SprAnimMaxATB").GetComponent<UISpriteAnimation>();
    m_GroupGK = child.Find("GK");
    // Taken from the red HP bar foreground before any value is set, so it reflects the prefab's
    // full width.
    m_fFullGageSize = m_SliderHPRed.transform.Find("Foreground").localScale.x;
    m_SprAnimInstant = child.Find("EnableTarget").GetComponent<CSprAnimInstantEffect>();
    m_EffectByPass = child.Find("EffectByPass").GetComponent<CEffectByPass>();
    m_EffectByBlock = child.Find("EffectByBlock").GetComponent<CEffectByBlock>();
    m_ParentFrame60 = child.Find("FrameLv60");
    m_ParentBallOwn = child.Find("BallOwn");
    m_ParentCollabo = child.Find("Collabo");
    m_ParentInvalidDEF = child.Find("InvalidDEF");
    m_ParentSkillEffectIcon = child.Find("SkillEffectIcon");
    m_ParentStatusGK = child.Find("StatusGK");
    m_ActiveGoalKeeperGuard = child.Find("ActiveGoalKeeperGuard").GetComponent<CActiveGoalKeeperGuard>();

    // User Button Info
    UIButtonMessage btnMessage = child.GetComponent<UIButtonMessage>();
    // Routes the inner child's button messages to this GameObject, so handler names such as the
    // one set in SetEnableTargetEffect are looked up on this component.
    btnMessage.target = gameObject;

    // Init Value
    m_SliderHP.sliderValue = 1f;
    // Both HP bars start full; SetCardInfo replaces the values through InitUpdateHP.
    m_SliderHPRed.sliderValue = 1f;
  }

  /// <summary>
  /// Binds new card data and an owner, or hides the card when CardInfo is null. The lists and
  /// spawned effect children are cleared first, so even a hidden card keeps no popups from its
  /// previous data.
  /// </summary>
  public void SetCardInfo(Card CardInfo, User UserInfo, bool IsGK = false) {
    // 카드의 속성 초기화
    ElementList.Clear();
    // The HP and non-HP popup lists are emptied together with their GameObjects below, keeping
    // list indices and children in step.
    CardSkillEffectHPList.Clear();
    CardSkillEffectNotHPList.Clear();
    foreach (Transform child in m_ParentSkillEffectHP.transform) {
      Destroy(child.gameObject);
    }
    foreach (Transform child in m_ParentSkillEffectNotHP.transform) {
      Destroy(child.gameObject);
    }

    // 카드의 정보가 없으면 End
    if (CardInfo == null) {
      // A null card leaves the object inactive; m_CardInfo still points at the previous data.
      gameObject.SetActive(false);
      return;
    }

    // Every overlay below is reset to hidden, except the skill icon parent, so a card object
    // reused for new data starts with a clean face.
    gameObject.SetActive(true);

    //Init Value
    m_EnableEffect.gameObject.SetActive(false);
    // The target marker is hidden here; SetEnableTargetEffect shows it again.
    m_SprAnimInstant.gameObject.SetActive(false);
    m_EnableSelect.gameObject.SetActive(false);
    m_FightFlash.gameObject.SetActive(false);
    m_BrokenFlash.SetActive(false);
    m_SprGray.gameObject.SetActive(false);
    // Registers TargetEffect as the marker animation's action; RewindEnableTargetEffect and
    // TargetEffect form the marker's repeat cycle.
    m_SprAnimInstant.SetAction(TargetEffect);
    m_EffectByPass.gameObject.SetActive(false);
    m_EffectByBlock.gameObject.SetActive(false);
    m_ParentDamage.gameObject.SetActive(false);
    m_ParentDamageCritical.gameObject.SetActive(false);
    m_ParentCollabo.gameObject.SetActive(false);
    m_ParentInvalidDEF.gameObject.SetActive(false);
    m_ParentSkillEffectIcon.gameObject.SetActive(true);
    m_ParentStatusGK.gameObject.SetActive(false);
    m_ActiveGoalKeeperGuard.gameObject.SetActive(false);
    // Drops the target button handler and the VALIDTARGET bit; at this point the bit is cleared on
    // the previous card data, since m_CardInfo is not replaced yet.
    SetDisableTargetEffect();
    SetDisableTarget();

    // 카드의 정보(스킬 정보를 포함) 초기화 and Set
    if (m_CardInfo != null) {
      // The data being replaced is reinitialised before the new card is assigned, so it carries no
      // battle state into its next use.
      m_CardInfo.InitCardInfo();
    }
    m_CardInfo = CardInfo;
    m_Owner = UserInfo;
    // Input starts off; only the targeting and goalkeeper-guard flows turn the button and its
    // collider on.
    m_BtnMsg.enabled = false;
    m_BtnMsgCollider.enabled = false;
    m_bIsGK = m_CardInfo.IsGK;

    // One icon entry per character element. ElementList[0] is read next, so a character with no
    // elements throws here rather than later.
    for (int indexElement = 0; indexElement < CardInfo.data.CharInfo.Ch_Elements.Count; indexElement++) {
      CElementIcon ElementIcon = new CElementIcon();
      ElementIcon.element = CardInfo.data.CharInfo.Ch_Elements[indexElement];
      ElementIcon.bEnable = false;
      ElementList.Add(ElementIcon);
    }

    // GK-only widgets follow the flag read from the card data.
    m_GroupGK.gameObject.SetActive(m_bIsGK);

    if (m_bIsGK) {
      SetGKElement();
    }

    // Main element (entry 0) decides the frame sprite, the level-60 animated frame prefix and the
    // back sprite.
    string FrameSprName = CardPanelManager.Instance.GetCardFrameSprName(ElementList[0].element);
    m_SprFrame.spriteName = FrameSprName;
    // Cards that pass IsMaxLevelFrame60 also show the animated FrameLv60 border, with the same
    // prefix on the left and mirrored right frames.
    bool bIsMaxFrame = BattlePlayManager.Instance.IsMaxLevelFrame60(m_CardInfo);
    // Frame 60 세팅
    m_ParentFrame60.gameObject.SetActive(bIsMaxFrame);
    if (bIsMaxFrame) {
      string PrefixFrameSprName = CardPanelManager.Instance.GetCardFrameLevel60PrefixName(ElementList[0].element);
      m_ParentFrame60.Find("FrameL").GetComponent<UISpriteAnimation>().namePrefix = PrefixFrameSprName;
      m_ParentFrame60.Find("ReverseR").Find("FrameR").GetComponent<UISpriteAnimation>().namePrefix = PrefixFrameSprName;
    }
    

    string BackSprName = CardPanelManager.Instance.GetCardBackSprName(ElementList[0].element);

    // Chooses the back sprite variant by Ch_Value: 5 or more appends "2", anything lower appends
    // "1". For example a value of 5 with base name B gives "B2".
    if (CardInfo.data.CharInfo.Ch_Value >= 5) {
      m_SprBack.spriteName = BackSprName + "2";
    } else {
      m_SprBack.spriteName = BackSprName + "1";
    }

    string TexturePath = ResourceManager.Instance.GetCardImageCSName(CardInfo.data.CharInfo);
    // The card image is loaded through AssetBundleManager into the ImgTexture widget.
    AssetBundleManager.Instance.ExecutePlayTextureAssetLoad(m_TexCard.gameObject, TexturePath, typeof(UITexture));

    // Status flags are cleared before InitUpdateHP, which sets the DIE bit again when HP is 0 or
    // less.
    m_CardInfo.m_Status = CARDSTATUS.NONE;

    // HP bars, label, death state and GK flash are set without animation; ATB follows.
    InitUpdateHP();
    UpdateATB();

    // 카드의 속성 정보
    GameObject Element = m_Elements.Find("Element0").Find("Icon").gameObject;
    // Battle element icon shows only element 0.
    Element.GetComponent<UISprite>().spriteName =
        CardPanelManager.Instance.GetBattleElementIcon(CardInfo.data.CharInfo.Ch_Elements[0]);
    UpdateStatus();

    // CIncATBCompo is optional. When present it gets the new card and UpdateATB and UpdateHPByTick
    // as callbacks, so ticking ATB and HP refresh this view.
    CIncATBCompo com = m_transform.GetComponent<CIncATBCompo>();
    if (com != null) {
      com.SetATB(m_CardInfo, UpdateATB, UpdateHPByTick);
    }

    // 카드의 스킬 Effect 아이콘 정보
    UpdateSkillEffectIcon();

    // Called last, after the buff icons were built from the same card data.
    m_CardInfo.ClearEffectShow();
  }

  /// <summary>
  /// Lane is derived by CardPanelManager from the card's index within a line of nCount cards.
  /// </summary>
  public void SetDetailPos(int nIndex, int nCount) {
    m_eDetailPos = CardPanelManager.Instance.GetDetailPos(nIndex, nCount);
  }

  public void SetDetailPos(eDETAILPOS DetailPos) {
    m_eDetailPos = DetailPos;
  }

  /// <summary>
  /// GK element badge is picked from the main element; only called when m_bIsGK is set.
  /// </summary>
  private void SetGKElement() {
    string SprName = ResourceManager.Instance.GetGKElementIconName(ElementList[0].element);
    UISprite SprElement = m_GroupGK.Find("SprElement").GetComponent<UISprite>();
    SprElement.spriteName = SprName;
  }

  // 행동순서왜 선택된 카드 연출
  public void SetActionOrder() {
    // Makes this card the current actor. It sets the ACTIONORDER bit, lifts a line-pushed card
    // once, flashes the select frame, plays a voice line for the user's cards, shows the
    // skill-ready effect and fires enable-skill passives, logs a shoot chance when the enemy
    // keeper is down, drives tutorial hooks, resets the auto AI and may open the enemy keeper
    // panel. A card with no data is ignored.
    if (m_CardInfo == null) {
      return;
    }
    // UseSkill starts false for every new actor; ActiveSkillOkBtnClick sets it true when a skill
    // is used.
    BattlePlayManager.Instance.UseSkill = false;
    m_CardInfo.m_Status |= CARDSTATUS.ACTIONORDER;
    
    // Only line-pushed cards that are not already up are lifted; m_bCardUp blocks a repeat lift
    // within the same selection.
    if (LinePush && (m_bCardUp == false)) {
      float fMoveY = (m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) ? c_fSelectCardMoveY : -c_fSelectCardMoveY;
      Vector3 MovePos = m_transform.localPosition + Vector3.up * fMoveY;
      TweenPosition TweenPos = TweenPosition.Begin(gameObject, c_fMoveTime, MovePos);
      // Zeroes any delay left on the reused tween component so the lift starts at once.
      TweenPos.delay = 0;
    }

    // The highlight restarts from the beginning each time: Play(true) then Reset.
    m_EnableSelect.gameObject.SetActive(true);
    m_EnableSelect.GetComponent<TweenAlpha>().Play(true);
    m_EnableSelect.GetComponent<TweenAlpha>().Reset();
    // Duration is written each time because SetShowReceiveSkillEffect writes twice this value into
    // the same tween.
    m_EnableSelect.GetComponent<TweenAlpha>().duration = c_fAttackMoveTime;
    m_EnableSelect.GetComponent<TweenAlpha>().onFinished = EndActionOrderAlpha;

    // Voice and speech bubble only for the user player's cards, and only when targets exist or the
    // ball belongs to this owner's side.
    if (m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) {
      // 행동순서 이므로 코멘트 우선
      if (CardPanelManager.Instance.m_TargetObjectList.Count > 0) {
        CSoundManager.Instance.PlayBattleCardUp(m_CardInfo.data.CharInfo.Ch_ID, 1, 3, CardUpSpeechBubble);
      } else if (BattlePlayManager.Instance.BallOwnCard.m_Owner == m_Owner) {
        CSoundManager.Instance.PlayBattleCardUp(m_CardInfo.data.CharInfo.Ch_ID, 1, 3, CardUpSpeechBubble);
      }
    }
    
    m_bCardUp = true;

    // The skill-ready sparkle and the enable-active-skill triggers need both enough SP and a full
    // skill ATB.
    if (IsValidSkillSpirits() && m_CardInfo.IsValidSkillATB()) {
      SetEnableSkillEffect();
      
      // 조건 없는 액티브 액티브 조건
      if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_EnableActiveSkill)) {
        BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_EnableActiveSkill);
      }
      // 조건 없는 액티브 액티브 조건
      if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(m_CardInfo, eSKCONDITION.SK_Con_EnableActiveSkill)) {
        BattleSkillManager.Instance.ProcActiveSkillEffectCount(m_CardInfo, eSKCONDITION.SK_Con_EnableActiveSkill);
      }
    }

    // 선수가 슛팅 할 차례일 때 골키퍼가 쉬고 있는지 체크
    Card TargetCard = BattlePlayManager.Instance.GetEnemyUser(m_Owner).GetFormationCard(eBATTLEPLAY_POSITION.POS_GK, 0);
    // Shoot chance is logged only when this owner's side is at the MF position and the enemy
    // keeper is dead or blacked out; the keeper card is fetched before the position check.
    if (m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_MF) {
      if (TargetCard.IsDie() || TargetCard.IsBlackOut()) {
        BattleLogManager.Instance.CreateLog(null, m_Owner, eBATTLELOG.LOG_ShootChance);
      }
    }

    // 튜토리얼의 방어해서, 패스하는 부분
    if (m_Owner == Singleton<BattleInfo>.Instance.UserPlayer &&
        TutorialManager.CreateInstance &&
        SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_EVENTMATCH4)) {
      // Each tutorial block applies only to the user player's cards while a tutorial instance
      // exists, and a matching step just shows the current tutorial state.
      SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
    }

    // 튜토리얼의 블락(슛팅모션으로 접근한걸 블락시키고)한 건데, 패스하는 부분
    if (m_Owner == Singleton<BattleInfo>.Instance.UserPlayer &&
        TutorialManager.CreateInstance &&
        SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_EVENTMATCH5) &&
        m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_MF) {
      SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
    }

    // 튜토리얼에 명령패널 연출하는 부분
    if (m_Owner == Singleton<BattleInfo>.Instance.UserPlayer && TutorialManager.CreateInstance) {
      if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH11)) {
        SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
      } else if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH11_10)) {
        SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
      } else if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH11_15)) {
        SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
      } else if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_3_12)) {
        SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
      } else if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_3_13)) {
        SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
      } else if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_4_14)) {
        SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
      }
    }

    // 자동 모드 설정
    BattleAutoAIManager.Instance.SetEnableAutoAI();
    // Auto AI is re-evaluated for the new actor and marked as not currently playing.
    BattleAutoAIManager.Instance.AutoAIPlaying = false;
    
    // For the user's card whose active skill can be used now and whose first skill condition
    // equals 56, the rival keeper's info panel opens; IsValidMiddleShootSkill checks the same
    // literal.
    if (IsValidActiveSkill() && m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) {
      if (m_CardInfo.data.ActiveSkill != null && m_CardInfo.data.ActiveSkill.Sk_condition1 == 56) {
        // 중거리슛 액티브 스킬일 때
        Card GoalKeeper = Singleton<BattleInfo>.Instance.RivalPlayer.GetFormationCard(eBATTLEPLAY_POSITION.POS_GK, 0);
        BattlePanelManager.Instance.m_BattleGKInfo.gameObject.SetActive(true);
        BattlePanelManager.Instance.m_BattleGKInfo.SetGKInfo(GoalKeeper);
      }
    }
  }

  /// <summary>
  /// Callback from the card-up voice; places a speech bubble on this card's transform with the
  /// played sound name.
  /// </summary>
  public void CardUpSpeechBubble(string SoundName) {
    BattleSceneManager.Instance.CreateSpeechBubble(m_transform, 0, 130f, true, SoundName);
  }

  /// <summary>
  /// One-shot end of the select highlight. It unhooks itself before rewinding and hiding, so the
  /// next Play does not fire it early; SetShowReceiveSkillEffect reuses it.
  /// </summary>
  private void EndActionOrderAlpha(UITweener tween) {
    tween.GetComponent<TweenAlpha>().onFinished = null;
    tween.GetComponent<TweenAlpha>().Play(false);
    tween.GetComponent<TweenAlpha>().Reset();
    tween.gameObject.SetActive(false);
  }

  #region Command Method Click
  // 커맨드 : 공격
  public void AttackBtnClick() {
    // Attack from the command panel. Priority is reset, ATB spent and redrawn at once. With no
    // targets, the enemy side loses the line, this card becomes the line-push card and the scene
    // switches to the line move state without running ExecuteAttack.
    Debug.Log("AttackBtnClick");
    BaseCommandClick();

    SWFPanelManager.Instance.m_bGreat = false;

    // ActionStatus stays ATTACK through the whole flow and ExecuteAttack sets it back to NONE at
    // the end.
    m_CardInfo.ActionStatus = ACTIONSTATUS.ATTACK;
    m_CardInfo.RemoveOneMoreAction();
    m_CardInfo.InitATB();
    UpdateATB();

    if (CardPanelManager.Instance.m_TargetObjectList.Count == 0) {
      // 타겟이 없어서 라인이동 합니다.
      BattlePlayManager.Instance.SetLineWinner(m_Owner, BattlePlayManager.Instance.GetEnemyUser(m_Owner));
      // On the line-move path nothing below runs, so the line-push reset and the one-more-action
      // reset of the normal path are skipped.
      CardPanelManager.Instance.SetLinePushCard(this);
      BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_LINEMOVE);
      return;
    }

    ExecuteAttack();
  }

  /// <summary>
  /// Auto-play attack. Unlike AttackBtnClick it skips BaseCommandClick and the ATB reset, hides the
  /// command panel itself and registers attacker and leader target with BattlePanelManager before
  /// the same empty-target check.
  /// </summary>
  public void AutoPlayAttackBtnClick() {
    Debug.Log("AutoPlayAttackBtnClick");
    SWFPanelManager.Instance.m_bGreat = false;
    m_CardInfo.ActionStatus = ACTIONSTATUS.ATTACK;
    m_CardInfo.RemoveOneMoreAction();
    CommandPanelManager.Instance.HideCommand();

    BattleCard LeaderCard = CardPanelManager.Instance.GetTargetListLeaderCard();
    BattlePanelManager.Instance.SetAttackAndTargetLeader(this, LeaderCard);

    if (CardPanelManager.Instance.m_TargetObjectList.Count == 0) {
      // 타겟이 없어서 라인이동 합니다.
      BattlePlayManager.Instance.SetLineWinner(m_Owner, BattlePlayManager.Instance.GetEnemyUser(m_Owner));
      CardPanelManager.Instance.SetLinePushCard(this);
      BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_LINEMOVE);
      return;
    }

    ExecuteAttack();
  }

  /// <summary>
  /// Resolves an attack against every card in CardPanelManager's target list. It fires the attacker
  /// and target timing skills, rolls criticals in both directions, lets each target add its damage
  /// and each target's counter add to this card's Damage, then sorts the result into a counter, a
  /// successful attack or a normal exchange and stores points.
  /// </summary>
  private void ExecuteAttack() {
    // 조건 없는 액티브 액티브 조건(소유자)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Attack)) {
      // Order matters: attack-owner passives, effect counts, the to-me and to-you attack passives,
      // and then the any-action passives all fire before damage is worked out, so their effects
      // can change the numbers below.
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Attack);
    }
    // EffectCount 스킬 ProcSkill
    if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(m_CardInfo, eSKCONDITION.SK_Con_Attack)) {
      BattleSkillManager.Instance.ProcActiveSkillEffectCount(m_CardInfo, eSKCONDITION.SK_Con_Attack);
    }

    CreateAboutAttackPassiveSkill();

    // 조건 없는 액티브 액티브 조건(행동)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction);
    }

    // 대상 슬릭스탠 체크
    BattleCard LeaderCard = CardPanelManager.Instance.GetTargetListLeaderCard();
    // SetCounter sets BattlePlayManager.CounterAttack, which is read next; with a counter no
    // damage is worked out in this method.
    BattlePlayManager.Instance.SetCounter(this, LeaderCard);


    // Ends true when some target would drop to 0 HP or less, that is when the attack succeeds.
    bool bCounter = false;
    // Counter branch only starts the presentation; the damage for that case is not set here.
    if (BattlePlayManager.Instance.CounterAttack) {
      // 카운터 슬릭스탠 연출
      BattlePanelManager.Instance.ShowSpecialCounterAttack(true);
    } else {
      // Element bonus logs are limited to one per side per attack through these two flags.
      bool bUserElement = false;
      bool bCheckElement = false;
      int UserDamage = 0;
      int TargetDamage = 0;
      BattleCard LeaderTarget = null;

      // Damage this card deals is summed over all targets in the loop below.
      m_CardInfo.InflictDamage = 0;
      // Criticals are rolled before the damage loop: this card against each target, and each
      // target against this card into this card's AttackedCriticalList, which SetDamageBySteal
      // reads by target index.
      SetCreateCritical(true);

      // 데미지 산출
      // Target의 개수만큼 Target의 ATK Setting
      for (int indexTarget = 0; indexTarget < CardPanelManager.Instance.m_TargetObjectList.Count; indexTarget++) {
        // Each target adds the damage it receives to its own Damage; the list count is passed so
        // the attack is split across targets.
        BattleCard TargetCard = CardPanelManager.Instance.m_TargetObjectList[indexTarget].GetComponent<BattleCard>();
        if (BattleSkillManager.Instance.IsHavePassiveSkill(TargetCard.m_CardInfo, eSKCONDITION.SK_Con_AttackedByAttack)) {
          BattleSkillManager.Instance.CreateTimingPassiveSkill(TargetCard.m_CardInfo, eSKCONDITION.SK_Con_AttackedByAttack);
        }
        TargetCard.SetAttackDamage(this, TargetCard, CardPanelManager.Instance.m_TargetObjectList.Count);
        // Bonus log when this card's element beats the target's, then the reverse check for the
        // target's side.
        eRESULT_ELEMENT ResultElement = BattlePlayManager.Instance.GetResultElement
            (m_CardInfo.data.CharInfo.Ch_Element, TargetCard.m_CardInfo.data.CharInfo.Ch_Element);
        if (ResultElement == eRESULT_ELEMENT.WIN && !bUserElement) {
          bUserElement = true;
          BattleLogManager.Instance.CreateLog(null, m_Owner, eBATTLELOG.LOG_ElementBonus);
        }
        ResultElement = BattlePlayManager.Instance.GetResultElement
            (TargetCard.m_CardInfo.data.CharInfo.Ch_Element, m_CardInfo.data.CharInfo.Ch_Element);
        if (ResultElement == eRESULT_ELEMENT.WIN && !bCheckElement) {
          bCheckElement = true;
          BattleLogManager.Instance.CreateLog(null, TargetCard.m_Owner, eBATTLELOG.LOG_ElementBonus);
        }

        // TargetCard의 궁디팡팡 데미지를 가해자 데미지에 추가 시킵니다.
        // 특수스킬에 의한 동적 데미지
        int TargetIndex = indexTarget;
        // Damage before the counter call, so the difference is the share this target caused. For
        // example 30 before and 45 after gives the target an InflictDamage of 15.
        int DamageBefore = Damage;
        // Counter damage from this target is added to this card's Damage; 1 as the count means the
        // counter is not divided.
        SetDamageBySteal(this, TargetCard, 1, TargetIndex);

        // UserDamage sums damage dealt to all targets and later sets the attack points.
        UserDamage += TargetCard.Damage;
        TargetDamage += Damage;
        
        // Target's InflictDamage is set fresh to the counter damage it dealt, which
        // EndActionDecrease turns into recovery for skills that heal by damage.
        TargetCard.m_CardInfo.InflictDamage = 0;
        m_CardInfo.InflictDamage += TargetCard.Damage;
        TargetCard.m_CardInfo.InflictDamage += Damage - DamageBefore;
      }

      // 타겟 몹수만큼 ATB 회복
      int RevisionATB = (int) (CardPanelManager.Instance.m_TargetObjectList.Count * m_CardInfo.Over2IncRateATB);
      m_CardInfo.ATB += RevisionATB;

      // 슬릭스탠 조건 체크
      bool bAlreadySuccess = false;
      // Decides the outcome from the pending damage of both sides. Only the first target that hits
      // a double knockout locks the result; the other branches need that lock to be unset, so with
      // several targets a later one can still set success and replace LeaderTarget.
      for (int indexTarget = 0; indexTarget < CardPanelManager.Instance.m_TargetObjectList.Count; indexTarget++) {
        BattleCard TargetCard = CardPanelManager.Instance.m_TargetObjectList[indexTarget].GetComponent<BattleCard>();
        // Both sides would drop to 0 or less: the side that takes more damage loses. If the target
        // takes at least as much as this card, the attack succeeds and this card keeps minimal HP;
        // otherwise the target keeps minimal HP and a counter follows.
        if (m_CardInfo.HP - Damage <= 0f && TargetCard.m_CardInfo.HP - TargetCard.Damage <= 0f) {
          // Hp 체크
          if (TargetCard.Damage >= Damage && !bAlreadySuccess) {
            bAlreadySuccess = true;
            bCounter = true;
            LeaderTarget = TargetCard;
            // Damage is rewritten so that this card ends with a small positive HP after
            // DecreaseHPByDamage.
            SetMinimumHPFromGreat();
          } else if (!bAlreadySuccess) {
            // Hp가 적어 카운터 당한다.
            bAlreadySuccess = true;
            BattlePlayManager.Instance.CounterByAttackSteal = true;
            // The target is left with minimal HP instead of this card, and CounterByAttackSteal
            // sends the flow to a counter presentation.
            TargetCard.SetMinimumHPFromGreat();
          }
        } else if (!bAlreadySuccess && TargetCard.m_CardInfo.HP - TargetCard.Damage <= 0f) {
          // Only the target would fall: a plain success without the great flag.
          bCounter = true;
          LeaderTarget = TargetCard;
        } else if (!bAlreadySuccess && m_CardInfo.HP - Damage <= 0f) {
          // 상대 성공, 내가 실패했으니 Counter
          BattlePlayManager.Instance.CounterByAttackSteal = true;
        }
      }

      // Great is set only when a double knockout case was found.
      SWFPanelManager.Instance.m_bGreat = bAlreadySuccess;

      // CounterByAttackSteal is not reset in this method, so a value already set on
      // BattlePlayManager also takes this branch, ahead of success.
      if (BattlePlayManager.Instance.CounterByAttackSteal) {
        BattlePanelManager.Instance.ShowSpeicalCounterByAttackSteal();
      } else if (bCounter) {
        BattlePlayManager.Instance.AttackSuccess = true;
        // On success the leader is the target that decided the result, and the successful-attack
        // passives of this card fire.
        BattlePanelManager.Instance.ShowSpecialAttackDefense(LeaderTarget);
        // 조건 없는 액티브 액티브 조건(성공 공격시)
        BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_SuccessAttack);
      } else {
        BattlePanelManager.Instance.ShowNormalAttack(null);
        BackBarPanelManager.Instance.DisableAllCommandBG();
      }

      // Points come from the total damage dealt to targets, regardless of outcome.
      m_CardInfo.Point = BattlePlayManager.Instance.GetAttackPoint(UserDamage);
    }

    // 명령패널에서 선택한 카드에 의해 Linepush된 카드 초기화
    m_CardInfo.MustInitIncATKByPass = true;
    // MustInitIncATKByPass makes EndBackToOrigin zero the stored pass bonus once this card returns
    // home, and the skill-pass flag is dropped now.
    m_CardInfo.IncATKBySkillPass = false;
    CardPanelManager.Instance.InitAttackCardCriticalATK();
    // On a successful attack, a card whose side is not at MF keeps its line-push state; in every
    // other case it is cleared.
    InitLinePushCard(bCounter, m_Owner.m_CurrentPosition);
    m_CardInfo.ActionStatus = ACTIONSTATUS.NONE;

    // Clears the one-more-action grant if this command consumed it.
    BaseCommandClickEnd();
  }
  // 커맨드 : 패스 및 롱패스. 롱패스는 골키퍼일때만
  public void PassBtnClick() {
    // Pass from the command panel. It spends ATB, gives the owner 20 SP, fires pass timing skills,
    // picks the highest-ATB teammate as receiver, stores the pass power on that receiver and
    // starts the ball move; ATB restarts in EndBallPass or, with no receiver, at zoom-out.
    Debug.Log("PassBtnClick");
    BaseCommandClick();

    m_CardInfo.ActionStatus = ACTIONSTATUS.PASS;
    m_CardInfo.RemoveOneMoreAction();
    // ATB is spent before the receiver search, so this card's own ATB is already reset when
    // GetHighestATBCard looks at its side.
    m_CardInfo.InitATB();
    UpdateATB();

    // SP 증가
    m_Owner.BattleSpirits += 20;

    // 조건 없는 액티브 액티브 조건(소유자)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Pass)) {
      // Pass-owner passives, pass effect counts and any-action passives, in that order, before the
      // receiver is chosen.
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Pass);
    }
    // EffectCount 스킬 ProcSkill
    if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(m_CardInfo, eSKCONDITION.SK_Con_Pass)) {
      BattleSkillManager.Instance.ProcActiveSkillEffectCount(m_CardInfo, eSKCONDITION.SK_Con_Pass);
    }

    // 조건 없는 액티브 액티브 조건(행동)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction);
    }

    // Receiver is picked by CardPanelManager from the owner's cards, given this card; a null
    // result skips the ball move.
    BattleCard ReceiveCard = CardPanelManager.Instance.GetHighestATBCard(m_Owner, this);
    if (ReceiveCard != null) {
      BattlePlayManager.Instance.PassReceiveCard = ReceiveCard;
      // Ball flight calls EndBallMoveCardToCardByPass when it reaches the receiver and EndBallPass
      // after, which gives ATB and the ball to the receiver.
      CardPanelManager.Instance.SetBallMove(this, ReceiveCard, EndBallMoveCardToCardByPass, EndBallPass);

      // 주인공의 패스 능력치를 받는 패서의 패스력을 암기 합니다.
      BattleCard PasserCard = this;
      // Pass power is worked out on the receiver's rates. For example PASS 100, TEC 80,
      // ATK-by-pass rate 0.2, TEC rate 0.1 and pass-effect rate 0.5 give 100 + 20 + 8 + 50 = 178.
      BattleCard ReceiveMemCard = BattlePlayManager.Instance.PassReceiveCard;
      int IncPassPower = PasserCard.m_CardInfo.PASS;
      int IncPassPowerByPass = (int) (PasserCard.m_CardInfo.PASS * ReceiveMemCard.m_CardInfo.IncATKByRateATKByPass);
      int IncTecPowerByPass = (int) (PasserCard.m_CardInfo.TEC * ReceiveMemCard.m_CardInfo.IncATKByRateTECByPass);
      // Pass-effect bonus uses the base PASS value, since it is read before the other bonuses are
      // added.
      int IncPassPowerByPassEffect = (int) (IncPassPower * ReceiveMemCard.m_CardInfo.RateByPassEffect);
      IncPassPower += IncPassPowerByPass;
      IncPassPower += IncTecPowerByPass;
      IncPassPower += IncPassPowerByPassEffect;
      // Stored for the receiver's next action; EndBallPass shows it next to the ATB gain.
      ReceiveMemCard.m_CardInfo.IncATKByPass = IncPassPower;
    }

    SetActionOrderEnd();
    m_EnableEffect.gameObject.SetActive(false);
    // The pass flag keeps PassAfterLineAction from being set for a line-pushed passer.
    InitLinePushCard(false, m_Owner.m_CurrentPosition, true);

    BackBarPanelManager.Instance.DisableAllCommandBG();
    CardPanelManager.Instance.TargetListBackToOrigin();
    CardPanelManager.Instance.MoveOutCardsBackToOrigin();
    // Points are based on this card's pass ATK bonus as BattlePlayManager reports it.
    m_CardInfo.Point = BattlePlayManager.Instance.GetPassPoint(BattlePlayManager.Instance.GetIncATKByPass(m_CardInfo));
    // With a receiver, ATB restarts later in EndBallPass; without one the zoom-out callback
    // restarts it.
    if (ReceiveCard != null) {
      BattleSceneManager.Instance.NormalZoomOut(null);
    } else {
      BattleSceneManager.Instance.NormalZoomOut(BattleSceneManager.Instance.ReStartATB);
    }

    m_CardInfo.MustInitIncATKByPass = true;
    m_CardInfo.IncATKBySkillPass = false;
    m_CardInfo.ActionStatus = ACTIONSTATUS.NONE;
    BaseCommandClickEnd();
  }

  /// <summary>
  /// Auto-play pass. Unlike PassBtnClick it does not spend ATB, zoom or send cards back home, marks
  /// the receiver with IncATKBySkillPass and restarts ATB at once when no receiver is found.
  /// </summary>
  public void AutoPlayPassBtnClick(BattleCard ReceiveCard) {
    Debug.Log("AutoPlayPassBtnClick");
    // Falls back to a skill-based target pick when none is given. A null result skips the ball
    // move and restarts ATB.
    if (ReceiveCard == null) {
      ReceiveCard = CardPanelManager.Instance.GetValidActivePassSkillTargetCard(m_Owner, this);
    }
    m_CardInfo.ActionStatus = ACTIONSTATUS.PASS;
    m_CardInfo.RemoveOneMoreAction();

    // SP 증가
    m_Owner.BattleSpirits += 20;

    // 조건 없는 액티브 액티브 조건(소유자)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Pass)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Pass);
    }
    // EffectCount 스킬 ProcSkill
    if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(m_CardInfo, eSKCONDITION.SK_Con_Pass)) {
      BattleSkillManager.Instance.ProcActiveSkillEffectCount(m_CardInfo, eSKCONDITION.SK_Con_Pass);
    }

    // 조건 없는 액티브 액티브 조건(행동)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction);
    }

    // Same receiver setup as the manual pass, plus the skill-pass mark on the receiver.
    if (ReceiveCard != null) {
      BattlePlayManager.Instance.PassReceiveCard = ReceiveCard;
      BattlePlayManager.Instance.PassReceiveCard.m_CardInfo.IncATKBySkillPass = true;
      CardPanelManager.Instance.SetBallMove(this, ReceiveCard, EndBallMoveCardToCardByPass, EndBallPass);

      // 주인공의 패스 능력치를 받는 패서의 패스력을 암기 합니다.
      BattleCard PasserCard = this;
      BattleCard ReceiveMemCard = BattlePlayManager.Instance.PassReceiveCard;
      int IncPassPower = PasserCard.m_CardInfo.PASS;
      int IncPassPowerByPass = (int) (PasserCard.m_CardInfo.PASS * ReceiveMemCard.m_CardInfo.IncATKByRateATKByPass);
      int IncTecPowerByPass = (int) (PasserCard.m_CardInfo.TEC * ReceiveMemCard.m_CardInfo.IncATKByRateTECByPass);
      int IncPassPowerByPassEffect = (int) (IncPassPower * ReceiveMemCard.m_CardInfo.RateByPassEffect);
      IncPassPower += IncPassPowerByPass;
      IncPassPower += IncTecPowerByPass;
      IncPassPower += IncPassPowerByPassEffect;
      ReceiveMemCard.m_CardInfo.IncATKByPass = IncPassPower;
    } else {
      // Without a receiver ATB restarts immediately, since no ball move will do it.
      BattleSceneManager.Instance.ReStartATB(null);
    }
    m_CardInfo.Point = BattlePlayManager.Instance.GetPassPoint(BattlePlayManager.Instance.GetIncATKByPass(m_CardInfo));
    
    m_CardInfo.MustInitIncATKByPass = true;
    m_CardInfo.IncATKBySkillPass = false;
    m_CardInfo.ActionStatus = ACTIONSTATUS.NONE;
    BaseCommandClickEnd();
  }

  // 커맨드 : 슬릭
  public void StealBtnClick() {
    // Steal from the command panel: spends ATB, registers attacker and leader for the presentation
    // and hands off to ExecuteSteal.
    Debug.Log("StealBtnClick");
    BaseCommandClick();

    SWFPanelManager.Instance.m_bGreat = false;

    m_CardInfo.ActionStatus = ACTIONSTATUS.STEAL;
    m_CardInfo.RemoveOneMoreAction();
    m_CardInfo.InitATB();
    UpdateATB();

    // 대상 리더 체크
    BattleCard LeaderCard = CardPanelManager.Instance.GetTargetListLeaderCard();
    BattlePanelManager.Instance.SetAttackAndTargetLeader(this, LeaderCard);

    // ActionStatus stays STEAL until ExecuteSteal resets it.
    ExecuteSteal();
  }

  /// <summary>
  /// Auto-play steal: skips BaseCommandClick and the ATB reset and hides the command panel before
  /// the shared steal flow.
  /// </summary>
  public void AutoPlayStealBtnClick() {
    Debug.Log("AutoPlayStealBtnClick");
    SWFPanelManager.Instance.m_bGreat = false;
    CommandPanelManager.Instance.HideCommand();
    m_CardInfo.ActionStatus = ACTIONSTATUS.STEAL;
    m_CardInfo.RemoveOneMoreAction();

    // 대상 리더 체크
    BattleCard LeaderCard = CardPanelManager.Instance.GetTargetListLeaderCard();
    BattlePanelManager.Instance.SetAttackAndTargetLeader(this, LeaderCard);

    ExecuteSteal();
  }

  /// <summary>
  /// Resolves a steal against the target list in the same steps as ExecuteAttack, with the roles of
  /// SetCounter swapped. A counter also flags the line move, success is recorded as a defense and
  /// hands the ball over, and there is no ATB bonus per target. The line-push state is always
  /// cleared afterwards.
  /// </summary>
  private void ExecuteSteal() {
    // 조건 없는 액티브 액티브 조건(소유자)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Steal)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Steal);
    }
    // EffectCount 스킬 ProcSkill
    if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(m_CardInfo, eSKCONDITION.SK_Con_Steal)) {
      BattleSkillManager.Instance.ProcActiveSkillEffectCount(m_CardInfo, eSKCONDITION.SK_Con_Steal);
    }

    CreateAboutAttackPassiveSkill();

    // 조건 없는 액티브 액티브 조건(행동)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction);
    }

    // 슬릭스탠 체크
    BattleCard LeaderCard = CardPanelManager.Instance.GetTargetListLeaderCard();
    // Leader is passed first and this card second, the reverse of ExecuteAttack.
    BattlePlayManager.Instance.SetCounter(LeaderCard, this);

    if (BattlePlayManager.Instance.CounterAttack) {
      // 카운터 슬릭스탠 연출
      BattlePanelManager.Instance.ShowSpecialCounterAttack(false);
      // A counter to a steal also marks the following line move as caused by it.
      BattlePlayManager.Instance.CounterByStealForLineMove = true;
    } else {
      bool bUserElement = false;
      bool bCheckElement = false;
      int UserDamage = 0;
      int TargetDamage = 0;
      // Ends true when some target would drop to 0 HP or less.
      bool bSuccess = false;
      BattleCard LeaderTarget = null;

      m_CardInfo.InflictDamage = 0;
      // Criticals are rolled in both directions before the loop, as in ExecuteAttack.
      SetCreateCritical(true);

      // 데미지 산출
      // Target의 개수만큼 Target의 ATK Setting
      for (int indexTarget = 0; indexTarget < CardPanelManager.Instance.m_TargetObjectList.Count; indexTarget++) {
        BattleCard TargetCard = CardPanelManager.Instance.m_TargetObjectList[indexTarget].GetComponent<BattleCard>();
        if (BattleSkillManager.Instance.IsHavePassiveSkill(TargetCard.m_CardInfo, eSKCONDITION.SK_Con_AttackedBySteal)) {
          BattleSkillManager.Instance.CreateTimingPassiveSkill(TargetCard.m_CardInfo, eSKCONDITION.SK_Con_AttackedBySteal);
        }
        // Each target adds the steal damage it receives to its own Damage, split by the target
        // count.
        TargetCard.SetStealDamage(this, TargetCard, CardPanelManager.Instance.m_TargetObjectList.Count);
        eRESULT_ELEMENT ResultElement = BattlePlayManager.Instance.GetResultElement
            (m_CardInfo.data.CharInfo.Ch_Element, TargetCard.m_CardInfo.data.CharInfo.Ch_Element);
        if (ResultElement == eRESULT_ELEMENT.WIN && !bUserElement) {
          bUserElement = true;
          BattleLogManager.Instance.CreateLog(null, m_Owner, eBATTLELOG.LOG_ElementBonus);
        }
        ResultElement = BattlePlayManager.Instance.GetResultElement
            (TargetCard.m_CardInfo.data.CharInfo.Ch_Element, m_CardInfo.data.CharInfo.Ch_Element);
        if (ResultElement == eRESULT_ELEMENT.WIN && !bCheckElement) {
          bCheckElement = true;
          BattleLogManager.Instance.CreateLog(null, TargetCard.m_Owner, eBATTLELOG.LOG_ElementBonus);
        }

        // 특수스킬에 의한 동적 데미지
        int TargetIndex = indexTarget;
        int DamageBefore = Damage;
        // Counter damage from each target is added to this card's Damage through SetDamageByAttack
        // with a count of 1, using the critical rolled for that target index.
        SetDamageByAttack(this, TargetCard, 1, TargetIndex);

        UserDamage += TargetCard.Damage;
        TargetDamage += Damage;

        TargetCard.m_CardInfo.InflictDamage = 0;
        m_CardInfo.InflictDamage += TargetCard.Damage;
        TargetCard.m_CardInfo.InflictDamage += Damage - DamageBefore;
      }

      // 슬릭스탠 조건 체크
      bool bAlreadySuccess = false;
      for (int indexTarget = 0; indexTarget < CardPanelManager.Instance.m_TargetObjectList.Count; indexTarget++) {
        BattleCard TargetCard = CardPanelManager.Instance.m_TargetObjectList[indexTarget].GetComponent<BattleCard>();
        // Outcome uses the same HP comparison and first-knockout lock as ExecuteAttack.
        if (m_CardInfo.HP - Damage <= 0f && TargetCard.m_CardInfo.HP - TargetCard.Damage <= 0f) {
          // Hp 체크
          if (TargetCard.Damage >= Damage && !bAlreadySuccess) {
            bAlreadySuccess = true;
            bSuccess = true;
            LeaderTarget = TargetCard;
            SetMinimumHPFromGreat();
          } else if (!bAlreadySuccess) {
            // Hp가 적어 카운터 당한다.
            bAlreadySuccess = true;
            BattlePlayManager.Instance.CounterByAttackSteal = true;
            TargetCard.SetMinimumHPFromGreat();
          }
        } else if (!bAlreadySuccess && TargetCard.m_CardInfo.HP - TargetCard.Damage <= 0f) {
          bSuccess = true;
          LeaderTarget = TargetCard;
        } else if (!bAlreadySuccess && m_CardInfo.HP - Damage <= 0f) {
          // 상대 성공, 내가 실패했으니 Counter
          BattlePlayManager.Instance.CounterByAttackSteal = true;
        }
      }

      SWFPanelManager.Instance.m_bGreat = bAlreadySuccess;

      if (BattlePlayManager.Instance.CounterByAttackSteal) {
        BattlePanelManager.Instance.ShowSpeicalCounterByAttackSteal();
      } else if (bSuccess) {
        // A successful steal is recorded as DefenseSuccess rather than AttackSuccess.
        BattlePlayManager.Instance.DefenseSuccess = true;
        BattlePanelManager.Instance.ShowSpecialAttackDefense(LeaderTarget);
        // 조건 없는 액티브 액티브 조건(성공 공격시)
        BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_SuccessAttack);
        // Ball goes to BattlePlayManager.AttackCard, and that card's ball-own animation is turned
        // off.
        BattlePlayManager.Instance.SetBallOwner(BattlePlayManager.Instance.AttackCard);
        BattlePlayManager.Instance.AttackCard.EnableBallOwnAnim(false);
      } else {
        BattlePanelManager.Instance.ShowNormalAttack(null);
        BackBarPanelManager.Instance.DisableAllCommandBG();
      }

      // Points come from total damage dealt, scaled by BattlePlayManager's steal rule.
      m_CardInfo.Point = BattlePlayManager.Instance.GetStealPoint(UserDamage);
    }

    // 명령패널에서 선택한 카드에 의해 Linepush된 카드 초기화
    m_CardInfo.MustInitIncATKByPass = true;
    m_CardInfo.IncATKBySkillPass = false;
    // Line-push is cleared unconditionally, unlike the attack path.
    InitLinePushCard(false, m_Owner.m_CurrentPosition);

    m_CardInfo.ActionStatus = ACTIONSTATUS.NONE;

    BaseCommandClickEnd();
  }

  /// <summary>
  /// Fires the timing skills tied to an attack exchange. The attacker's to-me and to-you passives
  /// run only if its attack passives are valid, then its plain attack passives and effect counts.
  /// After that, for each target, its attacked passives run with a receiver list of itself or the
  /// attacker, followed by its attacked effect counts.
  /// </summary>
  private void CreateAboutAttackPassiveSkill() {
    if (BattleSkillManager.Instance.IsValidAtAttackPassiveSkill(m_CardInfo)) {
      // One list object is reused; it is cleared before each call and given the receivers for that
      // condition.
      List<Card> VaildReceiverList = new List<Card>();
      // Attack효과(공격하는 카드)
      if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAttackToMe)) {
        VaildReceiverList.Clear();
        VaildReceiverList.Add(m_CardInfo);
        // To-me attack passives list only this card as receiver.
        BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, VaildReceiverList, eSKCONDITION.SK_Con_AtAttackToMe, true);
      }
      if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAttackToYou)) {
        VaildReceiverList.Clear();
        for (int indexTarget = 0; indexTarget < CardPanelManager.Instance.m_TargetObjectList.Count; indexTarget++) {
          BattleCard TargetCard = CardPanelManager.Instance.m_TargetObjectList[indexTarget].GetComponent<BattleCard>();
          VaildReceiverList.Add(TargetCard.m_CardInfo);
        }
        // To-you attack passives list every card in the target list as receivers, in list order.
        BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, VaildReceiverList, eSKCONDITION.SK_Con_AtAttackToYou, true);
      }
    }

    // 조건 없는 액티브 액티브 조건(어택하는 사람)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAttack)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAttack);
    }
    

    if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAttackToMe)) {
      BattleSkillManager.Instance.ProcActiveSkillEffectCount(m_CardInfo, eSKCONDITION.SK_Con_AtAttackToMe);
    }
    if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAttackToYou)) {
      BattleSkillManager.Instance.ProcActiveSkillEffectCount(m_CardInfo, eSKCONDITION.SK_Con_AtAttackToYou);
    }

    // Each target is checked on its own, so targets whose attacked passives are not valid still
    // get their plain attacked passives and effect counts.
    for (int indexTarget = 0; indexTarget < CardPanelManager.Instance.m_TargetObjectList.Count; indexTarget++) {
      Card TargetCard = CardPanelManager.Instance.m_TargetObjectList[indexTarget].GetComponent<BattleCard>().m_CardInfo;

      // Attacked효과(공격받는 카드)
      if (BattleSkillManager.Instance.IsValidAtAttackedPassiveSkill(TargetCard)) {
        // Receiver list for a target's attacked passives is that target for to-me and the attacker
        // for to-you.
        List<Card> VaildReceiverList = new List<Card>();
        if (BattleSkillManager.Instance.IsHavePassiveSkill(TargetCard, eSKCONDITION.SK_Con_AtAttackedToMe)) {
          VaildReceiverList.Clear();
          VaildReceiverList.Add(TargetCard);
          BattleSkillManager.Instance.CreateTimingPassiveSkill(TargetCard, VaildReceiverList, eSKCONDITION.SK_Con_AtAttackedToMe, false);
        }
        if (BattleSkillManager.Instance.IsHavePassiveSkill(TargetCard, eSKCONDITION.SK_Con_AtAttackedToYou)) {
          VaildReceiverList.Clear();
          VaildReceiverList.Add(m_CardInfo);
          BattleSkillManager.Instance.CreateTimingPassiveSkill(TargetCard, VaildReceiverList, eSKCONDITION.SK_Con_AtAttackedToYou, false);
        }
      }
      // 조건 없는 액티브 액티브 조건(어택받는 사람)
      if (BattleSkillManager.Instance.IsHavePassiveSkill(TargetCard, eSKCONDITION.SK_Con_AtAttacked)) {
        BattleSkillManager.Instance.CreateTimingPassiveSkill(TargetCard, eSKCONDITION.SK_Con_AtAttacked);
      }

      if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(TargetCard, eSKCONDITION.SK_Con_AtAttackedToMe)) {
        BattleSkillManager.Instance.ProcActiveSkillEffectCount(TargetCard, eSKCONDITION.SK_Con_AtAttackedToMe);
      }
      if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(TargetCard, eSKCONDITION.SK_Con_AtAttackedToYou)) {
        BattleSkillManager.Instance.ProcActiveSkillEffectCount(TargetCard, eSKCONDITION.SK_Con_AtAttackedToYou);
      }
    }
  }

  // 커맨드 : 블락킹
  public void BlockBtnClick() {
    // Block: the ball owner's ATB is lowered before this card's ATB is reset, block and any-action
    // passives fire, all cards go home, and zoom-out restarts ATB. Status is then set to NONE
    // outright, which also drops the ACTIONEND bit set a moment before.
    Debug.Log("BlockBtnClick");
    BaseCommandClick();

    m_CardInfo.ActionStatus = ACTIONSTATUS.BLOCK;
    m_CardInfo.RemoveOneMoreAction();
    // CardPanelManager applies the block's ATB cut to the current ball owner.
    CardPanelManager.Instance.SetDecBallOwnCardATBByBlock(this);
    m_CardInfo.InitATB();
    UpdateATB();

    // 조건 없는 액티브 액티브 조건(소유자)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtBlock)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtBlock);
    }
    // 조건 없는 액티브 액티브 조건(행동)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction);
    }

    // Action end disables input; the return tweens and zoom-out follow.
    SetActionOrderEnd();
    BackToOrigin();
    BackBarPanelManager.Instance.DisableAllCommandBG();
    CardPanelManager.Instance.TargetListBackToOrigin();
    CardPanelManager.Instance.MoveOutCardsBackToOrigin();
    BattleSceneManager.Instance.NormalZoomOut(BattleSceneManager.Instance.ReStartATB);
    // 명령패널에서 선택한 카드에 의해 Linepush된 카드 초기화
    InitLinePushCard(false, m_Owner.m_CurrentPosition);

    m_CardInfo.ActionStatus = ACTIONSTATUS.NONE;
    // Assigning NONE clears every status bit at once, not just the action ones.
    m_CardInfo.m_Status = CARDSTATUS.NONE;
    BaseCommandClickEnd();
  }
  // 커맨드 : 스킬
  public void SkillBtnClick() {

    // Skill command. For the user player with auto off, a skill info popup opens with
    // ActiveSkillOkBtnClick as its confirm callback; auto mode and the rival's cards run the skill
    // at once.
    Skill SkillData = DBManager.Instance.GetSkill(m_CardInfo.data.CharInfo.Skill_Main_ID);
    if (m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) {
      if (BattleAutoAIManager.Instance.m_EnableAuto) {
        ActiveSkillOkBtnClick();
      } else {
        PopupPanelManager.Instance.ShowSkillInfoUsePopup();
        SkillInfoPopupBehaviour SkillInfo = PopupPanelManager.Instance.TransformSkillInfoUse.GetComponent<SkillInfoPopupBehaviour>();
        // Main skill level is narrowed to a byte for the popup; the card data is passed for
        // display.
        SkillInfo.Open(SkillData, (byte)m_CardInfo.data.MainSkLv, m_CardInfo.data.Lv, null, ActiveSkillOkBtnClick, true, false, null, null, m_CardInfo);
      }
    } else {
      ActiveSkillOkBtnClick();
    }
  }
  // 커맨드 : 슛팅
  public void ShootBtnClick() {
    // Shoot from the command panel. ATB is spent, shoot skills fire, and SetCounter runs in shoot
    // mode with the leader target; with no leader the enemy keeper becomes the target of
    // ExecuteShootSuccess.
    Debug.Log("ShootBtnClick");
    BaseCommandClick();

    m_CardInfo.ActionStatus = ACTIONSTATUS.SHOOT;
    m_CardInfo.RemoveOneMoreAction();
    m_CardInfo.InitATB();
    UpdateATB();

    // 조건 없는 액티브 액티브 조건(소유자)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Shoot)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Shoot);
    }
    // EffectCount 스킬 ProcSkill
    if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(m_CardInfo, eSKCONDITION.SK_Con_Shoot)) {
      BattleSkillManager.Instance.ProcActiveSkillEffectCount(m_CardInfo, eSKCONDITION.SK_Con_Shoot);
    }

    // Enemy of the side holding the ball; its keeper stands in when there is no leader.
    User TargetUser = BattlePlayManager.Instance.GetEnemyUser(BattlePlayManager.Instance.BallOwnCard.m_Owner);

    BattleCard LeaderCard = CardPanelManager.Instance.GetTargetListLeaderCard();
    // SetCounter receives the leader before the keeper fallback, so it can see null.
    BattlePlayManager.Instance.SetCounter(this, LeaderCard, true);
    if (LeaderCard == null) {
      LeaderCard = CardPanelManager.Instance.GetGKBattleCard(TargetUser);
    }
    ExecuteShootSuccess(LeaderCard);

    m_CardInfo.ActionStatus = ACTIONSTATUS.NONE;
  }

  /// <summary>
  /// Auto-play shoot: same steps as the command shoot but without BaseCommandClick, hiding the
  /// command panel first.
  /// </summary>
  public void AutoPlayShootBtnClick() {
    Debug.Log("AutoPlayShootBtnClick");
    CommandPanelManager.Instance.HideCommand();
    m_CardInfo.ActionStatus = ACTIONSTATUS.SHOOT;
    m_CardInfo.RemoveOneMoreAction();
    m_CardInfo.InitATB();
    UpdateATB();

    // 조건 없는 액티브 액티브 조건(소유자)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Shoot)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Shoot);
    }
    // EffectCount 스킬 ProcSkill
    if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(m_CardInfo, eSKCONDITION.SK_Con_Shoot)) {
      BattleSkillManager.Instance.ProcActiveSkillEffectCount(m_CardInfo, eSKCONDITION.SK_Con_Shoot);
    }

    User TargetUser = BattlePlayManager.Instance.GetEnemyUser(BattlePlayManager.Instance.BallOwnCard.m_Owner);

    BattleCard LeaderCard = CardPanelManager.Instance.GetTargetListLeaderCard();
    BattlePlayManager.Instance.SetCounter(this, LeaderCard, true);
    if (LeaderCard == null) {
      LeaderCard = CardPanelManager.Instance.GetGKBattleCard(TargetUser);
    }
    ExecuteShootSuccess(LeaderCard);
    m_CardInfo.ActionStatus = ACTIONSTATUS.NONE;
  }

  /// <summary>
  /// Shoot started by a skill. It does not reorder priority, spend ATB or hide the command panel;
  /// otherwise it matches the other shoot entry points.
  /// </summary>
  public void PlayShootBtnClickBySkill() {
    Debug.Log("PlayShootBtnClickBySkill");
    m_CardInfo.ActionStatus = ACTIONSTATUS.SHOOT;
    // 조건 없는 액티브 액티브 조건(소유자)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Shoot)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Shoot);
    }
    // EffectCount 스킬 ProcSkill
    if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(m_CardInfo, eSKCONDITION.SK_Con_Shoot)) {
      BattleSkillManager.Instance.ProcActiveSkillEffectCount(m_CardInfo, eSKCONDITION.SK_Con_Shoot);
    }

    User TargetUser = BattlePlayManager.Instance.GetEnemyUser(BattlePlayManager.Instance.BallOwnCard.m_Owner);

    BattleCard LeaderCard = CardPanelManager.Instance.GetTargetListLeaderCard();
    BattlePlayManager.Instance.SetCounter(this, LeaderCard, true);
    if (LeaderCard == null) {
      LeaderCard = CardPanelManager.Instance.GetGKBattleCard(TargetUser);
    }
    ExecuteShootSuccess(LeaderCard);

    m_CardInfo.ActionStatus = ACTIONSTATUS.NONE;
  }

  /// <summary>
  /// Resolves a shot. ShootSuccess is always set, while AttackSuccess, the goal, is set when a
  /// keeper target would drop to 0 HP or less, when the enemy keeper is already dead or blacked
  /// out, or when the target list is empty. Criticals are rolled only from the shooter, so no
  /// counter damage is worked out, and the shoot tween then continues the flow in
  /// CardPanelManager.EndShootMove.
  /// </summary>
  private void ExecuteShootSuccess(BattleCard TargetLeaderCard) {
    BattlePlayManager.Instance.ShootSuccess = true;
    m_CardInfo.ActionStatus = ACTIONSTATUS.SHOOT;
    m_CardInfo.RemoveOneMoreAction();

    // 조건 없는 액티브 액티브 조건(행동)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction);
    }

    CreateAboutAttackPassiveSkill();

    bool bUserElement = false;
    int UserDamage = 0;
    bool bSuccess = false;

    m_CardInfo.InflictDamage = 0;

    // False skips the targets' rolls, so this card's AttackedCriticalList stays empty for the
    // shot.
    SetCreateCritical(false);

    // 데미지 산출
    // Target의 개수만큼 Target의 ATK Setting
    for (int indexTarget = 0; indexTarget < CardPanelManager.Instance.m_TargetObjectList.Count; indexTarget++) {
      BattleCard TargetCard = CardPanelManager.Instance.m_TargetObjectList[indexTarget].GetComponent<BattleCard>();
      // Each target adds the shot damage it receives to its own Damage; keeper targets take 50%
      // more in SetShootDamage.
      TargetCard.SetShootDamage(this, TargetCard, CardPanelManager.Instance.m_TargetObjectList.Count);
      eRESULT_ELEMENT ResultElement = BattlePlayManager.Instance.GetResultElement
          (m_CardInfo.data.CharInfo.Ch_Element, TargetCard.m_CardInfo.data.CharInfo.Ch_Element);
      if (ResultElement == eRESULT_ELEMENT.WIN && !bUserElement) {
        bUserElement = true;
        BattleLogManager.Instance.CreateLog(null, m_Owner, eBATTLELOG.LOG_ElementBonus);
      }

      UserDamage += TargetCard.Damage;
      m_CardInfo.InflictDamage += TargetCard.Damage;
      // Only keeper targets count for a goal; field players in the list take damage but cannot
      // decide it.
      if (TargetCard.IsGK() && TargetCard.m_CardInfo.HP - TargetCard.Damage <= 0) {
        bSuccess = true;
      }
    }

    // Keeper check uses the formation keeper of the leader's owner, which is the enemy keeper when
    // the leader came from the list or from GetGKBattleCard.
    Card TargetCardInfo = TargetLeaderCard.m_Owner.GetFormationCard(eBATTLEPLAY_POSITION.POS_GK, 0);
    if (TargetCardInfo.IsDie() || TargetCardInfo.IsBlackOut() || CardPanelManager.Instance.m_TargetObjectList.Count == 0)
    {
      bSuccess = true;
    }
    
    BattlePlayManager.Instance.AttackSuccess = bSuccess;
    BattlePanelManager.Instance.SetAttackCardByShoot();
    BackBarPanelManager.Instance.DisableAllCommandBG();

    // Goal points replace shoot points when the shot scores, both based on total damage dealt.
    m_CardInfo.Point = BattlePlayManager.Instance.GetShootPoint(UserDamage);
    if (bSuccess) {
      m_CardInfo.Point = BattlePlayManager.Instance.GetGoalPoint(UserDamage);
    }

    // 명령패널에서 선택한 카드에 의해 Linepush된 카드 초기화
    CardPanelManager.Instance.InitAttackCardCriticalATK();
    // Animation continues the flow in CardPanelManager.EndShootMove once the wind-up tween ends.
    SetShootMove(CardPanelManager.Instance.EndShootMove);

    m_CardInfo.MustInitIncATKByPass = true;
    m_CardInfo.IncATKBySkillPass = false;
    m_CardInfo.ActionStatus = ACTIONSTATUS.NONE;
    BaseCommandClickEnd();
  }

  /// <summary>
  /// Auto-play middle shoot uses the command path unchanged, including BaseCommandClick.
  /// </summary>
  public void AutoPlayMiddleShootBtnClick() {
    Debug.Log("AutoPlayMiddleShootBtnClick");
    MiddleShootBtnClick();
  }

  // 커맨드 : 중거리슛
  public void MiddleShootBtnClick() {
    // Middle shoot: fires shoot skills, registers attacker and leader, falls back to the enemy
    // keeper when there is no leader, and resolves through ExecuteMiddleShootSuccess. It does not
    // call SetCounter and does not spend ATB here.
    Debug.Log("MiddleShootBtnClick");
    BaseCommandClick();

    m_CardInfo.ActionStatus = ACTIONSTATUS.SHOOT;
    // 조건 없는 액티브 액티브 조건(소유자)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Shoot)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Shoot);
    }
    // EffectCount 스킬 ProcSkill
    if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(m_CardInfo, eSKCONDITION.SK_Con_Shoot)) {
      BattleSkillManager.Instance.ProcActiveSkillEffectCount(m_CardInfo, eSKCONDITION.SK_Con_Shoot);
    }

    User TargetUser = BattlePlayManager.Instance.GetEnemyUser(BattlePlayManager.Instance.BallOwnCard.m_Owner);

    BattleCard LeaderCard = CardPanelManager.Instance.GetTargetListLeaderCard();
    
    BattlePanelManager.Instance.SetAttackAndTargetLeader(this, LeaderCard);
    if (LeaderCard == null) {
      LeaderCard = CardPanelManager.Instance.GetGKBattleCard(TargetUser);
    }
    ExecuteMiddleShootSuccess(LeaderCard);
  }

  /// <summary>
  /// Resolves a middle shot. It saves this card's position for the scene, appends a temporary copy
  /// of the enemy keeper to the target list and then follows the shot steps, ending in
  /// CardPanelManager.EndMiddleShootMove.
  /// </summary>
  private void ExecuteMiddleShootSuccess(BattleCard TargetLeaderCard) {
    BattlePlayManager.Instance.ShootSuccess = true;
    m_CardInfo.ActionStatus = ACTIONSTATUS.SHOOT;
    m_CardInfo.RemoveOneMoreAction();
    // Scene manager reads this position for the middle shot presentation.
    BattleSceneManager.Instance.MiddleShootCardPos = m_transform.localPosition;
    // Temporary keeper is added before the skill and damage loops, so it takes part in both.
    AddTempGKBattleCard(TargetLeaderCard);

    // Enemy of this card's owner; its formation keeper decides the automatic goal below.
    User EnemyUser = BattlePlayManager.Instance.GetEnemyUser(m_Owner);

    // 조건 없는 액티브 액티브 조건(행동)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction);
    }

    CreateAboutAttackPassiveSkill();

    bool bUserElement = false;
    int UserDamage = 0;
    bool bSuccess = false;

    m_CardInfo.InflictDamage = 0;

    // 데미지 산출
    // Target의 개수만큼 Target의 ATK Setting
    SetCreateCritical(false);
    for (int indexTarget = 0; indexTarget < CardPanelManager.Instance.m_TargetObjectList.Count; indexTarget++) {
      BattleCard TargetCard = CardPanelManager.Instance.m_TargetObjectList[indexTarget].GetComponent<BattleCard>();
      TargetCard.SetMiddleShootDamage(this, TargetCard, CardPanelManager.Instance.m_TargetObjectList.Count);
      eRESULT_ELEMENT ResultElement = BattlePlayManager.Instance.GetResultElement
          (m_CardInfo.data.CharInfo.Ch_Element, TargetCard.m_CardInfo.data.CharInfo.Ch_Element);
      if (ResultElement == eRESULT_ELEMENT.WIN && !bUserElement) {
        bUserElement = true;
        BattleLogManager.Instance.CreateLog(null, m_Owner, eBATTLELOG.LOG_ElementBonus);
      }

      UserDamage += TargetCard.Damage;
      m_CardInfo.InflictDamage += TargetCard.Damage;
      if (TargetCard.IsGK() && TargetCard.m_CardInfo.HP - TargetCard.Damage <= 0) {
        bSuccess = true;
      }
    }
    
    Card EnemyUserSubGK = EnemyUser.GetFormationCard(eBATTLEPLAY_POSITION.POS_GK, 0);
    // A dead or blacked-out enemy keeper scores regardless of damage.
    if (EnemyUserSubGK.IsDie() || EnemyUserSubGK.IsBlackOut() ||
        CardPanelManager.Instance.m_TargetObjectList.Count == 0) {
      bSuccess = true;
    }

    BattlePlayManager.Instance.AttackSuccess = bSuccess;
    BattlePanelManager.Instance.SetAttackCardByShoot();
    BackBarPanelManager.Instance.DisableAllCommandBG();

    m_CardInfo.Point = BattlePlayManager.Instance.GetShootPoint(UserDamage);
    if (bSuccess) {
      m_CardInfo.Point = BattlePlayManager.Instance.GetGoalPoint(UserDamage);
    }

    // 명령패널에서 선택한 카드에 의해 Linepush된 카드 초기화
    CardPanelManager.Instance.InitAttackCardCriticalATK();
    // Same wind-up as a shot, but ends in the middle-shoot handler.
    SetShootMove(CardPanelManager.Instance.EndMiddleShootMove);

    m_CardInfo.MustInitIncATKByPass = true;
    m_CardInfo.IncATKBySkillPass = false;
    m_CardInfo.ActionStatus = ACTIONSTATUS.NONE;
    BaseCommandClickEnd();
  }

  /// <summary>
  /// Puts a temporary keeper card into the target list. The owner comes from the leader card, or
  /// from this card's enemy when there is no leader. The temporary view is rebound to that owner's
  /// formation keeper with the GK flag through SetCardInfo, so any popups it showed before are
  /// destroyed.
  /// </summary>
  private void AddTempGKBattleCard(BattleCard GKTargetLeaderCard) {
    User TargetUser = null;
    if (GKTargetLeaderCard == null) {
      TargetUser = BattlePlayManager.Instance.GetEnemyUser(m_Owner);
    }
    else {
      TargetUser = GKTargetLeaderCard.m_Owner;
    }

    BattleCard TempCard = CardPanelManager.Instance.GetPlayerTempGKBattleCard(TargetUser);
    Card CopyData = TargetUser.GetFormationCard(eBATTLEPLAY_POSITION.POS_GK, 0);
    // SetCardInfo shows the temporary card and resets its overlays before it joins the list.
    TempCard.SetCardInfo(CopyData, TargetUser, true);
    CardPanelManager.Instance.m_TargetObjectList.Add(TempCard.gameObject);
  }

  // 커맨드 : 대기
  public void WaitBtnClick(bool bZoom = true, bool bDisableBG = true) {
    // Wait: CardPanelManager adjusts this card's ATB through SetHalfATBByWait instead of a full
    // reset, the action ends and cards go home. bZoom false skips the zoom-out and therefore its
    // ATB restart, leaving the restart to the caller.
    Debug.Log("WaitBtnClick");
    BaseCommandClick();

    m_CardInfo.ActionStatus = ACTIONSTATUS.WAIT;
    m_CardInfo.RemoveOneMoreAction();
    // ATB change for waiting is done by CardPanelManager before the action is closed.
    CardPanelManager.Instance.SetHalfATBByWait(this);
    SetActionOrderEnd();
    BackToOrigin();
    // 연속 명령에서는 호출 안한다.
    if (bDisableBG) {
      BackBarPanelManager.Instance.DisableAllCommandBG();
    }
    CardPanelManager.Instance.TargetListBackToOrigin();
    CardPanelManager.Instance.MoveOutCardsBackToOrigin();
    // The ATB restart is tied to the zoom-out callback, so callers that pass false must restart
    // ATB themselves.
    if (bZoom) {
      BattleSceneManager.Instance.NormalZoomOut(BattleSceneManager.Instance.ReStartATB);
    }
    // 명령패널에서 선택한 카드에 의해 Linepush된 카드 초기화
    InitLinePushCard(false, m_Owner.m_CurrentPosition);

    m_CardInfo.ActionStatus = ACTIONSTATUS.NONE;
    BaseCommandClickEnd();
  }
  // 커맨드 : 롱패스
  public void LongPassBtnClick() {
    // Long pass: ATB is spent, the attack critical ATK is reset, pass and any-action passives
    // fire, and the long pass tween ends in CardPanelManager.EndLongPassMove, which continues the
    // flow. No receiver is chosen here.
    Debug.Log("LongPassBtnClick");
    BaseCommandClick();

    m_CardInfo.ActionStatus = ACTIONSTATUS.LONGPASS;
    m_CardInfo.RemoveOneMoreAction();
    m_CardInfo.InitATB();
    UpdateATB();

    // Critical ATK of the attacking cards is cleared before the pass skills fire.
    CardPanelManager.Instance.InitAttackCardCriticalATK();

    // 조건 없는 액티브 액티브 조건(소유자)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Pass)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Pass);
    }
    // EffectCount 스킬 ProcSkill
    if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(m_CardInfo, eSKCONDITION.SK_Con_Pass)) {
      BattleSkillManager.Instance.ProcActiveSkillEffectCount(m_CardInfo, eSKCONDITION.SK_Con_Pass);
    }

    // 조건 없는 액티브 액티브 조건(행동)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction);
    }

    BackBarPanelManager.Instance.DisableAllCommandBG();
    // Same end callback for the manual and the auto path.
    SetLongPassMove(CardPanelManager.Instance.EndLongPassMove);

    m_CardInfo.ActionStatus = ACTIONSTATUS.NONE;
    BaseCommandClickEnd();
  }
  /// <summary>
  /// Auto-play long pass: no BaseCommandClick and no ATB reset; hides the command panel, then
  /// follows the manual order.
  /// </summary>
  public void AutoPlayLongPassBtnClick() {
    Debug.Log("AutoPlayLongPassBtnClick");
    CommandPanelManager.Instance.HideCommand();
    m_CardInfo.ActionStatus = ACTIONSTATUS.LONGPASS;
    m_CardInfo.RemoveOneMoreAction();

    BackBarPanelManager.Instance.DisableAllCommandBG();
    CardPanelManager.Instance.InitAttackCardCriticalATK();

    // 조건 없는 액티브 액티브 조건(소유자)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Pass)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_Pass);
    }
    // EffectCount 스킬 ProcSkill
    if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(m_CardInfo, eSKCONDITION.SK_Con_Pass)) {
      BattleSkillManager.Instance.ProcActiveSkillEffectCount(m_CardInfo, eSKCONDITION.SK_Con_Pass);
    }

    // 조건 없는 액티브 액티브 조건(행동)
    if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction)) {
      BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_AtAction);
    }
    
    SetLongPassMove(CardPanelManager.Instance.EndLongPassMove);

    m_CardInfo.ActionStatus = ACTIONSTATUS.NONE;
    BaseCommandClickEnd();
  }

  /// <summary>
  /// True only for a keeper on the side that holds the ball while that side is not at the MF
  /// position.
  /// </summary>
  public bool VaildLongPass() {
    if (m_Owner != BattlePlayManager.Instance.BallOwnCard.m_Owner) {
      return false;
    }
    if (IsGK() == false) {
      return false;
    }
    if (m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_MF) {
      return false;
    }
    return true;
  }

  // 킥 오프일 때
  // 커맨드 : 패스
  public void KickOffPassBtnClick() {
    // Kick-off pass. It pauses the intro's kick-off when that state component exists, gives the
    // ball side's CENTER card an ATB boost based on this card, shows the command background whose
    // end starts the match, hides the kick-off card and moves the ball by the kick-off rule.
    Debug.Log("KickOffPassBtnClick");
    BaseCommandClick();

    m_CardInfo.ActionStatus = ACTIONSTATUS.PASS;
    // BattleState_Intro is optional; without it there is no kick-off to pause.
    if (BattleSceneManager.Instance.GetComponent<BattleState_Intro>() != null) {
      BattleSceneManager.Instance.GetComponent<BattleState_Intro>().PlayPauseKickOff();
    }
    // Receiver is always the CENTER lane card of the side holding the ball.
    BattleCard TargetCard = CardPanelManager.Instance.GetBattleCard(BattlePlayManager.Instance.BallOwnCard.m_Owner, eDETAILPOS.CENTER);
    // ATB boost comes from this card's stats through GetIncAGByPass.
    TargetCard.m_CardInfo.IncATBByPass(BattlePlayManager.Instance.GetIncAGByPass(m_CardInfo));
    TargetCard.UpdateATB();
    // Background tween ends in EndKickOff, which zooms out and then switches the scene to
    // STATE_START.
    BackBarPanelManager.Instance.EnableCommandBG(BattlePlayManager.Instance.BallOwnCard.m_Owner, false,
                                                 BattlePlayManager.Instance.BallOwnCard.m_CardInfo.data.CharInfo.Ch_ID,
                                                 EndKickOff);

    // Kick-off card is hidden before ball ownership moves.
    CardPanelManager.Instance.HideKickOffCard(BattlePlayManager.Instance.BallOwnCard);
    BattlePlayManager.Instance.SetBallOwnerByKickOffPass();
    m_CardInfo.ActionStatus = ACTIONSTATUS.NONE;
    BaseCommandClickEnd();
  }

  /// <summary>
  /// After the background tween: hides the command card texture and zooms out, with
  /// EndKickOffZoomOut as the next step.
  /// </summary>
  private void EndKickOff(UITweener tween) {
    BackBarPanelManager.Instance.HideCommandCardTexture();
    BattleSceneManager.Instance.NormalZoomOut(EndKickOffZoomOut);
  }

  /// <summary>
  /// Last kick-off step: zoom effect off, battle state to STATE_START.
  /// </summary>
  private void EndKickOffZoomOut(UITweener tween) {
    BattlePanelManager.Instance.EnableZoomEffect(false);
    BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_START);
  }

  #endregion

  // 원위치로 이동(연출 X로 크기, 시작할 때 Z축값만 번경)
  public void BackToOrigin() {
    // Line-pushed cards slide off the board instead of returning. Only the return branch attaches
    // EndBackToOrigin, so remaining skill effects and the stored pass bonus are cleared only for
    // cards that actually go home.
    if (LinePush) {
      // Slide direction is down for the user player's cards and up for the rival's.
      float fMoveY = (m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) ? -c_fLinePushOutDistance : c_fLinePushOutDistance;
      Vector3 MovePos = transform.localPosition + Vector3.up * fMoveY;
      TweenPosition TweenPos = TweenPosition.Begin(gameObject, c_fMoveTime, MovePos);
      TweenPos.method = UITweener.Method.EaseInOut;
    } else {
      // Position and scale tween together over the same time; only the position tween carries the
      // callback.
      TweenPosition TweenPos = TweenPosition.Begin(gameObject, c_fAttackMoveTime, m_OriginPos);
      TweenPos.method = UITweener.Method.EaseInOut;
      // Cleanup runs when the card reaches home, not when the command ends.
      TweenPos.onFinished = EndBackToOrigin;
      TweenScale TweenScale = TweenScale.Begin(gameObject, c_fAttackMoveTime, m_OriginScale);
      TweenScale.method = UITweener.Method.EaseInOut;
    }
    // Skill-ready sparkle is hidden in both branches.
    m_EnableEffect.gameObject.SetActive(false);
  }

  /// <summary>
  /// Runs when the return tween ends: clears remaining skill effects and effect counts, and zeroes
  /// the stored pass bonus once if a command flagged it.
  /// </summary>
  private void EndBackToOrigin(UITweener tween) {
    if (m_CardInfo != null) {
      m_CardInfo.AllClearRemainSkillEffect();
      m_CardInfo.AllClearActiveSkillEffectCount();
      if (m_CardInfo.MustInitIncATKByPass) {
        m_CardInfo.MustInitIncATKByPass = false;
        m_CardInfo.IncATKByPass = 0;

      }
    }
  }

  /// <summary>
  /// Same slide-off as the line-push branch of BackToOrigin, without checking LinePush and without
  /// touching the skill sparkle.
  /// </summary>
  public void BackToOriginLinePush() {
    float fMoveY = (m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) ? -c_fLinePushOutDistance : c_fLinePushOutDistance;
    Vector3 MovePos = transform.localPosition + Vector3.up * fMoveY;
    TweenPosition TweenPos = TweenPosition.Begin(gameObject, c_fMoveTime, MovePos);
    TweenPos.method = UITweener.Method.EaseInOut;
  }

  /// <summary>
  /// Moves a card out of the way: X and Z are kept, Y is set to the fixed out position. For example
  /// a user card at (100, 50, -5) goes to (100, -500, -5).
  /// </summary>
  public void MoveOutTarget() {
    float fMoveY = (m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) ? c_fMoveOutPosY : -c_fMoveOutPosY;
    Vector3 MovePos = Vector3.right * m_transform.localPosition.x + Vector3.up * fMoveY +
                      Vector3.forward * m_transform.localPosition.z;
    TweenPosition TweenPos = TweenPosition.Begin(gameObject, c_fMoveOutTime, MovePos);
  }

  /// <summary>
  /// Marks the action as done with the ACTIONEND bit and turns input off.
  /// </summary>
  public void SetActionOrderEnd() {
    m_CardInfo.m_Status |= CARDSTATUS.ACTIONEND;
    m_BtnMsg.enabled = false;
    m_BtnMsgCollider.enabled = false;
  }

  /// <summary>
  /// Adds the TARGETEND bit; other bits stay.
  /// </summary>
  public void SetTargetEnd() {
    m_CardInfo.m_Status |= CARDSTATUS.TARGETEND;
  }
  #endregion

  #region Goal Keeper Guard

  /// <summary>
  /// Guard is allowed only with enough SP, a full skill ATB, a living card and an active skill
  /// whose activation condition holds for this card.
  /// </summary>
  public bool IsValidActiveGoalKeeperGuard() {
    if (!IsValidSkillSpirits()) {
      return false;
    }
    if (!m_CardInfo.IsValidSkillATB()) {
      return false;
    }
    if (m_CardInfo.IsDie()) {
      return false;
    }
    if (!BattleSkillManager.Instance.IsValidActiveCondition(m_CardInfo.data.ActiveSkill, this)) {
      return false;
    }
    return true;
  }

  /// <summary>
  /// Exposes the guard effect component so other code can drive its effects.
  /// </summary>
  public CActiveGoalKeeperGuard GetActiveGoalKeeperGuard() {
    return m_ActiveGoalKeeperGuard;
  }

  /// <summary>
  /// Offers the keeper guard after an enemy skill. The flag is cleared first, and only a card whose
  /// active skill has the keeper-guard condition goes on. The user's card without auto gets a
  /// clickable ready effect; an auto-controlled user card or a rival card rolls the probability
  /// and, on success, raises the guard at once.
  /// </summary>
  public void SetEnableActiveGoalKeeperGuard() {
    // Clearing through the property does not create a skill; only true does.
    GoalKeeperGuard = false;
    if (m_CardInfo.data.ActiveSkill == null) {
      return;
    }
    // Only the keeper-guard condition qualifies; any other active skill returns here.
    if (m_CardInfo.data.ActiveSkill.Sk_condition1 != (int)eSKCONDITION.SK_Con_ActiveKeeperGuard) {
      return;
    }
    if (GoalKeeperGuard) {
      return;
    }
    if (!BattleAutoAIManager.Instance.m_EnableAuto && m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) {
      m_BtnMsg.enabled = true;
      m_BtnMsgCollider.enabled = true;
      // UIButtonMessage calls the handler by this name, so renaming GoalKeeperGuardClick breaks
      // the click.
      m_BtnMsg.functionName = "GoalKeeperGuardClick";
      m_ActiveGoalKeeperGuard.SetGuardReadyEffect();
    } else if ((BattleAutoAIManager.Instance.m_EnableAuto && m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) || m_Owner == Singleton<BattleInfo>.Instance.RivalPlayer) {
      // Probability uses the main skill level; success creates the skill through the property
      // setter and shows the auto guard effect.
      if (BattleSkillManager.Instance.VaildGoalKeeperGuardProbability(m_CardInfo, m_CardInfo.data.MainSkLv)) {
        GoalKeeperGuard = true;
        m_ActiveGoalKeeperGuard.SetAutoGuardEffect();
      }
    }
  }

  /// <summary>
  /// Button handler for the guard: raising the flag creates the skill and spends SP, then input is
  /// turned off and the start effect plays.
  /// </summary>
  private void GoalKeeperGuardClick() {
    GoalKeeperGuard = true;
    SetDisableBattleCardBtnMsg();
    m_ActiveGoalKeeperGuard.SetGuardStartEffect();
  }

  /// <summary>
  /// Drops the guard flag, turns input off and stops the guard effect; it does not give back spent
  /// SP.
  /// </summary>
  public void InitGoalKeeperGuard() {
    GoalKeeperGuard = false;
    SetDisableBattleCardBtnMsg();
    m_ActiveGoalKeeperGuard.StopGoalKeeperGuard();
  }

  /// <summary>
  /// Creates the active skill first, then spends SP and resets skill ATB, so skill creation sees
  /// the values from before the spend.
  /// </summary>
  public void CreateBattleActiveSkillGoalKeeperGuard() {
    BattleSkillManager.Instance.CreateBattleActiveSkill(this, m_CardInfo.data.ActiveSkill, m_Owner);
    ConsumeSkillSpirits(m_CardInfo, m_CardInfo.data.ActiveSkill);
    m_CardInfo.InitSkillATB();
  }

  #endregion

  #region Battle Class UI SendMessage
  // Event

  private void OnPress(bool isPressed) {
    // NGUI press handler. Releasing closes an open battle card info popup; every later check only
    // returns early.
    if (!isPressed) {
      // Press Up
      if (PopupPanelManager.Instance.IsShowBattleCardInfo()) {
        // Press Up
        PopupPanelManager.Instance.TransformBattleCardInfo.gameObject.SetActive(false);
        return;
      }
    }

    // Presses are ignored while a tutorial instance exists.
    if (TutorialManager.CreateInstance) return;


    // Presses count only while ATB is stopped.
    if (!CardPanelManager.Instance.StopATB) return;

    if (CardPanelManager.Instance.SelectSkillTarget) {
      return; // skill select
    }

    if (BattleSceneManager.Instance.ShowGoalSWF) {
      return; // 골인 연출중이면
    }

    if (BattleSceneManager.Instance.m_CurrentBattleState == eSTATE_BATTLESCENE.STATE_STAGEEND) {
      return; // 경기 종료 연출중이면
    }

    // A keeper waiting for the guard click ignores the press here, because the button message
    // handles it.
    if (m_ActiveGoalKeeperGuard.IsReadyState()) {
      return;
    }
    
    if (isPressed && m_CardInfo == null) {
      return;
    }
  }


  #endregion

  #region Target
  /// <summary>
  /// Valid when the actor is in the same lane or a lane whose enum value differs by one. For
  /// example lanes 1 and 3 differ by 2 and fail, while 1 and 2 pass.
  /// </summary>
  public bool IsValidTarget(BattleCard ActionCard, int nProbability) {
    if (ActionCard.m_eDetailPos == m_eDetailPos) {
      return true;
    }

    // Lane distance is the absolute difference of the enum values, so the enum order must match
    // the board order.
    int Revision = Mathf.Abs((int) ActionCard.m_eDetailPos - (int) m_eDetailPos);
    if (Revision > 1) {
      return false;
    }
    return true;
  }

  /// <summary>
  /// Targetability is decided by the card data.
  /// </summary>
  public bool IsValidTarget() {
    if (!m_CardInfo.IsValidTarget()) {
      return false;
    } else {
      return true;
    }
  }

  /// <summary>
  /// True only for the exact same lane.
  /// </summary>
  public bool IsFindSamePosTarget(BattleCard ActionCard) {
    if (ActionCard.m_eDetailPos == m_eDetailPos) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// VALIDTARGET is a bit in m_Status; other bits are kept.
  /// </summary>
  public void SetEnableTarget() {
    m_CardInfo.m_Status |= CARDSTATUS.VALIDTARGET;
  }

  /// <summary>
  /// Tests the VALIDTARGET bit only.
  /// </summary>
  public bool IsEnableTarget() {
    if ((m_CardInfo.m_Status & CARDSTATUS.VALIDTARGET) == CARDSTATUS.VALIDTARGET) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Makes this card clickable as a target and shows the pulsing marker. A rewind still pending
  /// from an earlier cycle is cancelled, so it cannot hide the marker that is just being shown.
  /// </summary>
  public void SetEnableTargetEffect() {
    m_BtnMsg.enabled = true;
    m_BtnMsgCollider.enabled = true;
    m_BtnMsg.functionName = "TargetCardClick";

    // Invoke and IsInvoking use the method name as a string, so renaming RewindEnableTargetEffect
    // breaks this.
    if (IsInvoking("RewindEnableTargetEffect")) {
      CancelInvoke("RewindEnableTargetEffect");
    }

    // Show plays the marker, whose action was set to TargetEffect in SetCardInfo.
    m_SprAnimInstant.gameObject.SetActive(true);
    m_SprAnimInstant.Show();
  }

  // 스킬 활성화 연출 관련(롱패스, 피드백, 지휘)
  public void SetEnableSkillEffect() {
    // Sparkle only for the user player's cards, and only when the active skill can be used now.
    if (m_Owner != Singleton<BattleInfo>.Instance.UserPlayer) {
      // 소유자가 상대편이면
      return;
    }

    if (!IsValidActiveSkill()) {
      return;
    }

    m_EnableEffect.gameObject.SetActive(true);
  }

  /// <summary>
  /// Looks up the main skill by id rather than reading data.ActiveSkill, then requires enough SP, a
  /// full skill ATB and a met activation condition; a missing skill row returns false.
  /// </summary>
  public bool IsValidActiveSkill() {
    // Used by SetActionOrder, SetEnableSkillEffect and IsValidMiddleShootSkill.
    Skill SkillData = DBManager.Instance.GetSkill(m_CardInfo.data.CharInfo.Skill_Main_ID);
    if (SkillData == null) {
      return false;
    }

    if (!IsValidSkillSpirits()) {
      return false;
    }

    if (!m_CardInfo.IsValidSkillATB()) {
      return false;
    }

    if (!BattleSkillManager.Instance.IsValidActiveCondition(SkillData, this)) {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Full reverse of SetEnableTargetEffect: input off, handler name cleared, marker hidden, pending
  /// rewind cancelled.
  /// </summary>
  public void SetDisableTargetEffect() {
    m_BtnMsg.enabled = false;
    m_BtnMsgCollider.enabled = false;
    m_BtnMsg.functionName = string.Empty;
    m_SprAnimInstant.gameObject.SetActive(false);

    if (IsInvoking("RewindEnableTargetEffect")) {
      CancelInvoke("RewindEnableTargetEffect");
    }
  }

  /// <summary>
  /// Input off without touching the handler name or the marker.
  /// </summary>
  public void SetDisableBattleCardBtnMsg() {
    m_BtnMsg.enabled = false;
    m_BtnMsgCollider.enabled = false;
  }
  /// <summary>
  /// Clears the VALIDTARGET bit; with no card bound nothing happens.
  /// </summary>
  public void SetDisableTarget() {
    if (m_CardInfo != null) {
      m_CardInfo.m_Status &= ~CARDSTATUS.VALIDTARGET;
    }
  }
  /// <summary>
  /// Handler for a target click, reached through the button message or directly by the AI target
  /// pick in TargetSkillEndZoomOutAction. It acts only during skill target selection, then turns
  /// this card's input off.
  /// </summary>
  private void TargetCardClick(GameObject CardObject) {
    if (CardPanelManager.Instance.SelectSkillTarget) {
      SkillTargetSelectClick(CardObject);
    }
    m_BtnMsg.enabled = false;
    m_BtnMsgCollider.enabled = false;
  }

  /// <summary>
  /// Runs on the chosen target. The acting card is read from CardPanelManager, the skill is created
  /// with this card as its only receiver, and the skill effect starts. Target markers on both sides
  /// are cleared, the chosen card is recorded, and any auto-play passive tied to the skill runs for
  /// the actor.
  /// </summary>
  private void SkillTargetSelectClick(GameObject TargetObject) {
    BattleCard ActionCard = CardPanelManager.Instance.m_BattleActionCard;
    Skill SkillData = DBManager.Instance.GetSkill(ActionCard.m_CardInfo.data.CharInfo.Skill_Main_ID);
    List<Card> ReceiverList = new List<Card>();
    // The receiver list holds only this card's data.
    ReceiverList.Add(m_CardInfo);
    BattleSkillManager.Instance.CreateBattleActiveSkillTarget(ActionCard, SkillData, ActionCard.m_Owner, ReceiverList);
    SkillPanelManager.Instance.StartSkillEffect();

    // Target effects are cleared for both players before the selected card is stored.
    CardPanelManager.Instance.SetDisableTargetEffect(Singleton<BattleInfo>.Instance.UserPlayer);
    CardPanelManager.Instance.SetDisableTargetEffect(Singleton<BattleInfo>.Instance.RivalPlayer);
    CardPanelManager.Instance.SkillTargetCard = TargetObject.GetComponent<BattleCard>();

    // An auto-play passive linked to the skill runs right after selection, with the actor as its
    // source.
    SK_Con_Base AutoPlayPassiveSkill = BattleSkillManager.Instance.IsAutoPlayAfterActiveSkill(SkillData, ActionCard);
    if (AutoPlayPassiveSkill != null) {
      AutoPlayPassiveSkill.ExecuteAutoPlayByActiveSkill(ActionCard);
    }
    // The heal skill count is raised on this target card's owner.
    if (BattleSkillManager.Instance.IsActiveIncHPSkill(SkillData)) {
      m_Owner.ActiveIncHPSkillCount++;
    }
  }
  #endregion

  #region Battle Status
  /// <summary>
  /// Sets the HP display with no animation. Smooth bar components still on the main HP bar are
  /// removed first so they cannot overwrite the new value. Both bars are set at once, dead cards
  /// are marked dead with InitUpdateStatus and SetStatusGK as callbacks, and status and keeper
  /// overlays are refreshed.
  /// </summary>
  public void InitUpdateHP() {
    // Smooth HP Action Decrease Function 체크
    CSmoothDecreaseUISlider SClass = m_SliderHP.GetComponent<CSmoothDecreaseUISlider>();
    // Components left from an earlier animation are destroyed rather than finished.
    if (SClass != null) {
      Destroy(SClass);
    }

    // Smooth HP Action Increase Function 체크
    CSmoothIncreaseUISlider IClass = m_SliderHP.GetComponent<CSmoothIncreaseUISlider>();
    if (IClass != null) {
      Destroy(IClass);
    }

    // Main bar foreground may be hidden by the keeper red flash; it is shown again before the
    // flash check below.
    m_SliderHPSprite.gameObject.SetActive(true);

    // Sliced bar mapping is used because the foreground is sliced; 0 HP or less is forced to 0
    // because the mapping alone may not reach it.
    m_SliderHP.sliderValue = UIUtil.GetSlicedProgressBarValue(m_SliderHP.transform, m_fFullGageSize, m_CardInfo.HP, m_CardInfo.MaxHP);
    if (m_CardInfo.HP <= 0) {
      m_SliderHP.sliderValue = 0f;
    }
    // Red bar is snapped to the same value, so no delayed red strip shows.
    m_SliderHPRed.sliderValue = m_SliderHP.sliderValue;

    // Dead cards start the death handling; living cards reset their death tick.
    if (m_CardInfo.HP <= 0) {
      m_CardInfo.SetDead(InitUpdateStatus, SetStatusGK);
      m_CardInfo.InflictDamage = 0;
    } else {
      m_CardInfo.InitDeadTick();
    }

    // Label rounds up, so 12.1 HP shows as 13 and a living card never shows 0.
    m_LabelHP.text = ((int) Mathf.Ceil(m_CardInfo.HP)) + "";
    UpdateStatus();
    SetStatusGK();

    if (m_bIsGK) {
      SetHPRedFlash();
    }
  }


  /// <summary>
  /// Shows a HP change. The main bar jumps to the new value while the red bar slides from the old
  /// value for a lagging strip. A killing hit snaps the red bar and starts death handling instead.
  /// A floating number, in critical style when any critical applied, shows when bShowLabel is set
  /// and nDecHP is not 0.
  /// </summary>
  public void UpdateHP(int nDecHP = 0, bool bShowLabel = true, System.Action EndActionDecrease = null) {
    // Old main bar value, taken before the jump, is the start of the red bar slide.
    float SrcSliderValue = m_SliderHP.sliderValue;
    // Main bar jumps at once; 0 HP or less is forced to 0 as in InitUpdateHP.
    m_SliderHP.sliderValue = UIUtil.GetSlicedProgressBarValue(m_SliderHP.transform, m_fFullGageSize, m_CardInfo.HP, m_CardInfo.MaxHP);
    if (m_CardInfo.HP <= 0) {
      m_SliderHP.sliderValue = 0f;
    }

    // Death handling needs a nonzero nDecHP, so a refresh call with 0 at zero HP goes to the slide
    // branch instead.
    if (m_CardInfo.HP <= 0 && nDecHP != 0) {
      m_CardInfo.SetDead(InitUpdateStatus, SetStatusGK);
      m_SliderHPRed.sliderValue = m_SliderHP.sliderValue;
      SetStatusGK();

      m_CardInfo.InflictDamage = 0;
    }

    else {
      // Slide end is the new main bar value.
      float fDecValueEndPoint = m_SliderHP.sliderValue;
      // A new slide component is added to the red bar on each call; EndActionDecrease, when
      // passed, runs after it.
      CSmoothDecreaseUISlider Component = m_SliderHPRed.gameObject.AddComponent<CSmoothDecreaseUISlider>();
      Component.SetParam(SrcSliderValue, fDecValueEndPoint, c_fSliderDecTime);
      // DecreaseHPByDamage passes EndActionDecrease here, so recovery and critical cleanup wait
      // for the bar animation.
      Component.SetEndAction(null, EndActionDecrease);
    }
    m_LabelHP.text = ((int) Mathf.Ceil(m_CardInfo.HP)) + "";

    // Critical style is used when any counter critical is in this card's list or the card was hit
    // critically as a target.
    if (IsHaveCriticaled() || m_CardInfo.AttackedCritical) {
      if (bShowLabel && nDecHP != 0) {
        m_ParentDamageCritical.gameObject.SetActive(true);
        m_LabelDamageCritical.text = nDecHP.ToString();

        // Play(true) then Reset restarts each tween from its start, so repeated hits replay the
        // number from the beginning.
        m_LabelDamageCritical.GetComponent<TweenPosition>().Play(true);
        m_LabelDamageCritical.GetComponent<TweenPosition>().Reset();
        m_LabelDamageCritical.GetComponent<TweenAlpha>().Play(true);
        m_LabelDamageCritical.GetComponent<TweenAlpha>().Reset();
        m_LabelDamageCritical.GetComponent<TweenAlpha>().onFinished = EndDamageCritical;

        m_SprAnimCriticalTxt.GetComponent<TweenPosition>().Play(true);
        m_SprAnimCriticalTxt.GetComponent<TweenPosition>().Reset();
        m_SprAnimCriticalTxt.GetComponent<TweenAlpha>().Play(true);
        m_SprAnimCriticalTxt.GetComponent<TweenAlpha>().Reset();
        m_SprAnimCriticalTxt.Reset();
        m_SprAnimDamageCritical.Reset();
      }
    }
    else { 
      // Normal number path; EndDamage hides the Damage group when the label fade ends.
      if (bShowLabel && nDecHP != 0) {
        m_ParentDamage.gameObject.SetActive(true);
        m_LabelDamage.text = nDecHP.ToString();

        m_LabelDamage.GetComponent<TweenPosition>().Play(true);
        m_LabelDamage.GetComponent<TweenPosition>().Reset();
        m_LabelDamage.GetComponent<TweenAlpha>().Play(true);
        m_LabelDamage.GetComponent<TweenAlpha>().Reset();
        m_LabelDamage.GetComponent<TweenAlpha>().onFinished = EndDamage;

        m_SprDamage.GetComponent<TweenPosition>().Play(true);
        m_SprDamage.GetComponent<TweenPosition>().Reset();
        m_SprDamage.GetComponent<TweenAlpha>().Play(true);
        m_SprDamage.GetComponent<TweenAlpha>().Reset();
        m_SprAnimDamage.Reset();
      }
    }

    UpdateStatus();
  }

  /// <summary>
  /// Red low-HP flash for keepers. It starts when 0 &lt; HP &lt;= GKRedFlashHP and the flash is
  /// off, and stops when HP rises above that value. The main bar is kept hidden while it runs, so
  /// only the flashing red bar shows.
  /// </summary>
  private void SetHPRedFlash() {
    float HP = m_CardInfo.HP;

    // The enabled state of the red bar's alpha tween serves as the flash on/off flag.
    if (HP > 0 && HP <= m_CardInfo.GKRedFlashHP && 
        !m_SliderHPRedSprite.GetComponent<TweenAlpha>().enabled) {
      SetEnableHPRedFlash(true);
    } else if (HP > m_CardInfo.GKRedFlashHP && 
               m_SliderHPRedSprite.GetComponent<TweenAlpha>().enabled) {
      SetEnableHPRedFlash(false);
    }

    // Repeated so the main bar stays hidden even when the flash was already running.
    if (IsEnableHPRedFlash()) {
      m_SliderHPSprite.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Flash state is read from the enabled state of the red bar's alpha tween.
  /// </summary>
  private bool IsEnableHPRedFlash() {
    return m_SliderHPRedSprite.GetComponent<TweenAlpha>().enabled;
  }

  /// <summary>
  /// Turning on hides the main bar and restarts the alpha tween; turning off disables the tween,
  /// restores full alpha and shows the main bar again.
  /// </summary>
  private void SetEnableHPRedFlash(bool bEnable) {
    if (bEnable) {
      m_SliderHPSprite.gameObject.SetActive(false);
      m_SliderHPRedSprite.GetComponent<TweenAlpha>().Play(true);
      m_SliderHPRedSprite.GetComponent<TweenAlpha>().Reset();
    } else {
      m_SliderHPSprite.gameObject.SetActive(true);
      m_SliderHPRedSprite.GetComponent<TweenAlpha>().enabled = false;
      m_SliderHPRedSprite.GetComponent<UISprite>().alpha = 1;
    }
  }

  /// <summary>
  /// Animates a HP gain on both bars from the main bar's current value to the new value, capped at
  /// 1; bars whose objects are inactive are skipped.
  /// </summary>
  public void UpdateIncHP() {
    float SrcSliderValue = m_SliderHP.sliderValue;
    // Cap at 1 keeps HP over MaxHP from overfilling the bar.
    float fIncValueEndPoint = Mathf.Min(1f, UIUtil.GetSlicedProgressBarValue(m_SliderHP.transform, m_fFullGageSize, m_CardInfo.HP, m_CardInfo.MaxHP));

    // A new smooth-increase component is added per call; InitUpdateHP removes those left on the
    // main bar.
    if (m_SliderHP.gameObject.activeSelf) {
      var comp = (CSmoothIncreaseUISlider)m_SliderHP.gameObject.AddComponent("CSmoothIncreaseUISlider");
      comp.SetParam(SrcSliderValue, fIncValueEndPoint, c_fSliderIncTime);
    }

    if (m_SliderHPRed.gameObject.activeSelf) {
      var comp = (CSmoothIncreaseUISlider)m_SliderHPRed.gameObject.AddComponent("CSmoothIncreaseUISlider");
      comp.SetParam(SrcSliderValue, fIncValueEndPoint, c_fSliderIncTime);
    }
  }

  /// <summary>
  /// Tween sits on a child of the critical group, so the parent is hidden when it ends.
  /// </summary>
  private void EndDamageCritical(UITweener tween) {
    tween.transform.parent.gameObject.SetActive(false);
  }

  /// <summary>
  /// Same as EndDamageCritical for the normal damage group.
  /// </summary>
  private void EndDamage(UITweener tween) {
    tween.transform.parent.gameObject.SetActive(false);
  }

  // 체력 갱신
  public void UpdateHPByTick() {
    // Tick refresh passed to CIncATBCompo. The label always updates; at 0 HP or less the main bar
    // goes to 0 and the rest is skipped. Otherwise the keeper flash is checked, the bar updated,
    // the red bar follows unless a decrease slide is running, and buff icons refresh.
    m_LabelHP.text = ((int) Mathf.Ceil(m_CardInfo.HP)) + "";

    // Early return also skips the buff icon refresh for dead cards.
    if (m_CardInfo.HP <= 0) {
      m_SliderHP.sliderValue = 0f;
      return;
    }

    if (m_bIsGK) {
      SetHPRedFlash();
    }

    m_SliderHP.sliderValue = UIUtil.GetSlicedProgressBarValue(m_SliderHP.transform, m_fFullGageSize, m_CardInfo.HP, m_CardInfo.MaxHP);
    // The red bar is left alone while a slide component runs on it, so the lagging strip is not
    // cut short.
    if (m_SliderHPRed.GetComponent<CSmoothDecreaseUISlider>() == null) {
      m_SliderHPRed.sliderValue = m_SliderHP.sliderValue;
    }
    UpdateSkillEffectIcon();
  }

  /// <summary>
  /// Syncs the DIE bit with HP and shows the dead and blackout overlays; the children are looked up
  /// by name on every call.
  /// </summary>
  public void UpdateStatus() {
    if (m_CardInfo.HP > 0) {
      m_CardInfo.m_Status &= ~CARDSTATUS.DIE;
    } else {
      m_CardInfo.m_Status |= CARDSTATUS.DIE;
    }
    bool bIsDie = m_CardInfo.IsDie();
    // Blackout comes only from the card data; this method never sets it.
    m_transform.Find("BattleCard").Find("StatusDie").gameObject.SetActive(bIsDie);
    bool bIsBlackOut = m_CardInfo.IsBlackOut();
    m_transform.Find("BattleCard").Find("StatusBlackOut").gameObject.SetActive(bIsBlackOut);
  }

  /// <summary>
  /// UpdateStatus plus a snap of both HP bars and the label; it is handed to SetDead as a callback
  /// and also runs the keeper flash check.
  /// </summary>
  public void InitUpdateStatus() {
    if (m_CardInfo.HP > 0) {
      m_CardInfo.m_Status &= ~CARDSTATUS.DIE;
    } else {
      m_CardInfo.m_Status |= CARDSTATUS.DIE;
    }
    bool bIsDie = m_CardInfo.IsDie();
    m_transform.Find("BattleCard").Find("StatusDie").gameObject.SetActive(bIsDie);
    bool bIsBlackOut = m_CardInfo.IsBlackOut();
    m_transform.Find("BattleCard").Find("StatusBlackOut").gameObject.SetActive(bIsBlackOut);

    m_LabelHP.text = ((int)Mathf.Ceil(m_CardInfo.HP)) + "";
    m_SliderHP.sliderValue = UIUtil.GetSlicedProgressBarValue(m_SliderHP.transform, m_fFullGageSize, m_CardInfo.HP, m_CardInfo.MaxHP);
    m_SliderHPRed.sliderValue = m_SliderHP.sliderValue;

    if (m_bIsGK) {
      SetHPRedFlash();
    }
  }

  // 골키퍼 상태 로고 초기화
  public void SetStatusGK() {
    // Keeper down overlay. A dead or blacked-out keeper shows "warning" to its own user side and
    // "chance" for the rival side, blinking in phase with the shared messenger alpha tween, and
    // tells the back bar and the battle log. A keeper that is up hides it; field cards are left
    // unchanged.
    if (IsGK() && (m_CardInfo.IsDie() || m_CardInfo.IsBlackOut())) {
      m_ParentStatusGK.gameObject.SetActive(true);
      // Logo depends on which side owns the keeper.
      bool bShowWarningLogo = (m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) ? true : false;
      m_ParentStatusGK.Find("warning").gameObject.SetActive(bShowWarningLogo);
      m_ParentStatusGK.Find("chance").gameObject.SetActive(!bShowWarningLogo);
      TweenAlpha TweenAlpha = null;
      if (bShowWarningLogo) {
        TweenAlpha = m_ParentStatusGK.Find("warning").GetComponent<TweenAlpha>();
      } else {
        TweenAlpha = m_ParentStatusGK.Find("chance").GetComponent<TweenAlpha>();
      }
      TweenAlpha.Reset();
      TweenAlpha.enabled = true;
      TweenAlpha.Play(true);
      // Copying the shared tween factor keeps this blink in step with the other blinking icons.
      TweenAlpha.tweenFactor = CardPanelManager.Instance.m_MessengerAlpha.tweenFactor;
      BackBarPanelManager.Instance.SetEnableStatusGK(true, m_Owner);
      // A log entry is written on every call while the keeper is down.
      BattleLogManager.Instance.CreateLog(null, m_Owner, eBATTLELOG.LOG_GKDown);
    }
    else if (IsGK() && !m_CardInfo.IsDie() && !m_CardInfo.IsBlackOut()) {
      // Keeper up: overlay and back bar status cleared.
      m_ParentStatusGK.gameObject.SetActive(false);
      BackBarPanelManager.Instance.SetEnableStatusGK(false, m_Owner);
    }
  }

  /// <summary>
  /// Called by the board layout; later return tweens use these values.
  /// </summary>
  public void SetOriginPos(Vector3 OriginPos, Vector3 OriginScale) {
    m_OriginPos = OriginPos;
    m_OriginScale = OriginScale;
  }

  public Vector3 GetOriginPos() {
    return m_OriginPos;
  }

  /// <summary>
  /// Shows ATB against 3000 as full; 0 or less is forced to 0, and the max-ATB animation follows
  /// Card.IsMaxATB.
  /// </summary>
  public void UpdateATB() {
    // The HP gauge width is also used for the ATB bar's sliced mapping.
    m_SliderATB.sliderValue = UIUtil.GetSlicedProgressBarValue(m_SliderATB.transform, m_fFullGageSize, m_CardInfo.ATB, 3000f);
    if (m_CardInfo.ATB <= 0) {
      m_SliderATB.sliderValue = 0f;
    }
    bool bIsMaxATB = m_CardInfo.IsMaxATB();
    m_SprAnimMaxATB.gameObject.SetActive(bIsMaxATB);
  }
  #endregion

  #region About Effect And Animation
  // 공통 Target Effect Method
  private void TargetEffect() {
    // Action of the target marker animation: plays the inner effect's scale and alpha from the
    // start, then schedules RewindEnableTargetEffect.
    Transform EffectTransform = m_SprAnimInstant.transform.Find("Effect");
    EffectTransform.GetComponent<UISprite>().enabled = true;
    TweenScale TweenScale = EffectTransform.GetComponent<TweenScale>();
    TweenScale.Play(true);
    TweenScale.Reset();
    TweenAlpha TweenAlpha = EffectTransform.GetComponent<TweenAlpha>();
    TweenAlpha.Play(true);
    TweenAlpha.Reset();

    // Scheduled by name; SetEnableTargetEffect and SetDisableTargetEffect cancel it by the same
    // name.
    Invoke("RewindEnableTargetEffect", c_fTargetEffectDelay);
  }

  /// <summary>
  /// Decides the next marker cycle: a card whose button is off is no longer a target and hides the
  /// marker; otherwise Show plays it again.
  /// </summary>
  private void RewindEnableTargetEffect() {
    if (!m_BtnMsg.enabled) {
      // Not Target
      m_SprAnimInstant.gameObject.SetActive(false);
      return;
    }

    // Target
    m_SprAnimInstant.Show();
  }

  /// <summary>
  /// Grey overlay for cards that cannot act; only toggled here.
  /// </summary>
  public void SetShowGray(bool bShow) {
    m_SprGray.gameObject.SetActive(bShow);
  }

  #endregion

  #region Command Process
  // 스킬선택이면
  // 스킬 리소스 획득
  // 스킬 시 SP 사용
  // 스킬 시 ATB 초기화 -> SkillATB 초기화
  // Gray 이펙트 Off
  // 스킬이 타겟형이냐 -> 타겟이벤트호출
  // 스킬이 타겟아니냐 -> 바로 스킬이펙트보여준다
  // 명령패널 끄기
  private void ActiveSkillOkBtnClick() {
    // Runs the card's main skill once confirmed. It advances a matching tutorial step, spends
    // normal and skill ATB, hides the command panel, ends any target selection, spends SP and
    // starts the effect. Target skills open selection after the zoom-out; other skills are created
    // now and may offer the enemy keeper a guard. The use is logged and UseSkill set.
    Debug.Log("ActiveSkillOkBtnClick");
    // Priority is reset without reordering the action list here.
    m_CardInfo.InitPriority();
    CommandPanelManager.Instance.CommandClick = true;

    // At most one tutorial step advances per use because of the else-if chain.
    if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_EVENTMATCH4_2)) {
      SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
    } else
    if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_EVENTMATCH6_8)) {
      SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
    }  else
    if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH11_2)) {
      SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
    } else
    if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH11_9)) {
      SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
    } else
    if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_3_13)) {
      SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
    }  else
    if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_4_15)) {
      SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
    } else
    if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_4_18)) {
      SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
    }

    // ActionStatus is SKILL only inside this method; it is set to NONE at the end.
    m_CardInfo.ActionStatus = ACTIONSTATUS.SKILL;
    m_CardInfo.InitATB();
    m_CardInfo.InitSkillATB();
    UpdateATB();
    CommandPanelManager.Instance.HideCommand();

    // Any selection state left from before is cleared; the target flow sets it again after the
    // zoom-out.
    CardPanelManager.Instance.SelectSkillTarget = false;
    CardPanelManager.Instance.SkillTargetCard = null;
    m_BtnMsg.enabled = false;
    m_BtnMsgCollider.enabled = false;

    Skill SkillData = DBManager.Instance.GetSkill(m_CardInfo.data.CharInfo.Skill_Main_ID);
    // SP is spent before the skill is created or shown, so skill code sees the lower SP.
    ConsumeSkillSpirits(m_CardInfo, SkillData);
    // Target skills are not created here; SkillTargetSelectClick creates them once a target is
    // picked.
    if (BattleSkillManager.Instance.IsTargetActiveSkill(SkillData)) {
      // With an auto-play passive the effect ends in EndShowAutoPlaySkillEffect; otherwise in
      // EndShowSkillEffect. Both open targeting after the zoom-out.
      SK_Con_Base AutoPlayPassiveSkill = BattleSkillManager.Instance.IsAutoPlayAfterActiveSkill(SkillData, CardPanelManager.Instance.m_BattleActionCard);
      if (AutoPlayPassiveSkill != null) {
        SkillPanelManager.Instance.SetShowSkillEffect(this, SkillData, TargetSkillEndZoomOutAction, EndShowAutoPlaySkillEffect);
      } else {
        SkillPanelManager.Instance.SetShowSkillEffect(this, SkillData, TargetSkillEndZoomOutAction, EndShowSkillEffect);
      }
    } else {
      // Non-target skills are created immediately for this card's owner.
      BattleSkillManager.Instance.CreateBattleActiveSkill(this, SkillData, m_Owner);
      SK_Con_Base TargetSkill = null;
      // The auto-play lookup uses CardPanelManager's action card, not necessarily this card.
      TargetSkill = BattleSkillManager.Instance.IsAutoPlayAfterActiveSkill(SkillData, CardPanelManager.Instance.m_BattleActionCard);
      if (TargetSkill != null) {
        SkillPanelManager.Instance.SetShowSkillEffectBar(this, SkillData, ActionEndShowEffectBar);
      } else {
        SkillPanelManager.Instance.SetShowSkillEffect(this, SkillData, NonTargetSkillEndZoomOutAction, EndShowSkillEffect);
      }
      // Enemy is the other of the two BattleInfo players.
      User EnemyPlayer = null;
      if (m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) {
        EnemyPlayer = Singleton<BattleInfo>.Instance.RivalPlayer;
      } else {
        EnemyPlayer = Singleton<BattleInfo>.Instance.UserPlayer;
      }
      CardPanelManager.Instance.SetDisableTargetEffect(EnemyPlayer);
      // Target count is stored from the current target list.
      m_CardInfo.TargetCount = CardPanelManager.Instance.m_TargetObjectList.Count;

      // Counts heal skill uses for this card's owner.
      if (BattleSkillManager.Instance.IsActiveIncHPSkill(SkillData)) {
        m_Owner.ActiveIncHPSkillCount++;
      }

      // ActionStatus SKILL_SHOOT lasts only until the reset at the end of this method, so only the
      // code in between, such as SetEnemyGKActiveGuard, can see it.
      if (SkillData.Sk_condition1 == (int)eSKCONDITION.SK_Con_ActiveMiddleShoot) {
        // 액티브 중거리슛 일때
        m_CardInfo.ActionStatus = ACTIONSTATUS.SKILL_SHOOT;
      }

      // After a non-target skill the enemy keeper may get its guard offer.
      SetEnemyGKActiveGuard(EnemyPlayer);
    }

    // Level of specialization slot 0 and the card level go into the log entry.
    int SpecializationLv = m_CardInfo.GetSpecializeSkillLv(0);
    int CardLv = m_CardInfo.data.Lv;

    // Skills whose effect text is "0" are not logged.
    if (SkillData.Sk_effect_text != "0") {
      BattleLogManager.Instance.CreateLog(m_CardInfo, m_Owner, eBATTLELOG.LOG_SkillActive, SkillData.Sk_ID, CardLv, SpecializationLv);
    }
    m_CardInfo.ActionStatus = ACTIONSTATUS.NONE;
    BattlePlayManager.Instance.UseSkill = true;
  }

  /// <summary>
  /// Offers the guard only when the enemy has a keeper view and its guard conditions hold.
  /// </summary>
  private void SetEnemyGKActiveGuard(User EnemyPlayer) {
    BattleCard EnemyGK = CardPanelManager.Instance.GetGKBattleCard(EnemyPlayer);
    if (EnemyGK != null) {
      if (!EnemyGK.IsValidActiveGoalKeeperGuard()) {
        return;
      }
      EnemyGK.SetEnableActiveGoalKeeperGuard();
    }
  }

  /// <summary>
  /// Called when the effect bar ends: runs any auto-play passive with this card as source, then
  /// resets skill ATB.
  /// </summary>
  private void ActionEndShowEffectBar() {
    Skill SkillData = DBManager.Instance.GetSkill(m_CardInfo.data.CharInfo.Skill_Main_ID);
    SK_Con_Base AutoPlayPassiveSkill = BattleSkillManager.Instance.IsAutoPlayAfterActiveSkill(SkillData, CardPanelManager.Instance.m_BattleActionCard);
    if (AutoPlayPassiveSkill != null) {
      AutoPlayPassiveSkill.ExecuteAutoPlayByActiveSkill(this);
    }
    m_CardInfo.InitSkillATB();
  }

  /// <summary>
  /// After a target skill's zoom-out: restores cards and background and turns on skill target
  /// selection. For an enemy-target skill or an own-side skill, auto mode and rival cards pick a
  /// target directly through TargetCardClick, while the user gets clickable markers. Other target
  /// types leave only the selection flag set.
  /// </summary>
  private void TargetSkillEndZoomOutAction(UITweener tween) {
    CardPanelManager.Instance.SkillTargetCard = null;
    CardPanelManager.Instance.TargetListBackToOrigin();
    CardPanelManager.Instance.MoveOutCardsBackToOrigin();
    BattlePanelManager.Instance.EnableZoomEffect(false);
    BackBarPanelManager.Instance.DisableAllCommandBG();

    Skill SkillData = DBManager.Instance.GetSkill(m_CardInfo.data.CharInfo.Skill_Main_ID);
    // Selection stays on until SkillTargetSelectClick's follow-up or EndShowSkillEffect clears it.
    CardPanelManager.Instance.SelectSkillTarget = true;
    User EnemyUser = null;
    if (m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) {
      EnemyUser = Singleton<BattleInfo>.Instance.RivalPlayer;
    } else {
      EnemyUser = Singleton<BattleInfo>.Instance.UserPlayer;
    }
    // Skill target section in the data chooses the side.
    if ((eSKTARGET)SkillData.Sk_Target_Section == eSKTARGET.SK_Tar_EnemyTarget) {
      //상대방
      if (BattleAutoAIManager.Instance.m_EnableAuto || Singleton<BattleInfo>.Instance.RivalPlayer == m_Owner) {
        // AI enemy pick; with no valid target nothing is selected and only a debug log is written.
        BattleCard AutoTarget = CardPanelManager.Instance.GetValidActiveSkillEnemyTargetCard(EnemyUser, this);
        if (AutoTarget != null) {
          AutoTarget.TargetCardClick(AutoTarget.gameObject);
        }
        else {
          //AI 대상자 찾기 실패
          Debug.Log("Can't Find Enemy Target ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        }
      } else {
        // User picks: enemy cards become valid targets with markers, and the caster's side is
        // cleared.
        CardPanelManager.Instance.SetEnableTargetStatusAllCard(EnemyUser);
        CardPanelManager.Instance.SetEnableTargetEffect(EnemyUser);
        CardPanelManager.Instance.SetDisableTargetEffect(m_Owner);
      }
    } else if ((eSKTARGET)SkillData.Sk_Target_Section == eSKTARGET.SK_Tar_OwnerTarget) {
      // Own-side target: AI picks through the pass-skill target search.
      if (BattleAutoAIManager.Instance.m_EnableAuto || Singleton<BattleInfo>.Instance.RivalPlayer == m_Owner) {
        BattleCard AutoTarget = CardPanelManager.Instance.GetValidActivePassSkillTargetCard(m_Owner, this);
        if (AutoTarget != null) {
          AutoTarget.TargetCardClick(AutoTarget.gameObject);
        }
        else {
          //AI 대상자 찾기 실패
          Debug.Log("Can't Find LongPass Reciever~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        }
      } else {
        CardPanelManager.Instance.SetEnableTargetStatusAllCard(m_Owner);
        // The caster removes itself from the valid targets, so the user cannot pick it.
        SetDisableTarget();
        CardPanelManager.Instance.SetEnableTargetEffect(m_Owner);
        CardPanelManager.Instance.SetDisableTargetEffect(EnemyUser);
      }
    }
  }

  /// <summary>
  /// After a non-target skill's zoom-out: restores cards and background, then starts the skill
  /// effect that was already created.
  /// </summary>
  private void NonTargetSkillEndZoomOutAction(UITweener tween) {
    CardPanelManager.Instance.TargetListBackToOrigin();
    CardPanelManager.Instance.MoveOutCardsBackToOrigin();
    BattlePanelManager.Instance.EnableZoomEffect(false);
    BackBarPanelManager.Instance.DisableAllCommandBG();

    SkillPanelManager.Instance.StartSkillEffect();
  }

  /// <summary>
  /// Runs on CardPanelManager's action card, not this card. Its ATB is set to 3000 with priority
  /// raised for one reorder, and all buff icons refresh. A line-pushed actor then passes the ball
  /// to its side's highest-ATB card, which becomes the new action card; otherwise all ATB and the
  /// round tick restart.
  /// </summary>
  private void EndShowSkillEffect() {
    CardPanelManager.Instance.SelectSkillTarget = false;
    // 3000 is the same full value UpdateATB maps to a full bar.
    CardPanelManager.Instance.m_BattleActionCard.m_CardInfo.ATB = 3000;
    CardPanelManager.Instance.m_BattleActionCard.UpdateATB();
    // Priority goes up by one for the reorder; the line-push branch lowers it again.
    CardPanelManager.Instance.m_BattleActionCard.m_CardInfo.Priority++;
    CardPanelManager.Instance.SetActionOrderList();
    CardPanelManager.Instance.CardsUpdateSkillEffectIcon(Singleton<BattleInfo>.Instance.UserPlayer);
    CardPanelManager.Instance.CardsUpdateSkillEffectIcon(Singleton<BattleInfo>.Instance.RivalPlayer);

    // Line-pushed actors hand the ball on; EndBallPassByLinePush restarts play after a short wait.
    if (CardPanelManager.Instance.m_BattleActionCard.LinePush) {
      // 빠진 라인을 안밟고 패스한다.
      CardPanelManager.Instance.m_BattleActionCard.m_CardInfo.Priority--;
      BattleCard CardInfo = CardPanelManager.Instance.GetHighestATBCard(CardPanelManager.Instance.m_BattleActionCard.m_Owner,
                                                               CardPanelManager.Instance.m_BattleActionCard);
      CardPanelManager.Instance.SetBallMove(CardPanelManager.Instance.m_BattleActionCard, CardInfo,
                                       EndBallMoveCardToCardByLinePushCard, EndBallPassByLinePush);
      // Action card is replaced before the ball flight callbacks run, and they read it.
      CardPanelManager.Instance.m_BattleActionCard = CardInfo;
    } else {
      CardPanelManager.Instance.SetStartAllCardATB();
      BattlePlayManager.Instance.SetRoundTick(true);
    }
    // Line-push state is cleared for this card, not for the action card.
    InitLinePushCard(false, m_Owner.m_CurrentPosition);
  }

  /// <summary>
  /// End of an auto-play skill effect: closes selection, ends the action card's turn and sends it
  /// home, and refreshes buff icons. ATB is restarted elsewhere.
  /// </summary>
  private void EndShowAutoPlaySkillEffect() {
    CardPanelManager.Instance.SelectSkillTarget = false;
    CardPanelManager.Instance.m_BattleActionCard.SetActionOrderEnd();
    CardPanelManager.Instance.m_BattleActionCard.BackToOrigin();
    CardPanelManager.Instance.CardsUpdateSkillEffectIcon(Singleton<BattleInfo>.Instance.UserPlayer);
    CardPanelManager.Instance.CardsUpdateSkillEffectIcon(Singleton<BattleInfo>.Instance.RivalPlayer);

    InitLinePushCard(false, m_Owner.m_CurrentPosition);
  }

  /// <summary>
  /// Ball reached the receiver in a line-push pass: the new action card bounces away from the ball
  /// owner and the second pass sound plays.
  /// </summary>
  public void EndBallMoveCardToCardByLinePushCard(UITweener tween) {
    CardPanelManager.Instance.m_BattleActionCard.SetReceiveBall(BattlePlayManager.Instance.BallOwnCard, EndReceiveCardBounce);
    CSoundManager.Instance.PlaySound("snd_match_pass_part2", true);
  }

  /// <summary>
  /// Ball owner becomes the new action card, then play resumes after a short coroutine wait.
  /// </summary>
  private void EndBallPassByLinePush() {
    BattlePlayManager.Instance.BallOwnCard = CardPanelManager.Instance.m_BattleActionCard;
    BattlePlayManager.Instance.SetBallOwner(BattlePlayManager.Instance.BallOwnCard);
    StartCoroutine(StartBattlePlay());
  }

  /// <summary>
  /// Waits 0.2 seconds before restarting all ATB and the round tick.
  /// </summary>
  private IEnumerator StartBattlePlay() {
    yield return new WaitForSeconds(0.2f);
    CardPanelManager.Instance.SetStartAllCardATB();
    BattlePlayManager.Instance.SetRoundTick(true);
  }


  /// <summary>
  /// Called on the target: works out the attack damage it takes and adds it to its own Damage. fSum
  /// is the element win rate, plus 0.5 and the attacker's PlusCritical when the target was hit
  /// critically, plus the attacker's keeper rate against keepers. The raised ATK is split by the
  /// target count, then passed through GetCardAttackDamage, a 30% keeper cut and skill adjustments.
  /// </summary>
  public void SetAttackDamage(BattleCard AttackCard, BattleCard TargetCard, int TargetCount) {
    // AttackCard가 maincard이다!!
    // TargetCard의 속성을 고려해 데미지를 가산 시킨다.
    // ATK를 계산하여 데미지에 가산시킨다.
    float fElementDamage = 0f;
    // Element bonus counts only when the attacker's element wins.
    eRESULT_ELEMENT ResultElement = BattlePlayManager.Instance.GetResultElement
        (AttackCard.m_CardInfo.data.CharInfo.Ch_Element, TargetCard.m_CardInfo.data.CharInfo.Ch_Element);
    if (ResultElement == eRESULT_ELEMENT.WIN) {
      fElementDamage = BattlePlayManager.Instance.GetElementWinRateDamage(AttackCard.m_CardInfo);
    }

    // Without a critical, PlusCritical is dropped entirely. For example ATK 200 with a 0.2 element
    // win and a 0.1 PlusCritical gives fSum 0.8 on a critical and 0.2 otherwise.
    float fCriticalRateDamage = (TargetCard.m_CardInfo.AttackedCritical) ? 0.5f : 0f;
    float fSum = fCriticalRateDamage + fElementDamage + AttackCard.m_CardInfo.PlusCritical;
    if (fCriticalRateDamage <= 0) {
       fSum = fElementDamage;
    }
    // 적이 골키퍼일 때 더할수 있는 데미지 비율(블로킹 : 아무기능 X, 프리패스 : 유저ATK / 마인드판단 : AI마인드판단 스킬의 ATK비율)
    if (TargetCard.IsGK()) {
      // Keeper rate is added in both the critical and the non-critical case.
      fSum += AttackCard.m_CardInfo.AddIncRateATKToGK;
    }

    // Attacker's TargetCount is written again for every target.
    AttackCard.m_CardInfo.TargetCount = TargetCount;
    int Revision = (int) (AttackCard.m_CardInfo.ATK * fSum);
    // 수정치로 들어간 ATK를 대상수만큼 나누어준다.(TargetCount은 1이상)

    int Revision2 = (AttackCard.m_CardInfo.ATK + Revision) / TargetCount;
    // Integer math: ATK 200 with fSum 0.8 gives Revision 160, and (200 + 160) / 2 targets = 180
    // before GetCardAttackDamage.
    int AttackDamage = BattlePlayManager.Instance.GetCardAttackDamage(AttackCard.m_CardInfo, Revision2, m_CardInfo);

    // Keeper targets take 30% less, truncated: 55 becomes 55 - 16 = 39.
    if (TargetCard.m_bIsGK) {
      //패스 이펙트
      AttackDamage -= (int)(AttackDamage * 0.3f);
    }

    // Skill adjustment is worked out on this card's data with attacker and target, and the result
    // is added, not assigned.
    int SkillDamage = m_CardInfo.GetDamageBySkill(AttackCard.m_CardInfo, TargetCard.m_CardInfo, AttackDamage);
    Damage += SkillDamage;
  }

  /// <summary>
  /// Steal version of SetAttackDamage: the same rate sum with the STEAL stat instead of ATK, passed
  /// through GetCardStealDamage, with the same 30% keeper cut.
  /// </summary>
  public void SetStealDamage(BattleCard StealCard, BattleCard TargetCard, int TargetCount) {
    // AttackCard가 maincard이다!!
    // TargetCard의 속성을 고려해 데미지를 가산 시킨다.
    // ATK를 계산하여 데미지에 가산시킨다.
    float fElementDamage = 0f;
    eRESULT_ELEMENT ResultElement = BattlePlayManager.Instance.GetResultElement
        (StealCard.m_CardInfo.data.CharInfo.Ch_Element, TargetCard.m_CardInfo.data.CharInfo.Ch_Element);
    if (ResultElement == eRESULT_ELEMENT.WIN) {
      fElementDamage = BattlePlayManager.Instance.GetElementWinRateDamage(StealCard.m_CardInfo);
    }

    // Critical part counts only when this target was hit critically, as in SetAttackDamage.
    float fCriticalRateDamage = (TargetCard.m_CardInfo.AttackedCritical) ? 0.5f : 0f;
    float fSum = fCriticalRateDamage + fElementDamage + StealCard.m_CardInfo.PlusCritical;
    if (fCriticalRateDamage <= 0) {
      fSum = fElementDamage;
    }
    // 적이 골키퍼일 때 더할수 있는 데미지 비율(블로킹 : 아무기능 X, 프리패스 : 유저ATK / 마인드판단 : AI마인드판단 스킬의 ATK비율)
    if (TargetCard.IsGK()) {
      fSum += StealCard.m_CardInfo.AddIncRateATKToGK;
    }

    StealCard.m_CardInfo.TargetCount = TargetCount;
    // Revision scales STEAL; for example STEAL 150 with fSum 0.2 gives 30, and (150 + 30) / 1 =
    // 180.
    int Revision = (int) (StealCard.m_CardInfo.STEAL * fSum);
    // 수정치로 들어간 ATK를 대상수만큼 나누어준다.(TargetCount은 1이상)

    int Revision2 = (StealCard.m_CardInfo.STEAL + Revision) / TargetCount;
    int StealDamage = BattlePlayManager.Instance.GetCardStealDamage(StealCard.m_CardInfo, Revision2, m_CardInfo);

    // Keeper cut is the same 30% as for attacks.
    if (TargetCard.m_bIsGK) {
      //패스 이펙트
      StealDamage -= (int)(StealDamage * 0.3f);
    }

    // Result is added to this target's pending Damage.
    int SkillDamage = m_CardInfo.GetDamageBySkill(StealCard.m_CardInfo, TargetCard.m_CardInfo, StealDamage);
    Damage += SkillDamage;
  }

  /// <summary>
  /// Shot version: the same rate sum and split as SetAttackDamage, but keeper targets take 50% more
  /// instead of less.
  /// </summary>
  public void SetShootDamage(BattleCard AttackCard, BattleCard TargetCard, int TargetCount) {
    float fElementDamage = 0f;
    eRESULT_ELEMENT ResultElement = BattlePlayManager.Instance.GetResultElement
        (AttackCard.m_CardInfo.data.CharInfo.Ch_Element, TargetCard.m_CardInfo.data.CharInfo.Ch_Element);
    if (ResultElement == eRESULT_ELEMENT.WIN) {
      fElementDamage = BattlePlayManager.Instance.GetElementWinRateDamage(AttackCard.m_CardInfo);
    }

    // Critical only from the target's AttackedCritical flag, since shots roll only from the
    // shooter.
    float fCriticalRateDamage = (TargetCard.m_CardInfo.AttackedCritical) ? 0.5f : 0f;
    float fSum = fCriticalRateDamage + fElementDamage + AttackCard.m_CardInfo.PlusCritical;
    if (fCriticalRateDamage <= 0) {
      fSum = fElementDamage;
    }

    // 적이 골키퍼일 때 데미지 타율
    if (TargetCard.IsGK()) {
      fSum += AttackCard.m_CardInfo.AddIncRateATKToGK;
    }
    AttackCard.m_CardInfo.TargetCount = TargetCount;
    int Revision = (int)(AttackCard.m_CardInfo.ATK * fSum);

    // Split by the passed target count, which includes a temporary keeper when one was added.
    int Revision2 = (AttackCard.m_CardInfo.ATK + Revision) / TargetCount;
    int AttackDamage = BattlePlayManager.Instance.GetCardAttackDamage(AttackCard.m_CardInfo, Revision2, m_CardInfo);

    // Keepers take half again, truncated: 100 becomes 150, 55 becomes 82.
    if (TargetCard.m_bIsGK) {
      AttackDamage += (int)(AttackDamage * 0.5f);
    }

    int SkillDamage = m_CardInfo.GetDamageBySkill(AttackCard.m_CardInfo, TargetCard.m_CardInfo, AttackDamage);
    Damage += SkillDamage;
  }

  /// <summary>
  /// Middle shot version of SetShootDamage, with the same keeper bonus.
  /// </summary>
  public void SetMiddleShootDamage(BattleCard AttackCard, BattleCard TargetCard, int TargetCount) {
    float fElementDamage = 0f;
    eRESULT_ELEMENT ResultElement = BattlePlayManager.Instance.GetResultElement
        (AttackCard.m_CardInfo.data.CharInfo.Ch_Element, TargetCard.m_CardInfo.data.CharInfo.Ch_Element);
    if (ResultElement == eRESULT_ELEMENT.WIN) {
      fElementDamage = BattlePlayManager.Instance.GetElementWinRateDamage(AttackCard.m_CardInfo);
    }

    float fCriticalRateDamage = (TargetCard.m_CardInfo.AttackedCritical) ? 0.5f : 0f;
    float fSum = fCriticalRateDamage + fElementDamage + AttackCard.m_CardInfo.PlusCritical;
    if (fCriticalRateDamage <= 0) {
      fSum = fElementDamage;
    }

    // 적이 골키퍼일 때 데미지 타율
    if (TargetCard.IsGK()) {
      fSum += AttackCard.m_CardInfo.AddIncRateATKToGK;
    }
    // TargetCount is written first and read back as the divisor just below.
    AttackCard.m_CardInfo.TargetCount = TargetCount;
    int Revision = (int)(AttackCard.m_CardInfo.ATK * fSum);

    // Divides by the attacker's TargetCount, which holds the value written on the line above.
    int Revision2 = (AttackCard.m_CardInfo.ATK + Revision) / AttackCard.m_CardInfo.TargetCount;
    int AttackDamage = BattlePlayManager.Instance.GetCardAttackDamage(AttackCard.m_CardInfo, Revision2, m_CardInfo);

    if (TargetCard.m_bIsGK) {
      AttackDamage += (int)(AttackDamage * 0.5f);
    }

    int SkillDamage = m_CardInfo.GetDamageBySkill(AttackCard.m_CardInfo, TargetCard.m_CardInfo, AttackDamage);
    Damage += SkillDamage;
  }

  #region 역 Size Process
  /// <summary>
  /// Counter damage during a steal, called on the stealing card with the defender as TargetCard.
  /// The defender's ATK gets its element bonus when this card's element loses, the critical that
  /// defender rolled against this card at TargetIndex, and its keeper rate when this card is a
  /// keeper. Nothing is split, and the result goes through GetDamageByAttack and skills into
  /// AttackCard.Damage.
  /// </summary>
  public void SetDamageByAttack(BattleCard AttackCard, BattleCard TargetCard, int TargetCount = 1, int TargetIndex = 0) {
    // TargetCard가 MainCard이다.
    // AttackCard가 가산 시킨다.
    // ATK를 계산하여 데미지에 가산시킨다.
    float fElementDamage = 0f;
    // Element check is from this card's side: a LOSE here means the defender's element wins.
    eRESULT_ELEMENT ResultElement = BattlePlayManager.Instance.GetResultElement
        (m_CardInfo.data.CharInfo.Ch_Element, TargetCard.m_CardInfo.data.CharInfo.Ch_Element);
    if (ResultElement == eRESULT_ELEMENT.LOSE) {
      fElementDamage = BattlePlayManager.Instance.GetElementWinRateDamage(TargetCard.m_CardInfo);
    }

    // AttackedCriticalList of this card holds one entry per target in list order, filled by each
    // target's SetCritical call in SetCreateCritical, so TargetIndex selects that target's roll.
    float fCriticalRateDamage = (AttackCard.IsCriticaled(TargetIndex)) ? 0.5f : 0f;
    float fSum = fCriticalRateDamage + fElementDamage + TargetCard.m_CardInfo.PlusCritical;
    if (fCriticalRateDamage <= 0) {
      fSum = fElementDamage;
    }

    // 적이 골키퍼일 때 데미지 타율
    if (AttackCard.IsGK()) {
      fSum += TargetCard.m_CardInfo.AddIncRateATKToGK;
    }
    // Written on the defender's data, with 1 from the callers.
    TargetCard.m_CardInfo.TargetCount = TargetCount;
    int Revision = (int) (TargetCard.m_CardInfo.ATK * fSum);

    // No division: each defender's full counter applies.
    int Revision2 = TargetCard.m_CardInfo.ATK + Revision;
    // Damage is worked out from the defender's data against this card's data.
    int AttackDamage = BattlePlayManager.Instance.GetDamageByAttack
        (TargetCard.m_CardInfo, Revision2, m_CardInfo);

    //특수스킬에 의한 동적 데미지
    int SkillDamage = AttackCard.m_CardInfo.GetDamageBySkill(TargetCard.m_CardInfo, AttackCard.m_CardInfo, AttackDamage);
    // Counter damage is added to the steal card's pending Damage, which ExecuteSteal compares
    // afterwards.
    AttackCard.Damage += SkillDamage;
  }

  /// <summary>
  /// Counter damage during an attack, called on the attacker; the same as SetDamageByAttack but
  /// with the defender's STEAL stat and GetDamageBySteal.
  /// </summary>
  public void SetDamageBySteal(BattleCard StealCard, BattleCard TargetCard, int TargetCount = 1, int TargetIndex = 0) {
    // TargetCard가 MainCard이다.
    // AttackCard가 가산 시킨다.
    // ATK를 계산하여 데미지에 가산시킨다.
    float fElementDamage = 0f;
    eRESULT_ELEMENT ResultElement = BattlePlayManager.Instance.GetResultElement
        (m_CardInfo.data.CharInfo.Ch_Element, TargetCard.m_CardInfo.data.CharInfo.Ch_Element);
    if (ResultElement == eRESULT_ELEMENT.LOSE) {
      fElementDamage = BattlePlayManager.Instance.GetElementWinRateDamage(TargetCard.m_CardInfo);
    }

    // Uses the critical that the target at TargetIndex rolled against this card.
    float fCriticalRateDamage = (StealCard.IsCriticaled(TargetIndex)) ? 0.5f : 0f;
    float fSum = fCriticalRateDamage + fElementDamage + TargetCard.m_CardInfo.PlusCritical;
    if (fCriticalRateDamage <= 0) {
      fSum = fElementDamage;
    }

    // 적이 골키퍼일 때 데미지 타율
    if (StealCard.IsGK()) {
      fSum += TargetCard.m_CardInfo.AddIncRateATKToGK;
    }
    TargetCard.m_CardInfo.TargetCount = TargetCount;
    int Revision = (int)(TargetCard.m_CardInfo.STEAL * fSum);

    int Revision2 = TargetCard.m_CardInfo.STEAL + Revision;
    int StealDamage = BattlePlayManager.Instance.GetDamageBySteal
        (TargetCard.m_CardInfo, Revision2, m_CardInfo);

    //특수스킬에 의한 동적 데미지
    int SkillDamage = StealCard.m_CardInfo.GetDamageBySkill(TargetCard.m_CardInfo, StealCard.m_CardInfo, StealDamage);
    // Added to the attacker's pending Damage; ExecuteAttack takes the difference to credit the
    // target.
    StealCard.Damage += SkillDamage;
  }
  #endregion

  /// <summary>
  /// Applies pending damage: HP drops, the bar animates with the damage label and EndActionDecrease
  /// as end action, and Damage goes back to 0, which also clears the Card's copy.
  /// </summary>
  public void DecreaseHPByDamage() {
    m_CardInfo.HP -= Damage;
    UpdateHP(Damage, true, EndActionDecrease);
    // Damage is reset right away; the recovery in EndActionDecrease uses InflictDamage, not
    // Damage.
    Damage = 0;
  }

  /// <summary>
  /// Runs after the red bar slide. It heals by RecoverHPByDamage times InflictDamage, capped at
  /// half of MaxHP, shows the heal popup when positive, animates the gain and clears per-action
  /// damage, target count and critical state, then refreshes icons and the keeper flash.
  /// </summary>
  private void EndActionDecrease() {
    float fAddHP = m_CardInfo.RecoverHPByDamage * m_CardInfo.InflictDamage;
    // Cap example: rate 0.1 and 300 inflicted gives 30; with MaxHP 40 the cap of 20 applies.
    if (fAddHP > m_CardInfo.MaxHP * c_fMaxRecoveryHPBySkill) {
      fAddHP = m_CardInfo.MaxHP * c_fMaxRecoveryHPBySkill;
    }
    // HP is raised even when the heal is 0; the label rounds up.
    m_CardInfo.HP += fAddHP;
    m_LabelHP.text = ((int) Mathf.Ceil(m_CardInfo.HP)) + "";

    // 주는 데미지 + 받는 회복
    if (fAddHP > 0) {
      ShowRecoverHPSkillEffectAtCreate((int)fAddHP);
    }
    // Both bars slide up to the new HP.
    UpdateIncHP();
    // Cleared here so the next exchange starts from 0; ExecuteAttack and ExecuteSteal also reset
    // it before summing.
    m_CardInfo.InflictDamage = 0;
    m_CardInfo.TargetCount = 0;
    m_CardInfo.Critical = false;
    m_CardInfo.CriticalAtk = 0f;
    m_CardInfo.AttackedCritical = false;

    UpdateSkillEffectIcon();

    // 골키퍼일때
    if (m_bIsGK) {
      SetHPRedFlash();
    }
  }

  /// <summary>
  /// White flash restarted from the start; EndFightFlash hides it when the tween ends.
  /// </summary>
  public void SetFightWhiteFlash() {
    m_FightFlash.gameObject.SetActive(true);
    m_FightFlash.GetComponent<TweenAlpha>().Reset();
    m_FightFlash.GetComponent<TweenAlpha>().Play(true);
    m_FightFlash.GetComponent<TweenAlpha>().onFinished = EndFightFlash;
  }

  public void EndFightFlash(UITweener tween) {
    m_FightFlash.gameObject.SetActive(false);
  }

  /// <summary>
  /// Broken-glass effect played from its first frame and hidden by EndFightBrokenFlash when it
  /// finishes.
  /// </summary>
  public void SetFightBrokenFlash() {
    m_BrokenFlash.SetActive(true);
    UISpriteAnimationInstant SprAnimEffect =
        m_BrokenFlash.transform.Find("SprAnimEffect").GetComponent<UISpriteAnimationInstant>();
    SprAnimEffect.Reset();
    SprAnimEffect.OnFinished = EndFightBrokenFlash;
  }

  private void EndFightBrokenFlash() {
    m_BrokenFlash.SetActive(false);
  }

  /// <summary>
  /// Ball owner marker; turning it on restarts its animation from the first frame.
  /// </summary>
  public void EnableBallOwnAnim(bool bEnable) {
    m_ParentBallOwn.gameObject.SetActive(bEnable);
    if (bEnable) {
      m_ParentBallOwn.GetComponentInChildren<UISpriteAnimation>().Reset();
    }
  }

  // 내가 라인이 밀렸다.
  // 2. 이후 카드들은 50% 확률로 밀리고 실패한다.
  // 3. 카드의 라인이 밀렸었지만 다른 카드 선택시 해제된다.(다른 카드 선택시 현재 처리한다.)
  // 4. 특정 카드 때문에 밀림이 해제되는 경우 조건 : 
  //    -. 명령 후, 우리편이 ATB가 가장 높은 경우 -> 액션 실행 시, 라인이 밀린거 얻는다.
  //    -. 상대편이 ATB가 가장 높아지는 경우 -> 타겟이 발동된 경우(슬릭을 발동한 경우) -> 보관합니다.
  // 명령패널에서 선택한 카드에 의해 Linepush된 카드 초기화
  public void InitLinePushCard(bool bAgainLinePush, eBATTLEPLAY_POSITION eBattlePosition, bool bPass = false) {
    // 카운터를 당한 공격
    if (bAgainLinePush) {
      // With bAgainLinePush set, a side not at MF keeps its line-push state; ExecuteAttack passes
      // true only after a successful attack.
      if (eBattlePosition != eBATTLEPLAY_POSITION.POS_MF) {
        return;
      }
    }
    // A line-pushed card leaves the action order and loses both the LINEPUSH bit and the property
    // flag, which also updates the Card.
    if (LinePush) { // 내가 라인이 밀렸으면
      // 명령패널에서 선택한 카드에 의해 Linepush된 카드 초기화
      // 패스 시에는 제외, 액션 순서탈출로 행동순 리스트 제거, 카드의 밀림 상태 제거, 라인이 밀렸다는 상태 제거
      CardPanelManager.Instance.m_ActionOrderList.Remove(m_CardInfo);
      // Bit and property are cleared separately; the property does not touch m_Status.
      m_CardInfo.m_Status &= ~CARDSTATUS.LINEPUSH;
      LinePush = false;

      // PassAfterLineAction is set only outside passes and when neither counter flag is set on
      // BattlePlayManager.
      if (!bPass && !BattlePlayManager.Instance.CounterAttack && !BattlePlayManager.Instance.CounterByAttackSteal) {
        // 반드시 라인을 넘겨야한다.(패스, 카운터, CNC시에는 제외, 사실 CNC는 필요없는 기능)
        PassAfterLineAction = true;
      }

      // Allows SetActionOrder to lift the card again next time.
      m_bCardUp = false;
    }
  }
  #endregion

  #region Action
  /// <summary>
  /// Nudges this card 20 units away from the receiver along X over 0.1 seconds, then runs the given
  /// callback. For example a receiver to the right moves this card -20.
  /// </summary>
  public void BallPassMove(UITweener.OnFinished EndBallPassMove, BattleCard ReceiveCard) {
    // Sign is chosen by comparing X positions only.
    float fMoveIncX = (ReceiveCard.transform.localPosition.x > m_transform.localPosition.x) ? -c_fReceiveBounce : c_fReceiveBounce;
    TweenPosition TweenPos = TweenPosition.Begin(gameObject, 0.1f,
                                                 m_transform.localPosition + Vector3.right * fMoveIncX);
    TweenPos.onFinished = EndBallPassMove;
  }

  /// <summary>
  /// Receiver's nudge away from the passer, with the same rule as BallPassMove; the callback
  /// usually sends it home.
  /// </summary>
  public void SetReceiveBall(BattleCard PassCard, UITweener.OnFinished EndReceiveCardBounce) {
    float fMoveIncX = (PassCard.transform.localPosition.x > m_transform.localPosition.x) ? -c_fReceiveBounce : c_fReceiveBounce;
    TweenPosition TweenPos = TweenPosition.Begin(gameObject, 0.1f,
                                                 m_transform.localPosition + Vector3.right * fMoveIncX);
    TweenPos.onFinished = EndReceiveCardBounce;
  }

  /// <summary>
  /// Goes back to the rest X and Y but with Z fixed at -20 instead of the rest Z; scale and
  /// rotation are not tweened.
  /// </summary>
  public void BackToOriginActionDepthZ() {
    // Z is fixed here rather than read from m_OriginPos.
    Vector3 OriginPos = new Vector3(m_OriginPos.x, m_OriginPos.y, -20f);
    TweenPosition TweenPos = TweenPosition.Begin(gameObject, c_fAttackMoveTime, OriginPos);
    TweenPos.method = UITweener.Method.EaseInOut;
  }

  /// <summary>
  /// Dips 10 down and back once for a long pass catch: PingPongLimitedCount with a count of 1.
  /// </summary>
  public void SetLongPassReceiveBall() {
    Vector3 DestPos = m_transform.localPosition + (Vector3.up * c_fLongPassBounceY);
    TweenPosition TweenPos = TweenPosition.Begin(gameObject, 0.1f, DestPos);
    TweenPos.method = UITweener.Method.EaseInOut;
    TweenPos.style = UITweener.Style.PingPongLimitedCount;
    TweenPos.pingPongCount = 1;
  }

  /// <summary>
  /// Shot wind-up over 0.5 seconds: the card moves by (-40, 20), scales to 1.4 and turns 15
  /// degrees. Only the position tween carries the callback, and the ball owner marker is hidden.
  /// </summary>
  public void SetShootMove(UITweener.OnFinished EndShootMove) {
    BattlePanelManager.Instance.ShowPrepareShootBall(this);
    // Offset is added to the current position, so SetBackBeforeShoot can only restore it from the
    // wound-up position.
    Vector3 DestPos = new Vector3(m_transform.localPosition.x + ar_fShootPos[0],
                                  m_transform.localPosition.y + ar_fShootPos[1],
                                  m_transform.localPosition.z);
    TweenPosition TweenPos = TweenPosition.Begin(gameObject, c_fShootTime, DestPos);
    TweenPos.delay = 0;
    TweenPos.method = UITweener.Method.EaseInOut;
    // Only the position tween continues the flow.
    TweenPos.onFinished = EndShootMove;
    Vector3 DestScale = new Vector3(c_fShootScale, c_fShootScale, 1f);
    TweenScale TweenScale = TweenScale.Begin(gameObject, c_fShootTime, DestScale);
    TweenScale.delay = 0;
    TweenScale.method = UITweener.Method.EaseInOut;
    Quaternion DestRot = Quaternion.Euler(0f, 0f, c_fShootRot);
    TweenRotation TweenRot = TweenRotation.Begin(gameObject, c_fShootTime, DestRot);
    TweenRot.delay = 0;
    TweenRot.method = UITweener.Method.EaseInOut;
    EnableBallOwnAnim(false);
  }

  /// <summary>
  /// Long pass wind-up. A Player owner uses offset (-40, 20), scale 1.4 and 15 degrees; any other
  /// owner uses (20, 10), 0.6 and -10 degrees. The ball owner marker is hidden and the long pass
  /// ball shown.
  /// </summary>
  public void SetLongPassMove(UITweener.OnFinished EndLongPassMove) {
    // Branch is on the owner's runtime type, not on the user or rival role.
    int nIndex = (m_Owner is Player) ? 0 : 1;
    Vector3 DestPos = new Vector3(m_transform.localPosition.x + ar_LongPassPos[nIndex, 0],
                                  m_transform.localPosition.y + ar_LongPassPos[nIndex, 1],
                                  m_transform.localPosition.z);
    TweenPosition TweenPos = TweenPosition.Begin(gameObject, c_fLongPassTime, DestPos);
    TweenPos.delay = 0;
    TweenPos.method = UITweener.Method.EaseInOut;
    TweenPos.onFinished = EndLongPassMove;
    float TempScale = ar_LongPassScale[nIndex];
    Vector3 DestScale = new Vector3(TempScale, TempScale, 1f);
    TweenScale TweenScale = TweenScale.Begin(gameObject, c_fLongPassTime, DestScale);
    TweenScale.delay = 0;
    TweenScale.method = UITweener.Method.EaseInOut;
    float TempRot = ar_LongPassRot[nIndex];
    Quaternion DestRot = Quaternion.Euler(0f, 0f, TempRot);
    TweenRotation TweenRot = TweenRotation.Begin(gameObject, c_fLongPassTime, DestRot);
    TweenRot.delay = 0;
    TweenRot.method = UITweener.Method.EaseInOut;
    EnableBallOwnAnim(false);
    // Long pass ball is shown from this card as start.
    SWFPanelManager.Instance.ShowLongPassBall(true, this);
  }

  /// <summary>
  /// Quick undo of the shot wind-up: subtracts the shoot offset from the current position and
  /// restores rest scale and zero rotation. Returns the position it moves to.
  /// </summary>
  public Vector3 SetBackBeforeShoot() {
    // Correct only when called from the wound-up position; anywhere else it moves by the same
    // offset from wherever the card is.
    Vector3 DestPos = new Vector3(m_transform.localPosition.x - ar_fShootPos[0],
                                  m_transform.localPosition.y - ar_fShootPos[1],
                                  m_transform.localPosition.z);
    TweenPosition TweenPos = TweenPosition.Begin(gameObject, c_fBackBeforeShootTime, DestPos);
    TweenPos.delay = 0f;
    TweenPos.method = UITweener.Method.EaseInOut;
    // Clears the end callback so the shot continuation set in SetShootMove does not fire again for
    // this move.
    TweenPos.onFinished = null;
    TweenScale TweenScale = TweenScale.Begin(gameObject, c_fBackBeforeShootTime, m_OriginScale);
    TweenScale.delay = 0f;
    TweenScale.method = UITweener.Method.EaseInOut;
    TweenRotation TweenRot =
        TweenRotation.Begin(gameObject, c_fBackBeforeShootTime, Quaternion.Euler(Vector3.zero));
    TweenRot.delay = 0f;
    TweenRot.method = UITweener.Method.EaseInOut;

    // Return value lets the caller use the end position without waiting for the tween.
    return DestPos;
  }

  /// <summary>
  /// Quick undo of the long pass wind-up with the same owner-based offsets; also hides the ball
  /// owner marker first.
  /// </summary>
  public void SetBackBeforeLongPass() {
    EnableBallOwnAnim(false);
    int nIndex = (m_Owner is Player) ? 0 : 1;
    Vector3 DestPos = new Vector3(m_transform.localPosition.x - ar_LongPassPos[nIndex, 0],
                                  m_transform.localPosition.y - ar_LongPassPos[nIndex, 1],
                                  m_transform.localPosition.z);
    TweenPosition TweenPos = TweenPosition.Begin(gameObject, c_fBackBeforeLongPassTime, DestPos);
    TweenPos.delay = 0f;
    TweenPos.method = UITweener.Method.EaseInOut;
    TweenPos.onFinished = null;
    TweenScale TweenScale = TweenScale.Begin(gameObject, c_fBackBeforeLongPassTime, m_OriginScale);
    TweenScale.delay = 0f;
    TweenScale.method = UITweener.Method.EaseInOut;
    TweenRotation TweenRot =
        TweenRotation.Begin(gameObject, c_fBackBeforeLongPassTime, Quaternion.Euler(Vector3.zero));
    TweenRot.delay = 0f;
    TweenRot.method = UITweener.Method.EaseInOut;
  }

  /// <summary>
  /// Shows or hides the support popup. The text key is chosen by whether the supporter is in the
  /// same lane in the target list, and the sprite animation hides the group at its last frame. The
  /// animation is reset and the text set even when bEnable is false.
  /// </summary>
  public void SetCollabo(bool bEnable, bool bIsSamePosInTargetList) {
    m_ParentCollabo.gameObject.SetActive(bEnable);
    // Text comes from DBManager by key.
    string TxtIndex = bIsSamePosInTargetList ? "ui_battle_supporteffect1" : "ui_battle_supporteffect2";
    UIPauseSpriteAnimation SprAnim = m_ParentCollabo.Find("SprCollabo").GetComponent<UIPauseSpriteAnimation>();
    SprAnim.Reset();
    // EndCollabo hides the whole group when the last frame is reached.
    SprAnim.SetActionLastIndex(EndCollabo);
    UILabel LabelCollabo = m_ParentCollabo.Find("LabelCollabo").GetComponent<UILabel>();
    LabelCollabo.text = DBManager.Instance.GetText(TxtIndex);
  }

  private void EndCollabo() {
    m_ParentCollabo.gameObject.SetActive(false);
  }

  /// <summary>
  /// Defense-impossible popup; it hides itself at the last frame of its animation, and the label
  /// and animation are set even when bEnable is false.
  /// </summary>
  public void SetInvalidDEF(bool bEnable) {
    m_ParentInvalidDEF.gameObject.SetActive(bEnable);

    m_ParentInvalidDEF.Find("Label").GetComponent<UILabel>().text = DBManager.Instance.GetText("ui_ch_match_defense_impossible");
    UIPauseSpriteAnimation SprAnim = m_ParentInvalidDEF.Find("SprInvalidDef").GetComponent<UIPauseSpriteAnimation>();
    SprAnim.Reset();
    SprAnim.SetActionLastIndex(EndInvalidDEF);
  }

  private void EndInvalidDEF() {
    m_ParentInvalidDEF.gameObject.SetActive(false);
  }

  /// <summary>
  /// Ball reached the receiver in a normal pass: the receiver bounces away from the current ball
  /// owner and the second pass sound plays.
  /// </summary>
  public void EndBallMoveCardToCardByPass(UITweener tween) {
    BattlePlayManager.Instance.PassReceiveCard.SetReceiveBall
                (BattlePlayManager.Instance.BallOwnCard, EndReceiveCardBounce);
    CSoundManager.Instance.PlaySound("snd_match_pass_part2", true);
  }

  /// <summary>
  /// The tween sits on the receiver, so its BattleCard is taken from the tween object; it returns
  /// to the Z -20 rest position and the ball is put on the ground.
  /// </summary>
  private void EndReceiveCardBounce(UITweener tween) {
    BattleCard ReceiveCard = tween.GetComponent<BattleCard>();
    ReceiveCard.BackToOriginActionDepthZ();

    CardPanelManager.Instance.PlayBallMovePutGround();
  }

  /// <summary>
  /// Pass completes: the receiver gains ATB from the passer's stats, shows that gain with the
  /// stored pass ATK, takes the ball, is sorted to the top of the action order once, and play
  /// restarts.
  /// </summary>
  private void EndBallPass() {
    BattleCard BallOwner = BattlePlayManager.Instance.BallOwnCard;
    BattleCard PassReceiver = BattlePlayManager.Instance.PassReceiveCard;
    // Read while the passer still owns the ball; SetBallOwner below changes that.
    int IncATB = BattlePlayManager.Instance.GetIncAGByPass(BallOwner.m_CardInfo);
    PassReceiver.m_CardInfo.ATB += IncATB;
    PassReceiver.ShowPassEffect(IncATB, PassReceiver.m_CardInfo.IncATKByPass);
    PassReceiver.UpdateATB();
    // Ownership changes after the ATB gain, so the gain uses the passer's stats.
    BattlePlayManager.Instance.SetBallOwner(PassReceiver);
    // 패스할 때, 행동순서 목록 맨위로 올라간다.
    PassReceiver.m_CardInfo.Priority++;
    CardPanelManager.Instance.SetActionOrderList();
    // Priority is raised only for the sort and lowered again, so the receiver is first now without
    // keeping a higher priority later.
    PassReceiver.m_CardInfo.Priority--;
    // Cleared before the restart so later passes start with no receiver.
    BattlePlayManager.Instance.PassReceiveCard = null;
    BattleSceneManager.Instance.ReStartATB(null);
  }

  /// <summary>
  /// Pass popup with ATB and ATK gains.
  /// </summary>
  public void ShowPassEffect(int nIncATB, int nIncATK) {
    m_EffectByPass.gameObject.SetActive(true);
    m_EffectByPass.SetEffect(nIncATB, nIncATK);
  }

  /// <summary>
  /// Block popup with the ATB cut.
  /// </summary>
  public void ShowBlockEffect(int nDecATB) {
    m_EffectByBlock.gameObject.SetActive(true);
    m_EffectByBlock.SetEffect(nDecATB);
  }

  /// <summary>
  /// Keeper flag copied from the card data in SetCardInfo.
  /// </summary>
  public bool IsGK() {
    return m_bIsGK;
  }
  #endregion

  #region Skill Effect With HP
  /// <summary>
  /// Spawns popups for skill effects flagged to show, first from ListSKEffect and then from
  /// ListRoundTickEffect. Each flag is cleared as it is read. HP effects always spawn; other
  /// effects spawn unless their skill's effect text is "0", and at most once per skill id. The card
  /// pulses only if at least one popup was added.
  /// </summary>
  public void ShowReceiveSkillEffectAtCreate() {
    // Count before, compared with the count after to detect new popups.
    int TempCount = CardSkillEffectHPList.Count + CardSkillEffectNotHPList.Count;
    for (int indexEffect = 0; indexEffect < m_CardInfo.ListSKEffect.Count; indexEffect++) {
      SKCardEffect SKEffect = m_CardInfo.ListSKEffect[indexEffect];
      if (SKEffect.IsEffectShow) {
        // Cleared before spawning, so a skipped non-HP effect is not shown on a later call either.
        SKEffect.IsEffectShow = false;
        if (IsEffectHP(SKEffect.eSkillEffect)) {
          CreateSkillEffectHP(SKEffect, m_ParentSkillEffectHP);
        } else {
          Skill SkillData = DBManager.Instance.GetSkill(SKEffect.SkillId);
          // Effect text "0" marks skills whose effects are not shown.
          if (SkillData.Sk_effect_text == "0") {
            continue;
          }
          CreateSkillEffectNotHP(SKEffect, m_ParentSkillEffectNotHP);
        }
      }
    }

    // Round tick effects follow the same rules.
    for (int indexEffect = 0; indexEffect < m_CardInfo.ListRoundTickEffect.Count; indexEffect++) {
      SKCardRoundTickEffect SKRoundEffect = m_CardInfo.ListRoundTickEffect[indexEffect];
      if (SKRoundEffect.IsEffectShow) {
        SKRoundEffect.IsEffectShow = false;
        if (IsEffectHP(SKRoundEffect.eSkillEffect)) {
          CreateSkillEffectHP(SKRoundEffect, m_ParentSkillEffectHP);
        } else {
          Skill SkillData = DBManager.Instance.GetSkill(SKRoundEffect.SkillId);
          if (SkillData.Sk_effect_text == "0") {
            continue;
          }
          CreateSkillEffectNotHP(SKRoundEffect, m_ParentSkillEffectNotHP);
        }
      }
    }
    int ResultTempCount = CardSkillEffectHPList.Count + CardSkillEffectNotHPList.Count;
    // Pulse only when something was added; duplicates skipped by CreateSkillEffectNotHP do not
    // count.
    if (TempCount != ResultTempCount) {
      SetShowReceiveSkillEffect();
    }
  }

  /// <summary>
  /// Heal popup for damage-based recovery from EndActionDecrease, always with a pulse.
  /// </summary>
  public void ShowRecoverHPSkillEffectAtCreate(int nIncHP) {
    CreateSkillEffectHP(eSKEFFECT.SK_Eff_RecoveryHPByDamage, nIncHP, m_ParentSkillEffectHP);
    SetShowReceiveSkillEffect();
  }

  /// <summary>
  /// Heal popup for a given effect type and rate, always with a pulse.
  /// </summary>
  public void ShowRecoverHPSkillEffect(eSKEFFECT type, float fIncRateHP) {
    CreateSkillEffectHP(type, fIncRateHP, m_ParentSkillEffectHP);
    SetShowReceiveSkillEffect();
  }

  /// <summary>
  /// Scales the card up by 1.2 and back once over 0.2 seconds and flashes the select frame for
  /// twice the normal time; EndActionOrderAlpha hides it.
  /// </summary>
  public void SetShowReceiveSkillEffect() {
    Vector3 DestScale = Vector3.one * 1.2f;
    TweenScale TweenScale = TweenScale.Begin(gameObject, 0.2f, DestScale);
    TweenScale.method = UITweener.Method.EaseInOut;
    TweenScale.style = UITweener.Style.PingPongLimitedCount;
    TweenScale.pingPongCount = 1;
    // The scale tween component is destroyed when done.
    TweenScale.onFinished = EndScaleShowSkillEffect;

    // 이펙트
    m_EnableSelect.gameObject.SetActive(true);
    m_EnableSelect.GetComponent<TweenAlpha>().Play(true);
    m_EnableSelect.GetComponent<TweenAlpha>().Reset();
    // Doubled duration on the shared highlight; SetActionOrder writes the normal value back when
    // it uses it.
    m_EnableSelect.GetComponent<TweenAlpha>().duration = c_fAttackMoveTime * 2;
    m_EnableSelect.GetComponent<TweenAlpha>().onFinished = EndActionOrderAlpha;
  }

  /// <summary>
  /// Removes the finished tween component from the card.
  /// </summary>
  private void EndScaleShowSkillEffect(UITweener tween) {
    //Effect Destroy
    Destroy(tween);
  }
  #endregion

  #region SkillEffect, SkillIcon
  /// <summary>
  /// Refreshes up to four buff icons. Effects from ListSKEffect, then round tick effects, that pass
  /// their condition list are read in order; only active skills or passives flagged as buffs count,
  /// ListSKEffect entries also need LivedATB above 0, and each skill id shows once. Icons fill
  /// SprIcon slots from 0 in order and blink in phase with the shared messenger alpha; slots left
  /// over are hidden.
  /// </summary>
  public void UpdateSkillEffectIcon() {
    float fTweenFactor = m_ParentSkillEffectIcon.Find("SprIcon0").GetComponent<TweenAlpha>().tweenFactor;
    List<int> EffectIconList = new List<int>();
    // IsValidConditionList filters the effects before any other check.
    var ExeptionList = m_CardInfo.ListSKEffect.Where(prop => prop.IsValidConditionList());
    foreach (SKCardEffect SkillEffect in ExeptionList) { // effect
      Skill SkillData = DBManager.Instance.GetSkill(SkillEffect.SkillId);
      if (SkillData == null) {
        continue;
      }
      // 버프 계열 패시브 스킬만 표시
      if (SkillEffect.SkillType != eSkType.active && SkillData.Sk_skill_buffeffect == 0) {
        continue;
      }
      // max를 넘어서면
      if (EffectIconList.Count >= c_MaxEnableSkillEffIcon) {
        continue;
      }

      // Expired effects do not show; round tick effects have no such check.
      if (SkillEffect.LivedATB <= 0) {
        continue;
      }

      // 중복 스킬 체크
      bool bIsSameSkill = false;
      // Duplicate check by skill id, not by effect type.
      foreach (int nSkillID in EffectIconList) {
        if (nSkillID == SkillData.Sk_ID) {
          bIsSameSkill = true;
        }
      }
      if (!bIsSameSkill) {
        // Slot index is the number of icons already placed, so slots fill without gaps.
        GameObject Obj = m_ParentSkillEffectIcon.Find("SprIcon" + EffectIconList.Count).gameObject;
        Obj.SetActive(true);
        Obj.GetComponent<UISprite>().spriteName = ResourceManager.Instance.GetBuffIconName(SkillEffect.eSkillEffect);
        Obj.GetComponent<TweenAlpha>().Play(true);
        // Copying the shared tween factor keeps all blinking icons in step.
        Obj.GetComponent<TweenAlpha>().tweenFactor = CardPanelManager.Instance.m_MessengerAlpha.tweenFactor;
        EffectIconList.Add(SkillData.Sk_ID);
      }
    }
    // Round tick effects share the same four slots and the same duplicate list.
    foreach (SKCardRoundTickEffect SkillTickEffect in m_CardInfo.ListRoundTickEffect.Where(prop => prop.IsValidConditionList())) { // 라운드틱도
      Skill SkillData = DBManager.Instance.GetSkill(SkillTickEffect.SkillId);
      if (SkillData == null) {
        continue;
      }
      // 버프 계열 패시브 스킬만 표시
      if (SkillTickEffect.SkillType != eSkType.active && SkillData.Sk_skill_buffeffect == 0) {
        continue;
      }
      // max를 넘어서면
      if (EffectIconList.Count >= c_MaxEnableSkillEffIcon) {
        continue;
      }
      // 중복 스킬 체크
      bool bIsSameSkill = false;
      foreach (int nSkillID in EffectIconList) {
        if (nSkillID == SkillData.Sk_ID) {
          bIsSameSkill = true;
        }
      }
      if (!bIsSameSkill) {
        GameObject Obj = m_ParentSkillEffectIcon.Find("SprIcon" + EffectIconList.Count).gameObject;
        Obj.SetActive(true);
        Obj.GetComponent<UISprite>().spriteName = ResourceManager.Instance.GetBuffIconName(SkillTickEffect.eSkillEffect);
        Obj.GetComponent<TweenAlpha>().Play(true);
        Obj.GetComponent<TweenAlpha>().tweenFactor = CardPanelManager.Instance.m_MessengerAlpha.tweenFactor;
        EffectIconList.Add(SkillData.Sk_ID);
      }
    }

    // 끄기
    for (int indexOff = EffectIconList.Count; indexOff < c_MaxEnableSkillEffIcon; indexOff++) {
      // Slots past the last placed icon are hidden.
      m_ParentSkillEffectIcon.Find("SprIcon" + indexOff).gameObject.SetActive(false);
    }
  }
  #endregion

  #region Effect HP
  /// <summary>
  /// Eight listed effect types are HP effects; they get the HP popup prefab and parent, and every
  /// other type the non-HP one.
  /// </summary>
  public static bool IsEffectHP(eSKEFFECT eEffect) {
    switch (eEffect) {
      case eSKEFFECT.SK_Eff_IncHP:
      case eSKEFFECT.SK_Eff_IncRateHP:
      case eSKEFFECT.SK_Eff_IncRateMaxHP:
      case eSKEFFECT.SK_Eff_DecRateMaxHP:
      case eSKEFFECT.SK_Eff_DecHP:
      case eSKEFFECT.SK_Eff_DecRateHP:
      case eSKEFFECT.SK_Eff_AbsorbHP:
      case eSKEFFECT.SK_Eff_AbsorbRateHP:
        return true;
    }
    return false;
  }
  #endregion

  #region Skill Spirits
  /// <summary>
  /// Subtracts the SP cost of SkillCardInfo from this card's owner without a lower bound.
  /// </summary>
  public void ConsumeSkillSpirits(Card SkillCardInfo, Skill SkillData) {
    // 요구치 필요 SP 차감
    int NeedSP = BattlePlayManager.Instance.GetNeedSkillSpirits(SkillCardInfo);
    // SkillData is not read; the cost comes from BattlePlayManager for the given card.
    m_Owner.BattleSpirits -= NeedSP;
  }

  /// <summary>
  /// False without an active skill; otherwise the owner's SP must be at least the card's cost.
  /// </summary>
  public bool IsValidSkillSpirits() {
    if (m_CardInfo.data.ActiveSkill == null) {
      return false;
    }
    int NeedSP = BattlePlayManager.Instance.GetNeedSkillSpirits(m_CardInfo);
    if (m_Owner.BattleSpirits >= NeedSP) {
      return true;
    }
    return false;
  }
  #endregion

  #region Common Command
  /// <summary>
  /// Common start of a manual command: resets this card's priority, re-sorts the action order and
  /// closes the keeper info panel.
  /// </summary>
  private void BaseCommandClick() {
    m_CardInfo.InitPriority();
    CardPanelManager.Instance.SetActionOrderList();
    BattlePanelManager.Instance.m_BattleGKInfo.CloseGKInfo();
  }

  /// <summary>
  /// Common end: when this command consumed a one-more-action grant, both the grant and its pending
  /// reset flag are cleared.
  /// </summary>
  private void BaseCommandClickEnd() {
    // 한번 더 명령을 했을 때, 추가 명령 초기화(대기, 스킬액션도 할줄 알았는데 그렇지 않음)
    if (m_CardInfo.NeedInitOneMoreAction) {
      m_CardInfo.HaveOneMoreAction = false;
      m_CardInfo.NeedInitOneMoreAction = false;
    }
  }

  /// <summary>
  /// Hands this card to its BattleAI; m_BattleAI must be set.
  /// </summary>
  public void StartBattleAI() {
    m_BattleAI.StartBattleAI(this);
  }
  #endregion

  #region Critical
  /// <summary>
  /// Rolls criticals for an exchange. This card's counter list is cleared, then for each target the
  /// target's list is cleared and this card rolls against it. When bEnableTargetCard is set, the
  /// target also rolls against this card, which appends one entry per target to this card's
  /// AttackedCriticalList. If this card scored any critical, its critical-attack passives and
  /// effect counts fire once.
  /// </summary>
  private void SetCreateCritical(bool bEnableTargetCard = true) {
    // This card's list is cleared once, so after the loop it holds exactly one entry per target
    // when counter rolls are enabled.
    m_CardInfo.AttackedCriticalList.Clear();
    int cntCritical = 0;
    for (int indexTarget = 0; indexTarget < CardPanelManager.Instance.m_TargetObjectList.Count; indexTarget++) {
      BattleCard TargetCard = CardPanelManager.Instance.m_TargetObjectList[indexTarget].GetComponent<BattleCard>();
      TargetCard.m_CardInfo.AttackedCriticalList.Clear();
      // Default false on this call, so nothing is appended to the target's own list.
      bool bResult = SetCritical(TargetCard);
      cntCritical += (bResult) ? 1 : 0;
      if (bEnableTargetCard) {
        // Target rolls against this card, which appends to this card's AttackedCriticalList and
        // may fire the target's critical passives.
        TargetCard.SetCritical(this, true);
      }
    }

    // Fires at most once, however many targets were hit critically.
    if (cntCritical > 0) {
      // 조건 없는 액티브 액티브 조건(크리티컬을 낼 경우에만)
      if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_CriticalAttack)) {
        BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_CriticalAttack);
      }

      // EffectCount 스킬 ProcSkill
      if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(m_CardInfo, eSKCONDITION.SK_Con_CriticalAttack)) {
        BattleSkillManager.Instance.ProcActiveSkillEffectCount(m_CardInfo, eSKCONDITION.SK_Con_CriticalAttack);
      }
    }
  }

  /// <summary>
  /// One critical roll of this card against TargetCard. Both sides' critical state is reset first.
  /// During a tutorial the roll always fails. Chance is CriticalChance minus the target's
  /// RateCriticalResist, as a percentage, and on success both sides are marked. When
  /// bEnableTargetCard is set, the roller's critical passives fire on success and the target's list
  /// gets the result.
  /// </summary>
  public bool SetCritical(BattleCard TargetCard, bool bEnableTargetCard = false) {
    m_CardInfo.Critical = false;
    m_CardInfo.CriticalAtk = 0f;
    TargetCard.m_CardInfo.AttackedCritical = false;

    // A tutorial still appends a false entry, so index lookups in IsCriticaled stay aligned.
    if (TutorialManager.CreateInstance) {
      if (bEnableTargetCard) {
        TargetCard.m_CardInfo.AttackedCriticalList.Add(TargetCard.m_CardInfo.AttackedCritical);
      }
      return false;
    }

    // For example a 0.25 chance against 0.05 resist gives 0.2, rolled as 20 out of 100; 0 or less
    // never succeeds.
    float fRateCritical = m_CardInfo.CriticalChance + -TargetCard.m_CardInfo.RateCriticalResist;
    // Percent is truncated, so 0.255 becomes 25.
    if (fRateCritical > 0 && Util.IsSuccessProbability(100, (int)(Mathf.Max(0, fRateCritical) * 100))) {
      m_CardInfo.Critical = true;
      TargetCard.m_CardInfo.AttackedCritical = true;
      if (bEnableTargetCard) {
        // 조건 없는 액티브 액티브 조건(크리티컬을 낼 경우에만)
        if (BattleSkillManager.Instance.IsHavePassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_CriticalAttack)) {
          BattleSkillManager.Instance.CreateTimingPassiveSkill(m_CardInfo, eSKCONDITION.SK_Con_CriticalAttack);
        }

        // EffectCount 스킬 ProcSkill
        if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(m_CardInfo, eSKCONDITION.SK_Con_CriticalAttack)) {
          BattleSkillManager.Instance.ProcActiveSkillEffectCount(m_CardInfo, eSKCONDITION.SK_Con_CriticalAttack);
        }
      }
    }

    // Appended after the roll, so the entry matches the flag just set or cleared.
    if (bEnableTargetCard) {
      TargetCard.m_CardInfo.AttackedCriticalList.Add(TargetCard.m_CardInfo.AttackedCritical);
    }
    return m_CardInfo.Critical;
  }

  /// <summary>
  /// Index beyond the list, for example after a shot, where no counter rolls are made, counts as no
  /// critical.
  /// </summary>
  public bool IsCriticaled(int nTargetIndex) {
    if (nTargetIndex >= m_CardInfo.AttackedCriticalList.Count) {
      return false;
    }
    return m_CardInfo.AttackedCriticalList[nTargetIndex];
  }

  /// <summary>
  /// True if any counter roll against this card succeeded; UpdateHP uses it to pick the critical
  /// label style.
  /// </summary>
  public bool IsHaveCriticaled() {
    foreach (bool bCritical in m_CardInfo.AttackedCriticalList) {
      if (bCritical) {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Leaves this card with a small positive HP after DecreaseHPByDamage. Damage is set to the
  /// integer part of HP. For example at full HP 50 with MaxHP 50, Damage becomes 49 and 1 HP
  /// remains. At HP 50 with MaxHP 80, HP becomes 50.001 and 0.001 remains. At HP 50.4, Damage is 50
  /// and 0.4 remains.
  /// </summary>
  public void SetMinimumHPFromGreat() {
    Damage = (int) m_CardInfo.HP;
    // First branch only when HP is whole and within 1 of MaxHP, and it lowers Damage only when
    // MaxHP itself is whole and equal to Damage.
    if (m_CardInfo.HP - Damage <= 0.0001f && m_CardInfo.MaxHP - m_CardInfo.HP < 1) {
      if (m_CardInfo.MaxHP - Damage <= 0.0001f) {
        Damage = (int)m_CardInfo.HP - 1;
      }
    }
    else if (m_CardInfo.HP - Damage <= 0.0001f) {
      // Raises HP just above Damage instead of lowering Damage.
      m_CardInfo.HP = Damage + 0.001f;
    }
  }

  #endregion

  #region Battle Card Player INFO popup
  /// <summary>
  /// Opens the battle card info popup for this card; ignored during a tutorial. OnPress closes it
  /// on release.
  /// </summary>
  private void BattleCardInfoClick() {
    if (TutorialManager.CreateInstance) return;
    PopupPanelManager.Instance.ShowBattleCardInfoPopup(true);
    PopupPanelManager.Instance.TransformBattleCardInfo.GetComponent<BattleCardInfoPopup>().SetBattleCardInfoPopup(m_CardInfo);
  }
  #endregion

  #region Skill Check
  /// <summary>
  /// True when the active skill can be used now and its first condition equals 56, the same literal
  /// SetActionOrder checks before opening the keeper info.
  /// </summary>
  public bool IsValidMiddleShootSkill() {
    if (!IsValidActiveSkill()) {
      return false;
    }
    // Reads data.ActiveSkill, while IsValidActiveSkill loads the skill by Skill_Main_ID.
    if (m_CardInfo.data.ActiveSkill.Sk_condition1 != 56) {
      return false;
    }
    return true;
  }
  #endregion

  /// <summary>
  /// Spawns a HP popup from a card effect. Each one sits one unit further back in Z than the
  /// previous, starting at -3: the third popup, index 2, is placed at z = -5. HP popups are never
  /// de-duplicated.
  /// </summary>
  private void CreateSkillEffectHP(SKCardEffect CardEffect, 
      GameObject ParentObject) {
    int ListCount = CardSkillEffectHPList.Count();
    GameObject EffectPart = NGUITools.AddChild(ParentObject, BattleSkillManager.Instance.SkillEffectHPPrefab);

    // Index and Z come from the list count before the add.
    EffectPart.transform.localPosition = Vector3.back * (3 + ListCount);
    EffectPart.GetComponent<CardSkillEffectHP>().SetEffect(this, ListCount, CardEffect.eSkillEffect, CardEffect.EffectValue);
    CardSkillEffectHPList.Add(EffectPart.GetComponent<CardSkillEffectHP>());
  }

  /// <summary>
  /// Same as the other overload, but with an explicit effect type and value; used for recovery
  /// popups.
  /// </summary>
  private void CreateSkillEffectHP(eSKEFFECT type, float fValue, 
      GameObject ParentObject) {
    int ListCount = CardSkillEffectHPList.Count();
    GameObject EffectPart = NGUITools.AddChild(ParentObject, BattleSkillManager.Instance.SkillEffectHPPrefab);
    EffectPart.transform.localPosition = Vector3.back * (3 + ListCount);
    EffectPart.GetComponent<CardSkillEffectHP>().SetEffect(this, ListCount, type, fValue);
    CardSkillEffectHPList.Add(EffectPart.GetComponent<CardSkillEffectHP>());
  }

  /// <summary>
  /// Spawns a non-HP popup at most once per skill id. Z starts at 0 and goes back by one unit per
  /// popup.
  /// </summary>
  private void CreateSkillEffectNotHP(SKCardEffect CardEffect, 
      GameObject ParentObject) {
    // A popup for the same skill id already present means no new popup.
    foreach (CardSkillEffectNotHP CE in CardSkillEffectNotHPList) {
      if (CE.m_SkillId == CardEffect.SkillId) {
        return;
      }
    }


    int ListCount = CardSkillEffectNotHPList.Count();
    GameObject EffectPart = NGUITools.AddChild(ParentObject, BattleSkillManager.Instance.SkillEffectNotHPPrefab);
    // Z starts at 0, unlike HP popups, which start at -3.
    EffectPart.transform.localPosition = Vector3.back * ListCount;
    EffectPart.GetComponent<CardSkillEffectNotHP>()
              .SetEffect(this, ListCount, CardEffect.eSkillEffect, CardEffect.SkillId);
    CardSkillEffectNotHPList.Add(EffectPart.GetComponent<CardSkillEffectNotHP>());
  }
}
