/*
 * Drives the battle command buttons for the card whose turn it is, through a scene-wide instance
 * reached via Instance. SetCommand or SetKickOffCommand fills the buttons for that card.
 * SetCommand picks attack-side or defence-side commands by whether the user player owns the ball,
 * and it also slides in a stat label above the card. Each click handler refuses repeat clicks and,
 * outside auto AI, clicks during the slide-in; it then hides the card info popup, forwards the
 * action to the card, advances the tutorial and hides the panel. The same file holds
 * CAttachClippingPos, which makes a clipping panel follow another transform.
 */
using UnityEngine;

public class CommandPanelManager : MonoBehaviour 
{
	/// <summary>
	/// These are the height added above the acting card's local Y for the stat label, and the gap
	/// between the stat name and its value.
	/// </summary>
	const float c_fATKInfoPosY = 130.0f;
	const float c_fATKInfoSpace = 10.0f;

    Transform m_transform;
	public Transform ParentCommand;
	public Transform ParentTime;
	public Transform ParentATKInfo;

    public UILabel LabelTime;

	CBattleCommand CommandAttack;
	CBattleCommand CommandPass;
	CBattleCommand CommandSkill;
	CBattleCommand CommandShoot;
	CBattleCommand CommandWait;
	CBattleCommand CommandLongPass;

    public UILabel LabelATKInfoText;
	public UILabel LabelATKInfoValue;
	/// <summary>
	/// Tween endpoints are cached in Awake. SetATKInfo adds its offsets to these each time, so the
	/// offsets never pile up across turns.
	/// </summary>
	Vector3 m_ATKInfoOriginFromPos;
	Vector3 m_ATKInfoOriginToPos;

	public bool bPressKickOff = false;
    BattleCard m_ActionCard;

    /// <summary>
    /// This is set by the latest Awake and cleared on destroy, so Instance is null once this object
    /// is gone.
    /// </summary>
    private static CommandPanelManager s_Instance = null;
	public static CommandPanelManager Instance
	{
		get
		{
			return s_Instance;
		}
	}
	/// <summary>
	/// This latch is set by the first accepted click and cleared by SetCommand and
	/// SetKickOffCommand. While it is true, every click handler returns at once.
	/// </summary>
	public bool CommandClick{get;set;}

	void Awake()
	{
		s_Instance = this;

		m_transform = this.transform;

        // Children are found by fixed names under a child called Command. A missing name makes
        // Find return null, and the chained call then throws.
        CommandAttack = m_transform.Find("Command").Find("CommandAttack").GetComponent<CBattleCommand>();
        CommandPass = m_transform.Find("Command").Find("CommandPass").GetComponent<CBattleCommand>();
		CommandSkill = m_transform.Find("Command").Find("CommandSkill").GetComponent<CBattleCommand>();
		CommandShoot = m_transform.Find("Command").Find("CommandShoot").GetComponent<CBattleCommand>();
		CommandWait = m_transform.Find("Command").Find("CommandWait").GetComponent<CBattleCommand>();
        CommandLongPass = m_transform.Find("Command").Find("CommandLongPass").GetComponent<CBattleCommand>();

		// The d2 format pads to two digits, so the clock starts as 00:00.
		LabelTime.text = string.Format("{0:d2}:{1:d2}",0,0);

		m_ATKInfoOriginFromPos = ParentATKInfo.GetComponent<TweenPosition>().from;
		m_ATKInfoOriginToPos = ParentATKInfo.GetComponent<TweenPosition>().to;

    
    }

    void OnDestroy()
    {
        s_Instance = null;
    }

	public void Initialize()
	{
		ParentCommand.gameObject.SetActive(false);
	}

	/// <summary>
	/// Rebuilds the buttons for ActionCard. Shoot, Wait and Long Pass start hidden and Pass starts
	/// shown; the offence or defence branch then sets up the rest. After that the stat label slides
	/// in and certain tutorial steps redisplay their guidance.
	/// </summary>
	public void SetCommand(BattleCard ActionCard)
	{
        m_ActionCard = ActionCard;
        ParentCommand.gameObject.SetActive(true);

        CommandClick = false;
        CommandShoot.gameObject.SetActive(false);
        CommandWait.gameObject.SetActive(false);
        CommandLongPass.gameObject.SetActive(false);
        CommandPass.gameObject.SetActive(true);

        bool bAttackOn = true;
		// This is the offence branch, taken when the ball carrier belongs to the user player.
		if (BattlePlayManager.Instance.BallOwnCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) //공격
		{
			// A forward with no selected target gets the Attack button shown but disabled.
			if (Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_FW && CardPanelManager.Instance.m_TargetObjectList.Count == 0)
			{
				CommandAttack.SetEnable(false, "ui_ch_match_breakthrough", "AttackCommandClick");
            }
            else
            {
                CommandAttack.SetEnable(true, "ui_ch_match_breakthrough", "AttackCommandClick");
            }
            CommandAttack.ShowCommand();
            
            // With no targets and a valid middle-shoot skill, Pass is hidden outright rather than
            // shown disabled.
            if (CardPanelManager.Instance.m_TargetObjectList.Count == 0 && ActionCard.IsValidMiddleShootSkill() )
            {
                CommandPass.gameObject.SetActive(false);
            }
            else
            {
                CommandPass.SetEnable(true, "ui_ch_match_pass", "PassCommandClick");
                CommandPass.ShowCommand();
            }

            SetSkillCommand();

            // Shoot and Long Pass are only activated when allowed; otherwise they stay hidden from
            // the reset above.
            bool bShootEnable = false;
            if (m_ActionCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_FW)
            {
                bShootEnable = true;
            }
            
			if(bShootEnable)
			{
				CommandShoot.gameObject.SetActive(true);
				CommandShoot.SetEnable(bShootEnable, "ui_ch_match_shoot","ShootCommandClick");
				CommandShoot.ShowCommand();
			}

            bool bLongPass = BattlePlayManager.Instance.IsValidLongPassCommand(m_ActionCard.m_Owner, m_ActionCard);
            if (bLongPass)
            {
                CommandLongPass.gameObject.SetActive(true);
                CommandLongPass.SetEnable(bLongPass, "ui_ch_match_longpass", "LongPassCommandClick");
                CommandLongPass.ShowCommand();
            }
		}
		else //수비
		{
			// Defence: the card may steal or block only if the ball carrier is among the selected
			// targets. A repeated entry just sets the flag again.
			bool bCheckBallOwnCard = false;
			for(int i=0;i < CardPanelManager.Instance.m_TargetObjectList.Count; i++) 
			{
				BattleCard card = CardPanelManager.Instance.m_TargetObjectList[i].GetComponent<BattleCard>();

				if(card == BattlePlayManager.Instance.BallOwnCard)
				{
					bCheckBallOwnCard = true;
				}
			}

			if(bCheckBallOwnCard)
            {
				CommandAttack.SetEnable(bAttackOn, "ui_ch_match_steal","StealCommandClick");
				CommandAttack.ShowCommand();
				CommandPass.SetEnable(true, "ui_ch_match_block","BlockCommandClick");
                CommandPass.ShowCommand();

                SetSkillCommand();
            }
            else
            {
				// When the ball carrier is not targeted, every defensive option is shown disabled
				// and Wait is the only live command. The card is also marked invalid for defence.
				CommandAttack.SetEnable(false, "ui_ch_match_defense_impossible", string.Empty);
				CommandAttack.ShowCommand();
				CommandPass.SetEnable(false, "ui_ch_match_defense_impossible", string.Empty);
				CommandPass.ShowCommand();
                CommandSkill.SetEnable(false, "ui_ch_match_defense_impossible", string.Empty);
                CommandSkill.ShowCommand();
                CommandSkill.transform.Find("SprAnimSkill").gameObject.SetActive(false);
                
                CommandWait.gameObject.SetActive(true);
                CommandWait.SetEnable(true, "ui_ch_match_wait","WaitCommandClick");
				CommandWait.ShowCommand();

                m_ActionCard.SetInvalidDEF(true);
            }
		}

        SetATKInfo();

		// These tutorial steps are checked in order, and at most one of them redisplays its
		// guidance.
		if(TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH11_4))
		{
			SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
        }
        else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH11_8))
        {
            SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
        }
        else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_4_14))
        {
            SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
        }
        else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_4_13))
        {
            SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
        }
        else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_4_17))
        {
            SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
        }
    }

    /// <summary>
    /// The three checks run in order, and each runs only if the one before passed, so the skill is
    /// enabled only when spirits, ATB and the active condition all hold. The spirit display turns
    /// on whenever a skill exists, even an unusable one, while the SprAnimSkill child is active
    /// only when the skill is usable.
    /// </summary>
    void SetSkillCommand()
    {
        if (m_ActionCard.m_CardInfo.data.ActiveSkill != null)
        {
            bool bSkillOn = m_ActionCard.IsValidSkillSpirits();
            if (bSkillOn)
            {
                bSkillOn = m_ActionCard.m_CardInfo.IsValidSkillATB();
            }
            if (bSkillOn)
            {
                bSkillOn = BattleSkillManager.Instance.IsValidActiveCondition(m_ActionCard.m_CardInfo.data.ActiveSkill, m_ActionCard);
            }
            CommandSkill.SetEnable(bSkillOn, "ui_ch_active_skill", "SkillCommandClick");
            CommandSkill.SetEnableSkillSpirits(true, m_ActionCard.m_CardInfo.data.ActiveSkill, m_ActionCard);
            CommandSkill.ShowCommand();
            CommandSkill.transform.Find("SprAnimSkill").gameObject.SetActive(bSkillOn);
        }
        else
        {
            CommandSkill.SetEnable(false, "ui_ch_active_skill", "SkillCommandClick");
            CommandSkill.SetEnableSkillSpirits(false, null, null);
            CommandSkill.ShowCommand();
            CommandSkill.transform.Find("SprAnimSkill").gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// In the kick-off variant only Pass is live, wired to KickOffPassCommandClick. Attack and
	/// Skill are shown disabled, and no stat label is set up.
	/// </summary>
	public void SetKickOffCommand(BattleCard ActionCard)
	{
        ParentCommand.gameObject.SetActive(true);

		CommandShoot.gameObject.SetActive(false);
        CommandWait.gameObject.SetActive(false);
        CommandLongPass.gameObject.SetActive(false);

        m_ActionCard = ActionCard;

        CommandClick = false;
        CommandAttack.SetEnable(false, "ui_ch_match_breakthrough", string.Empty);
        CommandAttack.ShowCommand();
        CommandPass.gameObject.SetActive(true);
        CommandPass.SetEnable(true, "ui_ch_match_pass", "KickOffPassCommandClick");
        CommandPass.ShowCommand();
        CommandSkill.SetEnable(false, "ui_ch_active_skill", string.Empty);
        CommandSkill.SetEnableSkillSpirits(false, null, null);
        CommandSkill.ShowCommand();
        CommandSkill.transform.Find("SprAnimSkill").gameObject.SetActive(false);
    }

	/// <summary>
	/// Places the stat label above the acting card and restarts its slide and fade. Example: a
	/// cached from Y of 0, a card local Y of -200 and an enabled line-push tween from Y 0 to 40
	/// give a from Y of 0 - 200 + 130 + 40 = -30.
	/// </summary>
	void SetATKInfo()
	{
        ParentATKInfo.gameObject.SetActive(true);

        Vector3 OffsetVec = Vector3.zero;
        if (m_ActionCard.LinePush)
        {
            TweenPosition TwPos = m_ActionCard.GetComponent<TweenPosition>();
            if(TwPos.enabled)
            OffsetVec = Vector3.up * (TwPos.to.y - TwPos.from.y );
        }

		Vector3 OriginFromPos = m_ATKInfoOriginFromPos + Vector3.up * m_ActionCard.transform.localPosition.y + Vector3.up * c_fATKInfoPosY + OffsetVec;
		Vector3 OriginToPos = m_ATKInfoOriginToPos + Vector3.up * m_ActionCard.transform.localPosition.y + Vector3.up * c_fATKInfoPosY + OffsetVec;

		if (BattlePlayManager.Instance.BallOwnCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) 
		{
            LabelATKInfoText.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_stat_attack");

            // The value sits to the right of the text: text relative width times its scale, plus
            // its X, plus 10. A relative width of 3 at scale 20 from X 0 puts the value at X 70.
            float fValueX = LabelATKInfoText.relativeSize.x * LabelATKInfoText.transform.localScale.x + LabelATKInfoText.transform.localPosition.x + c_fATKInfoSpace;
            LabelATKInfoValue.transform.localPosition = new Vector3(fValueX, LabelATKInfoValue.transform.localPosition.y, LabelATKInfoValue.transform.localPosition.z);
            LabelATKInfoValue.text = m_ActionCard.m_CardInfo.ATK.ToString ();
		}
		else
		{
            LabelATKInfoText.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_stat_steal");

            float fValueX = LabelATKInfoText.relativeSize.x * LabelATKInfoText.transform.localScale.x + LabelATKInfoText.transform.localPosition.x + c_fATKInfoSpace;
            LabelATKInfoValue.transform.localPosition = new Vector3(fValueX, LabelATKInfoValue.transform.localPosition.y, LabelATKInfoValue.transform.localPosition.z);
            LabelATKInfoValue.text = m_ActionCard.m_CardInfo.STEAL.ToString ();
		}

		TweenPosition twPos = ParentATKInfo.GetComponent<TweenPosition>();
		twPos.from = OriginFromPos;
		twPos.to = OriginToPos;
		// Reset comes after the ends are assigned, so the slide restarts from the new start
		// position.
		twPos.Reset();
		twPos.enabled = true;

		TweenAlpha twAlpha = ParentATKInfo.GetComponent<TweenAlpha>();
		twAlpha.Reset();
		twAlpha.enabled = true;

	}

	/// <summary>
	/// Every click handler follows this pattern. It ignores the click if one was already accepted;
	/// when auto AI is not playing, it also ignores clicks while the button's slide-in
	/// TweenPosition is still enabled. Auto AI skips that wait.
	/// </summary>
	public void AttackCommandClick()
	{
		if(CommandClick)
			return;
		
		if(!BattleAutoAIManager.Instance.AutoAIPlaying && CommandAttack.GetComponent<TweenPosition>().enabled)
			return;
		
		ExecuteCommandClick ();

		// Latching here means any further click is ignored until the next SetCommand or
		// SetKickOffCommand.
		CommandClick = true;
		// The leader of the selected targets is registered with the acting card before the card's
		// attack runs.
		BattleCard sel = CardPanelManager.Instance.GetTargetListLeaderCard();
		BattlePanelManager.Instance.SetAttackAndTargetLeader(m_ActionCard, sel);
		m_ActionCard.AttackBtnClick();

        // Only the first tutorial branch requires the card to be the user's; the others advance on
        // tutorial state alone. At most one branch runs.
        if (m_ActionCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer && TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_EVENTMATCH6))
        {
            SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
        }
        else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_EVENTMATCH5_3))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
        else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH11_12))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
        else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_3_15))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }

        HideCommand();
	}
	
	public void PassCommandClick()
	{
		if(CommandClick)
			return;
		
		if(!BattleAutoAIManager.Instance.AutoAIPlaying && CommandPass.GetComponent<TweenPosition>().enabled)
			return;

		ExecuteCommandClick ();

        // This guidance check runs before the latch and the pass, unlike the step advances after
        // it.
        if (m_ActionCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer && TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_EVENTMATCH6))
        {
            SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
        }

        CommandClick = true;
        m_ActionCard.PassBtnClick();

		if(TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH11_4))
		{
			SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
        else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH11_7))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
        else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_4_13))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }

        HideCommand();
	}

	public void KickOffPassCommandClick()
	{
		if(CommandClick)
			return;
		
		if(!BattleAutoAIManager.Instance.AutoAIPlaying && CommandPass.GetComponent<TweenPosition>().enabled)
			return;
		
		ExecuteCommandClick ();

		// This public flag records that the kick-off pass was pressed; this class only ever sets
		// it to true.
		bPressKickOff = true;

		CommandClick = true;
		m_ActionCard.KickOffPassBtnClick();

        if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_EVENTMATCH3_1))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
        else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH10_1))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }

        HideCommand();
	}

	public void StealCommandClick()
	{
		if(CommandClick)
			return;
		
		if(!BattleAutoAIManager.Instance.AutoAIPlaying && CommandAttack.GetComponent<TweenPosition>().enabled)
			return;

		ExecuteCommandClick ();

		CommandClick = true;
		BattleCard sel = CardPanelManager.Instance.GetTargetListLeaderCard();
		BattlePanelManager.Instance.SetAttackAndTargetLeader(m_ActionCard, sel);
		m_ActionCard.StealBtnClick();

        if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_3_12))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }

        HideCommand();
	}
	
	public void BlockCommandClick()
	{
		if(CommandClick)
			return;
		
		if(!BattleAutoAIManager.Instance.AutoAIPlaying && CommandPass.GetComponent<TweenPosition>().enabled)
			return;
		
		ExecuteCommandClick ();

		CommandClick = true;
		m_ActionCard.BlockBtnClick();
        HideCommand();
	}

	/// <summary>
	/// Unlike the other handlers, this one sets no CommandClick latch and does not call
	/// HideCommand. The panel therefore stays as it was after the skill fires.
	/// </summary>
	public void SkillCommandClick()
	{
		if(CommandClick)
			return;

		if(!BattleAutoAIManager.Instance.AutoAIPlaying && CommandSkill.GetComponent<TweenPosition>().enabled)
			return;
		
		ExecuteCommandClick ();

        if (m_ActionCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer && TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_EVENTMATCH6))
        {
            SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
        }

		m_ActionCard.SkillBtnClick();

        if(TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_EVENTMATCH4_1))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
        else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_EVENTMATCH6_7))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
        else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH11_1))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
        else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH11_8))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
        else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_4_14))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
        else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_4_17))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
    }

    public void ShootCommandClick()
	{
		if(CommandClick)
			return;
		
		if(!BattleAutoAIManager.Instance.AutoAIPlaying && CommandShoot.GetComponent<TweenPosition>().enabled)
			return;
		
		ExecuteCommandClick ();

		CommandClick = true;
		BattleCard sel = CardPanelManager.Instance.GetTargetListLeaderCard();
		BattlePanelManager.Instance.SetAttackAndTargetLeader(m_ActionCard, sel);
		m_ActionCard.ShootBtnClick();

		if(TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH11_15))
		{
			SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
		}

		HideCommand();
	}

	public void WaitCommandClick()
	{
		if(CommandClick)
			return;
		
		if(!BattleAutoAIManager.Instance.AutoAIPlaying && CommandWait.GetComponent<TweenPosition>().enabled)
			return;
		
		ExecuteCommandClick ();
		
		CommandClick = true;
        m_ActionCard.WaitBtnClick(true,true);
		HideCommand();
	}

    public void LongPassCommandClick()
    {
        if (CommandClick)
            return;

        if (!BattleAutoAIManager.Instance.AutoAIPlaying && CommandLongPass.GetComponent<TweenPosition>().enabled)
            return;

        ExecuteCommandClick();

        CommandClick = true;
        m_ActionCard.LongPassBtnClick();
        HideCommand();
    }

	/// <summary>
	/// Only Attack's hide passes a callback, so the whole command root is deactivated when that one
	/// hide tween ends. The stat label is hidden immediately.
	/// </summary>
	public void HideCommand()
	{
        CommandAttack.HideCommand(EndHideCommand);
		CommandPass.HideCommand(null);
		CommandSkill.HideCommand(null);
		CommandShoot.HideCommand(null);
		CommandWait.HideCommand(null);
        CommandLongPass.HideCommand(null);

        SetDisableATKInfo ();
	}

	/// <summary>
	/// Runs once the Attack button's hide tween finishes; the tween argument is not used.
	/// </summary>
	void EndHideCommand(UITweener tween)
	{
		ParentCommand.gameObject.SetActive(false);
	}

	void SetDisableATKInfo()
	{
		ParentATKInfo.gameObject.SetActive(false);
	}

	/// <summary>
	/// Every accepted click closes the card info popup before the action runs.
	/// </summary>
	void ExecuteCommandClick()
	{
		PopupPanelManager.Instance.TransformBattleCardInfo.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns true only while the command root is active and no command has been accepted since
	/// the last SetCommand or SetKickOffCommand.
	/// </summary>
	public bool IsEnableCommand()
	{
		if(ParentCommand.gameObject.activeSelf && !CommandClick)
		{
			return true;
		}

		return false;
	}

	public void SetEnableTime(bool bActive)
	{
		ParentTime.gameObject.SetActive(bActive);
	}

}

/// <summary>
/// Keeps this panel's clip centre on another transform's X until it passes an end point. It then
/// switches clipping off and removes itself.
/// </summary>
public class CAttachClippingPos : MonoBehaviour 
{
	private UIPanel	ClippingPanel;
	private Vector4	Cliprange;
	private Transform AttachTransform;

	private float EndPosX;
	private float RevisionX;

	void Awake()
	{
		ClippingPanel = this.transform.GetComponent<UIPanel>();
		// This is a copy of the clip range; Update edits the copy and writes it back whole to the
		// panel.
		Cliprange = ClippingPanel.clipRange;
	}

	public void SetAttachTransform(Transform _AttachTransform, float _EndPosX, float _RevisionX )
	{
		AttachTransform = _AttachTransform;
		EndPosX = _EndPosX;
		RevisionX = _RevisionX;
	}

	void Update ()
	{
		// Nothing happens until SetAttachTransform supplies a target.
		if( AttachTransform != null )
		{
			// Example: an attached X of 100 with RevisionX 20 gives 120. If EndPosX is 110,
			// clipping is dropped; otherwise the panel clips around 120.
			Cliprange.x = AttachTransform.localPosition.x + RevisionX;

			if( Cliprange.x > EndPosX )
			{
				ClippingPanel.clipping = UIDrawCall.Clipping.None;
				this.transform.localPosition = new Vector3(0,0,-1);

				// The removal takes effect at the end of the frame, after which the panel keeps
				// its unclipped position at local (0,0,-1).
				Destroy(this);
			}
			else
			{
				ClippingPanel.clipRange = Cliprange;
			}
		}
	}
}
