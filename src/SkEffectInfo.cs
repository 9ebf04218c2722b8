/// <summary>
/// Holds one skill effect with its base value and the growth values that scale it.
/// </summary>
public class SkEffectInfo
{
    /// <summary>
    /// 効果(Skill_Effect)
    /// </summary>
    public int Sk_Effect { get; set; }

    /// <summary>
    /// 効果度(Skill_Effect_value)
    /// </summary>
    public float Sk_Effect_Value { get; set; }

    /// <summary>
    /// 成長値(Skill_Effect_value_Growth)
    /// </summary>
    public float Sk_Level_Growth { get; set; }


    /// <summary>
    /// 効果度成長値(Skill_Card_value_Growth)
    /// </summary>
    public float Sk_Card_Growth { get; set; }
}
