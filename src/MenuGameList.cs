/*
 * Slides a game list panel on and off screen with a TweenPosition. setOpen resets the list's
 * scroll position, hides the list and starts the slide. AfterOpen runs when the slide ends. It
 * shows the list, repositions the grid, gives each item a staggered slide-in delay, sets the clip
 * range and opens the GridExpansion. Closing clears that callback and closes the GridExpansion
 * first.
 */
using UnityEngine;
using System.Collections;

public class MenuGameList : MonoBehaviour
{
    public GameObject mainImage;
    public GameObject titleBg;
    public GameObject name;
    public GameObject text;
    public GameObject listItemPrefab;
    public GameObject listPanel;
    public GameObject grid;

    private GameContentType mGameType;
    private Chapter mChapter;

    private ArrayList mItemObjs;

    private Vector3 listPanelPosition;

    void Start()
    {

        // Moves the panel to x -965 and keeps its current y and z.
        this.gameObject.transform.localPosition = new Vector3(-965, this.transform.localPosition.y, this.transform.localPosition.z);
        // Restored in each setOpen so a scroll offset from the last showing does not carry over.
        listPanelPosition = listPanel.transform.localPosition;
    }

    public void setOpen()
    {
        
        listPanel.GetComponent<UIDraggablePanel>().ResetPosition();

        listPanel.transform.localPosition = new Vector3(listPanelPosition.x, listPanelPosition.y, listPanelPosition.z);
        // Hidden during the slide and shown again by AfterOpen.
        listPanel.SetActive(false);
        open(true);
    }


    public void setClose()
    {
        open(false);        
    }

    private void open(bool flag)
    {
        #region Set Tween
        TweenPosition tween = GetComponent<TweenPosition>();

        if (flag)
        {
            // Cleared on close so that the reverse slide does not trigger AfterOpen.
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

        // NGUI clip range: centered at the origin, 700 wide by 410 high.
        listPanel.GetComponent<UIPanel>().clipRange = new Vector4(0, 0, 700, 410);


        grid.GetComponent<GridExpansion>().setOpen();

    }

    private void RefreshTweens()
    {
        UIDragPanelContents[] contents = grid.GetComponentsInChildren<UIDragPanelContents>();

        float tweenDelay = (0.0f);
        foreach (UIDragPanelContents content in contents)
        {
            TweenPosition tween = content.GetComponent<TweenPosition>();
            Vector3 posBeforeTween = content.transform.localPosition;

            // Setting from and to to the same y and z leaves only x animated.
            tween.from.y = posBeforeTween.y;
            tween.from.z = posBeforeTween.z;

            tween.to.y = posBeforeTween.y;
            tween.to.z = posBeforeTween.z;

            tween.delay = tweenDelay;
            // Each item starts 0.03 seconds after the previous one: 0, 0.03, 0.06 and so on.
            tweenDelay += (0.03f);
        }
    }

}
