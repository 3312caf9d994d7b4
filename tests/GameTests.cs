using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets._Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each thing the game does, then the rules it rests on, each played as the game
/// runs: the example's scenes, the stand-in's frames and keys pressed as a player would.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Catches all console output, so Played can count the sound lines that AudioSource writes.
    /// </summary>
    private readonly StringWriter console = new StringWriter();

    public GameTests()
    {
        Scenes.Register();
        Console.SetOut(console);
    }

    private static GameObject Find(string name) => GameObject.Find(name);

    private static SpawnEnemyController Spawner() => Find("SpawnController").GetComponent<SpawnEnemyController>();

    private static TotemController Totem() => Find("Totem").GetComponent<TotemController>();

    /// <summary>
    /// Splits on '\n' and trims, so a trailing '\r' still matches.
    /// </summary>
    private int Played(string sound) => console.ToString().Split('\n').Count(l => l.Trim() == "sound: " + sound);

    /// <summary>
    /// Each key takes its own frame, so Press(Z, Z) is two presses one frame apart.
    /// </summary>
    private static void Press(params KeyCode[] keys)
    {
        foreach (var key in keys)
            Engine.Step(key);
    }

    /// <summary>
    /// The seconds allow up to seconds / 0.02 frames, so 3 s allows 150. Done is checked before
    /// each frame, so the loop stops on the first frame that satisfies it.
    /// </summary>
    private static bool RunUntil(Func<bool> done, float seconds)
    {
        for (int frame = 0; frame < seconds / Time.deltaTime && !done(); frame++)
            Engine.Step();
        return done();
    }

    /// <summary>
    /// The game with a ground enemy of Hp 3 placed at x on the ground line, standing until a test moves it.
    /// </summary>
    private static EnemyController EnemyAt(float x)
    {
        Engine.LoadScene("Game");
        var prefab = Spawner().GroundEnemy;
        var enemy = UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0, 0), default).GetComponent<EnemyController>();
        // Hp is set on the clone, which holds its own copy of the prefab's field values.
        enemy.Hp = 3;
        return enemy;
    }

    // The menu.
    private static Color[] Arrows() => new[] { 1, 2, 3 }.Select(i => Find("Arrow" + i).GetComponent<Image>().color).ToArray();

    [Fact]
    public void Menu_DownLightsCreditsAndReturnOpensThem()
    {
        Engine.LoadScene("Main");
        // The highlight starts on the first arrow, so one Down lights the second.
        Press(KeyCode.DownArrow);
        Assert.Equal(new[] { Color.black, Color.white, Color.black }, Arrows());
        // The scene change waits for the end of that frame, so the new name is in place once Press
        // returns.
        Press(KeyCode.Return);
        Assert.Equal("Creditos", Engine.SceneName);
    }

    [Fact]
    public void Menu_WrapsAtBothEnds_ExitQuitsAndStartLoadsTheGame()
    {
        Engine.LoadScene("Main");
        Press(KeyCode.UpArrow);
        Assert.Equal(new[] { Color.black, Color.black, Color.white }, Arrows());
        Assert.False(Engine.QuitCalled);
        // Quitting only sets QuitCalled; frames still run on the same menu, so the next Down wraps
        // from the third arrow back to the first.
        Press(KeyCode.Space);
        Assert.True(Engine.QuitCalled);
        Press(KeyCode.DownArrow);
        Assert.Equal(new[] { Color.white, Color.black, Color.black }, Arrows());
        Press(KeyCode.Return);
        Assert.Equal("Game", Engine.SceneName);
    }

    // The credits.
    [Fact]
    public void Credits_EscapeGoesBackToTheMenu()
    {
        Engine.LoadScene("Creditos");
        Press(KeyCode.Return);
        Assert.Equal("Creditos", Engine.SceneName);
        Press(KeyCode.Escape);
        Assert.Equal("Main", Engine.SceneName);
    }

    // The tile choice.
    private static bool[] TilesShown() => Find("Tiles").GetComponentsInChildren<SpriteRenderer>().Select(r => r.enabled).ToArray();

    [Fact]
    public void Tiles_TwoRightArrowsShowTheThirdTileAlone()
    {
        Engine.LoadScene("Game");
        // The choice starts on the first tile, and only the chosen tile's renderer stays enabled.
        Press(KeyCode.RightArrow, KeyCode.RightArrow);
        Assert.Equal(new[] { false, false, true, false }, TilesShown());
    }

    [Fact]
    public void Tiles_StopAtBothEnds()
    {
        Engine.LoadScene("Game");
        Press(KeyCode.LeftArrow);
        Assert.Equal(new[] { true, false, false, false }, TilesShown());
        Press(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow);
        Assert.Equal(new[] { false, false, false, true }, TilesShown());
    }

    // The ground and the air skill.
    [Theory]
    [InlineData(KeyCode.Z, "GroundSkill", "TriggerMark3", 2, "CountCoolDown")]
    [InlineData(KeyCode.X, "GroundAirSkill", "AirTriggerMark3", 5, "CountAirCoolDown")]
    public void Skill_TwoPressesCastOnTheChosenTileThenCoolDown(KeyCode key, string skill, string mark, int damage, string countDown)
    {
        Engine.LoadScene("Game");
        var button = Find("Botao" + key).GetComponent<SpriteRenderer>();
        // The first press shows the key's own sprite. A second press 1.8 s later is still inside
        // the combo window and casts on tile 3, at x = 0.
        Press(KeyCode.RightArrow, KeyCode.RightArrow, key);
        Assert.Equal(key.ToString(), button.sprite.name);
        Engine.Run(1.8f);
        Press(key);

        var cast = Find(skill + "(Clone)");
        Assert.Equal(Find(mark).transform.position, cast.transform.position);
        var controller = cast.GetComponent<SkillController>();
        Assert.Equal((damage, 3f, 1f), (controller.Damage, controller.DestroyTime, controller.DamageTickSpeed));
        Assert.Equal(2, Played(skill + "PrepareSound"));

        var text = Find(countDown).GetComponent<Text>();
        var shown = new List<string>();
        // Steps at least once, then until the countdown text is hidden, for at most 300 frames (6
        // s).
        for (int frame = 0; frame < 300 && (frame == 0 || text.enabled); frame++)
        {
            Engine.Step();
            shown.Add((text.enabled ? text.text : "hidden") + " " + button.sprite.name);
        }
        var cooling = new[] { "5", "4", "3", "2", "1" }.Select(n => $"{n} {key}{key}CD");
        // Distinct keeps each state in the order it first appears: the count from 5 down to 1 with
        // the cooldown sprite, then hidden text and the ready sprite.
        Assert.Equal(cooling.Append($"hidden _{key}{key}OK"), shown.Distinct());
    }

    [Fact]
    public void Skill_PressesDuringTheCooldownDoNothing()
    {
        Engine.LoadScene("Game");
        Press(KeyCode.Z, KeyCode.Z, KeyCode.Z, KeyCode.Z);
        Assert.Equal(2, Played("GroundSkillPrepareSound"));
        Assert.Single(Engine.Objects, o => o.name == "GroundSkill(Clone)");
    }

    [Fact]
    public void Skill_ComboLeftPastItsWindowStartsOver()
    {
        Engine.LoadScene("Game");
        var button = Find("BotaoZ").GetComponent<SpriteRenderer>();
        Press(KeyCode.Z);
        // After 2.1 s the window has closed, while after 1.8 s it is still open, so it ends
        // between the two.
        Engine.Run(2.1f);
        Assert.Equal("_ZZOK", button.sprite.name);
        // This press starts a new combo, so casting needs one more press.
        Press(KeyCode.Z);
        Assert.Equal("Z", button.sprite.name);
        Assert.Null(Find("GroundSkill(Clone)"));
        Press(KeyCode.Z);
        Assert.NotNull(Find("GroundSkill(Clone)"));
    }

    [Fact]
    public void Skill_CastAgainRightAfterTheCooldownWithAFreshComboWindow()
    {
        Engine.LoadScene("Game");
        var button = Find("BotaoZ").GetComponent<SpriteRenderer>();
        Press(KeyCode.Z);
        Engine.Run(1.8f);
        Press(KeyCode.Z);
        // The 3 s skill is gone well before the 5 s countdown ends.
        Assert.True(RunUntil(() => button.sprite.name == "_ZZOK", 6));
        Assert.Null(Find("GroundSkill(Clone)"));
        Press(KeyCode.Z);
        Assert.Equal("Z", button.sprite.name);
        Engine.Run(0.3f);
        Press(KeyCode.Z);
        Assert.NotNull(Find("GroundSkill(Clone)"));
    }

    // A skill's damage.
    [Fact]
    public void SkillDamage_OncePerTickToEachEnemyThatStays_ThenTheSkillIsDestroyed()
    {
        var enemy = EnemyAt(-4);
        // The copy carries Hp 3 and stands at x = -4, inside the area of a skill cast on tile 1.
        var other = UnityEngine.Object.Instantiate(enemy.gameObject, new Vector3(-4, 0, 0), default).GetComponent<EnemyController>();
        Press(KeyCode.Z, KeyCode.Z);
        // The skill made in the second Z's frame was not among that frame's objects, so it first
        // touches the enemies now: 3 - 2 = 1 each.
        Engine.Step();
        Assert.Equal((1, 1), (enemy.Hp, other.Hp));
        Engine.Run(0.9f);
        Assert.Equal((1, 1), (enemy.Hp, other.Hp));
        // The second tick comes between 0.9 s and 1.1 s after the first. The skill is removed
        // between 2.9 s and 3.1 s after that first hit.
        Engine.Run(0.2f);
        Assert.Equal((-1, -1), (enemy.Hp, other.Hp));
        Engine.Run(1.8f);
        Assert.NotNull(Find("GroundSkill(Clone)"));
        Engine.Run(0.2f);
        Assert.Null(Find("GroundSkill(Clone)"));
    }

    [Fact]
    public void SkillDamage_SparesAnEnemyThatIsAttackingTheTotem()
    {
        var enemy = EnemyAt(-4);
        Find("Totem").transform.position = enemy.transform.position;
        Press(KeyCode.Z, KeyCode.Z);
        Engine.Run(1.1f);
        Assert.Equal(9, Totem().Hp);
        // The totem drops from 10 to 9, but the enemy attacking it keeps all 3 Hp through two
        // ticks.
        Assert.Equal(3, enemy.Hp);
    }

    // An enemy.
    [Fact]
    public void Enemy_WalksToTheTotemHitsItOnceThenDiesAndIsCountedOff()
    {
        var enemy = EnemyAt(-5);
        // The two 1-wide boxes overlap once the enemy is past x = -6, about 1 s away at speed 1.
        enemy.MoveSpeed = 1;
        var totem = Totem();
        var height = totem.transform.position.y;
        Assert.True(RunUntil(() => totem.Hp < 10, 3));
        Assert.Equal(height - 0.3f, totem.transform.position.y, 3);
        // The enemy stands still without a death sound for 1.9 s, is marked CanDie within 2.1 s,
        // and is removed about 2 s after that.
        Engine.Run(1.9f);
        Assert.Equal(0f, enemy.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(0, Played("DieSound"));
        Engine.Run(0.2f);
        Assert.True(enemy.GetComponent<Animator>().Bools["CanDie"]);
        Engine.Run(1.8f);
        Assert.Contains(enemy.gameObject, Engine.Objects);
        Engine.Run(0.2f);
        Assert.DoesNotContain(enemy.gameObject, Engine.Objects);
        Assert.Equal((9, 1), (totem.Hp, Played("DieSound")));
        Assert.Equal(1, Spawner().TotalEnemiesByWave);
    }

    [Fact]
    public void Enemy_KilledBySkillsStopsDiesAndIsCountedOff()
    {
        var enemy = EnemyAt(-4);
        enemy.MoveSpeed = 1;
        Press(KeyCode.Z, KeyCode.Z);
        // Two ticks of 2 take Hp 3 to -1, the second about 1 s after the cast.
        Assert.True(RunUntil(() => enemy.Hp <= 0, 1.5f));
        Engine.Step();
        var place = enemy.transform.position;
        Engine.Run(1.9f);
        Assert.Equal(place, enemy.transform.position);
        Assert.True(enemy.GetComponent<Animator>().Bools["CanDie"]);
        Assert.Equal(1, Played("DieSound"));
        Engine.Run(0.2f);
        Assert.DoesNotContain(enemy.gameObject, Engine.Objects);
        Assert.Equal(1, Spawner().TotalEnemiesByWave);
    }

    // The waves.
    [Fact]
    public void Waves_SpawnTwoEnemiesAWaveAndStartTheNextWithTwiceAsMany()
    {
        Engine.LoadScene("Game");
        var spawner = Spawner();
        Func<List<EnemyController>> enemies = () => Engine.Objects.Select(o => o.GetComponent<EnemyController>()).Where(e => e != null).ToList();
        // No enemy comes before 2.7 s, and one has come by 2.9 s.
        Engine.Run(2.7f);
        Assert.Empty(enemies());
        Engine.Run(0.2f);
        var first = enemies().Single();
        // Either kind may come, so the expected Hp and spawn height follow from the name: 1 for
        // the air enemy, 3 for the ground enemy.
        var air = first.gameObject.name == "GroundAirEnemy(Clone)";
        Assert.Equal(air ? "GroundAirEnemy(Clone)" : "GroundEnemy(Clone)", first.gameObject.name);
        Assert.Equal(air ? 1 : 3, first.Hp);
        Assert.Equal(Find(air ? "AirSpawnPoint" : "SpawnPoint").transform.position.y, first.transform.position.y);

        Assert.True(RunUntil(() => spawner.Waves == 2, 60));
        Assert.Equal("Wave: 2", Find("Waves").GetComponent<Text>().text);
        Assert.Equal((4, 4), (spawner.TotalSpawnEnemies, spawner.TotalEnemiesByWave));
        Assert.Equal(2.6f, spawner.CycleSpawn, 3);
        // Faster with each wave: wave 2's ground enemies walk at 0.5 * 2 plus 0.2 to 0.7.
        Assert.InRange(spawner.GroundEnemySpeed, 1.19f, 1.71f);
    }

    // The game over.
    [Fact]
    public void Totem_FallsOnTheLastHit_ThenGameOverAndTheMenuTwoSecondsLater()
    {
        var enemy = EnemyAt(-5);
        enemy.MoveSpeed = 1;
        var totem = Totem();
        totem.Hp = 1;
        var height = totem.transform.position.y;
        Assert.True(RunUntil(() => totem.Hp <= 0, 3));
        // The hit that fells the totem sinks it 1.5, against 0.3 for an ordinary hit.
        Assert.Equal(height - 1.5f, totem.transform.position.y, 3);
        Assert.Equal("Game Over!", Find("Waves").GetComponent<Text>().text);
        Assert.False(Spawner().enabled);
        Engine.Run(1.9f);
        Assert.Equal("Game", Engine.SceneName);
        Engine.Run(0.2f);
        Assert.Equal("Main", Engine.SceneName);
    }
}
