/*
 * Slides a friend list panel on and off screen with a TweenPosition. setOpen resets the list's
 * scroll position, hides the list and starts the slide. The list is shown again only in AfterOpen,
 * which the tween calls when the slide finishes. AfterOpen repositions the grid, staggers each
 * item's own slide-in tween, sets the panel's clip range and opens the GridExpansion. Closing
 * clears that callback so AfterOpen does not run, and closes the GridExpansion.
 */
using UnityEngine;
using System.Collections;

public class MenuFriendList : MonoBehaviour 
{
    public GameObject listItemPrefab;
    public GameObject listPanel;
    public GameObject grid;

    private GameContentType mGameType;
    private Chapter mChapter;
    private Match mMatch;

    private ArrayList mItemObjs;

    private Vector3 listPanelPosition;
	
	void Start () {
        // Parks the panel at x -965 and keeps z.
        this.gameObject.transform.localPosition = new Vector3(-965, 0, this.gameObject.transform.localPosition.z);
        // Saved here so that each setOpen can undo any scroll offset left from the last showing.
        listPanelPosition = listPanel.transform.localPosition;
	}
	
	void Update () {
	
	}

    public void setOpen() {
        listPanel.GetComponent<UIDraggablePanel>().ResetPosition();

        listPanel.transform.localPosition = new Vector3(listPanelPosition.x, listPanelPosition.y, listPanelPosition.z);
        // The list stays hidden during the slide. AfterOpen turns it back on.
        listPanel.SetActive(false);
        open(true);

    }


    public void setClose() {

        open(false);
    }

    private void open(bool flag) {
        #region Set Tween
        TweenPosition tween = GetComponent<TweenPosition>();

        if (flag)
        {
            // AfterOpen runs once the forward slide ends. Clearing it on close stops a reverse
            // slide from reopening the list.
            tween.onFinished = AfterOpen;
        }
        else
        {
            tween.onFinished = null;
            grid.GetComponent<GridExpansion>().setClose();
        }
        
        tween.Play(flag);
        tween.Reset();

        #endregion        
    }

    private void AfterOpen(UITweener tw)
    {
        listPanel.SetActive(true);
        grid.GetComponent<UIGrid>().Reposition();

        RefreshTweens();

        // NGUI clip range: centered at the panel origin, 700 wide and 410 high.
        listPanel.GetComponent<UIPanel>().clipRange = new Vector4(0, 0, 700, 410);


        grid.GetComponent<GridExpansion>().setOpen();

    }

    private void RefreshTweens()
    {
        // The items are ordered as GetComponentsInChildren returns them.
        UIDragPanelContents[] contents = grid.GetComponentsInChildren<UIDragPanelContents>();

        float tweenDelay = (0.0f);
        foreach(UIDragPanelContents content in contents)
        {
            TweenPosition tween = content.GetComponent<TweenPosition>();
            Vector3 posBeforeTween = content.transform.localPosition;

            // from and to get the same y and z, so each item tween moves only along x.
            tween.from.y = posBeforeTween.y;
            tween.from.z = posBeforeTween.z;

            tween.to.y = posBeforeTween.y;
            tween.to.z = posBeforeTween.z;

            tween.delay = tweenDelay;
            // Item delays are 0, 0.03, 0.06, and so on, so the rows slide in one after another.
            tweenDelay += (0.03f);
        }
    }
}
