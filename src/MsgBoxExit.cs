/*
 * Exit-confirmation dialog. Its labels are reloaded from the text table every time it is enabled.
 * Exit quits the application, More opens the hub's more-games dialog, and Cancel or Close only
 * hide it.
 */
using UnityEngine;

public class MsgBoxExit : MonoBehaviour {

    public UIButtonMessage BtnExit;
    public UIButtonMessage BtnCancel;
    public UIButtonMessage BtnMore;
    public UILabel LabelTitle;
    public UILabel LabelDesc;

    void OnEnable()
    {
        LabelTitle.text = DBManager.Instance.GetText("game_end_title");
        LabelDesc.text = DBManager.Instance.GetText("game_end_confirm");
        // Each button must have a child named "Label" carrying a UILabel, or this lookup fails.
        BtnExit.transform.Find("Label").GetComponent<UILabel>().text = DBManager.Instance.GetText("game_end_exit");
        BtnCancel.transform.Find("Label").GetComponent<UILabel>().text = DBManager.Instance.GetText("ui_ch_button_cancel");
        BtnMore.transform.Find("Label").GetComponent<UILabel>().text = DBManager.Instance.GetText("game_end_other_game");
    }
    
    void ExitBtnClick()
    {
        // Application.Quit does nothing when run inside the Unity editor.
        Application.Quit();
    }    

    void MoreBtnClick()
    {
        C2SHubManager.Instance.OpenDialogMoreGame();
    }

    void CancelBtnClick()
    {
        gameObject.SetActive(false);
    }    

    void CloseBtnClick()
    {
        gameObject.SetActive(false);
    }
}
