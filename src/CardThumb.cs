/*
 * Makes a card thumbnail draggable between a scrolling grid and deck slots, and tappable to open
 * its detail view. OnPress records the press time and pointer position. While the press lasts,
 * Update raycasts each frame; once the pointer has stayed on this thumb longer than
 * LONG_CLICK_TIME, it detaches the thumb from the grid or frees its slot, and the thumb then
 * follows the pointer. On release, a drag ends in setMoveToSlot or setMoveToGrid depending on
 * MainView.checkCardSlot, and a press without movement opens the card popup. oldParent and
 * oldPosition hold where setMoveToGrid puts the card back.
 */
using UnityEngine;


public class CardThumb : MonoBehaviour
{
	public GameObject aceCheckBox;
	public GameObject aceMark;

	private int cardIndex;
	private bool isPress = false;
	private bool isDragging = false;
	private int position;
	/// <summary>
	/// Depth given back to the texture when a drag ends; starting a drag raises the current depth
	/// by one.
	/// </summary>
	public const int CARD_DEPTH = 21;
	public bool isAce = false;
	public const float LONG_CLICK_TIME = 0.2f; // 0.2f sec

	private float oldTime = 0.0f;
	private Transform oldParent;
	private Vector3 oldPosition = Vector3.zero;
	private Vector3 clickPosition;
	private Card pCard;
	private GameObject pSlot;

	void Start()
	{
		oldParent = transform.parent;
		oldPosition = Vector3.zero;
		aceCheckBox.GetComponent<UICheckbox>().isChecked = false;
		aceCheckBox.GetComponent<UICheckbox>().radioButtonRoot = MainView.root;
		aceCheckBox.SetActive(false);

		aceMark.gameObject.SetActive(false);
	}

	void Update()
	{
		if (isPress)
		{
			if (isDragging)
			{
				Vector3 dragStartPos = UICamera.mainCamera.WorldToScreenPoint(transform.position);
				// Keeps the thumb 52 screen pixels above the pointer at its own screen depth, then
				// fixes world z at -2 while dragging.
				Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y + 52, dragStartPos.z);
				Vector3 dragPos = UICamera.mainCamera.ScreenToWorldPoint(mousePos);
				transform.position = new Vector3(dragPos.x, dragPos.y, -2.0f);
			}
			else
			{
				bool pressThumb = false;

				RaycastHit hit;
				Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
				Physics.Raycast(ray, out hit);
				if (hit.collider != null)
				{
					CardThumb onThum = hit.collider.GetComponent<CardThumb>();
					if (onThum != null)
					{
						// If the pointer is over nothing, a non-thumb or another thumb before the
						// long-press time passes, the press is cancelled and no drag can start
						// from it.
						if (onThum.Equals(this))
						{
							pressThumb = true;
						}
					}
				}

				if (pressThumb)
				{
					if (Time.time - oldTime > LONG_CLICK_TIME) // Drag Start
					{
						isDragging = true;
						GetComponentInChildren<UITexture>().depth = GetComponentInChildren<UITexture>().depth + 1;
						GetComponentInChildren<UITexture>().alpha = 0.6f;
						Destroy(GetComponent<UIDragPanelContents>());

						transform.parent = MainView.root;

						// Only a grid card needs its position saved here; a slotted card keeps the
						// oldPosition recorded earlier, and its slot is shown again and released
						// in MainView.
						if (pCard.position == CardPosition.grid)
						{
							Vector3 pos = transform.position;
							oldPosition = new Vector3(pos.x, pos.y, pos.z);
						}
						else if (pCard.position == CardPosition.slot)
						{
							pSlot.SetActive(true);
							MainView.instance.unSlotCard(pCard, pSlot.GetComponent<CardEmptySlot>().slotNumber);
						}

						// Turning the object off and on again runs its OnDisable and OnEnable
						// handlers.
						gameObject.SetActive(false);
						gameObject.SetActive(true);
					}
				}
				else
				{
					isPress = false;
				}
			}
		}
	}

	public void setCard(int index, Card card)
	{
		cardIndex = index;
		pCard = card;
		isAce = card.isAce;
	}

	public Card getCard()
	{
		return pCard;
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			isPress = true;
			oldTime = Time.time;

			Vector3 clickedPos = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			clickPosition = clickedPos;
		}
		else
		{
			isPress = false;
			oldTime = 0.0f;

			if (isDragging)
			{
				isDragging = false;
				GetComponentInChildren<UITexture>().depth = CARD_DEPTH;
				GetComponentInChildren<UITexture>().alpha = 1.0f;
				GameObject checkedSlot = MainView.instance.checkCardSlot(cardIndex, transform.position);
				if (checkedSlot)
				{
					setMoveToSlot(checkedSlot);
				}
				else
				{
					setMoveToGrid();
				}
			}
			else
			{
				Vector3 releasePos = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
				// Unity compares Vector3 values with a small tolerance, so the popup opens only
				// when the pointer is released where it was pressed.
				if (releasePos == clickPosition)
				{
					MainView.instance.openCardViewPopup(pCard);
				}
			}
		}
	}

	/// <summary>
	/// With init true, also records the current position and parent as the return point for
	/// setMoveToGrid and removes the drag-scrolling component.
	/// </summary>
	public void setMoveToSlot(bool init, GameObject slot)
	{
		if (init)
		{
			Vector3 pos = transform.position;
			oldPosition = new Vector3(pos.x, pos.y, pos.z);
			oldParent = transform.parent;
			Destroy(GetComponent<UIDragPanelContents>());
		}

		setMoveToSlot(slot);
	}

	public void setMoveToSlot(GameObject slot)
	{
		Vector3 slotPos = slot.transform.position;

		transform.parent = MainView.instance.ground.transform;
		transform.position = new Vector3(slotPos.x, slotPos.y, -1.0f);
		MainView.instance.gridSort();
		pCard.position = CardPosition.slot;
		pSlot = slot;
		gameObject.SetActive(false);
		gameObject.SetActive(true);
	}

	public void setMoveToGrid()
	{
		transform.parent = oldParent;
		transform.position = new Vector3(oldPosition.x, oldPosition.y, oldPosition.z);
		// Re-adds the drag-panel component removed when the card left the grid, and clears the ace
		// flag and checkbox.
		gameObject.AddComponent<UIDragPanelContents>();
		MainView.instance.gridSort();
		pCard.position = CardPosition.grid;
		aceCheckBox.GetComponent<UICheckbox>().isChecked = false;
		isAce = false;
		gameObject.SetActive(false);
		gameObject.SetActive(true);
	}

	void OnActivate()
	{
		MainView.instance.setAceCheck(gameObject);
	}

	public void setAceCheckActive(bool act)
	{
		aceCheckBox.SetActive(act);
	}

	public void setAceCheck(bool check)
	{
		aceCheckBox.GetComponent<UICheckbox>().isChecked = check;
	}

	public bool getAceCheck()
	{
		return aceCheckBox.GetComponent<UICheckbox>().isChecked;
	}

	public void setAceMarkActive(bool act)
	{
		aceMark.SetActive(act);
	}
}
