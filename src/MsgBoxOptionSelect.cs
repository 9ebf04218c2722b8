/*
 * Popup that shows one option row per name, up to the length of OptionItemList, with one
 * preselected checkbox. Confirming hides it and runs the caller's callback once. Result holds the
 * index of the first checked row found right after opening.
 */
using UnityEngine;


public class MsgBoxOptionSelect : MonoBehaviour
{
    public UIStaticLabel m_TitleLabel;
    public UIStaticLabel m_YBtnLabel;
    public GameObject[] OptionItemList = new GameObject[6];
    /// <summary>
    /// Index of the first checked row, found by OnActivateOption at the end of Open; left unchanged
    /// if no row is checked.
    /// </summary>
    public int Result = 0;

    protected string m_TitleID = string.Empty;
    protected string m_YesTextID = string.Empty;
    protected System.Action m_OnClickYesBtnFunc;


    void OnEnable()
    {
        CSoundManager.Instance.PlaySound("snd_button_open1");



    }

    void OnClickYesBtn()
    {
        CSoundManager.Instance.PlaySound("snd_button_confirm");

        gameObject.SetActive(false);

        if (null != m_OnClickYesBtnFunc)
        {
            m_OnClickYesBtnFunc();
            // Cleared after the call so a second confirm can't run the same callback again.
            m_OnClickYesBtnFunc = null;
        }
    }


	public void Open(System.Action onClickYesBtnFunc, string title_id, string y_text_id, string[] names, int def)
	{
		gameObject.SetActive(true);

        m_OnClickYesBtnFunc = onClickYesBtnFunc;
		m_TitleID = title_id != null ? title_id : string.Empty;
		m_YesTextID = y_text_id != null ? y_text_id : "ui_ch_button_confirm";

		Render();

        for(int i = 0; i < OptionItemList.Length; i++)
        {
            // Rows beyond names.Length are hidden; e.g. with three names, rows 0 to 2 show and the
            // rest are hidden. A def outside the shown rows checks nothing here.
            if( i < names.Length )
            {
                OptionItemList[i].SetActive(true);

                if( i == def )
                {
                    OptionItemList[i].GetComponentInChildren<UICheckbox>().isChecked = true;
                }

                // Every label under the row, inactive ones included, gets the same option name.
                UILabel[] Labels = OptionItemList[i].GetComponentsInChildren<UILabel>(true);

                foreach( UILabel name in Labels)
                {
                    name.text = names[i];
                }
            }
            else
            {
                OptionItemList[i].SetActive(false);
            }
        }

        OnActivateOption();
	}

    protected virtual void Render()
    {
		m_TitleLabel.SetIdTag(string.Format("<@{0}>", m_TitleID));

        m_YBtnLabel.SetIdTag(string.Format("<@{0}>", m_YesTextID));
    }

    private void OnActivateOption()
    {
        for (int i = 0; i < OptionItemList.Length; i++)
        {
            UICheckbox Chkbox = OptionItemList[i].GetComponentInChildren<UICheckbox>();
            if (Chkbox != null && Chkbox.isChecked == true)
            {
                Result = i;
                break;
            }
        }
    }
}
