/*
 * Runs the pre-match team preview: it builds card thumbnails for the user's formation and for the
 * rival, shows each side's ace and the helper card in side panels, and starts the match. SetView
 * (non-PVP modes) and SetPVPView store the match context and build the rival data before the user
 * thumbnails, because each user thumbnail's chain effect reads the rival list. While the view is
 * open, Update lets the helper card (friend or PVP support) be dragged within its row, trading
 * slots and m_nIndex with neighbours, and the team-change buttons rebuild the user side from saved
 * slots 1 to 5. StartBtnClick turns the rows, in their dragged order, into BattleInfo card lists;
 * StartBattlePlay then sends the mode's start request, and OnGameStart loads the battle scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opened and closed through the SimpleComeOutBehaviour base; the setOpen and setClose overrides
/// below also drive the top info strip, so both move together.
/// </summary>
public class MainBattleTeamFormationView : SimpleComeOutBehaviour
{
    /// <summary>
    /// Level passed to GetCardExceptionExtra for filler cards while the tutorial instance exists,
    /// used in place of the ace's level.
    /// </summary>
    const ushort c_nUserExtraLevel = 5;

    /// <summary>
    /// Cards on the user side: rows of 3, 3 and 3, one keeper and one helper card, so 3+3+3+1+1 =
    /// 11. It also sets the length of the rival row-counter buffer.
    /// </summary>
    public const int c_nMaxCardCount = 11;
    /// <summary>
    /// Thumbnail slots sit 100 + 10 = 110 units apart along x. In a four-card row the last card is
    /// 330 units right of the first.
    /// </summary>
    const float c_fCardItemWidth = 100f;
    const float c_fCardSpace = 10f;
    /// <summary>
    /// Horizontal offset and duration of the slide played on a team change. The left button slides
    /// the old cards by -40 and the new ones by +40, and the right button does the reverse. The 0.3
    /// value also serves as the alpha of an adventurer friend's skill text in SetPanel.
    /// </summary>
    const float c_fMoveDistance = 40f;
    const float c_fMoveTime = 0.3f;
    /// <summary>
    /// Duration of the ease-out tweens that move cards in the helper's row, both when a card trades
    /// slots and when the released helper card snaps back.
    /// </summary>
    const float c_fThumbMoveTime = 0.2f;

    public Transform m_ParentBack; // 카드 촌뚜리들의 배경
    /// <summary>
    /// Both card parents hold children named POS_0, POS_1 and so on, one per formation row;
    /// thumbnails are parented under them and placed by local x.
    /// </summary>
    public Transform m_ParentUserCards; // 유저 카드 촌뚜리들
    public Transform m_ParentRivalCards; // 라이벌 카드 촌뚜리들

    /// <summary>
    /// Top strip with its own SimpleComeOutBehaviour, opened and closed with this view; it also
    /// holds the TeamCapacity icons that SetTeamRank sets.
    /// </summary>
    public Transform m_ParentTopInfo;
    /// <summary>
    /// The left panel shows the ace of the side on display. The right panel shows the helper card
    /// and is hidden in PVP and on the rival side.
    /// </summary>
    public Transform m_ParentLeftPanel;
    public Transform m_ParentRightPanel;
    public Transform m_ParentCapacity;

    /// <summary>
    /// The two checkboxes act as a user/rival toggle; their handlers only react when a box becomes
    /// checked.
    /// </summary>
    public UICheckbox m_BtnCheckUserTeam;
    public UICheckbox m_BtnCheckRivalTeam;

    public MatchWeather m_MatchWeather;

    Transform m_transform;

    /// <summary>
    /// Card lists in battle order, handed to BattleInfo on start. The rival list is also built when
    /// the view opens and is read by UpdateChainEff and CheckAllPositionBonusAndChainEff.
    /// </summary>
    ArrayList m_arUserCardList;     // SetTeam카드리스트
    ArrayList m_arRivalCardList = null;     // SetTeam카드리스트

    /// <summary>
    /// Update's drag swapping runs only while this is the user side, and both team-change buttons
    /// do nothing on the rival side.
    /// </summary>
    ePLAYER m_ShowPlayer;       // 현재 보여지는 파티션(유저/라이벌)

    eCONTENT m_eGameType;
    eCHAPTER m_eChapterType;
    Chapter m_Chapter;
    Match m_Match;
    FriendInfo m_Friend = null;
    /// <summary>
    /// Copied from PVPManager in SetPVPView; CreatePVPUserPlayerCards reads the support card from
    /// PVPManager directly instead.
    /// </summary>
    InvenCard m_PVPSupport = null;

    /// <summary>
    /// Formation type, weather and background, passed to BattleInfo when the match starts.
    /// </summary>
    FormationType m_eFormationType;
    eWEATHER m_eWeather;
    string m_Background;

    /// <summary>
    /// Saved team slot in use, from 1 to 5. PVP always uses slot 5, and a team passed straight to
    /// SetView is tracked as slot 1.
    /// </summary>
    int m_nTeamIndex;
    TeamFormation m_TeamFormation;
    /// <summary>
    /// Per-row card lists indexed from the FW row. The array is sized to eChFormationPosition.MAX
    /// but only rows up to GK are filled, and its entries are null until the first build.
    /// </summary>
    List<InvenCard>[] m_UserPosInvenCardList = new List<InvenCard>[(int)eChFormationPosition.MAX];
    /// <summary>
    /// Thumbnail objects in creation order, row by row. The team-change buttons pair them by index
    /// with the thumbnails found under m_ParentUserCards.
    /// </summary>
    List<GameObject> m_UserCardObjectList = new List<GameObject>();

    List<InvenCard>[] m_RivalPosInvenCardList = new List<InvenCard>[(int)eChFormationPosition.MAX];
    List<GameObject> m_RivalCardObjectList = new List<GameObject>();

    /// <summary>
    /// True when the view is opened to pick the card for creating an all-star room; start then
    /// sends a create request instead of starting a match.
    /// </summary>
    bool m_IsForCreateAllStarMatch = false;

    /// <summary>
    /// Row index that holds the helper card (friend or PVP support), and that card's draggable
    /// thumbnail.
    /// </summary>
    int m_nPlusCardPosIndex = 0;
    GameObject m_PlusCardThumbObject = null;
    /// <summary>
    /// Set only after all thumbnails are built. Update does no drag checks while it is false, which
    /// covers the rebuild during a team change.
    /// </summary>
    bool m_CreateCompleteThumbnail = false;

    /// <summary>
    /// Blocks repeated start and back presses; it is set after a start request and cleared one
    /// second later by InitStartBtnClick.
    /// </summary>
    public bool m_StartBtnClick = false;

	/// <summary>
	/// Read by each thumbnail's UpdateChainEff, so the rival list must exist before user thumbnails
	/// are made. CurFriendCard is null when there is no friend, as in PVP.
	/// </summary>
	public ArrayList CurRivalCardList { get { return m_arRivalCardList; } }
    public InvenCard CurFriendCard { get { return (m_Friend == null) ? null : m_Friend.CardInfo; } }
    public TeamFormation CurUserTeamFormation { get { return m_TeamFormation; } }

    /// <summary>
    /// Registers the close callback and the checkbox handlers, and checks the user box so that the
    /// user side is the one on display.
    /// </summary>
    void Awake()
    {
        base.Awake();

        m_transform = transform;
        OnEndCloseFunc = new Action(OnEndCloseTeamPreview);
        m_BtnCheckUserTeam.onStateChange = new UICheckbox.OnStateChange(OnUserTeamCheckBtn);
        m_BtnCheckRivalTeam.onStateChange = new UICheckbox.OnStateChange(OnRivalTeamCheckBtn);

        m_BtnCheckUserTeam.isChecked = true;
    }
        
    /// <summary>
    /// Runs once the close animation ends and unloads the team preview sub-scene.
    /// </summary>
    void OnEndCloseTeamPreview()
    {
        SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.TEAM_PREVIEW, false);
    }

    /// <summary>
    /// Entry for non-PVP modes. It resets the view state, stores the match context, picks the team,
    /// builds the rival data before the user thumbnails so chain effects can read it, fills both
    /// panels and opens the view. m_Friend must be non-null, and the rival builders read m_Match.
    /// </summary>
    public void SetView(eCONTENT gameType, eCHAPTER ChapterType, Chapter chapter, Match match, FriendInfo friend, TeamFormation team = null, bool isForCreateAllStarMatch = false, string _Background = "")
    {
        m_CreateCompleteThumbnail = false;
        m_ShowPlayer = ePLAYER.PLAYER_USER;
        m_BtnCheckUserTeam.isChecked = true;
        m_StartBtnClick = false;

        m_eGameType = gameType;
        m_eChapterType = ChapterType;
        m_Chapter = chapter;
        m_Match = match;
        m_Friend = friend;
        m_Background = _Background;
        // With no match, the weather keeps its previous value.
        if (m_Match != null)
            m_eWeather = (eWEATHER)m_Match.match_weather;

        m_IsForCreateAllStarMatch = isForCreateAllStarMatch;

        // No team given: load the last played slot from PlayerPrefs. A missing key reads as 0,
        // which becomes slot 1.
        if (team == null)
        {
            m_nTeamIndex = PlayerPrefs.GetInt(Singleton<OptionManager>.Instance.GetPlayerPrefsKey("PlayTeamIdx"));
            if(m_nTeamIndex == 0)
                m_nTeamIndex = 1;
                
            m_TeamFormation = Singleton<TeamFormationManager>.Instance.GetFormation(m_nTeamIndex);

            UpdateTeamIndexLabel();
        }
        else
        {
            // An explicit team is shown on its own, so the slot arrows and the slot index are
            // hidden below.
            m_nTeamIndex = 1;
            m_TeamFormation = team;
        }

        // Only joining an existing all-star room records its SID; creating a room, or any other
        // mode, stores 0.
        Singleton<BattleInfo>.Instance.AllStarRoomSID = ((gameType == eCONTENT.ALLSTAR) && !isForCreateAllStarMatch) ? Singleton<MatchManager>.Instance.MyAllStarRoomInfo.SID : 0L;

        // Slot switching is offered only when the team came from the saved slots.
        m_ParentBack.Find("BtnLeft").gameObject.SetActive(team == null);
        m_ParentBack.Find("BtnRight").gameObject.SetActive(team == null);
        m_ParentBack.Find("FormationIndex").gameObject.SetActive(team == null);

        m_MatchWeather.SetWeather(m_eWeather, false, true);

        // m_ShowPlayer was just set to the user, so this branch always runs. The rival data is
        // built with bSetBattleInfo false, because BattleInfo is written only when the match
        // starts.
        if(m_ShowPlayer == ePLAYER.PLAYER_USER)
        {
            // A champion colosseum match gives every rival card the ChampMatchLv level instead of
            // each slot's own level.
            if(m_eGameType == eCONTENT.COLOSSEUM && Singleton<ColosseumManager>.Instance.ChampMatch != 0) // 챔프경기
                SetChampColosseumRivalPlayerCards(false);
            else
                SetRivalPlayerCards(false);

            SetUserPlayerCardObject();
        }
        else
            SetRivalPlayerCardObject();

        // A team with no ace falls back to GetExceptionAceCard. The same fallback recurs wherever
        // the user's ace is needed.
        InvenCard cardAceInfo = m_TeamFormation.Ace;
        if(cardAceInfo == null)
            cardAceInfo = m_TeamFormation.GetExceptionAceCard();

        SetPanel(m_ParentLeftPanel, cardAceInfo);
        // m_Friend must not be null here. A virtual hero is shown as the HERO help type, and
        // everyone else as FRIEND. This call also writes BattleInfo.m_eHelpCard.
        SetPanel(m_ParentRightPanel, m_Friend.CardInfo, ((m_Friend.State == FriendInfo.FriendState.VIRTUAL_HERO) ? eHELPCARD.HERO : eHELPCARD.FRIEND), m_Friend);

        // Cleared so that no match counts as played until StartBattlePlay sets it.
        Singleton<MatchManager>.Instance.PlayMatchId = 0;

        // The thumbnails now exist, so Update may start checking helper-card drags.
        m_CreateCompleteThumbnail = true;

        UpdateBackGround(m_ShowPlayer);

        setOpen();
        // Hides the main menu background layers while this view covers the screen.
        MenuMain.instance.SetShowParentBackGround(false);

        MenuMain.instance.subContentsMenuBg.SetActive(false);
        
        if( TutorialManager.CreateInstance ) // #29803 튜토리얼 도중에 팀 프리뷰를 볼 수 있다..
        {
            SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.FRIEND, true);	
            SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.CARDMANAGE, true);	
        }
    }

    /// <summary>
    /// Entry for PVP. It mirrors SetView but uses team slot 5, PVPManager's weather and support
    /// card, and no friend. The rival thumbnails are built before SetPVPRivalPlayerCards because
    /// that method reads m_RivalPosInvenCardList. Both are built before the user thumbnails for the
    /// sake of the chain effects.
    /// </summary>
    public void SetPVPView(string _Background)
    {
        m_CreateCompleteThumbnail = false;
        m_ShowPlayer = ePLAYER.PLAYER_USER;
        m_BtnCheckUserTeam.isChecked = true;
        m_StartBtnClick = false;

        m_Match = null;

        m_eGameType = eCONTENT.PVP;
        m_eWeather = Singleton<PVPManager>.Instance.PVPWeather;
        m_Background = _Background;
        
        // Only LEAGUE and ARENA set a chapter type here, and StartBattlePlay picks the PVP start
        // request from it.
        if (Singleton<PVPManager>.Instance.PVPType == ePVPTYPE.LEAGUE)
            m_eChapterType = eCHAPTER.LEAGUE;
        else if(Singleton<PVPManager>.Instance.PVPType == ePVPTYPE.ARENA)
            m_eChapterType = eCHAPTER.ARENA;
            
        m_Friend = null;
        m_PVPSupport = Singleton<PVPManager>.Instance.PVPSupportCard;

        m_IsForCreateAllStarMatch = false;

        m_nTeamIndex = 5; // PVP는 5번 팀 사용
        m_TeamFormation = Singleton<TeamFormationManager>.Instance.GetFormation(m_nTeamIndex);
                
        UpdateTeamIndexLabel();

        Singleton<BattleInfo>.Instance.AllStarRoomSID = 0;

        m_ParentBack.Find("BtnLeft").gameObject.SetActive(m_TeamFormation == null);
        m_ParentBack.Find("BtnRight").gameObject.SetActive(m_TeamFormation == null);
        m_ParentBack.Find("FormationIndex").gameObject.SetActive(m_TeamFormation == null);

        m_MatchWeather.SetWeather(m_eWeather, false, true);

        SetRivalPlayerCardObject();
        
        // Runs with bSetBattleInfo false, so this pass only applies position bonuses and builds
        // m_arRivalCardList for the chain effects.
        SetPVPRivalPlayerCards(false);

        SetUserPlayerCardObject();

        InvenCard cardAceInfo = m_TeamFormation.Ace;
        if(cardAceInfo == null)
            cardAceInfo = m_TeamFormation.GetExceptionAceCard();

        SetPanel(m_ParentLeftPanel, cardAceInfo);
        SetPanel(m_ParentRightPanel, null);

        Singleton<MatchManager>.Instance.PlayMatchId = 0;

        m_CreateCompleteThumbnail = true;

        UpdateBackGround(m_ShowPlayer);

        setOpen();
        MenuMain.instance.SetShowParentBackGround(false);

        MenuMain.instance.subContentsMenuBg.SetActive(false);
    }

    /// <summary>
    /// Drag swap for the helper card. Each frame it checks the thumbnails in the helper's row that
    /// have an idle TweenPosition against the helper's current x. When IsMoveCollider reports a hit
    /// within 200 units, that card trades collider x and m_nIndex with the helper and tweens to the
    /// slot the helper held, so dragging across a row reorders it.
    /// </summary>
    void Update()
    {
        if(m_CreateCompleteThumbnail)
            if(m_ShowPlayer == ePLAYER.PLAYER_USER)
            {
                Transform PosParentObj = m_ParentUserCards.Find(string.Format("POS_{0}", m_nPlusCardPosIndex));
                MenuCardThumb[] arThumbs = PosParentObj.GetComponentsInChildren<MenuCardThumb>();
                for(int i = 0; i < arThumbs.Length; ++i)
                {
                    TweenPosition ThumbTwPos = arThumbs[i].GetComponent<TweenPosition>();
                    // A running tween means the card is already moving, and a thumbnail without a
                    // TweenPosition is skipped.
                    if(ThumbTwPos != null && !ThumbTwPos.enabled)
                        if(arThumbs[i].IsMoveCollider(m_PlusCardThumbObject.transform.localPosition.x))
                        {
                            float distance = Mathf.Abs(arThumbs[i].ColliderPosX - m_PlusCardThumbObject.GetComponent<MenuCardThumbFriend>().ColliderPosX);
                            // Slots are 110 apart, so only an adjacent slot passes this test; two
                            // slots away is 220.
                            if(distance > 200.0f)
                                continue;
                            
                            // Trading ColliderPosX and m_nIndex keeps each card's home slot, and
                            // the order SetUserPlayerCards reads later, in step with what is
                            // drawn.
                            float temppos = arThumbs[i].ColliderPosX;
                            arThumbs[i].ColliderPosX = m_PlusCardThumbObject.GetComponent<MenuCardThumbFriend>().ColliderPosX;
                            m_PlusCardThumbObject.GetComponent<MenuCardThumbFriend>().ColliderPosX = temppos;

                            int tempindex = arThumbs[i].m_nIndex;
                            arThumbs[i].m_nIndex = m_PlusCardThumbObject.GetComponent<MenuCardThumbFriend>().m_nIndex;
                            m_PlusCardThumbObject.GetComponent<MenuCardThumbFriend>().m_nIndex = tempindex;
                            

                            // Tweens from where the card is now to the slot it has just taken
                            // over.
                            ThumbTwPos.from = ThumbTwPos.transform.localPosition;
                            ThumbTwPos.to = new Vector3(arThumbs[i].ColliderPosX, arThumbs[i].transform.localPosition.y);
                            ThumbTwPos.Play(true);
                            ThumbTwPos.Reset();
                        }
                }
            }
    }

    /// <summary>
    /// Runs when the helper thumbnail is released. It eases to the x in its ColliderPosX, which
    /// Update may have changed during the drag, and keeps z at -1.
    /// </summary>
    void FriendThumbUnPress()
    {
        MenuCardThumbFriend Script = m_PlusCardThumbObject.GetComponent<MenuCardThumbFriend>();

        Vector3 EndPos = new Vector3(Script.ColliderPosX, m_PlusCardThumbObject.transform.localPosition.y, -1f);
        TweenPosition ThumbTwPos = TweenPosition.Begin(m_PlusCardThumbObject, c_fThumbMoveTime, EndPos);
        ThumbTwPos.onFinished = EndMoveFriendThumb;
    }

    /// <summary>
    /// Removes the finished tween component from the helper thumbnail.
    /// </summary>
    void EndMoveFriendThumb(UITweener tween)
    {
        Destroy(tween);
    }

    public override void setOpen()
    {
        base.setOpen();

        m_ParentTopInfo.GetComponent<SimpleComeOutBehaviour>().setOpen();
    }

    public override void setClose()
    {
        base.setClose();

        m_ParentTopInfo.GetComponent<SimpleComeOutBehaviour>().setClose();
    }

    /// <summary>
    /// Builds one ordinary thumbnail from the CardThumb prefab under a row node. Only cards in the
    /// helper's row get a disabled TweenPosition, and without one Update never moves them.
    /// </summary>
    GameObject CreateCardThumbnail(InvenCard InvenCardData, Transform Parent, bool SameFriendLine)
    {
        GameObject CardThumbObject = Instantiate(Resources.Load("Prefab/Main/CardThumb")) as GameObject;
        CardThumbObject.transform.parent = Parent;
        CardThumbObject.transform.localScale = Vector3.one;

        if(SameFriendLine)
        {
            TweenPosition ThumbTwPos = (TweenPosition)CardThumbObject.AddComponent("TweenPosition");
            ThumbTwPos.method = UITweener.Method.EaseOut;
            ThumbTwPos.duration = c_fThumbMoveTime;
            ThumbTwPos.enabled = false;
        }

        MenuCardThumb Script = CardThumbObject.GetComponent<MenuCardThumb>();

        UISprite SprCard = Script.SprTexCard.GetComponent<UISprite>();
        // The level text uses the localised ui_ch_level format with the card level as its
        // argument.
        Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(SprCard, InvenCardData, true);

        Script.LabelLevel.text = string.Format(DBManager.Instance.GetText("ui_ch_level"), InvenCardData.Lv);
        return CardThumbObject;
    }

    /// <summary>
    /// Builds the draggable helper thumbnail. A UIDragObjectLimit limited to the x axis moves the
    /// object itself, and releasing it calls FriendThumbUnPress.
    /// </summary>
    GameObject CreateCardThumbnailFriend(InvenCard InvenCardData, Transform Parent)
    {
        GameObject CardThumbObject = Instantiate(Resources.Load("Prefab/Main/CardThumbFriend")) as GameObject;
        CardThumbObject.transform.parent = Parent;
        CardThumbObject.transform.localScale = Vector3.one;

        UIDragObjectLimit UIDragScript = (UIDragObjectLimit)CardThumbObject.AddComponent("UIDragObjectLimit");
        UIDragScript.dragEffect = UIDragObjectLimit.DragEffect.None;
        UIDragScript.target = CardThumbObject.transform;
        UIDragScript.scale = Vector3.right;
        UIDragScript.ActionUnPress = FriendThumbUnPress;

        // Shifts the collider by -1 in z, matching the -1 z given to the helper's position, so it
        // sits apart from the other cards in the row.
        CardThumbObject.GetComponent<BoxCollider>().center += Vector3.back;

        MenuCardThumbFriend Script = CardThumbObject.GetComponent<MenuCardThumbFriend>();

        UISprite SprCard = Script.SprTexCard.GetComponent<UISprite>();
        Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(SprCard, InvenCardData, true);

        Script.LabelLevel.text = string.Format(DBManager.Instance.GetText("ui_ch_level"), InvenCardData.Lv);
        return CardThumbObject;
    }

    /// <summary>
    /// Builds the user side for non-PVP modes. It fills each row with formation cards, where
    /// GetCardExceptionExtra supplies fillers for empty slots, appends the friend card to its row,
    /// and then creates and places the thumbnails. It requires m_Friend.
    /// </summary>
    void CreateUserPlayerCards()
    {
        InvenCard cardAceInfo = m_TeamFormation.Ace;
        if(cardAceInfo == null)
            cardAceInfo = m_TeamFormation.GetExceptionAceCard();

        // 포지션에 해당하는 실제 유저카드를 담은 2차원 리스트
        int[] CardInfoCountForPosition = { 3, 3, 3, 1 }; // 3-3-3과 생산순서가 맞아야하기 때문에, 일단 하드코딩
        // Rows are filled from FW up to GK using the 3-3-3-1 counts in CardInfoCountForPosition;
        // the row index plus one gives the matching eChPosition.
        m_UserPosInvenCardList = new List<InvenCard>[(int)eChFormationPosition.MAX];

        for (int i = 0; i <= (int)eChFormationPosition.GK; ++i) // FW포지션부터 쭈~욱~
        {
            m_UserPosInvenCardList[i] = new List<InvenCard>();
            for (int j = 0; j < CardInfoCountForPosition[i]; ++j)
            {
                // In the tutorial, fillers get level c_nUserExtraLevel and no element; otherwise
                // they take the ace's level and first element.
                if (TutorialManager.CreateInstance)
                {
                    m_UserPosInvenCardList[i].Add(m_TeamFormation.GetCardExceptionExtra((eChPosition)(i + 1), j, c_nUserExtraLevel, eChElement.nothing)); // 빈공간 채우기
                }
                else
                {
                    m_UserPosInvenCardList[i].Add(m_TeamFormation.GetCardExceptionExtra((eChPosition)(i + 1), j, cardAceInfo.Lv, cardAceInfo.CharInfo.Ch_Elements[0])); // 빈공간 채우기
                }
            }
        }

        // 친구카드 채워넣기
        m_nPlusCardPosIndex = (int)m_Friend.CardInfo.CharInfo.Ch_Position - 1;
        // The row is the card's position minus one.
        if(m_Friend.CardInfo.CharInfo.Ch_Position == eChPosition.GK)    // 친구카드가 골키퍼면 수비리스트에 넣어줌
            --m_nPlusCardPosIndex;
        // Appended last, so the friend takes the rightmost slot of its row and makes that row one
        // card longer.
        m_UserPosInvenCardList[m_nPlusCardPosIndex].Add(m_Friend.CardInfo);

        // 카드 출력하기 - UI
        for (int i = 0; i < m_UserPosInvenCardList.Length; ++i)
        {
            Transform PosParentObj = m_ParentUserCards.Find(string.Format("POS_{0}", i));

            // Rows are centred around x = 0 through UIUtil, and each card steps 110 units right;
            // with four cards the slots are fFirstPosX, +110, +220 and +330.
            float fFirstPosX = UIUtil.GetFirstPositionByCenterAlign(0.0f, c_fCardItemWidth, m_UserPosInvenCardList[i].Count, c_fCardSpace);
            bool SameFriendLine = (i == m_nPlusCardPosIndex) ? true : false;

            for (int j = 0; j < m_UserPosInvenCardList[i].Count; ++j)
            {
                InvenCard cardInfo = m_UserPosInvenCardList[i][j];
                // Ace and friend are matched by reference, so only the exact objects from the
                // formation and from FriendInfo count.
                bool IsAce = (cardAceInfo == cardInfo) ? true : false;
                bool IsFriend = (m_Friend.CardInfo == cardInfo) ? true : false;

                GameObject CardThumbObject = null;
                if (!IsFriend)
                    CardThumbObject = CreateCardThumbnail(cardInfo, PosParentObj, SameFriendLine);
                else if (IsFriend)
                {
                    CardThumbObject = CreateCardThumbnailFriend(cardInfo, PosParentObj);
                    m_PlusCardThumbObject = CardThumbObject;
                }
                   
                MenuCardThumbBase Script = CardThumbObject.GetComponent<MenuCardThumbBase>();
                Script.Init(cardInfo, i, j, IsAce, IsFriend, true, m_eWeather, true);
                // Chain effects read the formation, the friend card and the rival list, which is
                // why the rival list is built first.
                Script.UpdateChainEff(m_TeamFormation, CurFriendCard, CurRivalCardList);

                float fItemPosX = fFirstPosX + j * (c_fCardItemWidth + c_fCardSpace);
                CardThumbObject.transform.localPosition = Vector3.right * fItemPosX;
                // The slot x is handed to SetColliderPos together with whether this row is the
                // helper's.
                Script.SetColliderPos(fItemPosX, SameFriendLine);

                // The helper sits at z -1 and may only be dragged between its row's first slot and
                // its own slot, which is the last one.
                if (IsFriend)
                {
                    CardThumbObject.transform.localPosition += Vector3.back;

                    UIDragObjectLimit UIDragScript = CardThumbObject.GetComponent<UIDragObjectLimit>();
                    UIDragScript.LimitStartPos = new Vector3(fFirstPosX, 0.0f, -1f);
                    UIDragScript.LimitEndPos = new Vector3(fItemPosX, 0.0f, -1f); // UIDragObject Left Limit는 left값이 0보다 커야하므로, 흠...

                }

                // Every thumbnail, helper included, is kept for later destruction and for the
                // team-change slide.
                m_UserCardObjectList.Add(CardThumbObject);
            }
        }
    }

    /// <summary>
    /// PVP version of CreateUserPlayerCards. It has no tutorial branch, and PVPManager's support
    /// card takes the friend's place.
    /// </summary>
    void CreatePVPUserPlayerCards()
    {
        InvenCard cardAceInfo = m_TeamFormation.Ace;
        if(cardAceInfo == null)
            cardAceInfo = m_TeamFormation.GetExceptionAceCard();

        int[] CardInfoCountForPosition = { 3, 3, 3, 1 }; // 3-3-3과 생산순서가 맞아야하기 때문에, 일단 하드코딩
        m_UserPosInvenCardList = new List<InvenCard>[(int)eChFormationPosition.MAX];

        for (int i = 0; i <= (int)eChFormationPosition.GK; ++i) // FW포지션부터 쭈~욱~
        {
            m_UserPosInvenCardList[i] = new List<InvenCard>();
            for (int j = 0; j < CardInfoCountForPosition[i]; ++j)
            {
                m_UserPosInvenCardList[i].Add(m_TeamFormation.GetCardExceptionExtra((eChPosition)(i + 1), j, cardAceInfo.Lv, cardAceInfo.CharInfo.Ch_Elements[0])); // 빈공간 채우기
            }
        }

        // 서포터카드 채워넣기
        InvenCard PVPSupportCard = Singleton<PVPManager>.Instance.PVPSupportCard;
        // The support card gets the same row rule as a friend: position minus one, with a
        // goalkeeper moved one row earlier.
        m_nPlusCardPosIndex = (int)PVPSupportCard.CharInfo.Ch_Position - 1; 
        if(PVPSupportCard.CharInfo.Ch_Position == eChPosition.GK)    
            --m_nPlusCardPosIndex;
        m_UserPosInvenCardList[m_nPlusCardPosIndex].Add(PVPSupportCard);

         // 카드 출력하기 - UI
        for (int i = 0; i < m_UserPosInvenCardList.Length; ++i)
        {
            Transform PosParentObj = m_ParentUserCards.Find(string.Format("POS_{0}", i));

            float fFirstPosX = UIUtil.GetFirstPositionByCenterAlign(0.0f, c_fCardItemWidth, m_UserPosInvenCardList[i].Count, c_fCardSpace);
            bool SameFriendLine = (i == m_nPlusCardPosIndex) ? true : false;

            for (int j = 0; j < m_UserPosInvenCardList[i].Count; ++j)
            {
                InvenCard cardInfo = m_UserPosInvenCardList[i][j];
                bool IsAce = (cardAceInfo == cardInfo) ? true : false;
                // The support card is recognised by comparing handles with SupportCardID rather
                // than by reference.
                bool IsFriend = (cardInfo.Handle == Singleton<PVPManager>.Instance.SupportCardID) ? true : false;

                GameObject CardThumbObject = null;
                if (!IsFriend)
                    CardThumbObject = CreateCardThumbnail(cardInfo, PosParentObj, SameFriendLine);
                else if (IsFriend)
                {
                    CardThumbObject = CreateCardThumbnailFriend(cardInfo, PosParentObj);
                    m_PlusCardThumbObject = CardThumbObject;
                }
                   
                MenuCardThumbBase Script = CardThumbObject.GetComponent<MenuCardThumbBase>();
                Script.Init(cardInfo, i, j, IsAce, IsFriend, true, m_eWeather, true);
                // CurFriendCard is null in PVP, so chain effects are worked out without a friend
                // card.
                Script.UpdateChainEff(m_TeamFormation, CurFriendCard, CurRivalCardList);

                float fItemPosX = fFirstPosX + j * (c_fCardItemWidth + c_fCardSpace);
                CardThumbObject.transform.localPosition = Vector3.right * fItemPosX;
                Script.SetColliderPos(fItemPosX, SameFriendLine);

                if (IsFriend)
                {
                    CardThumbObject.transform.localPosition += Vector3.back;

                    UIDragObjectLimit UIDragScript = CardThumbObject.GetComponent<UIDragObjectLimit>();
                    UIDragScript.LimitStartPos = new Vector3(fFirstPosX, 0.0f, -1f);
                    UIDragScript.LimitEndPos = new Vector3(fItemPosX, 0.0f, -1f); // UIDragObject Left Limit는 left값이 0보다 커야하므로, 흠...

                }

                m_UserCardObjectList.Add(CardThumbObject);
            }
        }
    }


    /// <summary>
    /// Builds rival thumbnails for non-PVP matches from the match's sixteen player slots, read as
    /// rows of eChFormationPosition.MAX per position; a slot of 0 is empty. Each card gets a fresh
    /// handle. Levels come from the match, or from ChampMatchLv when the match is an RMatch.
    /// </summary>
    void CreateRivalPlayerCards()
    {
        // The trailing zeros pad the array to sixteen entries, and zero slots count as empty.
        int[] arCardList = { m_Match.match_player_f1, m_Match.match_player_f2, m_Match.match_player_f3, m_Match.match_player_f4,
                                        m_Match.match_player_m1, m_Match.match_player_m2, m_Match.match_player_m3, m_Match.match_player_m4,
                                        m_Match.match_player_d1, m_Match.match_player_d2, m_Match.match_player_d3, m_Match.match_player_d4,
                                        m_Match.match_player_g, 0, 0, 0 }; // AS카드 제거하고 4번 방어로 이동 : #30766. 그렇게 하드코딩 해버림..흠..
        int[] arCardLevelList = { m_Match.match_player_f1_lv, m_Match.match_player_f2_lv, m_Match.match_player_f3_lv, m_Match.match_player_f4_lv,
                                              m_Match.match_player_m1_lv, m_Match.match_player_m2_lv, m_Match.match_player_m3_lv, m_Match.match_player_m4_lv,
                                              m_Match.match_player_d1_lv, m_Match.match_player_d2_lv, m_Match.match_player_d3_lv, m_Match.match_player_d4_lv,
                                              m_Match.match_player_g_lv, 0, 0, 0 };

        // 포지션별 카드배치수 FW, MF, DF, GK를 알아야한다.-> 3-3-3-1 배치만 가능!
        int[] CardListCountForPosition = new int[(int)eChFormationPosition.MAX]; // 포지션별 개수 리스트
        for (int i = 0; i < (int)eChFormationPosition.MAX; ++i) // 포지션별 카드개수 알아보기~
        {
            for (int j = 0; j < (int)eChFormationPosition.MAX; ++j)
            {
                // Only nonzero slots are counted for each row. Cards are then taken from the start
                // of each row, so empty slots must come at a row's end.
                if (arCardList[i * (int)eChFormationPosition.MAX + j] != 0)
                {
                    ++CardListCountForPosition[i];
                }
            }
        }
        // 포지션별 카드 생성
        byte[] PassiveInfo = { 1, 0, 0, 0 };
        // Passive levels default to {1,0,0,0}. A positive match_skill_lv sets all four entries to
        // that level; for example, 3 gives {3,3,3,3}.
        if(m_Match != null && m_Match.match_skill_lv > 0)
        {
            for(int i = 0; i < PassiveInfo.Length; ++i)
                PassiveInfo[i] = (byte)m_Match.match_skill_lv;
        }
        
        int[] CardListCount = { CardListCountForPosition[0], CardListCountForPosition[1], CardListCountForPosition[2],
                                CardListCountForPosition[3] };
        m_RivalPosInvenCardList = new List<InvenCard>[(int)eChFormationPosition.MAX];
        for (int i = 0; i <= (int)eChFormationPosition.GK; ++i)
        {
            m_RivalPosInvenCardList[i] = new List<InvenCard>();
            int start = i * (int)eChFormationPosition.MAX;
            for (int j = 0; j < CardListCount[i]; ++j)
            {
                InvenCard cardInfo = null;
                // An RMatch gives every card ChampMatchLv; other matches use each slot's own
                // level.
                if (m_Match is RMatch)
                {
                    cardInfo = new InvenCard(Singleton<HandleGenerator>.Instance.Gen(), arCardList[start + j], (ushort)Singleton<ColosseumManager>.Instance.ChampMatchLv, 0, 0,
                                                                            0, 0, 0, 0, 0, PassiveInfo, null, 0, 0, 0, false);
                }
                else
                {
                    cardInfo = new InvenCard(Singleton<HandleGenerator>.Instance.Gen(), arCardList[start + j], (ushort)arCardLevelList[start + j], 0, 0,
                                                                             0, 0, 0, 0, 0, PassiveInfo, null, 0, 0, 0, false);
                }

                m_RivalPosInvenCardList[i].Add(cardInfo);
            }
        }

        // 카드 출력하기 - UI
        int Index = m_RivalPosInvenCardList.Length - 1;
        // Rows are drawn in reverse node order: the FW row goes to the highest POS node and GK to
        // POS_0, the opposite of the user side. i still labels the card's own row.
        for (int i = 0; i < m_RivalPosInvenCardList.Length; ++i)
        {
            Transform PosParentObj = m_ParentRivalCards.Find(string.Format("POS_{0}", Index));

            float fFirstPosX = UIUtil.GetFirstPositionByCenterAlign(0.0f, c_fCardItemWidth, m_RivalPosInvenCardList[i].Count, c_fCardSpace);

            for (int j = 0; j < m_RivalPosInvenCardList[i].Count; ++j)
            {
                InvenCard cardInfo = m_RivalPosInvenCardList[i][j];
                // The rival ace is matched by character ID, so every card with the ace's ID is
                // flagged.
                bool IsAce = (cardInfo.CharInfo.Ch_ID == m_Match.match_player_ace) ? true : false;

                GameObject CardThumbObject = null;
                CardThumbObject = CreateCardThumbnail(cardInfo, PosParentObj, false);
                CardThumbObject.GetComponent<MenuCardThumbBase>().Init(cardInfo, i, j, IsAce, false, false, m_eWeather, false);

                float fItemPosX = fFirstPosX + j * (c_fCardItemWidth + c_fCardSpace);
                CardThumbObject.transform.localPosition = Vector3.right * fItemPosX;
                CardThumbObject.GetComponent<MenuCardThumbBase>().SetColliderPos(fItemPosX, false);

                m_RivalCardObjectList.Add(CardThumbObject);
            }

            --Index;

        }
    }

    /// <summary>
    /// Builds PVP rival thumbnails. PVPManager's team slots 0 to 9 fill rows of 3-3-3-1. Each card
    /// is inserted at the front of its row, so slots 0, 1 and 2 end up as [2, 1, 0]. Slot 10 is the
    /// support card.
    /// </summary>
    void CreatePVPRivalPlayerCards()
    {
        int[] CardListCountForPosition = { 3, 3, 3, 1}; // 포지션별 개수 리스트
        m_RivalPosInvenCardList = new List<InvenCard>[(int)eChFormationPosition.MAX];

        int SetCardPosIndex = 0;

        // The target's ace marks the ace thumbnail and supplies the level and element for a
        // created support card.
        InvenCard PVPTargetAceInfo = Singleton<PVPManager>.Instance.GetPVPTargetAceInfo();
        for (int i = 0; i <= (int)eChFormationPosition.GK; ++i)
        {
            m_RivalPosInvenCardList[i] = new List<InvenCard>();
            for (int j = 0; j < CardListCountForPosition[i]; ++j)
            {
                // 제일 앞에
                m_RivalPosInvenCardList[i].Insert(0, Singleton<PVPManager>.Instance.GetPVPTargetTeamInfo(SetCardPosIndex));

                ++SetCardPosIndex;
            }
        }

        // 서포터카드 채워넣기 - 서포터카드가 없으면 생성
        InvenCard PVPTargetSupportInfo = Singleton<PVPManager>.Instance.GetPVPTargetTeamInfo(10); 
        // When slot 10 has ID 0, an extra MF card is created at the ace's level and first element.
        if(PVPTargetSupportInfo.ID == 0)
            PVPTargetSupportInfo = Singleton<TeamFormationManager>.Instance.CreateExceptitonExtra(eChPosition.MF, PVPTargetAceInfo.Lv, PVPTargetAceInfo.CharInfo.Ch_Elements[0]);

        // Same row rule as the user's helper: position minus one, and a goalkeeper goes one row
        // earlier, to DF.
        int supportIndex = (int)PVPTargetSupportInfo.CharInfo.Ch_Position - 1; 
        if(PVPTargetSupportInfo.CharInfo.Ch_Position == eChPosition.GK)    
            --supportIndex;
        m_RivalPosInvenCardList[supportIndex].Add(PVPTargetSupportInfo);

        // 카드 출력하기 - UI
        int Index = m_RivalPosInvenCardList.Length - 1;
        for (int i = 0; i < m_RivalPosInvenCardList.Length; ++i)
        {
            Transform PosParentObj = m_ParentRivalCards.Find(string.Format("POS_{0}", Index));

            float fFirstPosX = UIUtil.GetFirstPositionByCenterAlign(0.0f, c_fCardItemWidth, m_RivalPosInvenCardList[i].Count, c_fCardSpace);

            for (int j = 0; j < m_RivalPosInvenCardList[i].Count; ++j)
            {
                InvenCard cardInfo = m_RivalPosInvenCardList[i][j];
                // The PVP ace is matched by handle, so only that one card is flagged.
                bool IsAce = (cardInfo.Handle == PVPTargetAceInfo.Handle) ? true : false;

                GameObject CardThumbObject = null;
                CardThumbObject = CreateCardThumbnail(cardInfo, PosParentObj, false);
                CardThumbObject.GetComponent<MenuCardThumbBase>().Init(cardInfo, i, j, IsAce, false, false, m_eWeather, true);

                float fItemPosX = fFirstPosX + j * (c_fCardItemWidth + c_fCardSpace);
                CardThumbObject.transform.localPosition = Vector3.right * fItemPosX;
                CardThumbObject.GetComponent<MenuCardThumbBase>().SetColliderPos(fItemPosX, false);

                m_RivalCardObjectList.Add(CardThumbObject);
            }

            --Index;
        }
    }

    /// <summary>
    /// Rebuilds the user side from scratch: it destroys the old thumbnails, empties the row lists,
    /// builds the mode's thumbnails and refreshes the top capacity icon. Unity defers Destroy to
    /// the end of the frame, so the old objects stay children until then.
    /// </summary>
    void SetUserPlayerCardObject()
    {
        for (int i = 0; i < m_UserCardObjectList.Count; ++i)
        {
            GameObject CurGameObject = m_UserCardObjectList[i];
            if (CurGameObject != null)
                Destroy(CurGameObject);
        }
        m_UserCardObjectList.Clear();

        // Entries are null before the first build, hence the check.
        for(int i = 0; i < m_UserPosInvenCardList.Length; ++i)
        {
            if(m_UserPosInvenCardList[i] != null)
                m_UserPosInvenCardList[i].Clear();
        }
        m_UserPosInvenCardList = null;

        if(m_eGameType == eCONTENT.PVP)
            CreatePVPUserPlayerCards();
        else
            CreateUserPlayerCards();

        SetTeamRank(true, m_UserPosInvenCardList);
    }

    /// <summary>
    /// Rival counterpart of SetUserPlayerCardObject; in PVP it must run before
    /// SetPVPRivalPlayerCards, which reads the rows built here.
    /// </summary>
    void SetRivalPlayerCardObject()
    {
        for (int i = 0; i < m_RivalCardObjectList.Count; ++i)
        {
            GameObject CurGameObject = m_RivalCardObjectList[i];
            if (CurGameObject != null)
                Destroy(CurGameObject);
        }
        m_RivalCardObjectList.Clear();

        for(int i = 0; i < m_RivalPosInvenCardList.Length; ++i)
        {
            if(m_RivalPosInvenCardList[i] != null)
                m_RivalPosInvenCardList[i].Clear();
        }
        m_RivalPosInvenCardList = null;

        if(m_eGameType == eCONTENT.PVP)
            CreatePVPRivalPlayerCards();
        else
            CreateRivalPlayerCards();

        SetTeamRank(false, m_RivalPosInvenCardList);
    }

    /// <summary>
    /// Builds the user battle list when the match starts, then hands it to BattleInfo along with
    /// the formation type, match data and friend. Ordinary rows keep their list order. The helper's
    /// row is read from its thumbnails in m_nIndex order, so drag swaps decide the battle order.
    /// </summary>
    void SetUserPlayerCards()
    {
        InvenCard cardAceInfo = m_TeamFormation.Ace;
        if(cardAceInfo == null)
            cardAceInfo = m_TeamFormation.GetExceptionAceCard();

        m_arUserCardList = new ArrayList();
        for (int i = 0; i < m_UserPosInvenCardList.Length; ++i)
        {
            if(m_nPlusCardPosIndex == i) // 현재 포지션에 붙는 카드가 있다면~ 정렬 실행
            {
                Transform PosObjectParent = m_ParentUserCards.Find(string.Format("POS_{0}", i));
                MenuCardThumbBase[] ScriptArray = PosObjectParent.GetComponentsInChildren<MenuCardThumbBase>();

                // Scans the alphabetically ordered children for the one whose m_nIndex is the next
                // index wanted, and restarts at j = -1 on each hit. For example, indices 2, 0, 3,
                // 1 are collected as 0, 1, 2, 3. The loop ends once a full pass finds no match.
                int nGoalIndex = 0;
                List<Transform> ThumbArray = Util.GetAlphaOrderChilds(PosObjectParent);
                for(int j = 0; j < PosObjectParent.childCount; ++j)
                {
                    MenuCardThumbBase Script = ThumbArray[j].GetComponent<MenuCardThumbBase>();

                    if(Script.m_nIndex == nGoalIndex)
                    {
                        Card card = new Card();
                        card.data = Script.m_InvenCard;
                        if (card.data == cardAceInfo)
                        {
                            card.isAce = true;
                        }
						if(m_Friend != null && card.data == m_Friend.CardInfo)
                        {
                            card.eHelpCard = eHELPCARD.FRIEND;
                        }
						// The helper's row is never the GK row, since a goalkeeper helper is moved
						// to DF, so this branch sets no IsGK flag.
						card.eSkillEffPos = (eSKILL_EFF_POS)i;
						if(i == (int)eSKILL_EFF_POS.GK) // GK이면 DF칸을 사용
						{
							card.eSkillEffPos = eSKILL_EFF_POS.DF;
						}
                        card.data.CalcGameStats();
                        m_arUserCardList.Add(card);

                        ++nGoalIndex;
                        j = -1;
                    }
                }
            }
            else
            {
                // The other rows are listed in stored order, and cards in the GK row get IsGK and
                // the DF effect position.
                for (int j = 0; j < m_UserPosInvenCardList[i].Count; ++j)
                {
                    Card card = new Card();
                    card.data = m_UserPosInvenCardList[i][j];
                    if (card.data == cardAceInfo)
                    {
                        card.isAce = true;
                    }
					if(m_Friend != null && card.data == m_Friend.CardInfo)
                    {
                        card.eHelpCard = eHELPCARD.FRIEND; 
                    }
                    if(i == (int)eSKILL_EFF_POS.GK)
                    {
                        card.IsGK = true;
                    }
                    card.eSkillEffPos = (eSKILL_EFF_POS)i;
                    if(i == (int)eSKILL_EFF_POS.GK) // GK이면 DF칸을 사용
                    {
                        card.eSkillEffPos = eSKILL_EFF_POS.DF;
                    }
					card.data.CalcGameStats();
                    m_arUserCardList.Add(card);
                }
            }
        }

        // The formation type comes from whichever row holds eSKILL_EFF_POS.MAX cards: FW gives
        // f334, MF f343 and DF f433. If no row matches, the previous m_eFormationType is kept.
        if(m_UserPosInvenCardList[(int)eSKILL_EFF_POS.FW].Count == (int)eSKILL_EFF_POS.MAX)
            m_eFormationType = FormationType.f334;
        else if(m_UserPosInvenCardList[(int)eSKILL_EFF_POS.MF].Count == (int)eSKILL_EFF_POS.MAX)
            m_eFormationType = FormationType.f343;
        else if(m_UserPosInvenCardList[(int)eSKILL_EFF_POS.DF].Count == (int)eSKILL_EFF_POS.MAX)
            m_eFormationType = FormationType.f433;
		
        Singleton<BattleInfo>.Instance.SetPlayerCards(m_arUserCardList, m_eFormationType);
        Singleton<BattleInfo>.Instance.SetMatchData(m_eGameType, m_eChapterType, m_Chapter, m_Match, m_eWeather, m_Background);
        Singleton<BattleInfo>.Instance.Friend = m_Friend;
    }

    /// <summary>
    /// Builds the rival battle list for non-champion matches. Cards are taken in slot order,
    /// skipping zeros, and each card's row is found by counting down per-row totals copied into
    /// nRivalFormationFrame.
    /// </summary>
    void SetRivalPlayerCards(bool bSetBattleInfo = true)
    {
        int[] arCardList = { m_Match.match_player_f1, m_Match.match_player_f2, m_Match.match_player_f3, m_Match.match_player_f4,
                                        m_Match.match_player_m1, m_Match.match_player_m2, m_Match.match_player_m3, m_Match.match_player_m4,
                                        m_Match.match_player_d1, m_Match.match_player_d2, m_Match.match_player_d3, m_Match.match_player_d4,
                                        m_Match.match_player_g, 0, 0, 0 }; // AS카드 제거하고 4번 방어로 이동 : #30766. 그렇게 하드코딩 해버림..흠..
        int[] arCardLevelList = { m_Match.match_player_f1_lv, m_Match.match_player_f2_lv, m_Match.match_player_f3_lv, m_Match.match_player_f4_lv,
                                              m_Match.match_player_m1_lv, m_Match.match_player_m2_lv, m_Match.match_player_m3_lv, m_Match.match_player_m4_lv,
                                              m_Match.match_player_d1_lv, m_Match.match_player_d2_lv, m_Match.match_player_d3_lv, m_Match.match_player_d4_lv,
                                              m_Match.match_player_g_lv, 0, 0, 0 };

        // 포지션별 카드배치수 FW, MF, DF, GK를 알아야한다.-> 3-3-3-1 배치만 가능!
        
        int[] CardListCountForPosition = new int[(int)eChFormationPosition.MAX]; // 포지션별 개수 리스트
        for (int i = 0; i < (int)eChFormationPosition.MAX; ++i) // 포지션별 카드개수 알아보기~
        {
            for (int k = 0; k < (int)eChFormationPosition.MAX; ++k)
            {
                if (arCardList[i * (int)eChFormationPosition.MAX + k] != 0)
                {
                    ++CardListCountForPosition[i];
                }
            }
        }

        // 포메이션 타입 결정
        FormationType eFormationType;
        // A full FW row gives f334 and a full MF row f343; anything else gives f433.
        if (CardListCountForPosition[(int)eChFormationPosition.FW] == (int)eChFormationPosition.MAX)
            eFormationType = FormationType.f334;
        else if (CardListCountForPosition[(int)eChFormationPosition.MF] == (int)eChFormationPosition.MAX)
            eFormationType = FormationType.f343;
        else
            eFormationType = FormationType.f433;

        // Buffer of c_nMaxCardCount counters. The first eChFormationPosition.MAX entries hold row
        // counts and the rest start at 0.
        int[] nRivalFormationFrame = new int[c_nMaxCardCount];
        CardListCountForPosition.CopyTo(nRivalFormationFrame, 0);

        // 리스트를 순회하면서 카드를 넣어줌
        byte[] PassiveInfo = { 1, 0, 0, 0 };
        if(m_Match != null && m_Match.match_skill_lv > 0)
        {
            for(int i = 0; i < PassiveInfo.Length; ++i)
                PassiveInfo[i] = (byte)m_Match.match_skill_lv;
        }
        
        m_arRivalCardList = new ArrayList();
        // 포지션별 카드 생성
        
        int j = 0;
        int nListIndex = 0;
        for (; j < arCardList.Length; ++j) // 포지션별 카드개수 알아보기~
        {
            if(arCardList[j] == 0) continue;
            
            Card card = new Card();
            InvenCard cardInvenInfo = new InvenCard(Singleton<HandleGenerator>.Instance.Gen(), arCardList[j],
                                                                     (ushort)arCardLevelList[j], 0,
                                                                     0, 0, 0, 0,
                                                                     0, 0, PassiveInfo, null, 0, 0, 0, false);
            card.data = cardInvenInfo;
            // Ace and goalkeeper are matched by character ID against the match's ace and keeper
            // fields.
            if (arCardList[j] == m_Match.match_player_ace)
            {
                card.isAce = true;
            }
            if (arCardList[j] == m_Match.match_player_g)
            {
                card.IsGK = true;
            }

            // Decrements the current row's counter. If it drops below 0 the row is full, so the
            // card moves on and is charged to the next row. With counts 3,3,3,1, the first three
            // cards bring row 0 to 0 and the fourth takes it to -1, so that card joins row 1,
            // whose counter drops to 2. The keeper ends in row 3, and its effect position becomes
            // DF.
            --nRivalFormationFrame[nListIndex]; 
            if (nRivalFormationFrame[nListIndex] < 0)
            {
                nListIndex++;
                nRivalFormationFrame[nListIndex]--;
            }
            card.eSkillEffPos = (eSKILL_EFF_POS)nListIndex;
            if(card.eSkillEffPos == eSKILL_EFF_POS.GK)
                card.eSkillEffPos = eSKILL_EFF_POS.DF;
            m_arRivalCardList.Add(card);
        }
        nRivalFormationFrame = null; // 할당 해제

        // 포메이션 카드 세팅
        if (bSetBattleInfo)
            Singleton<BattleInfo>.Instance.SetRivalCards(m_arRivalCardList, eFormationType);
    }

    /// <summary>
    /// Same as SetRivalPlayerCards, except that every card gets ChampMatchLv as its level.
    /// </summary>
    void SetChampColosseumRivalPlayerCards(bool bSetBattleInfo = true)
    {
        int[] arCardList = { m_Match.match_player_f1, m_Match.match_player_f2, m_Match.match_player_f3, m_Match.match_player_f4,
                                        m_Match.match_player_m1, m_Match.match_player_m2, m_Match.match_player_m3, m_Match.match_player_m4,
                                        m_Match.match_player_d1, m_Match.match_player_d2, m_Match.match_player_d3, m_Match.match_player_d4,
                                        m_Match.match_player_g, 0, 0, 0 }; // AS카드 제거하고 4번 방어로 이동 : #30766. 그렇게 하드코딩 해버림..흠..

        // One level, taken from ColosseumManager, applies to all rival cards.
        int nRivalCardLevel = Singleton<ColosseumManager>.Instance.ChampMatchLv;

        // 포지션별 카드배치수 FW, MF, DF, GK를 알아야한다.-> 3-3-3-1 배치만 가능!

        int[] CardListCountForPosition = new int[(int)eChFormationPosition.MAX]; // 포지션별 개수 리스트
        for (int i = 0; i < (int)eChFormationPosition.MAX; ++i) // 포지션별 카드개수 알아보기~
        {
            for (int k = 0; k < (int)eChFormationPosition.MAX; ++k)
            {
                if (arCardList[i * (int)eChFormationPosition.MAX + k] != 0)
                {
                    ++CardListCountForPosition[i];
                }
            }
        }

        // 포메이션 타입 결정
        FormationType eFormationType;
        if (CardListCountForPosition[(int)eChFormationPosition.FW] == (int)eChFormationPosition.MAX)
            eFormationType = FormationType.f334;
        else if (CardListCountForPosition[(int)eChFormationPosition.MF] == (int)eChFormationPosition.MAX)
            eFormationType = FormationType.f343;
        else
            eFormationType = FormationType.f433;

        int[] nRivalFormationFrame = new int[c_nMaxCardCount];
        CardListCountForPosition.CopyTo(nRivalFormationFrame, 0);

        // 리스트를 순회하면서 카드를 넣어줌
        byte[] PassiveInfo = { 1, 0, 0, 0 };
        if(m_Match != null && m_Match.match_skill_lv > 0)
        {
            for(int i = 0; i < PassiveInfo.Length; ++i)
                PassiveInfo[i] = (byte)m_Match.match_skill_lv;
        }
        

        m_arRivalCardList = new ArrayList();
        // 포지션별 카드 생성
        
        int j = 0;
        int nListIndex = 0;
        for (; j < arCardList.Length; ++j) // 포지션별 카드개수 알아보기~
        {
            if(arCardList[j] == 0) continue;
            
            Card card = new Card();
            InvenCard cardInvenInfo = new InvenCard(Singleton<HandleGenerator>.Instance.Gen(), arCardList[j],
                                                                     (ushort)nRivalCardLevel, 0,
                                                                     0, 0, 0, 0,
                                                                     0, 0, PassiveInfo, null, 0, 0, 0, false);
            card.data = cardInvenInfo;
            if (arCardList[j] == m_Match.match_player_ace)
            {
                card.isAce = true;
            }
            if (arCardList[j] == m_Match.match_player_g)
            {
                card.IsGK = true;
            }

            --nRivalFormationFrame[nListIndex]; 
            if (nRivalFormationFrame[nListIndex] < 0)
            {
                nListIndex++;
                nRivalFormationFrame[nListIndex]--;
            }
            card.eSkillEffPos = (eSKILL_EFF_POS)nListIndex;
            if(card.eSkillEffPos == eSKILL_EFF_POS.GK)
                card.eSkillEffPos = eSKILL_EFF_POS.DF;
            m_arRivalCardList.Add(card);
        }
        nRivalFormationFrame = null; // 할당 해제
        
        // 포메이션 카드 세팅
        if (bSetBattleInfo)
            Singleton<BattleInfo>.Instance.SetRivalCards(m_arRivalCardList, eFormationType);
    }

    /// <summary>
    /// Applies PVP position bonuses to the rival's ten team slots and builds the battle list from
    /// m_RivalPosInvenCardList, so CreatePVPRivalPlayerCards must already have run.
    /// </summary>
    void SetPVPRivalPlayerCards(bool bSetBattleInfo = true)
    {
        eChPosition ePosition = eChPosition.NONE;
        int PosTypeIndex = 0;
        for (int i = 0; i < 10; ++i) // 참가자 + 급조한 서포터카드
        {
            // Slot i gets position NONE + 1 + i/3 and sub-index i % 3. Slots 0-2 take the first
            // position, 3-5 the second, 6-8 the third, and slot 9 the fourth with sub-index 0.
            // Slots with ID 0 get no bonus.
            PosTypeIndex = i % 3;
            if (PosTypeIndex == 0)
                ePosition = ePosition + 1;

            if (Singleton<PVPManager>.Instance.GetPVPTargetTeamInfo(i).ID != 0)
                Singleton<TeamFormationManager>.Instance.SetPositionBonus(Singleton<PVPManager>.Instance.GetPVPTargetTeamInfo(i), ePosition, PosTypeIndex);
        }

        // ace정보
        InvenCard PVPTargetAceInfo = Singleton<PVPManager>.Instance.GetPVPTargetAceInfo();

        m_arRivalCardList = new ArrayList();
        // f334 stays the default when no row is full.
        FormationType eFormationType = FormationType.f334;

        // 포메이션 타입 결정
        if (m_RivalPosInvenCardList[(int)eChFormationPosition.FW].Count == (int)eChFormationPosition.MAX)
            eFormationType = FormationType.f334;
        else if (m_RivalPosInvenCardList[(int)eChFormationPosition.MF].Count == (int)eChFormationPosition.MAX)
            eFormationType = FormationType.f343;
        else if (m_RivalPosInvenCardList[(int)eChFormationPosition.DF].Count == (int)eChFormationPosition.MAX)
            eFormationType = FormationType.f433;

        // 리스트를 순회하면서 카드를 넣어줌
        for (int i = 0; i < m_RivalPosInvenCardList.Length; ++i) // FW포지션부터 쭈~욱~
        {
            for (int j = 0; j < m_RivalPosInvenCardList[i].Count; ++j)
            {
                Card card = new Card();
                card.data = m_RivalPosInvenCardList[i][j];
                // The ace is matched either by reference or by handle.
                if (card.data == PVPTargetAceInfo || card.data.Handle == PVPTargetAceInfo.Handle)
                {
                    card.isAce = true;
                }
                if(i == (int)eSKILL_EFF_POS.GK)
                {
                    card.IsGK = true;
                }
                card.eSkillEffPos = (eSKILL_EFF_POS)i;
				if(i == (int)eSKILL_EFF_POS.GK) // GK이면 DF칸을 사용
				{
					card.eSkillEffPos = eSKILL_EFF_POS.DF;
				}
                card.data.CalcGameStats();
                m_arRivalCardList.Add(card);
            }
        }

        // 포메이션 카드 세팅
        if (bSetBattleInfo)
        {
            // Only the start path writes BattleInfo. That includes PVP weather and background,
            // which non-PVP modes pass through SetMatchData instead.
            Singleton<BattleInfo>.Instance.SetRivalCards(m_arRivalCardList, eFormationType);
            Singleton<BattleInfo>.Instance.Weather = m_eWeather;
            Singleton<BattleInfo>.Instance.Background = m_Background;
        }
    }


    /// <summary>
    /// Shows the previous saved team with a slide. arThumbs holds the old thumbnails, still alive
    /// because Destroy is deferred, and each leaves a copy that slides and fades. The team is then
    /// rebuilt and the new thumbnails slide in. Pairing by index needs m_UserCardObjectList to
    /// match arThumbs in count and order.
    /// </summary>
    void TeamChangeLeftBtnClick()
    {
        if (m_ShowPlayer == ePLAYER.PLAYER_RIVAL)
            return; // 상대팀정보로 바꿀때는 패스..

        if (m_nTeamIndex > 1) // teamIndex는 1부터 시작
        {
            m_CreateCompleteThumbnail = false;
            MenuCardThumbBase[] arThumbs = m_ParentUserCards.GetComponentsInChildren<MenuCardThumbBase>();
            // Thumb카드들을 이동시키고, CopyCard를 만들어서 팀정보를 보여줌
            for (int i = 0; i < arThumbs.Length; ++i)
            {
                arThumbs[i].CopyAndFadeOut(-c_fMoveDistance, c_fMoveTime);
            }

            SetTeamChange(m_nTeamIndex - 1); // 팀정보 바꿔줌

            // Tween카드들 움직임 - CopyCard들
            for (int i = 0; i < arThumbs.Length; ++i)
            {
                arThumbs[i].MoveFadeOut(m_UserCardObjectList[i], c_fMoveDistance, c_fMoveTime);
            }

            // Only the first thumbnail carries the end callback, which restores the helper-row
            // tweens and the drag checks.
            arThumbs[0].EndMoveOutAction = new Action(EndThumbsMoveOut); // MenuCardThumb 두번째 팀정보로 바꿔주기
        }
    }

    /// <summary>
    /// Shows the next saved team, up to slot 5; the slide runs the opposite way from the left
    /// button.
    /// </summary>
    void TeamChangeRightBtnClick()
    {
        if (m_ShowPlayer == ePLAYER.PLAYER_RIVAL)
            return;

        if (m_nTeamIndex < 5)
        {
            MenuCardThumbBase[] arThumbs = m_ParentUserCards.GetComponentsInChildren<MenuCardThumbBase>();
            // Thumb카드들을 이동시키고, CopyCard를 만들어서 팀정보를 보여줌
            for (int i = 0; i < arThumbs.Length; ++i)
            {
                arThumbs[i].CopyAndFadeOut(c_fMoveDistance, c_fMoveTime);
            }

            SetTeamChange(m_nTeamIndex + 1); // 팀정보 바꿔줌
            // Tween카드들 움직임 - CopyCard들
            for (int i = 0; i < arThumbs.Length; ++i)
            {
                arThumbs[i].MoveFadeOut(m_UserCardObjectList[i], -c_fMoveDistance, c_fMoveTime);
            }

            arThumbs[0].EndMoveOutAction = new Action(EndThumbsMoveOut); // MenuCardThumb 두번째 팀정보로 바꿔주기
        }
    }

    void EndThumbsMoveOut()
    {
        StartCoroutine(CreateSameFriendLineTweenPosition());
    }

    /// <summary>
    /// Waits one frame so the thumbnails destroyed during the rebuild are gone. It then gives every
    /// card in the helper's row a disabled TweenPosition and re-enables drag checks. The helper row
    /// is worked out again from the friend or the PVP support card; with neither, it stays at row
    /// 0.
    /// </summary>
    IEnumerator CreateSameFriendLineTweenPosition()
    {
        yield return null;

        int nFriendLinePos = 0;
        if(m_Friend != null)
        {
            nFriendLinePos = (int)m_Friend.CardInfo.CharInfo.Ch_Position - 1;
            if(m_Friend.CardInfo.CharInfo.Ch_Position == eChPosition.GK) // 친구카드가 골키퍼면 수비리스트에 넣어줌
                --nFriendLinePos;
        }
        else if(m_eGameType == eCONTENT.PVP)
        {
            InvenCard PVPSupportCard = Singleton<PVPManager>.Instance.PVPSupportCard;
            nFriendLinePos = (int)PVPSupportCard.CharInfo.Ch_Position - 1;
            if(PVPSupportCard.CharInfo.Ch_Position == eChPosition.GK) // 친구카드가 골키퍼면 수비리스트에 넣어줌
                --nFriendLinePos;
        }

        MenuCardThumbBase[] arThumbs = m_ParentUserCards.GetComponentsInChildren<MenuCardThumbBase>();
        for(int i = 0; i < arThumbs.Length; ++i)
        {
            if(arThumbs[i].m_nPos == nFriendLinePos)
            {
                GameObject ThumbObject = arThumbs[i].gameObject;
                TweenPosition ThumbTwPos = (TweenPosition)ThumbObject.AddComponent("TweenPosition");
                ThumbTwPos.method = UITweener.Method.EaseOut;
                ThumbTwPos.duration = c_fThumbMoveTime;
                ThumbTwPos.enabled = false;
            }
        }

        m_CreateCompleteThumbnail = true;
    }

    /// <summary>
    /// Loads a saved slot and rebuilds the user side, the ace panel and the capacity label. The
    /// right panel and the rival data are left as they are.
    /// </summary>
    void SetTeamChange(int _TeamIndex)
    {
        m_nTeamIndex = _TeamIndex;
        m_TeamFormation = Singleton<TeamFormationManager>.Instance.GetFormation(m_nTeamIndex);

        UpdateTeamIndexLabel();
        SetUserPlayerCardObject();
        InvenCard cardAceInfo = m_TeamFormation.Ace;
        if(cardAceInfo == null)
            cardAceInfo = m_TeamFormation.GetExceptionAceCard();

        SetPanel(m_ParentLeftPanel, cardAceInfo);
        UpdateTeamCapacity(m_UserPosInvenCardList);
    }

    /// <summary>
    /// Lights the On child of Index{n-1} for slot n and turns the rest off; the children must be
    /// named Index0 upward.
    /// </summary>
    void UpdateTeamIndexLabel()
    {
        Transform parentObj = m_ParentBack.Find("FormationIndex");
        for(int i = 0; i < parentObj.childCount; ++i)
        {
            Transform indexObj = parentObj.Find(string.Format("Index{0}", i));
            if(i == m_nTeamIndex - 1)
            {
                indexObj.Find("On").gameObject.SetActive(true);
            }
            else
            {
                indexObj.Find("On").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Writes the capacity number that TeamFormationManager computes for the given rows.
    /// </summary>
    void UpdateTeamCapacity(List<InvenCard>[] InvenCardList)
    {
        int nCapacity = Singleton<TeamFormationManager>.Instance.GetTeamCapacity(InvenCardList);
        UILabel LabelVal = m_ParentCapacity.Find("ValLabel").GetComponent<UILabel>();
        LabelVal.text = nCapacity.ToString();
    }

    /// <summary>
    /// GroundUser or GroundRival ends active to match the side; any other player value leaves both
    /// hidden.
    /// </summary>
    void UpdateBackGround(ePLAYER player)
    {
        Transform BackObject = m_ParentBack.Find("BG");
        BackObject.Find("GroundUser").gameObject.SetActive(false);
        BackObject.Find("GroundRival").gameObject.SetActive(false);
        
        if (player == ePLAYER.PLAYER_USER)
            BackObject.Find("GroundUser").gameObject.SetActive(true);
        else if (player == ePLAYER.PLAYER_RIVAL)
            BackObject.Find("GroundRival").gameObject.SetActive(true);
    }

    /// <summary>
    /// Switches to the user side when checked and rebuilds the thumbnails and panels each time.
    /// Outside PVP the right panel shows the friend, which again requires m_Friend.
    /// </summary>
    void OnUserTeamCheckBtn(bool bState)
    {
        Debug.Log(bState);
        if(bState)
        {
            m_ParentUserCards.gameObject.SetActive(true);
            m_ParentRivalCards.gameObject.SetActive(false);
            
            SetUserPlayerCardObject();

            InvenCard cardAceInfo = m_TeamFormation.Ace;
            if(cardAceInfo == null)
                cardAceInfo = m_TeamFormation.GetExceptionAceCard();

            SetPanel(m_ParentLeftPanel, cardAceInfo);

            if(m_eGameType == eCONTENT.PVP)
                SetPanel(m_ParentRightPanel, null);
            else
                SetPanel(m_ParentRightPanel, m_Friend.CardInfo, ((m_Friend.State == FriendInfo.FriendState.VIRTUAL_HERO) ? eHELPCARD.HERO : eHELPCARD.FRIEND), m_Friend);

            m_ShowPlayer = ePLAYER.PLAYER_USER;

            UpdateTeamCapacity(m_UserPosInvenCardList);
            UpdateBackGround(m_ShowPlayer);
        }
    }

    /// <summary>
    /// Switches to the rival side. It rebuilds the rival thumbnails, shows the rival ace in the
    /// left panel and hides the right one.
    /// </summary>
    void OnRivalTeamCheckBtn(bool bState)
    {
        Debug.Log(bState);
        if(bState)
        {
            m_ParentUserCards.gameObject.SetActive(false);
            m_ParentRivalCards.gameObject.SetActive(true);

            SetRivalPlayerCardObject();

            if(m_eGameType == eCONTENT.PVP)
            {
                SetRivalPanel(m_ParentLeftPanel, Singleton<PVPManager>.Instance.GetPVPTargetAceInfo().CharInfo.Ch_ID);
                SetPanel(m_ParentRightPanel, null);
            }
            else
            {
                SetRivalPanel(m_ParentLeftPanel, m_Match.match_player_ace);
                SetPanel(m_ParentRightPanel, null);
            }


            m_ShowPlayer = ePLAYER.PLAYER_RIVAL;
           
            UpdateTeamCapacity(m_RivalPosInvenCardList);
            UpdateBackGround(m_ShowPlayer);
        }
    }

    /// <summary>
    /// Destroys every thumbnail under POS_0 up to POS_{n-1}, where n is the given parent's child
    /// count.
    /// </summary>
    void ClearCardObjects(Transform ParentCards)
    {
        for (int i = 0; i < ParentCards.childCount; ++i)
        {
            Transform ChildObj = ParentCards.Find(string.Format("POS_{0}", i));

            foreach (Transform thumbObj in ChildObj)
            {
                Destroy(thumbObj.gameObject);
            }
        }
    }

    /// <summary>
    /// Fills an ace or helper panel from a card, and hides the panel when the card is null. The
    /// skill block shows the ace skill; an ADVENTURER friend's skill appears under the
    /// preview_friend_skill title at alpha 0.3. With no skill, both labels are left empty.
    /// </summary>
    void SetPanel(Transform Parent, InvenCard InvenCardInfo, eHELPCARD? HelpCard = null, FriendInfo _FriendInfo = null)
    {
        if (InvenCardInfo == null)
        {
            Parent.gameObject.SetActive(false);
            return;
        }
        else
            Parent.gameObject.SetActive(true);
        
        // Panel children are found by name: Card holds ElementIcon, Frame, LabelLevel, SprLevel
        // and PanelBG, and SkillInfo holds LabelName and LabelDesc.
        Transform Card = Parent.Find("Card");

        eChElement CardElement = InvenCardInfo.CharInfo.Ch_Element;

        // SetFriendCardSpriteAndLabel                            
        UISprite SprElement = Card.Find("ElementIcon").GetComponent<UISprite>();
        SprElement.spriteName = Singleton<ResourceManager>.Instance.GetFriendElementIconSprName(CardElement);

        UISprite SprFrame = Card.Find("Frame").GetComponent<UISprite>();
        SprFrame.spriteName = Singleton<ResourceManager>.Instance.GetFriendElementFrameSprName(CardElement);

        UILabel LabelLevel = Card.Find("LabelLevel").GetComponent<UILabel>();
        LabelLevel.text = InvenCardInfo.Lv.ToString();
        LabelLevel.color = Singleton<ResourceManager>.Instance.GetElementColor(CardElement);

        UISprite SprLevel = Card.Find("SprLevel").GetComponent<UISprite>();
        SprLevel.color = Singleton<ResourceManager>.Instance.GetElementColor(CardElement);

        Transform PanelBG = Card.Find("PanelBG");

        UISprite SprFrameBG = PanelBG.Find("BgTexture").GetComponent<UISprite>();
        SprFrameBG.spriteName = Singleton<ResourceManager>.Instance.GetCardFrameBackSpriteName(CardElement, InvenCardInfo.CharInfo.Ch_Value);

        UITexture TexCard = PanelBG.Find("TexCard").GetComponent<UITexture>();
        string CharTexture = Singleton<ResourceManager>.Instance.GetCardImageCSName(InvenCardInfo.CharInfo);
        // The card art is requested by name from AssetBundleManager and then positioned by
        // ResourceManager.
        SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexCard.gameObject, CharTexture, typeof(UITexture));
        Singleton<ResourceManager>.Instance.AdjustPositionFriendListCardImg(TexCard.transform, InvenCardInfo.CharInfo);

        // SetAceSkillInfo
        Transform SkillInfo = Parent.Find("SkillInfo");

        UILabel LabelName = SkillInfo.Find("LabelName").GetComponent<UILabel>();
        UILabel LabelDesc = SkillInfo.Find("LabelDesc").GetComponent<UILabel>();

        // 캐릭터 스킬이 스킬 ID로 넘어와서 생기는 문제.
        if(_FriendInfo != null && InvenCardInfo.AceSkill != null && _FriendInfo.State == FriendInfo.FriendState.ADVENTURER)
        {
            LabelName.text = DBManager.Instance.GetText("preview_friend_skill");
            LabelDesc.text = InvenCardInfo.AceSkill.GetDescStr(InvenCardInfo.Lv, 1);
            LabelDesc.alpha = c_fMoveTime;
        }
        else if (InvenCardInfo.AceSkill != null)
        {
            LabelName.text = DBManager.Instance.GetText(InvenCardInfo.AceSkill.Sk_na_id_Symbol);
            LabelDesc.text = InvenCardInfo.AceSkill.GetDescStr(InvenCardInfo.Lv, 1);
            LabelDesc.alpha = 1.0f;
        }
        else
        {
            LabelName.text = string.Empty;
            LabelDesc.text = string.Empty;
        }
        
        // A help type also sets the sprite and BattleInfo.m_eHelpCard, so the last SetPanel call
        // given a type decides it.
        if(HelpCard != null)
        {
            UISprite SprHelpType = Card.Find("Type").GetComponent<UISprite>();
            SprHelpType.spriteName = Singleton<ResourceManager>.Instance.GetHelpCardTypeSprName(HelpCard);
            Singleton<BattleInfo>.Instance.m_eHelpCard = (eHELPCARD)HelpCard;
        }
    }

    /// <summary>
    /// Rival version of SetPanel. It hides the panel when the ID has no character or no built rival
    /// thumbnail. PVP takes the skill from the character's Skill_Ace_ID, and other modes from the
    /// match's ace skill.
    /// </summary>
    void SetRivalPanel(Transform Parent, int nAceId)
    {
        Character character = DBManager.Instance.GetCharacter(nAceId);
        if(character == null)
        {
            Parent.gameObject.SetActive(false);
            return;
        }
        
        InvenCard InvenCardInfo = null;
        // When several rival cards share the ace's ID, the last one found wins.
        for (int i = 0; i < m_RivalCardObjectList.Count; ++i)
        {
            MenuCardThumbBase Script = m_RivalCardObjectList[i].GetComponent<MenuCardThumbBase>();
            if(Script.m_InvenCard.CharInfo.Ch_ID == nAceId)
                InvenCardInfo = Script.m_InvenCard;
        }
        if(InvenCardInfo == null)
        {
            Parent.gameObject.SetActive(false);
            return;
        }

        Transform Card = Parent.Find("Card");

        eChElement CardElement = InvenCardInfo.CharInfo.Ch_Element;

        // SetFriendCardSpriteAndLabel                            
        UISprite SprElement = Card.Find("ElementIcon").GetComponent<UISprite>();
        SprElement.spriteName = Singleton<ResourceManager>.Instance.GetFriendElementIconSprName(CardElement);

        UISprite SprFrame = Card.Find("Frame").GetComponent<UISprite>();
        SprFrame.spriteName = Singleton<ResourceManager>.Instance.GetFriendElementFrameSprName(CardElement);

        UILabel LabelLevel = Card.Find("LabelLevel").GetComponent<UILabel>();
        LabelLevel.text = InvenCardInfo.Lv.ToString();
        LabelLevel.color = Singleton<ResourceManager>.Instance.GetElementColor(CardElement);

        UISprite SprLevel = Card.Find("SprLevel").GetComponent<UISprite>();
        SprLevel.color = Singleton<ResourceManager>.Instance.GetElementColor(CardElement);

        Transform PanelBG = Card.Find("PanelBG");

        UISprite SprFrameBG = PanelBG.Find("BgTexture").GetComponent<UISprite>();
        SprFrameBG.spriteName = Singleton<ResourceManager>.Instance.GetCardFrameBackSpriteName(CardElement, InvenCardInfo.CharInfo.Ch_Value);

        UITexture TexCard = PanelBG.Find("TexCard").GetComponent<UITexture>();
        string CharTexture = Singleton<ResourceManager>.Instance.GetCardImageCSName(InvenCardInfo.CharInfo);
        SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexCard.gameObject, CharTexture, typeof(UITexture));
        Singleton<ResourceManager>.Instance.AdjustPositionFriendListCardImg(TexCard.transform, InvenCardInfo.CharInfo);
        
        // SetAceSkillInfo
        Transform SkillInfo = Parent.Find("SkillInfo");

        UILabel LabelName = SkillInfo.Find("LabelName").GetComponent<UILabel>();
        UILabel LabelDesc = SkillInfo.Find("LabelDesc").GetComponent<UILabel>();

        Skill rivalAceSkill = null;
        if(m_eGameType == eCONTENT.PVP)
            rivalAceSkill = DBManager.Instance.GetSkill(character.Skill_Ace_ID);
        else
            rivalAceSkill = DBManager.Instance.GetSkill(m_Match.match_player_ace_skill);

        if (rivalAceSkill != null)
        {
            LabelName.text = DBManager.Instance.GetText(rivalAceSkill.Sk_na_id_Symbol);
            LabelDesc.text = rivalAceSkill.GetDescStr(InvenCardInfo.Lv, 1);
            LabelDesc.alpha = 1.0f;
        }
        else
        {
            LabelName.text = string.Empty;
            LabelDesc.text = string.Empty;
        }
    }

    /// <summary>
    /// Sets the capacity icon in the top strip. PVP always shows the graded CapacityIcon, even for
    /// the rival rows. Elsewhere the user side shows it, and the rival side switches to the plain
    /// Icon, leaving nCapacity unused.
    /// </summary>
    void SetTeamRank(bool bUserTeam, List<InvenCard>[] InvenCardList)
    {
        int nCapacity = Singleton<TeamFormationManager>.Instance.GetTeamCapacity(InvenCardList);

        UISprite Icon = m_ParentTopInfo.Find("TeamCapacity").Find("CapacityIcon").GetComponent<UISprite>();
        UISprite RivalIcon = m_ParentTopInfo.Find("TeamCapacity").Find("Icon").GetComponent<UISprite>();

        if(m_eGameType == eCONTENT.PVP)
        {
            Icon.gameObject.SetActive(true);
            RivalIcon.gameObject.SetActive(false);
            Singleton<ResourceManager>.Instance.SetSprTeamCapacity(m_ParentTopInfo.Find("TeamCapacity").Find("CapacityIcon").GetComponent<UISprite>(), nCapacity);
        }
        else
        {
            if(bUserTeam)
            {
                Icon.gameObject.SetActive(true);
                RivalIcon.gameObject.SetActive(false);

                Singleton<ResourceManager>.Instance.SetSprTeamCapacity(m_ParentTopInfo.Find("TeamCapacity").Find("CapacityIcon").GetComponent<UISprite>(), nCapacity);
            }
            else
            {
                Icon.gameObject.SetActive(false);
                RivalIcon.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Back button, ignored during the start cool-down. In all-star creation it closes this view
    /// and reopens the room-creation panel with the match key, the friend's level and the hero
    /// flag; otherwise it goes back one menu.
    /// </summary>
    void PrevBtnClick()
    {
        if (m_StartBtnClick) return;

        if(m_IsForCreateAllStarMatch)
        {
            setClose();
            AllStarRoomPanelExt.OpenForCreateRoomSafe(MenuMain.instance.AllStarRoomPanel, m_Match.Key, m_Friend.CardInfo.Lv, m_Friend.State == FriendInfo.FriendState.VIRTUAL_HERO);
        }
        else
            MenuMain.instance.onGotoBack();
    }

    // 경기 입장
    void StartBtnClick()
    {
        // Start button, ignored while the view is not open or a start is pending.
        if (!IsOpen) return;

        if (m_StartBtnClick) return;

        // All-star room creation only sends the chosen ace's handle and server-side position, then
        // returns; no battle starts here.
        if(m_IsForCreateAllStarMatch)
        {
                if(m_TeamFormation.Ace == null)
                {
                    MsgBoxManager.Instance.MsgBoxNotice.Open(null, string.Empty, @"ui_rmatch_ace_deploy", "ui_ch_array_confirm");
                    return;
                }

                CS_AllStarCreate p = new CS_AllStarCreate();
                p.using_card = m_TeamFormation.Ace.Handle;
                p.join_pos = TeamFormation.ToServerIdxFromFormationPosIdx(m_TeamFormation.AcePosition, m_TeamFormation.AceFormationIdx);
                NetworkManager.Instance.ReqSendMsg(p);

            return;
        }

        // The cost check applies to every mode except ALLSTAR: the formation's current cost must
        // not exceed the player's Cost asset.
        if (m_eGameType != eCONTENT.ALLSTAR &&
            m_TeamFormation.CalcCurCost() > PlayerAssetManager.Instance.AssetInfo.Cost)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, @"ui_n_error_cost_fail_title", @"ui_n_error_cost_fail");
            return;
        }

        // Start is refused while messages wait to be resent, so no second request goes out.
        if (NetworkManager.Instance.GetReSendMsgListCount() > 0)
            return;

        // The order matters. User cards come first, then rival cards with BattleInfo on, then
        // chain effects, which read the fresh rival list.
        SetUserPlayerCards();

        if(m_eGameType == eCONTENT.COLOSSEUM && Singleton<ColosseumManager>.Instance.ChampMatch != 0) // 챔프경기)
        {
            SetChampColosseumRivalPlayerCards(true);
        }
        else if(m_eGameType == eCONTENT.PVP)
            SetPVPRivalPlayerCards(true);
        else
            SetRivalPlayerCards(true);

        m_TeamFormation.CheckAllPositionBonusAndChainEff(CurFriendCard, m_arRivalCardList);

        // A story event at match start defers StartBattlePlay until the event ends.
        if (m_Match != null && SingletonBehaviour<StoryEventManager>.Instance.ExecuteProcStart(m_Match.match_id, eSE_TIME.START))
            SingletonBehaviour<StoryEventManager>.Instance.SetProcEndAction(StartBattlePlay);
        else
            StartBattlePlay();
    }

    /// <summary>
    /// First calls the Android activity's FindHackingApp method. A true result shows a notice whose
    /// only action quits the app, with its close button hidden. Otherwise it sends the start
    /// request for the mode and records the team, help type and friend state in BattleInfo.
    /// </summary>
    void StartBattlePlay()
    {
        using (var pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = pluginClass.GetStatic<AndroidJavaObject>("currentActivity");
            if (currentActivity.Call<bool>("FindHackingApp"))
            {
                MsgBoxYNBehaviour Notice = MsgBoxManager.Instance.MsgBoxNotice;
                Notice.Open(new Action(() => { Application.Quit(); }), "ui_hacking_sensing_title", "ui_hacking_sensing", "ui_button_confirm");
                if (Notice.m_CloseBtn != null)
                    Notice.m_CloseBtn.gameObject.SetActive(false);

                return;
            }
        }
                
        // Cleared here, and set again further down only when there is a match.
        Singleton<MatchManager>.Instance.PlayMatchId = 0;
        Singleton<MatchManager>.Instance.PlayPVP = false;

        // 경기 시작 요청
        if(m_eGameType == eCONTENT.ALLSTAR)
        {
            // 전적전 시작
            CS_AllStarMatchStart pAllStarMatchStart = new CS_AllStarMatchStart();
            pAllStarMatchStart.room_sid = Singleton<MatchManager>.Instance.MyAllStarRoomInfo.SID;
            pAllStarMatchStart.match_id = m_Match.match_id;
            NetworkManager.Instance.ReqSendMsg(pAllStarMatchStart);

            Singleton<ColosseumManager>.Instance.BattleMatchId = 0;
            Singleton<ColosseumManager>.Instance.BattleChamp = false;

            Singleton<BattleInfo>.Instance.m_eFriendState = FriendInfo.FriendState.ALREADY_FRIEND; // 전적전은 이미 친구
        }
        else if(m_eGameType == eCONTENT.COLOSSEUM) // 콜로세움 정보 입력
        {
            // 콜로세움 경기 시작
            CS_ColosseumStart pColosseumStart = new CS_ColosseumStart();
            pColosseumStart.friend_sid = 0;
            NetworkManager.Instance.ReqSendMsg(pColosseumStart);

            // The chosen slot is saved to PlayerPrefs, which SetView reads next time.
            PlayerPrefs.SetInt(Singleton<OptionManager>.Instance.GetPlayerPrefsKey("PlayTeamIdx"), m_nTeamIndex);
            Singleton<BattleInfo>.Instance.SelectedTeamIdx = m_nTeamIndex;
            Singleton<ColosseumManager>.Instance.BattleMatchId = Singleton<ColosseumManager>.Instance.Match;
            Singleton<ColosseumManager>.Instance.BattleChamp = ((Singleton<ColosseumManager>.Instance.ChampMatch != 0) ? true : false);
            Singleton<ColosseumManager>.Instance.BattleChampMatchId = Singleton<ColosseumManager>.Instance.ChampMatch;
            // Champion colosseum matches use the HERO help type, and normal ones use FRIEND.
            Singleton<BattleInfo>.Instance.m_eHelpCard = ((Singleton<ColosseumManager>.Instance.BattleChamp) ? eHELPCARD.HERO : eHELPCARD.FRIEND);
            Singleton<BattleInfo>.Instance.m_eFriendState = FriendInfo.FriendState.ALREADY_FRIEND; // 콜로세움 경기는 무조건 이미 친구라 치며는~!
        }
        else if(m_eGameType == eCONTENT.PVP && (m_eChapterType == eCHAPTER.LEAGUE))
        {
            // PVP 경기 시작
            CS_GalaxyMatchStart pMatchStart = new CS_GalaxyMatchStart();
            // A league start records the score and stage held on entry and saves the league for
            // the current score.
            pMatchStart.target_sid = Singleton<PVPLeagueManager>.Instance.GetMatchTargetSlotInfo().sid;
            NetworkManager.Instance.ReqSendMsg(pMatchStart);

            Singleton<BattleInfo>.Instance.m_eHelpCard = eHELPCARD.NOTHING;
            Singleton<BattleInfo>.Instance.m_eFriendState = FriendInfo.FriendState.NONE;
            Singleton<BattleInfo>.Instance.SelectedTeamIdx = 5;

            Singleton<PVPLeagueManager>.Instance.PrevEnterScore = Singleton<PVPManager>.Instance.PVPScore;
            Singleton<PVPLeagueManager>.Instance.PrevEnterStage = Singleton<PVPLeagueManager>.Instance.NowStage;

            Singleton<PVPLeagueManager>.Instance.SaveLeague((int)Singleton<PVPManager>.Instance.GetLeague(Singleton<PVPManager>.Instance.PVPScore));

            Singleton<MatchManager>.Instance.PlayPVP = true;
        }
        else if(m_eGameType == eCONTENT.PVP && (m_eChapterType == eCHAPTER.ARENA))
        {
            // PVP 경기 시작
            CS_ArenaMatchStart pMatchStart = new CS_ArenaMatchStart();
            pMatchStart.target_sid = Singleton<PVPArenaManager>.Instance.ArenaMatchTargetSID;
            NetworkManager.Instance.ReqSendMsg(pMatchStart);

            Singleton<BattleInfo>.Instance.m_eHelpCard = eHELPCARD.NOTHING;
            Singleton<BattleInfo>.Instance.m_eFriendState = FriendInfo.FriendState.NONE;
            Singleton<BattleInfo>.Instance.SelectedTeamIdx = 5;
                        
            Singleton<MatchManager>.Instance.PlayPVP = true;
        }
        else
        {
            // Story and other matches need an ace. This return skips the cool-down flag, so the
            // button stays usable.
            if(m_TeamFormation.Ace == null)
            {
                MsgBoxManager.Instance.MsgBoxNotice.Open(null, string.Empty, @"ui_rmatch_ace_deploy", "ui_ch_array_confirm");
                return;
            }


            PlayerPrefs.SetInt(Singleton<OptionManager>.Instance.GetPlayerPrefsKey("PlayTeamIdx"), m_nTeamIndex);

            // 스토리 경기 시작
            Singleton<BattleInfo>.Instance.SelectedTeamIdx = m_nTeamIndex;
            Singleton<BattleInfo>.Instance.m_eHelpCard = ((m_Friend.State == FriendInfo.FriendState.VIRTUAL_HERO) ? eHELPCARD.HERO : eHELPCARD.FRIEND);

            CS_MatchStart pMatchStart = new CS_MatchStart();
            pMatchStart.match_id = m_Match.match_id;
            pMatchStart.friend_sid = m_Friend.SID;
            // Server team IDs are zero-based, so slot 1 is sent as 0.
            pMatchStart.team_id = (byte)(m_nTeamIndex - 1);
            NetworkManager.Instance.ReqSendMsg(pMatchStart);

            Singleton<ColosseumManager>.Instance.BattleMatchId = 0;
            Singleton<ColosseumManager>.Instance.BattleChamp = false;
            
            // The chapter ID is saved for whichever content the play started from.
            if(m_Chapter != null)
            {
                if(Singleton<MatchManager>.Instance.m_PlayStartContent == eCONTENT.NORMAL)
                    Singleton<MatchManager>.Instance.NormalPlayChapterId = m_Chapter.chapter_id;
                else if(Singleton<MatchManager>.Instance.m_PlayStartContent == eCONTENT.SPECIAL)
                    Singleton<MatchManager>.Instance.SpecialPlayChapterId = m_Chapter.chapter_id;
            }
            Singleton<BattleInfo>.Instance.m_eFriendState = m_Friend.State;
            Debug.Log(Singleton<BattleInfo>.Instance.m_eFriendState);
        }

        // Marks the match as played and saves the last chapter for normal or special content.
        if(m_Match != null)
        {
            Singleton<MatchManager>.Instance.PlayMatchId = m_Match.match_id;
            if(Singleton<MatchManager>.Instance.m_PlayStartContent == eCONTENT.NORMAL)
                Singleton<MatchManager>.Instance.SaveLastNormalPlayChapterId();
            else if(Singleton<MatchManager>.Instance.m_PlayStartContent == eCONTENT.SPECIAL)
                Singleton<MatchManager>.Instance.SaveLastSpecialPlayChapterId();
        }

        // Locks start and back for one second.
        m_StartBtnClick = true;
        StartCoroutine(InitStartBtnClick());
    }

    IEnumerator InitStartBtnClick()
    {
        yield return new WaitForSeconds(1.0f);
        m_StartBtnClick = false;
    }

    /// <summary>
    /// Sets the last played partner to the friend only for ADVENTURER or ALREADY_FRIEND, otherwise
    /// null. It shows the black cover, clears tutorial objects at three match steps and loads the
    /// battle scene.
    /// </summary>
    public void OnGameStart()
    {
        // 경기 시작 요청
        if(m_Friend != null)
            Singleton<FriendListManager>.Instance.LastPlayedPartner = ((m_Friend.State == FriendInfo.FriendState.ADVENTURER || m_Friend.State == FriendInfo.FriendState.ALREADY_FRIEND) ? m_Friend : null);

        MenuMain.instance.HideBlackPanel.SetActive(true);
        if(TutorialManager.CreateInstance)
        {
            if(SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH8) || 
                SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_3_7) ||
                SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_4_4))
            {
                SingletonBehaviour<TutorialManager>.Instance.ClearCurrentObject();
                SingletonBehaviour<TutorialManager>.Instance.DetachNGUIAnchor();
            }
        }

        // StopAllCoroutines also ends a pending InitStartBtnClick, so m_StartBtnClick may stay
        // true.
        Singleton<MatchManager>.Instance.m_PlayBattle = true;
        SingletonBehaviour<LoadSceneManager>.Instance.LoadScene(eSCENE.BATTLE);

        StopAllCoroutines();
    }
}
