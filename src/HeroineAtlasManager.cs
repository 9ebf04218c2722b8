using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The heroine illustration atlases. Like the season thumbnails of ThumbnailAtlasManager, they are
// asset bundles numbered from 1 ("HeroineAtlas1", "HeroineAtlas2", ...): each one is loaded from the
// device when its bytes are there, or downloaded first when it is listed as a patch file.
public class HeroineAtlasManager : SingletonBehaviour<HeroineAtlasManager>
{
    public const string c_strBundleName = "HeroineAtlas{0}";

    public bool IsLoaded { get; private set; }

    List<UIAtlas> m_HeroineAtlasList = new List<UIAtlas>();

    public void StartLoadAtlas()
    {
        if (IsLoaded == false)
            StartCoroutine(LoadAtlasRoutine());
    }

    IEnumerator LoadAtlasRoutine()
    {
        int idx = 1;
        while (true)
        {
            string FileName = string.Format(c_strBundleName, idx);

            if (SingletonBehaviour<AssetBundleManager>.Instance.HasAssetBundleBytes(FileName) == false)
            {
                if (Singleton<ResourceDownLoadManager>.Instance.IsPatchFile(FileName) == false)
                    break;

                var DownLoadObject = new GameObject(string.Format("DownLoadObject{0}", FileName));
                DontDestroyOnLoad(DownLoadObject);
                Singleton<ResourceDownLoadManager>.Instance.AddResourceDownLoadComponent(DownLoadObject, FileName, EndHeroineDownLoad);
                idx++;
                continue;
            }

            yield return StartCoroutine(LoadHeroineAtlas(FileName));
            idx++;
        }
        IsLoaded = true;
    }

    IEnumerator LoadHeroineAtlas(string filename)
    {
        byte[] bytes = SingletonBehaviour<AssetBundleManager>.Instance.GetAssetBundleBytes(filename);
        AssetBundleCreateRequest assetReq = AssetBundle.CreateFromMemory(bytes);
        while (!assetReq.isDone)
        {
            yield return null;
        }

        if (assetReq.assetBundle == null)
            yield break;

        GameObject assetObj = assetReq.assetBundle.mainAsset as GameObject;
        if (assetObj == null)
            yield break;

        UIAtlas atlas = assetObj.GetComponent<UIAtlas>();
        if (atlas == null)
            yield break;

        if (atlas.spriteMaterial != null)
            atlas.spriteMaterial.shader = Shader.Find("Custom/Combine RGB and Alpha");
        m_HeroineAtlasList.Add(atlas);
    }

    void EndHeroineDownLoad(string filename)
    {
        StartCoroutine(LoadHeroineAtlas(filename));
    }

    // The atlas that holds the sprite of this name, or null while none of the loaded ones has it.
    public UIAtlas GetAtlasByHeroineSprName(string sprName)
    {
        foreach (UIAtlas atlas in m_HeroineAtlasList)
        {
            if (atlas != null && atlas.GetSprite(sprName) != null)
                return atlas;
        }
        return null;
    }
}
