/*
 * Loads, caches and unloads additive UI scenes keyed by eSUBSCENE. A static table built by the
 * first Awake maps each key to a scene name, a SubScene type and an async flag. LoadSubScene
 * stores the parent and hidden object for the key. It then either re-runs OnLoad on a cached
 * SubScene or loads the scene additively. A freshly loaded SubScene is only known once
 * OnLoadCompleteSubScene stores it, and CheckLoadCompleteRoutine polls for that each frame before
 * calling the caller's callback. UnloadSubScene calls OnUnload, drops every per-key entry and
 * destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SubSceneManager : MonoBehaviour
{
    public GameObject m_LoadingSpinObject;
    /// <summary>
    /// Reads false when no spinner object is assigned, and setting it with no object does nothing.
    /// Only async loads turn it on, and OnLoadCompleteSubScene turns it off again.
    /// </summary>
    public bool IsLoadingSpinObjOn
    {
        get
        {
            return m_LoadingSpinObject != null && m_LoadingSpinObject.activeSelf;
        }
        set
        {
            if (m_LoadingSpinObject != null)
            {
                m_LoadingSpinObject.SetActive(value);
            }
        }
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; if two managers exist, the one that woke last holds
    /// the instance.
    /// </summary>
    public static SubSceneManager Instance { get; private set; }

    /// <summary>
    /// Filled only by OnLoadCompleteSubScene; an entry here makes LoadSubScene reuse the object
    /// instead of loading the scene again.
    /// </summary>
    Dictionary<eSUBSCENE, SubScene> m_LoadedSubSceneDic = new Dictionary<eSUBSCENE, SubScene>();
    /// <summary>
    /// Parent and hidden object from the latest LoadSubScene call per key, updated in place on
    /// repeat loads.
    /// </summary>
    Dictionary<eSUBSCENE, SubSceneLoadData> m_SubSceneLoadDataDic = new Dictionary<eSUBSCENE, SubSceneLoadData>();
    /// <summary>
    /// Caller payload per key; a second Add for the same key throws until it is removed, and
    /// UnloadSubScene removes it too.
    /// </summary>
    Dictionary<eSUBSCENE, System.Object> m_SubSceneLoadSubData = new Dictionary<eSUBSCENE, object>();

    /// <summary>
    /// Static, so the first Awake builds it and later managers reuse it unchanged; the last
    /// constructor argument is read back as IsAsync.
    /// </summary>
    static Dictionary<eSUBSCENE, SubSceneData> m_SubSceneDataDic = null;

    void Awake()
    {
        if (m_SubSceneDataDic == null)
        {
            m_SubSceneDataDic = new Dictionary<eSUBSCENE, SubSceneData>();
            m_SubSceneDataDic.Add(eSUBSCENE.MAIL, new SubSceneData(eSUBSCENE.MAIL, "mail", typeof(SubScene_Mail), false));
            m_SubSceneDataDic.Add(eSUBSCENE.COLLECTION, new SubSceneData(eSUBSCENE.COLLECTION, "collection", typeof(SubScene_Collection), false));
            m_SubSceneDataDic.Add(eSUBSCENE.TRANSFER_MARKET, new SubSceneData(eSUBSCENE.TRANSFER_MARKET, "transfer_market", typeof(SubScene_TransferMarket), false));
            m_SubSceneDataDic.Add(eSUBSCENE.FRIEND, new SubSceneData(eSUBSCENE.FRIEND, "friend", typeof(SubScene_Friend), false));
            m_SubSceneDataDic.Add(eSUBSCENE.PROFILE, new SubSceneData(eSUBSCENE.PROFILE, "profile", typeof(SubScene_Profile), false));
            m_SubSceneDataDic.Add(eSUBSCENE.SPONSOR, new SubSceneData(eSUBSCENE.SPONSOR, "sponsor", typeof(SubScene_Sponsor), false));
            m_SubSceneDataDic.Add(eSUBSCENE.MANAGEMENT, new SubSceneData(eSUBSCENE.MANAGEMENT, "management", typeof(SubScene_Management), false));
            m_SubSceneDataDic.Add(eSUBSCENE.MANAGEMENT_SELECTION, new SubSceneData(eSUBSCENE.MANAGEMENT_SELECTION, "management_selection", typeof(SubScene_ManagementSelection), true));
            m_SubSceneDataDic.Add(eSUBSCENE.ALLSTAR, new SubSceneData(eSUBSCENE.ALLSTAR, "allstar", typeof(SubScene_AllStar), false));
            m_SubSceneDataDic.Add(eSUBSCENE.CARDMANAGE, new SubSceneData(eSUBSCENE.CARDMANAGE, "CardManage", typeof(SubScene_CardManage), true));
            m_SubSceneDataDic.Add(eSUBSCENE.GACHA, new SubSceneData(eSUBSCENE.GACHA, "Gacha", typeof(SubScene_Gacha), false));
            m_SubSceneDataDic.Add(eSUBSCENE.TEAM_PREVIEW, new SubSceneData(eSUBSCENE.TEAM_PREVIEW, "team_preview", typeof(SubScene_TeamPreview), false));
            m_SubSceneDataDic.Add(eSUBSCENE.PURCHASE_PACKAGE, new SubSceneData(eSUBSCENE.PURCHASE_PACKAGE, "purchase_package", typeof(SubScene_PurchasePackage), false));
            m_SubSceneDataDic.Add(eSUBSCENE.PACKAGE_BONUS, new SubSceneData(eSUBSCENE.PACKAGE_BONUS, "package_bonus", typeof(SubScene_BonusPackage), false));
            m_SubSceneDataDic.Add(eSUBSCENE.PACKAGE_MONTHLY, new SubSceneData(eSUBSCENE.PACKAGE_MONTHLY, "package_monthly", typeof(SubScene_MonthlyPackage), false));
            m_SubSceneDataDic.Add(eSUBSCENE.PACKAGE_DAILY, new SubSceneData(eSUBSCENE.PACKAGE_DAILY, "package_daily", typeof(SubScene_DailyPackage), false));
            m_SubSceneDataDic.Add(eSUBSCENE.PVP, new SubSceneData(eSUBSCENE.PVP, "pvp", typeof(SubScene_PVP), true));
            m_SubSceneDataDic.Add(eSUBSCENE.SPECIAL_SCHEDULE, new SubSceneData(eSUBSCENE.SPECIAL_SCHEDULE, "special_schedule", typeof(SubScene_SpecialSchedule), true));
            m_SubSceneDataDic.Add(eSUBSCENE.MATCHINFO, new SubSceneData(eSUBSCENE.MATCHINFO, "matchinfo", typeof(SubScene_MatchInfo), true));
            m_SubSceneDataDic.Add(eSUBSCENE.VIP_STORE, new SubSceneData(eSUBSCENE.VIP_STORE, "vip_store", typeof(SubScene_VipStore), false));
            m_SubSceneDataDic.Add(eSUBSCENE.PACKAGE_1YEAR, new SubSceneData(eSUBSCENE.PACKAGE_1YEAR, "package_1year", typeof(SubScene_1YearPackage), false));
        }
        Instance = this;
    }

    /// <summary>
    /// Clears only this instance's caches; the static table is kept.
    /// </summary>
    void OnDestroy()
    {
        m_LoadedSubSceneDic.Clear();
        m_SubSceneLoadDataDic.Clear();
        m_SubSceneLoadSubData.Clear();

        Instance = null;
    }

    /// <summary>
    /// Null when the key was never loaded or has been unloaded.
    /// </summary>
    public SubSceneLoadData GetSubSceneLoadData(eSUBSCENE eSubScene)
    {
        SubSceneLoadData subSceneLoadData = null;
        m_SubSceneLoadDataDic.TryGetValue(eSubScene, out subSceneLoadData);

        return subSceneLoadData;
    }

    /// <summary>
    /// The callback fires synchronously for a cached sub-scene, otherwise from a coroutine once the
    /// scene registers; with no callback no coroutine starts.
    /// </summary>
    public void LoadSubScene(eSUBSCENE eSubScene, Transform parent, Action<SubScene> onLoadCompleteFunc = null, GameObject hideSceneObj = null)
    {
        // Card management needs the inventory's card list first: a request is sent, and the
        // inventory callback replays this call with the same arguments, so nothing below runs on
        // this pass.
        if (eSubScene == eSUBSCENE.CARDMANAGE && Inventory.Instance.IsInit == false)
        {
            Inventory.Instance.OnRecvCardListFunc = () =>
            {
                LoadSubScene(eSubScene, parent, onLoadCompleteFunc, hideSceneObj);
            };

            var reqbody = new CS_CardList();
            NetworkManager.Instance.ReqSendMsg(reqbody);

            return;
        }

        // Stored before OnLoad or the scene load, so GetSubSceneLoadData already returns this
        // call's values when the sub-scene starts.
        SubSceneLoadData subSceneLoadData = null;
        if (m_SubSceneLoadDataDic.TryGetValue(eSubScene, out subSceneLoadData))
        {
            subSceneLoadData.SetData(parent, hideSceneObj);
        }
        else
        {
            m_SubSceneLoadDataDic.Add(eSubScene, new SubSceneLoadData(parent, hideSceneObj));
        }

        SubScene subScene = null;
        if (m_LoadedSubSceneDic.TryGetValue(eSubScene, out subScene))
        {
            subScene.OnLoad(hideSceneObj);
            if (onLoadCompleteFunc != null)
            {
                onLoadCompleteFunc(subScene);
            }

            return;
        }        

        // Throws KeyNotFoundException for a key missing from the static table.
        var subSceneData = m_SubSceneDataDic[eSubScene];
        // Neither load call returns the SubScene; both paths rely on OnLoadCompleteSubScene
        // registering it.
        if (subSceneData.IsAsync)
        {
            IsLoadingSpinObjOn = true;
            Application.LoadLevelAdditiveAsync(subSceneData.Name);
        }
        else
        {
            Application.LoadLevelAdditive(subSceneData.Name);
        }

        if (onLoadCompleteFunc != null)
        {
            StartCoroutine(CheckLoadCompleteRoutine(eSubScene, onLoadCompleteFunc));
        }
    }

    /// <summary>
    /// Overwrites any earlier entry, and hides the spinner only for async entries, matching where
    /// LoadSubScene showed it.
    /// </summary>
    public void OnLoadCompleteSubScene(eSUBSCENE eSubScene, SubScene subSceneObj)
    {
        m_LoadedSubSceneDic[eSubScene] = subSceneObj;

        var subSceneData = m_SubSceneDataDic[eSubScene];
        if (subSceneData.IsAsync)
        {
            IsLoadingSpinObjOn = false;
        }
    }

    /// <summary>
    /// Throws ArgumentException if data for this key exists; call RemoveSubSceneSubData first to
    /// replace it.
    /// </summary>
    public void AddSubSceneSubData(eSUBSCENE eSubScene, object SubData)
    {
        m_SubSceneLoadSubData.Add(eSubScene, SubData);
    }

    public void RemoveSubSceneSubData(eSUBSCENE eSubScene)
    {
        m_SubSceneLoadSubData.Remove(eSubScene);
    }

    public SubScene GetLoadedSubScene(eSUBSCENE eSubScene)
    {
        SubScene subScene = null;
        m_LoadedSubSceneDic.TryGetValue(eSubScene, out subScene);

        return subScene;
    }

    public object GetSubSceneSubData(eSUBSCENE eSubScene)
    {
        object obj = null;
        m_SubSceneLoadSubData.TryGetValue(eSubScene, out obj);

        return obj;
    }

    /// <summary>
    /// Checks once per frame, starting the frame after the load call; if the key never registers,
    /// the loop runs until the manager is destroyed or its GameObject deactivated.
    /// </summary>
    IEnumerator CheckLoadCompleteRoutine(eSUBSCENE eSubScene, Action<SubScene> onLoadCompleteFunc)
    {
        SubScene subScene = null;
        while (subScene == null)
        {
            yield return null;
            subScene = GetLoadedSubScene(eSubScene);
        }

        onLoadCompleteFunc(subScene);
    }

    /// <summary>
    /// bDestory is overwritten with true, so every registered sub-scene is unloaded, dropped from
    /// all three dictionaries and destroyed, whatever is passed; unregistered keys are ignored.
    /// </summary>
    public void UnloadSubScene(eSUBSCENE eSubScene, bool bDestory = false)
    {
        //리소스 매니지먼트로 풀링해서 쓰지 않고있기때문에 Destroy 해줌
        bDestory = true;

        SubScene subScene = null;
        if (m_LoadedSubSceneDic.TryGetValue(eSubScene, out subScene))
        {
            subScene.OnUnload();
            if (bDestory)
            {
                m_LoadedSubSceneDic.Remove(eSubScene);
                m_SubSceneLoadDataDic.Remove(eSubScene);
                m_SubSceneLoadSubData.Remove(eSubScene);
                Destroy(subScene.gameObject);
                Resources.UnloadUnusedAssets();
            }
        }
    }
}
