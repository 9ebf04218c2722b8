/*
 * Fills two labels with text that DBManager looks up by key. The popup registers with the
 * back-button manager while enabled and unregisters when disabled.
 */
using UnityEngine;

public class StoryEventPopup : MonoBehaviour
{
	public UILabel		LabelMain;
	public UILabel		LabelSub;

	void OnEnable()
	{
		AppBackButtonManager.Instance.AddObject( this );
	}
	
	void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject( this );
	}

	public void SetStoryEventPopup( string strMain, string strSub )
	{
		LabelMain.text = SingletonBehaviour<DBManager>.Instance.GetText( strMain );
		LabelSub.text = SingletonBehaviour<DBManager>.Instance.GetText( strSub );
	}
}
