using UnityEngine;
using System.Collections;

/// <summary>
/// One answer button in the team affection popup. SetTeamAffectionBtn stores the card id, the
/// answer value and the choice index, and labels the button. ButtonClick tells the popup which
/// choice was picked, then sends the answer to the server after half a second.
/// </summary>
public class CBattleTeamAffectionBtn : MonoBehaviour {

	public UILabel LabelTalk;
	public UILabel LabelTop;

	private int m_tid;
	private int m_SelectValue;
	private int m_SelectIndex;

	private Object m_ReceiverObj;
	
	BattleTeamAffectionPopup m_ParentPopup = null;

	public void SetTeamAffectionBtn(int tid, int value, int index, Symbol TextSymbol, Object Receiver, BattleTeamAffectionPopup ParentPopup)
	{
		m_tid = tid;
		m_SelectValue = value;
		m_SelectIndex = index;

		// The label shows a 1-based choice number, so index 0 displays choice 1.
		LabelTop.text = string.Format(DBManager.Instance.GetText("ui_battleresult_love_choice"), index+1);
		LabelTalk.text = DBManager.Instance.GetText(TextSymbol);

		m_ReceiverObj = Receiver;

		m_ParentPopup = ParentPopup;
	}

	void ButtonClick()
	{
		m_ParentPopup.SendTeamAffectionResult(this, m_SelectIndex);

		//desc 과 일러스트를 변경해줘야하므로 SC_LOVE_RESULT 를 등록해준다.
		NetworkManager.Instance.RegMsgReceiver(MSG_COMMAND.SC_LOVE_RESULT, m_ReceiverObj);

		// The receiver is registered before the request is sent, so the reply has a handler. The
		// coroutine stops if this object is deactivated during the wait, and then nothing is sent.
		StartCoroutine(DelaySendMsg());
	}
	
	private IEnumerator DelaySendMsg()
	{
		yield return new WaitForSeconds(0.5f);
		
		CS_LoveResult LoveResultMsg = new CS_LoveResult();
		LoveResultMsg.card_tid		= m_tid;
		LoveResultMsg.love_id		= PlayerAssetManager.Instance.TeamAffectionId;
		// The answer is sent as a byte, so the value needs to fit in 0..255.
		LoveResultMsg.love_answer	= (byte)m_SelectValue;
			
		NetworkManager.Instance.ReqSendMsg(LoveResultMsg);
	}
}
