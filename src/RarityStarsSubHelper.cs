/*
 * Mirrors this object's active state onto the linked stars object: assigning the link copies
 * activeSelf at once, and later enable and disable events switch the stars on and off.
 */
using UnityEngine;

public class RarityStarsSubHelper : MonoBehaviour {
    public GameObject m_RarityStarsObj;
    public GameObject RarityStarsObj
    {
        get
        {
            return m_RarityStarsObj;
        }
        set
        {
            m_RarityStarsObj = value;
            if (m_RarityStarsObj != null)
            {
                m_RarityStarsObj.SetActive(this.gameObject.activeSelf);
            }
        }
    }

    void OnEnable()
    {
        if (RarityStarsObj != null)
        {
            RarityStarsObj.SetActive(true);
        }
    }

    void OnDisable()
    {
        if (RarityStarsObj != null)
        {
            RarityStarsObj.SetActive(false);
        }
    }
}
