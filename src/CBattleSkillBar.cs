/*
 * Fills a card's skill bar with the name of the card's main skill and its trigger chance as a
 * whole percent. Awake caches the two labels under the BattleSkillBar child, so SetBattleSkillBar
 * needs Awake to have run first. A null card, or a skill the database lookup returns as null,
 * blanks both labels.
 */
using UnityEngine;

// 스킬 발동바
// 카드에 붙어있는 스킬 발동바.
public class CBattleSkillBar : MonoBehaviour 
{
    // 평소에 줄어드는 애니 옮길떄쓰는 시간.
    const float NormalMoveTime = 0.1f;
    // 클래스 멤버변수들.
    private Transform m_transform;

    // 카드 정보
    public BattleCard BattleCardInfo;
    private UILabel LabelSkillName;
    private UILabel LabelPercent;

    void Awake()
    {
        m_transform = transform;

        // 스킬 이름, 발동 확률용 UILabel
        Transform SkillBar = m_transform.Find("BattleSkillBar");
        LabelSkillName = SkillBar.Find("LabelSkillName").GetComponent<UILabel>();
        LabelPercent = SkillBar.Find("LabelPercent").GetComponent<UILabel>();
    }

    // Use this for initialization
	void Start () 
    {
    }	

    // ui초기화랑 기타등등..
    public void SetBattleSkillBar(BattleCard CardInfo)
    {
        BattleCardInfo = CardInfo;

        Skill SkInfo = null;
       
        if (BattleCardInfo == null)
            SkInfo = null;
        else
            SkInfo = SingletonBehaviour<DBManager>.Instance.GetSkill((int)BattleCardInfo.m_CardInfo.data.CharInfo.Skill_Main_ID);

        if (SkInfo == null)
        {
            LabelSkillName.text = string.Empty;
            LabelPercent.text = string.Empty;
        }
        else
        {
            LabelSkillName.text = SingletonBehaviour<DBManager>.Instance.GetText(SkInfo.Sk_na_id);

            // 발동 확률
            float fRatio = BattleSkillManager.Instance.GetSkillProbability(CardInfo.m_CardInfo, SkInfo) * 100f;
            // The probability is scaled by 100 and cast to int, which drops the fraction: 0.257
            // becomes 25.7 and is shown as "25%".
            LabelPercent.text = (int)fRatio + "%";
        }
    }        
}
