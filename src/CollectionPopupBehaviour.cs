/*
 * Shows a collection entry in a yes/no message box. Open stores the entry and whether the evolved
 * form is wanted, then passes the team id and story to the base Open. Render resets the enclosing
 * draggable panel and loads the card image of the entry's first player, in normal or evolved form,
 * into the texture.
 */
using UnityEngine;

public class CollectionPopupBehaviour : MsgBoxYNBehaviour
{
    public UITexture m_CharImgTexture;

    public Collection CollectionInfo { get; private set; }

    bool m_IsEvolutioned;
    public void Open(Collection info, bool isEvolutioned)
    {
        CollectionInfo = info;
        m_IsEvolutioned = isEvolutioned;
        Open(null, info.Col_Team_Id, info.Col_Team_Story, null, null, false);
    }

    protected override void Render()
    {
        base.Render();

        UIDraggablePanel _dragPanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (_dragPanel != null) _dragPanel.ResetPositionOrigin();

        m_CharImgTexture.enabled = false;
        Character _info = SingletonBehaviour<DBManager>.Instance.GetCharacter(m_IsEvolutioned ? CollectionInfo.Col_Player1_E : CollectionInfo.Col_Player1_N);

        string cs_name = Singleton<ResourceManager>.Instance.GetCardImageCSName(_info);
        SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(m_CharImgTexture.gameObject, cs_name, typeof(UITexture), eASSETSHADER.NONE);
    }
}
