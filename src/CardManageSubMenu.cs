/*
 * Shows or hides the card-management sub-menu with tweens and sends each button to its screen.
 * Open tracks whether the menu is shown, so a repeated call with the same flag does nothing.
 * Opening activates the object first, while closing keeps it active until the first tween ends.
 * Each button puts a selection message, loads the card-manage sub-scene and hides this menu at
 * once; a back press closes it with animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardManageSubMenu : MonoBehaviour
{
    public List<UITweener> m_ContentTwList;
    private bool m_IsShow = false;

    private void OnEnable()
    {
        AppBackButtonManager.Instance.AddObject(this);
    }

    private void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }

    public void Open(bool flag, bool bImmediate = false)
    {        
        // Skips the call when the menu is already in the requested state.
        if (m_IsShow == flag)
        {
            return;
        }

        m_IsShow = flag;
        // Immediate mode sets the active state and skips all tweens.
        if (bImmediate)
        {
            gameObject.SetActive(flag);
            return;
        }

        if (flag == true)
        {
            // Clears any pending close listener so that it can't deactivate the menu being opened.
            m_ContentTwList[0].onFinished = null;
            gameObject.SetActive(true);
        }
        else
        {
            // 닫히는거라면 모든 애니가 끝나는 동안 active 상태가 유효하도록 첫번째 애니한테 리시너 부여
            m_ContentTwList[0].onFinished = (UITweener tween) =>
                {
                    gameObject.SetActive(false);
                };
        }

        foreach (var twObj in m_ContentTwList)
        {
            // Opening takes 0.25 s with a bounce; closing takes 0.1 s with ease-out.
            twObj.duration = flag == true ? 0.25f : 0.1f;
            twObj.method = flag == true ? UITweener.Method.BounceIn : UITweener.Method.EaseOut;
            twObj.Play(flag);
            twObj.Reset();
        }
    }

    public void Toggle()
    {
        Open(!m_IsShow);
    }

    void FormationBtnClick()
    {
        // 튜토리얼 진행 중이면 다음 스텝으로
        if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_FORMAION6))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }

        // The message key ("SelectFormation", "SelectEnchant", "SelectUpgrade", "SelectSell") is
        // put before the card-manage sub-scene loads, and only the key differs between these
        // buttons.
        Singleton<MsgOverScenesManager>.Instance.PutMsg("SelectFormation", null );
        SubSceneManager.Instance.LoadSubScene(eSUBSCENE.CARDMANAGE, MenuMain.instance.AnchorTrans, null, 
            MenuMain.instance.MainSceneRootTrans.gameObject);
        Open(false, true);
    }

    void EnchantBtnClick()
    {
        // 튜토리얼 진행 중이면 다음 스텝으로
        if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_ENCHANT4))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }

        Singleton<MsgOverScenesManager>.Instance.PutMsg("SelectEnchant", null );
        SubSceneManager.Instance.LoadSubScene(eSUBSCENE.CARDMANAGE, MenuMain.instance.AnchorTrans, null, 
            MenuMain.instance.MainSceneRootTrans.gameObject);
        Open(false, true);
    }

    void EvolutionBtnClick()
    {
        Singleton<MsgOverScenesManager>.Instance.PutMsg("SelectUpgrade", null);
        SubSceneManager.Instance.LoadSubScene(eSUBSCENE.CARDMANAGE, MenuMain.instance.AnchorTrans, null, 
            MenuMain.instance.MainSceneRootTrans.gameObject);
        Open(false, true);
    }

    void SellBtnClick()
    {
        Singleton<MsgOverScenesManager>.Instance.PutMsg("SelectSell", null );
        SubSceneManager.Instance.LoadSubScene(eSUBSCENE.CARDMANAGE, MenuMain.instance.AnchorTrans, null, 
            MenuMain.instance.MainSceneRootTrans.gameObject);
        Open(false, true);
    }

    void SpiritStoneBtnClick()
    {
        // Spirit stones open a message box instead of loading the sub-scene.
        MsgBoxManager.Instance.SpiritStoneMain.Open(false);
        Open(false, true);
    }

    public void AppBackButtonClick()
    {
        Open(false);
    }
}
