/*
 * Exercise the player: key movement and its limit, the three-click sword combo, every skill kind
 * once SetSkills has taken the slots, and the magic bullets. Each test opens the Game scene, stops
 * any enemy with movespeed 0, aims with World.MouseAt and acts through Engine presses, holds and
 * clicks.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void KeysMoveThePlayerAndTheSwordComboHurtsAnEnemyBesideIt()
    {
        World.Open("Game");
        Transform player = World.Player.transform;
        Engine.Hold(KeyCode.D, 0.5f);
        // Half a second of D gives 4 units, so 8 units a second. The four holds trace a square
        // back to the start at the origin.
        Assert.Equal(4, player.position.x, 0.01f);
        Engine.Hold(KeyCode.W, 0.5f);
        Assert.Equal(4, player.position.y, 0.01f);
        Engine.Hold(KeyCode.A, 0.5f);
        Engine.Hold(KeyCode.S, 0.5f);
        Assert.Equal(0, player.position.magnitude, 0.01f);

        GameObject enemy = World.Enemy("BodyAttackEnemy", 0, 2).gameObject;
        enemy.GetComponent<TestEnemy>().movespeed = 0;
        ObjectBase body = enemy.GetComponentInChildren<ObjectBase>();
        World.MouseAt(0, 5);
        // Each click with 0.3 seconds after it takes 0.5 off the body, leaving 2.5, then 2, then
        // 1.5. A second later every sword is gone.
        Engine.Click();
        Engine.Run(0.3f);
        Assert.Equal(2.5f, body.health);
        Engine.Click();
        Engine.Run(0.3f);
        Assert.Equal(2f, body.health);
        Engine.Click();
        Engine.Run(0.3f);
        Assert.Equal(1.5f, body.health);
        Engine.Run(1f);
        Assert.Equal(0, World.Count("Sword(Clone)"));

        Engine.Hold(KeyCode.D, 3.5f);
        // 3.5 seconds at that speed would be 28 units, but x stops at 18.95, the limit EnemyTests
        // finds for an enemy.
        Assert.Equal(19.95f - 0.5f - 0.5f, player.position.x, 0.01f);
    }

    [Fact]
    public void EachSkillKindHurtsAnEnemyAtTheAimOnceSetSkillsHasRun()
    {
        // What each kind makes at level 2, counted that long after the key.
        var kinds = new (SkillFactory.SkillKind kind, string shot, int count, float after)[]
        {
            (SkillFactory.SkillKind.NormalDash, "NormalBullet(Clone)", 0, 0.2f),
            (SkillFactory.SkillKind.BombDash, "NormalBullet(Clone)", 12, 0.2f),
            (SkillFactory.SkillKind.ShotTrackingBullet, "TrackingBullet(Clone)", 2, 0),
            (SkillFactory.SkillKind.ShotSteaightBullet, "NormalBullet(Clone)", 2, 0.1f),
            (SkillFactory.SkillKind.ShotMagic1Bullet, "NormalBullet(Clone)", 2, 0.1f),
            (SkillFactory.SkillKind.ShotFanBullet, "NormalBullet(Clone)", 5, 0),
            (SkillFactory.SkillKind.NotGasterBraster, "NotGasterBraster(Clone)", 1, 0),
            (SkillFactory.SkillKind.DualNotGasterBraster, "NotGasterBraster(Clone)", 2, 0),
        };
        // Each row gives what a kind makes at level 2, how many should exist, and how long after
        // the key to count them.
        foreach (var (kind, shot, count, after) in kinds)
        {
            World.Open("Game");
            PlayerController controller = World.Player.GetComponent<PlayerController>();
            // Setting the slot's kind alone does nothing: before SetSkills the key makes no shot
            // and health stays 100.
            controller.Skills[1]._Skill = kind;
            // The table's counts rely on this level reaching the skill that SetSkills later puts
            // in the slot.
            new SkillFactory().Create(kind).Params[0] = 2;
            GameObject enemy = World.Enemy("BodyAttackEnemy", 2.5f, 0).gameObject;
            enemy.GetComponent<TestEnemy>().movespeed = 0;
            ObjectBase body = enemy.GetComponentInChildren<ObjectBase>();
            body.health = 100;
            World.MouseAt(2.5f, 0);
            Engine.Press(KeyCode.Alpha2);
            Engine.Run(0.3f);
            Assert.Equal(0, World.Count(shot));
            Assert.Equal(100, body.health);

            controller.SetSkills();
            Engine.Press(KeyCode.Alpha2);
            Engine.Run(after);
            Assert.Equal(count, World.Count(shot));
            bool dash = kind == SkillFactory.SkillKind.NormalDash || kind == SkillFactory.SkillKind.BombDash;
            // Dashes carry the player 6 units toward the aim at (2.5, 0); the other kinds leave it
            // at the origin.
            Assert.Equal(dash ? 6 : 0, World.Player.transform.position.x, 0.01f);
            Engine.Run(1.5f);
            // The kind's name labels the failing row.
            Assert.True(body.health < 100, kind.ToString());
        }
    }

    [Fact]
    public void MagicBulletsWeaveAcrossTheAimAndHitAnEnemyFarAlongIt()
    {
        World.Open("Game");
        PlayerController controller = World.Player.GetComponent<PlayerController>();
        controller.Skills[0]._Skill = SkillFactory.SkillKind.ShotMagic1Bullet;
        controller.SetSkills();
        TestEnemy enemy = World.Enemy("BodyAttackEnemy", 8, 0);
        enemy.movespeed = 0;
        ObjectBase body = enemy.GetComponentInChildren<ObjectBase>();
        body.health = 100;
        World.MouseAt(8, 0);
        Engine.Press(KeyCode.Alpha1);
        Engine.Run(1.5f);
        // From 8 units away the magic bullets cost the body exactly one health within 1.5 seconds.
        Assert.Equal(99, body.health);
    }
}
