/*
 * Yes/close popup that registers with the back-button manager while active, so the back button
 * closes it without running the callback. The yes button plays a sound, closes the popup and then
 * runs the callback given to Open.
 */
using UnityEngine;


public class MsgBoxPVPEnter : MonoBehaviour
{
	private System.Action m_OnClickYesBtnFunc;
	private bool m_IsCallFuncWhenClose;


	

	void OnEnable()
	{
        AppBackButtonManager.Instance.AddObject(this);

        CSoundManager.Instance.PlaySound("snd_button_open1");
		
    
	}

    void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }
	
	void OnClickCloseBtn()
	{
        gameObject.SetActive(false);
    }

	void OnClickYesBtn()
	{
		CSoundManager.Instance.PlaySound("snd_button_confirm");
		m_IsCallFuncWhenClose = false;
		gameObject.SetActive(false);

		if( null != m_OnClickYesBtnFunc)
			m_OnClickYesBtnFunc();
	}

    public void Open( System.Action ActionClickYesBtn )
	{
		gameObject.SetActive(true);
		m_OnClickYesBtnFunc = ActionClickYesBtn;
	}

    public void AppBackButtonClick()
    {
        OnClickCloseBtn();
    }
}
