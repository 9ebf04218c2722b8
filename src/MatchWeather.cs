/*
 * Shows a match weather widget made of an icon sprite, a name label, one effect object per weather
 * and a tinted background. SetWeather and SetWeatherImmunity run the same steps and both store the
 * enum in m_Weather. SetWeather finds the name through the weather's skill record, while
 * SetWeatherImmunity takes the name from the caller and always shows the label. The weather's
 * integer value is both the icon sprite suffix and the index into arEffectList. SetWeatherEffAlpha
 * then pulses the LabelEff child of the matching effect object.
 */
using UnityEngine;

/// <summary>
/// 매치 날씨 표시
/// </summary>
public class MatchWeather : MonoBehaviour
{
    /// <summary>
    /// 날씨 아이콘
    /// </summary>
    public UISprite SprIcon;

    /// <summary>
    /// 날씨 이름
    /// </summary>
    public UILabel LabelName;

    /// <summary>
    /// 날씨 효과 부모
    /// </summary>
    public Transform ParentEffect;

    /// <summary>
    /// 배경 부모
    /// </summary>
    public Transform ParentBG;

    /// <summary>
    /// 배경 몸체
    /// </summary>
    public UISprite SprBGBody;

    /// <summary>
    /// 날씨별 효과 오브젝트
    /// </summary>
    public GameObject[] arEffectList = new GameObject[6];

    /// <summary>
    /// 현재 날씨
    /// </summary>
    public eWEATHER m_Weather { get; set; }


    /// <summary>
    /// 날씨 설정
    /// </summary>
    public void SetWeather(eWEATHER eWeather, bool bShowName = true, bool bShowEff = true, bool bShowBG = true)
    {
        m_Weather = eWeather;
        int weatherIndex = (int)m_Weather;

        // The enum's integer value becomes the sprite suffix; for example, value 3 selects
        // weatherCon_3.
        SprIcon.spriteName = string.Format("weatherCon_{0}", weatherIndex);

        // The name is found in two steps: the weather maps to a skill id, and that skill gives the
        // text symbol that is localized on the next line.
        Skill skill = DBManager.Instance.GetSkill(MatchManager.Instance.GetWeatherSkillId(eWeather));
        LabelName.text = DBManager.Instance.GetText(skill.Sk_na_id_Symbol);
        LabelName.effectColor = ResourceManager.Instance.GetWeatherColor(eWeather);
        LabelName.gameObject.SetActive(bShowName);

        // Every child of ParentEffect is hidden first, which clears effects left on by an earlier
        // call before this weather's effect is set.
        foreach (Transform effect in ParentEffect)
        {
            effect.gameObject.SetActive(false);
        }

        // The enum value must be a valid index into arEffectList, which the initializer sizes to
        // six; bShowEff decides whether the chosen effect is shown.
        arEffectList[weatherIndex].SetActive(bShowEff);

        ParentBG.gameObject.SetActive(bShowBG);
        // The tint is applied even when bShowBG has just hidden the background.
        SprBGBody.color = ResourceManager.Instance.GetWeatherColor(eWeather);
    }

    /// <summary>
    /// 날씨 면역 설정
    /// </summary>
    public void SetWeatherImmunity(eWEATHER eWeatherImmunity, string strName, bool bShowEff = false, bool bShowBG = false)
    {
        m_Weather = eWeatherImmunity;
        int weatherIndex = (int)m_Weather;

        SprIcon.spriteName = string.Format("weatherCon_{0}", weatherIndex);

        LabelName.text = strName;
        LabelName.effectColor = ResourceManager.Instance.GetWeatherColor(eWeatherImmunity);
        LabelName.gameObject.SetActive(true);

        foreach (Transform effect in ParentEffect)
        {
            effect.gameObject.SetActive(false);
        }

        arEffectList[weatherIndex].SetActive(bShowEff);

        ParentBG.gameObject.SetActive(bShowBG);
        SprBGBody.color = ResourceManager.Instance.GetWeatherColor(eWeatherImmunity);
    }

    /// <summary>
    /// 날씨 효과 문구 알파 반복
    /// </summary>
    public void SetWeatherEffAlpha(eWEATHER eWeather)
    {
        // NONE returns before the arEffectList lookup.
        if (eWeather == eWEATHER.NONE)
        {
            return;
        }

        GameObject labelEff = arEffectList[(int)eWeather].transform.Find("LabelEff").gameObject;

        // Begin starts a one-second fade to alpha 0. The fields set after it fix the range at 1 to
        // 0 with ease-in-out and ping-pong, so the label fades out and back in repeatedly.
        TweenAlpha tween = TweenAlpha.Begin(labelEff, 1f, 0f);
        tween.from = 1f;
        tween.to = 0f;
        tween.method = UITweener.Method.EaseInOut;
        tween.style = UITweener.Style.PingPong;
    }
}
