/*
 * Plays the skill-use popup for a manager card. Open sets the image and skill bar and starts the
 * in tweens. When the main object's in tween finishes, the out tweens start, and when the main out
 * tween finishes, the popup hides. After hiding, a scouter (CT) character can go on to a skill
 * gacha or a spirit stone reward.
 */
using UnityEngine;

public class ManagerUseSkillPopup : MonoBehaviour {

    public UITexture m_CharacterImg;
    public SkillBarInfoPopup m_SkillBarInfoPopup;
    public GameObject m_MainObj;
    public GameObject m_BottomObj;

    private bool m_IsInit = false;
    private int m_CharID;

    /// <summary>
    /// Index 0 holds the main object's tween and index 1 the bottom object's.
    /// </summary>
    private TweenPosition[] m_InTweens = new TweenPosition[2];
    private TweenPosition[] m_OutTweens = new TweenPosition[2];
	
	void OnEnable()
	{
		AppBackButtonManager.Instance.AddObject(this);
	}

	void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject(this);
	}
	
	void Awake ()
	{
        Init();
	}

    void Init()
    {
        if (m_IsInit)
            return;

        // Each object needs at least two TweenPosition components: the first is used as the in
        // tween and the second as the out tween.
        TweenPosition[] arrTP = m_MainObj.GetComponents<TweenPosition>();
        m_InTweens[0] = arrTP[0];
        m_OutTweens[0] = arrTP[1];
        arrTP = m_BottomObj.GetComponents<TweenPosition>();
        m_InTweens[1] = arrTP[0];
        m_OutTweens[1] = arrTP[1];

        // Only the main object's tweens get callbacks, so the bottom tweens never drive the
        // sequence.
        m_InTweens[0].onFinished = (tween) =>
        {
            StartOutTween();
        };

        m_OutTweens[0].onFinished = (tween) =>
        {
            OnFinishOutTween();
        };

        m_IsInit = true;
    }


    void StartOutTween()
    {
        foreach (TweenPosition tw in m_OutTweens)
        {
            tw.Play(true);
            tw.Reset();
        }

        CSoundManager.Instance.PlayCharActionSound(m_CharID);
    }

    void OnFinishOutTween()
    {
        gameObject.SetActive(false);

        //카드 스킬로 뽑기 해주기
        Character chInfo = SingletonBehaviour<DBManager>.Instance.GetCharacter(m_CharID);
        // Only scouter characters lead on to a reward; all others just close.
        if (chInfo == null || chInfo.Ch_Position != eChPosition.CT)
            return;

        // A pending GachaBySkill message takes priority over a spirit stone reward.
        if(Singleton<MsgOverScenesManager>.Instance.HasMsg("GachaBySkill"))
        {
            SubSceneManager.Instance.LoadSubScene(eSUBSCENE.GACHA, MenuMain.instance.AnchorTrans, null, MenuMain.instance.MainSceneRootTrans.gameObject);
        }
        else if (ManagementMain.Instance != null && ManagementMain.Instance.SpiritStoneProduceID != 0)
        {
            SpiritStone stone = new SpiritStone(0, ManagementMain.Instance.SpiritStoneProduceID, 1, false);

            ManagementMain.Instance.StartStoneAni(()=>{
                MsgBoxManager.Instance.MsgBoxReward.OpenSpiritStoneReward(stone, "ui_item_manage_skill");
            });

            // Set back to 0 so the same stone is not granted again the next time a scouter popup
            // closes.
            ManagementMain.Instance.SpiritStoneProduceID = 0;
        }
    }

    public void Open(int charID, int charLv, int skID, int skLv)
    {
        m_CharID = charID;

        Init();

        foreach (TweenPosition tw in m_OutTweens)
        {
            // Out tweens stay disabled until the in tween finishes and StartOutTween plays them.
            tw.enabled = false;
        }

        foreach (TweenPosition tw in m_InTweens)
        {
            tw.Play(true);
            tw.Reset();
        }

        gameObject.SetActive(true);
        
        Character chInfo = SingletonBehaviour<DBManager>.Instance.GetCharacter(charID);
        string imgPath = Singleton<ResourceManager>.Instance.GetCardImageCSName(chInfo);
        SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(m_CharacterImg.gameObject, imgPath, typeof(UITexture));

        m_SkillBarInfoPopup.SetSkillInfoPopup(skID, charLv, skLv);
    }

    public void AppBackButtonClick()
    {
    }
}
