// Plain stand-in for the Unity engine: objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null and is false as a bool.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => !a ? !b : (object)a == b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Engine.destroying.Add(obj);

        public static T FindObjectOfType<T>() where T : Object => Engine.Active<T>().FirstOrDefault();

        // Copies the hierarchy with its components and their public fields; references inside it point at the copy.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy((GameObject)original, null, map);
            foreach (var (from, to) in map)
                if (from is Component)
                    foreach (var f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        var value = f.GetValue(from);
                        f.SetValue(to, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                    }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            var to = new GameObject(from.name) { tag = from.tag, active = from.active };
            to.transform.parent = parent;
            map[from] = to;
            for (int i = 0; i < from.components.Count; i++)
                map[from.components[i]] = i == 0 ? to.transform : to.AddComponent(from.components[i].GetType());
            foreach (var child in from.transform.children)
                Copy(child.gameObject, to.transform, map);
            return to;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new();
        internal bool active = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            Engine.scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Refresh(this);
        }

        public Component AddComponent(Type componentType)
        {
            // Nothing is sent to the new component now; it waits for the next frame. Unity calls
            // Awake and OnEnable at once on an active object.
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.go = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag => go.tag;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // The world position is the parent's position plus localPosition, with no parent
            // rotation or scale, unlike Unity.
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        // Keeps the world position, as Unity's parent setter does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var keep = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = keep;
            }
        }

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// The Euler angles are simply added, in world axes. Unity's Rotate composes the rotation
        /// in local space by default.
        /// </summary>
        public void Rotate(Vector3 eulers) => rotation = new Quaternion(rotation.eulerAngles + eulers);
    }

    public class MonoBehaviour : Component
    {
        internal bool started, enabledCalled;

        public static void print(object message) => Console.WriteLine(message);
        public void Invoke(string methodName, float time) => StartCoroutine(Delay(methodName, time));
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);

        IEnumerator Delay(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new();

        public static Object Load(string path, Type systemTypeInstance) =>
            assets.TryGetValue(path, out var asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;

        // Host call: keeps a built object as the prefab at path, out of the scene.
        public static void Register(string path, GameObject prefab)
        {
            assets[path] = prefab;
            foreach (var g in prefab.Tree())
                Engine.scene.Remove(g);
        }
    }
}
