// stand-in for the Unity player's frame loop and scene loading: runs frames over the live behaviours, loads the scenes of the game's scene list
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Loop
    {
        internal static readonly List<GameObject> m_objects = new List<GameObject>();
        internal static readonly HashSet<Component> m_awoken = new HashSet<Component>();
        internal static readonly List<Coroutine> m_nested = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Object>> m_delayedDestroy = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<int, List<Vector2>> m_taps = new Dictionary<int, List<Vector2>>();
        static readonly Dictionary<int, List<string>> m_presses = new Dictionary<int, List<string>>();
        static readonly Dictionary<int, string[]> m_typed = new Dictionary<int, string[]>();
        internal static List<string> s_pressed = new List<string>();
        internal static Queue<string> s_typed = new Queue<string>();
        static List<Component> m_suspended;
        static string m_pendingScene;
        static bool m_pendingAdditive;
        static AsyncOperation m_pendingOperation;

        /// <summary>Scene name to the master class that runs the scene.</summary>
        public static readonly Dictionary<string, Type> Scenes = new Dictionary<string, Type>();
        /// <summary>Seconds each frame lasts.</summary>
        public static float FrameTime = 1f / 60f;
        /// <summary>Whether frames keep to the clock (the start's run) or follow one another at once (tests).</summary>
        public static bool RealTime;
        public static int Frame { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static string LoadedScene { get; private set; } = "";
        /// <summary>The texts the last frame's OnGUI drew with labels, in draw order.</summary>
        public static List<string> Labels { get; private set; } = new List<string>();
        /// <summary>Called with each scene name as it is loaded.</summary>
        public static Action<string> SceneLoaded = name => Console.WriteLine("scene " + name);

        /// <summary>Forgets every object, scene, tap and time: a fresh player.</summary>
        public static void Reset()
        {
            End();
            foreach (GameObject g in m_objects) { g.m_destroyed = true; foreach (Component c in g.m_components) c.m_destroyed = true; }
            m_objects.Clear(); m_awoken.Clear(); m_nested.Clear(); m_delayedDestroy.Clear(); m_taps.Clear(); m_presses.Clear(); m_typed.Clear();
            Scenes.Clear();
            m_pendingScene = null; m_pendingOperation = null; m_suspended = null;
            Frame = 0; QuitRequested = false; LoadedScene = ""; Labels = new List<string>(); TouchScreenKeyboard.s_open = null;
            Time.Reset(); Input.Reset();
        }

        /// <summary>The player ends: every live behaviour gets OnApplicationQuit.</summary>
        public static void End()
        {
            foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationQuit", null);
        }

        /// <summary>The phone sends the player to the background (true) or brings it back (false): every live behaviour gets OnApplicationPause.</summary>
        public static void Pause(bool pause)
        {
            foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationPause", pause);
        }

        /// <summary>A tap (touch and mouse press) at screen point x,y on the given frame, released the frame after.</summary>
        public static void Tap(int frame, float x, float y)
        {
            if (!m_taps.TryGetValue(frame, out List<Vector2> list)) m_taps[frame] = list = new List<Vector2>();
            list.Add(new Vector2(x, y));
        }

        /// <summary>A press of the GUI button with this label on the given frame.</summary>
        public static void Press(int frame, string label)
        {
            if (!m_presses.TryGetValue(frame, out List<string> list)) m_presses[frame] = list = new List<string>();
            list.Add(label);
        }

        /// <summary>Text typed on the given frame: the frame's GUI text fields return these, in the order they are drawn.</summary>
        public static void TypeText(int frame, params string[] texts) { m_typed[frame] = texts; }

        /// <summary>Runs the given number of frames, or until the game quits.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>Runs frames until the condition holds or the frame count runs out; tells whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !QuitRequested; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        public static void Step()
        {
            if (RealTime) System.Threading.Thread.Sleep((int)(FrameTime * 1000));
            Time.Advance(FrameTime);
            Input.Feed(m_taps.TryGetValue(Frame, out List<Vector2> down) ? down : null, m_taps.TryGetValue(Frame - 1, out List<Vector2> up) ? up : null);
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour b in live.Where(b => !b.m_started && Runs(b)))
            {
                b.m_started = true;
                object r = Call(b, "Start", null);
                if (r is IEnumerator routine) b.StartCoroutine(routine);
            }
            foreach (MonoBehaviour b in live.Where(b => Runs(b) && b.m_started).ToList()) if (Runs(b)) Call(b, "Update", null);	// one enabled during the pass waits for the next frame
            foreach (MonoBehaviour b in live)
            {
                if (b.m_destroyed || !b.gameObject.activeInHierarchy) continue;
                foreach (Coroutine co in b.m_coroutines.ToList()) co.Step();
                b.m_coroutines.RemoveAll(co => co.m_done);
                foreach (KeyValuePair<float, string> inv in b.m_invokes.Where(i => i.Key <= Time.time).ToList())
                {
                    b.m_invokes.Remove(inv);
                    Call(b, inv.Value, null);
                }
            }
            foreach (Coroutine co in m_nested.ToList()) co.Step();
            m_nested.RemoveAll(co => co.m_done);
            foreach (MonoBehaviour b in live) if (Runs(b) && b.m_started) Call(b, "LateUpdate", null);
            s_pressed = m_presses.TryGetValue(Frame, out List<string> pressed) ? pressed : new List<string>();
            s_typed = new Queue<string>(m_typed.TryGetValue(Frame, out string[] typed) ? typed : new string[0]);
            TouchScreenKeyboard.Type(s_typed);
            Labels = new List<string>();
            foreach (MonoBehaviour b in live) if (Runs(b) && b.m_started) Call(b, "OnGUI", null);
            foreach (KeyValuePair<float, Object> d in m_delayedDestroy.Where(d => d.Key <= Time.time).ToList())
            {
                m_delayedDestroy.Remove(d);
                Destroy(d.Value);
            }
            Frame++;
            if (m_pendingScene != null) LoadPending();
        }

        static bool Runs(MonoBehaviour b) { return !b.m_destroyed && b.m_enabled && m_awoken.Contains(b) && b.gameObject.activeInHierarchy; }
        static List<MonoBehaviour> Behaviours() { return m_objects.Where(g => !g.m_destroyed).SelectMany(g => g.m_components.OfType<MonoBehaviour>()).ToList(); }

        internal static AsyncOperation RequestScene(string name, bool additive)
        {
            m_pendingScene = name;
            m_pendingAdditive = additive;
            return m_pendingOperation = new AsyncOperation();
        }

        /// <summary>Loads a scene now: drops what is not kept (unless additive) and creates the scene's object with its master.</summary>
        public static void LoadScene(string name, bool additive = false)
        {
            if (name == null || !Scenes.TryGetValue(name, out Type master)) { Debug.LogError("Level '" + name + "' couldn't be loaded: it is not in the scene list"); return; }
            if (!additive)
                foreach (GameObject g in m_objects.Where(g => !g.m_destroyed && g.transform.parent == null && !g.m_keep).ToList()) Destroy(g);
            LoadedScene = name;
            SceneLoaded?.Invoke(name);
            m_suspended = new List<Component>();
            GameObject root = new GameObject(name);
            Component c = root.AddComponent(master);
            FillPlaceholders(c, null, new List<Type> { master });
            List<Component> created = m_suspended;
            m_suspended = null;
            foreach (Component each in created) Awake(each);
        }

        /// <summary>Fills a scene object that a test builds as loading its scene would: its empty scene-object fields and array slots
        /// are linked or get blank objects, to any depth, before the new objects awake.</summary>
        public static void Fill(Component c)
        {
            m_suspended = new List<Component>();
            FillPlaceholders(c, null, new List<Type> { c.GetType() });
            List<Component> created = m_suspended;
            m_suspended = null;
            foreach (Component each in created) Awake(each);
        }

        static void LoadPending()
        {
            string name = m_pendingScene;
            AsyncOperation op = m_pendingOperation;
            m_pendingScene = null;
            LoadScene(name, m_pendingAdditive);
            op.isDone = LoadedScene == name;
        }

        // a scene file would have filled the fields that point at scene objects: each one still empty (or an empty slot of
        // such an array) is linked to the matching component of its owner's object or parents, else to a script of that type
        // the loaded scene already holds, else gets a blank child object carrying what the field asks for. A field of the owner's
        // own kind points at a part or a neighbour, never at a parent: it is not linked. A holder that keeps
        // its own parts of another kind in a list or array points through a single field at another's part: a blank made for such a
        // field does not link back to that holder
        static void FillPlaceholders(Component owner, Component holder, List<Type> chain)
        {
            if (chain.Count > 12) return;
            for (Type t = owner.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.FieldType.IsArray && SceneObject(f.FieldType.GetElementType()) && f.GetValue(owner) is Array slots)
                    {
                        for (int i = 0; i < slots.Length; i++)
                            if (!(slots.GetValue(i) is Object o && o != null)) slots.SetValue(Placeholder(owner, f.Name + "[" + i + "]", f.FieldType.GetElementType(), chain), i);
                    }
                    else if (SceneObject(f.FieldType) && !(f.GetValue(owner) is Object existing && existing != null))
                        f.SetValue(owner, Link(owner, holder, f.FieldType) ?? Placeholder(owner, f.Name, f.FieldType, chain));
                }
        }

        static bool SceneObject(Type type) { return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type); }

        static Component Link(Component owner, Component holder, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Transform) || type.IsInstanceOfType(owner)) return null;
            for (Transform t = owner.transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.m_components.FirstOrDefault(x => x != owner && (x != holder || !KeepsListOf(holder, owner.GetType())) && !x.m_destroyed && type.IsInstanceOfType(x));
                if (c != null) return c;
            }
            if (!typeof(MonoBehaviour).IsAssignableFrom(type)) return null;
            return m_objects.Where(g => !g.m_destroyed && !g.m_placeholder).SelectMany(g => g.m_components).FirstOrDefault(x => !x.m_destroyed && type.IsInstanceOfType(x));
        }

        static bool KeepsListOf(Component holder, Type part)
        {
            return holder.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f =>
                (f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : null) is Type e
                && e.IsAssignableFrom(part) && !e.IsAssignableFrom(holder.GetType()));
        }

        static Object Placeholder(Component owner, string name, Type type, List<Type> chain)
        {
            if (type.IsAbstract || chain.Contains(type) || type.GetConstructor(Type.EmptyTypes) == null) return null;
            GameObject child = new GameObject(name) { m_placeholder = true };
            child.transform.SetParent(owner.transform, false);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.transform;
            Component c = child.AddComponent(type);
            FillPlaceholders(c, owner, chain.Append(type).ToList());
            return c;
        }

        // as the player deserializes a component: its serialized arrays, lists and strings are empty, never null
        internal static void Serialized(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.IsInitOnly || f.GetValue(c) != null) continue;
                    if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
        }

        internal static void Added(Component c)
        {
            if (m_suspended != null) m_suspended.Add(c);
            else Awake(c);
        }

        static void Awake(Component c)
        {
            if (!(c is MonoBehaviour b) || b.m_destroyed || m_awoken.Contains(b) || !b.gameObject.activeInHierarchy) return;
            m_awoken.Add(b);
            Call(b, "Awake", null);
            if (b.m_enabled && !b.m_destroyed) Call(b, "OnEnable", null);
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            foreach (Component c in g.m_components.ToList())
            {
                if (!(c is MonoBehaviour b)) continue;
                if (nowActive) { if (!m_awoken.Contains(b)) Awake(b); else if (b.m_enabled) Call(b, "OnEnable", null); }
                else if (m_awoken.Contains(b))
                {
                    if (b.m_enabled) Call(b, "OnDisable", null);
                    b.StopAllCoroutines();
                }
            }
            foreach (Transform child in g.transform.m_children.ToList())
                if (child.gameObject.m_active) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void Destroy(Object obj, float delay) { m_delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, obj)); }

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
            if (obj is Transform tr) obj = tr.gameObject;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.m_children.ToList()) Destroy(child.gameObject);
                foreach (Component c in g.m_components.Where(c => !(c is Transform)).ToList()) Destroy(c);
                g.m_destroyed = true;
                g.transform.m_destroyed = true;
                g.transform.m_parent?.m_children.Remove(g.transform);
                m_objects.Remove(g);
                return;
            }
            if (obj is MonoBehaviour b && m_awoken.Remove(b))
            {
                if (b.m_enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable", null);
                Call(b, "OnDestroy", null);
                b.StopAllCoroutines();
            }
            obj.m_destroyed = true;
            if (obj is Component comp && !(comp is Transform)) comp.m_gameObject?.m_components.Remove(comp);
        }

        /// <summary>Calls a parameterless (or one-argument) method by name, as the player calls its messages; returns what it returns.</summary>
        internal static object Call(object target, string method, object arg)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                if (m == null) continue;
                try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                    return null;
                }
            }
            return null;
        }

        /// <summary>Copies an object: a game object with its children and components, references inside the copy pointing at the copy.</summary>
        internal static Object Clone(Object original)
        {
            if (original is Component comp)
            {
                GameObject copy = (GameObject)Clone(comp.gameObject);
                int index = comp.gameObject.m_components.IndexOf(comp);
                return copy.m_components[index];
            }
            if (!(original is GameObject source))
            {
                Object shallow = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                return shallow;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool outer = m_suspended == null;
            if (outer) m_suspended = new List<Component>();
            GameObject result = CopyTree(source, null, map);
            result.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (outer)
            {
                List<Component> created = m_suspended;
                m_suspended = null;
                foreach (Component c in created) Awake(c);
            }
            return result;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.m_active = source.m_active;
            copy.m_placeholder = source.m_placeholder;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Component c in source.m_components.Where(c => !(c is Transform)))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType());
                made.m_gameObject = copy;
                copy.m_components.Add(made);
                map[c] = made;
                Added(made);
            }
            foreach (Transform child in source.transform.m_children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
                    f.SetValue(to, v);
                }
            if (from is Behaviour fb) ((Behaviour)to).m_enabled = fb.m_enabled;
        }
    }
}
