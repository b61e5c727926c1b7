/*
 * Plays stages by reopening a scene through World.Open, which resets the engine, save and random
 * seed, then advancing simulated time with Engine.Run or single Engine.Frame steps and asserting
 * on what the scene holds. Checks count objects by tag or clone name, read WallSizeController
 * sizes and positions, or capture Debug.Log output through World.Logged. Each test opens its own
 * world first, and the order and length of its Run calls set the moments each assertion samples.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
    /// <summary>
    /// Recounted on every read, so each use sees the enemies alive at that moment.
    /// </summary>
    static int Enemies => GameObject.FindGameObjectsWithTag("Enemy").Length;

    [Theory]
    [InlineData("PhaseLv1_001", 7)]
    [InlineData("PhaseLv2_001", 9)]
    public void WavePhasesSpawnOnScheduleRefillAnEmptyFieldAndRestoreThePlayerAtTheEnd(string stage, int firstWave)
    {
        World.Open("Game", stage);
        Engine.Run(5.2f);
        Assert.Equal(firstWave, Enemies);

        // Hurting every HurtTrigger with 999 empties the field, so the next run checks that a new
        // wave refills it.
        foreach (GameObject hurt in GameObject.FindGameObjectsWithTag("HurtTrigger")) hurt.GetComponent<ObjectBase>().Hurt(999);
        Engine.Run(9f);
        Assert.True(Enemies >= 4);

        Player player = World.Player.GetComponent<Player>();
        GameBase game = World.Find<GameBase>("GameController");
        player.health = 4;
        game.StartGame();
        // Shortening the phase to 0.05 s makes it end inside the following 0.1 s run.
        game.PhaseTime = 0.05f;
        Engine.Run(0.1f);
        Assert.Equal(10, player.health);
        Assert.Equal(2, game.difficulty);
        Assert.Equal("Phase 2 - 1:00", World.Find<UI>("Canvas").Timer.text);
        Assert.Equal(0, Enemies);
    }

    [Fact]
    public void MiddleBossShrinksTheArenaThenSweepsWithOneGap()
    {
        World.Open("Game", "MiddleBossPhase001");
        // The player starts at (10, 8), outside the shrunken arena, so the shrink has to move it.
        World.Player.transform.position = new Vector3(10, 8);
        WallSizeController walls = World.Find<WallSizeController>("Walls");
        Engine.Run(2.2f);
        Assert.Equal(10, walls.wallSize.x, 0.01f);
        Assert.Equal(2, walls.wallSize.y, 0.01f);
        Assert.Equal(-5, walls.wallPostion.y, 0.01f);
        // The expected x works out to 5 - 0.5 - 0.5 = 4.
        Assert.Equal(5 - 0.5f - 0.5f, World.Player.transform.position.x, 0.01f);
        Assert.Equal(-5, World.Player.transform.position.y, 0.01f);
        Engine.Run(1.6f);
        Assert.Equal(4, World.Count("NormalBullet(Clone)"));
    }

    [Fact]
    public void MiddleBossNotesAllHeadIntoTheArena()
    {
        World.Open("Game", "MiddleBossPhase001");
        Engine.Run(43.7f);
        // Notes are found among Untagged objects by whether they carry a MusicNotesBullet.
        MusicNotesBullet[] notes = GameObject.FindGameObjectsWithTag("Untagged").Select(g => g.GetComponent<MusicNotesBullet>()).Where(n => n != null).ToArray();
        Assert.Equal(7, notes.Length);
        Assert.Contains(notes, n => n.transform.position.x < 0 && n.transform.position.y < 0);
        // A negative product on both axes means each note moves toward the origin; for example, a
        // note at x = 3 needs a negative speed.x.
        Assert.All(notes, n => Assert.True(n.speed.x * n.transform.position.x < 0 && n.speed.y * n.transform.position.y < 0));
    }

    [Fact]
    public void BossTimelinesReshapeTheWallsAndFire()
    {
        World.Open("Game", "BossEnemy");
        Engine.Run(4f);
        Assert.Equal(10, World.Find<WallSizeController>("Walls").wallSize.x, 0.01f);
        Assert.True(World.Count("NormalBullet(Clone)") > 0);

        // Reopening resets the engine, so the first boss's bullets and walls do not carry into
        // this scene.
        World.Open("Game", "BossEnemy2");
        Engine.Run(1.2f);
        Transform line = GameObject.Find("NormalDamageLine(Clone)").transform;
        // The left and right halves together span 12 - 2.5 = 9.5.
        Assert.Equal(12 - 2.5f, line.Find("LineL").localScale.x + line.Find("LineR").localScale.x, 0.01f);
        float y = line.position.y;
        Engine.Run(0.2f);
        Assert.True(line.position.y < y);
        // Starting at 0, this minimum can only move if some beam's start width drops below 0.
        float narrowest = 0;
        // 72 * 60 = 4320 single frames, so every beam alive on any frame has its width sampled.
        for (int i = 0; i < 72 * 60; i++)
        {
            Engine.Frame();
            foreach (GameObject beam in GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == "NotGasterBraster(Clone)"))
                narrowest = System.Math.Min(narrowest, beam.GetComponent<LineRenderer>().startWidth);
        }
        Assert.True(World.Count("NotGasterBraster(Clone)") >= 5);
        // Its beams take the prefab's bold, so none narrows below a width of 0.
        Assert.Equal(0, narrowest);
    }

    [Fact]
    public void WallsDeformToAPlaceAndSizeAndBackToTheDefault()
    {
        World.Open("Game");
        WallSizeController walls = World.Find<WallSizeController>("Walls");
        walls.StartCoroutine(walls.Deformation(new Vector2(3, 2), new Vector2(10, 6), 0.5f));
        Engine.Run(0.6f);
        // Deforming to centre (3, 2) and size (10, 6) puts the walls at half a size from the
        // centre: top (3, 2 + 3), right (3 + 5, 2), bottom (3, 2 - 3), left (3 - 5, 2).
        Assert.Equal(new Vector2(3, 5), (Vector2)walls.walls[0].transform.position);
        Assert.Equal(new Vector2(8, 2), (Vector2)walls.walls[1].transform.position);
        Assert.Equal(new Vector2(3, -1), (Vector2)walls.walls[2].transform.position);
        Assert.Equal(new Vector2(-2, 2), (Vector2)walls.walls[3].transform.position);
        Assert.Equal(10, walls.wallSize.x, 0.01f);
        Assert.Equal(6, walls.wallSize.y, 0.01f);

        walls.Default(0.5f);
        Engine.Run(0.6f);
        Assert.Equal(39.9f, walls.wallSize.x, 0.01f);
        Assert.Equal(24.5f, walls.wallSize.y, 0.01f);
        // The right wall sits at half the default width: 39.9 / 2 = 19.95.
        Assert.Equal(19.95f, walls.walls[1].transform.position.x, 0.01f);
    }

    [Fact]
    public void DemoLogsASecondApartAndFadesToItsColours()
    {
        Assert.Contains("a", World.Logged(() => World.Open("Game", "DEMO")));
        World.Find<GameBase>("GameController").StartGame();
        // "i" must appear only between 0.9 s and 1.1 s after StartGame.
        Assert.DoesNotContain("i", World.Logged(() => Engine.Run(0.9f)));
        Assert.Contains("i", World.Logged(() => Engine.Run(0.2f)));
        // Hue 180°, saturation 16 % and value 100 %: a pale cyan light.
        Color light = GameObject.Find("WorldLight").GetComponent<UnityEngine.Rendering.Universal.Light2D>().color;
        // At hue 180 and value 1, red is 1 - 0.16 = 0.84 while green and blue stay at 1.
        Assert.Equal(0.84f, light.r, 0.01f);
        Assert.Equal(1, light.b, 0.01f);
    }

    [Fact]
    public void FpsAverageIsSixtyAtSixtyFramesASecond()
    {
        World.Open("Game", "FpsAverageFInder");
        // Only the last average line counts, and invariant culture makes the decimal point parse
        // the same under any locale.
        string last = World.Logged(() => Engine.Run(0.1f)).Last(l => l.StartsWith("Fps Avarage is "));
        Assert.Equal(60, float.Parse(last.Substring("Fps Avarage is ".Length), System.Globalization.CultureInfo.InvariantCulture), 0.01f);
    }

    [Fact]
    public void LineSpriteSpansFromToAsThickAsItsStroke()
    {
        World.Open("Game", "LineBuilder");
        Bounds bounds = World.Find<SpriteRenderer>("LineBuilder").sprite.bounds;
        Assert.Equal(10, bounds.size.x, 0.01f);
        Assert.Equal(0.2f, bounds.size.y, 0.01f);
    }

    [Fact]
    public void AspectKeeperLetterboxesAndPillarboxes()
    {
        World.Open("Menu");
        Screen.width = 1024;
        Screen.height = 768;
        Engine.Frame();
        // These values fit a 16:9 view: 4:3 divided by 16:9 is 0.75, leaving (1 - 0.75) / 2 =
        // 0.125 above and below.
        Assert.Equal(0.75f, Camera.main.rect.height, 0.001f);
        Assert.Equal(0.125f, Camera.main.rect.y, 0.001f);
        Screen.width = 2560;
        Screen.height = 1080;
        Engine.Frame();
        // At 2560x1080, or 64:27, 16:9 divided by 64:27 is again 0.75, so the bars move to the
        // sides at 0.125 each.
        Assert.Equal(0.75f, Camera.main.rect.width, 0.001f);
        Assert.Equal(0.125f, Camera.main.rect.x, 0.001f);
    }
}
