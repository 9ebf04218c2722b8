/*
 * Drives the battle's on-screen effect panels: goal, kickoff, attack and counterattack clash,
 * great text, long pass and camera shake. Awake registers the single instance, builds a static
 * state machine whose states are found by name through m_dicFSM, and starts it in SWF_NORMAL. The
 * attack Play methods work out a status from BattlePlayManager and BattleInfo, store it in
 * m_eAttackStatus and pass it to the clash effect. ShowAttackStatus later reads that same field to
 * pick the status text sprite, so it shows the outcome of the most recent Play call. The Play
 * methods turn their effect on, and the matching Stop or Hide methods turn it off.
 */
using UnityEngine;
using System.Collections.Generic;

public class SWFPanelManager : MonoBehaviour
{
    private static SWFPanelManager s_Instance = null;
    public static SWFPanelManager Instance
    {
        get { return s_Instance; }
    }

    private Transform m_transform;
    public Dictionary<eBATTLESWFSTATE, string> m_dicFSM;
    /// <summary>
    /// Static, so it is shared by every instance. Awake replaces it and OnDestroy sets it to null,
    /// and after that ChangeSWFState and GetCurState would throw NullReferenceException.
    /// </summary>
    static public CStateMachine<BattleSWFState> m_BattleSWFStateMachine;

    public eBATTLESWFSTATE m_CurrentBattleSWFState;
    public CCameraShakeLocal m_CameraShake;

    public BattleGoalEffect    m_BattleGoalEffect;
    public BattleKickoff       m_BattleKickoff;
    public BattleCompeteEffect m_BattleCompeteEffect;
    public BattleCompeteGreat  m_BattleCompeteGreat;
    public BattleLongPass      m_BattleLongPass;

    public TweenScale   m_GreatTwScaleText;
    public GameObject   m_GreatSprText;

    public TweenScale   m_TwScaleText;
    public UILocalizeSprite m_SprText;

    public TweenScale   m_TwScaleEffect1;
    public UISprite     m_SprEffect1;

    public TweenScale   m_TwScaleEffect2;
    public UISprite     m_SprEffect2;

    public float        m_PanelDepthZ;
    public bool         m_bGreat;
    public eATTACKSTATUS m_eAttackStatus;

    public Transform    m_ParentBubbleUser;
    public Transform    m_ParentBubbleRival;

    private void Awake()
    {
        s_Instance = this;
        m_transform = transform;

        // Both the state machine and the name table must exist before ChangeSWFState runs, because
        // it looks up the state name in m_dicFSM.
        m_BattleSWFStateMachine = new CStateMachine<BattleSWFState>(gameObject);
        SetStateMachine();
        ChangeSWFState(eBATTLESWFSTATE.SWF_NORMAL);
        // Places effects 48 units further along z than the panel itself. With a local z of -10,
        // this gives 38.
        m_PanelDepthZ = m_transform.localPosition.z + 48;
    }

    void OnDestroy() {
        s_Instance = null;
        m_BattleSWFStateMachine = null;
    }

    /// <summary>
    /// Maps each state enum to the name the state machine switches to. Only these six values can go
    /// to ChangeSWFState; any other value throws KeyNotFoundException at the lookup.
    /// </summary>
    private void SetStateMachine()
    {
        m_dicFSM = new Dictionary<eBATTLESWFSTATE, string>();
        m_dicFSM.Add(eBATTLESWFSTATE.SWF_NORMAL, "BattleSWFState_Normal");
        m_dicFSM.Add(eBATTLESWFSTATE.SWF_SHOOT, "BattleSWFState_Shoot");
        m_dicFSM.Add(eBATTLESWFSTATE.SWF_GOAL, "BattleSWFState_Goal");
        m_dicFSM.Add(eBATTLESWFSTATE.SWF_FIGHT, "BattleSWFState_Fight");
        m_dicFSM.Add(eBATTLESWFSTATE.SWF_LONGPASS, "BattleSWFState_LongPass");
        m_dicFSM.Add(eBATTLESWFSTATE.SWF_MIDDLESHOOT, "BattleSWFState_MiddleShoot");
    }

    public void ChangeSWFState(eBATTLESWFSTATE State)
    {
        // The state changes before the enum is recorded, so if the lookup throws,
        // m_CurrentBattleSWFState keeps its old value.
        m_BattleSWFStateMachine.ChangeState(m_dicFSM[State]);
        m_CurrentBattleSWFState = State;
    }

    public BattleSWFState GetCurState()
    {
        return m_BattleSWFStateMachine.CurrentState;
    }

    public void Initialize()
    {
        m_BattleLongPass.Initialize();
    }

    public void EnableCameraShake()
    {
        m_CameraShake.enabled = true;
        m_CameraShake.Shake(false);
    }

    public void PlayMCAllStarWarning(RMatch matchInfo, bool isHero,System.Action onEndFunc = null)
    {
    }

    public void PlayGoalEffect(int rarity, byte GoalRewardType, int GoalRewardId, System.Action EndAction)
    {
        // An open chat popup is closed before the goal effect appears. The null check covers the
        // case where no PopupPanelManager exists.
        if (PopupPanelManager.Instance != null && PopupPanelManager.Instance.IsChatOpen())
        {
            PopupPanelManager.Instance.ChatPanelPopup.Open(false);
        }

        m_BattleGoalEffect.gameObject.SetActive(true);
        m_BattleGoalEffect.SetGoalReward(BattlePlayManager.Instance.GoalInCard, rarity, GoalRewardType, GoalRewardId, EndAction);
    }

    public void StopGoalEffect()
    {
        m_BattleGoalEffect.gameObject.SetActive(false);
    }

    public void PlayAttackDefense(BattleCard AttackCard, BattleCard TargetCard, System.Action EndFunc)
    {
        // The status comes from the attacking side and the result. User with success gives ATTACK,
        // user with failure gives STEAL, rival with success gives ATTACKED, and rival with failure
        // gives STOLEN.
        if (AttackCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer)
        {
            if (BattlePlayManager.Instance.AttackSuccess == true)
            {
                m_eAttackStatus = eATTACKSTATUS.ATTACK;
            }
            else
            {
                m_eAttackStatus = eATTACKSTATUS.STEAL;
            }
        }
        else
        {
            if(BattlePlayManager.Instance.AttackSuccess == true)
            {
                m_eAttackStatus = eATTACKSTATUS.ATTACKED;
            }
            else
            {
                m_eAttackStatus = eATTACKSTATUS.STOLEN;
            }
        }

        m_BattleCompeteEffect.gameObject.SetActive(true);
        m_BattleCompeteEffect.PlayStart(AttackCard, TargetCard, false, EndFunc,m_eAttackStatus);
    }

    /// <summary>
    /// Hides the status text and both effect sprites and disables their tweens. The clash effect
    /// object itself stays active.
    /// </summary>
    public void StopAttackDefense()
    {
        HideAttackStatus();
        HideAttackStatusEffect();
    }

    public void PlayCounterAttack(BattleCard AttackCard, BattleCard TargetCard, System.Action EndFunc)
    {
        // With no target, the method returns before any status is set or effect started, and
        // EndFunc is not called.
        if (TargetCard == null)
            return;
            
        // Seen from the target's side. When the counter came from an attack or steal, the previous
        // ball owner decides: STOLEN or ATTACKED for a user target, ATTACK or STEAL for a rival
        // target. Otherwise a user target gives COUNTERLOSE and a rival target gives COUNTERWIN.
        if (TargetCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer)
        {
            if(BattlePlayManager.Instance.CounterByAttackSteal)
            {
                if(BattlePlayManager.Instance.PrevBallOwnUser == Singleton<BattleInfo>.Instance.UserPlayer)
                {
                    m_eAttackStatus = eATTACKSTATUS.STOLEN;
                }
                else
                {
                    m_eAttackStatus = eATTACKSTATUS.ATTACKED;
                }
            }
            else
            {
                m_eAttackStatus = eATTACKSTATUS.COUNTERLOSE;
            }            
        }
        else
        {
            if(BattlePlayManager.Instance.CounterByAttackSteal)
            {
                if (BattlePlayManager.Instance.PrevBallOwnUser == Singleton<BattleInfo>.Instance.UserPlayer)
                {
                    m_eAttackStatus = eATTACKSTATUS.ATTACK;
                }
                else
                {
                    m_eAttackStatus = eATTACKSTATUS.STEAL;
                }
            }
            else
            {
                m_eAttackStatus = eATTACKSTATUS.COUNTERWIN;
            }
        }

        m_BattleCompeteEffect.gameObject.SetActive(true);
        m_BattleCompeteEffect.PlayStart(AttackCard, TargetCard, true, EndFunc,m_eAttackStatus);
    }

    public void StopCounterAttack()
    {
        // Does the same work as StopAttackDefense.
        HideAttackStatus();
        HideAttackStatusEffect();
    }

    public void ShowGreatTxt()
    {        
        m_GreatSprText.SetActive(true);
        // Reset after Play starts the tween again from its beginning, so calling this during the
        // animation restarts it.
        m_GreatTwScaleText.Play(true);
        m_GreatTwScaleText.Reset();
    }

    public void ShowAttackStatus()
    {
        m_SprText.spriteName = GetSprNameByAttackStatus();
        m_SprText.gameObject.SetActive(true);
        // The sprite's original size is applied after the name changes, so the size matches the
        // new sprite.
        Singleton<ResourceManager>.Instance.SetSpriteOriginScale(m_SprText);
        m_TwScaleText.Play(true);
        m_TwScaleText.Reset();
    }

    public void ShowAttackStatusEffect()
    {
        m_TwScaleEffect1.Play(true);
        m_TwScaleEffect1.Reset();
        // Each call replaces any earlier handler. Only sprite 1 hides itself when its tween ends;
        // sprite 2 stays visible until HideAttackStatusEffect runs.
        m_TwScaleEffect1.onFinished = EndTwScaleEffect1;
        
        m_SprEffect1.gameObject.SetActive(true);
        
        m_TwScaleEffect2.Play(true);
        m_TwScaleEffect2.Reset();
        m_SprEffect2.gameObject.SetActive(true);        
    }

    private void EndTwScaleEffect1(UITweener tween)
    {
        m_SprEffect1.gameObject.SetActive(false);
    }

    public void HideGreatTxt()
    {
        m_GreatSprText.gameObject.SetActive(false);
        m_GreatTwScaleText.enabled = false;
    }

    private void HideAttackStatus()
    {
        m_SprText.gameObject.SetActive(false);
        m_TwScaleText.enabled = false;
    }

    private void HideAttackStatusEffect()
    {
        m_TwScaleEffect1.enabled = false;
        m_SprEffect1.gameObject.SetActive(false);
        m_TwScaleEffect2.enabled = false;
        m_SprEffect2.gameObject.SetActive(false);
    }

    private string GetSprNameByAttackStatus()
    {
        // Any status without a case here leaves the name empty.
        string SprName = string.Empty;
        switch(m_eAttackStatus)
        {
            case eATTACKSTATUS.ATTACK:                
                SprName = "battle_txt_Successful";
                break;

            case eATTACKSTATUS.STEAL:                
                SprName = "battle_txt_Steal";
                break;

            case eATTACKSTATUS.ATTACKED:                
                SprName = "battle_txt_Penetrated";
                break;

            case eATTACKSTATUS.STOLEN:                
                SprName = "battle_txt_Stolen";
                break;

            case eATTACKSTATUS.COUNTERWIN:                
                SprName = "battle_txt_Counterattack";
                break;

            case eATTACKSTATUS.COUNTERLOSE:                
                SprName = "battle_txt_Counterattacked";
                break;
        }
        return SprName;
    }

    public void PlayBattleKickoff(bool bWin, System.Action EndAction, System.Action PauseAction)
    {
        m_BattleKickoff.gameObject.SetActive(true);
        m_BattleKickoff.PlayBattleKickoff(bWin, EndAction, PauseAction);
    }

    public void StopKickOff()
    {
        m_BattleKickoff.gameObject.SetActive(false);
    }

    public void PlayPauseKickOff()
    {
        m_BattleKickoff.PlayPauseKickOff();
    }

    public void PlayBattleCompeteGreat()
    {
        m_BattleCompeteGreat.gameObject.SetActive(true);
    }

    public void StopBattleCompeteGreat()
    {
        m_BattleCompeteGreat.gameObject.SetActive(false);
    }

    public void ShowLongPassBall(bool bShow, BattleCard LongPassCard)
    {
        m_BattleLongPass.ShowLongPassBall(bShow, LongPassCard);
    }

    public void PlayBattleLongPass(BattleCard LongPassCard, System.Action EndAction)
    {
        m_BattleLongPass.SetBattleLongPass(LongPassCard, EndAction);
    }

    public void StopBattleLongPass()
    {
        m_BattleLongPass.HideLongPass();
    }

    public Transform GetBubbleParent(User player)
    {
        // Any other user, including an Enemy or null, gets the rival parent.
        if ( player is Player )     return m_ParentBubbleUser;

        return m_ParentBubbleRival;
    }
}
