/*
 * Scroll-list cell for the drop panel: UpdateScrollItem casts the bound data object to Character,
 * and assigning DropCharacterData redraws the card thumbnail through ResourceManager.
 */
using UnityEngine;

public class MainMatchInfoDropItem : UIScrollListItemBase
{
    public UISprite SprCard;

    private Character m_DropCharacterData;
    public Character DropCharacterData { 
        set
        {
            m_DropCharacterData = value;
            UpdateDropItem();
        }
        get
        {
            return m_DropCharacterData;
        }
    }

    public override void UpdateScrollItem()
    {
        Character dataCh = this.dataObject as Character;
        DropCharacterData = dataCh;
    }

    void UpdateDropItem()
    {
        Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(SprCard, DropCharacterData, 0, true, null);
    }
}
