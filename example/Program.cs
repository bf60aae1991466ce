// The start: does the engine's part that Unity and the level's scene would do. It builds the scene,
// then reads the lines that README.md lists from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using EVP;

/// <summary>
/// Builds one level as a scene of engine objects, wires it into the game's Controllers and
/// WeatherChange scripts, and then lets a line-based text script drive it. Level.Build first calls
/// Engine.Clear, so anything built earlier and its running coroutines are gone; only the newest
/// Level is live. Main picks the level type from the first argument and reads standard input until
/// it ends. "wait" runs frames, "click" and "key" queue input for the next frame, "truck" moves the
/// truck, and "show" prints the state. Any other first word is looked up by reflection in
/// Level.Call, and a coroutine that call returns runs on the truck's Controllers component.
/// </summary>
public class Level
{
    public GameObject truck, fillingScene, fillerPanel, done, trainController, objective, animationButton, barrier, arrow, water;
    public GameObject[] effects, rain, characters, waypoints;
    public Controllers controllers;
    public WeatherChange weather;
    public Slider slider;
    public Material treeMaterial, landMaterial;
    public Renderer[] trees;
    public Renderer land;

    public static Level Build(Controllers.leveltype type)
    {
        // Clearing also resets input, the clock and the skybox, which is what lets every test call
        // Build again and start at time 0.
        Engine.Clear();
        var l = new Level();
        l.truck = Make("truck");
        // This is the only AudioSource that Build puts on the truck, so it comes first in
        // GetComponents; the tests treat it as the horn.
        var c = l.controllers = l.truck.AddComponent<Controllers>();
        l.truck.AddComponent<VehicleCameraController>();
        l.truck.AddComponent<AudioSource>();
        c.Leveltype = type;
        c.whistlesound = Art<AudioClip>("whistle");

        // Built inactive, so the props and effects under it are inactive in the hierarchy even
        // though each one is active itself.
        l.fillingScene = Make("oil filling scene", active: false);
        for (var i = 1; i <= 4; i++)
        {
            Make("filling prop " + i, l.fillingScene);
        }
        var effects = Make("filling effects", l.fillingScene);
        // The effects are also inactive themselves, so turning on the filling scene does not show
        // them.
        l.effects = new[] { Make("oil flow", effects, false), Make("smoke", effects, false) };
        // Made without Make because a RectTransform comes only from the constructor's type list.
        // At centre (960, 540) and size 400 by 200, it covers x 760 to 1160 and y 440 to 640 for
        // RectangleContainsScreenPoint. A click at (960, 540) falls inside; one at (1200, 540)
        // falls outside.
        l.fillerPanel = new GameObject("filler panel", typeof(RectTransform));
        l.fillerPanel.SetActive(false);
        var rect = (RectTransform)l.fillerPanel.transform;
        rect.position = new Vector3(960, 540, 0);
        rect.sizeDelta = new Vector2(400, 200);
        l.slider = Make("slider", l.fillerPanel).AddComponent<Slider>();
        Make("label", l.fillerPanel);
        l.done = Make("done", l.fillerPanel, false);
        l.trainController = Make("train controller");
        l.objective = Make("objective", active: false);
        l.animationButton = Animated("animated button", "Button");
        c._oilfillingscene = l.fillingScene.transform;
        c._oilfillercontrol = l.fillerPanel.transform;
        c._trainController = l.trainController.transform;
        c._objective = l.objective.transform;
        c._animationbutton = l.animationButton.transform;

        l.treeMaterial = Art<Material>("tree");
        l.landMaterial = Art<Material>("land");
        var trees = Make("trees");
        l.trees = new[] { Painted("tree 1", l.treeMaterial, trees), Painted("tree 2", l.treeMaterial, trees) };
        l.land = Painted("land", l.landMaterial);
        // Rainy and stormy have rain and a sound, sunny neither; rainy is on at the start.
        var names = new[] { "rainy", "sunny", "stormy" };
        // The null for sunny keeps rain[i] aligned with names[i] and with weatherconditions[i];
        // Show skips the null.
        l.rain = names.Select((n, i) => i == 1 ? null : Make(n + " rain", active: i == 0)).ToArray();
        // Each condition gets assets named after it, such as "stormy sky" and "stormy land", and
        // the tests check those names. _rain uses ?. because sunny has no rain object.
        c.weatherconditions = names.Select((n, i) => new Weatherconditions
        {
            _skyboxmaterial = Art<Material>(n + " sky"),
            _rain = l.rain[i]?.transform,
            _land = l.land.transform,
            _landtexture = Art<Texture>(n + " land"),
            _tree = trees.transform,
            _treetexture = Art<Texture>(n + " tree"),
            Sound = i == 1 ? null : Art<AudioClip>(n + " sound")
        }).ToArray();

        // The barrier stands at z 60, so a truck at z 45 is 15 away and a truck at the origin is
        // 60 away.
        l.barrier = Make("barrier arm", at: new Vector3(0, 0, 60));
        l.barrier.AddComponent<Barrier>().truck = l.truck;
        l.arrow = Make("arrow", at: new Vector3(0, 2, 0));
        // The target lies 30 along x and 30 along z from the arrow, which gives a heading of 45
        // degrees. It is also 2 lower, so a full look-at would tilt the arrow downwards as well.
        l.arrow.AddComponent<ArrowLook>().target = Make("arrow target", at: new Vector3(30, 0, 30)).transform;
        l.water = Painted("water", Art<Material>("water")).gameObject;
        // With a speed of 0.1, the test expects the water's texture offset to equal Time.time ×
        // 0.1.
        l.water.AddComponent<WaterEffects>().speed = 0.1f;

        // Three waypoints named "waypoint 0" to "waypoint 2"; with the origin they form the
        // corners of a 10 by 10 square.
        l.waypoints = new[] { new Vector3(10, 0, 0), new Vector3(10, 0, 10), new Vector3(0, 0, 10) }.Select((p, i) => Make("waypoint " + i, at: p)).ToArray();
        // Both characters share the one waypoints array. The first starts at the origin and the
        // second at (-5, 0, -5).
        l.characters = new[] { new Vector3(0, 0, 0), new Vector3(-5, 0, -5) }.Select((p, i) =>
        {
            var character = Make("character " + i, at: p);
            character.AddComponent<CharacterController>();
            // Animated makes a root object, so the model is parented afterwards; its "Running"
            // clip is not playing at first.
            Animated("model", "Running").transform.parent = character.transform;
            var script = character.AddComponent<CharactersScript>();
            script.charcterTargets = l.waypoints;
            // speed is a private serialized field, which the scene sets as Unity would.
            typeof(CharactersScript).GetField("speed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, 5f);
            return character;
        }).ToArray();

        var w = l.weather = Make("weather panel").AddComponent<WeatherChange>();
        w.mainButton = Animated("weather button", "button_open", "button_close");
        w.buttonPanel = Animated("weather buttons", "weatherPanelAnimationOpen", "weatherPanelAnimationClose");
        w.rainParticles = new[] { Make("rain particles", active: false) };
        w.snowParticles = new[] { Make("snow particles", active: false) };
        // Its materials, textures and skies are blank assets named after their fields.
        foreach (var field in typeof(WeatherChange).GetFields().Where(f => f.FieldType == typeof(Material) || f.FieldType == typeof(Texture)))
        {
            // GetFields() with no flags sees public fields only; each matching field gets a new
            // asset of exactly its declared type.
            var art = (UnityEngine.Object)Activator.CreateInstance(field.FieldType);
            art.name = field.Name;
            field.SetValue(w, art);
        }
        return l;
    }

    // Runs frames for that many seconds, 60 a second.
    public static void Wait(float seconds)
    {
        // Rounding turns seconds into whole frames without float truncation: Wait(0.1f) runs 6
        // frames, Wait(1.4f) runs 84, and Wait(10 / 60f) runs 10.
        for (var i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Position is set after the parent and is taken as the world position; a null parent leaves
    /// the object at the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, Vector3 at = default)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.position = at;
        o.SetActive(active);
        return o;
    }

    static Renderer Painted(string name, Material material, GameObject parent = null)
    {
        // The asset goes into sharedMaterial; reading renderer.material later gives this renderer
        // its own copy.
        var renderer = Make(name, parent).AddComponent<Renderer>();
        renderer.sharedMaterial = material;
        return renderer;
    }

    // Each clip lasts half a second.
    static GameObject Animated(string name, params string[] clips)
    {
        // Every clip starts stopped at time 0 with speed 1.
        var animation = Make(name).AddComponent<Animation>();
        foreach (var clip in clips)
        {
            animation.AddClip(clip, 0.5f);
        }
        return animation.gameObject;
    }

    // Art is a named blank asset.
    static T Art<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    /// <summary>
    /// Prints eight lines. The first names those of the listed objects that are active in the
    /// hierarchy, in list order.
    /// </summary>
    public void Show()
    {
        var shown = new[] { fillingScene, fillerPanel, done, trainController, objective }.Concat(effects).Concat(rain).Concat(weather.rainParticles).Concat(weather.snowParticles);
        Console.WriteLine($"time {Time.time:0.00}; active: {string.Join(", ", shown.Where(o => o != null && o.activeInHierarchy).Select(o => o.name))}");
        Console.WriteLine($"slider {slider.value:0.00}; camera controller on {truck.GetComponent<VehicleCameraController>().enabled}; game started {GameController.Isgamestarted}; camera angle {controllers.cameraAngles}");
        Console.WriteLine("audio " + string.Join("; ", truck.GetComponents<AudioSource>().Select(a => $"{a.clip?.name}, playing {a.isPlaying}, loop {a.loop}")));
        // Reading material here creates each renderer's own copy if it has none yet.
        Console.WriteLine($"skybox {RenderSettings.skybox?.name}; trees {string.Join(", ", trees.Select(r => r.material.mainTexture?.name))}; land {land.material.mainTexture?.name}");
        Console.WriteLine($"playing: {Playing(animationButton, "Button")} {Playing(weather.mainButton, "button_open", "button_close")} {Playing(weather.buttonPanel, "weatherPanelAnimationOpen", "weatherPanelAnimationClose")}");
        Console.WriteLine($"road {weather.road_mat.mainTexture?.name}; mountain {weather.mountain_mat.mainTexture?.name}");
        Console.WriteLine($"barrier {barrier.transform.localRotation.eulerAngles.z}; arrow {arrow.transform.localRotation.eulerAngles}; water {water.GetComponent<Renderer>().material.mainTextureOffset.y:0.00}");
        Console.WriteLine($"characters {string.Join(" ", characters.Select(o => o.transform.position))}");
    }

    /// <summary>
    /// Lists the clips from the given set that are currently playing, separated by spaces; it is
    /// empty when none are playing.
    /// </summary>
    static string Playing(GameObject o, params string[] clips) => string.Join(" ", clips.Where(o.GetComponent<Animation>().IsPlaying));

    /// <summary>
    /// Targets are tried in order, and the first type with a public method of that name wins. A
    /// Controllers method therefore hides one of the same name on WeatherChange, adstest or Utils.
    /// An overloaded name makes GetMethod throw AmbiguousMatchException.
    /// </summary>
    public void Call(string name, string argument)
    {
        foreach (var target in new object[] { controllers, weather, adstest.Instance, new Utils() })
        {
            var method = target.GetType().GetMethod(name);
            if (method != null)
            {
                // With no argument, each parameter gets its declared default, and a parameter
                // without one gets DBNull.Value, which Invoke rejects. With an argument, that one
                // word goes to every parameter: "ChangeWeather 2" converts "2" to the int 2.
                var arguments = method.GetParameters().Select(p => argument == null ? p.DefaultValue : Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture));
                var result = method.Invoke(target, arguments.ToArray());
                // The coroutine's first step runs at once, and its waits are handled by later
                // Engine.Frame calls. A void method prints nothing; any other prints "name:
                // result".
                if (result is IEnumerator routine)
                {
                    controllers.StartCoroutine(routine);
                }
                else if (method.ReturnType != typeof(void))
                {
                    Console.WriteLine($"{name}: {result}");
                }
                return;
            }
        }
        Console.WriteLine($"unknown: {name}");
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        // Only a first argument of exactly "drive" picks the drive level; a missing or different
        // argument gives oil filling.
        var level = Level.Build(args.FirstOrDefault() == "drive" ? Controllers.leveltype.drive : Controllers.leveltype.Oilfilling);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Removing empty entries turns a blank line into an empty array, whose first word is
            // null, and that line is skipped.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Parsing uses the invariant culture, so "0.5" reads the same on every machine; a
            // missing word throws IndexOutOfRangeException.
            float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    Level.Wait(Number(1));
                    break;
                case "click":
                    // The click lasts only until the end of the next frame, so a "wait" must
                    // follow before any script sees it.
                    Engine.Click(Number(1), Number(2));
                    break;
                case "key":
                    // The key name must match a KeyCode member exactly, case included.
                    Engine.Key(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "truck":
                    // The truck is placed on the ground plane, so "truck 0 45" puts it 15 short of
                    // the barrier.
                    level.truck.transform.position = new Vector3(Number(1), 0, Number(2));
                    break;
                case "show":
                    level.Show();
                    break;
                default:
                    // Only the second word is passed on; any further words are ignored.
                    level.Call(words[0], words.Skip(1).FirstOrDefault());
                    break;
            }
        }
    }
}
