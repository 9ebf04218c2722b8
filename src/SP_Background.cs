/*
 * Shows the story background at depth -1. When the texture name changes and is not empty, it loads
 * that texture into two UITextures, one plain and one blurred. It then turns on only the overlay
 * child under ParetSprBG whose name matches the eSE_BGTYPE value, and remembers the name so
 * repeated data does not reload.
 */
using UnityEngine;

public class SP_Background : SP_Common
{
    const float c_fDepthZ = -1f;

    #region SerializeField
    public UITexture TexBG1;
    public UITexture TexBG2;
    public Transform ParetSprBG;
    #endregion

    // メンバー
    string BackgroundName;

    // 初期設定
    public override void SetData(object data)
    {
        m_transform = transform;
        m_transform.localPosition = Vector3.forward * c_fDepthZ;

        Background bgdata = data as Background;
        if (BackgroundName != bgdata.TextureName && !string.IsNullOrEmpty(bgdata.TextureName))
        {
            SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexBG1.gameObject, bgdata.TextureName, typeof(UITexture), eASSETSHADER.NONE);
            SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexBG2.gameObject, bgdata.TextureName, typeof(UITexture), eASSETSHADER.BLUR);
        }

        // BG
        ParetSprBG.gameObject.SetActive((eSE_BGTYPE)bgdata.Type != eSE_BGTYPE.NONE);
        // All overlays are hidden first so that only the child named after the type stays active.
        // Each type therefore needs a child of exactly that name.
        foreach (Transform child in ParetSprBG)
        {
            child.gameObject.SetActive(false);
        }
        eSE_BGTYPE type = (eSE_BGTYPE)bgdata.Type;
        ParetSprBG.Find(type.ToString()).gameObject.SetActive(true);

        // Stored even when empty, so an empty name followed by the previous name loads that
        // texture again.
        BackgroundName = bgdata.TextureName;
    }
}
