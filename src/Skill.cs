using UnityEngine;

/// <summary>
/// One skill slot: its kind and its parameters, Params[0] being the level.
/// </summary>
public class Skill
{
    public SkillFactory.SkillKind _Skill;
    public float[] Params;
}
