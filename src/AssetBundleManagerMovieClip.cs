using System;
using System.Collections;
using UnityEngine;
using pumpkin.display;

/// <summary>
/// Card art for the battle's SWF clips: the art's asset bundle (loaded already, or from its bytes)
/// is handed to endLoadAction, or without one its atlas texture is drawn in the clip, centred.
/// Nothing is drawn when the art is not there.
/// </summary>
public static class AssetBundleManagerMovieClip
{
    public static void SetMovieClipAsset(this AssetBundleManager manager, GameObject owner, MovieClip mc, string fileName,
        Action<MovieClip, AssetBundle, bool> endLoadAction = null, bool bAlpha = true)
    {
        if (fileName == null || mc == null)
            return;
        manager.StartCoroutine(LoadMovieClipAsset(manager, owner, mc, fileName, endLoadAction, bAlpha));
    }

    static IEnumerator LoadMovieClipAsset(AssetBundleManager manager, GameObject owner, MovieClip mc, string fileName,
        Action<MovieClip, AssetBundle, bool> endLoadAction, bool bAlpha)
    {
        AssetBundle bundle = null;
        AssetBundleBase loaded = manager.GetAssetBundle(fileName);
        if (loaded != null)
        {
            bundle = loaded.ThisAssetBundle;
        }
        else
        {
            byte[] bytes = manager.GetAssetBundleBytes(fileName);
            if (bytes == null)
                yield break;
            AssetBundleCreateRequest request = AssetBundle.CreateFromMemory(bytes);
            while (!request.isDone)
                yield return null;
            bundle = request.assetBundle;
        }
        // The clip's object may be gone by the time the art is there.
        if (bundle == null || owner == null)
            yield break;

        if (endLoadAction != null)
        {
            endLoadAction(mc, bundle, bAlpha);
            yield break;
        }

        GameObject meta = bundle.mainAsset as GameObject;
        UIAtlas atlas = meta != null ? meta.GetComponent<UIAtlas>() : null;
        if (atlas == null || atlas.spriteMaterial == null || atlas.spriteMaterial.mainTexture == null)
            yield break;
        Texture tex = atlas.spriteMaterial.mainTexture;
        mc.graphics.drawRectUV(atlas.spriteMaterial, new Rect(0f, 0f, 1f, 1f),
            new Rect(-tex.width * 0.5f, -tex.height * 0.5f, tex.width, tex.height), 1f);
    }
}
