// Stand-in for the Unity engine's object model (UnityEngine), written for this project: objects,
// game objects, components, behaviours, transforms and coroutines. Engine.cs runs their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal Object CloneRaw() { return (Object)MemberwiseClone(); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned here; passing a component throws
            // InvalidCastException, where the engine would clone its object and return the copied
            // component.
            GameObject clone = Engine.Clone((GameObject)original, null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Wake(clone, false);
            return clone;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // Only a GameObject can be destroyed; a component argument throws
            // InvalidCastException, where the engine removes just that component.
            Engine.DestroyLater((GameObject)obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.components.OfType<T>().FirstOrDefault(c => !c.destroyed && c.gameObject.activeInHierarchy);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, prefab;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; internal set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            if (!value) Engine.Disable(this);
            activeSelf = value;
            if (value && !Engine.building && !prefab) Engine.Wake(this, true);
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            if (c is UI.Graphic && !(transform is RectTransform))
            {
                // UI graphics live on a RectTransform, as in the engine.
                RectTransform rt = new RectTransform();
                rt.Take(transform);
                components[0] = rt;
                Engine.components[Engine.components.IndexOf(transform)] = rt;
                rt.go = this;
                transform = rt;
            }
            Attach(c);
            if (!Engine.building && !prefab) Engine.Wake(this, false);
            return c;
        }

        void Attach(Component c)
        {
            c.go = this;
            c.name = name;
            components.Add(c);
            Engine.components.Add(c);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(g => !g.destroyed && g.tag == tag && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Call { owner = this, method = methodName, due = Time.time + time, seq = Engine.seq++ });
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.Routine r = new Engine.Routine { owner = this, it = routine };
            Engine.Advance(r);
            return new Coroutine();
        }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        internal void Take(Transform t)
        {
            localPosition = t.localPosition; rotation = t.rotation; localScale = t.localScale;
            parentT = t.parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(t)] = this;
            children.AddRange(t.children);
            foreach (Transform c in children) c.parentT = this;
        }

        public Vector3 position
        {
            // Parent rotation and scale are ignored: world position is the sum of local positions
            // up the chain.
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }

        public Transform parent
        {
            get { return parentT; }
            set
            {
                Vector3 p = position;
                if (parentT != null) parentT.children.Remove(this);
                parentT = value;
                if (value != null) value.children.Add(this);
                position = p;
            }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public void Translate(Vector3 translation)
        {
            float a = rotation.eulerAngles.z * Mathf.Deg2Rad;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            localPosition += new Vector3(c * translation.x - s * translation.y, s * translation.x + c * translation.y, translation.z);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float a = angle * axis.z * Mathf.Deg2Rad;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            Vector3 d = position - point;
            position = point + new Vector3(c * d.x - s * d.y, s * d.x + c * d.y, d.z);
            Vector3 e = eulerAngles;
            eulerAngles = new Vector3(e.x, e.y, e.z + angle * axis.z);
        }

        public void SetAsLastSibling()
        {
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The attribute is never read, so adding a component does not add the required one as the
        /// engine does.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}
