// Stand-in for the Unity engine (UnityEngine): assets and their loading. Text assets are read from Resources/ beside
// the game's assembly; there is no art, so prefabs are blank placeholders and sprites, textures, clips are blank instances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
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

        // Loads finish at the start of the next frame, as an asset load finishes after the calling code has returned.
        public static AsyncOperation LoadAsync<T>(string path) where T : Object
        {
            var request = new AsyncOperation { action = () => Load(path, typeof(T)) };
            Engine.operations.Add(request);
            return request;
        }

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
    // its serialized Component and GameObject fields (not [HideInInspector]) get blank children named after the field,
    // arrays and lists get one blank element, [Serializable] classes are filled the same way; three levels deep. A field
    // of a stand-in component (e.g. Button's target graphic) gets its component on the same object, as Unity's defaults
    // have it, an engine component's Text being the game's own text class. A game behaviour also gets the wiring its own
    // code implies (Buttons, Siblings, Templates, Parts below).
    internal static class Placeholder
    {
        const int MaxDepth = 3;
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        // Unity messages and the game framework's hooks (TableViewCell.OnCreate, EffectAction.OnPlayBegan...) that match the
        // button name rule: called by code, not by a button.
        static readonly HashSet<string> Hooks = new HashSet<string> { "OnEnable", "OnDisable", "OnDestroy", "OnApplicationFocus",
            "OnApplicationPause", "OnApplicationQuit", "OnValidate", "OnGUI", "OnStart", "OnAwakeFinished", "OnStartFinished",
            "OnViewOpenBegan", "OnViewOpenEnded", "OnViewCloseBegan", "OnViewCloseEnded", "OnCreate", "OnPlayBegan" };
        static readonly Dictionary<short, OpCode> Ops = typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);
        static readonly Dictionary<Type, List<Use>> uses = new Dictionary<Type, List<Use>>();
        static readonly Dictionary<Component, List<Type>> picked = new Dictionary<Component, List<Type>>();
        // The game's own text class (the one it derives straight from Text, UIText): its prefabs hold it where an engine
        // component takes a Text (an input field's placeholder, which the game's code casts to it).
        static Type ownText;

        // A member used by a method: the call target, cast type or loaded field, and whether `this` was pushed just before.
        sealed class Use
        {
            public MethodBase In;
            public OpCode Op;
            public MemberInfo Member;
            public bool OnThis;
        }

        internal static GameObject Build(string name)
        {
            picked.Clear();
            var go = new GameObject(name, false);
            Type t = Engine.FindBehaviourType(name);
            if (t != null && Game(t)) ownText ??= t.Assembly.GetTypes().FirstOrDefault(x => x.BaseType == typeof(UI.Text));
            if (t != null) Add(go, t, 1);
            return go;
        }

        static bool Game(Type t) => t.Assembly != typeof(Object).Assembly;

        // The game types of a behaviour's type chain, below MonoBehaviour.
        static IEnumerable<Type> Chain(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                if (Game(t)) yield return t;
            }
        }

        // Adds a component to a prefab object and fills it; a game behaviour then gets its implied wiring.
        static Component Add(GameObject go, Type type, int depth)
        {
            Component c = go.AddComponent(type);
            if (!(c is MonoBehaviour)) return c;
            Fill(c, go, depth);
            if (!Game(type)) return c;
            Siblings(c, depth);
            Templates(c, depth);
            Parts(c, depth);
            Buttons(c, depth);
            return c;
        }

        // Rule 1, buttons for prefab-wired methods: each public parameterless void method declared on a game type of the
        // chain, named On<Upper>... or containing "Click"/"Clik", not a hook (above) nor a "__" handler, gets a child
        // named after it (or the child of that name already there) with a Button that calls it. The call goes through a
        // MethodButton, so that an Instantiate copy calls the copied component.
        static void Buttons(Component c, int depth)
        {
            var names = new HashSet<string>();
            foreach (Type t in Chain(c.GetType()))
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    string n = m.Name;
                    if (m.ReturnType != typeof(void) || m.GetParameters().Length > 0 || m.IsSpecialName || m.IsGenericMethodDefinition
                        || Hooks.Contains(n) || n.StartsWith("__")
                        || !(n.Length > 2 && n.StartsWith("On") && char.IsUpper(n[2]) || n.Contains("Click") || n.Contains("Clik"))) continue;
                    names.Add(n);
                }
            }
            foreach (string n in names)
            {
                GameObject child = c.m_go.m_transform.m_children.FirstOrDefault(ch => ch.name == n)?.gameObject ?? Child(c.m_go, n);
                if (child.GetComponent<UI.Button>() == null) Add(child, typeof(UI.Button), depth + 1);
                var mb = (MethodButton)child.AddComponent(typeof(MethodButton));
                mb.target = (MonoBehaviour)c;
                mb.method = n;
            }
        }

        // Rule 2, siblings: an engine component the behaviour's own code takes from itself (`GetComponent<T>()` on this,
        // e.g. TableViewController's ScrollRect) is added to the same object and filled.
        static void Siblings(Component c, int depth)
        {
            foreach (Use u in Chain(c.GetType()).SelectMany(Uses))
            {
                if (u.OnThis && u.Member is MethodInfo m && m.Name == "GetComponent" && m.IsGenericMethod && m.DeclaringType == typeof(Component))
                {
                    Type t = m.GetGenericArguments()[0];
                    if (!Game(t) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && c.m_go.GetComponent(t) == null) Add(c.m_go, t, depth);
                }
            }
        }

        // Rule 3, a list's cell template: a GameObject field that a method of the behaviour loads from `this` and
        // Instantiates, then takes a game behaviour T from the copy (`Instantiate(CellPrefab).GetComponent<TableViewCell>()`;
        // the load is the last GameObject field load before the Instantiate, not used by a void call in between) gets the
        // concrete T that its data source casts cells to: the first cast to a subtype of T in the methods taking a T-like
        // parameter (OnCellUpdate, OnCellClick...) of the nearest game behaviour up the hierarchy, that no other list of
        // that source took; else T itself. The template leaves the hierarchy: a prefab asset of its own, never awake.
        static void Templates(Component c, int depth)
        {
            foreach (var method in Chain(c.GetType()).SelectMany(Uses).GroupBy(u => u.In))
            {
                FieldInfo last = null, copied = null;
                foreach (Use u in method)
                {
                    if (u.Member is FieldInfo f && f.FieldType == typeof(GameObject)) last = u.OnThis ? f : null;
                    if (!(u.Member is MethodInfo m)) continue;
                    Type cell = m.Name == "GetComponent" && m.IsGenericMethod ? m.GetGenericArguments()[0] : null;
                    if (m.Name == "Instantiate" && m.DeclaringType == typeof(Object)) copied = last;
                    else if (m.ReturnType == typeof(void)) last = null;
                    if (cell == null || copied == null || !Game(cell) || !cell.IsSubclassOf(typeof(MonoBehaviour))) continue;
                    if (copied.GetValue(c) is GameObject go && go.m_transform.m_parent == c.m_go.m_transform && go.components.Count == 1)
                    {
                        Type pick = Cell(c, cell);
                        if (pick != null)
                        {
                            c.m_go.m_transform.m_children.Remove(go.m_transform);
                            go.m_transform.m_parent = null;
                            Add(go, pick, depth + 1);
                        }
                    }
                    copied = null;
                }
            }
        }

        // Rule 3's cell type for a list's template whose code takes `cell` from each copy.
        static Type Cell(Component list, Type cell)
        {
            MonoBehaviour source = null;
            var casts = new List<Type>();
            for (Transform p = list.m_go.m_transform; p != null && casts.Count == 0; p = p.m_parent)
            {
                foreach (MonoBehaviour mb in p.gameObject.components.OfType<MonoBehaviour>().Where(b => Game(b.GetType())))
                {
                    source = mb;
                    casts = Chain(mb.GetType()).SelectMany(Uses).Where(u => (u.Op == OpCodes.Isinst || u.Op == OpCodes.Castclass)
                        && u.In.GetParameters().Any(a => a.ParameterType != typeof(object) && (cell.IsAssignableFrom(a.ParameterType) || a.ParameterType.IsAssignableFrom(cell))))
                        .Select(u => u.Member).OfType<Type>().Where(t => cell.IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters).Distinct().ToList();
                    if (casts.Count > 0) break;
                }
            }
            if (!picked.TryGetValue(source, out List<Type> taken)) picked[source] = taken = new List<Type>();
            Type pick = casts.FirstOrDefault(t => !taken.Contains(t)) ?? casts.FirstOrDefault() ?? (cell.IsAbstract ? null : cell);
            if (pick != null) taken.Add(pick);
            return pick;
        }

        // Rule 4, a field's parts: the components that the behaviour's code takes from a GameObject field with
        // `GetComponentInChildren<T>()` (HomeTopView's EnergyTip: its countdown and its text) sit on one child of it named
        // Label, a graphic first: Unity holds one graphic an object, and a behaviour beside it takes that one (CoolDown's Text).
        static void Parts(Component c, int depth)
        {
            var parts = new List<(GameObject, Type)>();
            FieldInfo field = null;
            foreach (Use u in Chain(c.GetType()).SelectMany(Uses))
            {
                if (field != null && u.Member is MethodInfo m && m.Name == "GetComponentInChildren" && m.IsGenericMethod
                    && field.GetValue(c) is GameObject go) parts.Add((go, m.GetGenericArguments()[0]));
                field = u.OnThis && u.Member is FieldInfo f && f.FieldType == typeof(GameObject) ? f : null;
            }
            foreach ((GameObject go, Type t) in parts.OrderBy(p => !typeof(UI.Graphic).IsAssignableFrom(p.Item2)))
            {
                if (t.IsAbstract || t.ContainsGenericParameters || !typeof(Component).IsAssignableFrom(t)
                    || go.GetComponentsInChildren<Component>(true).Any(t.IsInstanceOfType)) continue;
                Add(go.m_transform.m_children.FirstOrDefault(ch => ch.name == "Label")?.gameObject ?? Child(go, "Label"), t, depth + 1);
            }
        }

        // The members used by the methods and constructors a type declares (calls, casts, field loads), read off the IL
        // in order; a token that does not resolve is skipped, a body that cannot be read ends that method's list.
        static List<Use> Uses(Type t)
        {
            if (uses.TryGetValue(t, out List<Use> list)) return list;
            list = new List<Use>();
            foreach (MethodBase m in t.GetMethods(All).Cast<MethodBase>().Concat(t.GetConstructors(All)))
            {
                try
                {
                    byte[] il = m.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
                    Type[] ta = t.IsGenericType ? t.GetGenericArguments() : null, ma = m.IsGenericMethod ? m.GetGenericArguments() : null;
                    bool onThis = false;
                    for (int i = 0; i < il.Length;)
                    {
                        OpCode op = Ops[il[i] == 0xFE ? (short)(0xFE00 | il[i + 1]) : il[i]];
                        i += op.Size;
                        int size = op.OperandType switch
                        {
                            OperandType.InlineNone => 0,
                            OperandType.ShortInlineBrTarget or OperandType.ShortInlineI or OperandType.ShortInlineVar => 1,
                            OperandType.InlineVar => 2,
                            OperandType.InlineI8 or OperandType.InlineR => 8,
                            OperandType.InlineSwitch => 4 + 4 * BitConverter.ToInt32(il, i),
                            _ => 4,
                        };
                        if (op == OpCodes.Call || op == OpCodes.Callvirt || op == OpCodes.Isinst || op == OpCodes.Castclass || op == OpCodes.Ldfld)
                        {
                            try { list.Add(new Use { In = m, Op = op, Member = m.Module.ResolveMember(BitConverter.ToInt32(il, i), ta, ma), OnThis = onThis }); }
                            catch (Exception) { }
                        }
                        onThis = op == OpCodes.Ldarg_0;
                        i += size;
                    }
                }
                catch (Exception) { }
            }
            return uses[t] = list;
        }

        static GameObject Child(GameObject owner, string name)
        {
            var child = new GameObject(name, false);
            child.m_transform.m_parent = owner.m_transform;
            owner.m_transform.m_children.Add(child.m_transform);
            return child;
        }

        static void Fill(object target, GameObject owner, int depth)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Object.IsSerialized(f) || f.IsDefined(typeof(HideInInspector), false)) continue;
                    object v = f.GetValue(target);
                    object blank = Blank(f.FieldType, f.Name, v, owner, depth, t.Assembly == typeof(Object).Assembly, target);
                    if (blank != null) f.SetValue(target, blank);
                }
            }
        }

        // `self` is the component whose single field this is (null for an array or list element).
        static object Blank(Type type, string name, object current, GameObject owner, int depth, bool engine = false, object self = null)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (current is Object o && o != null || depth > MaxDepth) return null;
                // A prefab wires a single field of a game type (a cell's View, say) to the object above that carries it (never
                // the component itself; array and list elements get blank objects, so a view's Pages do not loop back to it).
                if (self != null && Game(type) && typeof(MonoBehaviour).IsAssignableFrom(type))
                {
                    for (Transform p = owner.m_transform; p != null; p = p.m_parent)
                    {
                        Component own = p.gameObject.components.FirstOrDefault(x => type.IsInstanceOfType(x) && !ReferenceEquals(x, self));
                        if (own != null) return own;
                    }
                }
                if (type.IsAbstract && type != typeof(Component)) return null;
                if (engine && typeof(Component).IsAssignableFrom(type) && !typeof(Transform).IsAssignableFrom(type) && owner.GetComponent(type) == null)
                {
                    return Add(owner, type == typeof(UI.Text) ? ownText ?? type : type, depth);
                }
                GameObject child = Child(owner, name);
                if (type == typeof(GameObject)) return child;
                if (type == typeof(Component) || typeof(Transform).IsAssignableFrom(type)) return child.transform;
                return Add(child, type, depth + 1);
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
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && Game(type) && depth <= MaxDepth)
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
            || t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && Game(t);
    }

    // A Button's wiring to a method of a behaviour, set in a placeholder prefab; both fields are copied (and the target
    // remapped) by Instantiate, and the listener is added when the object wakes.
    internal sealed class MethodButton : MonoBehaviour
    {
        internal MonoBehaviour target;
        internal string method;

        void Awake()
        {
            GetComponent<UI.Button>().onClick.AddListener(() =>
            {
                if (target != null) Engine.Call(target, method);
            });
        }
    }
}
