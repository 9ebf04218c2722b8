
/// <summary>
/// Plain data holder pairing an effect type with its target, effect, owner and card.
/// </summary>
public class SkillEffect
{
    public eSKEFFECT eEffectType;
    public SK_Tar_Base Target;
    public SK_Eff_Base Effect;
    public int SkillIndex;
    public User Owner;
    public Card OwnCard;
    public int LivedTime;
}
