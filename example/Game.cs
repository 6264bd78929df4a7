// The host's part, as a Unity scene and its prefabs hold it: what the scripts look for, and the prefabs they make.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Enemy prefabs get these as their haunted and damaged colours.
    /// </summary>
    public static readonly Color Haunted = new Color(0.6f, 0.6f, 1f, 1f), Damaged = new Color(1f, 0.4f, 0.4f, 1f);
    /// <summary>
    /// Templates made once here; being prefabs they stay out of the scene, so PlayerLoop.Clear
    /// leaves them and Place copies them.
    /// </summary>
    public static readonly GameObject Bat, Ghost, Bone, Arrow, Batcave, Tombstone, Wall, Tile, Archer, Robber;
    /// <summary>
    /// Replaced by each Scene call.
    /// </summary>
    public static Text ScoreText, IntruderText, GameOverText;

    static Game() {
        // Must precede the enemy prefabs: Prefab looks up "Enemy", which is layer 1 here and would
        // be -1 if missing.
        LayerMask.layers.Add("Enemy");
        // True marks a trigger; only the archer and robber pass false and get the enemy setup.
        Bat = Prefab<Defense_Bat>("Defense_Bat", true);
        Ghost = Prefab<Defense_Ghost>("Defense_Ghost", true);
        Bone = Prefab<Bone_Thrown>("Bone_Thrown", true);
        Arrow = Prefab<Enemy_Archer_Arrow>("Enemy_Archer_Arrow", true);
        Batcave = Prefab<Defense_Batcave>("Defense_Batcave", true);
        // The cave holds the bat template itself; Instantiate copies this reference as is.
        Batcave.GetComponent<Defense_Batcave>().bat = Bat;
        Tombstone = Prefab<Defense_Tombstone>("Defense_Tombstone", true);
        Tombstone.GetComponent<Defense_Tombstone>().ghost = Ghost;
        // Set finds fields by reflection, so a missing field throws only at run time.
        Set(Tombstone.GetComponent<Defense_Tombstone>(), "spriteArray", Sprites("Defense_Tombstone"));
        Wall = Prefab<Defense_Wall>("Defense_Wall", true);
        var wallSprites = Sprites("Defense_Wall");
        Set(Wall.GetComponent<Defense_Wall>(), "spriteArray", wallSprites);
        Wall.GetComponent<SpriteRenderer>().sprite = wallSprites[0];
        Tile = Prefab<Build_Tile>("Build_Tile", true);
        Archer = Prefab<Enemy_Archer>("Enemy_Archer", false);
        Archer.GetComponent<Enemy_Archer>().arrow = Arrow;
        Robber = Prefab<Enemy_Graverobber>("Enemy_Graverobber", false);
    }

    // Every prefab has a sprite, a body and a box; enemies are solid, on the "Enemy" layer, and animated.
    private static GameObject Prefab<T>(string name, bool trigger) where T : MonoBehaviour, new() {
        var prefab = new GameObject(name, true);
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<Rigidbody2D>();
        // A trigger box makes every contact it joins a trigger contact.
        prefab.AddComponent<Collider2D>().isTrigger = trigger;
        var script = prefab.AddComponent<T>();
        if(!trigger) {
            prefab.layer = LayerMask.NameToLayer("Enemy");
            prefab.AddComponent<Animator>();
            Set(script, "colorWhenHaunted", Haunted);
            Set(script, "colorWhenDamaged", Damaged);
        }
        return prefab;
    }

    /// <summary>
    /// Names such as "Defense_Wall 1", by which tests tell which sprite is shown.
    /// </summary>
    private static Sprite[] Sprites(string name) => Enumerable.Range(0, 3).Select(i => new Sprite { name = name + " " + i }).ToArray();

    // Sets a serialized field, as the inspector does.
    private static void Set(Object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

    // A new scene: the managers with their texts, the two borders at the sides, and the player.
    public static void Scene() {
        // Drops the last scene's objects, coroutines and contacts and resets time, including a
        // timeScale frozen by GameOver.
        PlayerLoop.Clear();
        ScoreText = Text("Score: 0");
        IntruderText = Text("Intruders: 0");
        GameOverText = Text("");
        var ui = new GameObject("UI_Manager").AddComponent<UI_Manager>();
        Set(ui, "_scoreText", ScoreText);
        Set(ui, "_intruderText", IntruderText);
        Set(new GameObject("Game_Manager").AddComponent<GameManager>(), "_gameOverText", GameOverText);
        // A 2-wide box at x = ±6: a default 1-wide box overlaps it once its centre passes -4.5 or
        // 4.5.
        Solid("Tilemap - Graveyard Border", -6f, 0f).size = new Vector3(2f, 20f, 0f);
        Solid("Tilemap - Grass Border", 6f, 0f).size = new Vector3(2f, 20f, 0f);
        // With no body the player never moves; it is a 1 by 1 trigger tagged "Player".
        var player = Solid("Player", -3f, 3f);
        player.isTrigger = true;
        player.gameObject.tag = "Player";
    }

    private static Text Text(string shown) {
        var text = new GameObject("Text").AddComponent<Text>();
        text.text = shown;
        return text;
    }

    private static Transform Point(string name, float x, float y) {
        var point = new GameObject(name).transform;
        point.position = new Vector3(x, y, 0f);
        return point;
    }

    private static Collider2D Solid(string name, float x, float y) => Point(name, x, y).gameObject.AddComponent<Collider2D>();

    // Instantiates a prefab; a bat cave or tombstone gets a sight line 6 right and 3 up.
    public static GameObject Place(GameObject prefab, float x, float y) {
        var placed = Object.Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity);
        var script = placed.GetComponent<MonoBehaviour>();
        // Only a public sightStart passes; the line from (x, y) to (x + 6, y + 3) rises 1 for
        // every 2 across.
        if(script.GetType().GetField("sightStart") != null) {
            Set(script, "sightStart", Point("Sight Start", x, y));
            Set(script, "sightEnd", Point("Sight End", x + 6f, y + 3f));
        }
        return placed;
    }

    public static void Run(float seconds) {
        // The 0.001 margin keeps float drift from adding a step: Run(0.1f) gives five 0.02 s
        // steps, not six.
        for(float run = 0f; run < seconds - 0.001f; run += 0.02f) {
            PlayerLoop.Step(0.02f);
        }
    }
}
