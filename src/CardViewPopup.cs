/*
 * Shows a card's star grade and level in a detail popup. setCard fills the star sprite and its
 * width, a full exp bar and the current and max level labels. popupClose hides the popup and shows
 * MainView's main panel and top navigation again.
 */
using UnityEngine;


public class CardViewPopup : MonoBehaviour
{
	public GameObject cardImageCtrl;
	public GameObject cardLevelStar;
	public GameObject cardLevelText;
	public GameObject cardGender;
	public GameObject cardPosition;
	public GameObject cardAttribut;
	public GameObject cardExpBar;
	public GameObject cardCurLevel;
	public GameObject cardMaxLevel;
	public GameObject cardSpdValue;
	public GameObject cardSkill_1;
	public GameObject cardSkill_2;
	public GameObject cardSkill_3;
	public GameObject cardSkill_4;
	public GameObject cardTextAge;
	public GameObject cardTextGroup;
	public GameObject cardTextContents;

	public GameObject scrollGrid;
	private Card pCard;

	void Start()
	{

	}

	void Update()
	{

	}

	private void popupClose()
	{
		gameObject.SetActive(false);
		MainView.instance.mainPanel.SetActive(true);
		MainView.instance.topNavigation.SetActive(true);
	}

	public void setCard(Card card)
	{
		pCard = card;

		UISprite levelStar = cardLevelStar.GetComponentInChildren<UISprite>();
		levelStar.spriteName = "CV_starL" + pCard.data.CharInfo.Ch_Value;
		// Ch_Value picks both the star sprite name and a width from this table, so it must lie
		// between 0 and 7; e.g. a value of 3 gives sprite CV_starL3 and width 109.
		float[] scale = { 1.0f, 49.0f, 79.0f, 109.0f, 139.0f, 169.0f, 1.0f, 1.0f };
		levelStar.transform.localScale = new Vector3(scale[pCard.data.CharInfo.Ch_Value], 47.0f, 1.0f);
		cardExpBar.GetComponent<UISlider>().sliderValue = 1.0f;
		cardCurLevel.GetComponent<UILabel>().text = "" + pCard.data.Lv;
		cardMaxLevel.GetComponent<UILabel>().text = "/" + pCard.data.CurMaxLv;
	}
}
