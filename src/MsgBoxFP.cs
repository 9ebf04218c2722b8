/*
 * Reports the friend points earned from party matching since the last time it was shown, then
 * chains into the daily event popups. Open reads the pending JoinFP. If it is positive, Open fills
 * the labels, shows the before and after totals, clears the pending counters and activates the
 * box. Otherwise it goes straight to the close path, so the daily popups still open.
 */
using UnityEngine;

public class MsgBoxFP : MonoBehaviour
{	
    public UILabel m_DescLabel;

    public FPRewardBehaviour m_FP;

    public UILabel m_PrevLabel;
    public UILabel m_NextLabel;

    void OnEnable()
    {
        AppBackButtonManager.Instance.AddObject(this);
    }

    void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }

    public void AppBackButtonClick()
    {
        OnClickCloseBtn();
    }

    void OnClickCloseBtn()
    {
        gameObject.SetActive(false);        

        // Both daily event popups are opened on every close, whether the FP box was shown or
        // skipped.
        if(MenuMain.instance != null)
        {
            MenuMain.instance.OpenQuietDailyEventPopup();
            MenuMain.instance.OpenDailyEventPopup();
        }                
    }

    public void Open()
    {   
        int Reward_FP = FriendListManager.Instance.JoinFP;

        if(Reward_FP > 0)            
        {   
            m_DescLabel.text = string.Format(DBManager.Instance.GetText("ui_party_matching_number"), 
                                             FriendListManager.Instance.JoinCount);

            m_FP.SetData(Reward_FP);

            long Cur_FP = PlayerAssetManager.Instance.FP;
            // The previous total is derived by subtracting the reward from the current FP.
            // Example: 1500 current and 200 reward show 1300 going to 1500.
            m_PrevLabel.text = (Cur_FP - Reward_FP).ToString();
            m_NextLabel.text = Cur_FP.ToString();

            // The counters are cleared here, so a second Open before new rewards arrive takes the
            // skip path.
            FriendListManager.Instance.JoinFP = 0;
            FriendListManager.Instance.JoinCount = 0;

            gameObject.SetActive(true);
        }
        else
        {
            OnClickCloseBtn();
        }
    }
}
