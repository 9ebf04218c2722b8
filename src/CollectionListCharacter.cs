/*
 * Shows one character slot of a collection entry. SetData takes the slot's ids and a state byte: a
 * zero normal id hides the slot, state 0 dims the portrait, and state 2 shows the evolved id and
 * highlights the evolution marker. OnClick opens the card info popup for the stored card and
 * state.
 */
using UnityEngine;

/// <summary>
/// 도감 리스트에 표시되는 캐릭터
/// </summary>
public class CollectionListCharacter : MonoBehaviour
{
	/// <summary>
	/// Character ids 100001 through 100010 inclusive are treated as unknown, and OnClick passes
	/// false as the popup's last argument for them.
	/// </summary>
	private const int MIN_UNKNOWN_ID = 100001;
	private const int MAX_UNKNOWN_ID = 100010;

	public GameObject m_CharImgParentObj;
	public UISprite m_CharImg;
	public UISprite m_EvolutionSpot;
	public UILabel m_EvolutionLabel;

	private static Color EvolutionColor = new Color(0.99607843f, 0.47058824f, 0.039215688f);
	private static Color NormalColor = new Color(0.5803922f, 0.54901963f, 0.5176471f);

	private InvenCard m_CardInfo;
	private byte m_State;

	/// <summary>
	/// 데이터 세팅
	/// </summary>
	/// <param name="info"></param>
	/// <param name="state"></param>
	public void SetData(ref ColPlayerInfo info, byte state)
	{
		if (info.Col_Player_N == 0)
		{
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);

		// State 2 builds the card from the evolved id, any other state from the normal id.
		m_CardInfo = new InvenCard(0, state == 2 ? info.Col_Player_E : info.Col_Player_N, 1, 0, 0, 0, 0, 0, 0, 0, null, null, 0, 0, 0, false);
		m_State = state;
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(m_CharImg, m_CardInfo, true);

		UIWidget[] widgets = m_CharImgParentObj.GetComponentsInChildren<UIWidget>(true);

		foreach (UIWidget widget in widgets)
		{
			// Only state 0 is dimmed to 0.3. States 1 and 2 are fully opaque.
			widget.alpha = state == 0 ? 0.3f : 1f;
		}

		// 진화 상태에 따라 색 변경
		m_EvolutionSpot.spriteName = state == 2 ? "limitBreak_point_sel" : "limitBreak_point_dis";
		m_EvolutionLabel.color = state == 2 ? EvolutionColor : NormalColor;
	}

	/// <summary>
	/// 클릭시 해당 정보 출력
	/// </summary>
	private void OnClick()
	{
		if (MenuMain.instance == null || m_CardInfo == null)
			return;

		// For state 0 the popup opens with both evolution flags set and upgrade off, and any other
		// state flips all three.
		bool forEvolution = m_State == 0;
		bool evoTxtActive = m_State == 0;
		bool forUpgrade = !(m_State == 0);

		// unknown처리
		bool calButton = m_CardInfo.CharInfo.Ch_ID < MIN_UNKNOWN_ID || m_CardInfo.CharInfo.Ch_ID > MAX_UNKNOWN_ID;

		MsgBoxManager.Instance.CardInfoPopup.Open(m_CardInfo, false, true, null, forEvolution, evoTxtActive, true, forUpgrade, calButton);
	}
}
