/*
 * Assigning a stone makes the object visible and draws its icon, an element-tinted rune, and the
 * rarity element icon and label, then reveals the rarity stars one at a time. The stars are
 * children of m_RarityStars named by index, and the shared showingStar counter tracks the current
 * one. When a star's scale tween finishes, it starts the next ShowStar pass. The first star starts
 * the camera shake. The last star sets m_Effect.RarityStarEnd and begins a glow chain in which
 * each star's Eff animation restarts the next, and the last restarts the first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowEffectStone : MonoBehaviour {

    public UISprite m_StoneSpr;
    public UISprite m_RuneSpr;
    public GameObject m_RarityStars;
    public GameObject m_RarityElementObj;
    private float m_WidthPerStar = 20.25f;
    public CCameraShakeLocal m_CameraL;
    public ShowEffect m_Effect;

    private bool m_bStarted = false;

    private SpiritStone m_StoneInfo;
    public SpiritStone StoneInfo
    {
        get { return m_StoneInfo; }
        set
        {
            m_StoneInfo = value;

            // A null stone hides the object and skips Render, so Render reads StoneInfo.ItemInfo
            // without a null check.
            gameObject.SetActive(value != null);

            if (value != null)
            {
                Render();
            }
        }
    }

	// Use this for initialization
	void Start () {

        // The flag keeps the callbacks below from being assigned twice.
        if (m_bStarted)
            return;

        m_bStarted = true;

        m_WidthPerStar = 20.25f;

        // Passing true includes inactive children, so glow animations that start hidden are hooked
        // too. Each rewinds itself half a second after finishing, and the local copy binds each
        // callback to its own animation.
        var aniList = m_RarityStars.GetComponentsInChildren<UISpriteAnimationInstant>( true );
        foreach( UISpriteAnimationInstant ani in aniList )
        {
            var thisAni = ani;

            ani.OnFinished = () =>
            {
                thisAni.Invoke("Reset", 0.5f);
            };
        }
	}

    /// <summary>
    /// Static, so GetRuneColor fills the element colour table once and every instance shares it.
    /// </summary>
    private static Dictionary<eChElement, Color> m_RuneColorDic = new Dictionary<eChElement, Color>();
    // 초기화
    void Render()
    {

        // 마석 이미지
        m_StoneSpr.spriteName = StoneInfo.ItemInfo.It_Icon_image;

        // 룬 이미지
        string runFormat = StoneInfo.ItemInfo.It_Icon_word_Name;

        // Only a null rune name hides the rune; an empty one still shows the sprite.
        m_RuneSpr.gameObject.SetActive(runFormat != null);

        if (runFormat != null)
        {
            m_RuneSpr.spriteName = runFormat;
            m_RuneSpr.color = GetRuneColor(StoneInfo.ItemInfo.It_Element);
        }

        // 레어도 마크, 문구
        if (null != m_RarityElementObj)
        {
            m_RarityElementObj.transform.Find("ElementIcon").GetComponent<UISprite>().spriteName = Singleton<ResourceManager>.Instance.GetElementIconSprName(StoneInfo.ItemInfo.It_Element);
            m_RarityElementObj.transform.FindChild("RarityLabel").GetComponent<UILabel>().text = (DBManager.Instance.GetText(StoneInfo.ItemInfo.RarityTxtID));
        }

        // 별 채우기
        SetRarityStar(StoneInfo.ItemInfo.It_Value);
    }
    Color GetRuneColor(eChElement element)
    {
        // Filled lazily on the first call. An element outside these five makes the indexer below
        // throw KeyNotFoundException.
        if (m_RuneColorDic.Count == 0)
        {
            m_RuneColorDic.Add(eChElement.fire, new Color(1.0f, 0.0f ,0.0f));
            m_RuneColorDic.Add(eChElement.wind, new Color(0.72156864f, 1.0f, 0.1254902f));
            m_RuneColorDic.Add(eChElement.electric, new Color(0.12156863f, 0.8235294f, 1.0f));
            m_RuneColorDic.Add(eChElement.light, new Color(1.0f, 0.7294118f, 0.0f));
            m_RuneColorDic.Add(eChElement.darkness, new Color(0.75686276f, 0.1764706f, 1.0f));
        }

        return m_RuneColorDic[element];
    }

    //레어도만큼 별 채우기
    void SetRarityStar(int rarity)
    {
        if (null == m_RarityStars)
            return;

        // Starts at -1 so the first ShowStar pass increments it to star 0.
        showingStar = -1;

        Transform t = m_RarityStars.transform;

        foreach (Transform c in t)
        {
            c.gameObject.SetActive(false);
        }

        if (rarity > 0)
        {
            // 별의 위치 재정렬
            Vector3 pos = t.localPosition;
            // Moves the star row left by one star width for each star beyond the first; rarity 3
            // gives x = -20.25 * 2 = -40.5.
            pos.x = -1.0f * m_WidthPerStar * (rarity - 1);
            t.localPosition = pos;

            StartCoroutine(ShowStar(rarity));
        }

    }

    private int showingStar = -1;
    /// <summary>
    /// Each pass waits 0.2 seconds, advances showingStar and reveals that star. Only the star's
    /// scale tween callback starts the next pass, so stars appear strictly in sequence. Rarity
    /// above 4 picks the special sound and the special first shake.
    /// </summary>
    IEnumerator ShowStar(int rarity)
    {
        yield return new WaitForSeconds(0.2f);

        showingStar++;

        if (showingStar >= rarity)
        {
            yield break;
        }

        bool IsSpecialRarity = rarity > 4;

        var star = m_RarityStars.transform.Find(showingStar.ToString()).gameObject;

        TweenScale sc = star.GetComponent<TweenScale>();

        if (showingStar == rarity - 1)
        {
            sc.onFinished = (tw) =>
                {
                    CSoundManager.Instance.PlaySound(IsSpecialRarity ? "snd_show_effect_special_starfall" : "snd_show_effect_normal_starfall", true);
                    m_Effect.RarityStarEnd = true;
                    StartStarGlow();
                };
        }
        else
        {
            sc.onFinished = (tw) =>
                {
                    CSoundManager.Instance.PlaySound(IsSpecialRarity ? "snd_show_effect_special_starfall" : "snd_show_effect_normal_starfall", true);
                    StartCoroutine(ShowStar(rarity));
                };
        }

        sc.Reset();
        sc.Play(true);

        if (showingStar == 0)
        {
            // After each shake ends, a plain shake starts again while stars are still pending, so
            // the camera keeps shaking until the last star has begun.
            m_CameraL.SetEndCameraShakeAction(() =>
                {
                    if (showingStar < rarity - 1)
                    {
                        m_CameraL.enabled = true;
                        m_CameraL.Shake(false);
                    }
                });

            m_CameraL.enabled = true;
            m_CameraL.Shake(IsSpecialRarity);
        }

        //background
        TweenAlpha al = star.transform.Find("Bg").gameObject.GetComponent<TweenAlpha>();
        al.Reset();
        al.Play(true);

        star.SetActive(true);

        yield return null;
    }

    private void StartStarGlow()
    {
        GameObject gl = null;
        UISpriteAnimationInstant stAni = null;
        // Covers stars 0 through showingStar. When this runs from the last tween callback,
        // showingStar is the index of the last revealed star.
        for (int i = 0; i <= showingStar; ++i)
        {

            gl = m_RarityStars.transform.Find(i.ToString()).Find("Eff").gameObject;
            UISpriteAnimationInstant glAni = gl.GetComponent<UISpriteAnimationInstant>();

            if (i == 0)
            {
                stAni = glAni;
            }

            if (i != showingStar)
            {
                var nextEff = m_RarityStars.transform.Find((i + 1).ToString()).Find("Eff").gameObject;

                glAni.OnFinished = () =>
                {
                    nextEff.GetComponent<UISpriteAnimationInstant>().Reset();
                };

            }
            else
            {
                glAni.OnFinished = () =>
                {
                    stAni.Reset();
                };
            }

            gl.SetActive(true);
        }

        // Starts the chain at star 0. Each finish resets the next star's Eff animation and the
        // last resets star 0, so the glow cycles.
        stAni.Reset();
    }
}
