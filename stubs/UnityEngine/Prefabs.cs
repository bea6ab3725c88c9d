// Stand-in for Unity's asset side: Resources.Load (TextAssets from .json/.txt, prefabs from the JSON .prefab
// files, blank art placeholders), Instantiate's copy of an object tree, and what Unity's deserialisation
// leaves in serialized fields (no null strings/lists, blank placeholders for unset engine/UI references, a
// blank clip in an unset AudioSource).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Type[] artTypes = { typeof(Sprite), typeof(Texture), typeof(Texture2D), typeof(AudioClip), typeof(Material) };

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance;
            var file = Path.Combine(Engine.ResourcesDir, path);
            if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
            {
                if (!cache.TryGetValue("prefab:" + path, out var t)) cache["prefab:" + path] = t = Prefabs.LoadTemplate(file + ".prefab");
                return t;
            }
            // Text assets are read only from .json and .txt files, while Unity also imports other
            // extensions such as .bytes, .csv and .xml as TextAsset.
            if (type.IsAssignableFrom(typeof(TextAsset)))
                foreach (var ext in new[] { ".json", ".txt" })
                    if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
            // A plain Object request for a path that has some file but no prefab or text gives a
            // blank Texture2D, unlike Unity, which returns the asset as whatever type the file
            // imports as.
            if (type == typeof(Object) && Directory.Exists(Path.GetDirectoryName(file)) && Directory.GetFiles(Path.GetDirectoryName(file), Path.GetFileName(path) + ".*").Length > 0)
                type = typeof(Texture2D);
            // Sprite, Texture, AudioClip and Material requests get a blank placeholder even when
            // no file exists at the path, unlike Unity, which returns null for a missing asset;
            // other types that reach here give null.
            return Array.IndexOf(artTypes, type) >= 0 ? Art(path, type) : null;
        }

        // A blank asset named after the file, one per path and type.
        internal static Object Art(string path, Type type)
        {
            if (type == typeof(Texture)) type = typeof(Texture2D);
            var key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out var a)) return a;
            var name = Path.GetFileName(path);
            // Placeholder textures are always 4 by 4 and take nothing from the file, unlike Unity,
            // which loads the image at its own size and with its own pixels.
            if (type == typeof(Texture2D)) a = new Texture2D(4, 4);
            else if (type == typeof(Sprite)) a = Sprite.Create((Texture2D)Art(path, typeof(Texture2D)), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Material)) a = new Material(name);
            else a = (Object)Activator.CreateInstance(type, true);
            a.name = name;
            return cache[key] = a;
        }

        /// <summary>
        /// Nothing is unloaded and the operation is already finished when returned, unlike Unity,
        /// where unused assets are unloaded asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

        internal static void Forget()
        {
            foreach (var o in cache.Values) o.destroyed = true;
            cache.Clear();
        }
    }

    static class Prefabs
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // ---------- loading ----------
        internal static GameObject LoadTemplate(string file)
        {
            var root = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            var fields = new List<(Component, JsonElement)>();
            GameObject go;
            Engine.buildingTemplate = true;
            try { go = Build(root, null, fields, file); }
            finally { Engine.buildingTemplate = false; }
            foreach (var (c, values) in fields)
                foreach (var p in values.EnumerateObject())
                {
                    var m = Member(c.GetType(), p.Name);
                    if (m == null) { Debug.LogError(file + ": " + c.GetType().Name + " has no field " + p.Name); continue; }
                    try { Set(c, m, Value(p.Value, MemberType(m), go, file)); }
                    catch (Exception e) { Debug.LogError(file + ": " + c.GetType().Name + "." + p.Name + ": " + e.Message); }
                }
            return go;
        }

        static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> fields, string file)
        {
            var go = new GameObject(e.GetProperty("name").GetString());
            go.transform.Attach(parent);
            if (e.TryGetProperty("tag", out var v)) go.tag = v.GetString();
            if (e.TryGetProperty("layer", out v)) go.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
            if (e.TryGetProperty("active", out v)) go.activeFlag = v.GetBoolean();
            if (e.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Value(v, typeof(Vector3), null, file);
            if (e.TryGetProperty("rotation", out v)) go.transform.localRotation = Quaternion.Euler((Vector3)Value(v, typeof(Vector3), null, file));
            if (e.TryGetProperty("scale", out v)) go.transform.localScale = (Vector3)Value(v, typeof(Vector3), null, file);
            if (e.TryGetProperty("components", out v))
                foreach (var ce in v.EnumerateArray())
                {
                    var type = FindType(ce.GetProperty("type").GetString());
                    if (type == null) { Debug.LogError(file + ": no component class " + ce.GetProperty("type").GetString()); continue; }
                    var c = go.AddComponent(type);
                    if (ce.TryGetProperty("fields", out var f)) fields.Add((c, f));
                }
            if (e.TryGetProperty("children", out v))
                foreach (var ch in v.EnumerateArray()) Build(ch, go.transform, fields, file);
            return go;
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            LoadReferences();
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                foreach (var candidate in SafeTypes(asm))
                    if (candidate.Name == name && typeof(Component).IsAssignableFrom(candidate)) t = candidate;
            if (t != null) types[name] = t;
            return t;
        }

        // Component classes may sit in assemblies nothing has touched yet: load what the program references.
        static bool referencesLoaded;
        static void LoadReferences()
        {
            if (referencesLoaded) return;
            referencesLoaded = true;
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
                foreach (var name in queue.Dequeue().GetReferencedAssemblies())
                    if (seen.Add(name.FullName))
                        try { queue.Enqueue(Assembly.Load(name)); } catch (Exception) { }
        }
        static Type[] SafeTypes(Assembly asm)
        {
            try { return asm.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, x => x != null); }
        }

        static MemberInfo Member(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                var f = t.GetField(name, Inst);
                if (f != null) return f;
                var p = t.GetProperty(name, Inst);
                if (p != null && p.CanWrite) return p;
            }
            return null;
        }
        static Type MemberType(MemberInfo m) => m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
        static void Set(object target, MemberInfo m, object value)
        {
            if (m is FieldInfo f) f.SetValue(target, value);
            else ((PropertyInfo)m).SetValue(target, value);
        }

        static float F(JsonElement e, int i) => e[i].GetSingle();

        static object Value(JsonElement e, Type type, GameObject root, string file)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(Vector3)) return new Vector3(F(e, 0), F(e, 1), e.GetArrayLength() > 2 ? F(e, 2) : 0);
            if (type == typeof(Vector2)) return new Vector2(F(e, 0), F(e, 1));
            if (type == typeof(Color)) return new Color(F(e, 0), F(e, 1), F(e, 2), e.GetArrayLength() > 3 ? F(e, 3) : 1f);
            if (type == typeof(Quaternion)) return Quaternion.Euler(F(e, 0), F(e, 1), F(e, 2));
            if (type == typeof(string)) return e.GetString();
            if (type.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt32());
            if (type == typeof(bool)) return e.GetBoolean();
            if (type.IsPrimitive) return Convert.ChangeType(e.GetDouble(), type);
            if (type.IsArray || IsList(type))
            {
                var elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = new List<object>();
                foreach (var x in e.EnumerateArray()) items.Add(Value(x, elem, root, file));
                return MakeCollection(type, elem, items);
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = Child(root, e.GetString());
                if (go == null) throw new Exception("no object at path '" + e.GetString() + "'");
                return type == typeof(GameObject) ? go : (object)go.Find(type) ?? throw new Exception(e.GetString() + " has no " + type.Name);
            }
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Art(e.GetString(), type);
            if (typeof(Events.UnityEventBase).IsAssignableFrom(type))
            {
                // Persistent calls: [path, component class, method] or [path, component class, method, int argument].
                var ev = (Events.UnityEventBase)Activator.CreateInstance(type);
                foreach (var call in e.EnumerateArray())
                {
                    var target = Child(root, call[0].GetString())?.Find(FindType(call[1].GetString()));
                    if (target == null) throw new Exception("no " + call[1].GetString() + " at path '" + call[0].GetString() + "'");
                    ev.persistent.Add((target, call[2].GetString(), call.GetArrayLength() > 3 ? (object)call[3].GetInt32() : null));
                }
                return ev;
            }
            var obj = Activator.CreateInstance(type, true);
            foreach (var p in e.EnumerateObject())
            {
                var m = (MemberInfo)type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?? type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Set(obj, m, Value(p.Value, MemberType(m), root, file));
            }
            return obj;
        }

        static GameObject Child(GameObject root, string path)
        {
            var go = root;
            foreach (var part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                var next = go.transform.children.Find(t => t.go.name == part);
                if (next == null) return null;
                go = next.go;
            }
            return go;
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static object MakeCollection(Type type, Type elem, List<object> items)
        {
            if (type.IsArray)
            {
                var arr = Array.CreateInstance(elem, items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                return arr;
            }
            var list = (IList)Activator.CreateInstance(type);
            foreach (var x in items) list.Add(x);
            return list;
        }

        // ---------- Instantiate ----------
        internal static Object Instantiate(Object original, Transform parent, bool posed, Vector3 position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Objects that are neither a GameObject nor a Component get a shallow member copy,
                // so lists, arrays and nested class instances stay shared with the original,
                // unlike Unity, which gives the clone its own copy of the serialized data.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Engine.BeginDefer();
            try
            {
                var root = CopyTree(source, null, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                if (parent != null) root.transform.Attach(parent);
                if (posed) { root.transform.position = position; root.transform.rotation = rotation; }
                return map[original];
            }
            finally { Engine.EndDefer(); }
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
            map[src] = go;
            var t = go.transform;
            t.Attach(parent);
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            if (src.transform is RectTransform sr && t is RectTransform dr)
            {
                dr.sizeDelta = sr.sizeDelta; dr.offsetMin = sr.offsetMin; dr.offsetMax = sr.offsetMax;
            }
            map[src.transform] = t;
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.AddComponent(c.GetType());
            foreach (var child in src.transform.children) CopyTree(child.go, t, map);
            return go;
        }

        static bool Mine(Type t) => t.Assembly == typeof(Engine).Assembly || t.Assembly.GetName().Name == "TMPro";
        static bool StopAt(Type t) => t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);

        // The fields Unity serializes: public or [SerializeField] (every field of the stand-in's own components).
        static readonly Dictionary<Type, List<FieldInfo>> serialized = new Dictionary<Type, List<FieldInfo>>();
        static List<FieldInfo> Serialized(Type type)
        {
            if (serialized.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (var t = type; !StopAt(t); t = t.BaseType)
                foreach (var f in t.GetFields(Inst))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || Mine(t) || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                        list.Add(f);
            return serialized[type] = list;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (IsList(t)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t) || t.IsInterface || t == typeof(object)) return false;
            return t.IsValueType || (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !t.IsAbstract);
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Serialized(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, 0));
            for (var t = src.GetType(); !StopAt(t); t = t.BaseType)
                foreach (var f in t.GetFields(Inst))
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(src) is Events.UnityEventBase from && f.GetValue(dst) is Events.UnityEventBase to)
                        foreach (var (target, method, arg) in from.persistent)
                            to.persistent.Add((target != null && map.TryGetValue(target, out var mapped) ? mapped : target, method, arg));
        }

        static object Copy(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), t.GetElementType(), map, depth), i);
                return copy;
            }
            if (IsList(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) list.Add(Copy(x, t.GetGenericArguments()[0], map, depth));
                return list;
            }
            if (depth > 8) return null;
            var obj = Activator.CreateInstance(t, true);
            foreach (var f in Serialized(t)) f.SetValue(obj, Copy(f.GetValue(v), f.FieldType, map, depth + 1));
            return obj;
        }

        // Before Awake: what Unity's deserialisation gives a game component's serialized fields.
        internal static void FillSerialized(MonoBehaviour mb)
        {
            var type = mb.GetType();
            if (Mine(type)) return;
            foreach (var f in Serialized(type))
            {
                var ft = f.FieldType;
                var v = f.GetValue(mb);
                if (v is Object uo ? uo : v != null) continue;
                if (ft == typeof(string)) f.SetValue(mb, "");
                else if (ft.IsArray) f.SetValue(mb, Array.CreateInstance(ft.GetElementType(), 0));
                else if (IsList(ft)) f.SetValue(mb, Activator.CreateInstance(ft));
                else if (ft == typeof(GameObject) || Engine.IsEngineType(ft))
                {
                    // An unset GameObject or engine-type reference gets a blank object named after
                    // the field and hung under this component's transform, unlike Unity, where an
                    // unassigned reference stays null and using it throws; an AudioSource found
                    // this way is also given the clip loaded from Sound/ plus the field name.
                    var blank = new GameObject(f.Name) { blank = true };
                    blank.transform.Attach(mb.transform);
                    f.SetValue(mb, ft == typeof(GameObject) ? blank : (object)blank.GetComponent(ft));
                    if (f.GetValue(mb) is AudioSource audio) audio.clip = Resources.Load<AudioClip>("Sound/" + f.Name);
                }
                else if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsValueType)
                    try { f.SetValue(mb, Activator.CreateInstance(ft, true)); } catch (MissingMethodException) { }
            }
        }
    }
}
