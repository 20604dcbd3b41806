// The start's scenes, built in code as Unity would load them: objects, the scripts' Inspector values and
// blank placeholder art (empty materials and sprites, a flat fan of 100 triangles, so that a hit target breaks into pieces).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>The canvases, buttons, worlds, levels and guns whose showing `show` reports.</summary>
    public static readonly List<GameObject> listed = new List<GameObject>();

    // One table entry for each of the 50 levels.
    static readonly int[] targets = Many(50, i => 3), bullets = Many(50, i => 5);
    static readonly float[] seconds = Many(50, i => 30f);
    /// <summary>
    /// There is one reload time per gun, by gun index. Customgun reads it as A_ReloadTime, and Gun
    /// uses the same value as the Reload clip length, so gun 2's reload lasts 2 s in both.
    /// </summary>
    static readonly float[] reloadTimes = { 1.5f, 1.2f, 2f, 1f, 1.5f };

    /// <summary>
    /// Engine.Load calls this while waking is held off, so every field set here is in place before
    /// any Awake. The listed objects of the previous scene are dropped first.
    /// </summary>
    public static void Build(int scene)
    {
        listed.Clear();
        // Scene 0 is the home screen and 2 is play. Scene 1 holds a GameManager on an inactive
        // object, so it never wakes, starts or updates, and only a click reaches it. Any other
        // number builds a GameLogicUpdated scene.
        if (scene == 0)
            Home();
        else if (scene == 1)
            Obj("LevelSelect", active: false).AddComponent<GameManager>();
        else if (scene == 2)
            Play();
        else
            Add<GameLogicUpdated>(Obj("GameLogic"), "Playerpos", Spawns(), "Pineapple", Pineapple(), "Player", Player(),
                "targatecountarray", targets, "bullatecountarray", bullets, "timecountarray", seconds);
    }

    static void Home()
    {
        // The Buy, Select and Price objects are named 1–4 but stored at index 0–3, so Buy2 is
        // Buybuttons[1], beside GunPrice[1], 5000. The Select buttons start inactive.
        var canvas = Obj("GameplayCanvas", list: true);
        Add<Homescreenmanager>(Obj("HomeScreen"), "gameplaycanvas", canvas, "coinbank", Text("CoinBank", canvas),
            "Buybuttons", Many(4, i => Obj("Buy" + (i + 1), canvas, list: true)),
            "A_select_button", Many(4, i => Obj("Select" + (i + 1), canvas, active: false, list: true)),
            "pricetext", Many(4, i => Text("Price" + (i + 1), canvas)), "GunPrice", new[] { 3000, 5000, 8000, 10000 },
            "soundon", new Sprite { name = "sound on" }, "soundoff", new Sprite { name = "sound off" },
            "Soundbutton", Obj("SoundButton", canvas).AddComponent<Image>());
        Add<Gunselection>(Obj("GunShowcase"), "Guns", Many(5, i => Obj("Model" + i, list: true)));
    }

    static void Play()
    {
        // The manager object is created first, so its scripts come first in each Awake, Start and
        // Update pass.
        var manager = Obj("GameManager");
        manager.AddComponent<AudioListener>();
        // The objective and win canvases, like the game-over and congratulations ones below, start
        // inactive and are listed, so `show` names them once they are activated.
        var objective = Obj("ObjectiveCanvas", active: false, list: true);
        var win = Obj("WinCanvas", active: false, list: true);
        var timer = Text("Timer");
        var wind = Obj("Wind").AddComponent<AudioSource>();
        wind.loop = true;
        var worlds = Many(5, i => Obj("World" + i, list: true));
        // Crate sits at world (0, 3, 10) with the BoxCollider that Physics.Raycast needs and a
        // Rigidbody whose velocity each frame applies.
        var crate = Obj("Crate", worlds[0], y: 3, z: 10);
        crate.AddComponent<Rigidbody>();
        crate.AddComponent<BoxCollider>();
        var bulb = Obj("Bulb", worlds[1], y: 5, z: 10);
        bulb.AddComponent<MeshRenderer>().material = new Material { name = "Bulb" };
        bulb.AddComponent<Light>();
        bulb.AddComponent<LightChanger>();
        var dancer = Obj("Dancer", worlds[2], x: 5, z: 10);
        dancer.AddComponent<Animator>();
        Add<RandomAnimation>(dancer, "maxanimclip", 3);
        var player = Player();
        player.AddComponent<ScopeMover>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<AudioSource>();
        // The Customgun arrays are indexed by gun number, 0–4. For example, gun 2 has reload time
        // 2, A_MaxAmmoForReload 3 and A_betwwen_two_shoot_time 0.5.
        Add<Customgun>(player, "Guns", Many(5, i => Gun(i, player)), "A_ReloadTime", reloadTimes,
            "A_MaxAmmoForReload", new[] { 3, 4, 3, 4, 5 }, "A_betwwen_two_shoot_time", new[] { 0.3f, 0.2f, 0.5f, 0.4f, 0.3f },
            "reloadSound", Obj("ReloadSound", player).AddComponent<AudioSource>(),
            "blastsounds", Many(2, i => Obj("Blast" + (i + 1), player).AddComponent<AudioSource>()));
        // Timer and ui_timertext are the same Text. The four objective texts, ending in Targets,
        // Bullets, Time and Level in that order, sit under the objective canvas, and the stars
        // under the win canvas. additionaltargate is 1 only at index 1, the level holding the
        // Illusion.
        Add<GameManager>(manager, "objectivecanvas", objective, "WinCanvas", win, "Timer", timer, "ui_timertext", timer,
            "objective", Many(4, i => Text("Objective" + new[] { "Targets", "Bullets", "Time", "Level" }[i], objective)),
            "targate_count", Text("Targets"), "bullate_count", Text("Bullets"), "level_number", Text("LevelNumber"),
            "GameOvercanvas", Obj("GameOverCanvas", active: false, list: true),
            "congretsForNextworld", Obj("CongratsCanvas", active: false, list: true), "Coin", Text("Coin", win),
            "A_BullatesDisplay", Many(8, i => Icon("Ammo" + (i + 1))), "star", Many(3, i => Icon("Star" + (i + 1), win)),
            "circleimage", Obj("TimerCircle").AddComponent<Image>(), "Wind", wind, "Player", player, "worlds", worlds,
            "skyboxes", Many(5, i => new Material { name = "Sky" + i }), "additional_coin_by_world", new[] { 10, 20, 30, 40, 50 },
            "Playerpos", Spawns(), "Pineapple", Pineapple(), "targatecountarray", targets, "bullatecountarray", bullets,
            "timecountarray", seconds, "additionaltargate", Many(50, i => i == 1 ? 1 : 0));
    }

    static GameObject Player()
    {
        var player = Obj("Player");
        player.tag = "MainCamera";
        player.AddComponent<Camera>();
        return player;
    }

    static GameObject Gun(int i, GameObject player)
    {
        var gun = Obj("Gun" + i, player, list: true);
        Obj("Muzzle" + i, gun).AddComponent<ParticleSystem>();
        // Idle lasts 100 s, Shoot 0.2 s and Reload the gun's reload time. i must be 0–4, the
        // length of reloadTimes.
        gun.AddComponent<Animation>().clips = new Dictionary<string, float> { ["Idle"] = 100, ["Shoot"] = 0.2f, ["Reload"] = reloadTimes[i] };
        return gun;
    }

    /// <summary>Level n's spawn point stands at x = 100 n; its level object marks three targets 10 ahead, 2 apart.
    /// Level 2 also holds an Illusion target, counted in additionaltargate.</summary>
    static Transform[] Spawns() => Many(50, i =>
    {
        // Spawn i + 1 stands at x = 100 i. So Spawn3 is at x = 200, and its markers land at world
        // x 198, 200 and 202, z 10.
        var spawn = Obj("Spawn" + (i + 1), x: i * 100);
        var level = Obj("Level" + (i + 1), spawn, active: false, list: true);
        for (int j = 0; j < 3; j++)
            Obj("Marker" + (j + 1), level, x: 2 * j - 2, z: 10);
        if (i == 1)
        {
            // Only the second level (i = 1) gets the Illusion. It is placed at local (-4, 3, 10),
            // with a tagged, collidable child as its target and two points at x -4 and 4.
            var illusion = Obj("Illusion", level, x: -4, y: 3, z: 10);
            illusion.AddComponent<MeshRenderer>();
            var target = Obj("IllusionTarget", illusion);
            target.tag = "targate";
            target.AddComponent<MeshRenderer>();
            target.AddComponent<BoxCollider>();
            Add<Illusion>(illusion, "aimingtime", 2f, "position", Many(2, k => Obj("IllusionPoint" + (k + 1), level, x: 8 * k - 4, y: 3, z: 10).transform));
        }
        return spawn.transform;
    });

    static GameObject Pineapple()
    {
        var pineapple = Obj("Pineapple");
        pineapple.tag = "targate";
        pineapple.AddComponent<MeshRenderer>();
        // The mesh is a fan. Vertex 0 is at the centre, and vertices 1–101 lie on a circle of
        // radius 0.5 at 0.06 rad steps, from 0.06 to 6.06 rad, short of a full turn. Triangle i
        // joins 0, i and i + 1 for i 1–100, hence 102 vertices.
        pineapple.AddComponent<MeshFilter>().mesh = new Mesh
        {
            vertices = Many(102, i => i == 0 ? default : new Vector3(MathF.Cos(i * 0.06f) / 2, MathF.Sin(i * 0.06f) / 2)),
            normals = Many(102, i => -Vector3.forward),
            uv = new Vector2[102],
            triangles = Enumerable.Range(1, 100).SelectMany(i => new[] { 0, i, i + 1 }).ToArray(),
        };
        pineapple.AddComponent<BoxCollider>();
        pineapple.AddComponent<TriangleExplosion>();
        Add<MaterialChanger>(pineapple, "material", Many(3, i => new Material { name = "Pineapple" + "ABC"[i] }));
        // The pineapple is removed from Engine.objects while the scene is still loading. So the
        // original never wakes or updates, and neither raycasts nor `show` find it.
        Engine.Prefab(pineapple);
        return pineapple;
    }

    /// <summary>
    /// Icons start with their Image disabled and an inactive Fill child, so `show` lists none until
    /// a script enables them.
    /// </summary>
    static Image Icon(string name, GameObject parent = null)
    {
        var icon = Obj(name, parent);
        Obj("Fill", icon, active: false);
        var image = icon.AddComponent<Image>();
        image.enabled = false;
        return image;
    }

    static Text Text(string name, GameObject parent = null) => Obj(name, parent).AddComponent<Text>();

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true, bool list = false)
    {
        var go = new GameObject(name);
        // The parent is set before localPosition, so x, y and z are offsets from the parent, or
        // world coordinates for a root.
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        if (list)
            listed.Add(go);
        return go;
    }

    /// <summary>Adds a script with its Inspector values, given as pairs of field name and value.</summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        // The script is added before its fields are set, which works only because no Awake runs
        // during the build. A misspelled field name makes GetField give null and SetValue throw,
        // and an odd count of arguments runs past the array.
        var script = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, fields[i + 1]);
        return script;
    }

    static T[] Many<T>(int count, Func<int, T> make) => Enumerable.Range(0, count).Select(make).ToArray();
}
