using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the team affection reply. The face illustration is chosen by event id and choice index, in
/// the man's or the woman's version depending on the player's default card. A coroutine shows the
/// speech bubble after half a second.
/// </summary>
public class CBattleTeamAffectionTalkWindow : MonoBehaviour {

	private const string ManSpriteName = "mc2_illust_face{0}";
	private const string WomanSpriteName = "mc3_illust_face{0}";

	public UISprite SprManIllust;
	public UISprite SprWomanIllust;
	public CBattleSpeechBubble SpeechBubble;

	private int m_TaEventId = 0;
	private int m_SelectIndex = 0;

	public void SetTalkWindow(int TaEventId, int SelectIndex)
	{
		m_TaEventId = TaEventId;
		m_SelectIndex = SelectIndex;

		TaEvent TaEventData = DBManager.Instance.GetTaEvent( m_TaEventId );
		int IllustIndex = TaEventData.ar_Ta_Images[m_SelectIndex];
		
		// A DefaultCard of 2 selects the woman's illustration; any other value selects the man's.
		// Both sprite names are set, but only one is shown.
		bool bMan = (PlayerAssetManager.Instance.AssetInfo.DefaultCard == 2) ? false : true;
		SprManIllust.gameObject.SetActive(bMan);
		SprWomanIllust.gameObject.SetActive(!bMan);
		
		SprManIllust.spriteName = string.Format(ManSpriteName, IllustIndex);
		SprWomanIllust.spriteName = string.Format(WomanSpriteName, IllustIndex);

		SpeechBubble.gameObject.SetActive(false);

		StartCoroutine(ActiveSpeechBubble());
	}

	IEnumerator ActiveSpeechBubble()
	{
		yield return new WaitForSeconds(0.5f); //0.5초이후 말풍선 활성화
		
		// Looks the event up again from the stored id and uses the same choice index, so the text
		// matches the illustration.
		TaEvent TaEventData = DBManager.Instance.GetTaEvent( m_TaEventId );
		
		SpeechBubble.gameObject.SetActive(true);
		SpeechBubble.SetSpeechBubble(true, DBManager.Instance.GetText(TaEventData.ar_Ta_TextId_Symbols[m_SelectIndex]));
	}
}
