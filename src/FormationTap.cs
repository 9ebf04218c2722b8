/*
 * Drives the team formation screen, which holds five team objects under a grid; each team's slot
 * children are named by position and index, such as FW0 or GK0. Slots are filled from
 * TeamFormationManager when the screen is enabled, and formations and inventory are saved when it
 * is disabled. Drag, arrow clicks and SetShowTeamformation all change team through the TeamIdx
 * setter, which clears focus, syncs the manager and refreshes cost, capacity and list state. A
 * card picked in the shared CardListUI waits in m_CurSelCardListContent while slots are focused.
 * Clicking a focused slot then places it after cost and duplicate-number checks, or marks the ace
 * while m_IsChoosingAce is set. This class writes slot contents only through SetCardInFormation.
 */
using UnityEngine;
using System.Collections.Generic;

public class FormationTap : MonoBehaviour
{
	/// <summary>
	/// Set in Start and cleared in OnDestroy, so it is null before the first Start and after
	/// destruction.
	/// </summary>
	public static FormationTap Instance { get; private set; }
	
	#region UI
	[SerializeField] public UIGrid m_Grid;
	
	/// <summary>
	/// Indicator sprites, one per team; entry i-1 is shown only while team i is current.
	/// </summary>
	[SerializeField] public List<UISprite> m_TeamIdxSpots;
	/// <summary>
	/// Zero-based list of team objects, so team n sits at n-1; used as the grid's focus targets.
	/// </summary>
	[SerializeField] public List<GameObject> m_TeamObjList;
	
	[SerializeField] public MainArrowIcon m_LeftArrow;
	[SerializeField] public MainArrowIcon m_RightArrow;
	
	[SerializeField] public CardListUI				m_CardListUI;
	[SerializeField] public CardManagePopupUI		m_CardManagePopupUI;
	
	[SerializeField] public UILabel	m_CurCostLabel;
	[SerializeField] public UILabel	m_MaxCostLabel;
    [SerializeField] public UISprite m_SprTeamCapacity;
	[SerializeField] public UILabel	m_TeamCapacityLabel;
	[SerializeField] public GameObject m_TeamCapacityQuestionObj;
	[SerializeField] public TeamCapacityPopup m_TeamCapacityPopup;
	#endregion

    /// <summary>
    /// One-based team number from 1 to 5; it starts at 0, so the first assignment in Start always
    /// runs the setter body.
    /// </summary>
    sbyte			m_TeamIdx;
    /// <summary>
    /// Assigning the current value does nothing. FormationFocusOff runs before m_CurFormationObj
    /// changes, so the old team's slots lose their highlight. The manager's CurTeamIdx is updated
    /// before OnAfterTeamChanged because that method reads the current formation from the manager.
    /// </summary>
    sbyte			TeamIdx
	{
		get { return m_TeamIdx;}
		set
		{
			if( m_TeamIdx != value )
			{
				FormationFocusOff();
				for(var i=1;i<=m_TeamIdxSpots.Count;i++)
				{
		            m_TeamIdxSpots[i-1].gameObject.SetActive(i == value);
				}
	            m_TeamIdx = value;
				Singleton<TeamFormationManager>.Instance.CurTeamIdx = value;
				m_CurFormationObj = GetFormationObj(value);
				OnAfterTeamChanged();
			}
		}
	}
	
    /// <summary>
    /// Grid child for the current team; it is the default target of SetCardInFormation and SetAce
    /// when no object is passed.
    /// </summary>
    GameObject		m_CurFormationObj;
	int				m_CurCost;
	/// <summary>
	/// Every assignment redraws the cost labels through RefreshCost.
	/// </summary>
	int				CurCost
	{
		get { return m_CurCost; }
		set { m_CurCost = value; RefreshCost(); }
	}
    
	/// <summary>
	/// List entry waiting to be placed into a focused slot; cleared whenever focus is turned off.
	/// </summary>
	CardListUIContent	m_CurSelCardListContent;
	/// <summary>
	/// While true, clicking a focused slot calls SetAce instead of placing the pending card.
	/// </summary>
	bool				m_IsChoosingAce;

	
	
	void OnDestroy()
	{
		Instance = null;
	}
	
	/// <summary>
	/// Unity runs this after the first OnEnable, so all teams are already loaded when TeamIdx is
	/// set here. Releasing a drag snaps to the nearest team. The grid focus uses TeamIdx-1 because
	/// m_TeamObjList is zero-based.
	/// </summary>
	void Start()
	{
		Instance = this;
		
		transform.GetComponentInChildren<UIDraggablePanel>().onDragFinished = OnDragFinished;

		TeamIdx = Singleton<TeamFormationManager>.Instance.CurTeamIdx;
		m_Grid.SetFocus(m_TeamObjList[TeamIdx-1], false);
	}
    
	/// <summary>
	/// Redraws teams 1 to 5 from the stored formations.
	/// </summary>
	public void Load()
	{
        for(var i=1;i<=5;i++)
        {
            TeamFormation formInfo = Singleton<TeamFormationManager>.Instance.GetFormation(i);
			LoadTeam(formInfo);
	    }
	}
	
	/// <summary>
	/// Fills the three FW, MF and DF slots and the single GK slot, then marks the stored ace, then
	/// fills the PVP slot. Every write uses isByPlayer false, so stored data is left unchanged.
	/// Chain icons are refreshed last, once every slot holds its card, because each slot computes
	/// them against the whole TeamFormation.
	/// </summary>
	void LoadTeam(TeamFormation formInfo)
	{
		LoadPos(formInfo, eChPosition.FW);
		LoadPos(formInfo, eChPosition.MF);
		LoadPos(formInfo, eChPosition.DF);
		LoadPos(formInfo, eChPosition.GK);

		var formationObj = GetFormationObj(formInfo.TeamIdx);
		// Load Ace
		SetAce(formInfo.AcePosition, formInfo.AceFormationIdx, false, formationObj);

		LoadPos(formInfo, eChPosition.PVP);
		
		UpdateChainEffIcon(formationObj);
    }
	
	/// <summary>
	/// GK and PVP have one slot at index 0, and other positions have three at indexes 0 to 2.
	/// SetCardInFormation skips any slot whose child object is missing.
	/// </summary>
	void LoadPos(TeamFormation formInfo, eChPosition pos)
	{
			int posLen = 3;
			if(pos == eChPosition.GK || pos == eChPosition.PVP) posLen = 1;
			for(int i=0; i < posLen; i++)
				SetCardInFormation(formInfo.GetCard(pos, i), pos, i, false, GetFormationObj(formInfo.TeamIdx));
	}
	
	
	/// <summary>
	/// Recomputes state for the manager's current team: marks the list cards used in it, sets the
	/// cost, and passes the remaining budget to the list. For example, asset cost 50 and a team
	/// cost of 42 pass 8 to CheckCost.
	/// </summary>
	void OnAfterTeamChanged()
	{
		if(m_CardManagePopupUI.IsOpened) m_CardManagePopupUI.Close();
		
		m_CardListUI.CheckUsingAtFormation(true, true, (int?)Singleton<TeamFormationManager>.Instance.CurTeamIdx);
		CurCost = Singleton<TeamFormationManager>.Instance.CurTeamFormation.CalcCurCost();
		m_CardListUI.CheckCost(SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Cost - CurCost);

		RefreshTeamCapacity();
	}
	
	/// <summary>
	/// After the list is re-sorted, every filled slot in all five teams redraws its label with the
	/// list's current sort category.
	/// </summary>
	void OnListUISorted(CardListUI.eSortCategory category)
	{
        for(var i=1;i<=5;i++)
	    {
		    var formationObj = GetFormationObj(i);
		    var formContentList = formationObj.GetComponentsInChildren<FormationUIContent>();
			foreach(var formContent in formContentList)
			{
				if(formContent.CardInfo != null)
					formContent.PrintCategory(m_CardListUI.SortCategory);
			}
        }
	}

	/// <summary>
	/// Borrows the shared CardListUI: installs this screen's click and sort callbacks and turns on
	/// manager exclusion. It also disables the MN filter, first switching to All if MN was checked.
	/// OnDisable reverts the sort callback, the exclusion and the filter buttons.
	/// </summary>
	void OnEnable()
	{
		if(!m_CardListUI.IsStarted) m_CardListUI.Start();
		m_CardListUI.OnClickContentFunc = OnClickListContent;
		m_CardListUI.OnSortFunc = OnListUISorted;
		m_CardListUI.IsExcludeManager = true;
		if(m_CardListUI.GetFilterBtn(CardListUI.eFilterCategory.MN).isChecked) m_CardListUI.CheckFilterBtn(CardListUI.eFilterCategory.All);
		m_CardListUI.SetEnableFilterBtn(false, CardListUI.eFilterCategory.MN);
		
		Load();
		OnAfterTeamChanged();
		m_CurSelCardListContent = null;
		
        m_LeftArrow.play();
        m_RightArrow.play();
	}
	
	/// <summary>
	/// Clears focus and the popup first, then persists formations and inventory so the stored data
	/// matches the last edits made here.
	/// </summary>
	void OnDisable()
	{
		FormationFocusOff();
		m_CardManagePopupUI.ResetPos();
		if(m_CardManagePopupUI.IsOpened) m_CardManagePopupUI.Close(false);
		Singleton<TeamFormationManager>.Instance.Save();
		Singleton<Inventory>.Instance.Save();
		m_CardListUI.UncheckAll();
		m_CardListUI.OnSortFunc = null;
		m_CardListUI.IsExcludeManager = false;
		m_CardListUI.SetAllEnableFilterBtn();
		
        m_LeftArrow.stop();
        m_RightArrow.stop();
	}
	
	
	
	#region OnTeamChange
	/// <summary>
	/// Asks the grid for the team object nearest the current one, with flags for being at team 1 or
	/// team 5. It then parses that object's name, which must be the team number, into TeamIdx.
	/// </summary>
	void OnDragFinished()
	{
		GameObject nearestObj = m_Grid.Adjust(false, new AdjustCriterionInfo(m_CurFormationObj, 45f, TeamIdx <= 1, TeamIdx >= 5));
		TeamIdx = sbyte.Parse(nearestObj.name);
	}
	
	/// <summary>
	/// Index TeamIdx-2 is the previous team in the zero-based list; it is focused before the
	/// decrement triggers the setter.
	/// </summary>
	void OnLeftArrowClick()
	{
		if(TeamIdx <= 1) return;

		m_Grid.SetFocus(m_TeamObjList[TeamIdx-2], true);
		--TeamIdx;
	}
	
	/// <summary>
	/// Index TeamIdx is the next team because the list is zero-based; team 5 is the last.
	/// </summary>
	void OnRightArrowClick()
	{
		if(TeamIdx >= 5) return;

		m_Grid.SetFocus(m_TeamObjList[TeamIdx], true);
		++TeamIdx;
	}
	#endregion
	
	
	
	#region Card Selection
	// Called when click list content
	//  (1) Show detail card info
	//  (2) Otherwise, focus formation slots and offer auto deploy
	void OnClickListContent(CardListUIContent listContent)
	{
		// Deployed cards only get an unselect popup, while undeployed cards become the pending
		// selection.
		if(listContent.IsDeployed)
		{
			// Show detail card info
			m_CardManagePopupUI.ResetPos();
			m_CardManagePopupUI.Open(listContent.CardInfo, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_unselect"), () => UnselectCard(listContent), true);
		}
		else
		{
			// Kept so that a later click on a focused slot knows which card to place; cards
			// already used in this team do not focus any slots.
			m_CurSelCardListContent = listContent;
			// Toggle focus only formation obj
			if(!listContent.IsUsed)
				FormationFocusOn(listContent.CardInfo);
			m_CardManagePopupUI.ResetPos(true);
			m_CardManagePopupUI.Open(listContent.CardInfo, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_auto_deploy"), () => AutoDeployCard(listContent), !listContent.IsUsed, FormationFocusOff);


			// Advances the tutorial only when it exists and is at STEP_FORMAION8.
			if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_FORMAION8))
			{
				SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
			}
		}
	}
	
	//auto Deploy
	void AutoDeployCard(CardListUIContent listContent)
	{
		eChPosition pos;
		int idx;
		
		Singleton<TeamFormationManager>.Instance.CurTeamFormation.GetFirstAvailablePosIdx(listContent.CardInfo.CharInfo, out pos, out idx);		
		if((pos != eChPosition.NONE) && (idx != -1))
		{
			OnClickContent(m_CurFormationObj.transform.FindChild(pos.ToString() + idx.ToString()).gameObject);
		}
	}
	
	// Called when unselect is chosen for a deployed list content
	//  (1) Find formation content holding the card and unselect it
	void UnselectCard(CardListUIContent listContent)
	{
		if(m_CurFormationObj != null) 
		{
			FormationUIContent[] formContentList = m_CurFormationObj.GetComponentsInChildren<FormationUIContent>();
			foreach(FormationUIContent formContent in formContentList)
			{
				if(formContent.CardInfo == listContent.CardInfo)
				{
					if (formContent.IsAce)
					{
						MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_info_acewarning_title", "ui_info_acewarning", null, null);
						return;
					}
					var listRenderData = listContent.CardInfo.CardListRenderData;
					listRenderData.IsUsed = false;
					listRenderData.IsDeployed = false;
					SetCardInFormation(null, formContent.m_Position, formContent.m_Index, true);
					break;	
				}
			}
		}
	}

	/// <summary>
	/// Empty slots are ignored. When bAutoResetAce is false, as when a new card replaces this one,
	/// the ace guard is skipped and SetCardInFormation leaves ace reassignment and the list and
	/// capacity refresh to the placement that follows.
	/// </summary>
	void UnselectCard(FormationUIContent formContent, bool bAutoResetAce)
	{
		if (formContent.CardInfo == null)
			return;

		if (bAutoResetAce && formContent.IsAce)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_info_acewarning_title", "ui_info_acewarning", null, null);
			return;
		}

		var listRenderData = formContent.CardInfo.CardListRenderData;
		listRenderData.IsUsed = false;
		listRenderData.IsDeployed = false;
		SetCardInFormation(null, formContent.m_Position, formContent.m_Index, true, null, bAutoResetAce);
	}
	
	// Called at formation obj sprite click
	//  (1) Toggle Off : Original behavior( Show detail info )
	//  (2) Toggle On  : Apply selected card or chosen position
	void OnClickContent(GameObject formContentObj)
	{
		FormationUIContent formContent = formContentObj.GetComponent<FormationUIContent>();
		if(formContent.IsFocused)
		{
			if(m_IsChoosingAce)
			{
				// Choose Ace Position
				SetAce(formContent.m_Position, formContent.m_Index, true);
				CSoundManager.Instance.PlaySound("snd_info_ace");
			}
			else
			{
				// Placement requires both that the budget holds and that no card in the team
				// shares the character number. The old occupant is removed first without the ace
				// warning, so an ace slot can be refilled.
				if(CheckCost(m_CurSelCardListContent.CardInfo) && CheckSameNumCard(m_CurSelCardListContent.CardInfo))
				{
					UnselectCard(formContent, false);
					
					var listRenderData = m_CurSelCardListContent.CardInfo.CardListRenderData;
					listRenderData.IsUsed = true;
					listRenderData.IsDeployed = true;
					SetCardInFormation(m_CurSelCardListContent.CardInfo, formContent.m_Position, formContent.m_Index, true);
				}
				if(m_CardManagePopupUI.IsOpened) m_CardManagePopupUI.Close(false, false);

				// Tutorial Process
				if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_FORMAION14))
				{
					SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
				}
			}
			// Every click on a focused slot ends both the pending selection and ace mode.
			FormationFocusOff();
		}
		else if(formContent.CardInfo != null)
		{
			// Unselecting from here passes bAutoResetAce true, so the ace's card cannot be removed
			// this way.
			m_CardManagePopupUI.ResetPos();
			m_CardManagePopupUI.Open(formContent.CardInfo, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_unselect"), () => UnselectCard(formContent, true));
		}
	}
	
	
	// Called to check cost whether it's exceed or not
	//  -> Show error message when it exceeds
	bool CheckCost(InvenCard card)
	{
		// A null card fails. Example: budget 50, team cost 42 and card cost 9 give 51, which
		// exceeds 50, so the check fails with a message; a card cost of 8 passes exactly.
		if(card == null) return false;
		
		bool isComply = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Cost >= CurCost + card.CharInfo.Ch_Cost;
		if(!isComply) MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_n_error_cost_fail_title", "ui_n_error_cost_over", null, null);
		return isComply;
	}
	
	// Called to check whether same num of card exist or not
	//  -> Show error message when it exists
	bool CheckSameNumCard(InvenCard card)
	{
		// Passes only when no card in the current team shares the character number; a null card
		// fails.
		if(card == null) return false;
		
		bool isSameExist = Singleton<TeamFormationManager>.Instance.CurTeamFormation.HasSameNumCard(card.CharInfo.Ch_Number);
		if(isSameExist) MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_n_error_samechara_title", "ui_n_error_samechara", null, null);
		return !isSameExist;
	}
	#endregion



	#region Focus On
	/// <summary>
	/// Drops the pending card and ends ace choice even when no team object exists yet. It includes
	/// inactive slots so that none keep a highlight.
	/// </summary>
	void FormationFocusOff()
	{
		m_CurSelCardListContent = null;
		
		m_IsChoosingAce = false;
		if(m_CurFormationObj == null) return;
        FormationUIContent[] formContentList = m_CurFormationObj.GetComponentsInChildren<FormationUIContent>(true);
        foreach(FormationUIContent formContent in formContentList)
		{
		  	formContent.IsFocused = false;
		}
	}
	
	/// <summary>
	/// Highlights every active slot of the current team and shows each slot's position bonus for
	/// the selected character.
	/// </summary>
	void FormationFocusOn(InvenCard selectedCard)
	{
		eChPosition selectedCardPos = selectedCard.CharInfo.Ch_Position;
		m_IsChoosingAce = false;
		if(m_CurFormationObj == null) return;
        FormationUIContent[] formContentList = m_CurFormationObj.GetComponentsInChildren<FormationUIContent>();
        foreach(FormationUIContent formContent in formContentList)
		{
		  	formContent.IsFocused = true;
		  	if (formContent.IsFocused)
		  	{
		  		formContent.CheckPositionBonus(selectedCard.CharInfo);
		  	}
		}
	}
	
	/// <summary>
	/// Used for ace choice: only filled slots other than PVP become focused, and GK slots are
	/// excluded too when bExcludeGK is set. Passing null clears every bonus badge.
	/// </summary>
	void FormationFocusOnAtOccupy(bool bExcludeGK)
	{
		if(m_CurSelCardListContent != null)
			m_CurSelCardListContent = null;
		FormationUIContent[] formContentList = m_CurFormationObj.GetComponentsInChildren<FormationUIContent>();
		foreach(FormationUIContent formContent in formContentList)
		{
			formContent.IsFocused = (formContent.CardInfo != null) && (formContent.m_Position != eChPosition.PVP) && (!bExcludeGK || formContent.m_Position != eChPosition.GK);
		  	formContent.CheckPositionBonus(null);
		}
	}
	#endregion
    
    
	#region Set Card and Ace
    /// <summary>
    /// Team objects are grid children named by their team number, for example "3"; other methods
    /// rely on this when they parse the team back from the name.
    /// </summary>
    GameObject GetFormationObj(int teamIdx)
    {
		return m_Grid.transform.FindChild(teamIdx.ToString()).gameObject;
	}
    
    
    // Called to set/unset card to current team object
    void SetCardInFormation(InvenCard card, eChPosition pos, int idx, bool isByPlayer, GameObject formationObj = null, bool bAutoResetAce = true)
    {
		if(formationObj == null)
		{
		    formationObj = m_CurFormationObj;
			if(formationObj == null) return;
		}
    	if(formationObj.transform.FindChild(pos.ToString() + idx.ToString()) == null) return;
    	
    	FormationUIContent formContent = formationObj.transform.FindChild(pos.ToString() + idx.ToString()).GetComponent<FormationUIContent>();
		// While ace protection is on, the player's attempt to clear the ace's slot is refused
		// silently.
		if (bAutoResetAce && card == null && isByPlayer && formContent.IsAce) return;

		formContent.CardInfo = card;
		formContent.PrintCategory(m_CardListUI.SortCategory);
    	
		if(isByPlayer)
		{
    		TeamFormation formInfo = Singleton<TeamFormationManager>.Instance.GetFormation(int.Parse(formationObj.name));
			formInfo.SetCard(card, pos, idx);

			// If the team has no ace after the write, the placed card's slot becomes the ace. If
			// the slot was cleared, the first slot still holding a card becomes the ace instead,
			// and an empty team ends the call here.
			if (formInfo.Ace == null && bAutoResetAce)
			{
				if (card == null)
				{
					formInfo.GetFirstExistedCardPosIdx(out pos, out idx);
					if (pos == eChPosition.NONE || idx == -1) return;
				}
				SetAce(pos, idx, true, formationObj);
			}

			if (card != null)
			{
				CSoundManager.Instance.PlayCharBattleSound(card.ID, false); // 캐릭터 정보에서 가져옴
			}

			// Cost is recomputed from the stored formation. The list budget and capacity refresh
			// only when bAutoResetAce is set, so the intermediate clear during a replacement skips
			// them.
			CurCost = formInfo.CalcCurCost();

			if(bAutoResetAce)
			{
				m_CardListUI.CheckCost(SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Cost - CurCost);
				RefreshTeamCapacity();
			}

			UpdateChainEffIcon(formationObj);
		}
    }
    
    // Called to set ace to card
    void SetAce(eChPosition pos, int idx, bool isByPlayer, GameObject formationObj = null)
    {
		if(formationObj == null)
		{
		    formationObj = m_CurFormationObj;
			if(formationObj == null) return;
		}
		
		// NONE position or index -1 means the team has no ace to show.
		if(pos == eChPosition.NONE || idx == -1) return;
		
    	FormationUIContent formContent = formationObj.transform.FindChild(pos.ToString() + idx.ToString()).GetComponent<FormationUIContent>();
		if(isByPlayer)
		{
	   		TeamFormation formInfo = Singleton<TeamFormationManager>.Instance.GetFormation(int.Parse(formationObj.name));
			InvenCard ace = formInfo.Ace;
			if(ace == formContent.CardInfo) return;
			
    		if(ace != null)
			{
				FormationUIContent preAceCommaFormation = formationObj.transform.FindChild(formInfo.AcePosition.ToString() + formInfo.AceFormationIdx.ToString()).GetComponent<FormationUIContent>();
				preAceCommaFormation.IsAce = false;
	    	}
			
			formInfo.Ace = formContent.CardInfo;
		}
		
		formContent.IsAce = true;
    }
	
	/// <summary>
	/// Refreshes chain icons on each direct child that has a slot component, using the team parsed
	/// from the object's name.
	/// </summary>
	void UpdateChainEffIcon(GameObject formationObj)
	{
		TeamFormation formInfo = Singleton<TeamFormationManager>.Instance.GetFormation(int.Parse(formationObj.name));

		Transform formationTrans = formationObj.transform;
		for(var i=0; i<formationTrans.childCount; i++)
		{
			var content = formationTrans.GetChild(i).GetComponent<FormationUIContent>();
			if(content != null)
				content.UpdateChainEff( formInfo );
		}
	}
	#endregion



	#region Check Ace
	/// <summary>
	/// Ends ace choice or closes the popup before asking for confirmation; ConfirmAutoDeploy is
	/// handed to the yes/no box.
	/// </summary>
	void OnClickAutoDeployBtn()
	{
		if(m_IsChoosingAce) FormationFocusOff();
		else if(m_CardManagePopupUI.IsOpened) m_CardManagePopupUI.Close();

		MsgBoxManager.Instance.MsgBoxYN.Open(ConfirmAutoDeploy, "ui_ch_button_auto_warning_title", "ui_ch_button_auto_warning");
	}
	
	/// <summary>
	/// The manager rebuilds the current formation; it is then redrawn with isByPlayer false, and
	/// cost and list state are recomputed.
	/// </summary>
	void ConfirmAutoDeploy()
	{
		Singleton<TeamFormationManager>.Instance.CurTeamFormation.AutoDeploy();
		LoadTeam(Singleton<TeamFormationManager>.Instance.CurTeamFormation);
		OnAfterTeamChanged();
	}
	
	/// <summary>
	/// A second press cancels ace choice; otherwise every filled slot except PVP, including GK,
	/// becomes selectable.
	/// </summary>
	void OnClickChooseAceBtn()
	{
		if(m_IsChoosingAce) FormationFocusOff();
		else
		{
			if(m_CardManagePopupUI.IsOpened) m_CardManagePopupUI.Close();
			
			m_IsChoosingAce = true;
			FormationFocusOnAtOccupy(false);
		}
	}
	#endregion


	/// <summary>
	/// The current formation's capacity sets both the sprite and the number label.
	/// </summary>
	void RefreshTeamCapacity()
	{
		var teamCapacity = Singleton<TeamFormationManager>.Instance.CurTeamFormation.CalcTeamCapacity();
		Singleton<ResourceManager>.Instance.SetSprTeamCapacity(m_SprTeamCapacity, teamCapacity);
		m_TeamCapacityLabel.text = teamCapacity.ToString();
	}
	
	/// <summary>
	/// The maximum is the player's asset cost, read fresh on every refresh.
	/// </summary>
	void RefreshCost()
	{
		int maxCost = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Cost;

		m_CurCostLabel.text = CurCost.ToString();
		m_MaxCostLabel.text = maxCost.ToString();
	}

	/// <summary>
	/// Records in PlayerPrefs that the capacity info was opened, then shows it for the current
	/// team.
	/// </summary>
	void OnClickTeamCapacity()
	{
		PlayerPrefs.SetInt("TeamCapacityInfoClicked", 1);
		m_TeamCapacityPopup.Open(Singleton<TeamFormationManager>.Instance.CurTeamFormation);
	}

    /// <summary>
    /// Takes a one-based team number; the grid is focused without animation before TeamIdx switches
    /// the team.
    /// </summary>
    public void SetShowTeamformation(int nIndex)
    {
        m_Grid.SetFocus(m_TeamObjList[nIndex - 1], false);
        TeamIdx = (sbyte)nIndex;
    }
}
