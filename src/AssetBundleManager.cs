/*
 * Keeps loaded asset bundles in a dictionary keyed by the hash of the bundle name, applies their
 * atlas material to NGUI UITexture components, and passes sound bundles to CSoundManager. A
 * texture or sound request first looks for a loaded bundle. If there is none, the first request
 * for a file creates a waiting entry and a loader object that survives scene loads; later texture
 * requests for the same file join that entry's wait list. When a load finishes,
 * RemoveCreatingAssetBundle finds the bundle by the same name hash, so AddBundle must already have
 * stored it under bundleName.GetHashCode(). Shader-specific copies of atlas materials are cached
 * separately and released by the bulk destroy methods.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// <para>assetbundle 수신 관리 단위</para>
/// <para>파일명 , client side game object , Dictionary type -> (hashvalue , assetbundle) 형태로 포함 됨</para>
/// </summary>




public class AssetBundleManager : SingletonBehaviour<AssetBundleManager> {

    public AssetBundleManager()
    {

    }

    /// <summary>
    /// Keyed by whatever int the caller passes to AddBundle, while the name-based lookups and
    /// DestroyAssetBundle hash the name with GetHashCode, so callers must use that same hash as the
    /// key. Two names with equal hashes share one entry.
    /// </summary>
    private Dictionary<int, AssetBundleBase> assetBundles = new Dictionary<int, AssetBundleBase>();                 //bundle dictionary 관리
    /// <summary>
    /// One entry per file name while its load is running; lookups are a linear search on FileName.
    /// </summary>
    private List<WaitTextureAssetBundleObject> CreatingAssetBundles = new List<WaitTextureAssetBundleObject>();     //local에 생성 중 인 asset bundle 관리 (생성 완료시 리스트에서 제거)
    
    //특수 처리 머티리얼 리스트 관리
    private Dictionary<int, Material> CopyAlphaMaterials = new Dictionary<int, Material>();
    
    //개체 파괴 안되는 bundle 리스트
    private List<int> DontDestroyBundles = new List<int>();

    /*  다른 Bundle에서 Atlas 사요하는데 Atlas 가 포함된 bundle이 파괴 될 경우 봩체가 out되어 pink로 나오는 문제점 있음
        이를 보완 하기 위해 개체 파괴 되지 않도록 하기 위함
     */
    public void AddDontDestroyBundle(int bundleKey)
    {
        DontDestroyBundles.Add(bundleKey);
    }

    void Awake()
    {
        // Keeps the manager, and with it every cached bundle and material, alive across scene
        // loads.
        DontDestroyOnLoad(gameObject);
    }

    void Start() 
    {
    }




    /// <summary>
    /// A key that is already present is ignored: the first bundle stays, and the new AssetBundle is
    /// neither stored nor unloaded here.
    /// </summary>
    public void AddBundle(int bundleKey, string bundleName , AssetBundle assetBundle, UnityEngine.GameObject instantiatedObject)
    {
        if (!assetBundles.ContainsKey(bundleKey))
        {
            AssetBundleBase pAssetBundleBase = new AssetBundleBase();
            pAssetBundleBase.ThisAssetBundle = assetBundle;
            pAssetBundleBase.BundleName = bundleName;
            assetBundles.Add(bundleKey, pAssetBundleBase);
        }
    }

    public AssetBundleBase GetAssetBundle(string bundleName)
    {
        AssetBundleBase pAssetBundleBase = null;
        // Hashes the name the same way RemoveCreatingAssetBundle does; a null name throws a
        // NullReferenceException.
        int bundlekey = bundleName.GetHashCode();
        assetBundles.TryGetValue(bundlekey, out pAssetBundleBase);
        return pAssetBundleBase;
    }
    public AssetBundleBase GetAssetBundle(int nBundleKey)
    {
        AssetBundleBase pAssetBundleBase = null;
        assetBundles.TryGetValue(nBundleKey, out pAssetBundleBase);
        return pAssetBundleBase;
    }

    //특정 assetbundle 파기
    public void DestroyAssetBundle(string bundleName)
    {
        AssetBundleBase pAssetBundleBase = null;
        int bundlekey = bundleName.GetHashCode();
        assetBundles.TryGetValue(bundlekey, out pAssetBundleBase);
        // A name that is not loaded is ignored. The dont-destroy list is not checked here, so
        // destroying a protected bundle by name still unloads and removes it.
        if (pAssetBundleBase != null)
        {
            pAssetBundleBase.Unload();
            assetBundles.Remove(bundlekey);
        }
    }

    //모든 assetbundle 파기 (필요하지 않은 자원을 줄임)
    public void DestroyAllBundles()
    {
        foreach (KeyValuePair<int, AssetBundleBase> AssetBaseData in assetBundles)
        {
            // Bundles in DontDestroyBundles are neither unloaded nor removed from the dictionary,
            // so GetAssetBundle still finds them after this call.
            if (DontDestroyBundles.Contains(AssetBaseData.Key))
            {
                continue;
            }
            AssetBaseData.Value.Unload();
        }
        // Removing only after the loop avoids changing the dictionary while it is being
        // enumerated.
        foreach (int bundleKey in new List<int>(assetBundles.Keys))
        {
            if (!DontDestroyBundles.Contains(bundleKey))
            {
                assetBundles.Remove(bundleKey);
            }
        }
        // Every copied material is destroyed, including copies made from the atlases of protected
        // bundles that remain loaded.
        foreach (KeyValuePair<int, Material> Data in CopyAlphaMaterials)
        {
            Destroy(Data.Value);
        }
        CopyAlphaMaterials.Clear();

    }

    /// <summary>
    /// A bundle survives if its name hash is in the except list or its key is in
    /// DontDestroyBundles. Example: with A, B and C loaded, an except list of ["B"] and C
    /// protected, only A is unloaded.
    /// </summary>
    public void DestroyBundlesExceptSome(List<string> exceptBundleNames)
    {
        List<int> exceptBundleHashes = new List<int>();

        foreach (string stringBundle in exceptBundleNames)
        {
            exceptBundleHashes.Add(stringBundle.GetHashCode());
        }

        // Keys are collected first and removed afterwards, because removing from assetBundles
        // while enumerating its Keys would break the enumeration.
        List<int> removeTargets = new List<int>();

        bool isDestroyTarget = true;
        foreach (int bundleHashKey in assetBundles.Keys)
        {
            isDestroyTarget = true;
            foreach (int exceptKey in exceptBundleHashes)
            {
                if (exceptKey == bundleHashKey)
                {
                    isDestroyTarget = false;
                    break;
                }
            }
            if (isDestroyTarget && !DontDestroyBundles.Contains(bundleHashKey))
            {
                removeTargets.Add(bundleHashKey);
            }
        }


        foreach (int targetKey in removeTargets)
        {
            assetBundles[targetKey].Unload();
            assetBundles.Remove(targetKey);

            // Looks up a copied material under the bundle's own key and destroys it if one is
            // found.
            Material material = GetCopyAlphaMaterial(targetKey);
            if(material != null)
            {
                Destroy(material);
                CopyAlphaMaterials.Remove(targetKey);
            }
        }
    }


    public Material GetCopyAlphaMaterial(int nKey)
    {
        Material material = null;
        CopyAlphaMaterials.TryGetValue(nKey, out material);
        return material;
    }

    /// <summary>
    /// A null name returns silently. The play-mode check is only in ExecuteTextureAsset, so a
    /// missing bundle is still queued for loading outside play mode.
    /// </summary>
    public void ExecutePlayTextureAssetLoad(UnityEngine.GameObject LoadObject, string FileName, System.Type type, eASSETSHADER eShader = eASSETSHADER.NONE)
    {
        if (FileName == null)
        {
            return;
        }
        AssetBundleBase assetbundleBase = GetAssetBundle(FileName);
        if (assetbundleBase == null)
        {
            LoadTextureAssetObject(FileName, type, LoadObject, eShader);
        }
        else
        {
            ExecuteTextureAsset(assetbundleBase, type, LoadObject, eShader);
        }
    }

    void ExecuteTextureAsset(AssetBundleBase assetbundleBase, System.Type type, UnityEngine.GameObject LoadObject, eASSETSHADER eShader)
    {
        if (!Application.isPlaying)
        {
            return;
        }
        // Only UITexture requests act. The bundle's mainAsset must be a GameObject that carries a
        // UIAtlas; otherwise nothing is applied.
        if (type.Equals(typeof(UITexture)))
        {
            UnityEngine.GameObject meta = assetbundleBase.ThisAssetBundle.mainAsset as UnityEngine.GameObject;

            if (meta != null)
            {
                UIAtlas atlas = meta.GetComponent<UIAtlas>();

                if (atlas != null)
                {
                    ApplyAssetBundle(assetbundleBase.ThisAssetBundle.mainAsset.name, LoadObject, atlas, eShader);
                }
            }
        }
    }




    public void ExecutePlaySoundAssetLoad(AudioSource AudioSrc, string FileName, System.Type type, bool OneShot = true)
    {
        // Unlike the texture path, this check runs before any lookup, so outside play mode no load
        // is started either.
        if (!Application.isPlaying)
        {
            return;
        }

        AssetBundleBase assetbundleBase = GetAssetBundle(FileName);
        if (assetbundleBase == null)
        {
            LoadSoundAssetObject(AudioSrc, FileName, type, OneShot);
        }
        else
        {
            ExecuteSoundAsset(AudioSrc, assetbundleBase, type, OneShot);
        }
    }

    void ExecuteSoundAsset(AudioSource AudioSrc, AssetBundleBase assetbundleBase, System.Type type, bool OneShot)
    {
        // Any other type leaves the sound unplayed without an error.
        if (type.Equals(typeof(AudioClip)))
        {
            CSoundManager.Instance.PlaySoundAssetBundle(AudioSrc, assetbundleBase.ThisAssetBundle, OneShot);
        }
    }

    public void LoadTextureAssetObject(string FileName, System.Type type, UnityEngine.GameObject LoadObject, eASSETSHADER eShader)
    {
        // The first requester creates the waiting entry and the loader; later requesters only add
        // themselves to its wait list.
        WaitTextureAssetBundleObject waitAssetBundleObject = GetCreateingAssetBundle(FileName);
        if (waitAssetBundleObject == null)
        {
            WaitTextureAssetBundleObject SetAssetBundle = new WaitTextureAssetBundleObject(FileName, eShader);
            SingletonBehaviour<AssetBundleManager>.Instance.AddCreatingAssetBundle(SetAssetBundle);
            // The loader object is named after the file and marked DontDestroyOnLoad, so a scene
            // change does not interrupt the load.
            UnityEngine.GameObject CreateCompleteName = new UnityEngine.GameObject("TextureLoadObject" + FileName);
            DontDestroyOnLoad(CreateCompleteName);
            ResourceLoadAssetCompo resload_setup = (ResourceLoadAssetCompo)CreateCompleteName.AddComponent("ResourceLoadAssetCompo");
            resload_setup.CreateLoadCompo(type, FileName, eShader);
            //여러 명 같은 Texture Load를 대기할 때 대기 리스트 추가.
            WaitTextureAssetBundleChildObject WaitAssetBundle = new WaitTextureAssetBundleChildObject(LoadObject, eShader, FileName);
            SetAssetBundle.WaitList.Add(WaitAssetBundle);
            // ResourceLoadAssetCheck records the last file this object asked for.
            // RemoveCreatingAssetBundle skips a waiter whose recorded name differs, so only the
            // newest request is applied. Example: if an object asks for "a" and then "b" while
            // both are loading, the waiter for "a" sees "b" when "a" completes and is skipped.
            ResourceLoadAssetCheck AssetCheck = LoadObject.GetComponent<ResourceLoadAssetCheck>();
            if (AssetCheck == null)
            {
                AssetCheck = (ResourceLoadAssetCheck) LoadObject.AddComponent("ResourceLoadAssetCheck");
            }
            AssetCheck.LoadFileName = FileName;
        }
        else
        {
            WaitTextureAssetBundleChildObject WaitAssetBundle = new WaitTextureAssetBundleChildObject(LoadObject, eShader, FileName);
            waitAssetBundleObject.WaitList.Add(WaitAssetBundle);
            ResourceLoadAssetCheck AssetCheck = LoadObject.GetComponent<ResourceLoadAssetCheck>();
            if (AssetCheck == null)
            {
                AssetCheck = (ResourceLoadAssetCheck)LoadObject.AddComponent("ResourceLoadAssetCheck");
            }
            AssetCheck.LoadFileName = FileName;
        }
    }

    public void LoadSoundAssetObject(AudioSource AudioSrc, string FileName, System.Type type, bool OneShot)
    {
        // If the file is already loading, this call does nothing, and only the first requester's
        // AudioSource reaches the loader.
        WaitTextureAssetBundleObject waitAssetBundleObject = GetCreateingAssetBundle(FileName);
        if (waitAssetBundleObject == null)
        {
            WaitTextureAssetBundleObject SetAssetBundle = new WaitTextureAssetBundleObject(FileName, eASSETSHADER.NONE);
            SingletonBehaviour<AssetBundleManager>.Instance.AddCreatingAssetBundle(SetAssetBundle);
            UnityEngine.GameObject CreateCompleteName = new UnityEngine.GameObject("SoundLoadObject" + FileName);
            DontDestroyOnLoad(CreateCompleteName);
            ResourceLoadAssetCompo resload_setup = (ResourceLoadAssetCompo)CreateCompleteName.AddComponent("ResourceLoadAssetCompo");
            resload_setup.CreateLoadCompo(type, FileName, eASSETSHADER.NONE);
            resload_setup.SetAudioSource(AudioSrc, OneShot);

            // The loader object itself is the waiter. It gets no ResourceLoadAssetCheck, so the
            // name check in RemoveCreatingAssetBundle does not filter it out.
            WaitTextureAssetBundleChildObject WaitAssetBundle = new WaitTextureAssetBundleChildObject(CreateCompleteName, eASSETSHADER.NONE, FileName);
            SetAssetBundle.WaitList.Add(WaitAssetBundle);

        }
    }

    /// <summary>
    /// Registers no waiting entry, so repeated calls made before a load completes each create their
    /// own loader object. The result is delivered through endAction.
    /// </summary>
    public void LoadSoundAssetObject(string FileName, System.Action<string, AudioClip> endAction)
    {
        WaitTextureAssetBundleObject waitAssetBundleObject = GetCreateingAssetBundle(FileName);
        if (waitAssetBundleObject == null)
        {
            UnityEngine.GameObject CreateCompleteName = new UnityEngine.GameObject("SoundLoadObject" + FileName);
            DontDestroyOnLoad(CreateCompleteName);
            ResourceLoadAssetCompo resload_setup = (ResourceLoadAssetCompo)CreateCompleteName.AddComponent("ResourceLoadAssetCompo");
            resload_setup.CreateLoadCompo(typeof(AudioClip), FileName, eASSETSHADER.NONE);
            resload_setup.SetAudioclipLoadCompleteAction(endAction);
        }
    }

    public byte[] GetAssetBundleBytes(string FileName)
    {
        // Passes the request straight to NGUITools.Load.
        return NGUITools.Load(FileName);
    }


    public bool HasAssetBundleBytes(string fileName)
    {
        // Reports false whenever NGUITools denies file access, even if the file exists.
        if (!NGUITools.fileAccess) return false;

        // Looks only in persistentDataPath, joining the parts with a forward slash.
        string str = Application.persistentDataPath + "/" + fileName;

        if (System.IO.File.Exists(str))
        {
            return true;
        }
        return false;
    }

    public void AddCreatingAssetBundle(WaitTextureAssetBundleObject CreatingAsset)
    {
        CreatingAssetBundles.Add(CreatingAsset);
    }

    public WaitTextureAssetBundleObject GetCreateingAssetBundle(string FileName)
    {
        foreach (WaitTextureAssetBundleObject ABundleBase in CreatingAssetBundles)
        {
            if (ABundleBase.FileName.Equals(FileName))
            {
                return ABundleBase;
            }
        }
        return null;
    }

    /// <summary>
    /// Takes the file name used when the load was queued and hashes it to find the loaded bundle,
    /// so AddBundle must come first. Waiters that are null or have no object are skipped.
    /// </summary>
    public void RemoveCreatingAssetBundle(string CreateCompleteName, eASSETSHADER eShader)
    {
        WaitTextureAssetBundleObject CreateingBundle = GetCreateingAssetBundle(CreateCompleteName);
        if (CreateingBundle != null)
        {
            int hashName = CreateCompleteName.GetHashCode();
            AssetBundleBase assetbundleBase = GetAssetBundle(hashName);
            foreach (WaitTextureAssetBundleChildObject childbundle in CreateingBundle.WaitList)
            {
                if(childbundle == null || childbundle.WaitObject == null)
                {
                    continue;
                }

                ResourceLoadAssetCheck AssetCheck = childbundle.WaitObject.GetComponent<ResourceLoadAssetCheck>();
                if (AssetCheck != null)
                {
                    if (AssetCheck.LoadFileName != childbundle.FileName)
                    {
                        continue;
                    }
                }

                // The atlas is read again for each waiter, from the same bundle's mainAsset.
                UnityEngine.GameObject meta = assetbundleBase.ThisAssetBundle.mainAsset as UnityEngine.GameObject;

                if (meta != null)
                {
                    UIAtlas atlas = meta.GetComponent<UIAtlas>();

                    if (atlas != null)
                    {
                        ApplyAssetBundle(CreateCompleteName, childbundle.WaitObject, atlas, childbundle.shader);
                    }
                }
            }

            // Clearing the wait list and dropping the entry means a later request for this file
            // either finds the loaded bundle or starts a new load.
            CreateingBundle.WaitList.Clear();
            CreatingAssetBundles.Remove(CreateingBundle);
        }
    }

    /// <summary>
    /// Name is part of the cache key. Example: name "Icons" with WHITE gives the key ("Icons" +
    /// "WHITE").GetHashCode(), and a later call with the same pair reuses that material.
    /// </summary>
    void ApplyAssetBundle(string name, UnityEngine.GameObject TargetObject, UIAtlas SrcAtlas, eASSETSHADER eShader)
    {
        if (eShader != eASSETSHADER.NONE)
        {
            int nKey = (name + eShader.ToString()).GetHashCode();
            Material pmat = GetCopyAlphaMaterial(nKey);
            if (pmat == null)
            {
                // assetbundle 텍스쳐는 shader 처리 후 프리셋 atlas(UIAtlas) 재설정
                pmat = new Material(SrcAtlas.spriteMaterial);// 아틀라스 있는그대로 복사해서 쉐이더 처리 
                // DontSave keeps the runtime copy from being saved with the scene; it is released
                // only by Destroy in the destroy methods.
                pmat.hideFlags = HideFlags.DontSave;
                pmat.shader = GetShader(eShader);
                pmat.mainTexture.filterMode = FilterMode.Trilinear;
                pmat.CopyPropertiesFromMaterial(SrcAtlas.spriteMaterial);

                CopyAlphaMaterials.Add(nKey, pmat);
            }


            UITexture uitexture = TargetObject.GetComponent<UITexture>();
            if (uitexture != null)
            {
                uitexture.enabled = true;
                uitexture.material = pmat;
                uitexture.material.shader = GetShader(eShader);
                uitexture.shader = GetShader(eShader);
                uitexture.material.mainTexture.filterMode = FilterMode.Trilinear;
            }
        }
        else
        {
            // No copy is made or cached for NONE; the atlas's own material is assigned directly.
            UITexture uitexture = TargetObject.GetComponent<UITexture>();
            if (uitexture != null)
            {
                uitexture.enabled = true;
                uitexture.material = SrcAtlas.spriteMaterial;
                uitexture.material.shader = GetShader(eShader);
                uitexture.shader = GetShader(eShader);
                uitexture.material.mainTexture.filterMode = FilterMode.Trilinear;
            }
        }
    }

    /// <summary>
    /// Unknown enum values give null. Shader.Find also returns null if the named shader is not
    /// available in the build.
    /// </summary>
    Shader GetShader(eASSETSHADER eShader)
    {
        switch (eShader)
        {
            case eASSETSHADER.NONE:
                return Shader.Find("Custom/Combine RGB and Alpha");
            case eASSETSHADER.WHITE:
                return Shader.Find("Custom/Combine RGB and Alpha (White)");
            case eASSETSHADER.BLACK:
                return Shader.Find("Custom/Combine RGB and Alpha (Black)");
            case eASSETSHADER.BLUR:
                return Shader.Find("Custom/Combine RGB and Alpha (Blur)");
            default:
                return null;
        }
    }
}

/// <summary>
/// Plain data holder whose properties start as null; nothing here validates or parses them.
/// </summary>
public class PatchFile
{
    public PatchFile()
    {

    }
    public string Version { get; set; }
    public string Path { get; set; }
    public string FileName { get; set; }
}

/// <summary>
/// DataList is null until it is assigned.
/// </summary>
public class PatchFiles
{
    public PatchFiles()
    {

    }

    public List<PatchFile> DataList { get; set; }

}


/// <summary>
/// Holds values with no behaviour of its own. The string properties start as null and the int
/// properties start at zero.
/// </summary>
public class AppInfoFile
{
    public AppInfoFile()
    {

    }
    public string AppVersion { get; set; }
    public int ObbVersion { get; set; }

    //공지 뜨도록 연동
    public int ServerStop { get; set; }
    public string MaintenanceEndTime { get; set; }
    public int SpecServer { get; set; }
    public int SpecServerOnly { get; set; }
}

/// <summary>
/// DataList is null until it is assigned.
/// </summary>
public class AppInfoFiles
{
    public AppInfoFiles()
    {

    }

    public List<AppInfoFile> DataList { get; set; }
}
