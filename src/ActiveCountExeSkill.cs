/*
 * Holds five settable integers for one skill entry and has no behavior or validation.
 */
using UnityEngine;

public class ActiveCountExeSkill
{
    public int     SkillId { get; set; }
    public int     SkillCount { get; set; }
    public int     SkillLevel { get; set; }
    public int     CreateTime { get; set; }
    public int     LiveATB { get; set; }
}
