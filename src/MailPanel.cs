/*
 * Controls the mail sub-scene's panel: it opens and closes its dialog pieces, links the read and
 * write radio buttons to their tab pages, and routes mail row clicks to the read tab. A one-time
 * Init wires these callbacks and unloads the mail sub-scene when the first dialog finishes
 * closing. While the panel is enabled, it is registered with the back-button manager, and back
 * returns the menu to its previous screen.
 */
using UnityEngine;
using System.Collections.Generic;


public class MailPanel : MonoBehaviour {
    public List<SimpleComeOutBehaviour> m_ComeOutObjList;		//다이얼로그 형식의 UI들을 자연스럽게 구현하도록 한 것

    public UICheckbox m_ReadMailRadioBtn;
    public UICheckbox m_WriteMailRadioBtn;

    public TabPageBehaviour m_ReadMailTab;
    public TabPageBehaviour m_WriteMailTab;

    private bool m_IsInit = false;

    void OnEnable()
    {
        AppBackButtonManager.Instance.AddObject(this);
    }

    void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }

    /// <summary>
    /// Called on every Open but wires only once; after its first run, the first dialog's closing
    /// end unloads the mail sub-scene.
    /// </summary>
    void Init()
    {
        if(!m_IsInit)
        {
            // 다이얼로그가 다 닫히면 서브씬을 지운다.
            m_ComeOutObjList[0].OnEndCloseFunc = () =>
            {
                SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.MAIL);
            };

            // 탭버튼값이 바뀌면 바뀐 값을 탭페이지에 알려서 탭페이지 열기/닫기
            m_ReadMailRadioBtn.onStateChange = (state) =>
            {
                m_ReadMailTab.OnStateChange(state);
            };

            m_WriteMailRadioBtn.onStateChange = (state) =>
            {
                m_WriteMailTab.OnStateChange(state);
            };

            m_IsInit = true;
        }
    }

    public void Open(bool flag)
    {
        Init();

        if(flag)
        {
            // The object is activated before the dialogs' open calls.
            gameObject.SetActive(true);

            foreach (SimpleComeOutBehaviour SimpleObj in m_ComeOutObjList)
            {
                SimpleObj.setOpen();
            }

            // 기본탭은 메일열람(이미 켜져있을때는 무시한다)
            m_ReadMailRadioBtn.isChecked = true;
        }
        else
        {
            // None-allowed is enabled only briefly so that both radio buttons can be unchecked,
            // which closes both tab pages through onStateChange; it is turned off again so that
            // one tab stays selected afterward.
            m_ReadMailRadioBtn.optionCanBeNone = true;
            m_WriteMailRadioBtn.optionCanBeNone = true;

            m_ReadMailRadioBtn.isChecked = false;
            m_WriteMailRadioBtn.isChecked = false;

            m_ReadMailRadioBtn.optionCanBeNone = false;
            m_WriteMailRadioBtn.optionCanBeNone = false;
            
            foreach (SimpleComeOutBehaviour SimpleObj in m_ComeOutObjList)
            {
                SimpleObj.setClose();
            }
        }
    }

    /// <summary>
    /// Both click handlers pass to the Mail_ReadTab component on the read tab's object.
    /// </summary>
    public void OnClickMailListItemBody(MailListItem item)
    {
        m_ReadMailTab.GetComponent<Mail_ReadTab>().OnClickMailListItemBody(item);
    }

    public void OnClickMailListItemReceiveBtn(MailListItem item)
    {
        m_ReadMailTab.GetComponent<Mail_ReadTab>().OnClickMailListItemReceiveBtn(item);
    }
	
	
	public void AppBackButtonClick()
	{
		MenuMain.instance.onGotoBack();
	}
}
