/// <summary>
/// Holds one skill activation condition and its value.
/// </summary>
public class SkConditionInfo
{
    /// <summary>
    /// 条件(Skill_Condition)
    /// </summary>
    public int Sk_condition { get; set; }

    /// <summary>
    /// 条件値(Skill_Condition)
    /// </summary>
    public int Sk_condition_value { get; set; }
}
