/*
 * Builds a formation screen split into a left and a right screen. It creates eleven empty slots
 * under the ground, places them for the stored formation, and fills a grid with one thumbnail per
 * user card. Start waits one frame before calling setSlotCards. The two button handlers move the
 * screens and the thumbnail panel between two fixed layouts. Each handler also swaps which button
 * is visible, so only the opposite move is offered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeaminformationMain : MonoBehaviour {
	public enum TeamInformationState{
		start,
		ground,
		cardList,
		aceSelect,
	}

	//screen 배치
	public GameObject screenLeft;
	public GameObject screenRight;

	public GameObject toLeftButton;
	public GameObject toRightButton;

	public GameObject ground;
	public GameObject guiCardThumbnail;
	public GameObject guiCardThumbnailGrid;
	public GameObject guiGround;
	public GameObject emptySlot;
	public GameObject cardThumbnail;

	private ArrayList cardSlots;
	private ArrayList thumbnailCards;

	private TeamInformationState curState;

	public static Transform root;
	public static TeaminformationMain instance;

	void Awake()
	{
		root = this.transform;
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	IEnumerator Start () {
		CardManager.instance.initTeaminformation ();

		curState = TeamInformationState.ground;
		// The screen starts on the ground layout, so the right-move button begins hidden.
		toRightButton.SetActive (false);

		initGround ();
		setFormation(CardManager.instance.getFormationType());
		initCards ();

		yield return null;
		setSlotCards ();
	}

	void Update () {
	
	}

	public void onToLeftButtonPress()
	{
		// The positions here and in onToRightButtonPress form a matched pair of layouts, so
		// changing one without the other breaks the toggle.
		screenRight.transform.localPosition = new Vector3 (1.227891f, 0, 0);
		screenLeft.transform.localPosition = new Vector3 (-0.8885317f, 0, 0);
		guiCardThumbnail.transform.localPosition = new Vector3 (-282.7074f, -71.01299f, 0);

		toLeftButton.SetActive (false);
		toRightButton.SetActive (true);
	}

	public void onToRightButtonPress()
	{
		screenLeft.transform.localPosition = new Vector3 (-2.116423f, 0, 0);
		screenRight.transform.localPosition = new Vector3 (0, 0, 0);
		guiCardThumbnail.transform.localPosition = new Vector3 (-1675.5037f, -71.01299f, 0);

		toLeftButton.SetActive (true);
		toRightButton.SetActive (false);
	}

	public void initGround() {
		cardSlots = new ArrayList ();

		for (int i = 0; i < 11; ++i) {
			// Slots are parented straight under the ground at scale 1, with no depth or slot
			// number set.
			GameObject obj = (GameObject)Instantiate(emptySlot, new Vector3(1, 1, 1), Quaternion.identity);
			obj.name = i + "_CardSlot";

			obj.transform.parent = ground.transform;
			obj.transform.localScale = new Vector3(1, 1, 1);
			obj.transform.localPosition = new Vector3(0, 0, 0);

			cardSlots.Add(obj);
		}
	}

	public void setFormation(FormationType type)
	{
		switch(type)
		{
		case FormationType.f433:
			// Entry i of xPos and yPos belongs to slot i, and both arrays need eleven values to
			// match the loop.
			float[] xPos = {-0.1982532f, 0.1662769f, -0.5691786f, -0.1982532f, 0.1662769f, 0.5372024f, -0.5691786f, -0.1982532f, 0.1662769f, 0.5372024f, 0};
			// Same layout as MainView's f433: four rows from top to bottom. All slots sit at z
			// -0.001, just in front of the ground.
			float[] yPos = {0.6523172f, 0.6523172f, 0.2238343f, 0.2238343f, 0.2238343f, 0.2238343f, -0.21743926f, -0.2174392f, -0.2174392f, -0.2174392f, -0.6523173f};
			
			for (int i = 0; i < 11; i++)
			{
				GameObject obj = (GameObject)cardSlots[i];
				
				obj.transform.localPosition = new Vector3(xPos[i], yPos[i], -0.001f);
			}

			break;
		}
	}

	public void initCards(){
		thumbnailCards = new ArrayList ();

		// Thumbnail i shows user card i; the grid is repositioned once, after every thumbnail has
		// been added.
		for (int i = 0; i < CardManager.instance.getUserCardCount(); i++) {
			Card card = CardManager.instance.getUserCard(i);
			GameObject obj = (GameObject)Instantiate(cardThumbnail, new Vector3 (1, 1, 1), Quaternion.identity);
			obj.name = i + "_CardThumbnail";
			
			obj.transform.parent = guiCardThumbnailGrid.transform;
			obj.transform.localScale = new Vector3(1, 1, 1);
			obj.transform.localPosition = new Vector3(0, 0, 0);

			obj.GetComponent<CardThumb>().setCard(i, card);
			thumbnailCards.Add(obj);
		}
		
		gridSort ();
	}

	public void gridSort () {
		guiCardThumbnailGrid.GetComponent<UIGrid> ().Reposition ();
	}

	public void setSlotCards()
	{
	}
}
