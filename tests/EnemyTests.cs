/*
 * Exercise enemy behaviour in the Game scene. Each test opens the scene with World.Open, places
 * enemies or shots with World.Enemy and World.Spawn, and advances the game with Engine.Run or
 * Engine.Frame. It then checks facing, distance, the position limit, body damage and death, damage
 * to the player, the spawner's particles, the generator's timing and a damage line's easing.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void EnemiesCloseInKeepTheirDistanceAndStayInsideTheWalls()
    {
        World.Open("Game");
        // PlayerTests brings the player back to magnitude 0 after symmetric moves, so it starts at
        // the origin and the enemy begins 8 units straight above it.
        Vector3 player = World.Player.transform.position;
        TestEnemy zako = World.Enemy("BodyAttackEnemy", 0, 8);
        Engine.Run(1.5f);
        Vector3 toPlayer = (player - zako.transform.position).normalized;
        // The dot product of up with the unit direction to the player is the cosine between them,
        // so above 0.95 means the enemy faces within about 18 degrees of the player.
        Assert.True(zako.transform.up.x * toPlayer.x + zako.transform.up.y * toPlayer.y > 0.95f);
        Assert.True(Vector2.Distance(zako.transform.position, player) < 8);
        Engine.Run(1.3f);
        // By 2.8 seconds the enemy is in its attacking state, and a second later its attack sound
        // is playing.
        Assert.Equal("attacking", zako.nowState);
        Engine.Run(1f);
        Assert.True(zako.attackAudio.isPlaying);

        TestEnemy keeper = World.Enemy("NotGasterBrasterEnemy", 0, -2);
        Assert.Equal("KeepDistanceMove", keeper.moveType);
        Engine.Run(0.5f);
        // Spawned 2 units below the player, the keep-distance enemy is more than 2.5 away within
        // half a second.
        Assert.True(Vector2.Distance(keeper.transform.position, player) > 2.5f);

        GameObject outside = World.Enemy("DanmakuEnemy", 25, 0).gameObject;
        Engine.Frame();
        // Spawned at x 25, the enemy is at 18.95 after a single frame, the same limit PlayerTests
        // finds for the player.
        Assert.Equal(19.95f - 0.5f - 0.5f, outside.transform.position.x, 0.01f);
    }

    [Fact]
    public void HitsCrackAnEnemyUntilItDiesAndScores()
    {
        World.Open("Game");
        GameObject enemy = World.Enemy("BodyAttackEnemy", 0, 8).gameObject;
        enemy.GetComponent<TestEnemy>().movespeed = 0;
        ObjectBase body = enemy.GetComponentInChildren<ObjectBase>();
        Engine.Frame();
        // One point takes health to 2, and the overlay shows crack0 as that exact sprite instance.
        body.Hurt(1);
        Assert.Equal(2, body.health);
        Assert.Same(body.crack0, body.crackObject.GetComponent<SpriteRenderer>().sprite);
        // A second hit straight after the first leaves health at 2.
        body.Hurt(1);
        Assert.Equal(2, body.health);

        Engine.Run(0.3f);
        // After 0.3 seconds hits count again, and the zero hit does not stop the one-point hit
        // after it from landing, leaving 1 and crack2.
        body.Hurt(0);
        body.Hurt(1);
        Assert.Equal(1, body.health);
        Assert.Same(body.crack2, body.crackObject.GetComponent<SpriteRenderer>().sprite);

        Engine.Run(0.3f);
        // Five points kill the body: one frame later the score is 100 and the enemy reads as null,
        // as a destroyed object does under Unity's ==.
        body.Hurt(5);
        Engine.Frame();
        Assert.Equal(100, World.Find<GameBase>("GameController").score);
        Assert.True(enemy == null);
    }

    [Fact]
    public void EnemyBulletsLinesBodiesAndBeamsHurtThePlayer()
    {
        World.Open("Game");
        Player player = World.Player.GetComponent<Player>();
        // Spawned at (0,3), turned 180 degrees and targeting the player, the bullet leaves the
        // player at 9 health within 1.5 seconds.
        World.Spawn("NormalBullet", 0, 3, 180).GetComponent<NormalBullet>().targetType = "Player";
        Engine.Run(1.5f);
        Assert.Equal(9, player.health);

        NormalDamageLine line = World.Spawn("NormalDamageLine", 0, 5).GetComponent<NormalDamageLine>();
        line.targetType = "Player";
        line.StartCoroutine(line.Mode01(-0.03f, 2.5f, 4, 12));
        Engine.Run(1f);
        Assert.Equal(8, player.health);

        // A BodyAttack enemy's charge through the player costs the damage of its body.
        World.Enemy("BodyAttackEnemy", 0, 5);
        Engine.Run(3f);
        Assert.Equal(7, player.health);

        // A beam reaches along its up alone: fired away from the player it leaves it unhurt.
        World.Spawn("NotGasterBraster", 0, 1).GetComponent<NotGasterBraster>().targetType = "Player";
        Engine.Run(1.3f);
        Assert.Equal(7, player.health);
        World.Spawn("NotGasterBraster", 0, -3).GetComponent<NotGasterBraster>().targetType = "Player";
        // The beam 3 units below points up at the player, yet it still leaves the player unhurt at
        // 0.9 seconds and has hurt it by 1.3, so its damage starts between those times.
        Engine.Run(0.9f);
        Assert.Equal(7, player.health);
        Engine.Run(0.4f);
        Assert.True(player.health < 7);
    }

    [Fact]
    public void SpawnerGathersItsParticlesThenLeavesTheEnemy()
    {
        World.Open("Game");
        EnemySpawner spawner = World.Spawn("EnemySpawner", 0, 5).GetComponent<EnemySpawner>();
        // Eleven particles exist before any frame runs, so the coroutine makes them before it
        // first yields.
        spawner.StartCoroutine(spawner.Spawn(Scenes.Prefabs["BodyAttackEnemy"], World.Player));
        Assert.Equal(11, World.Count("Particle(Clone)"));
        Engine.Run(0.5f);
        // The particles are found among untagged objects by name. At 0.5 seconds each is about 1.5
        // units from the spawner and scaled to 0.8–0.9.
        foreach (GameObject particle in GameObject.FindGameObjectsWithTag("Untagged"))
        {
            if (particle.name != "Particle(Clone)") continue;
            Assert.InRange(Vector2.Distance(particle.transform.position, new Vector2(0, 5)), 1.4f, 1.6f);
            Assert.InRange(particle.transform.localScale.x, 0.8f, 0.9f);
        }
        Engine.Run(0.6f);
        // By 1.1 seconds the particles and spawner are gone, and the enemy left behind targets the
        // player passed to Spawn.
        Assert.Equal(0, World.Count("Particle(Clone)"));
        Assert.True(spawner == null);
        GameObject enemy = GameObject.FindGameObjectsWithTag("Enemy")[0];
        Assert.Same(World.Player, enemy.GetComponent<TestEnemy>().targetPlayer);
    }

    [Fact]
    public void GeneratorMakesOneEnemyEachIntervalAimedAtItsPlayer()
    {
        World.Open("Game", "TestEnemyGenerator");
        // With TestEnemyGenerator, one enemy exists as soon as the scene opens and a second by 3
        // seconds.
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
        Engine.Run(3f);
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.Equal(2, enemies.Length);
        Assert.All(enemies, e => Assert.Same(World.Player, e.GetComponent<TestEnemy>().targetPlayer));
    }

    [Fact]
    public void DamageLineEasesDownAndBackUp()
    {
        World.Open("Game");
        NormalDamageLine line = World.Spawn("NormalDamageLine", 0, 15).GetComponent<NormalDamageLine>();
        line.StartCoroutine(line.Mode02(-0.08f, 3, 0, 12));
        // Placed at y 15, the line is at 10 at once and reaches 0 by 1.5 seconds and -10 by 3. It
        // then climbs a quarter of the 20-unit span, to -5 by 4.5, and is destroyed by 6.1.
        Assert.Equal(10, line.transform.position.y, 0.1f);
        Engine.Run(1.5f);
        Assert.Equal(0, line.transform.position.y, 0.3f);
        Engine.Run(1.5f);
        Assert.Equal(-10, line.transform.position.y, 0.1f);
        Engine.Run(1.5f);
        Assert.Equal(-10 + 20 * 0.25f, line.transform.position.y, 0.3f);
        Engine.Run(1.6f);
        Assert.True(line == null);
    }
}
