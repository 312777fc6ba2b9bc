/*
 * Replays a text script against the engine, one command per line, echoing each as "> " and
 * printing results indented by two spaces. The constructor wires the engine to the writer,
 * restarts it, seeds Random, registers the scene builders and loads MainMenu, so commands run only
 * after that. Each input command finds an object by name, projects it to screen space through the
 * first enabled camera that sees it (MainCamera first), and then feeds synthetic touches or a key
 * release while advancing Engine.Frame. Look and Visible report text that is rendered and in view;
 * Where prints a position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's input: plays commands one a line (tap, drag, key, wait, look, where; '#' starts
/// a comment) on simulated frames, and prints what the screen shows.
/// </summary>
public class Host
{
    readonly TextWriter output;

    /// <summary>
    /// The order matters: scenes are registered before LoadNow asks for MainMenu by name, and
    /// Random is seeded before that load runs.
    /// </summary>
    public Host(TextWriter output, int seed = 1)
    {
        this.output = output;
        Engine.Out = output;
        Engine.Restart();
        UnityEngine.Random.seed = seed;
        Scenes.Register();
        Engine.LoadNow("MainMenu");
    }

    public void Run(IEnumerable<string> lines)
    {
        foreach (string line in lines) Execute(line);
    }

    public void Quit() => Engine.Quit();

    public void Execute(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with '#' return before the echo, so they leave nothing in
        // the output.
        if (line.Length == 0 || line.StartsWith("#")) return;
        output.WriteLine("> " + line);
        // Splitting at the first space only keeps a name with spaces, such as "Main Camera", whole
        // in rest.
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap": Tap(rest); break;
            case "drag":
                string[] parts = rest.Split(' ');
                // The last three words are the target's world x, y and z, parsed with the
                // invariant culture. All the words before them form the name, so "drag Quarterback
                // 4 0 18" drags Quarterback toward (4, 0, 18).
                float[] xyz = parts.Skip(parts.Length - 3).Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                Drag(string.Join(" ", parts.Take(parts.Length - 3)), new Vector3(xyz[0], xyz[1], xyz[2]));
                break;
            // The key must be spelled as a KeyCode member, such as Escape. Enum.Parse here is
            // case-sensitive and throws on any other text.
            case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), rest)); break;
            case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
            case "look": Look(rest); break;
            case "where": Where(rest); break;
            default: throw new ArgumentException("unknown command: " + line);
        }
    }

    /// <summary>
    /// A missing name throws ArgumentException, and nothing in Execute or Run catches it.
    /// </summary>
    static GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException("nothing named " + name);

    /// <summary>Where on the screen an object is drawn, and the camera that draws it.</summary>
    static (Vector2, Camera) OnScreen(GameObject target)
    {
        // Aims at the collider's centre rather than the pivot, so the touch ray passes through the
        // shape a raycast can hit. For example, a Player's capsule is centred one unit above its
        // pivot.
        Collider collider = target.GetComponent<Collider>();
        Vector3 point = collider ? target.transform.TransformPoint(collider.center) : target.transform.position;
        // The first camera in Cameras order that has the point in view decides both the screen
        // position and the camera returned.
        foreach (Camera camera in Cameras())
            if (InView(camera, point)) return (camera.WorldToScreenPoint(point), camera);
        throw new ArgumentException(target.name + " is not on the screen");
    }

    /// <summary>
    /// OrderBy is stable, so the MainCamera-tagged camera comes first and the other cameras keep
    /// their scene order.
    /// </summary>
    static IEnumerable<Camera> Cameras() =>
        Engine.SceneObjects.Select(o => o.GetComponent<Camera>()).Where(c => c && c.enabled)
              .OrderBy(c => c.tag == "MainCamera" ? 0 : 1);

    static bool InView(Camera camera, Vector3 point)
    {
        Vector3 s = camera.WorldToScreenPoint(point);
        // Requiring z beyond the near plane excludes points behind the camera. The x and y bounds
        // include the screen edges.
        return s.z > camera.nearClipPlane && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
    }

    public static Touch Finger(Vector2 at, Vector2 delta, TouchPhase phase) => new Touch { position = at, deltaPosition = delta, phase = phase };

    public void Frame(Touch touch)
    {
        Input.SetTouches(touch);
        Engine.Frame();
    }

    public void Tap(string name)
    {
        // Began and Ended come on consecutive frames at one point with zero delta, so
        // UITouchControl sees no travel and its ±5 limit does not disarm the gesture.
        var (at, _) = OnScreen(Named(name));
        Frame(Finger(at, Vector2.zero, TouchPhase.Began));
        Frame(Finger(at, Vector2.zero, TouchPhase.Ended));
    }

    /// <summary>Down on the object, twenty frames of sliding, a short hold, and up.</summary>
    public void Drag(string name, Vector3 to)
    {
        var (from, camera) = OnScreen(Named(name));
        // step is a twentieth of the on-screen distance. From (100, 100) to (300, 100) it is (10,
        // 0), so twenty Moved frames carry the finger onto end. end is projected through the
        // camera that showed the object.
        Vector2 end = camera.WorldToScreenPoint(to), step = (end - from) * (1 / 20f), at = from;
        Frame(Finger(at, Vector2.zero, TouchPhase.Began));
        for (int i = 0; i < 20; i++) Frame(Finger(at += step, step, TouchPhase.Moved));
        // Ten Stationary frames hold the finger at the end before it lifts.
        for (int i = 0; i < 10; i++) Frame(Finger(end, Vector2.zero, TouchPhase.Stationary));
        Frame(Finger(end, Vector2.zero, TouchPhase.Ended));
    }

    public void Key(KeyCode key)
    {
        // One frame runs after the release, so a check such as UITouchControl's GetKeyUp(Escape)
        // has a frame in which to see it.
        Input.ReleaseKey(key);
        Engine.Frame();
    }

    public void Wait(float seconds)
    {
        // The frame count is round(seconds / FrameTime), so a wait under half a frame runs no
        // frames. Math.Round sends midpoints to even, so 2.5 frames gives 2.
        for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++) Engine.Frame();
    }

    /// <summary>Every visible text, or under a name each visible object with its text.</summary>
    public void Look(string name = "")
    {
        foreach (string line in Visible(name)) output.WriteLine("  " + line);
    }

    public List<string> Visible(string name = "")
    {
        var lines = new List<string>();
        // Without a name, every scene object is checked. With a name, the named object and all its
        // descendants are checked, because GetComponentsInChildren includes the object itself.
        IEnumerable<GameObject> objects = name == "" ? Engine.SceneObjects : Named(name).transform.GetComponentsInChildren(typeof(Transform)).Select(t => t.gameObject);
        foreach (GameObject o in objects)
        {
            Renderer renderer = o.GetComponent<Renderer>();
            string text = o.GetComponent<TextMesh>() is TextMesh mesh && mesh ? mesh.text : null;
            // An enabled GUIText counts as visible without any renderer or camera test, and the
            // object is not checked further. Empty GUIText text adds nothing.
            if (o.GetComponent<GUIText>() is GUIText gui && gui && gui.enabled) { if (gui.text != "") lines.Add(gui.text); continue; }
            // Otherwise the object needs an enabled renderer, and its pivot (not its collider
            // centre) must be in view of some enabled camera.
            if (!renderer || !renderer.enabled || !Cameras().Any(c => InView(c, o.transform.position))) continue;
            // Text whose material alpha is under 0.05 is treated as faded out. Objects without a
            // TextMesh skip this test.
            if (text != null && renderer.material.color.a < 0.05f) continue;
            // With a name, every visible object is listed, followed by its text flattened to one
            // line after a colon. Without a name, only non-empty texts are listed.
            if (name != "") lines.Add(text == null ? o.name : o.name + ": " + text.Replace("\n", " "));
            else if (!string.IsNullOrEmpty(text)) lines.Add(text.Replace("\n", " "));
        }
        return lines;
    }

    public void Where(string name)
    {
        Vector3 p = Named(name).transform.position;
        // F1 keeps one decimal, e.g. "  Ball at (0.0, 0.2, 0.0)".
        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} at ({1:F1}, {2:F1}, {3:F1})", name, p.x, p.y, p.z));
    }
}
