// The host's part, done by the Unity editor and player in the game itself: builds the scenes "Level"
// and "ProgressScene" with their inspector values, runs the frames and turns typed lines into mouse input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    static readonly Texture2D pointer = new Texture2D { name = "Pointer" }, hand = new Texture2D { name = "Hand" };
    static readonly GameObject smoke = Effect("Smoke", 1), stomp = Effect("Stomp", 1), harvesterSound = Effect("HarvesterSound", 1);
    static readonly GameObject wave = WavePrefab(), monster = MonsterPrefab();
    static readonly ProgressBar bar = Bar<ProgressBar>("ProgressBar", null);
    static readonly Transmitter[] towers = { Tower(0, 3, 2, 1, 50), Tower(1, 2.5f, 3, 2, 100), Tower(2, 2, 4, 3, 150) };

    public static void Main()
    {
        Start();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try
            {
                Command(line, Console.Out);
            }
            catch (Exception)
            {
                Command("", Console.Out);
            }
        }
    }

    public static void Start()
    {
        bar.gameObject.SetActive(false);
        Engine.AddScene("Level", Level);
        Engine.AddScene("ProgressScene", ProgressScene);
        SceneManager.LoadScene("Level");
        Engine.Frame();
        Engine.Frame();
    }

    public static void Command(string line, TextWriter output)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault() + words.Length)
        {
            case "wait2":
                Engine.Run(Number(words[1]));
                break;
            case "mouse3":
                Engine.pointer = new Vector3(Number(words[1]), Number(words[2]), 0);
                Engine.Frame();
                break;
            case "press1":
            case "release1":
                Engine.pressed = words[0] == "press";
                Engine.Frame();
                break;
            case "drag3" when words[2] == "ui":
            case "drag4":
                Drag(GameObject.Find("Shop" + words[1]).GetComponent<TransmitterUI>(), words.Skip(2).ToArray());
                break;
            case "click2":
                GameObject.Find(words[1]).GetComponent<Button>().onClick.Invoke();
                Engine.Frame();
                break;
            case "show1":
                output.WriteLine("Scene " + SceneManager.GetActiveScene().name);
                foreach (GameObject g in Engine.live)
                {
                    string text = g.GetComponent<Text>()?.text.Replace("\n", "|");
                    output.WriteLine($"{g.name} {g.transform.position} {g.transform.localScale}{(g.activeInHierarchy ? "" : " inactive")}{(text == null ? "" : " \"" + text + "\"")}");
                }
                break;
            default:
                output.WriteLine("usage: wait S | mouse X Y | press | release | drag TIER X Y | drag TIER ui | click NAME | show");
                break;
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>Drags from the shop entry over a few frames, as a hand would, and drops on the field or back over the shop.</summary>
    static void Drag(TransmitterUI entry, string[] target)
    {
        Vector3 from = entry.transform.position;
        bool overShop = target[0] == "ui";
        Vector3 to = overShop ? from : new Vector3(Number(target[0]), Number(target[1]), 0);
        var data = new PointerEventData { position = Engine.pointer = from };
        Engine.pressed = true;
        entry.OnBeginDrag(data);
        Engine.Frame();
        for (int i = 1; i <= 5; i++)
        {
            data.position = Engine.pointer = Vector3.Lerp(from, to, i / 5f);
            entry.OnDrag(data);
            Engine.Frame();
        }
        data.pointerCurrentRaycast = new RaycastResult { gameObject = overShop ? entry.gameObject : null };
        entry.OnEndDrag(data);
        Engine.pressed = false;
        Engine.Frame();
    }

    static void Level()
    {
        Add<Camera>(Make("Main Camera", 0, 0)).transform.position = new Vector3(0, 0, -10);
        Add<GameController>(Make("GameController"), ("timeToFinish", 8));
        Add<EventManager>(Make("EventManager"));
        Add<MissionData>(Make("MissionData"), ("taxes", new[] { 100, 150, 200 }));
        GameObject canvas = Make("Canvas");
        Add<Canvas>(canvas);
        Add<GUIController>(canvas, ("progressBarPrefab", bar), ("taxText", Label("Tax", canvas, -8, 5)), ("dayText", Label("Day", canvas, -6, 5)));
        Add<StorageLabel>(Label("Storage", canvas, -2, 5).gameObject);
        Add<MaxStorageLabel>(Label("MaxStorage", canvas, 0, 5).gameObject);
        Bar<StorageBar>("StorageBar", canvas.transform).transform.position = new Vector3(2, 5, 0);
        Add<PlaneTimeLabel>(Label("PlaneTime", canvas, 0, 0).gameObject);
        for (int tier = 0; tier < 3; tier++)
        {
            GameObject entry = Make("Shop" + tier, -8 + 2 * tier, -5, canvas.transform);
            Text Field(string name) => Label(name + tier, entry, entry.transform.position.x, -5);
            Add<TransmitterUI>(entry, ("transmitterLevel", tier), ("transmitterPrefab", towers[tier]), ("freq", Field("Freq")), ("radius", Field("Radius")),
                ("delay", Field("Delay")), ("cost", Field("Cost")), ("count", Field("Count")), ("plusButton", Add<Button>(Make("Plus" + tier, -7 + 2 * tier, -5, entry.transform))));
        }
        GameObject harvester = Make("Harvester");
        Add<Harvester>(harvester, ("wave", wave), ("devouringMonster", smoke), ("smokeDevour", smoke), ("harvesterSound", harvesterSound),
            ("mousePointer", pointer), ("mouseHand", hand), ("waveRange", 3), ("waveFrequency", 10), ("delay", 1));
        Add<CircleCollider2D>(harvester, ("radius", 0.5));
        Add<MonsterSpawner>(Make("MonsterSpawner", 12, 0), ("monster", monster), ("delay", 3), ("min", 2), ("max", 4), ("spawnCount", 3));
        GameObject carryall = Make("Carryall", 0, 3);
        Add<Animation>(carryall, ("length", 3)).events.AddRange(new[] { (1f, "Grab"), (3f, "FlewAway") });
        Add<Carryall>(carryall);
    }

    static void ProgressScene()
    {
        GameObject canvas = Make("Canvas");
        Add<Canvas>(canvas);
        Add<SumUpLabelList>(Label("SumUp", canvas, 0, 2).gameObject);
        Add<BankBallanceLabel>(Label("Bank", canvas, 0, 4).gameObject);
        ToLevel(Make("Next", -2, -2, canvas.transform)).AddComponent<OnNextLevel>();
        ToLevel(Make("Restart", 2, -2, canvas.transform)).AddComponent<OnRestartProgress>();
    }

    /// <summary>A button whose click also loads "Level", as set in the inspector.</summary>
    static GameObject ToLevel(GameObject button)
    {
        LoadSceneOnButton loader = Add<LoadSceneOnButton>(button);
        Add<Button>(button).onClick.AddListener(() => loader.MoveToScene("Level"));
        return button;
    }

    static Transmitter Tower(int tier, float frequency, float range, float pickUpDelay, int cost)
    {
        GameObject tower = Make("Tower" + tier);
        Transmitter transmitter = Add<Transmitter>(tower, ("wave", wave), ("devouringMonster", smoke), ("smokeOnStomp", smoke), ("smokeOnDevour", smoke),
            ("stompSound", stomp), ("solidOutline", Add<SolidWave>(tower, ("waveComponent", Make("Outline", 0, 0, tower.transform)))),
            ("mousePointer", pointer), ("mouseHand", hand), ("frequency", frequency), ("range", range), ("pickUpDelay", pickUpDelay), ("placeDelay", 1), ("cost", cost));
        Add<Animator>(tower);
        Add<AudioSource>(tower);
        Add<Rigidbody2D>(tower);
        Add<CircleCollider2D>(tower, ("radius", 0.4));
        return transmitter;
    }

    static GameObject MonsterPrefab()
    {
        GameObject prefab = Make("Monster");
        prefab.tag = "Monster";
        Add<Monster>(prefab, ("speed", 0.5));
        Add<Rigidbody2D>(prefab);
        Add<CircleCollider2D>(prefab, ("radius", 0.3));
        return prefab;
    }

    static GameObject WavePrefab()
    {
        GameObject prefab = Make("Wave");
        Add<Wave>(prefab, ("waveComponent", Make("Ring", 0, 0, prefab.transform)), ("destroyAfter", 1.5));
        return prefab;
    }

    static GameObject Effect(string name, float seconds)
    {
        GameObject prefab = Make(name);
        Add<DestroyByTime>(prefab, ("time", seconds));
        return prefab;
    }

    static T Bar<T>(string name, Transform parent) where T : ProgressBar, new()
    {
        GameObject made = Make(name, 0, 0, parent);
        return Add<T>(made, ("fill", Make("Fill", 0, 0, made.transform).transform));
    }

    static Text Label(string name, GameObject parent, float x, float y) => Add<Text>(Make(name, x, y, parent.transform));

    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
    {
        var made = new GameObject(name);
        made.transform.SetParent(parent);
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    /// <summary>Adds the component with its serialized fields set, as the inspector does.</summary>
    static T Add<T>(GameObject target, params (string field, object value)[] fields) where T : Component, new()
    {
        T component = target.AddComponent<T>();
        foreach (var (field, value) in fields)
        {
            FieldInfo info = null;
            for (Type type = typeof(T); info == null; type = type.BaseType)
            {
                info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            info.SetValue(component, info.FieldType.IsPrimitive ? Convert.ChangeType(value, info.FieldType) : value);
        }
        return component;
    }
}
