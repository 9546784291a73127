// The engine's host part, on the stand-in engine of stubs/: it gives SceneManager the build list,
// builds each scene when it is loaded with the scripts wired as the inspector wires them, starts
// scene 0 and runs the commands typed on standard input at 60 frames a second (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps no state of its own: scenes, objects, input, time and prefs all live in the stub engine's
/// statics, which Program feeds with scene builds, presses and frames and reads back through State.
/// </summary>
public static class Program
{
    const float Frame = 1f / 60;

    /// <summary>
    /// Runs before Main, so the build list and the sceneLoaded hook are in place before Open(0)
    /// asks for scene 0.
    /// </summary>
    static Program()
    {
        Engine.scenes = new[] { "menu", "characters", "level_one" };
        // The hook fires from SceneManager.LoadPending at the end of a frame, after the old
        // scene's objects are removed, so Build always starts from an empty scene; Start runs on
        // the new scripts only in the next frame.
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
    }

    public static void Main(string[] args)
    {
        // Prefs are loaded before any scene exists, so the scripts' Start methods already see
        // saved values such as unlocked characters.
        PlayerPrefs.Open(args.Length > 0 ? args[0] : "PlayerPrefs.txt");
        Open(0);
        Console.WriteLine(State());
        // Reading stops at end of input, when ReadLine gives null; every line, even a bad one,
        // gets exactly one answer line.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Run(line));
        }
    }

    /// <summary>
    /// Loads the scene, then runs its first frame.
    /// </summary>
    public static void Open(int scene)
    {
        SceneManager.LoadScene(scene);
        // Two frames are needed because LoadScene only marks the scene as pending: the first frame
        // ends by building it, and the second runs Start and Update on its scripts.
        Frames(2 * Frame);
    }

    public static string Run(string line)
    {
        // A blank line gives no words, so words[0] throws IndexOutOfRangeException and the line is
        // reported as malformed.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                // One frame with the button down and held; Engine.Frame clears the down flag at
                // the end of each frame, so GetMouseButtonDown is true in that frame only.
                case "tap":
                    Engine.Press(Number(words[1]), Number(words[2]));
                    Frames(Frame);
                    Engine.Release();
                    break;
                // The third word is a duration in seconds: "hold 100 200 0.5" keeps the button
                // held for 30 frames, with the down flag set only in the first.
                case "hold":
                    Engine.Press(Number(words[1]), Number(words[2]));
                    Frames(Number(words[3]));
                    Engine.Release();
                    break;
                // "wait 1" runs 60 frames; "wait 0" still runs one, as Frames never runs fewer.
                case "wait":
                    Frames(Number(words[1]));
                    break;
                // Acts like a UI button's OnClick: GetMethod with Type.EmptyTypes finds only
                // public parameterless methods, and every active object's script that has one is
                // called, disabled scripts included, because Invoke skips the engine's Running
                // check; "click SelectCat" calls Cat.SelectCat.
                case "click":
                    List<MonoBehaviour> targets = Engine.Active().SelectMany(g => g.GetComponents<MonoBehaviour>())
                        .Where(c => c.GetType().GetMethod(words[1], Type.EmptyTypes) != null).ToList();
                    // Returns without running a frame, so nothing in the scene changes.
                    if (targets.Count == 0)
                    {
                        return "nothing here has " + words[1];
                    }
                    targets.ForEach(c => c.GetType().GetMethod(words[1], Type.EmptyTypes).Invoke(c, null));
                    Frames(Frame);
                    break;
                // Fakes a contact without physics: a new object named and tagged with the first
                // word (default target "player") is sent to the target's scripts; "touch coin"
                // makes an object "coin" tagged "coin", which stays in the scene, and in the
                // active list, until destroyed or the scene changes.
                case "touch":
                    string touched = words.Length > 2 ? words[2] : "player";
                    GameObject target = GameObject.Find(touched);
                    if (!target)
                    {
                        return "no object named " + touched;
                    }
                    GameObject other = new GameObject(words[1]) { tag = words[1] };
                    Collision2D contact = new Collision2D { gameObject = other };
                    target.SendMessage("OnCollisionEnter2D", contact);
                    target.SendMessage("OnCollisionStay2D", contact);
                    target.SendMessage("OnCollisionExit2D", contact);
                    // The trigger message gets a Collider2D on that object, so scripts reach its
                    // tag and gameObject through it.
                    target.SendMessage("OnTriggerEnter2D", other.AddComponent<Collider2D>());
                    Frames(Frame);
                    break;
                // Moves the player without running a frame; with no player, Find gives null and
                // the NullReferenceException comes back as "failed".
                case "at":
                    GameObject.Find("player").transform.position = new Vector3(Number(words[1]), Number(words[2]), 0);
                    break;
                default:
                    return "unknown command: " + line;
            }
        }
        catch (Exception e)
        {
            // Index and format errors mean missing or non-numeric arguments; any other error
            // reports the innermost message, which for click is the script's own exception,
            // unwrapped from the TargetInvocationException.
            return e is IndexOutOfRangeException || e is FormatException ? "malformed: " + line : "failed: " + line + ": " + (e.InnerException ?? e).Message;
        }
        return State();
    }

    static float Number(string word)
    {
        // Invariant culture, so "0.5" parses the same on every machine; "0,5" throws
        // FormatException and the line is malformed.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Frames(float seconds)
    {
        // Seconds are rounded to whole frames with at least one: 0.5 gives 30 frames, 0.01 gives
        // 0.6, rounded to 1.
        for (int i = 0; i < Math.Max(1, Math.Round(seconds / Frame)); i++)
        {
            Engine.Frame(Frame);
        }
    }

    static string Text(float value)
    {
        // At most two decimals and no trailing zeros: 3.14159 prints "3.14", 2 prints "2".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The scene, its texts, active objects, enabled images and interactable buttons, and in
    /// level_one the player's state and the saved coin total.
    /// </summary>
    static string State()
    {
        // The active list keeps only objects whose Behaviours are all scripts, so an object
        // holding a Text, Image or Button appears only in the texts, images or buttons part;
        // images are listed only when enabled, buttons only when interactable.
        List<GameObject> live = Engine.Active();
        string state = SceneManager.GetActiveScene().name
            + string.Concat(live.SelectMany(g => g.GetComponents<Text>()).Select(t => " " + t.gameObject.name + "=\"" + t.text + "\""))
            + " | active: " + string.Join(", ", live.Where(g => g.GetComponents<Behaviour>().All(b => b is MonoBehaviour)).Select(g => g.name))
            + " | images: " + string.Join(", ", live.SelectMany(g => g.GetComponents<Image>()).Where(i => i.enabled).Select(i => i.gameObject.name))
            + " | buttons: " + string.Join(", ", live.SelectMany(g => g.GetComponents<Button>()).Where(b => b.interactable).Select(b => b.gameObject.name));
        // Outside level_one, or once the player object is gone, the state stops after the UI
        // lists.
        player_controller player = GameObject.Find("player")?.GetComponent<player_controller>();
        if (player is null)
        {
            return state;
        }
        // The weapon part lists the names of player_controller's public static fields that end in
        // "b" and are currently true.
        IEnumerable<string> weapon = typeof(player_controller).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.Name.EndsWith("b") && (bool)f.GetValue(null)).Select(f => f.Name);
        return state + " | player " + Text(player.transform.position.x) + " " + Text(player.transform.position.y)
            + " gameOver=" + player.gameOver + " weapon=" + string.Join(",", weapon)
            + " collided=" + player_controller.collided + " timeScale=" + Text(Time.timeScale)
            + " totalCoins=" + PlayerPrefs.GetInt("totalCoins");
    }

    /// <summary>
    /// Makes a new object, named for the maker's use in Find and in the state line, holding one
    /// component, and returns that component.
    /// </summary>
    static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// The name is what AudioSource prints, so played sounds can be told apart in the output.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// Stands in for the inspector: creates each scene's objects and sets their public fields; a
    /// scene name not listed here builds nothing.
    /// </summary>
    static void Build(string scene)
    {
        switch (scene)
        {
            case "menu":
                MainMenu menu = Add<MainMenu>("menu");
                menu.gameObject.AddComponent<AudioSource>();
                menu.clip = Clip("click");
                menu.tcoins = Add<Text>("coins");
                menu.onn = new GameObject("on");
                menu.off = new GameObject("off");
                break;
            case "characters":
                // One object per character script, named by its lower-cased type name, such as
                // "cat".
                Component[] entries = new[] { typeof(Squirrel), typeof(Teddy), typeof(Elephant), typeof(Dog), typeof(Cat), typeof(Free) }
                    .Select(t => new GameObject(t.Name.ToLower()).AddComponent(t)).ToArray();
                foreach (Component entry in entries)
                {
                    string name = entry.gameObject.name;
                    // DeclaredOnly keeps to the fields each class declares itself: a GameObject
                    // field gets an object named like "catbutton", which Cat.Start then finds by
                    // name; an Image or Text field gets its own object such as "cat tick"; a
                    // script-typed field points at the matching entry, and First throws if no
                    // entry has that type.
                    foreach (FieldInfo field in entry.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(entry, field.FieldType == typeof(GameObject) ? new GameObject(name + "button")
                            : typeof(Behaviour).IsAssignableFrom(field.FieldType) && !typeof(MonoBehaviour).IsAssignableFrom(field.FieldType)
                                ? new GameObject(name + " " + field.Name).AddComponent(field.FieldType)
                                : entries.First(e => e.GetType() == field.FieldType));
                    }
                }
                Add<Player_Manager>("tiger").tick = Add<Image>("tiger tick");
                Add<play_>("play").text = Add<Text>("play coins");
                Add<unityads>("unityads").popUp = Add<Text>("popUp");
                break;
            case "level_one":
                AdsManager ads = Add<AdsManager>("ads");
                unityads uni = Add<unityads>("unityads");
                uni.popUp = Add<Text>("popUp");
                player_controller player = Add<player_controller>("player");
                GameObject body = player.gameObject;
                body.AddComponent<Rigidbody2D>();
                body.AddComponent<AudioSource>();
                player.force = 5;
                player.speed = 4;
                player.ads = ads;
                player.uni = uni;
                player.coinsText = Add<Text>("coins");
                player.scoreText = Add<Text>("score");
                // The three game-over panels go into one array field.
                player.gameOverMenu = new[] { new GameObject("panel 0"), new GameObject("panel 1"), new GameObject("panel 2") };
                player.revive = new GameObject("revive");
                // No field points at this object, so code can reach it only by its name.
                new GameObject("noThanx");
                // GetFields() returns the public fields; each Button field gets its own object
                // named like "<field> button", and each AudioClip field a clip named after the
                // field.
                foreach (FieldInfo field in typeof(player_controller).GetFields())
                {
                    if (field.FieldType == typeof(Button))
                    {
                        field.SetValue(player, Add<Button>(field.Name + " button"));
                    }
                    if (field.FieldType == typeof(AudioClip))
                    {
                        field.SetValue(player, Clip(field.Name));
                    }
                }
                // The holders ride on the player; the axe and the sword are in the scene, the thrown
                // weapons are prefabs.
                var holders = new (Type holder, bool thrown, Type[] parts)[]
                {
                    (typeof(Axe_Holder), false, new[] { typeof(Axe), typeof(Animator), typeof(AudioSource) }),
                    (typeof(Sword_Holder), false, new[] { typeof(Sword), typeof(Animator), typeof(AudioSource) }),
                    (typeof(Spear_Holer), true, new[] { typeof(Spear), typeof(AudioSource) }),
                    (typeof(arrow_holder), true, new Type[0]),
                    (typeof(Shurikens_holder), true, new Type[0]),
                    (typeof(rocket_holder), true, new[] { typeof(rocket_cont) })
                };
                // Each holder goes on the player's body, and the weapon is named after the
                // holder's first public GameObject field.
                foreach (var (holder, thrown, parts) in holders)
                {
                    Component component = body.AddComponent(holder);
                    FieldInfo field = holder.GetFields().First(f => f.FieldType == typeof(GameObject));
                    GameObject weapon = new GameObject(field.Name);
                    foreach (Type part in parts)
                    {
                        weapon.AddComponent(part);
                    }
                    if (weapon.GetComponent<AudioSource>() is AudioSource audio)
                    {
                        audio.clip = Clip(field.Name);
                    }
                    // Every holder must declare a public field named player; GetField gives null
                    // otherwise, and the build fails with a NullReferenceException.
                    holder.GetField("player").SetValue(component, player);
                    // Thrown weapons pass through Engine.Asset, which takes them out of the scene,
                    // so only their Instantiate copies run Update and can be found.
                    field.SetValue(component, thrown ? Engine.Asset(weapon) : weapon);
                }
                // The destructor sits eight units to the right of the origin.
                new GameObject("destructor") { tag = "destructor" }.transform.position = new Vector3(8, 0, 0);
                break;
        }
    }
}
