/*
 * Registers the splash, loading and main scenes with the engine and builds each one in code from
 * small helpers. Components added through Add, New and the helpers built on them are recorded.
 * Done, the last call of each builder, fills the serialized engine fields left empty, marks the
 * recorded prefabs as templates and empties both lists. BuildMain calls the area builders in an
 * order where each reads only statics set earlier.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The game's scenes in build order, built in code as their scene files would hold them. The main
/// scene is spread over the Scenes.*.cs files by area.
/// </summary>
static partial class Scenes
{
    public const string MainScene = "main";
    const int Maps = 10, Cats = 20;

    /// <summary>
    /// Holds the components added through Add since the last Done; engine components added with
    /// AddComponent directly are not recorded.
    /// </summary>
    static readonly List<Component> made = new List<Component>();
    static readonly List<GameObject> prefabs = new List<GameObject>();

    public static void Register()
    {
        Engine.RegisterScene("splash", () => {
            New<SplashScripts>("Splash");
            Done();
        });
        Engine.RegisterScene("load1", Load1);
        Engine.RegisterScene(MainScene, BuildMain);
    }

    static void Load1()
    {
        LoadSceneObj l = New<LoadSceneObj>("Loading");
        l.SceneLoad = MainScene;
        l.bgs = new Sprite[Maps];
        l.FadeImageCanvas = l.gameObject.AddComponent<CanvasGroup>();
        Done();
    }

    static void BuildMain()
    {
        // Managers comes first because later builders read the managers it stores. Each later call
        // likewise reads statics set by calls above it, as Skill reads buySkill from Menu.
        Managers();
        MapAndCats();
        MainScreen();
        Menu();
        HeroesAndUpgrades();
        Skill();
        Popups();
        Tutorials();
        Late();
        Done();
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // SetParent with false keeps the given local position instead of the world one.
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static GameObject Obj(string name, Transform parent, float x, float y)
    {
        GameObject go = Obj(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        T c = go.AddComponent<T>();
        made.Add(c);
        return c;
    }

    static T New<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Add<T>(Obj(name, parent, active));
    }

    /// <summary>A prefab asset: marked as a template once the scene is filled.</summary>
    static T Prefab<T>(T c) where T : Component
    {
        prefabs.Add(c.gameObject);
        return c;
    }

    static GameObject Prefab(GameObject go)
    {
        prefabs.Add(go);
        return go;
    }

    static SkeletonAnimation Spine(string name, Transform parent, bool active)
    {
        return Obj(name, parent, active).AddComponent<SkeletonAnimation>();
    }

    static AttentionItem Badge(Transform parent)
    {
        return New<AttentionItem>("Badge", parent);
    }

    /// <summary>Sets a field by name, private [SerializeField] ones too.</summary>
    static void Set(object o, string field, object v)
    {
        // Finds instance fields of any access on the object's own type. A private field declared
        // on a base class, or a mistyped name, gives null, and SetValue then throws.
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, v);
    }

    static Text Label(Transform parent, string name, int word = 0)
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        // Word 0 means a plain Text; any other id adds a WordItem bound to it.
        if (word != 0) {
            WordItem w = Add<WordItem>(t.gameObject);
            Set(w, "LbContent", t);
            Set(w, "m_Id", word);
        }
        return t;
    }

    static WordItemValue Value(Transform parent, string name, int word)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Text>();
        WordItemValue v = Add<WordItemValue>(go);
        Set(v, "m_Id", word);
        return v;
    }

    /// <summary>A button whose onClick calls the handler as the scene file holds it.</summary>
    static GameObject Bt<T>(Transform parent, string name, T target, Action<T> call) where T : Object
    {
        return On(Obj(name, parent), target, call);
    }

    static GameObject On<T>(GameObject go, T target, Action<T> call) where T : Object
    {
        go.AddComponent<Button>().onClick.AddPersistentListener(target, call);
        Add<ButtonEffect>(go);
        return go;
    }

    static MyButton MyBt<T>(Transform parent, string name, T target, Action<T> call) where T : Object
    {
        return Add<MyButton>(Bt(parent, name, target, call));
    }

    static PopUpScripts Popup(string name, Transform parent, bool active = false, int typeMenu = 1, bool sound = true, bool ads = false)
    {
        // Popups start inactive and play sound by default; menu type, sound and ads are private
        // fields set by name.
        PopUpScripts p = New<PopUpScripts>(name, parent, active);
        Set(p, "typeMenu", typeMenu);
        Set(p, "isPlaySound", sound);
        Set(p, "isShowAds", ads);
        return p;
    }

    static void Close(PopUpScripts p, string name)
    {
        Bt(p.transform, name, p, x => x.OnClosePopup());
    }

    /// <summary>
    /// Gives each engine-typed serialized field left empty what the scene file holds there: a
    /// child object with that component, or a blank asset; then marks the prefabs.
    /// </summary>
    static void Done()
    {
        // For each component, walks from its type up to the first engine base type, so only fields
        // declared by the game's classes are looked at.
        foreach (Component c in made)
            for (Type t = c.GetType(); !IsEngine(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    // Only fields Unity would serialize: public or [SerializeField], and neither
                    // hidden nor non-serialized.
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector)) || f.IsDefined(typeof(NonSerializedAttribute)))
                        continue;
                    if (f.FieldType.IsArray && IsEngine(f.FieldType.GetElementType())) {
                        var a = (Array)f.GetValue(c);
                        // A null array is left null. In an array made with a length, each slot
                        // that Unity's null test finds empty gets a new child named after the
                        // field plus the index: for field f, slot 3 becomes f3.
                        for (int i = 0; a != null && i < a.Length; i++)
                            if (a.GetValue(i) as Object == null)
                                a.SetValue(Make(f.FieldType.GetElementType(), c, f.Name + i), i);
                    } else if (IsEngine(f.FieldType) && f.GetValue(c) as Object == null) {
                        f.SetValue(c, Make(f.FieldType, c, f.Name));
                    }
                }
        made.Clear();
        foreach (GameObject go in prefabs)
            UnityEngine.Engine.Template(go);
        prefabs.Clear();
    }

    static bool IsEngine(Type t)
    {
        // Engine here means derived from UnityEngine.Object and defined in the same assembly as
        // it.
        return typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly;
    }

    static object Make(Type t, Component owner, string name)
    {
        // Assets are made here: ScriptableObjects through CreateInstance, other types through a
        // constructor that may be non-public. The owner is not read on this path, which lets Asset
        // pass null.
        if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
            return typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : Activator.CreateInstance(t, true);
        GameObject go = Obj(name, owner.transform);
        if (t == typeof(GameObject))
            return go;
        // Components get a fresh child named after the field. These are not recorded, so the made
        // list Done is looping over does not change while the loop runs.
        return t == typeof(Transform) ? go.transform : go.AddComponent(t);
    }
}
