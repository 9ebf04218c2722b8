/*
 * Pages a dragged background. After a drag the grid snaps to a content object whose name is parsed
 * as the page number, and a page change makes MenuMain close the old page's menu and move to the
 * new one. During a snap the panel is locked and a screen cover stays shown until
 * OnSpringFinished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MainBackground : MonoBehaviour {

    private bool m_IsLock;

    public List<GameObject> m_ContentObjs = new List<GameObject>();

    public UIGrid m_Grid;

    public GameObject m_ScreenCoverObj;

    public int page = 1;

    /// <summary>
    /// Locking disables dragging; the component is touched only when the value changes.
    /// </summary>
    public bool isLock
    {
        get
        {
            return m_IsLock;
        }
        set
        {
            if (m_IsLock != value)
            {
                m_IsLock = value;
                GetComponent<UIDraggablePanel>().enabled = !value;
            }
        }
    }

	// Use this for initialization
	void Start () {
        setPage(page);
        GetComponent<UIDraggablePanel>().onDragFinished = OnDragFinished;
	}

    public void setPage(int page,bool bSpring = false)
    {
        this.page = page;

	    m_ScreenCoverObj.SetActive(true);
        
	    // page indexes m_ContentObjs and must be in range; the cover stays until the focus
	    // finishes.
	    m_Grid.SetFocus(m_ContentObjs[page],bSpring, OnSpringFinished);
    }

    void OnDragFinished()
    {
        isLock = true;
	    m_ScreenCoverObj.SetActive(true);

        GameObject obj = m_Grid.Adjust(true,new AdjustCriterionInfo(m_ContentObjs[page], 100f, false, false),(obj2) => {

            this.OnSpringFinished();
        });

        // Snapped objects must have integer names, since the number is used both as an index and
        // as eMAINPAGE.
        bool bResult = OnAfterChangePage(int.Parse(obj.name));

        if(bResult == false )
        {
            // With no page change the lock is released at once, while the cover waits for the
            // spring to finish.
            isLock = false;
        }
       
    }

    void OnSpringFinished()
    {
        isLock = false;

        m_ScreenCoverObj.SetActive(false);
    }

    public bool OnAfterChangePage(int _page, Action<SubScene> _SubSceneLoadCompleteFunc = null)
    {
        if (page != _page)
        {
            MenuMain.instance.closeMenu((eMAINPAGE)page);
            page = _page;
            MenuMain.instance.movePage((eMAINPAGE)page, _SubSceneLoadCompleteFunc);

            MenuMain.instance.ShopSubMenu.Open(false);
            MenuMain.instance.SetPopupMenuUnShow(true);
            return true;
        }

        return false;
    }
}
