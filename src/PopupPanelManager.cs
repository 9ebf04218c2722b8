/*
 * Owns the battle scene's popup layer: one component, reached through the static Instance, that
 * loads each popup prefab from Resources on first access, parents it under its own transform and
 * returns the cached copy on later calls. The Show* methods activate this layer and toggle one
 * popup. The button handlers keep the guide and team-info popups from opening over each other or
 * over the present-situation popup. In tutorial mode, read from TutorialManager.CreateInstance,
 * Awake hides the guide and team-info buttons and the parent of m_ChatServerBroken. Mission
 * completion counts are taken at Initialize and again through SetEndMissionCompleteCount, both
 * using the same rule on the same match data.
 */
using UnityEngine;
using System;


public class PopupPanelManager : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs keys for the don't-show-again flags read by IsDontShowLosePopup and
	/// IsDontShowGuidePopup. An unset key reads as 0 through GetInt's default, and for the guide a
	/// 0 means the button is shown in Awake.
	/// </summary>
	public const string c_SaveLosePopup	= "StrengthMethod";
	public const string c_SaveGuidePopup	= "BattleGuide";

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null before this object wakes and
	/// after it is destroyed.
	/// </summary>
	private static PopupPanelManager	s_Instance = null;
	private Transform				m_transform;
	private Transform				m_TransformClear;
	private Transform				m_TransformResult;
	public bool						CreatedObjectBattleCardInfo;
	/// <summary>
	/// Assigned in the inspector, not created lazily. Awake, ShowBattleCardInfoPopup and
	/// IsShowBattleCardInfo dereference it without a null check, so it must be set.
	/// </summary>
	public Transform				TransformBattleCardInfo;
	private Transform				m_TransformRankupReward;
	/// <summary>
	/// Becomes true the first time TransformMenu builds the menu prefab, and nothing here sets it
	/// back to false.
	/// </summary>
	public bool						CreatedObjectMenu;
	private Transform				m_TransformMenu;
	private Transform				m_TransformSkillInfoUse;
	private CardInfoPopup			m_CardInfoPopup;
	private StoneCollectionPopupBehaviour	m_StoneInfoPopup;
	private BattleLosePopup			m_BattleLosePopup;
	private BattleGuidePopup		m_BattleGuidePopup;
	private BattleTeamAffectionPopup		m_BattleTeamAffectionPopup;
	private	ChatPanel				m_ChatPanelPopup;
	/// <summary>
	/// Set by the BattleGuidePopup getter. TeamInfoBtnClick reads its activeSelf to refuse to open
	/// team info while the guide is up.
	/// </summary>
	public GameObject				BattleGuidePopupObject { get; set; }
	public Transform				m_ParentGuide;
	public Transform				m_ParentGuidePopup;
	public CTeamInfo				m_CTeamInfo;
	public MsgBoxYN_ReqFriendBehaviour	MsgBoxAlreadyFriend;
	public MsgBoxYN_ReqFriendBehaviour	MsgBoxReqFriend;
	public MsgBoxYNBehaviour		MsgBoxNotice;
	public MsgBoxYNBehaviour		MsgBoxYN;
	public BattlePresentSituationPopup	PresentSituationPopup;
	public ShowEffect				m_ShowEffect;
	public GameObject				m_ChatServerBroken;

	/// <summary>
	/// 클리어 팝업
	/// </summary>
	public Transform TransformClear {
		get {
			// Lazy build pattern shared by the getters below: load, instantiate, parent under this
			// layer with unit scale, then cache. Unity's overloaded == treats a destroyed object
			// as null, so a destroyed popup is rebuilt on the next access.
			if (m_TransformClear == null) {
				GameObject o = Instantiate(Resources.Load("Prefab/Battle_New/BattleClearPopup"))as GameObject;
				o.transform.parent = m_transform;
				o.transform.localPosition = Vector3.zero;
				o.transform.localScale = Vector3.one;
				
				o.name = "BattleClearPopup";
				m_TransformClear = o.transform;
			}
			
			return m_TransformClear;
		}
	}

	/// <summary>
	/// 결과 팝업
	/// </summary>
	public Transform TransformResult
	{
		get
		{
			if( m_TransformResult == null)
			{
				GameObject o = Instantiate(Resources.Load("Prefab/Battle_New/BattleResultPopup"))as GameObject;
				o.transform.parent = m_transform;
				o.transform.localPosition = Vector3.zero;
				o.transform.localScale = Vector3.one;
				
				o.name = "BattleResultPopup";
				m_TransformResult = o.transform;
			}
			
			return m_TransformResult;
		}
		// The setter lets callers drop the cached popup, for example after destroying it, so the
		// next get instantiates a fresh copy.
		set
		{
			m_TransformResult = value;
		}
	}



	/// <summary>
	/// 랭크업 보상 팝업
	/// </summary>
	public Transform TransformRankupReward {
		get {
			if (m_TransformRankupReward == null) {
				GameObject o = Instantiate(Resources.Load("Prefab/Battle_New/RankUpRewardPopup"))as GameObject;
				o.transform.parent = m_transform;
	 			// Placed at local (0, -60, -10): 60 units down and 10 toward negative z.
	 			o.transform.localPosition = Vector3.down * 60f + Vector3.back * 10;
				o.transform.localScale = Vector3.one;
				
				o.name = "RankUpRewardPopup";
				m_TransformRankupReward = o.transform;
			}
			
			return m_TransformRankupReward;
		}
		// RankUpRewardPopup.OkBtnClick destroys its object and sets this to null, so the next
		// ShowRankupRewardPopup reloads the prefab.
		set {
			m_TransformRankupReward = value;
		}
	}

	/// <summary>
	/// 메뉴
	/// </summary>
	public Transform TransformMenu {
		get {
			if (m_TransformMenu == null) {
				GameObject o = Instantiate(Resources.Load("Prefab/Battle_New/BattleMenuPopup"))as GameObject;
				o.transform.parent = m_transform;
				// Each lazily built popup gets its own z. Menu is at -60, card info and stone info
				// at -50, skill info at -40, chat at -16, lose at -15, team affection and rank-up
				// reward at -10, and clear and result at 0.
				o.transform.localPosition = Vector3.back * 60;
				o.transform.localScale = Vector3.one;
				
				o.name = "BattleMenuPopup";
				m_TransformMenu = o.transform;
				CreatedObjectMenu	= true;
			}
			
			return m_TransformMenu;
		}
		set {
			m_TransformMenu = value;
		}
	}

	public Transform TransformSkillInfoUse {
		get {
			if (m_TransformSkillInfoUse == null) {
				GameObject o = Instantiate(Resources.Load("Prefab/SkillInfoPopupUse"))as GameObject;
				o.transform.parent = m_transform;
				o.transform.localPosition = Vector3.back * 40;
				o.transform.localScale = Vector3.one;
				
				o.name = "CardInfoPopup";
				m_TransformSkillInfoUse = o.transform;
			}
			
			return m_TransformSkillInfoUse;
		}
	}

	public CardInfoPopup CardInfoPopupObject {
		get {
			if (m_CardInfoPopup == null) {
				GameObject o = Instantiate(Resources.Load("Prefab/CardInfoPopup"))as GameObject;
				o.transform.parent = m_transform;
				o.transform.localPosition = Vector3.back * 50;
				o.transform.localScale = Vector3.one;
				
				o.name = "CardInfoPopup";
				m_CardInfoPopup = o.GetComponent< CardInfoPopup >();
			}
			
			return m_CardInfoPopup;
		}
	}

	public StoneCollectionPopupBehaviour StoneInfoPopup {
		get {
			if (m_StoneInfoPopup == null) {
				GameObject o = Instantiate(Resources.Load("Prefab/StoneInfoPopup"))as GameObject;
				o.transform.parent = m_transform;
				o.transform.localPosition = Vector3.back * 50;
				o.transform.localScale = Vector3.one;
				
				o.name = "StoneInfoPopup";
				m_StoneInfoPopup = o.GetComponent< StoneCollectionPopupBehaviour >();
			}
			
			return m_StoneInfoPopup;
		}
	}

	public BattleLosePopup BattleLosePopup {
		get {
			if (m_BattleLosePopup == null) {
				GameObject o = Instantiate(Resources.Load("Prefab/Battle_New/BattleLosePopup"))as GameObject;
				o.transform.parent = m_transform;
				o.transform.localPosition = Vector3.back * 15;
				o.transform.localScale = Vector3.one;
				
				o.name = "BattleLosePopup";
				m_BattleLosePopup = o.GetComponent< BattleLosePopup >();
			}

			return m_BattleLosePopup;
		}
	}
	
	public BattleGuidePopup BattleGuidePopup
	{
		get
		{
			if( m_BattleGuidePopup == null)
			{
				// Unlike the other popups, the guide is parented under m_ParentGuidePopup instead
				// of this layer, at local (-1139, 0, -60). Its GameObject is also kept in
				// BattleGuidePopupObject.
				BattleGuidePopupObject = Instantiate(Resources.Load("Prefab/Battle_New/BattleGuidePopup"))as GameObject;
				BattleGuidePopupObject.transform.parent = m_ParentGuidePopup;
				BattleGuidePopupObject.transform.localScale = Vector3.one;
				BattleGuidePopupObject.transform.localPosition =  Vector3.right * -1139 + Vector3.back * 60f;
				
				m_BattleGuidePopup = BattleGuidePopupObject.GetComponent<BattleGuidePopup>();
			}
			
			return m_BattleGuidePopup;
		}
		set { m_BattleGuidePopup = value; }
	}

	public BattleTeamAffectionPopup TeamAffectionPopup
	{
		get
		{
			if(m_BattleTeamAffectionPopup == null)
			{
				GameObject o = Instantiate(Resources.Load("Prefab/Battle_New/BattleTeamAffectionPopup")) as GameObject;
				o.transform.parent = m_transform;
				o.transform.localScale = Vector3.one;
				o.transform.localPosition = Vector3.zero + Vector3.back * 10;

				m_BattleTeamAffectionPopup = o.GetComponent<BattleTeamAffectionPopup>();
			}

			return m_BattleTeamAffectionPopup;
		}
		set { m_BattleTeamAffectionPopup = value; }
	}

	/// <summary>
	/// 채팅
	/// </summary>
	public ChatPanel ChatPanelPopup
	{
		get
		{
			if( m_ChatPanelPopup == null)
			{
				GameObject o = Instantiate(Resources.Load("Prefab/Main/ChatPanel"))as GameObject;
				o.transform.parent = m_transform;
				o.transform.localPosition = Vector3.back * 16;
				o.transform.localScale = Vector3.one;
				
				o.name = "ChatPanelPopup";
				m_ChatPanelPopup = o.GetComponent<ChatPanel>();
			}
			
			return m_ChatPanelPopup;
		}
	}

	public int	StartMissionCompleteCount { get; set; }

	public int	EndMissionCompleteCount { get; set; }

	public static PopupPanelManager Instance
	{
		get
		{
			return s_Instance;
		}
	}

	void OnEnable()
	{
		// Registration with the back-button manager lasts only while this component is enabled,
		// because OnDisable removes it.
		AppBackButtonManager.Instance.AddObject(this);
	}

	void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject(this);
	}

	void Awake()
	{
		// Instance must be assigned before the IsDontShowGuidePopup call below, which goes through
		// it.
		s_Instance	= this;
		m_transform = transform;

		// In tutorial mode the guide button, the team-info button and the m_ChatServerBroken
		// parent are hidden. Otherwise the guide button shows only when the stored guide flag is
		// 0.
		bool isTutorial = TutorialManager.CreateInstance;

		m_ParentGuide.gameObject.SetActive(!isTutorial);
		m_CTeamInfo.ShowBtn(!isTutorial);

		m_ChatServerBroken.transform.parent.gameObject.SetActive(!isTutorial);

		if (!isTutorial)
		{
			if (Instance.IsDontShowGuidePopup() == 0)
				m_ParentGuide.gameObject.SetActive(true);
			else
				m_ParentGuide.gameObject.SetActive(false);
		}

		// Starts with the inspector-assigned card info hidden. This call also activates the whole
		// layer.
		ShowBattleCardInfoPopup( false );
	}

	void OnDestroy()
	{
		s_Instance	= null;
	}

	public void Initialize()
	{
		gameObject.SetActive(true);
		Debug.Log("Initialize");

		// Adds the number of missions already completed before the battle to the current value,
		// which starts at 0 on a new instance.
		SetStartMissionCompleteCount();
	}
	/// <summary>
	/// 클리어 팝업 보기
	/// </summary>
	/// <param name='bShow'>
	/// truf - show
	/// </param>
	public void ShowClearPopup(bool bShow)
	{
		gameObject.SetActive( true);
		// Forces the clear popup on and hides each other popup that already exists. The fields are
		// checked instead of the lazy getters, so nothing new is instantiated here.
		TransformClear.gameObject.SetActive(true );

		if( m_TransformResult != null)
			m_TransformResult.gameObject.SetActive( false );
		
		if( TransformBattleCardInfo != null)
			TransformBattleCardInfo.gameObject.SetActive( false );
		
		if( m_TransformSkillInfoUse != null)
			m_TransformSkillInfoUse.gameObject.SetActive( false );
		
		if( m_TransformRankupReward != null)
			m_TransformRankupReward.gameObject.SetActive( false );

		Debug.Log("ShowClearPopup");
	}
	
	/// <summary>
	/// 결과 팝업 보기
	/// </summary>
	/// <param name='bShow'>
	/// truf - show
	/// </param>
	public void ShowResultPopup(bool bShow)
	{
		gameObject.SetActive( true);
		TransformResult.gameObject.SetActive( bShow );
		// Assumes the result prefab carries a BattleResultPopup. The same flag drives both
		// visibility and SetPopupMove.
		TransformResult.GetComponent< BattleResultPopup >().SetPopupMove( bShow );
		
		Debug.Log("ShowResultPopup");
	}
	
	/// <summary>
	/// 배틀 카드 정보 팝업 보기
	/// </summary>
	/// <param name='bShow'>
	/// truf - show
	/// </param>
	public void ShowBattleCardInfoPopup(bool bShow)
	{
		gameObject.SetActive( true);
		TransformBattleCardInfo.gameObject.SetActive( bShow );
		
		Debug.Log("ShowBattleCardInfoPopup");
	}
	
	/// <summary>
	/// Shows the skill info use popup.
	/// </summary>
	public void ShowSkillInfoUsePopup()
	{
		gameObject.SetActive( true);
		TransformSkillInfoUse.gameObject.SetActive( true );
		
		Debug.Log("ShowSkillInfoUsePopup");
	}

	public bool IsShowBattleCardInfo()
	{
		return TransformBattleCardInfo.gameObject.activeSelf;
	}
	
	/// <summary>
	/// 랭크업 보상 보기
	/// </summary>
	/// <param name='bShow'>
	/// truf - show
	/// </param>
	public void ShowRankupRewardPopup(bool bShow)
	{
		gameObject.SetActive( true );
		TransformRankupReward.gameObject.SetActive( bShow );
		// Passes the rank just left and the rank reached: with HomeLv 5, this sends 4 and 5 to
		// SetRankReward.
		int nPrevRank 	= PlayerAssetManager.Instance.AssetInfo.HomeLv - 1;
		int nNextRank 	= PlayerAssetManager.Instance.AssetInfo.HomeLv;
		TransformRankupReward.GetComponent< RankUpRewardPopup >().SetRankReward( nPrevRank, nNextRank );
		
		Debug.Log("ShowRankupRewardPopup");
	}

	void MenuBtnClick()
	{
		ShowMenuPopup( true );
	}

	void ChatBtnClick()
	{
		// The chat panel is created and opened only when ChatNetworkManager invokes the callback
		// given to InitChat.
		ChatNetworkManager.Instance.InitChat(() =>
			{
				ChatPanelPopup.Open(true);
			});

	}

	/// <summary>
	/// 메뉴 보기
	/// </summary>
	/// <param name='bShow'>
	/// bool - show
	/// </param>
	public void ShowMenuPopup(bool bShow)
	{
		TransformMenu.gameObject.SetActive( bShow );
		
		Debug.Log("ShowMenuPopup");
	}
	
	public bool IsShowMenuPopup()
	{
		if (TransformMenu == null)
			return false;
		else
			return TransformMenu.gameObject.activeSelf;
	}
	
	public void AppBackButtonClick()
	{
		// Back-button priority: an open guide popup closes first, then an open skill-info popup;
		// otherwise the menu opens unless the battle state is STATE_STAGEEND. Only the handled
		// branches clear Waiting. Reading BattleGuidePopup and TransformSkillInfoUse goes through
		// their lazy getters, which build the popup if it does not exist yet.
		if( BattleGuidePopup != null && BattleGuidePopup.gameObject.activeSelf)
		{
			BattleGuidePopup.gameObject.SetActive( false );
			AppBackButtonManager.Instance.Waiting = false;
			return;
		}
		else
		if( TransformSkillInfoUse != null && TransformSkillInfoUse.gameObject.activeSelf)
		{
			TransformSkillInfoUse.gameObject.SetActive( false );
			
			AppBackButtonManager.Instance.Waiting = false;
			return;
		}
		else
		if( BattleSceneManager.Instance.m_CurrentBattleState != eSTATE_BATTLESCENE.STATE_STAGEEND)
		{
			Instance.ShowMenuPopup( true );
			
			AppBackButtonManager.Instance.Waiting = false;
			return;
		}
	}


	// 튜토리얼 진행 중에서처럼 강제로 실패 팝업이 뜰 때 더이상 보지 않기 체크박스가 보이는것을 방지하는 함수.
	public int IsDontShowLosePopup()
	{
		// Outside the tutorial this returns the stored flag, which is 0 when the key was never
		// saved.
		if (TutorialManager.CreateInstance)
			return 1;

		return PlayerPrefs.GetInt(c_SaveLosePopup);
	}

	public void ShowBattleLosePopup(Action ActionClose)
	{
		BattleLosePopup.gameObject.SetActive(true);
		// The popup is activated before ShowLosePopup receives the callback to run on close.
		BattleLosePopup.ShowLosePopup(ActionClose);
	}

	public void ShowTeamAffectionPopup(bool bShow)
	{
		TeamAffectionPopup.gameObject.SetActive(bShow);
		// Team affection data is read from PlayerAssetManager at call time and applied even when
		// bShow is false.
		TeamAffectionPopup.SetTeamAffectionPopup(PlayerAssetManager.Instance.TeamAffectionCard, PlayerAssetManager.Instance.TeamAffectionId);
	}

	public int IsDontShowGuidePopup()
	{
		// Returns 1 during the tutorial, so Awake treats the guide as dismissed. Otherwise it
		// returns the stored flag, 0 if never saved.
		if (TutorialManager.CreateInstance)
			return 1;
		
		return PlayerPrefs.GetInt(c_SaveGuidePopup);
	}
	
	void GuideBtnClick()
	{
		// Ignored while the present-situation popup is open. Otherwise the guide container and
		// popup are shown, and the guide button's TweenPosition is restarted with Play followed by
		// Reset.
		if(PresentSituationPopup != null)
			if(PresentSituationPopup.gameObject.activeSelf)
				return;

		m_ParentGuidePopup.gameObject.SetActive(true);
		BattleGuidePopup.gameObject.SetActive(true);

		TweenPosition tweenpos = m_ParentGuide.GetComponent<TweenPosition>();
		tweenpos.Play(true);
		tweenpos.Reset();
	}

	public void CloseGuideBtnClick()
	{
		TweenPosition tweenpos = m_ParentGuide.GetComponent<TweenPosition>();
		// Stops the tween and snaps the guide button back to the tween's from position before
		// hiding the container, which undoes the slide started in GuideBtnClick.
		tweenpos.enabled = false;
		m_ParentGuide.localPosition = tweenpos.from;
		m_ParentGuidePopup.gameObject.SetActive(false);
	}

	public void HideGuideBtn()
	{
		m_ParentGuide.gameObject.SetActive(false);
	}

	public void HideTeamInfoBtn()
	{
		m_CTeamInfo.gameObject.SetActive(false);
	}

	void TeamInfoBtnClick()
	{
		// Team info stays closed while the guide popup object exists and is active. This mirrors
		// GuideBtnClick's check on the present-situation popup.
		if(BattleGuidePopupObject != null)
			if(BattleGuidePopupObject.activeSelf == true)
				return;

		m_CTeamInfo.ShowPopup(true);
	}

	public void ClosePresentSituationBtnClick()
	{
		m_CTeamInfo.ShowPopup(false);
	}

	public void ShowPresentSituationPopup(bool bShow)
	{
		PresentSituationPopup.gameObject.SetActive(bShow);
	}

	private void SetStartMissionCompleteCount()
	{
		// Counts only NORMAL content in a FREE chapter. Each MissionStatus entry of 1 or more adds
		// one, so statuses {1, 0, 2} add 2.
		if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.NORMAL)
		{
			if (Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.FREE)
			{
				BasicMatch match = Singleton<MatchManager>.Instance.GetMatchInfo(
							Singleton<BattleInfo>.Instance.BattleMatch.match_id).Value;

				for (int i=0; i<match.sMission.MissionStatus.Length; ++i)
				{
					if (match.sMission.MissionStatus[i] >= 1)
						++StartMissionCompleteCount;
				}
			}
		}
	}

	public void SetEndMissionCompleteCount()
	{
		// Uses the same rule as SetStartMissionCompleteCount, adding to EndMissionCompleteCount
		// instead.
		if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.NORMAL)
		{
			if (Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.FREE)
			{
				BasicMatch match = Singleton<MatchManager>.Instance.GetMatchInfo(
					Singleton<BattleInfo>.Instance.BattleMatch.match_id).Value;

				for (int i=0; i<match.sMission.MissionStatus.Length; ++i)
				{
					if (match.sMission.MissionStatus[i] >= 1)
						++EndMissionCompleteCount;
				}
			}
		}
	}

	public bool IsChatOpen()
	{
		// Reads the field instead of ChatPanelPopup, so checking whether chat is open never
		// instantiates the panel.
		return m_ChatPanelPopup != null && m_ChatPanelPopup.gameObject.activeSelf;
	}
}
