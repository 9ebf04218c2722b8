/*
 * Registers the cash purchase page with the app back-button manager while enabled and sends a back
 * press to the shop sub-menu's back handler.
 */
using UnityEngine;

public class BuyCashPage : MonoBehaviour
{
    public ShopSubMenu m_ShopSubMenu;

    void OnEnable()
    {
        AppBackButtonManager.Instance.AddObject(this);
    }

    void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }

    public void AppBackButtonClick()
    {
        m_ShopSubMenu.OnClickBackBtn();
    }
}
