// Stand-in for UnityEngine's components and assets that only keep state (renderers, audio, animation, camera,
// textures, meshes), the colliders with Physics.SphereCast and LayerMask, and the small static services
// (Debug, Application, PlayerPrefs, Time, Screen, Handheld). Debug.Log keeps the data of the game's last
// request print ("客户端请求：URL地址：<url>" then "数据:<data>"), which UnityWebRequest sends with that URL's request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Collider shapes become world boxes or spheres, which SphereCast sweeps against and Meet
    /// tests for overlap. Renderers, materials, meshes, audio and animation mostly keep what they
    /// are given. Where Unity would use hardware, a GPU or the real platform, these members do
    /// nothing or report constants.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        // World-space shape: a box (min/max) or a sphere (centre/radius).
        internal virtual bool Shape(out Vector3 a, out Vector3 b, out float radius) { a = b = default; radius = 0; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override bool Shape(out Vector3 min, out Vector3 max, out float radius)
        {
            radius = -1;
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                var p = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override bool Shape(out Vector3 c, out Vector3 unused, out float r)
        {
            var s = transform.lossyScale;
            c = transform.TransformPoint(center);
            unused = c;
            r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public class Physics
    {
        // Sweeps a sphere along the ray; colliders it already touches at the start are not hit (as Unity).
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var dir = direction.normalized;
            float best = float.MaxValue;
            foreach (var c in Engine.LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Shape(out var a, out var b, out var r)) continue;
                float t = r < 0 ? RayBox(origin, dir, a - Vector3.one * radius, b + Vector3.one * radius) : RaySphere(origin, dir, a, r + radius);
                if (t < 0 || t > maxDistance || t >= best) continue;
                best = t;
                var at = origin + dir * t;
                var p = r < 0 ? new Vector3(Math.Clamp(at.x, a.x, b.x), Math.Clamp(at.y, a.y, b.y), Math.Clamp(at.z, a.z, b.z)) : a + (at - a).normalized * r;
                hitInfo = new RaycastHit { point = p, collider = c };
            }
            return best != float.MaxValue;
        }

        static float RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max)
        {
            float t0 = float.MinValue, t1 = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f) { if (os[i] < mins[i] || os[i] > maxs[i]) return -1; continue; }
                float a = (mins[i] - os[i]) / ds[i], b = (maxs[i] - os[i]) / ds[i];
                t0 = Math.Max(t0, Math.Min(a, b));
                t1 = Math.Min(t1, Math.Max(a, b));
            }
            return t0 <= t1 && t0 > 0 ? t0 : -1;
        }

        static float RaySphere(Vector3 o, Vector3 d, Vector3 c, float r)
        {
            var m = o - c;
            float b = Vector3.Dot(m, d), q = m.sqrMagnitude - r * r, disc = b * b - q;
            if (q <= 0 || b > 0 || disc < 0) return -1;
            return -b - (float)Math.Sqrt(disc);
        }

        // Two world shapes (a box: min a, max b, r < 0; a sphere: centre a, radius r) meet (touching counts).
        internal static bool Meet(Vector3 a1, Vector3 b1, float r1, Vector3 a2, Vector3 b2, float r2)
        {
            if (r1 >= 0 && r2 >= 0) return (a1 - a2).sqrMagnitude <= (r1 + r2) * (r1 + r2);
            if (r1 < 0 && r2 < 0)
                return a1.x <= b2.x && a2.x <= b1.x && a1.y <= b2.y && a2.y <= b1.y && a1.z <= b2.z && a2.z <= b1.z;
            if (r1 >= 0) { (a1, a2) = (a2, a1); (b1, b2) = (b2, b1); r2 = r1; }
            var p = new Vector3(Math.Clamp(a2.x, a1.x, b1.x), Math.Clamp(a2.y, a1.y, b1.y), Math.Clamp(a2.z, a1.z, b1.z));
            return (p - a2).sqrMagnitude <= r2 * r2;
        }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "EnemyPlane", 8 }, { "PlayerPlane", 9 },
        };
        /// <summary>
        /// Layers come from this fixed table, while Unity reads the project's layer settings; an
        /// unknown name gives -1 in both.
        /// </summary>
        public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out var l) ? l : -1;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material[] shared = { new Material("Default-Material") };
        [NonSerialized] bool instanced;
        public Material sharedMaterial => shared.Length > 0 ? shared[0] : null;
        public Material[] sharedMaterials => (Material[])shared.Clone();
        // Reading materials gives this renderer its own copies once, named "<name> (Instance)", as Unity does.
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    instanced = true;
                    shared = Array.ConvertAll(shared, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
                }
                return (Material[])shared.Clone();
            }
            set { shared = (Material[])value.Clone(); instanced = true; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } = new Mesh { vertices = new Vector3[1] }; }  // blank mesh: one vertex at the origin
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        /// <summary>
        /// Here this does nothing, as no trail points are kept; Unity removes the trail's points.
        /// </summary>
        public void Clear() { }
    }
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }

    public sealed class MeshFilter : Component { public Mesh mesh { get; set; } }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int vertexCount => vertices.Length;
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
        /// <summary>
        /// RecalculateBounds and RecalculateNormals do nothing here, while Unity recomputes them
        /// from the vertices and triangles.
        /// </summary>
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; props = new Dictionary<string, object>(source.props); mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
        public void SetColor(string name, Color value) => props[name] = value;
        public void SetFloat(string name, float value) => props[name] = value;
        public void SetTexture(string name, Texture value) => props[name] = value;
        public void SetVector(string name, Vector4 value) => props[name] = value;
    }

    public enum TextureFormat { ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        /// <summary>
        /// Out-of-range coordinates are always clamped here, while Unity clamps or repeats them by
        /// the texture's wrap mode, which is Repeat for a new Texture2D.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        public void Apply(bool updateMipmaps) { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// Here rect and pivot are ignored and the sprite keeps the whole texture, while Unity cuts
        /// the sprite from rect and places it by pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture?.name ?? "" };
    }

    public sealed class AudioClip : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        // Clips are blank and have no length: a clip that doesn't loop has ended by the next frame; with no clip nothing plays.
        bool playing; int playedAt;
        public bool isPlaying => playing && clip != null && (loop || Engine.Frame == playedAt);
        public void Play() { playing = true; playedAt = Engine.Frame; }
        public void Stop() => playing = false;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
    }

    public sealed class Animation : Behaviour
    {
        /// <summary>
        /// Always true here, while Unity returns false when no clip of that name can be played.
        /// </summary>
        public bool Play(string animation) => true;
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1f;
        internal override string Label => text;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        // The enabled camera tagged MainCamera; a scene without one gets a blank "Main Camera".
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.Find(typeof(Camera)) is Camera c && c.enabled) return c;
                // Unity gives null when no enabled camera is tagged MainCamera; here a blank
                // camera object is made instead.
                var blank = new GameObject("Main Camera") { tag = "MainCamera", blank = true };
                return blank.AddComponent<Camera>();
            }
        }
    }

    public class Debug
    {
        const string RequestPrint = "客户端请求：URL地址：", DataPrint = "\n数据:";

        public static void Log(object message)
        {
            string text = message as string;
            int data = text != null && text.StartsWith(RequestPrint) ? text.IndexOf(DataPrint) : -1;
            if (data > 0)
                Networking.UnityWebRequest.printed = (text.Substring(RequestPrint.Length, data - RequestPrint.Length),
                    text.Substring(data + DataPrint.Length).Split('\n')[0]);
            Console.WriteLine(message);
        }
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11 }

    public class Application
    {
        /// <summary>
        /// Always Android here, while Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
    }

    public sealed class Screen
    {
        /// <summary>
        /// Always 1080 by 1920 here, while Unity reports the current screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public class Handheld
    {
        /// <summary>
        /// Does nothing here, while Unity vibrates the device on a phone.
        /// </summary>
        public static void Vibrate() { }
    }

    public class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    // Kept in <Engine.DataDir>/prefs.json, written on every change.
    public class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
        static Store store;
        static string storeFile;

        static Store Data
        {
            get
            {
                var file = Path.Combine(Engine.DataDir, "prefs.json");
                if (store == null || storeFile != file)
                {
                    storeFile = file;
                    store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
                }
                return store;
            }
        }
        /// <summary>
        /// Every setter and DeleteKey writes the whole store at once, while Unity keeps changes in
        /// memory until PlayerPrefs.Save or quitting; this class has no public Save.
        /// </summary>
        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(storeFile));
            File.WriteAllText(storeFile, JsonSerializer.Serialize(store));
        }
        internal static void Forget() => store = null;

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
        public static int GetInt(string key) => Data.ints.TryGetValue(key, out var v) ? v : 0;
        public static string GetString(string key) => Data.strings.TryGetValue(key, out var v) ? v : "";
        public static void SetInt(string key, int value) { Data.strings.Remove(key); Data.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Data.ints.Remove(key); Data.strings[key] = value; Save(); }
        public static void DeleteKey(string key) { Data.ints.Remove(key); Data.strings.Remove(key); Save(); }
    }
}
