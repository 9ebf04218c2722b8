/*
 * Fills one guide row. The grade goes into a localized format text; the top and bottom thumbnails
 * show the main character, and every middle sprite shows the sub character. Each thumbnail is set
 * to half alpha.
 */
using UnityEngine;

public class UpgradeGuideItem : MonoBehaviour
{
    public UISprite SprThumbTop;
    public UISprite[] arSprThumbMiddle;
    public UISprite SprThumbBottom;

    public UILabel LabelGrade;

    public void SetItem(int nGrade, int MainThumbId, int SubThumbId)
    {
        // Text.
        LabelGrade.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_guide_special_training_advice_grade"), nGrade);

        // Image.
        Character characterData = SingletonBehaviour<DBManager>.Instance.GetCharacter(MainThumbId);
        Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(SprThumbTop, characterData, 0, false, null);
        SprThumbTop.alpha = 0.5f;
        Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(SprThumbBottom, characterData, 0, false, null);
        SprThumbBottom.alpha = 0.5f;

        characterData = SingletonBehaviour<DBManager>.Instance.GetCharacter(SubThumbId);
        foreach (UISprite uiSprite in arSprThumbMiddle)
        {
            Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(uiSprite, characterData, 0, false, null);
            uiSprite.alpha = 0.5f;
        }
    }
}
