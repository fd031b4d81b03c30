// stand-in for Unity's object model (Object, GameObject, Component, Transform, MonoBehaviour): real behaviour, only what the game's scripts call
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Objects compare equal to null once destroyed, as in Unity; ToString gives the short type
    /// name, as "Player (GameObject)", where Unity writes the namespace-qualified name, as "Player
    /// (UnityEngine.GameObject)".
    /// </summary>
    public class Object
    {
        internal bool m_destroyed;
        string m_name = "";
        public virtual string name { get { return m_name; } set { m_name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_destroyed, bNull = ReferenceEquals(b, null) || b.m_destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && m_destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original) { return Loop.Clone(original); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Loop.Clone(original);
            Transform t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        public static Object[] FindObjectsOfType(Type type) { return Loop.m_objects.Where(g => !g.m_destroyed && g.activeInHierarchy).SelectMany(g => g.GetComponents(type)).ToArray(); }
        /// <summary>
        /// Destroys at once, so the object already compares equal to null on the next line. Unity
        /// defers Destroy until after the current frame's update loop, and only DestroyImmediate
        /// acts at once.
        /// </summary>
        public static void Destroy(Object obj) { Loop.Destroy(obj); }
        public static void Destroy(Object obj, float delay) { Loop.Destroy(obj, delay); }
        public static void DestroyImmediate(Object obj) { Loop.Destroy(obj); }
        /// <summary>
        /// Marks the root of whatever hierarchy holds the object, so a child's call keeps its whole
        /// tree. Unity honours DontDestroyOnLoad only for root objects and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
            if (g != null) g.transform.root.gameObject.m_keep = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true, m_keep, m_placeholder;
        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform();
            transform.m_gameObject = this;
            m_components.Add(transform);
            Loop.m_objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy { get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            if (was != activeInHierarchy) Loop.ActiveChanged(this, !was);
        }
        public void SetActiveRecursively(bool value) { SetActive(value); foreach (Transform c in transform) c.gameObject.SetActiveRecursively(value); }

        /// <summary>
        /// RequireComponent attributes are never read here, so the components they name are not
        /// added alongside, as Unity's AddComponent would add them.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Loop.Serialized(c);
            c.m_gameObject = this;
            m_components.Add(c);
            Loop.Added(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        // a blank scene object carries whatever engine part its scripts ask it for
        public Component GetComponent(Type type)
        {
            Component c = m_components.FirstOrDefault(x => !x.m_destroyed && type.IsInstanceOfType(x));
            bool part = m_placeholder && type.Assembly == typeof(Component).Assembly && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && type != typeof(Transform) && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component);
            return c == null && part ? AddComponent(type) : c;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return m_components.FirstOrDefault(c => !c.m_destroyed && c.GetType().Name == type); }
        public Component[] GetComponents(Type type) { return m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            if (!includeInactive && !activeInHierarchy) return found.ToArray();
            found.AddRange(GetComponents(type));
            foreach (Transform c in transform) found.AddRange(c.gameObject.GetComponentsInChildren(type, includeInactive));
            return found.ToArray();
        }

        public static GameObject Find(string name)
        {
            // A path lookup checks neither the root's nor the found object's active state, so it
            // can return an inactive object, which Unity's GameObject.Find never does.
            if (name.Contains("/")) return Loop.m_objects.Where(g => !g.m_destroyed && g.transform.parent == null).Select(g => g.transform.Find(name.Substring(name.IndexOf('/') + 1)) is Transform t && g.name == name.Substring(0, name.IndexOf('/')) ? t.gameObject : null).FirstOrDefault(g => g != null);
            return Loop.m_objects.FirstOrDefault(g => !g.m_destroyed && g.activeInHierarchy && g.name == name);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Loop.m_objects.Where(g => !g.m_destroyed && g.activeInHierarchy && g.tag == tag).ToArray(); }
        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SendMessage(string method) { SendMessage(method, null); }
        /// <summary>
        /// A message that no component handles is silently dropped, whereas Unity's default
        /// SendMessage option requires a receiver and logs an error. Each component gets the first
        /// method of that name with at most one parameter.
        /// </summary>
        public void SendMessage(string method, object value) { foreach (Component c in m_components.ToArray()) Loop.Call(c, method, value); }
        public void BroadcastMessage(string method) { BroadcastMessage(method, null); }
        public void BroadcastMessage(string method, object value) { SendMessage(method, value); foreach (Transform c in transform) c.gameObject.BroadcastMessage(method, value); }

        T Part<T>() where T : Component { return GetComponent<T>(); }
        public Renderer renderer { get { return Part<Renderer>(); } }
        public AudioSource audio { get { return Part<AudioSource>(); } }
        public Camera camera { get { return Part<Camera>(); } }
        public Collider collider { get { return Part<Collider>(); } }
        public GUITexture guiTexture { get { return Part<GUITexture>(); } }
        public GUIText guiText { get { return Part<GUIText>(); } }
        public Animation animation { get { return Part<Animation>(); } }
        public Light light { get { return Part<Light>(); } }
        public ParticleEmitter particleEmitter { get { return Part<ParticleEmitter>(); } }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject?.transform; } }
        public override string name { get { return m_gameObject?.name; } set { if (m_gameObject != null) m_gameObject.name = value; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
        public bool CompareTag(string tag) { return m_gameObject.tag == tag; }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public Component GetComponentInChildren(Type type) { return m_gameObject.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type) { return m_gameObject.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_gameObject.GetComponentsInChildren(type, includeInactive); }
        public void SendMessage(string method) { m_gameObject.SendMessage(method); }
        public void SendMessage(string method, object value) { m_gameObject.SendMessage(method, value); }
        public void BroadcastMessage(string method) { m_gameObject.BroadcastMessage(method); }
        public void BroadcastMessage(string method, object value) { m_gameObject.BroadcastMessage(method, value); }

        public Renderer renderer { get { return m_gameObject.renderer; } }
        public AudioSource audio { get { return m_gameObject.audio; } }
        public Camera camera { get { return m_gameObject.camera; } }
        public Collider collider { get { return m_gameObject.collider; } }
        public GUITexture guiTexture { get { return m_gameObject.guiTexture; } }
        public GUIText guiText { get { return m_gameObject.guiText; } }
        public Animation animation { get { return m_gameObject.animation; } }
        public Light light { get { return m_gameObject.light; } }
        public ParticleEmitter particleEmitter { get { return m_gameObject.particleEmitter; } }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_gameObject != null && m_gameObject.activeInHierarchy && Loop.m_awoken.Contains(this)) Loop.Call(this, value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        internal readonly List<KeyValuePair<float, string>> m_invokes = new List<KeyValuePair<float, string>>();
        internal bool m_started;
        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(routine);
            m_coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string method) { return StartCoroutine((IEnumerator)Loop.Call(this, method, null)); }
        public Coroutine StartCoroutine(string method, object value) { return StartCoroutine((IEnumerator)Loop.Call(this, method, value)); }
        public void StopCoroutine(string method) { foreach (Coroutine co in m_coroutines.Where(c => c.m_name == method)) co.m_done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine co in m_coroutines.Where(c => c.m_routine == routine)) co.m_done = true; }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_done = true; }
        public void StopAllCoroutines() { foreach (Coroutine co in m_coroutines) co.m_done = true; }
        public void Invoke(string method, float delay) { m_invokes.Add(new KeyValuePair<float, string>(Time.time + delay, method)); }
        public void CancelInvoke() { m_invokes.Clear(); }
        public void CancelInvoke(string method) { m_invokes.RemoveAll(i => i.Value == method); }
        public bool IsInvoking(string method) { return m_invokes.Any(i => i.Value == method); }
        public static void print(object message) { Debug.Log(message); }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        Vector3 m_localPosition = Vector3.zero, m_localScale = Vector3.one;
        Quaternion m_localRotation = Quaternion.identity;

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public void SetParent(Transform value) { SetParent(value, true); }
        public void SetParent(Transform value, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            m_parent?.m_children.Remove(this);
            m_parent = value;
            value?.m_children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 ps = value == null ? Vector3.one : value.lossyScale;
            m_localScale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
        }
        public Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public int childCount { get { return m_children.Count; } }
        public int GetChildCount() { return m_children.Count; }
        public Transform GetChild(int index) { return m_children[index]; }
        public IEnumerator GetEnumerator() { return m_children.ToList().GetEnumerator(); }
        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                cur = cur.m_children.FirstOrDefault(c => !c.m_destroyed && c.name == part);
                if (cur == null) return null;
            }
            return cur;
        }
        public Transform FindChild(string path) { return Find(path); }
        public bool IsChildOf(Transform other) { return this == other || (m_parent != null && m_parent.IsChildOf(other)); }
        public void DetachChildren() { foreach (Transform c in m_children.ToList()) c.parent = null; }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }
        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : rotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) m_localRotation = m_localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) m_localRotation = m_localRotation * q;
            else rotation = q * rotation;
        }
        public void RotateAroundLocal(Vector3 axis, float angle) { Rotate(axis, angle * Mathf.Rad2Deg, Space.Self); }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 target) { Vector3 d = target - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d); }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
    /// <summary>
    /// A coroutine yielding this resumes on the next frame's coroutine pass, just like a yield of
    /// null. Unity resumes it at the end of the same frame, after rendering.
    /// </summary>
    public class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator m_routine;
        internal readonly string m_name;
        internal bool m_done;
        float m_waitUntil;
        object m_waitFor;
        internal Coroutine(IEnumerator routine) { m_routine = routine; m_name = routine?.GetType().Name; if (routine == null) m_done = true; }
        // runs the routine up to its next yield once what it waits for is over
        internal void Step()
        {
            if (m_done) return;
            if (Time.time < m_waitUntil) return;
            if (m_waitFor is Coroutine co && !co.m_done) return;
            if (m_waitFor is WWW www && !www.isDone) return;
            if (m_waitFor is AsyncOperation op && !op.isDone) return;
            m_waitFor = null;
            // an exception ends this coroutine only, logged as the player logs it
            try { if (!m_routine.MoveNext()) { m_done = true; return; } }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); m_done = true; return; }
            object cur = m_routine.Current;
            if (cur is WaitForSeconds w) m_waitUntil = Time.time + w.m_seconds;
            else if (cur is IEnumerator nested) { Coroutine inner = new Coroutine(nested); inner.Step(); m_waitFor = inner; Loop.m_nested.Add(inner); }
            else m_waitFor = cur;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Only ever 0 or 1, flipping when the pending scene loads at the end of a step. Unity
        /// reports intermediate progress while a load runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
