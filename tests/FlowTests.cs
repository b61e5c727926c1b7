/*
 * Exercise the game's flow: the menu's first save, its fades and single scene load, and the ring
 * the player stands in to begin a run. They also cover the shop that equips, raises and buys
 * skills with saved cash, phase timing, enemy waves and the environment's colour fade. Keys are
 * pressed or held through Engine, and each save is read back with a new SaveManager after the
 * action that should have stored it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FlowTests
{
    [Fact]
    public void MenuWritesFirstSaveFadesInAndLoadsGameOnce()
    {
        World.Open("Menu");
        Engine.Run(0.1f);
        // Within 0.1 seconds the menu has stored a first save with no cash and only the first and
        // fourth skills enabled.
        SaveData save = new SaveManager().Load();
        Assert.Equal(0f, save.cash);
        Assert.Equal(new[] { 1, 0, 0, 1, 0, 0, 0, 0 }, save.skillData.Select(s => s.enabled));
        // One fade exists on entry, and it is gone by 0.6 seconds.
        Assert.Equal(1, World.Count("Fade(Clone)"));
        Engine.Run(0.5f);
        Assert.Equal(0, World.Count("Fade(Clone)"));

        MenuScene menu = World.Find<MenuScene>("MenuScene");
        // The second click is ignored, so 1.2 seconds later only one fade exists.
        menu.OnClickStart();
        menu.OnClickStart();
        Engine.Run(1.2f);
        Assert.Equal(1, World.Count("Fade(Clone)"));
        // The scene is still Menu at 1.45 seconds and Game by 1.55, because LoadScene only records
        // the name and the swap happens at the end of a frame.
        Engine.Run(0.25f);
        Assert.Equal("Menu", Engine.SceneName);
        Engine.Run(0.1f);
        Assert.Equal("Game", Engine.SceneName);
        Assert.NotNull(World.Player);
    }

    [Fact]
    public void StandingInTheRingForTwoSecondsStartsTheGame()
    {
        World.Open("Game");
        GameBase game = World.Find<GameBase>("GameController");
        UI ui = World.Find<UI>("Canvas");
        ArcBuilder meter = World.Find<PlayerUI>("PlayerUI").cycleMeter;
        // Keys move the player 8 units a second (see PlayerTests), so 0.45 seconds of W carries it
        // 3.6 up. A further second fills the meter to 150–250 degrees.
        Engine.Hold(KeyCode.W, 0.45f);
        Engine.Run(1f);
        Assert.InRange(meter.endAngleDeg, 150, 250);
        // 0.3 seconds of S takes it 2.4 back down, out of the ring, and the meter drops to 0.
        Engine.Hold(KeyCode.S, 0.3f);
        Assert.Equal(0, meter.endAngleDeg);

        // Back in the ring, 1.9 seconds is not enough to start but 3.4 is. The start screen then
        // fades to 0, the in-game panel to 1, and the timer shows a full minute.
        Engine.Hold(KeyCode.W, 0.3f);
        Engine.Run(1.6f);
        Assert.False(game.startFlag);
        Assert.Equal(1, ui.SS.alpha);
        Engine.Run(1.5f);
        Assert.True(game.startFlag);
        Assert.Equal(0, ui.SS.alpha);
        Assert.Equal(1, ui.InGame.alpha);
        Assert.Equal("Phase 1 - 1:00", ui.Timer.text);
    }

    [Fact]
    public void ShopEquipsRaisesAndBuysSkillsWithSavedCash()
    {
        World.Open("Game", cash: 350);
        GameObject player = World.Player;
        PlayerController controller = player.GetComponent<PlayerController>();
        Transform items = GameObject.Find("Canvas/Start_Skill/Skills").transform;
        // Places the player one unit right of and one above a shop item's world position, where
        // Space and LeftShift act on that item.
        void Beside(int item) => player.transform.position = items.GetChild(item).position + new Vector3(1, 1);

        Beside(0);
        // Space equips item 0, NormalDash at level 1, into slot 0, and pressing it again empties
        // the slot.
        Engine.Press(KeyCode.Space);
        Assert.Equal(SkillFactory.SkillKind.NormalDash, controller.Skills[0]._Skill);
        Assert.Equal(1, controller.Skills[0].Params[0]);
        Engine.Press(KeyCode.Space);
        Assert.Equal(SkillFactory.SkillKind.none, controller.Skills[0]._Skill);

        // LeftShift buys a level for 100: 350 − 100 = 250 is stored, child 3 of the item shows,
        // and the cash label follows.
        Engine.Press(KeyCode.LeftShift);
        SaveData save = new SaveManager().Load();
        Assert.Equal(250, save.cash);
        Assert.Equal(1, save.skillData[0].strengthenLevel);
        Assert.True(items.GetChild(0).GetChild(3).gameObject.activeSelf);
        Assert.Equal("250", World.Find<UI>("Canvas").Cash.text);

        // Buying BombDash (200) keeps every saved level as it was.
        Beside(1);
        Engine.Press(KeyCode.LeftShift);
        save = new SaveManager().Load();
        Assert.Equal(50, save.cash);
        Assert.Equal(1, save.skillData[1].enabled);
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 0 }, save.skillData.Select(s => s.strengthenLevel));

        // 50 pays for neither a level of NormalDash (100) nor ShotTrackingBullet (300).
        Beside(0);
        // Neither refused purchase changes the stored cash, NormalDash's level or item 2's enabled
        // flag.
        Engine.Press(KeyCode.LeftShift);
        Beside(2);
        Engine.Press(KeyCode.LeftShift);
        save = new SaveManager().Load();
        Assert.Equal(50, save.cash);
        Assert.Equal(1, save.skillData[0].strengthenLevel);
        Assert.Equal(0, save.skillData[2].enabled);
        Assert.True(items.GetChild(0).GetComponent<AudioSource>().isPlaying);

        // Loaded again, the unlocked item hides its price (child 2) and shows its level mark.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
        Engine.Frame();
        Engine.Frame();
        Transform item = GameObject.Find("Canvas/Start_Skill/Skills").transform.GetChild(0);
        Assert.False(item.GetChild(2).gameObject.activeSelf);
        Assert.True(item.GetChild(3).gameObject.activeSelf);
    }

    [Fact]
    public void ALevelBoughtAfterEquippingIsTheLevelTheSlotFires()
    {
        World.Open("Game", cash: 500);
        GameObject player = World.Player;
        player.transform.position = GameObject.Find("Canvas/Start_Skill/Skills").transform.GetChild(3).position + new Vector3(1, 1);
        // Space equips item 3, and LeftShift then raises its level from the 500 cash. Alpha1 then
        // fires two NormalBullets, the count PlayerTests expects from ShotSteaightBullet at level
        // 2.
        Engine.Press(KeyCode.Space);
        Engine.Press(KeyCode.LeftShift);
        World.Find<GameBase>("GameController").StartGame();
        World.MouseAt(0, 5);
        Engine.Press(KeyCode.Alpha1);
        Engine.Run(0.2f);
        Assert.Equal(2, World.Count("NormalBullet(Clone)"));
    }

    [Fact]
    public void PhasesFollowPhaseTimeAndWavesSpendTheirBudget()
    {
        World.Open("Game");
        GameBase game = World.Find<GameBase>("GameController");
        UI ui = World.Find<UI>("Canvas");
        game.StartGame();
        Engine.Run(1.1f);
        // The timer counts down from 1:00 and shows 0:59 after 1.1 seconds. The bar's offset grows
        // in step: 400 × 1.1 / 60 ≈ 7.33.
        Assert.Equal("Phase 1 - 0:59", ui.Timer.text);
        Assert.Equal(400 * 1.1f / 60, ui.ProgFill.offsetMin.x, 0.1f);

        Engine.Run(4f);
        // Levels 1 and 2 cost 2, level 3 (the last three prefabs of the scene's table) 3.
        int cost = GameObject.FindGameObjectsWithTag("Enemy").Sum(e => new[] { "StrongDanmaku", "CurveStrongDanmaku", "SpecialDashEnemy" }.Any(e.name.StartsWith) ? 3 : 2);
        Assert.InRange(cost, 15, 17);

        // At 61.1 seconds, past the 60-second phase, phase 2 has begun, difficulty is 2, and the
        // score set directly shows as 300.
        game.score = 300;
        Engine.Run(56f);
        Assert.StartsWith("Phase 2 - ", ui.Timer.text);
        Assert.Equal(2, game.difficulty);
        Assert.Equal("300", ui.scoreTex.text);
    }

    [Fact]
    public void EnvironmentFadesFromOldColoursToNewOverItsTime()
    {
        World.Open("Game", "PhaseLv1_001");
        World.Find<GameBase>("GameController").StartGame();
        var light = GameObject.Find("WorldLight").GetComponent<UnityEngine.Rendering.Universal.Light2D>();
        var background = GameObject.Find("Background").GetComponent<SpriteRenderer>();
        Engine.Run(0.5f);
        // At 0.5 seconds the light's red is the mean of 0.45 and 0.17 (0.31) and its green the
        // mean of 0.5 and 0.2 (0.35). By 1.1 seconds red has reached 0.17 and the background's red
        // 0.3.
        Assert.Equal((0.45f + 0.17f) / 2, light.color.r, 0.02f);
        Assert.Equal((0.5f + 0.2f) / 2, light.color.g, 0.02f);
        Engine.Run(0.6f);
        Assert.Equal(0.17f, light.color.r, 0.01f);
        Assert.Equal(0.3f, background.color.r, 0.01f);
    }
}
