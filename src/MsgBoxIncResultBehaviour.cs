/*
 * Shows a before/after result box with an icon, a title, descriptions, and comma-formatted
 * previous and next numbers. OK runs the optional callback and then hides the box. Close hides it
 * without the callback.
 */
using UnityEngine;

public class MsgBoxIncResultBehaviour : MonoBehaviour
{
    public UISprite SprIcon;
    public UILabel LabelTitle;
    public UILabel LabelDesc;
    public UILabel LabelPrev;
    public UILabel LabelNext;
    public UILabel LabelSubDesc;

    /// <summary>
    /// Replaced on every Open. Null means OK only hides the box.
    /// </summary>
    System.Action ActionOkClick = null;

    public void Open(System.Action OkClickFunc, string SprName, string strTitle, string strDesc, int nPrev, int nNext, string strSubDesc)
    {
        gameObject.SetActive(true);
        ActionOkClick = OkClickFunc;
        SprIcon.spriteName = SprName;
        LabelTitle.text = strTitle;
        LabelDesc.text = strDesc;
        LabelPrev.text = UIUtil.ConvertToNumStrWithComma(nPrev); ;
        LabelNext.text = UIUtil.ConvertToNumStrWithComma(nNext); ;
        LabelSubDesc.text = strSubDesc;
    }

    void OnClickOkBtn()
    {
        if(ActionOkClick != null)
            ActionOkClick();
        gameObject.SetActive(false);
    }

    void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }
}
