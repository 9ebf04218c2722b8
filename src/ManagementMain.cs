/*
 * Screen controller for the six manager slots, a main and a sub for each of sponsor, trainer and
 * scouter, loaded as a subscene. Open refreshes the slots, plays the slot panel in, starts a cool
 * time loop that runs every fixed update and registers with the back button manager. Close undoes
 * these steps and unloads the MANAGEMENT subscene after the close animation ends. Slot clicks open
 * ManagementSelection, use clicks confirm and then send a skill-use request, and server replies
 * arrive through OnUseSkillFailed and OnRecvChangeManagerMsg.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ManagementMain : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. ManagementSelectionExt checks it before loading the
    /// selection subscene under this transform.
    /// </summary>
    public static ManagementMain Instance {
        get; private set;
    }

    public ManagementSelection ManagementSelection {
        get; set;
    }

    public SimpleComeOutBehaviour m_ManagerSlots;
    public ManagerSlotBehaviour m_SponsorSlot;
    public ManagerSlotBehaviour m_SubSponsorSlot;
    public ManagerSlotBehaviour m_TrainerSlot;
    public ManagerSlotBehaviour m_SubTrainerSlot;
    public ManagerSlotBehaviour m_ScouterSlot;
    public ManagerSlotBehaviour m_SubScouterSlot;
    public ShowEffect m_ShowEffect;

    /// <summary>
    /// Item id for the stone animation; a value of 0 makes StartStoneAni do nothing.
    /// </summary>
    public int SpiritStoneProduceID {
        get; set;
    }


    void Awake()
    {
        // Instantiate 한 뒤. Subscene 에서 사용되는 경우, 이미 인스턴드 돼있으니 굳이 인스턴스화할 필요가 없다.
        Instance = this;
    }

    /// <summary>
    /// Awake runs only when no instance is registered, so this path never replaces an existing
    /// Instance.
    /// </summary>
    public void CreateInstance() {
        if (Instance == null) {
            Awake();
        }
    }

    public void OnDestroy()
    {
        Instance = null;
    }

    ///----------------------------------------------------------------------------------------------
    public void Open()
    {
        Refresh();
        m_ManagerSlots.setOpen();
        RestartCoolTimeCoroutine();

        // The guard keeps repeated Open calls from registering the same object twice.
        if (!AppBackButtonManager.Instance.IsHaveObject(this)) {
            AppBackButtonManager.Instance.AddObject(this);
        }
    }

    public void RestartCoolTimeCoroutine()
    {
        // Stopping all coroutines first ensures only one cool time loop runs, even if Open or this
        // method is called again.
        StopAllCoroutines();
        StartCoroutine(UpdateCoolTimeRoutine());
    }

    public void Close()
    {
        m_SponsorSlot.Close();
        m_SubSponsorSlot.Close();
        m_TrainerSlot.Close();
        m_SubTrainerSlot.Close();
        m_ScouterSlot.Close();
        m_SubScouterSlot.Close();
        // The callback is set before setClose, so the subscene unloads only after the close
        // animation finishes.
        m_ManagerSlots.OnEndCloseFunc = EndCloseManagement;
        m_ManagerSlots.setClose();

        StopAllCoroutines();

        AppBackButtonManager.Instance.RemoveObject(this);
    }

    private void EndCloseManagement()
    {
        SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.MANAGEMENT);
    }
    ///=========================================================================================================================================

    public void Refresh()
    {
        gameObject.SetActive(true);
        m_SponsorSlot.Refresh();
        m_SubSponsorSlot.Refresh();
        m_TrainerSlot.Refresh();
        m_SubTrainerSlot.Refresh();
        m_ScouterSlot.Refresh();
        m_SubScouterSlot.Refresh();
    }

    IEnumerator UpdateCoolTimeRoutine()
    {
        while(true)
        {
            m_SponsorSlot.UpdateCoolTime(false);
            m_SubSponsorSlot.UpdateCoolTime(false);
            m_TrainerSlot.UpdateCoolTime(false);
            m_SubTrainerSlot.UpdateCoolTime(false);
            m_ScouterSlot.UpdateCoolTime(false);
            m_SubScouterSlot.UpdateCoolTime(false);

            // The loop runs until Close or RestartCoolTimeCoroutine stops it, refreshing each
            // slot's cool time once per physics step.
            yield return new WaitForFixedUpdate();
        }
    }

    void OnClickSlot(eChPosition pos, eManagerType type)
    {
        // While the tutorial exists, only TR slot clicks are accepted.
        if (TutorialManager.CreateInstance && pos != eChPosition.TR) {
            return;
        }

        if (pos.IsManager()) {
            ManagementSelection.OpenSafe(pos, type);

            if (TutorialManager.CreateInstance) {
                // The tutorial advances only when it is exactly at STEP_MANAGER11, so repeated
                // clicks do not skip steps.
                if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MANAGER11)) {
                    SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
                }
            }
        }
    }

    void OnClickUseBtn(eChPosition pos, eManagerType type)
    {
        if (pos.IsManager()) {
            // The request is sent only if the player confirms in the message box.
            MsgBoxManager.Instance.MsgBoxUseManagerSkill.Open(delegate() { SendUseSkillMsg(pos, type); }, pos, type);
        }
    }

    void SendUseSkillMsg(eChPosition pos, eManagerType type)
    {
        // Check Condition.
        ManagerSlotInfo mnSlot = Singleton<ManagementManager>.Instance.GetSlot(pos, type);
        // An empty slot, or a card whose main skill is missing from the DB, sends nothing.
        if (mnSlot.SlotCard == null) {
            return;
        }

        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(mnSlot.SlotCard.CharInfo.Skill_Main_ID);
        if (skill == null) {
            return;
        }

        // 최대 BP (행동포인트) 보충 스킬을 사용할때, BP량이 Max 라면 사용할 수 없도록 막아준다.
        if (skill.Sk_Effect1 == (int)eSKEFFECT.SK_Eff_GainBP) {
            // This applies only to BP gain skills: if BP has already reached MaxSpirit, a notice
            // is shown and the request is not sent.
            if (SingletonBehaviour<PlayerAssetManager>.Instance.BP >= SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxSpirit) {
                MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_mail_item_over_title", "ui_mail_item_impossible_bp");
                return;
            }
        }

        // Try to use skill
        CS_UseSkill sendMsg = new CS_UseSkill();
        sendMsg.card_handle = mnSlot.SlotCard.Handle;
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(sendMsg);
    }

    public void OnUseSkillFailed(int fail_reason)
    {
        string msg = string.Empty;

        // Codes 0 to 7 map to specific text keys; any other code uses the unknown skill key.
        switch (fail_reason)
        {
            case 0: msg = "ui_n_info_req_gold"; break;
            case 1: msg = "ui_n_info_req_st"; break;
            case 2: msg = "ui_n_info_req_sp"; break;
            case 3: msg = "ui_n_error_exist"; break;
            case 4: msg = "ui_n_error_manager"; break;
            case 5: msg = "ui_n_error_slot"; break;
            case 6: msg = "ui_n_error_skill"; break;
            case 7: msg = "ui_n_error_skill_cooltime"; break;
            default: msg = "ui_n_error_skill_unknown"; break;
        }

        MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_n_sc_fail_skill", msg);
    }

    public void OnRecvChangeManagerMsg()
    {
        // 현재 매니저선택창 중에 매니저가 바뀔수도 있으니, 체크해준다.
        if (ManagementSelection != null && ManagementSelection.gameObject.activeSelf) {
            ManagementSelection.OnRecvChangeManagerMsg();
        }

        this.Refresh();
    }

    public void StartStoneAni(System.Action endAction = null)
    {
        if (SpiritStoneProduceID != 0) {
            m_ShowEffect.StartStoneAni(SingletonBehaviour<DBManager>.Instance.GetItem(this.SpiritStoneProduceID), endAction);
        }
    }

    // Back Button 클릭 시 호출되는 함수
    // Subscene AppBackButtonManager 에 등록하여 사용한다.
    public void AppBackButtonClick()
    {
        // 챕터 선택창 이동
        MenuMain.instance.onGotoBack();
    }
}

public static class ManagementMainExt
{
    public static void OpenSafe(this ManagementMain management, System.Action<SubScene> LoadCompleteFunc = null)
    {
        // 디폴트 값에 변경값 넣어주기
        if (management != null) {
            management.Open();
            if (LoadCompleteFunc != null) {
                LoadCompleteFunc(SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.MANAGEMENT));
            }
        } else {
            SubSceneManager.Instance.LoadSubScene(eSUBSCENE.MANAGEMENT, MenuMain.instance.MainSceneRootTrans, LoadCompleteFunc);
        }
    }
}
