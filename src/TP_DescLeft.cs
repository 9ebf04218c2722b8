/*
 * Sets the title and description labels by looking up both given keys as DBManager text.
 */
using UnityEngine;

public class TP_DescLeft : MonoBehaviour 
{
	public UILabel	LabelTitle;
	public UILabel	LabelDesc;

	public void SetDescLeft(string strTitle, string strDesc)
	{
		LabelTitle.text = SingletonBehaviour<DBManager>.Instance.GetText(strTitle);
		LabelDesc.text = SingletonBehaviour<DBManager>.Instance.GetText(strDesc);
	}
}
