/*
 * One-shot prompt asking whether to turn the announcer sound on. It is registered for the back
 * button while enabled, and every close path destroys its own GameObject. OK sets SndMentOn before
 * closing. OnActivateSound stores the checkbox state as the "don't show" flag.
 */
using UnityEngine;

public class MsgBoxMentSoundOnOff : MonoBehaviour
{
    public UICheckbox DontShowCheckBox = null;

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
        CloseBtnClick();
    }

    void CloseBtnClick()
    {
        gameObject.SetActive(false);
        // The object is destroyed rather than only hidden, so this instance can never be shown
        // again.
        Destroy(gameObject);
    }

    void CancelBtnClick()
    {
        CloseBtnClick();
    }

    void OkBtnClick()
    {
        OptionManager.Instance.SndMentOn = true;
        CloseBtnClick();
    }

    void OnActivateSound()
    {
        OptionManager.Instance.IsDontShowMentSoundPopupLastSee = DontShowCheckBox.isChecked;
    }

	void Start() 
	{
        // Start runs once before the first frame, so the checkbox always begins unchecked.
        DontShowCheckBox.isChecked = false;
	}
}
