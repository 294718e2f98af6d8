// A plain stand-in for the Unity engine: the scene's objects, their components and coroutines.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Clones the original's GameObject with its components and children, active, at position;
        /// returns the clone's counterpart of original.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var copy = GameObject.Clone(source, null);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            // Unlike Unity, which gives the clone the original's active state, this stub always
            // activates it.
            copy.SetActive(true);
            return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        /// <summary>
        /// The first active object of that name, or null.
        /// </summary>
        public static GameObject Find(string name)
        {
            return scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        /// <summary>
        /// Calls methodName, private too, on each component that has it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray())
            {
                // Any component type gets the call, and a missing receiver is silently skipped;
                // Unity calls only MonoBehaviours and by default reports a missing receiver as an
                // error.
                c.Call(methodName, value);
            }
        }

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            // Awake runs on attach even on an inactive object; Unity defers it until the object
            // becomes active.
            c.Call("Awake");
            return c;
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var copy = new GameObject(source.name) { activeSelf = source.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Skip(1))
            {
                copy.Attach(c.Copy());
            }
            foreach (var child in source.transform.children)
            {
                Clone(child.gameObject, copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// This object's components of type T and its active descendants', depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return transform.Tree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        }

        internal virtual Component Copy()
        {
            // The shallow copy leaves references into the source's hierarchy pointing at the
            // original, while Unity remaps them to the clone.
            return (Component)MemberwiseClone();
        }

        internal void Call(string method, params object[] args)
        {
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            var m = GetType().GetMethod(method, flags);
            m?.Invoke(this, System.Reflection.BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        class Routine
        {
            public System.Collections.IEnumerator body;
            public float wake;
        }

        internal bool started;
        List<Routine> routines = new List<Routine>();

        /// <summary>
        /// Runs the routine to its first yield at once; the player loop resumes it when its wait is over.
        /// </summary>
        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            var r = new Routine { body = routine };
            routines.Add(r);
            Step(r);
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        internal void Resume()
        {
            foreach (var r in routines.ToArray())
            {
                if (routines.Contains(r) && Time.time >= r.wake)
                {
                    Step(r);
                }
            }
        }

        void Step(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            // A null yield wakes at the same time, so a routine started in Start or Update resumes
            // in that same frame, while Unity resumes it in the next frame.
            r.wake = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
        }

        internal override Component Copy()
        {
            var c = (MonoBehaviour)base.Copy();
            c.started = false;
            c.routines = new List<Routine>();
            return c;
        }
    }

    /// <summary>
    /// Position only: no rotation, and setting parent keeps localPosition.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Parent scale is ignored here, while Unity's world position applies the parents'
            // scale and rotation.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void Translate(float x, float y, float z)
        {
            localPosition += new Vector3(x, y, z);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
        }

        internal IEnumerable<Transform> Tree()
        {
            return new[] { this }.Concat(children.SelectMany(c => c.Tree()));
        }
    }
}
