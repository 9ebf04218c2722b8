/*
 * Base for speech-bubble effects shown beside a scene card. SetEffect mirrors the bubble for the
 * right position and moves a centred effect 180 units right, and the object destroys itself when
 * its alpha tween list ends.
 */
using UnityEngine;

public class Effect_Base : MonoBehaviour
{
    // bubble
    public UISprite SprBubble;

    public CListTween ListTweenAlpha;

    // Use this for initialization
    void Start()
    {
        ListTweenAlpha.EndListTween = EndAlphaListTween;
    }

    // 初期設定
    public virtual void SetEffect(eSE_SCENECARD_POS ePos)
    {
        // 左向きに合わせる
        if (ePos == eSE_SCENECARD_POS.RIGHT)
        {
            // Negating x flips the bubble to face the other way, which relies on the prefab's
            // starting scale being unflipped.
            SprBubble.transform.localScale = new Vector3(-SprBubble.transform.localScale.x, SprBubble.transform.localScale.y, SprBubble.transform.localScale.z);
        }
        else
        {
            // Other positions assign the same scale again, leaving it unchanged.
            SprBubble.transform.localScale = new Vector3(SprBubble.transform.localScale.x, SprBubble.transform.localScale.y, SprBubble.transform.localScale.z);
        }

        // 中央だったらちょっとだけ位置調整
        if (ePos == eSE_SCENECARD_POS.CENTER)
        {
			transform.localPosition += Vector3.right * 180;
        }
    }

    void EndAlphaListTween(CListTween listtween)
    {
        Destroy(gameObject);
    }
}
