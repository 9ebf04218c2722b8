/*
 * Builds and drives a horizontal row of content buttons that slides in and out with a
 * TweenPosition. The first init call instantiates one prefab copy for each eCONTENT value from 0
 * to 4 that IsCreateContent accepts, places the copies 224 units apart and wires each to an
 * onButtonPress_N handler on this object. Later init calls only refresh each button's lock state.
 * setOpen and setClose play the slide forward or in reverse and keep this menu registered with
 * AppBackButtonManager only while it is open.
 */
using System.Collections;
using UnityEngine;

public class MenuContents : MonoBehaviour
{
    /// <summary>
    /// x of the first button. With four buttons created, x runs -336, -112, 112, 336 in 224-unit
    /// steps.
    /// </summary>
    private const float c_fStartPosX = -336.0f;
    private const float c_fContentSize = 224.0f;

    public GameObject contentPrefab;
    public UIDraggablePanel dragPanel;
    /// <summary>
    /// Null until the first init, which tells init whether to build the buttons or only refresh
    /// them.
    /// </summary>
    private ArrayList contentButtons;

    public MenuContents() {
       
    }


    // Use this for initialization
    public void init() {
        // The build branch runs once. Later calls keep the same GameObjects and only re-apply lock
        // flags.
        if (contentButtons == null)
        {
            contentButtons = new ArrayList();
            float prefabPosX = MenuContents.c_fStartPosX;

            for (int ii = 0; ii < 5; ii++)
            {
                if (!IsCreateContent((eCONTENT)ii)) continue;

                GameObject item = (GameObject)Instantiate(contentPrefab, new Vector3(1, 1, 1), Quaternion.identity);
                item.transform.parent = this.gameObject.transform;
                item.name = "ContentButton_" + ii;
                item.transform.localScale = new Vector3(1, 1, 1);
                item.transform.localPosition = new Vector3(prefabPosX, -30.0f, 0);

                UIButtonMessage msg = item.AddComponent<UIButtonMessage>();
                msg.target = this.gameObject;
        
                // UIButtonMessage calls this method by name on target. Handlers 1 to 3 forward to
                // onButtonPress_0.
                msg.functionName = "onButtonPress_" + ii;
                UIDragPanelContents drag = item.GetComponent<UIDragPanelContents>();
                drag.draggablePanel = this.dragPanel;

                eCONTENT contentType = (eCONTENT)ii;
                MenuContent imgScript = item.GetComponent<MenuContent>();
                // The first argument to MenuContent.init is the negation of IsOpenContent.
                // onButtonPress_0 ignores presses while MenuContent.isLock is set.
                if (IsOpenContent(contentType))
                {
                    imgScript.init(false, contentType);
                }
                else
                {
                    imgScript.init(true, contentType);
                }

                // The component type is looked up from "GameMenu" plus the enum name.
                // onButtonPress_0 later gets a GameMenu component from the button and calls
                // SetGameMenu on it.
                item.AddComponent(string.Format("GameMenu{0}", contentType.ToString()));
                
                contentButtons.Add(item);

                prefabPosX += MenuContents.c_fContentSize;
            }
        }
        else
        {
            foreach (GameObject item in contentButtons)
            {
                MenuContent imgScript = item.GetComponent<MenuContent>();
                if(imgScript != null)
                {
                    eCONTENT contentType = imgScript.ContentType;
                    // Uses the ContentType stored at build time, so the refresh needs no index.
                    imgScript.init(!IsOpenContent(contentType), contentType);
                }
            }            
        }

        // Both branches end by showing the menu.
        setOpen();
    }

    private bool IsOpenContent(eCONTENT eContent)
    {
        switch (eContent)
        {
            case eCONTENT.NORMAL:
            case eCONTENT.SPECIAL:
            case eCONTENT.COLOSSEUM:
            case eCONTENT.PVP:

                return true;
                
        }
        return false;
    }

    private bool IsCreateContent(eCONTENT eContent)
    {
        switch (eContent)
        {
            case eCONTENT.NORMAL:
            case eCONTENT.SPECIAL:
            case eCONTENT.COLOSSEUM:
            case eCONTENT.PVP:

                return true;
        }
        return false;
    }
    

    public void setOpen() {
        foreach (GameObject item in contentButtons)
        {
            // Each button must have an "UnLockGroup" child, because Find's result is used without
            // a null check.
            MatchButtonInfo matchInfo = item.transform.Find("UnLockGroup").GetComponentInChildren<MatchButtonInfo>();
            if (matchInfo != null)
            {
                matchInfo.Reset();
            }
        }
        open(true);

        // The check stops a second registration when setOpen runs while the menu is already open.
        if (AppBackButtonManager.Instance.IsHaveObject(this) == false)
            AppBackButtonManager.Instance.AddObject(this);
    }

    public void setClose() {
        open(false);

        if (AppBackButtonManager.Instance.IsHaveObject(this))
            AppBackButtonManager.Instance.RemoveObject(this);

    }

    private void open(bool flag) {        
        TweenPosition tween = GetComponent<TweenPosition>();

        // true plays the slide forward and false plays it in reverse. Reset then restarts the
        // tween from the start of the chosen direction.
        tween.Play(flag);
        tween.Reset();
    }

    public void onButtonPress_0(GameObject BtnObject) {

        if (!BtnObject.GetComponent<MenuContent>().isLock) {
            MenuMain.instance.SetPopupMenuUnShow(true);
            // SetGameMenu returns whether the game menu opened. This menu closes only in that
            // case, so a failed open leaves the row on screen.
            bool isOpen = BtnObject.GetComponent<GameMenu>().SetGameMenu(null);
            if (isOpen) {
                this.setClose();
            }

            // CreateInstance is checked before Instance on each branch, and the step advances only
            // in one of the two match tutorial states.
            if (TutorialManager.CreateInstance
                && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH4))
            {
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
            else if (TutorialManager.CreateInstance
                && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_3_3))
            {
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
        }
    }


    public void onButtonPress_1(GameObject BtnObject) {
        onButtonPress_0(BtnObject);
    }

    public void onButtonPress_2(GameObject BtnObject) {
        onButtonPress_0(BtnObject);
    }

    public void onButtonPress_3(GameObject BtnObject) {
        onButtonPress_0(BtnObject);
    }

    public void AppBackButtonClick()
    {
        // Navigates back first, then drops the back-button registration that setOpen added.
        MenuMain.instance.onGotoBack();
        AppBackButtonManager.Instance.RemoveObject(this);
    }
}
