// Stand-in for the Unity engine: objects, game objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, DontSave = 52 }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
    public enum Space { World, Self }

    public class Object
    {
        internal bool destroyed;
        string nameField = "";
        public virtual string name { get => nameField; set => nameField = value; }
        public HideFlags hideFlags { get; set; }

        internal virtual Object CopyObject()
        {
            var o = (Object)MemberwiseClone();
            o.destroyed = false;
            return o;
        }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Returns only the name, unlike Unity, whose Object.ToString adds the type in brackets
        /// after the name, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object o) => Engine.Destroy(o);
        public static void DestroyImmediate(Object o) => Engine.DestroyNow(o);

        public static Object Instantiate(Object original) => Engine.Copy(original, null, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Copy(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Copy(original, position, rotation);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isAsset;
        public Transform transform { get; internal set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObjectField = this };
            components.Add(transform);
            Engine.Register(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            if (!value) Engine.StopCoroutinesOfInactive();
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        /// <summary>
        /// Walks depth first and includes components on inactive children, and on this object when
        /// it is inactive. Unity's GetComponentsInChildren and GetComponentInChildren skip inactive
        /// objects unless told to include them.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>(GetComponents<T>());
            foreach (Transform child in transform.children) list.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return list.ToArray();
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                var rt = new RectTransform { gameObjectField = this };
                rt.TakeOver(transform);
                components[components.IndexOf(transform)] = rt;
                transform = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type);
            c.gameObjectField = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        /// <summary>Finds an active object by name, or by a path of names from a root.</summary>
        public static GameObject Find(string name) => Engine.Find(name);

        /// <summary>
        /// Unlike Unity, the primitive gets no MeshFilter, and a Capsule or Cylinder gets a
        /// MeshCollider where Unity gives a CapsuleCollider. Plane and Quad get a MeshCollider in
        /// both.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>();
            if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
            else if (type == PrimitiveType.Cube) go.AddComponent<BoxCollider>();
            else go.AddComponent<MeshCollider>();
            return go;
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectField;
        public GameObject gameObject => gameObjectField;
        public Transform transform => gameObjectField.transform;
        public override string name { get => gameObjectField.name; set => gameObjectField.name = value; }
        public string tag => gameObjectField.tag;
        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
        public Component GetComponent(string type) => gameObjectField.components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
        public T[] GetComponents<T>() => gameObjectField.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObjectField.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObjectField.GetComponentsInChildren<T>();
    }

    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionField;
        Quaternion localRotationField = Quaternion.identity;
        Vector3 localScaleField = Vector3.one;

        internal void TakeOver(Transform old)
        {
            localPositionField = old.localPositionField;
            localRotationField = old.localRotationField;
            localScaleField = old.localScaleField;
            parentField = old.parentField;
            if (parentField != null) parentField.children[parentField.children.IndexOf(old)] = this;
            foreach (var c in old.children) { c.parentField = this; children.Add(c); }
        }

        public Vector3 localPosition { get => localPositionField; set => localPositionField = value; }
        public Quaternion localRotation { get => localRotationField; set => localRotationField = value; }
        public Vector3 localScale { get => localScaleField; set => localScaleField = value; }

        public Transform parent { get => parentField; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScaleField = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }

        static float Div(float a, float b) => Math.Abs(b) < 1e-12f ? a : a / b;

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 position
        {
            get => parentField == null ? localPositionField : parentField.TransformPoint(localPositionField);
            set => localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentField == null ? localRotationField : parentField.rotation * localRotationField;
            set => localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPositionField + localRotationField * Vector3.Scale(localScaleField, p);
            return parentField == null ? v : parentField.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentField != null) p = parentField.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotationField) * (p - localPositionField);
            return new Vector3(Div(v.x, localScaleField.x), Div(v.y, localScaleField.y), Div(v.z, localScaleField.z));
        }

        public void Translate(Vector3 v) => Translate(v, Space.Self);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public void Translate(Vector3 v, Space space) => position += space == Space.Self ? rotation * v : v;

        public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
        public void Rotate(Vector3 euler, Space space)
        {
            Quaternion q = Quaternion.Euler(euler);
            if (space == Space.Self) localRotationField = localRotationField * q;
            else rotation = q * rotation;
        }
        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
        public void Rotate(Vector3 axis, float angle, Space space)
        {
            if (space == Space.Self) localRotationField = localRotationField * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 up) => LookAt(target.position, up);
        public void LookAt(Vector3 point) => LookAt(point, Vector3.up);
        public void LookAt(Vector3 point, Vector3 up)
        {
            Vector3 d = point - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, up);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// The rect is always centred on the transform, as with Unity's default middle pivot. This
        /// stub has no pivot or anchors, so the rect never shifts as Unity's does when the pivot is
        /// moved.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Only stores the flag: turning it off or on calls no OnDisable or OnEnable, which Unity
        /// does for a MonoBehaviour.
        /// </summary>
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal override Object CopyObject() { var o = (MonoBehaviour)base.CopyObject(); o.started = false; return o; }

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine c) => Engine.StopCoroutine(c);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object { }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal int yieldFrame;
        internal float resumeTime;
        internal bool done;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }

    [AttributeUsage(AttributeTargets.All)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class ExecuteInEditMode : Attribute { }
    /// <summary>
    /// The range is dropped, unlike Unity, whose RangeAttribute keeps it in public min and max
    /// fields. The menu path below is likewise dropped, where Unity keeps it as componentMenu.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.All)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
