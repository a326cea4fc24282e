// Stand-in for the Unity engine's objects and components (UnityEngine): game objects with their
// components and children, messages by name, coroutines and Instantiate. Only the members the game
// and its start call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal bool destroyed;

        /// <summary>As in Unity, a destroyed object counts as null.</summary>
        public static implicit operator bool(Object obj)
        {
            return (object)obj != null && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied here, and a component fails the cast; Unity clones a
            // component's whole object and returns the matching component of the copy.
            return ((GameObject)original).Clone(null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The copy is woken inside Instantiate, before the position and rotation below are
            // set, so its Awake and OnEnable see the original's place; Unity places the clone
            // first.
            GameObject clone = (GameObject)Instantiate(original);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>Marks the object gone at once; the frame's end takes it out of the scene.</summary>
        public static void Destroy(Object obj)
        {
            // Unity defers destruction to the end of the frame, and the object compares unequal to
            // null until then; here the flag makes it count as null at once.
            obj.destroyed = true;
            GameObject gameObject = obj as GameObject;
            if ((object)gameObject != null)
            {
                gameObject.components.ForEach(component => component.destroyed = true);
                gameObject.transform.children.ForEach(child => Destroy(child.gameObject));
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
            gameObject.keptOnLoad = true;
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        internal bool keptOnLoad;

        public string tag = "Untagged";

        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            this.activeSelf = true;
            this.transform = new Transform();
            this.transform.gameObject = this;
            this.components.Add(this.transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            // Names are matched whole; a name holding '/' is not walked as a path through the
            // hierarchy, as Unity does.
            return Engine.objects.Find(gameObject => gameObject.name == name && gameObject.activeInHierarchy);
        }

        /// <summary>Turning an object on wakes its components and its children's; turning it off
        /// sends OnDisable to them.</summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy)
            {
                Engine.Activate(this, !wasActive);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds what the type's RequireComponent attributes name first, as Unity does.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null)
                {
                    AddComponent(required.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && activeInHierarchy)
            {
                Engine.Wake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        /// <summary>The first live component of the type, or one that implements the interface.</summary>
        public Component GetComponent(Type type)
        {
            return components.Find(component => !component.destroyed && type.IsInstanceOfType(component));
        }

        /// <summary>Looks at this object, then its active children, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.children.Count; i++)
            {
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>Calls the named method, private ones too, on every script of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Engine.Send(behaviour, methodName, value);
            }
        }

        internal List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (Component component in components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && !behaviour.destroyed)
                {
                    behaviours.Add(behaviour);
                }
            }
            return behaviours;
        }

        /// <summary>Copies the object, its components and its children; the copy wakes if active.</summary>
        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
            copy.tag = tag;
            copy.layer = layer;
            copy.activeSelf = activeSelf;
            copy.transform.localScale = transform.localScale;
            if (parent == null)
            {
                copy.transform.localPosition = transform.position;
                copy.transform.localRotation = transform.rotation;
            }
            else
            {
                copy.transform.parent = parent;
                copy.transform.localPosition = transform.localPosition;
                copy.transform.localRotation = transform.localRotation;
            }
            foreach (Component component in components)
            {
                if (component != transform && !component.destroyed)
                {
                    // MemberwiseClone copies fields shallowly, so a script field that points at
                    // another object or component of the original hierarchy still points at the
                    // original, and lists and arrays are shared; Unity's Instantiate repoints such
                    // references to their counterparts in the copy and copies serialized
                    // collections.
                    Component componentCopy = (Component)component.Copy();
                    componentCopy.gameObject = copy;
                    MonoBehaviour behaviour = componentCopy as MonoBehaviour;
                    if (behaviour != null)
                    {
                        behaviour.awake = false;
                        behaviour.started = false;
                    }
                    copy.components.Add(componentCopy);
                }
            }
            transform.children.ForEach(child => child.gameObject.Clone(copy.transform));
            if (parent == null && copy.activeInHierarchy)
            {
                Engine.Activate(copy, true);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        /// <summary>Switching a woken script on an active object sends it OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                MonoBehaviour behaviour = this as MonoBehaviour;
                if (behaviour != null && behaviour.awake && gameObject.activeInHierarchy)
                {
                    Engine.Send(behaviour, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake;

        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.coroutines.ForEach(routine => routine.finished |= routine.owner == this && routine.name == methodName);
        }

        /// <summary>Runs the routine up to its first yield now, then once a frame after Update.</summary>
        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine(this, routine, methodName);
            coroutine.Resume();
            Engine.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;

        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;

        public Quaternion localRotation = Quaternion.identity;

        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world position and rotation, as Unity does.</summary>
        public Transform parent
        {
            get
            {
                return parentTransform;
            }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                // Only position and rotation are kept; localScale stays as it was, whereas Unity
                // also adjusts it so the world scale stays the same.
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = (parentTransform == null ? point : parentTransform.InverseTransformPoint(point)) - localPosition;
            local = Quaternion.Inverse(localRotation) * local;
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly string name;
        internal bool finished;
        private readonly IEnumerator routine;
        private float wakeTime;
        private int lastFrame = int.MinValue;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            this.owner = owner;
            this.routine = routine;
            this.name = name;
        }

        /// <summary>Steps the routine once it is due: the next frame after null, or once its
        /// WaitForSeconds has passed. It ends with its owner's object.</summary>
        internal void Resume()
        {
            // Unity refuses to start a coroutine on an inactive object and logs an error; here the
            // routine is simply marked finished.
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                finished = true;
            }
            if (finished || lastFrame == Engine.frame || Time.time < wakeTime)
            {
                return;
            }
            lastFrame = Engine.frame;
            finished = !routine.MoveNext();
            // Any yielded value other than WaitForSeconds, including a Coroutine or a nested
            // IEnumerator, waits one frame here; Unity waits for the nested routine to finish.
            WaitForSeconds wait = finished ? null : routine.Current as WaitForSeconds;
            wakeTime = wait == null ? 0 : Time.time + wait.seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
