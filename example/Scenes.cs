/*
 * Builds each scene's objects in code when Engine.LoadScene calls the builder registered under
 * that name. Make puts a named object straight into the running scene at a position. Enemy and
 * Skill make prefabs held out of the scene, which Instantiate copies in together with the
 * components and field values set here. The tests find these objects again by name, so renaming
 * one here breaks those lookups.
 */
using Assets._Scripts;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's layout of the scenes "Main", "Creditos" and "Game", in code in place of Unity's scene
/// files, with only the objects that the scripts look up or use. Ground enemies walk on y = 0, air
/// enemies on y = 2, from the right towards the totem on the left.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Only stores the builders; nothing is built until a scene is loaded, and registering again
    /// replaces the builder under each name.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("Main", BuildMenu);
        Engine.AddScene("Creditos", BuildCredits);
        Engine.AddScene("Game", BuildGame);
    }

    private static void BuildMenu()
    {
        // The tests expect index 0 to light the first of the three arrows below, at y = 1, 0 and
        // -1.
        Make("Menu", 0, 0).AddComponent<MenuSelectionController>().InitialMenuIndex = 0;
        for (int i = 1; i <= 3; i++)
            Make("Arrow" + i, -2, 2 - i).AddComponent<Image>();
    }

    private static void BuildCredits()
    {
        Make("Credits", 0, 0).AddComponent<CreditsController>();
    }

    private static void BuildGame()
    {
        var camera = Make("Main Camera", 0, 0);
        // The tag lets FindGameObjectWithTag return the camera; its AudioSource writes each clip's
        // name to the console.
        camera.tag = "MainCamera";
        camera.AddComponent<AudioSource>();

        var spawner = Make("SpawnController", 0, 0).AddComponent<SpawnEnemyController>();
        spawner.GroundEnemy = Enemy("GroundEnemy");
        spawner.GroundAirEnemy = Enemy("GroundAirEnemy");
        spawner.SpawnPoint = Make("SpawnPoint", 8, 0).transform;
        spawner.AirSpawnPoint = Make("AirSpawnPoint", 8, 2).transform;

        Make("Waves", 0, 5).AddComponent<Text>().text = "Wave: 1";

        // Tall enough to stay in reach of both lines after sinking 2.7 and then 1.5 more.
        var totem = Make("Totem", -7, 1);
        totem.AddComponent<TotemController>();
        totem.AddComponent<BoxCollider2D>().size = new Vector2(1, 12);

        var player = Make("Player", 0, -3);
        // The tiles are parented to this object below, which is how GetComponentsInChildren finds
        // their four renderers.
        var tiles = Make("Tiles", 0, -1);
        player.AddComponent<TileSelectController>().TilesContainer = tiles;
        var skills = player.AddComponent<SpawnSkillController>();
        skills.GroundSkill = Skill("GroundSkill");
        skills.GroundAirSkill = Skill("GroundAirSkill");
        skills.GroundSkillPrepareSound = new AudioClip { name = "GroundSkillPrepareSound" };
        skills.GroundAirSkillPrepareSound = new AudioClip { name = "GroundAirSkillPrepareSound" };
        skills.Z = new Sprite { name = "Z" };
        skills.ZZCD = new Sprite { name = "ZZCD" };
        skills._ZZOK = new Sprite { name = "_ZZOK" };
        skills.X = new Sprite { name = "X" };
        skills.XXCD = new Sprite { name = "XXCD" };
        skills._XXOK = new Sprite { name = "_XXOK" };
        skills.BotaoZ = Make("BotaoZ", -1, -4);
        // Each button starts on its ready sprite; the tests read the skill's state from the names
        // of these six sprites.
        skills.BotaoZ.AddComponent<SpriteRenderer>().sprite = skills._ZZOK;
        skills.BotaoX = Make("BotaoX", 1, -4);
        skills.BotaoX.AddComponent<SpriteRenderer>().sprite = skills._XXOK;
        Make("CountCoolDown", -1, -5).AddComponent<Text>();
        Make("CountAirCoolDown", 1, -5).AddComponent<Text>();

        for (int i = 1; i <= 4; i++)
        {
            // x = 2i - 6 puts the tiles at -4, -2, 0 and 2, each above a ground mark and an air
            // mark at the same x.
            var tile = Make("Tile" + i, 2 * i - 6, -1);
            tile.transform.parent = tiles.transform;
            tile.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Tile" };
            Make("TriggerMark" + i, 2 * i - 6, 0);
            Make("AirTriggerMark" + i, 2 * i - 6, 2);
        }
    }

    private static GameObject Make(string name, float x, float y)
    {
        var obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y, 0);
        return obj;
    }

    private static GameObject Enemy(string name)
    {
        var enemy = Engine.Prefab(name);
        enemy.tag = "Enemy";
        // Layer and tag are copied to every clone; the Rigidbody2D matters because the engine
        // skips any collider pair in which neither object has one.
        enemy.layer = 8;
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<BoxCollider2D>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<EnemyController>().DieSound = new AudioClip { name = "DieSound" };
        return enemy;
    }

    private static GameObject Skill(string name)
    {
        var skill = Engine.Prefab(name);
        skill.AddComponent<SkillController>();
        var area = skill.AddComponent<BoxCollider2D>();
        // Against an enemy's default 1 by 1 box, the skill overlaps while the centres are under
        // 1.5 apart in x and under 1 in y.
        area.size = new Vector2(2, 1);
        area.isTrigger = true;
        return skill;
    }
}
