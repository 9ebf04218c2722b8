/*
 * Shows one chat notice and places a divider line below it, spaced by the label's height, unless
 * it is the last notice. The object destroys itself when disabled.
 */
using UnityEngine;

public class ChatNoticeLine : MonoBehaviour
{
    public UILabel m_Notice;
    public GameObject m_NoticeLine;

    public void SetData(string txt, bool last = false)
    {
        m_Notice.text = txt;        
        
        if( !last )
        {
            // 20 units per rounded relative line height; for example, a label 2 high gives add 40
            // and puts the line at y -55.
            float add = Mathf.Round(m_Notice.relativeSize.y) * 20;
            float localY = -15 - add;
            Vector3 pos = m_NoticeLine.transform.localPosition;
            pos.y = localY;
            m_NoticeLine.transform.localPosition = pos;
            m_NoticeLine.SetActive(true);
        }
        else
        {
            m_NoticeLine.SetActive(false);
        }

        // The collider is added after the text is set, so it covers the filled label.
        NGUITools.AddWidgetCollider(gameObject);
    }

    void OnDisable()
    {
        // Disabling the row destroys it, so rows don't survive the chat view closing.
        Destroy(gameObject);
    }

}
