// Stand-in for the engine's plain components and assets: renderers and materials, text,
// lines, particles, sound (a one-shot prints the clip's name), animation states, cameras
// with real perspective rays, and touch, mouse and key input fed by the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public int renderQueue = 2000;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material() { }
        public Material(Material source)
        {
            color = source.color; mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset; renderQueue = source.renderQueue;
            colors = new Dictionary<string, Color>(source.colors);
        }
        public Color GetColor(string property) => property == "_Color" ? color : colors.TryGetValue(property, out Color c) ? c : color;
        public void SetColor(string property, Color value)
        {
            if (property == "_Color") color = value; else colors[property] = value;
        }
    }

    public class Renderer : Component, IEngineComponent
    {
        public bool enabled = true;
        public Material material = new Material();
        /// <summary>A clone draws with its own copy of the material.</summary>
        public virtual Component CloneComponent()
        {
            var c = (Renderer)MemberwiseClone();
            c.material = new Material(material);
            return c;
        }
    }
    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) => System.Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public override Component CloneComponent()
        {
            var c = (LineRenderer)base.CloneComponent();
            c.positions = (Vector3[])positions.Clone();
            return c;
        }
    }

    public class TextMesh : Component, IEngineComponent
    {
        public string text = "";
        public Component CloneComponent() => (Component)MemberwiseClone();
    }
    public class GUIText : Behaviour, IEngineComponent
    {
        public string text = "";
        public Component CloneComponent() => (Component)MemberwiseClone();
    }
    public class ParticleEmitter : Component, IEngineComponent
    {
        public bool emit = true;
        public Component CloneComponent() => (Component)MemberwiseClone();
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }
    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class AudioSource : Behaviour, IEngineComponent
    {
        public void PlayOneShot(AudioClip clip, float volume = 1) => Engine.Out.WriteLine("♪ " + (clip ? clip.name : "(no clip)"));
        public Component CloneComponent() => (Component)MemberwiseClone();
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationState
    {
        public string name;
        public WrapMode wrapMode;
        public int layer;
        public float speed = 1;
        internal bool playing;
        internal readonly List<Transform> mixing = new List<Transform>();
        public void AddMixingTransform(Transform mix) => mixing.Add(mix);
    }

    /// <summary>States by clip name; a clip plays until it is stopped or replaced on its layer.</summary>
    public class Animation : Behaviour, IEngineComponent
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        /// <summary>
        /// A name that has no state yet gets a new, empty one here, so no lookup ever returns null;
        /// Unity gives null for a clip the component does not hold.
        /// </summary>
        public AnimationState this[string name] =>
            states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState { name = name };
        /// <summary>
        /// This always returns true and marks the state as playing, even for a name no clip was
        /// added under, where Unity returns false and plays nothing.
        /// </summary>
        public bool Play(string name)
        {
            AnimationState state = this[name];
            foreach (AnimationState s in states.Values.Where(s => s.layer == state.layer)) s.playing = false;
            state.playing = true;
            return true;
        }
        /// <summary>
        /// The fade length is ignored and the clip switches at once, where Unity blends the clips
        /// over that many seconds.
        /// </summary>
        public void CrossFade(string name, float fadeLength) => Play(name);
        public void Stop() { foreach (AnimationState s in states.Values) s.playing = false; }
        public void Stop(string name) => this[name].playing = false;
        public bool IsPlaying(string name) => states.TryGetValue(name, out AnimationState s) && s.playing;
        public Component CloneComponent()
        {
            var c = (Animation)MemberwiseClone();
            c.states = new Dictionary<string, AnimationState>();
            return c;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain fields with a fixed default size that any code may assign, where Unity's
        /// Screen reports the device's real resolution through read-only properties.
        /// </summary>
        public static int width = 800, height = 480;
    }

    public class Camera : Behaviour, IEngineComponent
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;

        public static Camera main =>
            Engine.objects.Where(o => o.InScene && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        float TanHalf => (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 screen)
        {
            float nx = screen.x / Screen.width * 2 - 1, ny = screen.y / Screen.height * 2 - 1;
            Vector3 dir = transform.rotation * new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1);
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }

        /// <summary>Pixels from the bottom left, and z the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            if (local.z <= 1e-4f) return new Vector3(-1, -1, local.z);
            return new Vector3((local.x / (local.z * TanHalf * Aspect) + 1) / 2 * Screen.width,
                               (local.y / (local.z * TanHalf) + 1) / 2 * Screen.height, local.z);
        }
        public Component CloneComponent() => (Component)MemberwiseClone();
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public enum KeyCode { None, Escape, A, Menu }

    /// <summary>Fed by the host each frame; the mouse follows the first touch, as on a phone.</summary>
    public static class Input
    {
        static Touch[] current = new Touch[0];
        static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        public static Touch[] touches => (Touch[])current.Clone();
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Began;
        public static bool GetMouseButton(int button) => button == 0 && current.Length > 0 && current[0].phase != TouchPhase.Ended;
        public static bool GetMouseButtonUp(int button) => button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Ended;
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);
        /// <summary>
        /// This always gives 0, whatever the axis is and whatever the host feeds in, where Unity
        /// reads the named input axis and throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axis) => 0;

        /// <summary>The host's touches for the coming frame.</summary>
        public static void SetTouches(params Touch[] now)
        {
            current = now;
            if (now.Length > 0) mousePosition = now[0].position;
        }
        /// <summary>The key is pressed and let go in the coming frame.</summary>
        public static void ReleaseKey(KeyCode key) => released.Add(key);
        internal static void EndFrame() { current = new Touch[0]; released.Clear(); }
        internal static void Reset() { EndFrame(); mousePosition = Vector3.zero; }
    }
}
