/*
 * Shows the child object that matches the current OptionManager language and hides the others.
 * Localize first disables every candidate, then activates the object for the language, or
 * defaultObj when that slot is empty. It runs on start, on enable and through the OnLocalize
 * message. Everything is hidden again on disable. These switches happen only in play mode.
 */
using UnityEngine;

public class LocalizeObjSelector : UIWidget
{
    public GameObject defaultObj;
    public GameObject koObj;
    public GameObject enObj;
    public GameObject frObj;
    public GameObject deObj;
    public GameObject jaObj;
    public GameObject zhCNObj;
    public GameObject zhTWObj;

    protected override void OnStart()
    {
        base.OnStart();

        if (Application.isPlaying) Localize();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (Application.isPlaying) Localize();
    }

    void OnDisable()
    {
        if (Application.isPlaying)           
            DisableAll();
    }

    void DisableAll()
    {
        DisableObject(koObj);
        DisableObject(enObj);
        DisableObject(frObj);
        DisableObject(deObj);
        DisableObject(jaObj);
        DisableObject(zhCNObj);
        DisableObject(zhTWObj);
        DisableObject(defaultObj);
    }

    void ShowObject(GameObject obj)
    {
        // A missing language object falls back to defaultObj, so at most one object ends up
        // active.
        if (null != obj)
            obj.SetActive(true);
        else if (null != defaultObj)
            defaultObj.SetActive(true);
    }

    void DisableObject( GameObject obj )
    {
        if (null != obj)
            obj.SetActive(false);
    }

    void OnLocalize()
    {
        Localize();
    }

    /// <summary>
    /// Localize the widget on demand.
    /// </summary>
    public void Localize()
    {
        // Clearing first keeps objects from a previous language from staying visible.
        DisableAll();
        switch (Singleton<OptionManager>.Instance.Language)
        {
            case eLanguage.ko:      ShowObject(koObj);   break;
            case eLanguage.en:      ShowObject(enObj);   break;
            case eLanguage.fr:      ShowObject(frObj);   break;
            case eLanguage.de:      ShowObject(deObj);   break;
            case eLanguage.ja:      ShowObject(enObj);   break;
            case eLanguage.zh_CN:   ShowObject(zhCNObj); break;
            case eLanguage.zh_TW:   ShowObject(zhTWObj); break;
            default:                ShowObject(defaultObj);   break;
        }
    }
}
