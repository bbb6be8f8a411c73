// The start: does the engine's part for the game's scripts. It sets up the scenes Title, Select and Stage0 to Stage14
// with the objects that their scripts use, loads Title, then reads a player's commands, one a line, and runs a frame
// after each: OBJECT METHOD [ARG...], touch TARGET [TOUCHER], wait SECONDS, pause, resume, show.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game's scripts from text commands. Start registers one set-up action per scene, loads
/// the title scene and runs a frame. Do then turns each later line into messages or clock steps and
/// runs a frame, so the scripts react. Each set-up builds plain objects with Make, attaches scripts
/// and fills their private fields by reflection through Set, all before Load wakes them. Lookups by
/// name, the listing and the touch and pause commands see only objects that are active in the
/// hierarchy.
/// </summary>
public static class Game
{
    public static void Main(string[] args)
    {
        // The first argument must be a RuntimePlatform member name, matched with case, such as
        // IPhonePlayer; any other text makes Enum.Parse throw before a scene is built, and no
        // argument means Android.
        Start(args.Length > 0 ? Enum.Parse<RuntimePlatform>(args[0]) : RuntimePlatform.Android);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Do(line);
        }
    }

    public static void Start(RuntimePlatform platform)
    {
        Application.platform = platform;
        Engine.scenes["Title"] = Title;
        Engine.scenes["Select"] = Select;
        for (int i = 0; i < 15; i++)
        {
            // A for loop shares one i over all its passes, so without this copy every stage lambda
            // would read i after the loop, 15, and Stage0 would build stage 15.
            int stageNumber = i;
            Engine.scenes["Stage" + i] = () => Stage(stageNumber);
        }
        // Load builds Title and runs Awake; this Frame then runs Start and the first Update, so
        // the title has started before the first command is read.
        Engine.Load("Title");
        Engine.Frame();
    }

    public static void Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "wait":
                // Returns without the closing Frame, as Run itself runs frames until the clock has
                // moved the given seconds: wait 1 at 30 frames a second runs 30 frames. A missing
                // or non-numeric argument throws.
                Engine.Run(double.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "pause":
            case "resume":
                Engine.Live().ForEach(g => g.SendMessage("OnApplicationPause", words[0] == "pause"));
                break;
            case "show":
                Console.WriteLine("scene " + Engine.scene);
                // Starts from the active root objects; Show descends into active children, adding
                // two spaces per level.
                Engine.Live().Where(g => g.transform.parent == null).ToList().ForEach(g => Show(g, "  "));
                break;
            case "touch":
                var target = Find(words[1]);
                // With no second word the toucher is the object named Player; if either name is
                // not found, a notice is printed and nothing is sent.
                var toucher = Find(words.Length > 2 ? words[2] : "Player");
                if (target != null && toucher != null)
                {
                    // Only a toucher with a Collider2D also sends OnTriggerEnter2D, since that
                    // message carries the collider; OnCollisionEnter2D is sent either way.
                    var collider = toucher.GetComponent<Collider2D>();
                    if (collider != null)
                    {
                        target.SendMessage("OnTriggerEnter2D", collider);
                    }
                    target.SendMessage("OnCollisionEnter2D", new Collision2D(toucher));
                }
                break;
            default:
                // Any other first word names an object, the second word the method and the rest
                // its arguments; with one word the method name is empty, which matches no method,
                // so only the frame runs.
                Find(words[0])?.SendMessage(words.Length > 1 ? words[1] : "", words.Skip(2).Select(Argument).ToArray());
                break;
        }
        Engine.Frame();
    }

    /// <summary>
    /// Tries int, then float with the invariant culture, then keeps the text: 3 gives the int 3,
    /// 2.5 gives 2.5f, and on stays a string. Engine.Call later converts these to the parameter
    /// types.
    /// </summary>
    static object Argument(string word)
    {
        if (int.TryParse(word, out var i))
        {
            return i;
        }
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : word;
    }

    static GameObject Find(string name)
    {
        var found = Engine.Live().FirstOrDefault(g => g.name == name);
        if (found == null)
        {
            Console.WriteLine("no " + name + " is shown");
        }
        return found;
    }

    static void Show(GameObject g, string indent)
    {
        var text = g.GetComponent<Text>();
        var sprite = g.GetComponent<SpriteRenderer>();
        Console.WriteLine(indent + g.name + (text != null ? ": " + text.text : "") + (sprite != null && !sprite.enabled ? " (no sprite)" : ""));
        foreach (Transform child in g.transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                Show(child.gameObject, indent + "  ");
            }
        }
    }

    // Set-up helpers: what a scene file holds.
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        // For an active object SetActive wakes it here, before any script is added, so its
        // scripts' Awake comes only from the wake Load does after the whole set-up; an inactive
        // one sleeps until a script turns it on.
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, Transform parent) => Make(name, parent).AddComponent<Text>();

    // Fills a script's private serialized field.
    static void Set(object script, string field, object value) => script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    static void EveryScene()
    {
        var sound = Make("SoundManager");
        sound.tag = "SoundManager";
        var soundManager = sound.AddComponent<SoundManager>();
        soundManager.BGM = new[] { new AudioClip("title", 90), new AudioClip("select", 90), new AudioClip("stage", 90) };
        soundManager.SE = new[] { new AudioClip("click", 0.2f), new AudioClip("se1", 0.2f), new AudioClip("death", 1) };
        soundManager.LongSE = new[] { new AudioClip("clear", 3) };
        Make("AdmobManager").AddComponent<AdmobManager>();
        Make("PushMaster").AddComponent<PushMaster>();
    }

    static void Title()
    {
        EveryScene();
        var title = Make("TitleManager").AddComponent<TitleManager>();
        title.douiPanel = Make("DouiPanel", null, false).AddComponent<DouiPanel>();
        title.douiPanel.puraporiPanel = Make("Purapori", title.douiPanel.transform, false);
        title.douiPanel.kiyakuPanel = Make("Kiyaku", title.douiPanel.transform, false);
        title.shopPanel = Make("ShopPanel", null, false);
        title.restoreButton = Make("RestoreButton", title.shopPanel.transform);
        Make("NewKakinManager").AddComponent<NewKakinManager>().nonKakinItemList = new[] { new KakinItem { productName = "noads" } };
        Make("SocialCI").AddComponent<SocialCI>();
    }

    static void Select()
    {
        EveryScene();
        var select = Make("SelectManager").AddComponent<SelectManager>();
        select.reviewPanel = Make("ReviewPanel", null, false).AddComponent<ReviewPanel>();
        // Fifteen buttons, one per stage scene registered in Start; each gets its own Number and
        // Time labels through Set, as those fields are private.
        select.stageButtonList = new StageSelectButton[15];
        for (int i = 0; i < 15; i++)
        {
            var button = select.stageButtonList[i] = Make("StageButton" + i).AddComponent<StageSelectButton>();
            Set(button, "stageText", Label("Number", button.transform));
            Set(button, "timeText", Label("Time", button.transform));
        }
    }

    static void Stage(int stageNumber)
    {
        EveryScene();
        var stage = Make("StageManager").AddComponent<StageManager>();
        stage.stageNumber = stageNumber;
        Set(stage, "timeText", Label("Time", stage.transform));
        stage.clearPanel = Make("ClearPanel", null, false);
        stage.clearPanelTimeText = Label("ClearTime", stage.clearPanel.transform);
        stage.clearPanelStageName = Label("StageName", stage.clearPanel.transform);
        Make("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";

        var player = Make("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        // The collider lets touch commands, whose toucher defaults to Player, also send
        // OnTriggerEnter2D.
        player.AddComponent<Collider2D>();
        var death = player.AddComponent<PlayerDeath>();
        Set(death, "deathEffect", Make("DeathEffect", player.transform, false));
        Set(death, "characterSprite", Make("Character", player.transform));

        Make("Goal").AddComponent<Goal>();
        Make("DeathZone").AddComponent<DeathZone>();
        Make("Gimic1").AddComponent<Gimic1>();
        var starter = Make("GimicStarter");
        starter.AddComponent<SpriteRenderer>();
        Set(starter.AddComponent<GimicStarter>(), "gimic", Make("StartedGimic", null, false));
        var destroyer = Make("GimicDestroyer");
        destroyer.AddComponent<SpriteRenderer>();
        Set(destroyer.AddComponent<GimicDestroyer>(), "gimic", Make("DestroyedGimic"));

        // Prefab takes the object out of the engine's list, so block and hazard never wake, run or
        // show; only a copy made by Instantiate, named with (Clone) added, joins the scene.
        var block = Engine.Prefab("Block");
        block.AddComponent<Collider2D>();
        var hazard = Engine.Prefab("HazardBlock");
        hazard.AddComponent<Collider2D>();
        hazard.AddComponent<Gimic1>();
        Set(Make("GimicMaker").AddComponent<GimicMaker>(), "gameObjectList", new[] { block, hazard });

        var yellow = Make("YellowGimic").AddComponent<YellowGimic>();
        Set(yellow, "childBlock", Make("YellowBlock", yellow.transform, false));
        Set(yellow, "disTime", 1f);
        Set(yellow, "appTime", 2f);
    }
}
