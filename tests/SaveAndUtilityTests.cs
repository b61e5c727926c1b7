/*
 * Check that SaveManager saves, loads and unlocks correctly in a fresh temporary folder, and that
 * Utility.RandomIndex follows its weights under a fixed seed.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveAndUtilityTests
{
    [Fact]
    public void SaveLoadsBackWholeAndUnlockPutsTheNewSkillFirst()
    {
        // A new temporary folder gives this test a save of its own, apart from other tests.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        var manager = new SaveManager();
        // SaveData takes cash and skill items, and each SkillItem holds a kind, an enabled flag
        // and a level, which the tuple check reads back.
        manager.Save(new SaveData(12.5f, new[]
        {
            new SkillItem(SkillFactory.SkillKind.BombDash, 1, 2),
            new SkillItem(SkillFactory.SkillKind.NotGasterBraster, 0, 3)
        }));
        SaveData save = manager.Load();
        Assert.Equal(12.5f, save.cash);
        Assert.Equal(new[] { (SkillFactory.SkillKind.BombDash, 1, 2), (SkillFactory.SkillKind.NotGasterBraster, 0, 3) },
            save.skillData.Select(s => (s.skillName, s.enabled, s.strengthenLevel)));

        // UnLock changes the stored save: the new kind comes first with enabled 1 and level 0, the
        // earlier items follow in order, and cash stays 12.5.
        manager.UnLock(SkillFactory.SkillKind.ShotFanBullet, 1);
        save = manager.Load();
        Assert.Equal(12.5f, save.cash);
        Assert.Equal(new[] { SkillFactory.SkillKind.ShotFanBullet, SkillFactory.SkillKind.BombDash, SkillFactory.SkillKind.NotGasterBraster },
            save.skillData.Select(s => s.skillName));
        Assert.Equal((1, 0), (save.skillData[0].enabled, save.skillData[0].strengthenLevel));
    }

    [Fact]
    public void RandomIndexFollowsTheWeightsAndGivesMinusOneForNone()
    {
        UnityEngine.Random.InitState(3);
        // Weights 1 and 3 give index 0 one chance in 4, about 1000 of 4000 draws. When every
        // weight is 0, -1 comes back.
        int zeros = Enumerable.Range(0, 4000).Count(_ => Utility.RandomIndex(1, 3) == 0);
        Assert.InRange(zeros, 900, 1100);
        Assert.Equal(-1, Utility.RandomIndex(0, 0));
    }
}
