/*
 * Sets the top navigation bar's title sprite and back/home button sprites for one of two screen
 * modes, and forwards the button click to MainView based on its current stage. The two mode
 * setters restyle the same child sprites, so the last one called decides the look.
 */
using UnityEngine;

public class TopNavigationBar : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Reads MainView's current stage at click time; only the aceSelect stage is handled, and every
    /// other stage falls through the switch with no effect.
    /// </summary>
    private void onNaviButtonClick()
    {

		MainView.TeamInformationState state = MainView.instance.curStage;

        switch(state)
        {
     
		
		case MainView.TeamInformationState.aceSelect:

			MainView.instance.onEndAceSelect();
			break;

        }

    }

	/// <summary>
	/// Uses the first UISlicedSprite and UIImageButton found under this object, then the first
	/// UISprite under that button.
	/// </summary>
	public void setAceSelectMode()
	{
		UISlicedSprite Text1 = gameObject.GetComponentInChildren< UISlicedSprite >();
		Text1.spriteName = "topTitle_ace";
		UIImageButton Button1 = gameObject.GetComponentInChildren< UIImageButton >();
		Button1.normalSprite = "topNavi_back";
		Button1.hoverSprite = "topNavi_back";
		Button1.pressedSprite = "topNavi_back";

		UISprite spr = Button1.gameObject.GetComponentInChildren< UISprite >();

		spr.spriteName = "topNavi_back";
	}

	public void setMainMode()
	{
		UISlicedSprite Text1 = gameObject.GetComponentInChildren< UISlicedSprite >();
		Text1.spriteName = "topTitle_teaminfoM";
		UIImageButton Button1 = gameObject.GetComponentInChildren< UIImageButton >();
		Button1.normalSprite = "topNavi_home";
		Button1.hoverSprite = "topNavi_home";
		Button1.pressedSprite = "topNavi_home";

		UISprite spr = Button1.gameObject.GetComponentInChildren< UISprite >();

		spr.spriteName = "topNavi_home";
	}
}
