using UnityEngine;

/// <summary>
/// Plays a card's skill banner. The banner slides in along TwPos0, then TwPos1, then TwPos2, and
/// then hides itself. Each tween's onFinished callback starts the next one, so the legs always run
/// in that order.
/// </summary>
public class CBattleSkill : MonoBehaviour
{
    // Plus딜레이 타임
    private const float c_fPlusDelay = 0.3f;
    // TweenPos
    public TweenPosition TwPos0;
    /// <summary>
    /// The three tweens are chained in index order through their onFinished callbacks. Only TwPos0
    /// is enabled directly, by SetCardMove.
    /// </summary>
    public TweenPosition TwPos1;
    public TweenPosition TwPos2;

    /// <summary>
    /// This tween starts together with TwPos1, once TwPos0 finishes. It runs alongside the banner
    /// rather than after it.
    /// </summary>
    public TweenPosition TwPosCharacterMove;


    public Card SkillCard;
    public int SkillIndex;
   
    // 트랜스폼
    private Transform m_transform;

    /// <summary>
    /// This is the time from the start of the show until the banner has fully left. It is derived
    /// from the inspector tween timings, so changing any tween's delay or duration changes it too.
    /// </summary>
    public float CardMoveTotalTime;
    /// <summary>
    /// Every child under this transform is destroyed when the banner finishes, so it should only
    /// parent temporary speech bubbles.
    /// </summary>
    public Transform m_BubbleParent;//캐릭터 말풍선 부모.
    void Awake() { 
        // The total below is computed once, in Awake. Timings changed on the tweens at runtime are
        // not reflected in it.
        m_transform = transform;
        // 카드가 나오는 시간을 계산한다.
        CardMoveTotalTime = TwPos0.delay + TwPos0.duration + TwPos1.delay +
                            TwPos1.duration + TwPos2.delay + TwPos2.duration + c_fPlusDelay;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Skill Show Effect (Step 1)
    public void SetBattleSkillEffect()
    {
        // The object is activated first so the tweens and texture load can run on it.
        // EndCenterToRight deactivates it again at the end.
        gameObject.SetActive(true);

        // 스킬 얻어오기
        Skill skillInfo = SingletonBehaviour<DBManager>.Instance.GetSkill(SkillIndex);

        // 이미지 불러오기
        ShowTexture(skillInfo);
        // 스킬 이름 불러오기
        SetInfo(skillInfo);
        // 배경 색깔 불러오기
        ShowElementBG();

        // TweenPosition 초기화 하고
        InitTweenPosition();
        // 카드 움직임 세팅해주고
        SetCardMove();
    }

    // Image Set
    private void ShowTexture(Skill SkillInfo)
    {       
        // 이미지 Disable
        UITexture TexCard = m_transform.Find("PanelTexture").Find("Texture").GetComponent<UITexture>();
        // The texture is hidden until the asset bundle load fills it in, so stale art from a
        // previous card never shows.
        TexCard.enabled = false;

        // PlayTexture 이미지 이름 가져오기.
        string sTextureName = Singleton<ResourceManager>.Instance.GetCardImageCSName(SkillCard.data.CharInfo);

        // The image comes from SkillCard's character info, not from SkillIndex.
        SingletonBehaviour<AssetBundleManager>.Instance.
            ExecutePlayTextureAssetLoad(TexCard.gameObject, sTextureName, typeof(UITexture), eASSETSHADER.NONE);    
    }

    // Skill Name Set
    private void SetInfo(Skill SkillInfo)
    {
        // The label text is taken from the card's main skill id rather than from the Skill
        // argument passed in.
        Skill skillInfo = SingletonBehaviour<DBManager>.Instance.GetSkill(
                                (int)SkillCard.data.CharInfo.Skill_Main_ID);
        UILabel LabelName = m_transform.Find("LabelName").GetComponent<UILabel>();
        LabelName.text = SingletonBehaviour<DBManager>.Instance.GetText(skillInfo.Sk_na_id_Symbol);
    }

    // Back Ground Change
    private void ShowElementBG()
    {
        // There are five element backgrounds, Element0 to Element4. Element values start at 1, so
        // Ch_Element 3 maps to Element2. Exactly one background is shown when Ch_Element is in the
        // range 1 to 5, and none when it is outside that range.
        for (int i = 0; i < 5; ++i)
        {
            GameObject BG = m_transform.Find(string.Format("Element{0}", i)).gameObject;
            UILabel LabelSkill = m_transform.Find("LabelName").GetComponent<UILabel>();
            
            // For example, Ch_Element 1 gives iElement 0.
            int iElement = (int)SkillCard.data.CharInfo.Ch_Element - 1;
                       
            // 배경 화면 속성 세팅(화, 수, 지, 풍, 명 색 변환)
            if (iElement == i)
            {             
                Color ElementCol = Singleton<ResourceManager>.Instance.GetElementColor(SkillCard.data.CharInfo.Ch_Element);
                LabelSkill.color = ElementCol;

                BG.SetActive(true);

                // The element sound plays at most once, because only the matching index reaches
                // this branch.
                CSoundManager.Instance.PlaySkillElementSound(SkillCard.data.CharInfo.Ch_Element);
            }
            else
            {
                BG.SetActive(false);
            }            
        }
    }


    // InitTweenPosition
    private void InitTweenPosition()
    {
        // All tweens are reset before playing, so a repeated show starts from the from position
        // instead of where the last run ended.
        TwPos0.Reset();
        TwPos1.Reset();
        TwPos2.Reset();
        TwPosCharacterMove.Reset();
    }

    // Card Move
    private void SetCardMove()
    {
        // Enabling only the first leg starts the chain. The other legs are enabled from the
        // callbacks.
        TwPos0.enabled = true;
        TwPos0.onFinished = EndLeftToCenter;
    }

    // TwPos0있는 곳으로 이동이 끝나면
    private void EndLeftToCenter(UITweener Tween)
    {
        // The finished tween is disabled so it does not sit enabled after its leg is done.
        Tween.enabled = false;//종료.

        // 캐릭터도 앞쪽감.
        TwPosCharacterMove.enabled = true;
        // This disables the character tween when it ends. It does not drive the banner chain.
        TwPosCharacterMove.onFinished = EndCharacterMove;             

        // TwPos1로 이동.
        TwPos1.enabled = true;
        // The next leg is attached here, so TwPos1 only ever starts after TwPos0 ends.
        TwPos1.onFinished = EndCenterToCenter;      
    }

    private void EndCharacterMove(UITweener tween)
    {
        tween.enabled = false;//종료.
    }

    // TwPos1로 이동이 끝나면
    private void EndCenterToCenter(UITweener tween)
    {
        tween.enabled = false;
        // TwPos2로 이동.        
        TwPos2.enabled = true;       
        // This is the last leg. Its end tears down the bubbles and hides the banner.
        TwPos2.onFinished = EndCenterToRight;

    }

    // TwPos2로 이동이 끝나면 우측으로 이동하며 Deactivate
    private void EndCenterToRight(UITweener Tween)
    {
        // Bubbles are destroyed before the object is deactivated, so the next show starts with an
        // empty parent.
        Tween.enabled = false;

        // m_BubbleParent에 모든 말풍선 메모리 삭제
        foreach(Transform trans in m_BubbleParent)
            Destroy(trans.gameObject);

        // 설정 완료
        gameObject.SetActive(false);

    }
}
