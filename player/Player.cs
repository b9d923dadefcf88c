// Does Unity's part for the game's scripts: creates what the first scene keeps for the whole run,
// builds each scene's objects as Unity fills serialized fields, feeds the moves (tap, click, drop,
// swipe, wait) and keeps what the screen and speaker would show, with the time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Lean.Touch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start must run before Move, Place or any scene load, since Drop, Obj and Make all use the
/// sceneObjects that Start and Build set.
/// </summary>
public static class Player
{
    /// <summary>Every line reported since Start, each with the time it was shown.</summary>
    public static readonly List<string> Log = new List<string>();

    /// <summary>Array fields get as many elements as the scripts index.</summary>
    private static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int>
    {
        ["stageWindows"] = 30, ["itemWindows"] = 40, ["pages"] = 3, ["obj_paper"] = 5, ["obj_paper_a"] = 5,
        ["obj_anim_item1"] = 3, ["obj_anim_item2"] = 3, ["obj_zabu_add"] = 3, ["obj_lamps"] = 3, ["image_lamps"] = 3,
    };

    /// <summary>Objects a scene starts with hidden.</summary>
    private static readonly Dictionary<string, string[]> StartHidden = new Dictionary<string, string[]>
    {
        ["stage14"] = new[] { "obj_player1", "obj_player2", "obj_player3" },
        ["stage23"] = new[] { "obj_otu7" },
    };

    /// <summary>Fields that the scene points at an object of another name.</summary>
    private static readonly Dictionary<string, string> FieldObjects = new Dictionary<string, string>
    {
        ["clearManager"] = "Manager", ["gameOverManager"] = "Manager", ["canvasSplash"] = "CanvasSplash", ["panelSplash"] = "SplashPanel",
    };

    /// <summary>
    /// The components that last the whole run are all added to one GameObject that is kept across
    /// scene loads. Each is filled like a scene script, so its object fields point at objects named
    /// after the fields.
    /// </summary>
    private static readonly Type[] Persistent =
    {
        typeof(StageManager), typeof(SoundControl), typeof(BgmManager), typeof(LocalizeUtil), typeof(SocialManager),
        typeof(SceneFader), typeof(ScreenFader), typeof(ADManager), typeof(UnityAdsManager), typeof(IconLinkManager),
    };

    /// <summary>
    /// Maps each name to its object in the scene being built or shown. Build replaces it for each
    /// scene, so Obj returns one object per name per scene. Drop uses it to tell a known object
    /// that isn't found from one that was never made.
    /// </summary>
    private static Dictionary<string, GameObject> sceneObjects;
    /// <summary>
    /// Index in Log where the current move's lines begin. The report handler looks for an earlier
    /// line with the same key only from here on.
    /// </summary>
    private static int moveStart;

    static Player()
    {
        EngineHost.Report += (line, key) =>
        {
            // A value changing in a fade shows once a move, at its latest.
            if (key != null)
            {
                // The time prefix is 9 characters (a seven-wide time and two spaces), so
                // Substring(9) leaves the reported line. For example, key alpha finds "   0.25
                // alpha 0.5" from this move, and that line is removed before the new one is added.
                int earlier = Log.FindIndex(moveStart, e => e.Substring(9).StartsWith(key + " "));
                if (earlier >= 0) Log.RemoveAt(earlier);
            }
            Log.Add(string.Format(CultureInfo.InvariantCulture, "{0,7:0.00}  {1}", Time.time, line));
        };
    }

    /// <summary>
    /// Starts a fresh run at the named scene; a stage is entered as from the select screen. Saved
    /// progress is kept under dataPath when one is given.
    /// </summary>
    public static void Start(string scene, string dataPath = null)
    {
        // The engine is reset and the log cleared first, so nothing from an earlier run shows. The
        // builder is set before any scene loads.
        EngineHost.Reset();
        Log.Clear();
        moveStart = 0;
        if (dataPath != null) Application.persistentDataPath = dataPath;
        EngineHost.SceneBuilder = Build;
        // The managers are made through the host so they are woken the way scene objects are. This
        // sceneObjects only holds the objects their fields point at.
        EngineHost.Create(() =>
        {
            sceneObjects = new Dictionary<string, GameObject>();
            GameObject managers = new GameObject("GameManagers");
            foreach (Type type in Persistent) Fill(managers.AddComponent(type));
            UnityEngine.Object.DontDestroyOnLoad(managers);
        });
        // A stage goes through StageManager and ScreenFader as the select screen would, so
        // StageNumber is set and the fade runs. Other scenes load directly.
        int stage = StageOf(scene);
        if (stage > 0)
        {
            StageManager.Instance.selectStage(stage);
            ScreenFader.Instance.StartFade(stage);
        }
        else SceneManager.LoadScene(scene);
        CanvasGroup fade = ScreenFader.Instance.GetComponent<CanvasGroup>();
        // Frames run until the wanted scene is active and the fade is clear, for at most 200
        // frames. For example, a stage needs its 0.5 s fade out and its 0.5 s fade back in to
        // finish. If the limit is reached, Start returns anyway.
        for (int i = 0; i < 200 && (SceneManager.GetActiveScene().name != scene || fade.alpha > 0); i++) EngineHost.Frame();
        EngineHost.Frame();
    }

    /// <summary>Plays one move; a wrong one is reported as an error line.</summary>
    public static void Move(string line)
    {
        // Lines reported from here on belong to this move.
        moveStart = Log.Count;
        // A move splits into at most three words, and the third keeps its inner spaces: "drop key
        // Door A" gives drop, key and "Door A".
        string[] words = line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // A move of one word has no target, so it falls to the unknown-move error.
            switch (words.Length > 1 ? words[0] : "")
            {
                case "tap": Tap(words[1], words.Length > 2 ? words[2] : null); break;
                case "click": Shown(words[1]).GetComponent<Button>().onClick.Invoke(); break;
                case "drop": Drop(words[1], words.Length > 2 ? words[2] : ""); break;
                // Left is a negative x distance, which the page views turn into the next page.
                case "swipe": Swipe(words[1] == "left" ? -400 : words[1] == "right" ? 400 : throw new MoveException("swipe left or right")); break;
                // Wait returns here, so it skips the closing frame below.
                case "wait": EngineHost.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return;
                default: throw new MoveException("unknown move: " + line.Trim());
            }
        }
        catch (Exception e)
        {
            // Methods called by reflection in Tap throw TargetInvocationException, so its inner
            // error is the one reported. A MoveException shows only its message, while other
            // errors keep their type name.
            Exception cause = e is TargetInvocationException t ? t.InnerException : e;
            EngineHost.Say("error " + (cause is MoveException ? "" : cause.GetType().Name + ": ") + cause.Message);
        }
        // Every move except wait, failed ones included, ends with one frame, so whatever the move
        // started gets its first update.
        EngineHost.Frame();
    }

    private class MoveException : Exception
    {
        public MoveException(string message) : base(message) { }
    }

    /// <summary>
    /// Gives the stage number of a scene name, or 0 when there is none. "stage12" gives 12, the two
    /// SP scenes give STAGE_SP and the number after it, and "stage10-1" gives 0 because its suffix
    /// does not parse.
    /// </summary>
    private static int StageOf(string scene)
    {
        if (scene == Const.SP_SCENE) return Const.STAGE_SP;
        if (scene == Const.SP_SCENE_2) return Const.STAGE_SP + 1;
        return scene.StartsWith(Const.SCENE_STAGE) && int.TryParse(scene.Substring(Const.SCENE_STAGE.Length), out int n) ? n : 0;
    }

    /// <summary>
    /// The target is either Method or Type.Method. Candidates are components on active objects,
    /// with the object list taken in reverse, each paired with its first public method of that name
    /// that fits the argument count. Several types answering is an error; several objects of one
    /// type use the first found.
    /// </summary>
    private static void Tap(string target, string arg)
    {
        string[] parts = target.Split('.');
        string typeName = parts.Length > 1 ? parts[0] : null, method = parts[parts.Length - 1];
        var answers = EngineHost.AllObjects.Reverse().Where(o => o.activeInHierarchy)
            .SelectMany(o => o.GetComponents<MonoBehaviour>())
            .Where(c => typeName == null || c.GetType().Name == typeName)
            .Select(c => (c, m: c.GetType().GetMethods().FirstOrDefault(m => m.Name == method && Takes(m, arg == null ? 0 : 1))))
            .Where(p => p.m != null).ToList();
        if (answers.Count == 0) throw new MoveException("nothing on screen answers " + target);
        var types = answers.Select(p => p.c.GetType().Name).Distinct().ToList();
        if (types.Count > 1) throw new MoveException(method + " is answered by " + string.Join(" and ", types) + ": name one");
        var found = answers[0];
        object[] args = found.m.GetParameters()
            .Select((p, i) => i == 0 && arg != null ? Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
        object result = found.m.Invoke(found.c, args);
        // Calling a coroutine method only creates its enumerator, so it is started on the
        // component that owns it.
        if (result is IEnumerator routine) ((MonoBehaviour)found.c).StartCoroutine(routine);
    }

    /// <summary>A swipe reaches the touch listeners and, as a drag, the scroll views on screen.</summary>
    private static void Swipe(float dx)
    {
        // The touch listeners get the swipe first. Each active SnapScrollRect then gets it as a
        // finished drag, so with hIndex 0 a left swipe (dx -400) turns to page 1. The list of
        // views is taken before any of them is called.
        LeanTouch.Swipe(new Vector2(dx, 0));
        foreach (SnapScrollRect view in EngineHost.AllObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<SnapScrollRect>()).ToList())
            view.OnEndDrag(new UnityEngine.EventSystems.PointerEventData { delta = new Vector2(dx, 0) });
    }

    /// <summary>Whether the method can be called with that many arguments, the rest left at their defaults.</summary>
    private static bool Takes(MethodInfo method, int count) =>
        method.GetParameters().Count(p => !p.IsOptional) <= count && count <= method.GetParameters().Length;

    private static GameObject Shown(string name) =>
        GameObject.Find(name) ?? throw new MoveException(name + " is not on screen");

    private static void Drop(string itemTag, string targetName)
    {
        // The bag is the objects item1 to item5, and the first one whose tag equals the given item
        // name is used.
        GameObject item = Enumerable.Range(1, 5).Select(i => GameObject.Find("item" + i)).FirstOrDefault(o => o != null && o.tag == itemTag)
            ?? throw new MoveException(itemTag + " is not in the bag");
        GameObject target = GameObject.Find(targetName);
        // A target the scene never made is created on its first drop, so any name can be tried. A
        // target that was made but isn't found is not on screen, and that is an error.
        if (target == null)
        {
            if (sceneObjects.ContainsKey(targetName)) throw new MoveException(targetName + " is not on screen");
            target = sceneObjects[targetName] = new GameObject(targetName);
        }
        // The item's check is called directly with the target's collider, which is added when
        // missing, in place of a physics contact.
        Collider2D collider = target.GetComponent<Collider2D>() ?? target.AddComponent<Collider2D>();
        item.GetComponent<ItemUseCheck>().OnTriggerEnter2D(collider);
    }

    /// <summary>Puts an object with these components into the current scene, filled and woken as the builder does.</summary>
    public static GameObject Place(string name, params Type[] components)
    {
        GameObject placed = null;
        // Create runs this callback the way scene objects are made, so the new components are
        // woken like built ones. placed is set inside the callback.
        EngineHost.Create(() =>
        {
            placed = Obj(name);
            foreach (Type type in components) Fill(placed.AddComponent(type));
        });
        return placed;
    }

    /// <summary>
    /// Scenes not listed are stages: "stage7" gives Stage7Action, found by name in the game's
    /// assembly. A name that gives no such type throws.
    /// </summary>
    private static Type[] ScriptsOf(string scene)
    {
        switch (scene)
        {
            case Const.SCENE_TITLE: return new[] { typeof(SplashManager) };
            case Const.SCENE_SELECT: return new[] { typeof(SelectManager), typeof(PageNation), typeof(SelectStageSwipe) };
            case Const.SCENE_ITEMS: return new[] { typeof(ItemLibraryManager) };
            case Const.SCENE_ENDING: return new[] { typeof(EndingManager) };
            case Const.SP_SCENE: return new[] { typeof(SP1Action) };
            case Const.SP_SCENE_A: return new[] { typeof(SP_a_Action) };
            case Const.SP_SCENE_B: return new[] { typeof(SP_b_Action) };
            case Const.SP_SCENE_C: return new[] { typeof(SP_c_Action) };
            case Const.SP_SCENE_D: return new[] { typeof(SP_d_Action) };
            case Const.SP_SCENE_2: return new[] { typeof(SP2Action) };
        }
        // Stage 10's and 20's further scenes (stage10-1 …) are built as their stage.
        Type stage = typeof(Const).Assembly.GetType("Stage" + StageOf(scene.Split('-')[0]) + "Action");
        return stage == null ? throw new ArgumentException("there is no scene " + scene) : new[] { stage };
    }

    /// <summary>Builds a scene: one object per serialized field name, and the shared stage objects.</summary>
    private static void Build(string scene)
    {
        // Order matters here. The shared objects and the Manager's scripts are filled before the
        // scene's own scripts, so Make finds them instead of adding copies.
        sceneObjects = new Dictionary<string, GameObject>();
        Type[] scripts = ScriptsOf(scene);
        // The splash panel sits under the splash canvas; these are the objects that the
        // canvasSplash and panelSplash fields map to.
        if (scene == Const.SCENE_TITLE) Obj("SplashPanel").transform.parent = Obj("CanvasSplash").transform;
        // The scroll view is filled before the select scripts, so their SnapScrollRect fields find
        // this one.
        if (scene == Const.SCENE_SELECT) Fill(Obj("Scroll View").AddComponent<SnapScrollRect>());
        // Every scene except title, select and items shares the play UI: the Manager object with
        // its four managers, the bag slots item1 to item5, the clear and game-over texts, the menu
        // button and the stage number.
        if (scene != Const.SCENE_TITLE && scene != Const.SCENE_SELECT && scene != Const.SCENE_ITEMS)
        {
            GameObject manager = Obj("Manager");
            manager.tag = "Manager";
            foreach (Type type in new[] { typeof(ActionManager), typeof(ItemManager), typeof(GameOverManager), typeof(ClearManager) })
                Fill(manager.AddComponent(type));
            for (int i = 1; i <= 5; i++) Obj("item" + i).AddComponent<ItemUseCheck>();
            Tagged("CL/headertext", "clearPanel");
            Tagged("nextFromCL", "clearPanel");
            Tagged("GO/headertext", "gameOverPanel");
            Tagged("nextFromGO", "gameOverPanel");
            Fill(Obj("MenuButton").AddComponent<MenuManager>());
            Fill(Obj("InMenuStageNumber").AddComponent<InMenuStageNumber>());
        }
        // Each scene script sits on an object named after its type, and the page listener below
        // relies on that.
        foreach (Type type in scripts) Fill(Obj(type.Name).AddComponent(type));
        if (scene == Const.SCENE_SELECT)
        {
            // The select screen turns its pages by its swipe listener, not by dragging the view.
            SnapScrollRect view = Obj("Scroll View").GetComponent<SnapScrollRect>();
            // With horizontal off, OnEndDrag ignores drags, so a swipe turns the page only once.
            view.horizontal = false;
            view.onPageChanged.AddListener(Obj(nameof(PageNation)).GetComponent<PageNation>().onPageScrolled);
        }
        // Objects are hidden last, after every script has taken its references to them.
        if (StartHidden.TryGetValue(scene, out string[] hidden))
            foreach (string name in hidden) Obj(name).SetActive(false);
    }

    private static void Tagged(string tag, string parent)
    {
        // The object is both named and tagged with the tag, and put under the panel, so hiding the
        // panel hides it too.
        GameObject obj = Obj(tag);
        obj.tag = tag;
        obj.transform.parent = Obj(parent).transform;
    }

    /// <summary>
    /// The scene's object of that name, made with the UI parts the scripts reach; its frame
    /// animation has one blank frame, as the art isn't here.
    /// </summary>
    private static GameObject Obj(string name)
    {
        // Each name is made once per scene; later calls return the same object.
        if (sceneObjects.TryGetValue(name, out GameObject obj)) return obj;
        obj = sceneObjects[name] = new GameObject(name);
        Image image = obj.AddComponent<Image>();
        // Every object carries the UI parts the scripts reach, so GetComponent calls for them find
        // one.
        foreach (Type part in new[] { typeof(Button), typeof(CanvasGroup), typeof(Text), typeof(Animator) }) obj.AddComponent(part);
        SpriteAnimation animation = obj.AddComponent<SpriteAnimation>();
        animation.clip = new[] { new Sprite { name = name + "_frame" } };
        animation.intervals = new[] { 0.5f };
        // animTargetImage is private, so the frame target is set by reflection to this object's
        // Image.
        typeof(SpriteAnimation).GetField("animTargetImage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(animation, image);
        return obj;
    }

    /// <summary>Fills a script's serialized fields as the scene would.</summary>
    private static void Fill(Component script)
    {
        // Walks from the script's type up to the first UnityEngine type, so fields declared in the
        // game's own base classes are filled too. DeclaredOnly makes each field come up only once.
        for (Type type = script.GetType(); type.Namespace?.StartsWith("UnityEngine") != true; type = type.BaseType)
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Readonly fields are skipped. Public fields are filled unless marked
                // NonSerialized, and private ones only when marked SerializeField.
                if (field.IsInitOnly || (field.IsPublic ? field.IsDefined(typeof(NonSerializedAttribute)) : !field.IsDefined(typeof(SerializeField)))) continue;
                // Some fields point at an object of another name; for example, clearManager
                // resolves to Manager.
                string name = FieldObjects.TryGetValue(field.Name, out string other) ? other : field.Name;
                Type fieldType = field.FieldType;
                // A null string becomes empty and a set string keeps its value. Other non-Unity
                // fields, such as numbers, are left as they are.
                if (fieldType == typeof(string)) field.SetValue(script, field.GetValue(script) ?? "");
                else if (fieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(fieldType.GetElementType()))
                {
                    // Arrays of Unity objects get the size given in ArraySizes, or no elements.
                    // For example, itemWindows gets 40 elements, named itemWindows[0] to
                    // itemWindows[39].
                    Array items = Array.CreateInstance(fieldType.GetElementType(), ArraySizes.TryGetValue(name, out int n) ? n : 0);
                    for (int i = 0; i < items.Length; i++)
                    {
                        items.SetValue(Make(fieldType.GetElementType(), name + "[" + i + "]"), i);
                        // Each stage window gets a child named Image. Its key keeps the window's
                        // index, so each window has its own child.
                        if (name != "stageWindows") continue;
                        GameObject mark = Obj(name + "[" + i + "]/Image");
                        mark.name = "Image";
                        mark.transform.parent = Obj(name + "[" + i + "]").transform;
                    }
                    field.SetValue(script, items);
                }
                else if (typeof(UnityEngine.Object).IsAssignableFrom(fieldType)) field.SetValue(script, Make(fieldType, name));
            }
    }

    private static object Make(Type type, string name)
    {
        // Objects are made by name. Assets such as sprites or clips are new empty instances that
        // carry the name.
        if (type == typeof(GameObject)) return Obj(name);
        if (!typeof(Component).IsAssignableFrom(type))
        {
            var asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        // Engine components come from the object of that name. Game components are shared: one
        // already anywhere in the scene is reused, so a field typed ActionManager gets the
        // Manager's.
        bool engineType = type.Namespace?.StartsWith("UnityEngine") == true;
        Component existing = engineType ? Obj(name).GetComponent(type)
            : sceneObjects.Values.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
        if (existing != null) return existing;
        // The component is added before Fill, so a field pointing back at this type finds it
        // instead of adding another.
        Component made = Obj(name).AddComponent(type);
        if (made is CanvasScaler scaler) scaler.referenceResolution = new Vector2(1080, 1920);
        if (!engineType) Fill(made);
        return made;
    }
}
