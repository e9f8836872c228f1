// Stand-in for the Unity engine (not Unity itself): objects, components and the transform
// hierarchy, with only the members the game's scripts call plus the hooks the host needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation);
        }

        /// <summary>
        /// Copies the whole hierarchy; references into it point at the copies. The copy wakes at
        /// once during play, or with the rest of the scene while one loads.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = Engine.Copy(original, map);
            Engine.CopyFields(map);
            copy.name = original.name + "(Clone)";
            if (parent)
                copy.transform.SetParent(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // Only a GameObject can be destroyed in this stub; passing a component throws
            // InvalidCastException, whereas Unity removes just that component.
            Engine.destroys.Add(new KeyValuePair<GameObject, float>(((GameObject)obj), Time.time + t));
        }

        public static void DestroyImmediate(Object obj)
        {
            // As with Destroy, a component argument throws InvalidCastException here, whereas
            // Unity destroys just that component.
            Engine.DestroyNow((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            ((GameObject)obj).transform.root.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, kept, prefab;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>Host hook: finds an active object by name.</summary>
        public static GameObject Find(string name)
        {
            // The name is matched whole in this stub, unlike Unity, where a name containing '/' is
            // followed as a path through the hierarchy.
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            Engine.Wake(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            Transform t = c as Transform;
            if (t != null)
            {
                if (transform != null)
                {
                    components.Remove(transform);
                    t.SetParent(transform.parent);
                    foreach (Transform child in transform.children.ToList())
                        child.SetParent(t);
                }
                transform = t;
            }
            components.Add(c);
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            if (!value)
                Engine.Disable(this);
            active = value;
            if (value)
                Engine.Wake(this);
        }

        public void SendMessage(string methodName, object value)
        {
            // A missing method is skipped without notice in this stub, unlike Unity's default
            // SendMessageOptions.RequireReceiver, which logs an error when no component has it.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } }
        public Transform root { get { return parentTransform ? parentTransform.root : this; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 position
        {
            get { return parentTransform ? parentTransform.position + parentTransform.rotation * localPosition : localPosition; }
            set { localPosition = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position) : value; }
        }

        public Quaternion rotation
        {
            get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
            set { localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        /// <summary>Keeps the world position and rotation, as Unity does.</summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentTransform)
                parentTransform.children.Remove(this);
            parentTransform = p;
            if (p)
                p.children.Add(this);
            position = pos;
            rotation = rot;
        }
    }

    public class RectTransform : Transform
    {
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.routines.RemoveAll(r => r.routine == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.routines.Remove(routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time });
        }
    }
}
