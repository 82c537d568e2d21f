using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part: the build list, the frames, typed input (tap, type, key, wait, net, show, quit) and
/// the printed screen. Every line goes through EngineHost.Output.
/// </summary>
public static class Program
{
    const float Dt = 1f / 60f;
    static readonly string[] PassThrough = { "LockedScreen", "SynchingScreen", "LoadingAdScreen", "AutoDismissPopup" };
    static readonly string[] AnimatorBools = { "callToAction", "ShowPrizes" };

    public static int Main(string[] args)
    {
        Run(Console.In);
        return 0;
    }

    public static void Run(TextReader input)
    {
        EngineHost.Reset();
        EngineHost.RegisterScene("splash", Scenes.Splash);
        EngineHost.RegisterScene("game", Scenes.Game);
        EngineHost.RegisterScene("internet_check", Scenes.InternetCheck);
        Out("[host] commands: tap NAME | type NAME TEXT | key escape | wait SECONDS | net on|off | show | quit");

        // `net` lines before any other command apply before the launch (e.g. start offline).
        string line = input.ReadLine();
        while (line != null && (IsSkipped(line) || line.Trim().StartsWith("net ")))
        {
            Do(line);
            line = input.ReadLine();
        }
        EngineHost.LoadScene(0);
        for (int i = 0; i < 3 && !EngineHost.QuitRequested; i++) EngineHost.Frame(Dt);
        for (; line != null && !EngineHost.QuitRequested; line = input.ReadLine())
        {
            if (!Do(line)) return;
        }
        if (EngineHost.QuitRequested) Out("[host] quit");
    }

    static void Out(string s) => EngineHost.Output(s);

    static bool IsSkipped(string line) => line.Trim().Length == 0 || line.TrimStart().StartsWith("#");

    static bool Do(string line)
    {
        if (IsSkipped(line)) return true;
        line = line.Trim();
        Out("> " + line);
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp);
        string rest = sp < 0 ? "" : line.Substring(sp + 1).TrimStart();
        switch (cmd)
        {
            case "tap": Tap(rest); break;
            case "type":
                int sp2 = rest.IndexOf(' ');
                Type(sp2 < 0 ? rest : rest.Substring(0, sp2), sp2 < 0 ? "" : rest.Substring(sp2 + 1));
                break;
            case "key":
                if (rest != "escape") { Out("[host] unknown key " + rest + " (only: key escape)"); break; }
                EngineHost.PressKey(KeyCode.Escape);
                EngineHost.Frame(Dt);
                break;
            case "wait":
                if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) EngineHost.RunRealTime(s);
                else Out("[host] wait needs seconds, e.g. wait 2");
                break;
            case "net":
                if (rest == "on") EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                else if (rest == "off") EngineHost.Reachability = NetworkReachability.NotReachable;
                else Out("[host] net on|off");
                break;
            case "show": Show(); break;
            case "quit": return false;
            default: Out("[host] unknown command " + cmd); break;
        }
        return true;
    }

    static IEnumerable<GameObject> All()
    {
        var stack = new Stack<Transform>();
        var roots = new List<GameObject>(EngineHost.RootObjects);
        for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
        while (stack.Count > 0)
        {
            var t = stack.Pop();
            if (t == null) continue;
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
        }
    }

    /// <summary>The active object called name carrying a T, or null with the reason.</summary>
    static T Find<T>(string name, out string why) where T : Component
    {
        why = "no object named " + name;
        foreach (var go in All())
        {
            if (go.name != name) continue;
            if (!go.activeInHierarchy) { why = name + " is not on screen (inactive)"; continue; }
            var c = go.GetComponent<T>();
            if (c != null) return c;
            why = name + " has no " + typeof(T).Name;
        }
        return null;
    }

    /// <summary>
    /// Like Unity's raycasts: an open full-screen panel under Screens takes the taps meant for what
    /// lies below it. The status banners and the toast let taps through.
    /// </summary>
    static string CoveredBy(Component target)
    {
        foreach (var go in All())
        {
            if (go.name != "Screens" || !go.activeInHierarchy) continue;
            for (int i = go.transform.childCount - 1; i >= 0; i--)
            {
                var screen = go.transform.GetChild(i);
                if (!screen.gameObject.activeSelf || Array.IndexOf(PassThrough, screen.name) >= 0) continue;
                for (var t = target.transform; t != null; t = t.parent) if (t == screen) return null;
                return screen.name;
            }
        }
        return null;
    }

    static void Tap(string name)
    {
        var b = Find<Button>(name, out string why);
        if (b != null && !b.IsInteractable()) { why = name + " is not interactable"; b = null; }
        if (b != null && CoveredBy(b) is string cover) { why = name + " is covered by " + cover; b = null; }
        if (b == null) { Out("[host] cannot tap " + name + ": " + why); return; }
        Guard(() => b.onClick.Invoke());
        EngineHost.Frame(Dt);
    }

    static void Type(string name, string text)
    {
        var f = Find<InputField>(name, out string why);
        if (f != null && CoveredBy(f) is string cover) { why = name + " is covered by " + cover; f = null; }
        if (f == null) { Out("[host] cannot type into " + name + ": " + why); return; }
        Guard(() => f.text = text);
        EngineHost.Frame(Dt);
    }

    static void Guard(Action a)
    {
        try { a(); }
        catch (Exception e) { Out("[error] " + e.GetType().Name + ": " + e.Message); }
    }

    static void Show()
    {
        Out("[screen] scene " + EngineHost.ActiveSceneName);
        foreach (var go in EngineHost.RootObjects) Show(go, 1);
    }

    static void Show(GameObject go, int depth)
    {
        if (go == null || !go.activeSelf) return;
        var t = go.transform;
        var sb = new StringBuilder("[screen] ").Append(' ', depth * 2).Append(go.name);
        float z = t.localRotation.eulerAngles.z;
        if (Math.Abs(z) > 0.05f && Math.Abs(z - 360f) > 0.05f) sb.Append(" | rotation z=").Append(F(z, "0.#"));
        var sc = t.localScale;
        if (sc.x != 1 || sc.y != 1 || sc.z != 1) sb.Append(" | scale=(").Append(F(sc.x)).Append(',').Append(F(sc.y)).Append(')');
        foreach (var c in go.GetComponents<Component>())
        {
            string d = Describe(c);
            if (d != null) sb.Append(" | ").Append(d);
        }
        Out(sb.ToString());
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i).gameObject, depth + 1);
    }

    static string Describe(Component c)
    {
        switch (c)
        {
            case Text x: return "Text \"" + Esc(x.text) + "\"" + Col(x.color) + Hidden(x.enabled);
            case TextMeshProUGUI x: return "TMP \"" + Esc(x.text) + "\"" + Col(x.color);
            case TextMeshPro x: return "TMP \"" + Esc(x.text) + "\"" + Col(x.color) + (x.isOverlay ? " overlay" : "");
            case Button x: return x.IsInteractable() ? "Button [on]" : "Button [off]";
            case Slider x: return "Slider " + F(x.value, "0.00") + " (" + F(x.minValue) + ".." + F(x.maxValue) + ")";
            case InputField x: return "InputField \"" + Esc(x.text) + "\"";
            case Image x: return "Image sprite=" + (x.sprite != null ? x.sprite.name : "none") + Col(x.color) + Hidden(x.enabled);
            case RawImage x:
                var r = x.uvRect;
                return "RawImage uv=(" + F(r.x) + "," + F(r.y) + "," + F(r.width) + "," + F(r.height) + ")";
            case Animator x:
                var sb = new StringBuilder("Animator");
                if (!x.enabled) sb.Append(" [stopped]");
                foreach (var b in AnimatorBools) if (x.GetBool(b)) sb.Append(' ').Append(b);
                if (x.speed != 1) sb.Append(" speed=").Append(F(x.speed));
                return sb.ToString();
            case Renderer x:
                var o = x.material.GetTextureOffset("_MainTex");
                return "Material " + x.material.name + " offset=(" + F(o.x, "0.000") + "," + F(o.y, "0.000") + ")";
            case ParticleSystem x: return "ParticleSystem speed=" + F(x.playbackSpeed);
            case GridLayoutGroup x: return "Grid cell=(" + F(x.cellSize.x, "0") + "x" + F(x.cellSize.y, "0") + ")";
            default: return null;
        }
    }

    static string F(float v, string fmt = "0.##") => v.ToString(fmt, CultureInfo.InvariantCulture);

    static string Esc(string s) => (s ?? "").Replace("\r", "").Replace("\n", "\\n");

    static string Hidden(bool enabled) => enabled ? "" : " [hidden]";

    static string Col(Color c)
    {
        if (Near(c, Color.white)) return "";
        foreach (var (name, k) in new[] { ("red", Color.red), ("green", Color.green), ("yellow", Color.yellow), ("black", Color.black) })
            if (Near(c, k)) return " " + name;
        return " rgba(" + F(c.r) + "," + F(c.g) + "," + F(c.b) + "," + F(c.a) + ")";
    }

    static bool Near(Color a, Color b) =>
        Math.Abs(a.r - b.r) < 0.01f && Math.Abs(a.g - b.g) < 0.01f && Math.Abs(a.b - b.b) < 0.01f && Math.Abs(a.a - b.a) < 0.01f;
}
