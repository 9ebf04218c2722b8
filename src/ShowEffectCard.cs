/*
 * Renders the revealed card inside the reveal effect and animates its rarity stars. Setting
 * CardInfo fills in the name, cost, frame and background, and starts an asset-bundle load of the
 * card image. SetRarityStar then reveals the stars one by one through ShowStar, with each star's
 * scale tween starting the next, plus sound and camera shake. After the last star it sets
 * RarityStarEnd on the ShowEffect and starts StartStarGlow, a glow that passes along the stars and
 * loops back to the first.
 */
using System.Collections;
using UnityEngine;

public class ShowEffectCard : MonoBehaviour
{
	public UILabel m_NameLabel;

	public GameObject m_RarityStarObj;

	public UILabel m_CostLabel;

	public UITexture m_ImgTexture;

	public UISprite m_FrameTexture;

	public UISprite m_SprBG;

	public UISprite m_CostBarSpr;

	public GameObject m_RareEffLayerObj;

	public GameObject m_RareEffLayerPlayerObj;

	public GameObject m_RareEffLayerManagerObj;

	public CCameraShakeLocal m_CameraL;

	public ShowEffect m_Effect;

	private InvenCard m_CardInfo;

	/// <summary>
	/// Guards Start so its setup runs once, whether Unity or RenderCard calls it first.
	/// </summary>
	private bool m_bStarted;

	private float m_WidthPerStar;

	/// <summary>
	/// Index of the star most recently revealed: -1 before the first, then bumped by each ShowStar
	/// step.
	/// </summary>
	private int showingStar = -1;

	public InvenCard CardInfo
	{
		get
		{
			return m_CardInfo;
		}
		set
		{
			m_CardInfo = value;
			RenderCard();
		}
	}

	private void Start()
	{
		if (!m_bStarted)
		{
			m_bStarted = true;
			// Spacing per star; SetRarityStar shifts the row left by this times (count - 1).
			m_WidthPerStar = 42f;
			UISpriteAnimationInstant[] componentsInChildren = m_RarityStarObj.GetComponentsInChildren<UISpriteAnimationInstant>(true);
			foreach (UISpriteAnimationInstant uISpriteAnimationInstant in componentsInChildren)
			{
				UISpriteAnimationInstant thisAni = uISpriteAnimationInstant;
				// Each star animation restarts itself 0.5 s after finishing; thisAni gives each
				// delegate its own animation rather than the loop variable.
				uISpriteAnimationInstant.OnFinished = delegate
				{
					thisAni.Invoke("Reset", 0.5f);
				};
			}
			Clear();
		}
	}

	public void Clear()
	{
		m_ImgTexture.gameObject.SetActive(false);
		m_NameLabel.text = string.Empty;
		SetRarityStar(0, 0);
		m_CostLabel.text = string.Empty;
		if (m_RareEffLayerObj != null)
		{
			m_RareEffLayerObj.SetActive(false);
			m_RareEffLayerPlayerObj.SetActive(false);
			m_RareEffLayerManagerObj.SetActive(false);
		}
	}

	private void SetRarityStar(int cnt, int evolStep)
	{
		// Resets the count, hides every star and gives each Bg the sprite for evolStep before any
		// star is shown.
		showingStar = -1;
		string fullSizeCardStarSprName = Singleton<ResourceManager>.Instance.GetFullSizeCardStarSprName(evolStep);
		Transform transform = m_RarityStarObj.transform;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			child.Find("Bg").GetComponent<UISprite>().spriteName = fullSizeCardStarSprName;
			child.gameObject.SetActive(false);
		}
		if (cnt > 0)
		{
			Vector3 localPosition = transform.localPosition;
			// For example, 3 stars at 42 wide put the row at x = -84.
			localPosition.x = -1f * m_WidthPerStar * (float)(cnt - 1);
			transform.localPosition = localPosition;
			StartCoroutine(ShowStar(cnt));
		}
	}

	/// <summary>
	/// Waits 0.2 s and reveals star showingStar. A non-last star's scale end starts the next
	/// ShowStar, while the last one sets RarityStarEnd and starts the glow. More than 4 stars
	/// selects the special sound and shake.
	/// </summary>
	private IEnumerator ShowStar(int rarity)
	{
		yield return new WaitForSeconds(0.2f);
		showingStar++;
		if (showingStar >= rarity)
		{
			yield break;
		}
		bool IsSpecialRarity = rarity > 4;
		// Stars are children named by index from 0, so there must be at least rarity such
		// children.
		GameObject star = m_RarityStarObj.transform.Find(showingStar.ToString()).gameObject;
		TweenScale sc = star.GetComponent<TweenScale>();
		if (showingStar == rarity - 1)
		{
			sc.onFinished = delegate
			{
				CSoundManager.Instance.PlaySound((!IsSpecialRarity) ? "snd_show_effect_normal_starfall" : "snd_show_effect_special_starfall", true);
				m_Effect.RarityStarEnd = true;
				StartStarGlow();
			};
		}
		else
		{
			sc.onFinished = delegate
			{
				CSoundManager.Instance.PlaySound((!IsSpecialRarity) ? "snd_show_effect_normal_starfall" : "snd_show_effect_special_starfall", true);
				StartCoroutine(ShowStar(rarity));
			};
		}
		sc.Reset();
		sc.Play(true);
		if (showingStar == 0)
		{
			// The first star shakes once, strongly for special rarity, and each shake's end shakes
			// again mildly while stars remain to fall.
			m_CameraL.SetEndCameraShakeAction(delegate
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
		TweenAlpha al = star.transform.Find("Bg").gameObject.GetComponent<TweenAlpha>();
		al.Reset();
		al.Play(true);
		star.SetActive(true);
		yield return null;
	}

	private void StartStarGlow()
	{
		GameObject gameObject = null;
		UISpriteAnimationInstant stAni = null;
		// Links the end of star i's glow to restarting star i+1's, and the last star's end back to
		// star 0, so the glow cycles; stAni starts it at star 0.
		for (int i = 0; i <= showingStar; i++)
		{
			gameObject = m_RarityStarObj.transform.Find(i.ToString()).Find("Eff").gameObject;
			UISpriteAnimationInstant component = gameObject.GetComponent<UISpriteAnimationInstant>();
			if (i == 0)
			{
				stAni = component;
			}
			if (i != showingStar)
			{
				GameObject nextEff = m_RarityStarObj.transform.Find((i + 1).ToString()).Find("Eff").gameObject;
				component.OnFinished = delegate
				{
					nextEff.GetComponent<UISpriteAnimationInstant>().Reset();
				};
			}
			else
			{
				component.OnFinished = delegate
				{
					stAni.Reset();
				};
			}
			gameObject.SetActive(true);
		}
		stAni.Reset();
	}

	private void RenderCard()
	{
		// A null card clears the display instead of rendering it.
		if (CardInfo == null)
		{
			Clear();
			return;
		}
		// Rendering can come before Unity calls Start, so Start runs here to set up the star
		// spacing and handlers.
		if (!m_bStarted)
		{
			Start();
		}
		bool flag = CardInfo.CharInfo.Ch_Position.IsManager();
		// Managers show no cost or cost bar, and the same flag selects manager frames and
		// backgrounds.
		if (flag)
		{
			m_CostLabel.text = string.Empty;
			m_CostBarSpr.gameObject.SetActive(false);
		}
		else
		{
			m_CostLabel.text = CardInfo.CharInfo.Ch_Cost.ToString();
			m_CostBarSpr.gameObject.SetActive(true);
		}
		m_ImgTexture.gameObject.SetActive(true);
		// The image object is active but its texture stays disabled until Close re-enables it,
		// while the bundle load fills it.
		m_ImgTexture.enabled = false;
		Character character = SingletonBehaviour<DBManager>.Instance.GetCharacter(CardInfo.ID);
		string cardImageCSName = Singleton<ResourceManager>.Instance.GetCardImageCSName(character);
		SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(m_ImgTexture.gameObject, cardImageCSName, typeof(UITexture));
		m_NameLabel.text = string.Format("[FEF26D][{0}][-] {1}", string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_level"), CardInfo.Lv), SingletonBehaviour<DBManager>.Instance.GetText(CardInfo.CharInfo.Ch_Name_ID_Symbol));
		// Special cards show their base value with evolution step 0; other cards use their total
		// value and current evolution step.
		if (CardInfo.CharInfo.Ch_Sorttype_Enum == eChSortType.SPECIAL_CARD)
		{
			SetRarityStar(CardInfo.CharInfo.Ch_Value, 0);
		}
		else
		{
			SetRarityStar(CardInfo.TotalValue, CardInfo.CharInfo.GetCurEvolStep());
		}
		m_FrameTexture.spriteName = Singleton<ResourceManager>.Instance.GetCharCardFrameImgSprName(CardInfo.CharInfo.Ch_Element, CardInfo.CharInfo.Ch_Value, flag);
		if (m_RareEffLayerObj != null)
		{
			m_RareEffLayerObj.SetActive(false);
			m_RareEffLayerPlayerObj.SetActive(false);
			m_RareEffLayerManagerObj.SetActive(false);
		}
		m_SprBG.spriteName = Singleton<ResourceManager>.Instance.GetCardFrameBackSpriteName(CardInfo.CharInfo.Ch_Element, CardInfo.CharInfo.Ch_Value, flag);
	}

	private void OnDisable()
	{
		if (m_RareEffLayerObj != null)
		{
			m_RareEffLayerObj.SetActive(false);
			m_RareEffLayerPlayerObj.SetActive(false);
			m_RareEffLayerManagerObj.SetActive(false);
		}
	}

	public void Close()
	{
		m_ImgTexture.enabled = true;
	}
}
