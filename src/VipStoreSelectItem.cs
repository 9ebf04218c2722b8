using UnityEngine;

/// <summary>
/// One slot of the reward chooser: shows a selectable card or stone, or nothing when its data is
/// null. The chooser reads Data back when the slot is clicked.
/// </summary>
public class VipStoreSelectItem : MonoBehaviour
{
	public GameObject m_CardObj;

	public UISprite m_CardImg;

	public SpiritStoneBehaviour m_StoneItem;

	public UILabel m_NameLabel;

	public Select Data { get; private set; }

	public void SetData(Select data)
	{
		this.Data = data;
		this.m_CardObj.SetActive(data != null && data.Sl_category_type == eSlCategoryType.character);
		this.m_StoneItem.StoneInfo = (data != null && data.Sl_category_type == eSlCategoryType.item) ? new SpiritStone(0L, data.Sl_goods_id, 1, false) : null;
		this.m_NameLabel.text = string.Empty;
		if (data == null)
		{
			return;
		}
		if (data.Sl_category_type == eSlCategoryType.character)
		{
			Character character = DBManager.Instance.GetCharacter(data.Sl_goods_id);
			if (character != null)
			{
				Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(this.m_CardImg, character);
				this.m_NameLabel.text = DBManager.Instance.GetText(character.Ch_Name_ID_Symbol);
			}
		}
		else if (data.Sl_category_type == eSlCategoryType.item)
		{
			Item item = DBManager.Instance.GetItem(data.Sl_goods_id);
			if (item != null)
			{
				this.m_NameLabel.text = DBManager.Instance.GetText(item.It_na_id_Symbol);
			}
		}
	}
}
