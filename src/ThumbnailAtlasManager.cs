/*
 * Loads UIAtlas objects from asset bundles held by AssetBundleManager: a numbered series of season
 * thumbnail atlases plus single boss, skill and event box icon atlases. A bundle with stored bytes
 * is loaded at once. Otherwise a download component is attached to a new persistent GameObject,
 * and the matching End callback loads the bundle when the download finishes. Each loaded atlas
 * gets its material shader replaced and is kept for the getters. Thumbnail bundles are kept too,
 * so DestroyThumbnailAtlas can unload them and ReloadThumbnailAtlas can load the series again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThumbnailAtlasManager : SingletonBehaviour<ThumbnailAtlasManager>
{
    /// <summary>
    /// Set once LoadAtlasRoutine reaches its end, even if some bundles are still downloading.
    /// </summary>
    public bool IsLoaded { get; private set; }
    /// <summary>
    /// Set false when a thumbnail reload starts, and true when it ends or when no reload is needed.
    /// </summary>
    public bool IsReloaded { get; private set; }

    UIAtlas m_BossIconAtlas;
    UIAtlas m_SkillIconAtlas;
    UIAtlas m_BattleAtlas;
    UIAtlas m_EventBoxIconAtlas;


    /// <summary>
    /// Thumbnail atlases kept sorted by SortByName so that index season-1 gives that season; the
    /// bundles they came from are kept alongside for unloading.
    /// </summary>
    List<UIAtlas> m_ThumbnailAtlasList = new List<UIAtlas>();
    List<AssetBundle> m_ThumbnailAtlaAssetBundles = new List<AssetBundle>();

    //아틀라스에 로딩을 동시 진행한다!
    public void StartLoadAtlas()
    {
        if (IsLoaded == false)
            StartCoroutine(LoadAtlasRoutine());
    }

    IEnumerator LoadAtlasRoutine()
    {    
        // The thumbnail series is awaited before any icon atlas is handled; queued downloads are
        // not waited for.
        yield return StartCoroutine(LoadAllThumbnailRoutine());

        //BossIcon
        {
            string BossIconName = "BossIcon";
            // With stored bytes the atlas is loaded now and awaited; otherwise a download is
            // queued, and EndBossIcon loads the atlas when it completes.
            if (SingletonBehaviour<AssetBundleManager>.Instance.HasAssetBundleBytes(BossIconName))
            {
                yield return StartCoroutine(LoadBossIcon(BossIconName));
            }
            else
            {
                var DownLoadObject = new GameObject(string.Format("DownLoadObject{0}", BossIconName));
                // DontDestroyOnLoad keeps the download object alive across scene loads.
                DontDestroyOnLoad(DownLoadObject);
                Singleton<ResourceDownLoadManager>.Instance.AddResourceDownLoadComponent(DownLoadObject, BossIconName, EndBossIcon);
            }
        }

        //SkillIcon
        {
            string SkillIconName = "SkillIcon";
            if (SingletonBehaviour<AssetBundleManager>.Instance.HasAssetBundleBytes(SkillIconName))
            {
                yield return StartCoroutine(LoadSkillIcon(SkillIconName));
            }
            else
            {
                var DownLoadObject = new GameObject(string.Format("DownLoadObject{0}", SkillIconName));
                DontDestroyOnLoad(DownLoadObject);
                Singleton<ResourceDownLoadManager>.Instance.AddResourceDownLoadComponent(DownLoadObject, SkillIconName, EndSkillIcon);
            }
        }

        //EventBoxIcon
        {
            string EventBoxIconName = "EventBoxIcon";
            if (SingletonBehaviour<AssetBundleManager>.Instance.HasAssetBundleBytes(EventBoxIconName))
            {
                yield return StartCoroutine(LoadEventBoxIcon(EventBoxIconName));
            }
            else
            {
                var DownLoadObject = new GameObject(string.Format("DownLoadObject{0}", EventBoxIconName));
                DontDestroyOnLoad(DownLoadObject);
                Singleton<ResourceDownLoadManager>.Instance.AddResourceDownLoadComponent(DownLoadObject, EventBoxIconName, EndEventBoxIcon);
            }
        }

        // Marks the load as done even though queued downloads may still be running.
        IsLoaded = true;
    }

    IEnumerator LoadAllThumbnailRoutine()
    {
        m_ThumbnailAtlasList.Clear();

        int idx =1;
        while (true)
        {
            // Seasons are probed from 1 upward until a name has neither stored bytes nor a patch
            // entry. E.g. with seasons 1 and 2 stored and 3 a patch file, 1 and 2 load here, 3 is
            // queued, and the loop ends at 4.
            string FileName = string.Format("ThumbnailSeason{0}", idx);

            if (SingletonBehaviour<AssetBundleManager>.Instance.HasAssetBundleBytes(FileName) == false)
            {
                if (Singleton<ResourceDownLoadManager>.Instance.IsPatchFile(FileName) == false)
                    break;

                var DownLoadObject = new GameObject(string.Format("DownLoadObject{0}", FileName));
                DontDestroyOnLoad(DownLoadObject);
                Singleton<ResourceDownLoadManager>.Instance.AddResourceDownLoadComponent(DownLoadObject, FileName, EndThumbnailDownLoad);
                // A queued season is skipped here; EndThumbnailDownLoad adds it when its download
                // completes.
                idx++;
                continue;
            }

            yield return StartCoroutine(LoadThumbnail(FileName));
            idx++;
        }
    }

    IEnumerator LoadThumbnail(string filename)
    {
        byte[] bytes = SingletonBehaviour<AssetBundleManager>.Instance.GetAssetBundleBytes(filename);
        AssetBundleCreateRequest assetReq = AssetBundle.CreateFromMemory(bytes);
        // Polls the asynchronous bundle creation once per frame.
        while (!assetReq.isDone)
        {
            yield return null;
        }

        if (assetReq.assetBundle == null)
            yield break;

        // The bundle is kept so DestroyThumbnailAtlas can unload it later.
        m_ThumbnailAtlaAssetBundles.Add(assetReq.assetBundle);

        Object assetObj = assetReq.assetBundle.mainAsset;
        if (assetObj == null)
            yield break;

        UIAtlas atlas = ((GameObject)assetObj).GetComponent<UIAtlas>();
        // The atlas material's shader is swapped for a custom one found by name.
        atlas.spriteMaterial.shader = Shader.Find("Custom/Combine RGB and Alpha");
        m_ThumbnailAtlasList.Add(atlas);
        // The list is re-sorted after every add so that index season-1 follows name order whether
        // the atlas came locally or by download. Shorter names sort first, so "ThumbnailSeason2"
        // comes before "ThumbnailSeason10".
        m_ThumbnailAtlasList.Sort(SortByName);
    }
    void EndThumbnailDownLoad(string filename)
    {            
        StartCoroutine(LoadThumbnail(filename));
    }

    IEnumerator LoadBossIcon(string filename)
    {
        byte[] bytes = SingletonBehaviour<AssetBundleManager>.Instance.GetAssetBundleBytes(filename);
        AssetBundleCreateRequest assetReq = AssetBundle.CreateFromMemory(bytes);
        while (!assetReq.isDone)
        {
            yield return null;
        }

        if (assetReq.assetBundle == null)
            yield break;

        Object assetObj = assetReq.assetBundle.mainAsset;
        if (assetObj != null)
        {
            UIAtlas atlas = ((GameObject)assetObj).GetComponent<UIAtlas>();
            atlas.spriteMaterial.shader = Shader.Find("Custom/Combine RGB and Alpha");
            m_BossIconAtlas = atlas;
        }

        yield return null;
    }

    void EndBossIcon(string filename)
    {
        StartCoroutine(LoadBossIcon(filename));
    }

    IEnumerator LoadSkillIcon(string filename)
    {
        byte[] bytes = SingletonBehaviour<AssetBundleManager>.Instance.GetAssetBundleBytes(filename);
        AssetBundleCreateRequest assetReq = AssetBundle.CreateFromMemory(bytes);
        while (!assetReq.isDone)
        {
            yield return null;
        }

        if (assetReq.assetBundle == null)
            yield break;

        Object assetObj = assetReq.assetBundle.mainAsset;
        if (assetObj != null)
        {
            UIAtlas atlas = ((GameObject)assetObj).GetComponent<UIAtlas>();
            atlas.spriteMaterial.shader = Shader.Find("Custom/Combine RGB and Alpha");
            m_SkillIconAtlas = atlas;
        }

        yield return null;
    }

    void EndSkillIcon(string filename)
    {
        StartCoroutine(LoadSkillIcon(filename));
    }
    void EndEventBoxIcon(string filename)
    {
        StartCoroutine(LoadEventBoxIcon(filename));
    }

    IEnumerator LoadEventBoxIcon(string filename)
    {
        byte[] bytes = SingletonBehaviour<AssetBundleManager>.Instance.GetAssetBundleBytes(filename);
        AssetBundleCreateRequest assetReq = AssetBundle.CreateFromMemory(bytes);
        while (!assetReq.isDone)
        {
            yield return null;
        }

        if (assetReq.assetBundle == null)
            yield break;

        Object assetObj = assetReq.assetBundle.mainAsset;
        if (assetObj != null)
        {
            UIAtlas atlas = ((GameObject)assetObj).GetComponent<UIAtlas>();
            atlas.spriteMaterial.shader = Shader.Find("Custom/Combine RGB and Alpha");
            m_EventBoxIconAtlas = atlas;
        }

        yield return null;
    }

    public UIAtlas GetThumbnailAtlas(int season)
    {
        // Season is 1-based; a season beyond the loaded count gives null.
        return m_ThumbnailAtlasList.Count >= season ? m_ThumbnailAtlasList[season-1] : null;
    }

    public UIAtlas GetBossIconAtlas()
    {
        return m_BossIconAtlas;
    }

    public UIAtlas GetSkillIconAtlas()
    {
        return m_SkillIconAtlas;
    }

    public UIAtlas GetBattleAtlas()
    {
        return m_BattleAtlas;
    }

    public UIAtlas GetEventBoxIconAtlas()
    {
        return m_EventBoxIconAtlas;
    }

    public void SetBattleAtlas(UIAtlas atlas)
    {
        // Any earlier battle atlas is destroyed before the new one is stored, and the new one is
        // parented under this object.
        if (m_BattleAtlas != null)
        {
            DestroyBattleAtlas();
        }
        m_BattleAtlas = atlas;
        atlas.transform.parent = gameObject.transform;
    }

    public void DestroyBattleAtlas()
    {
        if( m_BattleAtlas != null )
        {
            GameObject atlasObject = m_BattleAtlas.gameObject;
            // Texture and material references are cleared before the component and its GameObject
            // are destroyed.
            m_BattleAtlas.spriteMaterial.mainTexture = null;
            m_BattleAtlas.spriteMaterial = null;
            Destroy(m_BattleAtlas);
            Destroy(atlasObject);
            m_BattleAtlas = null;
        }
    }

    public void DestroyThumbnailAtlas()
    {
        foreach (var item in m_ThumbnailAtlaAssetBundles)
        {
            // Unload(true) also destroys the objects loaded from each bundle, so both lists are
            // emptied right after.
            item.Unload(true);
        }
        m_ThumbnailAtlaAssetBundles.Clear();
        m_ThumbnailAtlasList.Clear();
    }

    public void ReloadThumbnailAtlas()
    {
        // Reloads only after the first load has finished and the thumbnails have been destroyed;
        // in any other state the reload counts as done at once.
        if (IsLoaded && m_ThumbnailAtlaAssetBundles.Count == 0 && m_ThumbnailAtlasList.Count == 0 )
        {
            IsReloaded = false;
            StartCoroutine(ReloadThumbnailRoutine());
        }
        else
        {
            IsReloaded = true;
        }
    }

    IEnumerator ReloadThumbnailRoutine()
    {
        yield return StartCoroutine(LoadAllThumbnailRoutine());
        // Set after the series pass; seasons queued for download may still arrive later.
        IsReloaded = true;
    }

    /// <summary>
    /// Orders by name length first, then by string comparison when the lengths are equal.
    /// </summary>
    int SortByName(UIAtlas A, UIAtlas B)
    {
        if (A.name.Length != B.name.Length)
            return A.name.Length.CompareTo(B.name.Length);
        return A.name.CompareTo(B.name);
    }
}
