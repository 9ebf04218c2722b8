/*
 * Shows one row of the chat list. SetData sets the text, shifts and widens the label for the
 * player's own non-system messages, and for a message with an underline range adds underline
 * objects sized from the label's text end positions: one bar when the range stays on one line, two
 * when it runs past the line width. The underline buttons target this row, so their clicks reach
 * OnClickLink, which opens the link in the battle chat panel or the chat popup.
 */
using UnityEngine;

public class ChatListItem : MonoBehaviour
{
    public GameObject m_UnderlinePrefab;
    public UILabel m_ChatMsg;
    public GameObject m_Mine;

    private ChatMessage m_ChatMessage;

    public ChatMessage ChatMessage
    {
        get { return m_ChatMessage; }
    }

    public void SetData(ChatMessage msg)
    {
        m_ChatMessage = msg;
        
        //System 아니고 Mine 일때
        if(msg.IsMine && msg.ChatType != eChatType.SYSTEM)
        {
            m_Mine.SetActive(msg.IsMine);

            //위치 조정
            Vector3 pos = m_ChatMsg.transform.localPosition;
            // Own messages start further left at x = -340 and wrap at width 695.
            pos.x = -340;
            m_ChatMsg.transform.localPosition = pos;
            //길이 조정
            m_ChatMsg.lineWidth = 695;
        }

        string msgText = msg.Message;
        m_ChatMsg.text = msgText;        

        // Equal start and end mean no underlined range.
        if (msg.UnderlineStartInd != msg.UnderlineEndInd)
        {
            GameObject newItem = CreateNewItem(0, msg.UnderlineColor);
            // Example: "Get Stone now" with start 4 and end 9 splits into "Get ", "Stone" and "
            // now".
            string[] finalMsgsInfo = new string[]{
                msg.Message.Substring(0, msg.UnderlineStartInd),
                msg.Message.Substring(msg.UnderlineStartInd, msg.UnderlineEndInd-msg.UnderlineStartInd),
                msg.Message.Substring(msg.UnderlineEndInd)
            };

            // startPos is where the text before the range ends and endPos where the range ends, so
            // the bar spans the difference.
            Vector2 startPos = m_ChatMsg.CalculateEndPos(finalMsgsInfo[0]);
            Vector2 endPos = m_ChatMsg.CalculateEndPos(finalMsgsInfo[0] + finalMsgsInfo[1]);
            // The range fits on one line: a single bar at startPos, endPos.x - startPos.x wide.
            if (endPos.x <= m_ChatMsg.lineWidth)
            {
                Vector3 pos = newItem.transform.localPosition;
                pos.x = m_ChatMsg.transform.localPosition.x + startPos.x;
                pos.y = startPos.y * -0.9f;
                newItem.transform.localPosition = pos;
                GameObject spriteObj = newItem.GetComponentInChildren<UISprite>().gameObject;
                Vector3 spriteScale = spriteObj.transform.localScale;
                spriteScale.x = endPos.x - startPos.x;
                spriteObj.transform.localScale = spriteScale;
            } else
            {
                // The range runs past the line width: the first bar runs from startPos to
                // lineWidth, and a second bar starts at the label's left edge one row lower.
                // Example: lineWidth 695, start 600, end 800 gives widths 95 and 105.
                Vector3 pos = newItem.transform.localPosition;
                pos.x = m_ChatMsg.transform.localPosition.x + startPos.x;
                pos.y = startPos.y * -0.9f;
                newItem.transform.localPosition = pos;
                GameObject spriteObj = newItem.GetComponentInChildren<UISprite>().gameObject;
                Vector3 spriteScale = spriteObj.transform.localScale;
                spriteScale.x = m_ChatMsg.lineWidth - startPos.x;
                spriteObj.transform.localScale = spriteScale;
                newItem = CreateNewItem(1, msg.UnderlineColor);
                pos = newItem.transform.localPosition;
                pos.x = m_ChatMsg.transform.localPosition.x;
                pos.y = startPos.y * -1.9f;
                newItem.transform.localPosition = pos;
                spriteObj = newItem.GetComponentInChildren<UISprite>().gameObject;
                spriteScale = spriteObj.transform.localScale;
                spriteScale.x = endPos.x - m_ChatMsg.lineWidth;
                spriteObj.transform.localScale = spriteScale;
            } 

        }
    }

    /// <summary>
    /// 밑줄 오브젝트 생성
    /// </summary>
    private GameObject CreateNewItem(int index, Color c)
    {
        // The bar is parented to this row at the origin with unit scale, its button messages
        // target this row, and it is named by index with four digits, e.g. "0000" or "0001".
        GameObject newObj = Instantiate(m_UnderlinePrefab) as GameObject;
        newObj.transform.parent = gameObject.transform;
        newObj.transform.localPosition = Vector3.zero;
        newObj.transform.localScale = Vector3.one;
        newObj.GetComponentInChildren<UIButtonMessageForLongPress>().target = gameObject;
        newObj.GetComponentInChildren<UIButtonMessage>().target = gameObject;
        newObj.GetComponentInChildren<UISprite>().color = c;
        newObj.name = string.Format("{0:d4}", index);

        return newObj;
    }

    private void OnClickLink(GameObject obj)
    {
        // In battle with the chat open, the link goes to the battle chat panel; otherwise to the
        // chat popup if it is active; else nothing happens.
        if (SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.BATTLE &&
            PopupPanelManager.Instance != null &&
            PopupPanelManager.Instance.IsChatOpen())
        {
            //전투중엔 채팅시 따로 처리합니다.
            PopupPanelManager.Instance.ChatPanelPopup.OpenLink(m_ChatMessage);
        }
        else if (MsgBoxManager.Instance != null && MsgBoxManager.Instance.ChatPopup != null && MsgBoxManager.Instance.ChatPopup.gameObject.activeSelf)
        {
            MsgBoxManager.Instance.ChatPopup.OpenLink(m_ChatMessage);
        }
    }
}
