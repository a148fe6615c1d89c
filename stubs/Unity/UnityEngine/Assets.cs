// Stand-in for the Unity engine (UnityEngine): assets and their loading. Text assets are read from Resources/ beside
// the game's assembly; there is no art, so prefabs are blank placeholders and sprites, textures, clips are blank instances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture { }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public class ScriptableObject : Object { }

    public class AnimationClip : Object { }

    public class AudioClip : Object
    {
        public float length => 0;
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] data) { this.data = data; }
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = Find(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                if (type == typeof(TextAsset)) return null;
            }
            return Asset(path, type == typeof(Object) ? typeof(GameObject) : type);
        }

        // Resources/<path>.* in the entry assembly's folder, then the application's base folder.
        static string Find(string path)
        {
            foreach (string dir in new[] { Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? ""), AppContext.BaseDirectory })
            {
                if (string.IsNullOrEmpty(dir)) continue;
                string full = Path.Combine(dir, "Resources", path);
                string folder = Path.GetDirectoryName(full);
                if (!Directory.Exists(folder)) continue;
                string hit = Directory.GetFiles(folder, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault();
                if (hit != null) return hit;
            }
            return null;
        }

        internal static void Reset() => cache.Clear();

        // A GameObject asset (cached per path) is a placeholder prefab; a component type gives that component of the
        // prefab; any other asset type is a blank instance named after the path.
        internal static Object Asset(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            if (cache.TryGetValue(key, out Object o) && o != null) return o;
            string name = path.Split('/', '\\').Last();
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = Placeholder.Build(name);
                o = type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            else
            {
                if (type.IsAbstract) return null;
                o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
            }
            if (o != null) cache[key] = o;
            return o;
        }
    }

    public class AssetBundle : Object
    {
        public T LoadAsset<T>(string name) where T : Object => (T)Resources.Asset(name, typeof(T));
    }

    // A blank prefab: an inert GameObject (in no scene) named like the asset, carrying the MonoBehaviour of that name;
    // its serialized Component and GameObject fields get blank children named after the field, arrays and lists get
    // one blank element, [Serializable] classes are filled the same way; three levels deep. A field of a stand-in
    // component (e.g. Button's target graphic) gets its component on the same object, as Unity's defaults have it.
    internal static class Placeholder
    {
        const int MaxDepth = 3;

        internal static GameObject Build(string name)
        {
            var go = new GameObject(name, false);
            Type t = Engine.FindBehaviourType(name);
            if (t != null) Fill(go.AddComponent(t), go, 1);
            return go;
        }

        static void Fill(object target, GameObject owner, int depth)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Object.IsSerialized(f)) continue;
                    object v = f.GetValue(target);
                    object blank = Blank(f.FieldType, f.Name, v, owner, depth, t.Assembly == typeof(Object).Assembly);
                    if (blank != null) f.SetValue(target, blank);
                }
            }
        }

        static object Blank(Type type, string name, object current, GameObject owner, int depth, bool engine = false)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (current is Object o && o != null || depth > MaxDepth) return null;
                // A prefab wires a field of its own game type (a cell's View, say) to the object that owns it.
                if (type.Assembly != typeof(Object).Assembly && typeof(MonoBehaviour).IsAssignableFrom(type))
                {
                    for (Transform p = owner.m_transform; p != null; p = p.m_parent)
                    {
                        Component own = p.gameObject.GetComponent(type);
                        if (own != null) return own;
                    }
                }
                if (type.IsAbstract && type != typeof(Component)) return null;
                if (engine && typeof(Component).IsAssignableFrom(type) && !typeof(Transform).IsAssignableFrom(type) && owner.GetComponent(type) == null)
                {
                    return owner.AddComponent(type);
                }
                var child = new GameObject(name, false);
                child.m_transform.m_parent = owner.m_transform;
                owner.m_transform.m_children.Add(child.m_transform);
                if (type == typeof(GameObject)) return child;
                if (type == typeof(Component) || typeof(Transform).IsAssignableFrom(type)) return child.transform;
                Component c = child.AddComponent(type);
                if (c is MonoBehaviour) Fill(c, child, depth + 1);
                return c;
            }
            if (type.IsArray && type.GetArrayRank() == 1 || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                if (current is IList l && l.Count > 0 || !IsFillable(et) || depth > MaxDepth) return null;
                object e = Blank(et, name + "0", null, owner, depth);
                if (e == null) return null;
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(et, 1);
                    a.SetValue(e, 0);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(type);
                list.Add(e);
                return list;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(Object).Assembly && depth <= MaxDepth)
            {
                object v = current;
                if (v == null)
                {
                    try { v = Activator.CreateInstance(type, true); }
                    catch (MissingMethodException) { return null; }
                }
                Fill(v, owner, depth + 1);
                return v;
            }
            return null;
        }

        static bool IsFillable(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)
            || t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(Object).Assembly;
    }
}
