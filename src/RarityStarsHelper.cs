/*
 * Stores a requested rarity value and evolution step, so SetValue calls made before the stars
 * exist still apply. In Start, if no stars object is attached, it loads one from Resources,
 * parents it under this object and applies the stored values. When BackGroundObj is set, the stars
 * are scaled and placed from it, and a RarityStarsSubHelper on the background makes the stars
 * follow its active state.
 */
using UnityEngine;

public class RarityStarsHelper : MonoBehaviour {
    public RarityStarsBehaviour m_Stars;

    int m_Value;
    int m_EvolStep;
    public void SetValue(int value, int evolStep = 0)
    {
        m_Value = value;
        m_EvolStep = evolStep;
        if(m_Stars != null)
        {
            m_Stars.SetValue(value, evolStep);
        } 
    }

    public GameObject BackGroundObj {get;set;}
    public RarityStarsBehaviour Stars
    {
        get
        {
            return m_Stars;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (m_Stars == null)
        {
            // The render-texture prefab is chosen when this object's layer is RENDER_CHARACTER.
            var starsObj = GameObject.Instantiate(Resources.Load(gameObject.layer == (int)eLAYER.RENDER_CHARACTER ? "Prefab/RarityStarsForRenderTexture" : "Prefab/RarityStars")) as GameObject;
            starsObj.name = "RarityStars";
            Transform t = starsObj.transform;
            t.parent = gameObject.transform;
            Transform target = (BackGroundObj == null) ? null : BackGroundObj.transform;
            if (target != null)
            {
                var scale = target.localScale;
                // Scale is the background's x and y divided by 104, so a background at scale 104
                // gives stars at scale 1.
                t.localScale = new Vector3(scale.x/104.0f, scale.y/104.0f, 1); 
                if(target.parent == this.transform)
                {
                    var pos = target.localPosition;
                    // The stars take the background's position with z lowered by 0.01.
                    t.localPosition = new Vector3(pos.x, pos.y, pos.z - 0.01f);
                }
                else
                {
                    t.localPosition = new Vector3(0, 0, -0.01f);                
                }

                // A sub helper is added only once per background.
                if(BackGroundObj.GetComponent<RarityStarsSubHelper>() == null)
                {
                    var starsSubHelper = BackGroundObj.AddComponent<RarityStarsSubHelper>();
                    starsSubHelper.RarityStarsObj = starsObj;
                }
            }
            else
            {
                t.localScale = Vector3.one;
                t.localPosition = new Vector3(0, 0, -0.01f);
            }

            m_Stars = t.GetComponent<RarityStarsBehaviour>();
            m_Stars.SetValue(m_Value, m_EvolStep);


            if (BackGroundObj != null)
            {
                UIWidget tempWidget = BackGroundObj.GetComponent<UIWidget>();
                if (tempWidget != null)
                {
                    // The background widget's alpha is applied first; a TweenAlphaGroup on this
                    // object overrides it and then refreshes its widget list with the stars now
                    // attached.
                    m_Stars.Alpha = tempWidget.alpha;
                }
            }
            TweenAlphaGroup tempTweenGroup = gameObject.GetComponent<TweenAlphaGroup>();
            if (tempTweenGroup != null)
            {
                m_Stars.Alpha = tempTweenGroup.alpha;
                tempTweenGroup.RefreshWidgetList();
            }
        }
    }
}
