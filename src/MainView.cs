/*
 * Drives a team-formation screen. On start it builds eleven slots on the ground, places them for
 * the stored formation, and fills a scrolling grid with one thumbnail per user card. curStage
 * gates the flows: the thumbnail view opens only from main and closes only from cards, and ace
 * selection moves to aceSelect until onEndAceSelect returns to main. Dropped thumbnails are
 * matched to slots by screen-space hit tests in checkCardSlot. While editing, ace flags live on
 * the thumbnails; onDoneButton copies them to the cards and saves.
 */
using UnityEngine;
using System.Collections;

public class MainView : MonoBehaviour {
	public enum TeamInformationState{
		start,
		main,
		cards,
		aceSelect,
	}

	/// <summary>
	/// Local position saved when the thumbnail view opens and restored when it closes.
	/// </summary>
	public Vector3 oldPos;
	public TeamInformationState curStage;

	//screen 배치
	public GameObject openButton;
	public GameObject closeButton;

	public GameObject ground;
	public GameObject scrollPanel;
	public GameObject cardThumbnailGrid;
	public GameObject cardThumbnail;
	public GameObject cardSlot;

	//에이스 선택 관련
	public GameObject aceSelectObjs;

	public GameObject cardViewPopup;

	public GameObject mainPanel;
	public GameObject topNavigation;

	public ArrayList cardSlots;
	public ArrayList thumbnailCards;

	public static Transform root;
	public static MainView instance;

	/// <summary>
	/// Lets setSlotCards run once, on the first Update, after Start has built the thumbnails.
	/// </summary>
	bool isInit = false;

	void Awake()
	{
		root = transform;
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	void Start () {
		// Runs before the slots and thumbnails are built from CardManager data.
		CardManager.instance.initTeaminformation ();

		curStage = TeamInformationState.main;
		closeButton.SetActive (false);
		
		initGround ();
		setFormation(CardManager.instance.getFormationType());
		initCards ();
	}

	void Update()
	{
		if (!isInit)
		{
			setSlotCards();
			isInit = true;
		}
	}

	void onMoveCardThumbanilView()
	{
		if (curStage == TeamInformationState.main) {
			//최우측으로 패널을 옮기고 보여줄 컨텐츠를 옮김.
			float value = -675.9439f;

			// The scroll panel jumps to a fixed x here, and onCloseCardThumbanilView puts it back
			// at a different fixed x.
			scrollPanel.transform.localPosition = new Vector3(value, scrollPanel.transform.localPosition.y, scrollPanel.transform.localPosition.z);

			Vector3 pos = this.transform.localPosition;
			oldPos = this.transform.localPosition;
			// Moves the view 393 units right of its current local x.
			this.transform.localPosition = new Vector3 (pos.x += 393, pos.y, pos.z);
			
			openButton.SetActive (false);
			closeButton.SetActive (true);
			
			curStage = TeamInformationState.cards;
		}
	}

	void onCloseCardThumbanilView()
	{
		if (curStage == TeamInformationState.cards) {
			//원래 최초의 위치로 이동시킴.
			float value = -1675.9438f;

			scrollPanel.transform.localPosition = new Vector3(value, scrollPanel.transform.localPosition.y, scrollPanel.transform.localPosition.z);
			this.transform.localPosition = oldPos;
			curStage = TeamInformationState.main;

			openButton.SetActive (true);
			closeButton.SetActive (false);
		}
	}

	void initGround() {
		cardSlots = new ArrayList ();

		// Eleven slots, because setFormation and checkCardSlot both read cardSlots entries 0 to
		// 10.
		for (int i = 0; i < 11; ++i) {
			GameObject obj = (GameObject)Instantiate(cardSlot, new Vector3(1, 1, 1), Quaternion.identity);
			obj.name = i + "_CardSlot";
			
			ground.GetComponent<Ground>().AddSlot(obj, i);
			cardSlots.Add(obj);
		}
	}

	void setFormation(FormationType type)
	{
		switch(type)
		{
		case FormationType.f433:
			// 4-4-2 style grid for f433: two at y 210, four at 70, four at -70, one at -210. Other
			// formation types leave every slot at the origin.
			int[] xPos = {-60, 60, -180, -60, 60, 180, -180, -60, 60, 180, 0};
			int[] yPos = {210, 210, 70, 70, 70, 70, -70, -70, -70, -70, -210};
			
			for (int i = 0; i < 11; i++)
			{
				GameObject obj = (GameObject)cardSlots[i];
				
				obj.transform.localPosition = new Vector3(xPos[i], yPos[i], 0);
			}

			break;
		}
	}

	void initCards(){
		thumbnailCards = new ArrayList ();
		
		// Thumbnail i is built for user card i, so later loops reach a card's thumbnail through
		// thumbnailCards[i].
		for (int i = 0; i < CardManager.instance.getUserCardCount(); i++) {
			Card card = CardManager.instance.getUserCard(i);
			GameObject obj = (GameObject)Instantiate(cardThumbnail, new Vector3 (1, 1, 1), Quaternion.identity);
			obj.name = i + "_CardThumbnail";
			
			cardThumbnailGrid.GetComponent<AddCardThumbnail>().AddCard (obj, i, card);
			thumbnailCards.Add (obj);
		}
		
		gridSort ();
	}

	void setSlotCards(){
		for (int i = 0; i < thumbnailCards.Count; i++) {
			GameObject obj = (GameObject)thumbnailCards[i];
			CardThumb card = obj.GetComponent<CardThumb>();

			// Copies saved ace flags from the cards onto the thumbnails; a card flag of false
			// leaves the thumbnail flag untouched.
			bool isSet = card.getCard().isAce;

			if(isSet){
				card.isAce = true;
			}
		}
	}

	public void gridSort() {
		cardThumbnailGrid.GetComponent<UIGrid> ().Reposition ();
	}

	public GameObject checkCardSlot(int cardIndex, Vector3 position){
		Camera camera = UICamera.mainCamera;
		Vector3 cardPos = camera.WorldToScreenPoint (position);

		//11개의 슬롯을 뒤져 누구에게 낙하되었는지를 조사함.
		for (int i = 0; i < 11; i++) {
			GameObject slotObj = (GameObject)cardSlots[i];
			Vector3 slotPos = camera.WorldToScreenPoint(slotObj.transform.position);

			// The hit box is 104 by 104 pixels centred on the slot. For a slot at (300, 200), minX
			// is 248 and minY is 148. A drop at (340, 230) lands inside, but a drop at (360, 200)
			// misses, because 360 is not below 352.
			float minX = slotPos.x - 52;
			float minY = slotPos.y - 52;

			CardEmptySlot targetSlot = slotObj.GetComponent<CardEmptySlot> ();

			//슬롯의 범위 내에 위치했는지를 검사.
			if(targetSlot && //여기서 target 슬롯이 없다는 것은 이미 격자에 배치가 된 카드가 next인 것으로 처리.
			   !CardManager.instance.isFormationSetCard (i) &&
			   cardPos.x > minX && cardPos.x < (minX + 104) && 
			   cardPos.y > minY && cardPos.y < (minY + 104) &&
			   CardManager.instance.setFormationCard (i, cardIndex))
			{
				// setFormationCard is the last condition, so it only runs for a free slot under
				// the drop point. The first slot it accepts is hidden and returned.
				slotObj.SetActive(false);

				return slotObj;
			}
		}
		
		// Null means the drop hit no free slot, or every assignment was refused.
		return null;
	}

	public void unSlotCard(Card card, int slotIdx)
	{
		CardManager.instance.unFormationCard (card, slotIdx);
	}

	public void openCardViewPopup(Card card){
		cardViewPopup.SetActive (true);
		cardViewPopup.GetComponent<CardViewPopup> ().setCard (card);

		mainPanel.SetActive (false);

		topNavigation.SetActive (false);
	}

	void onAceSelectButtonClcik(){
		curStage = TeamInformationState.aceSelect;
		aceSelectObjs.SetActive (true);

		topNavigation.GetComponent<TopNavigationBar> ().setAceSelectMode ();

		UISprite[] arrUISprite = ground.GetComponentsInChildren<UISprite> ();

		foreach (UISprite obj in arrUISprite) {
			// Raises every ground sprite by 4; onEndAceSelect subtracts the same 4, so the two
			// calls must come in pairs or the depths drift.
			obj.depth += 4;
		}

		for (int i = 0; i < CardManager.instance.getUserCardCount(); i++) {
			GameObject obj = (GameObject)thumbnailCards[i];
			CardThumb thumb = obj.GetComponent<CardThumb> ();

			CardPosition posType = thumb.getCard().position;
			
			// Only thumbnails of slotted cards get the ace checkbox; one already marked ace also
			// shows its check and mark.
			if(posType == CardPosition.slot)
			{
				thumb.setAceCheckActive(true);

				if(thumb.isAce){
					thumb.setAceCheck(true);
					thumb.setAceMarkActive(true);
				}
			}
		}
	}

	public void onEndAceSelect(){
		curStage = TeamInformationState.main;
		aceSelectObjs.SetActive (false);
		
		topNavigation.GetComponent<TopNavigationBar> ().setMainMode ();
		
		UISprite[] arrUISprite = ground.GetComponentsInChildren<UISprite> ();
		
		foreach (UISprite obj in arrUISprite) {
			obj.depth -= 4;
		}

		for (int i = 0; i < CardManager.instance.getUserCardCount(); i++) {
			GameObject obj = (GameObject)thumbnailCards[i];
			CardThumb thumb = obj.GetComponent<CardThumb> ();
			
			CardPosition posType = thumb.getCard().position;
			
			if(posType == CardPosition.slot)
			{
				thumb.setAceCheckActive(false);
				thumb.setAceMarkActive(false);
			}
		}
	}

	public void setAceCheck(GameObject checkObj)
	{
		for (int i = 0; i < CardManager.instance.getUserCardCount(); i++) {
			GameObject obj = (GameObject)thumbnailCards[i];
			CardThumb thumb = obj.GetComponent<CardThumb> ();
			
			CardPosition posType = thumb.getCard().position;
			
			if(posType == CardPosition.slot)
			{
				// The ace mark is first cleared from every slotted thumbnail, so at most one
				// slotted thumbnail ends up as ace.
				thumb.setAceMarkActive(false);
				thumb.isAce = false;
			}
		}

		CardThumb checkThumb = checkObj.GetComponent<CardThumb> ();

		// The clicked thumbnail becomes ace only if it is slotted and its check is on, so
		// unchecking leaves no slotted ace.
		if (checkThumb.getCard ().position == CardPosition.slot && 
		    checkThumb.getAceCheck()) {
			checkThumb.setAceMarkActive (true);
			checkThumb.isAce = true;
		}
	}

	public void onDoneButton()
	{
		for (int i = 0; i < CardManager.instance.getUserCardCount(); i++) {
			GameObject obj = (GameObject)thumbnailCards[i];
			CardThumb thumb = obj.GetComponent<CardThumb> ();

			// Every thumbnail overwrites its card's flag, so cards not marked ace lose the flag
			// before the save.
			if(thumb.isAce)
			{
				thumb.getCard().isAce = true;
			}
			else
			{
				thumb.getCard().isAce = false;
			}
		}

		CardManager.instance.savePlayerData ();
		onGameStart ();
	}

	public void onGameStart(){

	}
}
