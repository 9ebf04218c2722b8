/*
 * Popup for a duplicate login: its text is localized in Awake, and it is registered for the device
 * back button while enabled. OK or back destroys it, reinitializes networking and returns to the
 * login scene.
 */
using UnityEngine;

public class DupLoginPopup : MonoBehaviour
{
	Transform m_transform;
    
    void OnEnable()
	{
		AppBackButtonManager.Instance.AddObject( this );
	}
	void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject( this );
	}    

	void Awake ()
    {
		m_transform = transform;
        
		//localization
		Transform BoxTrans = m_transform.Find( "Box" );
		UILabel DescLabel = BoxTrans.Find( "DescLabel" ).GetComponent<UILabel>();
		DescLabel.text = SingletonBehaviour<DBManager>.Instance.GetText( "error_multi_login_1" );
	}

    void DupLoginOkButtonClick()
	{
		Destroy( gameObject );

        SingletonBehaviour<NetworkManager>.Instance.Initialize();
		SingletonBehaviour<LoadSceneManager>.Instance.LoadScene( eSCENE.LOGIN );
	}

	//back button click
	public void AppBackButtonClick()
	{
		DupLoginOkButtonClick();
	}    
}
