// Stand-in for the Unity engine: objects, components and transforms, with the members the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Unity also destroys a single component passed here; this stub casts, so the argument
        /// must be a GameObject.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            Engine.destroys.Add(((GameObject)obj, Engine.time + t));
        }

        /// <summary>
        /// Unlike Unity, the rotation argument is ignored and child objects are not copied.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.Add(clone);
            }
            copy.transform.localScale = source.transform.localScale;
            copy.transform.position = position;
            Engine.Awake(copy);
            return original is GameObject ? copy : copy.components.First(c => c.GetType() == original.GetType());
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public Camera camera { get { return GetComponent<Camera>(); } }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Unity calls Awake as soon as a component is added to an active object. Here Awake runs
        /// only at level load and in Instantiate.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            Add(component);
            return component;
        }

        internal void Add(Component component)
        {
            if (component is Transform)
            {
                components.Remove(transform);
                transform = (Transform)component;
            }
            components.Add(component);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, time = Engine.time + time, repeatRate = repeatRate });
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        Transform parentTransform;
        List<Transform> children = new List<Transform>();

        /// <summary>
        /// Unity keeps the world position when parent is set. Here the local position is kept, so
        /// the object moves with the new parent.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Unlike Unity, the parent's rotation plays no part in the position.
        /// </summary>
        public Vector3 position
        {
            get
            {
                if (parent == null)
                {
                    return localPosition;
                }
                Vector3 origin = parent.position;
                Vector3 scale = parent.localScale;
                return new Vector3(origin.x + localPosition.x * scale.x, origin.y + localPosition.y * scale.y, origin.z + localPosition.z * scale.z);
            }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 offset = value - parent.position;
                Vector3 scale = parent.localScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            eulerAngles = eulerAngles + new Vector3(xAngle, yAngle, zAngle);
        }

        public void SetAsFirstSibling()
        {
            if (parent != null)
            {
                parent.children.Remove(this);
                parent.children.Insert(0, this);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }
}
