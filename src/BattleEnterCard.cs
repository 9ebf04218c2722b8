/*
 * Fills the card shown when a battle begins from a Card's character data: an element-based frame
 * and back sprite, an optional animated level-60 frame, the card image and the element icon. Awake
 * finds the child parts by name, so it has to run before SetCardInfo.
 */
using UnityEngine;

public class BattleEnterCard : MonoBehaviour
{
	Transform m_transform;
	Transform m_Elements;

	User m_Owner;

	UISprite m_SprFrame;
	UISprite m_SprBack;
	UITexture m_TexCard;

	public Transform ParentFrame60;
	public UISpriteAnimation SprAnimFrame60L;
	public UISpriteAnimation SprAnimFrame60R;

	/// <summary>
	/// The children "Elements", "Frame", "ImgBack" and "ImgTexture" have to exist, or the lookups
	/// fail.
	/// </summary>
	void Awake()
	{
		m_transform = transform;
		m_Elements = m_transform.Find("Elements");

		m_SprFrame = m_transform.Find("Frame").GetComponent<UISprite>();
		m_SprBack = m_transform.Find("ImgBack").GetComponent<UISprite>();
		m_TexCard = m_transform.Find("ImgTexture").GetComponent<UITexture>();
	}

	public void SetCardInfo(Card CardInfo, User UserInfo)
	{
		m_Owner = UserInfo;

		// The first element picks the frame, the back and the icon.
		string CardFrameSpr = CardPanelManager.Instance.GetCardFrameSprName(CardInfo.data.CharInfo.Ch_Elements[0]);
		m_SprFrame.spriteName = CardFrameSpr;

		// The level-60 frame is shown or hidden on every call, so a reused card drops a stale
		// frame. Its prefix comes from Ch_Element.
		bool isFrame60 = BattlePlayManager.Instance.IsMaxLevelFrame60(CardInfo);
		ParentFrame60.gameObject.SetActive(isFrame60);
		if (isFrame60 == true)
		{
			string frame60Lv = CardPanelManager.Instance.GetCardFrameLevel60PrefixName(CardInfo.data.CharInfo.Ch_Element);
			SprAnimFrame60L.namePrefix = frame60Lv;
			SprAnimFrame60R.namePrefix = frame60Lv;
		}
		
		string CardBackSpr = CardPanelManager.Instance.GetCardBackSprName(CardInfo.data.CharInfo.Ch_Elements[0]);
		// The suffix depends on Ch_Value: 5 or more gives back name + "2", and 4 gives back name +
		// "1".
		if (CardInfo.data.CharInfo.Ch_Value >= 5)
			m_SprBack.spriteName = CardBackSpr + "2";
		else
			m_SprBack.spriteName = CardBackSpr + "1";

		string tmpCO = Singleton<ResourceManager>.Instance.GetCardImageCSName(CardInfo.data.CharInfo);
		SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(m_TexCard.gameObject, tmpCO, typeof(UITexture), eASSETSHADER.NONE);

		GameObject IconObj = m_Elements.Find("Element0").Find("Icon").gameObject;
		IconObj.GetComponent<UISprite>().spriteName = CardPanelManager.Instance.GetBattleElementIcon(CardInfo.data.CharInfo.Ch_Elements[0]);
	}
}
