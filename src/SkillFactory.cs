using System.Collections.Generic;
using UnityEngine;

public class SkillFactory
{
    /// <summary>
    /// none is 0 and the rest follow the save's skillData order, read as skillData[(int)skill - 1].
    /// </summary>
    public enum SkillKind
    {
        none,
        NormalDash,
        BombDash,
        ShotTrackingBullet,
        ShotSteaightBullet,
        ShotMagic1Bullet,
        ShotFanBullet,
        NotGasterBraster,
        DualNotGasterBraster
    }

    // Shared by every factory, so a level raised through one Create is seen by the next.
    private static readonly Dictionary<SkillKind, Skill> skills = new Dictionary<SkillKind, Skill>();

    public Skill Create(SkillKind kind)
    {
        if (!skills.ContainsKey(kind))
        {
            // Level is the saved strengthenLevel + 1, as when a skill is equipped.
            skills[kind] = new Skill
            {
                _Skill = kind,
                Params = new float[] { new SaveManager().Load().skillData[(int)kind - 1].strengthenLevel + 1f }
            };
        }
        return skills[kind];
    }
}
