/*
 * Draws a rarity value as star sprites. Values below five use small stars; five and up use one big
 * star plus small stars. It can also play an alpha tween over one star. Alpha sets a single value
 * on every UIWidget beneath the object, including inactive children.
 */
using UnityEngine;
using System.Collections.Generic;

public class RarityStarsBehaviour : MonoBehaviour
{
    public List<UISprite> m_Stars;
    public UISprite m_BigStar;
    public TweenAlpha m_StarEff;
    /// <summary>
    /// Filled on the first Alpha access and never rebuilt, so widgets added later are not included.
    /// </summary>
    private List<UIWidget> m_Widgets;

    private void ConstructWidgetList()
    {
        m_Widgets = new List<UIWidget>(GetComponentsInChildren<UIWidget>(true));
    }

    public float Alpha
    {
        get
        {
            if (m_Widgets == null)
            {
                ConstructWidgetList();
            }
            // The getter reports the first widget's alpha and needs at least one widget.
            return m_Widgets[0].alpha;
        }
        set
        {
            if (m_Widgets == null)
            {
                ConstructWidgetList();
            }
            foreach (UIWidget item in m_Widgets)
            {
                item.alpha = value;
            }
        }
    }

    public void SetValue(int value, int evolStep = 0)
    {
        string sprName = Singleton<ResourceManager>.Instance.GetThumbnailStarSprName(false, evolStep);
        // Below 5, the first value slots are shown; value 3 shows indices 0 to 2.
        if (value < 5)
        {
            m_BigStar.gameObject.SetActive(false);
            for (int i = 0; i < m_Stars.Count; i++)
            {
                m_Stars[i].spriteName = sprName;
                m_Stars[i].gameObject.SetActive(i < value);
            }
        }
        else
        {
            m_BigStar.spriteName = Singleton<ResourceManager>.Instance.GetThumbnailStarSprName(true, evolStep);
            m_BigStar.gameObject.SetActive(true);
            // From 5, the big star replaces slot 0 and slots 1 to value − 5 are shown, so value 7
            // shows the big star and slots 1 and 2.
            m_Stars[0].gameObject.SetActive(false);
            for (int i = 1; i < m_Stars.Count; i++)
            {
                m_Stars[i].spriteName = sprName;
                m_Stars[i].gameObject.SetActive(i < value - 5 + 1);
            }
        }
        
        // Setting a value always stops and hides any running effect.
        StopEff();
    }

    public void StartEff(int idx)
    {
        if (m_StarEff == null || m_Stars.Count <= idx)
        {
            return;
        }

        UISprite star = null;
        // Index 4 targets the big star. The effect copies the star's sprite, scale, position and
        // depth, hides the real star, and plays the tween from the start.
        if (idx == 4)
        {
            star = m_BigStar;
        }
        else
        {
            star = m_Stars[idx];
        }
        
        m_StarEff.GetComponent<UISprite>().spriteName = star.spriteName;
        m_StarEff.transform.localScale = star.transform.localScale;
        m_StarEff.transform.localPosition = star.transform.localPosition;
        star.gameObject.SetActive(false);
        m_StarEff.gameObject.SetActive(true);
        m_StarEff.GetComponent<UISprite>().depth = star.depth;
        m_StarEff.Play(true);
        m_StarEff.Reset();
    }
    public void StopEff()
    {
        if (m_StarEff != null)
        {
            m_StarEff.enabled = false;
            m_StarEff.alpha = 0;
            m_StarEff.gameObject.SetActive(false);
        }
    }
}
