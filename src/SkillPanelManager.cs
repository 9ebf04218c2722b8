/*
 * Shows the skill cut-in cards during a battle and times what comes after them. A Set method loads
 * the left skill card with a card's skill and plays its voice, with a callback that adds a speech
 * bubble. It stores the caller's end callbacks and waits for the card's move time. After that wait
 * it either zooms the camera out, or checks whether the rival goalkeeper's guard skill must first
 * play on the right. StartSkillEffect shows both players' skill effects, then after half a second
 * runs the stored end action and hides the cards. CardMoveTime and the stored callbacks are
 * shared, so each Set call overwrites them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillPanelManager : MonoBehaviour 
{
    private static SkillPanelManager s_Instance = null;
    public static SkillPanelManager Instance
    {
        get { return s_Instance; }
    }

    private Transform m_transform;

    public const float c_fMainPosY = -20f;
    public const float c_fSubPosY = -60f;
    public const float c_fSkillCardSize = 252f;
    /// <summary>
    /// Compared with a skill's first condition in EndShowEffectBar.
    /// </summary>
    private const int COND_GOALKEEPERGUARD = 43;
    private Transform ParentSkillCards;
    public Transform ParentLeftBattleSkillCard;
    public Transform ParentRightBattleSkillCard;
    private int nCount;
    private float CardMoveTime;
    private UITweener.OnFinished EndZoomOutAction;
    private System.Action EndSkillDirectionAction;
    private System.Action EndShowEffectBarAction;

    private float c_fOneSkillEffectTime = 0.5f;
    private float c_fSkillEffectPauseTime = 0.1f;
	void Awake() 
    {
        s_Instance = this;
        m_transform = transform;
        
        // A child named BattleSkillCards must exist; Find returns null if it doesn't, and the next
        // line then throws. The child starts hidden until a Set method shows it.
        ParentSkillCards = m_transform.Find("BattleSkillCards");
        ParentSkillCards.gameObject.SetActive(false);
	}

	void Start ()
    {
	}
    
    void OnDestroy()
    {
        s_Instance = null;
    }

    /// <summary>
    /// Only the children are hidden; ParentSkillCards itself stays active.
    /// </summary>
    public void InitSkillCards()
    {
        for (int i = 0; i < ParentSkillCards.GetChildCount(); i++)
        {
            GameObject skillCard = ParentSkillCards.GetChild(i).gameObject;
            skillCard.SetActive(false);
        }        
    }

    /// <summary>
    /// Uses the zoom-out callback that SetShowSkillEffect stored most recently.
    /// </summary>
    private void ShowDirection()
    {
        BattleSceneManager.Instance.NormalZoomOut(EndZoomOutAction);
    }

    IEnumerator ShowDirection(float fDelay)
    {
        yield return new WaitForSeconds(fDelay);

        ShowDirection();
    }

    public void StartSkillEffect()
    {
        StartCoroutine(ShowSkillEffect());
        // The two coroutines run side by side. The effects are shown at once, and the end action
        // fires after c_fOneSkillEffectTime, which is 0.5 seconds.
        StartCoroutine(EndDirection());
    }

    IEnumerator ShowSkillEffect()
    {
        User UserPlayer = Singleton<BattleInfo>.Instance.UserPlayer;
        User RivalPlayer = Singleton<BattleInfo>.Instance.RivalPlayer;

        CardPanelManager.Instance.ShowSkillEffect(UserPlayer);
        CardPanelManager.Instance.ShowSkillEffect(RivalPlayer);

        yield return null;
    }

    IEnumerator EndDirection()
    {
        yield return new WaitForSeconds(c_fOneSkillEffectTime);

        // Runs whichever callback SetShowSkillEffect stored last.
        if (EndSkillDirectionAction != null)
            EndSkillDirectionAction();

        InitSkillCards();
    }

    public void SetShowSkillEffect(BattleCard SkillActionCard, Skill SkillInfo, UITweener.OnFinished EndZoomOut, System.Action EndSkill)
    {
        ParentSkillCards.gameObject.SetActive(true);
        ParentLeftBattleSkillCard.gameObject.SetActive(true);

        CBattleSkill BattleSkill = ParentLeftBattleSkillCard.transform.Find("BattleSkill").GetComponent<CBattleSkill>();
        BattleSkill.SkillIndex = SkillInfo.Sk_ID;
        BattleSkill.SkillCard = SkillActionCard.m_CardInfo;
        BattleSkill.SetBattleSkillEffect();
        // The voice callback places a speech bubble on the left skill card.
        CSoundManager.Instance.PlayBattleSkill(SkillActionCard.m_CardInfo.data.CharInfo.Ch_ID, 1, 2,SkillSpeechBubbleLeft);
        CardMoveTime = BattleSkill.CardMoveTotalTime;
        EndZoomOutAction = EndZoomOut;
        EndSkillDirectionAction = EndSkill;
        // The zoom out waits for the card's move time. For example, when CardMoveTotalTime is 1.2,
        // the zoom starts 1.2 seconds later.
        StartCoroutine(ShowDirection(CardMoveTime));
    }

    public void SkillSpeechBubbleLeft(string SoundName)
    {
        CBattleSkill BattleSkill = ParentLeftBattleSkillCard.Find("BattleSkill").GetComponent<CBattleSkill>();
        BattleSceneManager.Instance.CreateSpeechBubble2(BattleSkill.m_BubbleParent, 0,0,true, SoundName);
    }

    public void SkillSpeechBubbleRight(string SoundName)
    {
        CBattleSkill BattleSkill = ParentRightBattleSkillCard.Find("BattleSkillReverse").GetComponent<CBattleSkill>();
        BattleSceneManager.Instance.CreateSpeechBubble2(BattleSkill.m_BubbleParent, 0,0,true, SoundName);
    }

    /// <summary>
    /// Does the same setup as SetShowSkillEffect, but after the move time it goes to the effect-bar
    /// check instead of the zoom out.
    /// </summary>
    public void SetShowSkillEffectBar(BattleCard SkillActionCard, Skill SkillInfo, System.Action _EndShowEffectBar)
    {
        ParentSkillCards.gameObject.SetActive(true);
        ParentLeftBattleSkillCard.gameObject.SetActive(true);

        CBattleSkill BattleSkill = ParentLeftBattleSkillCard.transform.Find("BattleSkill").GetComponent<CBattleSkill>();
        BattleSkill.SkillIndex = SkillInfo.Sk_ID;
        BattleSkill.SkillCard = SkillActionCard.m_CardInfo;
        BattleSkill.SetBattleSkillEffect();
        CSoundManager.Instance.PlayBattleSkill(SkillActionCard.m_CardInfo.data.CharInfo.Ch_ID, 1, 2,SkillSpeechBubbleLeft);
        CardMoveTime = BattleSkill.CardMoveTotalTime;
        EndShowEffectBarAction = _EndShowEffectBar;
        StartCoroutine(EndShowEffectBar(CardMoveTime));
    }

    IEnumerator EndShowEffectBar(float fDelay)
    {
        yield return new WaitForSeconds(fDelay);

        EndShowEffectBar();
    }

    private void EndShowEffectBar()
    {
        // The rival is the opponent of the ball owner's side, and its goalkeeper may be null.
        User RivalUser = BattlePlayManager.Instance.GetEnemyUser(BattlePlayManager.Instance.BallOwnCard.m_Owner);
        BattleCard RivalGoalKeeper = CardPanelManager.Instance.GetGKBattleCard(RivalUser);
        CBattleSkill BattleSkill = ParentLeftBattleSkillCard.transform.Find("BattleSkill").GetComponent<CBattleSkill>();
        // The skill is read back from the database using the index the left card was given.
        Skill skillInfo = SingletonBehaviour<DBManager>.Instance.GetSkill(BattleSkill.SkillIndex);
        // If the skill is a guard skill and the goalkeeper has its guard set, the guard skill
        // plays on the right first, and the end callback waits until it finishes. Otherwise the
        // callback runs now and the goalkeeper's guard is reset.
        if (skillInfo.Sk_condition1 == COND_GOALKEEPERGUARD && RivalGoalKeeper != null && RivalGoalKeeper.GoalKeeperGuard == true)
        {
            SetShowGoalKeeperGuardSkillEffectBar(RivalGoalKeeper, RivalGoalKeeper.m_CardInfo.data.ActiveSkill);
        }
        else
        {            
            if (EndShowEffectBarAction != null)
                EndShowEffectBarAction();

            if (RivalGoalKeeper != null)
                RivalGoalKeeper.InitGoalKeeperGuard();
        }
    }

    public void SetShowGoalKeeperGuardSkillEffectBar(BattleCard GoalKeeperGuardActionCard, Skill SkillData)
    {
        ParentRightBattleSkillCard.gameObject.SetActive(true);

        CBattleSkill BattleSkill = ParentRightBattleSkillCard.transform.Find("BattleSkillReverse").GetComponent<CBattleSkill>();
        BattleSkill.SkillIndex = SkillData.Sk_ID;
        BattleSkill.SkillCard = GoalKeeperGuardActionCard.m_CardInfo;
        BattleSkill.SetBattleSkillEffect();
        CSoundManager.Instance.PlayBattleSkill(GoalKeeperGuardActionCard.m_CardInfo.data.CharInfo.Ch_ID, 1, 2,SkillSpeechBubbleRight);
        CardMoveTime = BattleSkill.CardMoveTotalTime;
        StartCoroutine(EndShowGoalKeeperGuardEffectBar(CardMoveTime));
    }

    IEnumerator EndShowGoalKeeperGuardEffectBar(float fDelay)
    {
        yield return new WaitForSeconds(fDelay);

        EndShowGoalKeeperGuardEffectBar();
    }

    /// <summary>
    /// Runs the same callback SetShowSkillEffectBar stored, so both paths finish with it.
    /// </summary>
    private void EndShowGoalKeeperGuardEffectBar()
    {
        if (EndShowEffectBarAction != null)
            EndShowEffectBarAction();
    }
}
