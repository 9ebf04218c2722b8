
//Skill과 관련된 Effect 만 관련됨.
public class SKCardRoundTickEffect : SKCardEffect
{
    //This Effect Owner(CardSkill) :Card
    public Card OwnCard;
    //This RT Effect Class
    public SK_RT_Eff_Base Skill_RT_Effect;

    /// <summary>
    /// Resolves the effect class by the enum member's name, so each eRTSKEFFECT member needs an
    /// SK_RT_Eff_Base subclass with exactly that name.
    /// </summary>
    public void CreateRTEffect( Card EffectCard, eRTSKEFFECT eSkEffect )
    {
        OwnCard = EffectCard;
        Skill_RT_Effect = (SK_RT_Eff_Base)System.Activator.CreateInstance( System.Type.GetType( eSkEffect.ToString() ) );
    }

    /// <summary>
    /// Returns false when any condition in the list fails; the effect then does not run.
    /// </summary>
    public bool ExecuteRTEffect()
    {
        //조건 체크(Condition)
        if (!IsValidConditionList())
        {
            return false;
        }

        // EffectValue is passed through unchanged to the effect class.
        Skill_RT_Effect.ExecuteEffect( OwnCard, EffectValue );

        return true;
    }
}
