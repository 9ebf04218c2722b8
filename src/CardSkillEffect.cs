/*
 * Two floating popups shown over a battle card when a skill effect lands. CardSkillEffectHP shows
 * a value with an icon and rises by tween; CardSkillEffectNotHP shows the skill's name over a
 * sprite animation. SetEffect needs to run before Start, because Start's coroutine reads m_Index
 * at once and waits Index × 0.5 seconds before showing the popup. Indexes 0, 1 and 2 therefore
 * appear at 0, 0.5 and 1 second. When its animation ends, each popup removes itself from its
 * card's list and destroys its own GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 스킬의 효과 테스트 스크립트
public class CardSkillEffectHP : MonoBehaviour
{
    private const float c_fInterval = 0.5f;

    public Transform m_Parent;
    public Transform m_ParentInc;
    public Transform m_ParentDec;

    public TweenPosition m_TwPos;

    private int m_Index;
    private BattleCard m_OwnCard;

    void Start()
    {
        m_Parent.gameObject.SetActive(false);
        StartCoroutine(ShowCoroutine());
    }
    
    public void SetEffect(BattleCard BattleOwnCard, int Index, eSKEFFECT type, float value)
    {
        m_OwnCard = BattleOwnCard;
        m_Index = Index;

        // The buff check picks which of the two child groups is shown and filled; the other is
        // hidden.
        bool IsBuff = BattleSkillManager.Instance.IsSkillEffectBuff(type);
        m_ParentInc.gameObject.SetActive(IsBuff);
        m_ParentDec.gameObject.SetActive(!IsBuff);
        
        Transform Parent = IsBuff ? m_ParentInc : m_ParentDec;

        // 수치	            UILabel LabelValue - 서버에서 받아온 대미지 or 힐량
        Parent.Find("LabelValue").GetComponent<UILabel>().text = BattleSkillManager.Instance.GetEffectValue(type, value);
        // 힐 화살표증가표시, 상태이상 체크 아이콘           UISprite SprType 
        Parent.Find("SprType").GetComponent<UISprite>().spriteName = BattleSkillManager.Instance.GetEffectTypeSpriteName(type);
        Singleton<ResourceManager>.Instance.SetSpriteOriginScale(Parent.Find("SprType").GetComponent<UISprite>());

        // The z offset -(3 + Index) differs per popup. Index 2, for example, tweens from (0, 0,
        // -5) to (0, 50, -5), rising 50 units.
        m_TwPos.from = Vector3.back * (3 + m_Index);
        m_TwPos.to = Vector3.up * 50f + Vector3.back * (3 + m_Index);
    }

    IEnumerator ShowCoroutine()
    {
        yield return new WaitForSeconds(m_Index * c_fInterval);

        m_Parent.gameObject.SetActive(true);

        // Cleanup depends on this alpha tween finishing; until it does, the popup stays in its
        // card's list.
        m_Parent.GetComponent<TweenAlphaGroup>().onFinished = EndTwAlphaGroup;
    }

    private void EndTwAlphaGroup(UITweener tween)
    {
        // m_OwnCard is null if SetEffect was never called; removal from the list is then skipped,
        // but the object is still destroyed.
        if (m_OwnCard != null)
        {
            m_OwnCard.CardSkillEffectHPList.Remove(this);
        }

        Destroy(gameObject);
    }
}

// 스킬의 효과 테스트 스크립트
public class CardSkillEffectNotHP : MonoBehaviour
{
    private const float c_fInterval = 0.5f;

    private eSKEFFECT m_type;

    public Transform m_Parent;
    public Transform m_ParentBuff;
    public Transform m_ParentDeBuff;

    private int m_Index;
    private BattleCard m_OwnCard;
    public int m_SkillId { get; set; }

    void Start()
    {
        m_Parent.gameObject.SetActive(false);
        StartCoroutine(ShowCoroutine());        
    }

    public void SetEffect(BattleCard BattleOwnCard, int Index, eSKEFFECT type, int SkillId)
    {
        m_OwnCard = BattleOwnCard;
        m_Index = Index;
        m_type = type;
        m_SkillId = SkillId;

        bool IsBuff = BattleSkillManager.Instance.IsSkillEffectBuff(m_type);
        m_ParentBuff.gameObject.SetActive(IsBuff);
        m_ParentDeBuff.gameObject.SetActive(!IsBuff);

        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(m_SkillId);

        Transform Parent = IsBuff ? m_ParentBuff : m_ParentDeBuff;

        // The name label starts hidden. PauseSprAnim, registered with the sprite animation below,
        // shows it again, and EndSprAnim destroys the popup.
        Parent.Find("LabelValue").GetComponent<UILabel>().gameObject.SetActive(false);

        string labelTextTmp = SingletonBehaviour<DBManager>.Instance.GetText(skill.Sk_na_id_Symbol);
        Parent.Find("LabelValue").GetComponent<UILabel>().text = UIUtil.GetRemoveEncode(labelTextTmp);

        Parent.Find("ImgBack").GetComponent<UIPauseSpriteAnimation>().Reset();
        Parent.Find("ImgBack").GetComponent<UIPauseSpriteAnimation>().SetActionLastIndex(EndSprAnim, PauseSprAnim); 
    }

    IEnumerator ShowCoroutine()
    {
        yield return new WaitForSeconds(m_Index * c_fInterval);

        m_Parent.gameObject.SetActive(true);        
    }

    // 종료는 SprAnim 끝날때.
    private void EndSprAnim()
    {
        if (m_OwnCard != null)
        {
            m_OwnCard.CardSkillEffectNotHPList.Remove(this);
        }

        Destroy(gameObject);
    }

    // 액션 중간에는 스킬 이름을 활성화해준다.
    private void PauseSprAnim()
    {
        // Repeats the buff check from m_type so the label is shown in the same group that
        // SetEffect filled.
        bool IsBuff = BattleSkillManager.Instance.IsSkillEffectBuff(m_type);

        Transform Parent = IsBuff ? m_ParentBuff : m_ParentDeBuff;

        Parent.Find("LabelValue").GetComponent<UILabel>().gameObject.SetActive(true);
    }
}
