/*
 * Fills and shows an info popup for one character type, reading its title, subtitle and
 * description texts from keys built from the lowercased type name, plus the type's icon.
 */
using UnityEngine;

public class CharacterTypeInfoPopupBehaviour : MonoBehaviour
{
    public UILabel m_TitleLabel;
    public UILabel m_SubTitleLabel;
    public UILabel m_DescLabel;
    public UISprite m_Icon;

    private void OnClickCacelBtn()
    {
        Close();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open(eChType chType)
    {
        gameObject.SetActive(true);

        // The key suffixes "", "_spec" and "_expl" select title, subtitle and description for that
        // lowercased name.
        var chTypeStr = chType.ToString().ToLower();
        m_TitleLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("ui_character_type_info_{0}", chTypeStr));
        m_SubTitleLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("ui_character_type_info_{0}_spec", chTypeStr));
        m_DescLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("ui_character_type_info_{0}_expl", chTypeStr));
        m_Icon.spriteName = Singleton<ResourceManager>.Instance.GetChTypeIconSprName(chType);
    }
}
