using System;
using UnityEngine;
using pumpkin.display;

/// <summary>
/// AssetBundleManager.SetMovieClipAsset, which the battle's SWF clip scripts call to put a card's art
/// into a clip. The art's bundle is the one already loaded under FileName, or it is read from the
/// downloaded bytes and kept like the other bundles; when neither exists the clip stays empty.
/// With EndAction the caller draws the art itself (bAlpha is handed on to it); without it the whole
/// art texture is drawn, centred on the clip.
/// </summary>
public static class AssetBundleManagerMovieClip
{
    public static void SetMovieClipAsset(this AssetBundleManager Manager, GameObject LoadObject, MovieClip MCTexture, string FileName, Action<MovieClip, AssetBundle, bool> EndAction = null, bool bAlpha = true)
    {
        if (FileName == null || MCTexture == null)
            return;

        AssetBundleBase bundleBase = Manager.GetAssetBundle(FileName);
        AssetBundle bundle = bundleBase != null ? bundleBase.ThisAssetBundle : null;
        if (bundle == null)
        {
            byte[] bytes = Manager.GetAssetBundleBytes(FileName);
            if (bytes == null)
                return;
            bundle = AssetBundle.CreateFromMemory(bytes).assetBundle;
            Manager.AddBundle(FileName.GetHashCode(), FileName, bundle, null);
        }

        if (EndAction != null)
        {
            EndAction(MCTexture, bundle, bAlpha);
            return;
        }

        GameObject meta = bundle.mainAsset as GameObject;
        UIAtlas atlas = meta != null ? meta.GetComponent<UIAtlas>() : null;
        if (atlas == null || atlas.spriteMaterial == null)
            return;

        Texture tex = atlas.spriteMaterial.mainTexture;
        float w = tex != null ? tex.width : 0f;
        float h = tex != null ? tex.height : 0f;
        MCTexture.graphics.drawRectUV(atlas.spriteMaterial, new Rect(0f, 0f, 1f, 1f), new Rect(-w * 0.5f, -h * 0.5f, w, h), 1f);
    }
}
