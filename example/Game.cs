using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does what Unity's player does: loads the scenes, runs frames at 60 a second, turns commands
/// into input and button presses, and tells what changed on screen.
/// </summary>
public class Game
{
    const float Dt = 1f / 60f;
    static bool registered;

    /// <summary>Set by `quit` or by the game's Application.Quit.</summary>
    public bool Over { get; private set; }

    /// <summary>A fresh start: loads scene 0 and runs the first frame.</summary>
    public string[] Start()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (!registered) {
            registered = true;
            Scenes.Register();
        }
        Engine.Reset();
        Over = false;
        SceneManager.LoadScene(0);
        Engine.Frame(Dt);
        return Changes(new List<string>());
    }

    public string[] Run(string command)
    {
        string[] a = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var o = new List<string>();
        string c = a.Length > 0 ? a[0] : "";
        int need = c == "tap" ? 3 : c == "wait" || c == "pause" || c == "click" ? 2 : 1;
        float x = 0, y = 0;
        if (a.Length < need || need > 1 && c != "click" && !(Num(a[1], out x) && (need < 3 || Num(a[2], out y)))) {
            if (a.Length > 0)
                o.Add("usage: wait S | look | tap X Y | click NAME | buttons | back | pause S | quit");
            return o.ToArray();
        }
        switch (c) {
            case "wait":
                for (int i = (int)Math.Round(x * 60); i > 0 && !Engine.QuitRequested; i--)
                    Engine.Frame(Dt);
                break;
            case "look":
                Look(o);
                break;
            case "tap":
                Tap(new Vector2(x, y));
                break;
            case "click":
                if (!Click(a[1]))
                    o.Add("no button " + a[1] + " on screen");
                break;
            case "buttons":
                o.AddRange(Buttons().Select(b => b.name));
                break;
            case "back":
                Input.SetKeyUp(KeyCode.Escape);
                Engine.Frame(Dt);
                break;
            case "pause":
                Engine.Pause(true);
                Thread.Sleep((int)(x * 1000));
                Engine.Pause(false);
                Engine.Frame(Dt);
                break;
            case "quit":
                Engine.Quit();
                Over = true;
                break;
            default:
                o.Add("unknown command: " + c);
                break;
        }
        return Changes(o);
    }

    static bool Num(string s, out float v)
    {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
    }

    static string At(Vector3 p)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", p.x, p.y);
    }

    /// <summary>
    /// The screen notes since the last command: each label's final text, each object shown or
    /// hidden that did not end as it began, leaving out what lies in a hidden part of the screen;
    /// then the device lines.
    /// </summary>
    string[] Changes(List<string> o)
    {
        if (Engine.QuitRequested && !Over) {
            Engine.Quit();
            Over = true;
        }
        var first = new Dictionary<string, string>();
        var last = new Dictionary<string, string>();
        var keys = new List<string>();
        foreach (string l in Engine.TakeScreen()) {
            string key = l.StartsWith("label ") ? l.Substring(0, l.IndexOf(": ")) : "object " + l.Substring(l.IndexOf(' ') + 1);
            if (!first.ContainsKey(key)) {
                first[key] = l;
                keys.Add(key);
            }
            last[key] = l;
        }
        ILookup<string, GameObject> at = Engine.Objects().ToLookup(Engine.PathOf);
        foreach (string k in keys) {
            string l = last[k], path = k.Substring(k.IndexOf(' ') + 1);
            if (l.StartsWith("hidden "))
                path = path.Contains('/') ? path.Substring(0, path.LastIndexOf('/')) : "";
            if ((k.StartsWith("label ") || first[k] == l) && (!at.Contains(path) || at[path].Any(g => g.activeInHierarchy)))
                o.Add(l);
        }
        o.AddRange(Engine.TakeDevice());
        return o.ToArray();
    }

    static IEnumerable<GameObject> OnScreen()
    {
        return Engine.Objects().Where(g => g.activeInHierarchy);
    }

    static IEnumerable<Button> Buttons()
    {
        return OnScreen().Select(g => g.GetComponent<Button>()).Where(b => b != null);
    }

    static void Look(List<string> o)
    {
        foreach (GameObject g in OnScreen().ToList()) {
            Text t = g.GetComponent<Text>();
            if (t != null && !string.IsNullOrEmpty(t.text))
                o.Add(Engine.PathOf(g) + ": " + t.text);
            Cat2 cat = g.GetComponent<Cat2>();
            if (cat != null)
                o.Add("cat " + cat.IdCat + " at " + At(g.transform.position));
            if (g.GetComponent<Cat99>() != null)
                o.Add("merchant at " + At(g.transform.position));
        }
    }

    /// <summary>
    /// A finger on the map for one frame; on the merchant cat it is also a mouse-down, as Unity
    /// delivers one to an object under the pointer.
    /// </summary>
    static void Tap(Vector2 p)
    {
        Input.SetTouch(p, TouchPhase.Began);
        foreach (GameObject g in OnScreen().ToList())
            if (g.GetComponent<Cat99>() != null && Vector2.Distance(g.transform.position, p) < 0.6f)
                g.SendMessage("OnMouseDown");
        Engine.Frame(Dt);
    }

    /// <summary>Pointer down and click to the button's handlers, then its onClick, then a frame.</summary>
    static bool Click(string name)
    {
        Button b = Buttons().FirstOrDefault(x => x.name == name);
        if (b == null)
            return false;
        var e = new PointerEventData(EventSystem.current);
        // As Unity's event system does, what a handler throws is logged and play goes on.
        try {
            foreach (IPointerDownHandler h in b.GetComponents<IPointerDownHandler>())
                h.OnPointerDown(e);
            foreach (IPointerClickHandler h in b.GetComponents<IPointerClickHandler>())
                if (!(h is Button))
                    h.OnPointerClick(e);
            if (b.interactable)
                b.onClick.Invoke();
        } catch (Exception x) {
            Console.Error.WriteLine(x);
        }
        Engine.Frame(Dt);
        return true;
    }
}
