/*
 * Shows one floating chat message. After fDestoryTime seconds (2 by default) of fixed-update time
 * it plays its TweenPosition backward and destroys itself when that finishes. Once removal starts,
 * SetChatMessage refuses new text and returns false.
 */
using UnityEngine;

public class ChatElement : MonoBehaviour
{
    public UILabel LabelText;
    // 채팅 표시 시간
    private float fLocalTime = 0.0f;
    //삭제 중인지 체크
    private bool bIsDestory = false;
    private float fDestoryTime = 2.0f;

    public bool SetChatMessage(ChatMessage msg)
    {
        //삭제중일땐 표시 하지 않음
        if (bIsDestory)
        {
            return false;
        }

        LabelText.text = msg.Message;
        // New text restarts the display timer.
        fLocalTime = 0;

        return true;
    }

    void FixedUpdate()
    {
        fLocalTime += Time.fixedDeltaTime;
        if (fLocalTime >= fDestoryTime)
        {
            bIsDestory = true;
            this.gameObject.GetComponent<TweenPosition>().Play(false);
            this.gameObject.GetComponent<TweenPosition>().onFinished = EndChatMessage;
        }
    }

    //채팅창 삭제
    void EndChatMessage(UITweener tween)
    {
        Destroy(this.gameObject);
    }
}
