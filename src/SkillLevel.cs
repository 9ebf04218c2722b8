/// <summary>
/// Pairs a Skill with a level number as one value.
/// </summary>
public struct SkillLevel
{
    public int      Level;
    public Skill    SkillData;

    public SkillLevel(int lv, Skill sk)
    {
        Level = lv;
        SkillData = sk;
    }
}
