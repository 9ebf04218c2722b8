/*
 * Shows one of three page objects, chosen by a MENUPAGE value, and slides the whole panel with
 * TwPos. All pages start hidden.
 */
using UnityEngine;

public class MainPage : MonoBehaviour
{
    public TweenPosition TwPos;

    public GameObject page1 = null;
    public GameObject page2 = null;
    public GameObject page3 = null;

    // Use this for initialization
    void Start()
    {
        page1.SetActive(false);
        page2.SetActive(false);
        page3.SetActive(false);
    }

    public void setPage(int page)
    {
        page1.SetActive(false);
        page2.SetActive(false);
        page3.SetActive(false);

        if (page == (int)MENUPAGE.MAINPAGE)
        {
            page1.SetActive(true);
        }
        else if (page == (int)MENUPAGE.STAGELIST)
        {
            page2.SetActive(true);
        }
        else
        {
            page3.SetActive(true);
        }
    }

    public void SetShow(bool bShow)
    {
        TwPos.Play(bShow);
        TwPos.Reset();
    }
}
