// Stands in for the Unity engine: its objects, components and transform tree, with the lifecycle
// (Awake, OnEnable, Start, OnDisable, OnDestroy) run as Unity runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public virtual string name { get; set; }

        // Makes a live copy of a game object: its public field values, and Awake and OnEnable when it is active.
        public static Object Instantiate(Object original) {
            // Unity also accepts a component and clones its game object; this cast throws for
            // anything but a game object.
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)") { isLive = false, activeSelf = source.activeSelf };
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            // Child transforms are not copied, and only public fields, unlike Unity, which clones
            // the hierarchy and serialized private fields.
            foreach (Component component in source.components) {
                if (component is Transform) {
                    continue;
                }
                Component added = copy.AddComponent(component.GetType());
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                    field.SetValue(added, field.GetValue(component));
                }
            }
            copy.isLive = true;
            if (copy.activeSelf) {
                copy.components.ForEach(Host.Enable);
            }
            return copy;
        }

        public static void Destroy(Object obj) {
            // Unity destroys at the frame's end and also removes lone components; here a game
            // object goes at once and anything else is ignored.
            if (obj is GameObject gameObject) {
                gameObject.Destroy();
            }
        }

        // There are no scenes to load in the stand-in, so every object already lives until it is destroyed.
        public static void DontDestroyOnLoad(Object target) {
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        // False for the assets that Resources loads: their components run no lifecycle.
        internal bool isLive = true;

        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") {
        }

        public GameObject(string name) {
            this.name = name;
            // Every object carries a RectTransform, so that UI code finds one.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type) {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (isLive && activeSelf) {
                Host.Enable(component);
            }
            return component;
        }

        public T GetComponent<T>() {
            foreach (Component component in components) {
                if (component is T found) {
                    return found;
                }
            }
            return default(T);
        }

        public void SetActive(bool value) {
            if (activeSelf == value) {
                return;
            }
            activeSelf = value;
            if (!isLive) {
                return;
            }
            // Unlike Unity, child objects' components are not disabled along with their parent.
            foreach (Component component in components.ToArray()) {
                if (value) {
                    Host.Enable(component);
                } else {
                    Host.Call(component, "OnDisable");
                }
            }
        }

        internal void Destroy() {
            if (!isLive) {
                return;
            }
            foreach (Transform child in transform.children.ToArray()) {
                child.gameObject.Destroy();
            }
            SetActive(false);
            isLive = false;
            foreach (Component component in components) {
                if (component.awoken) {
                    Host.Call(component, "OnDestroy");
                }
            }
            transform.SetParent(null);
        }
    }

    public class Component : Object {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component {
        public Coroutine StartCoroutine(IEnumerator routine) {
            return new Coroutine(routine);
        }
    }

    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount => children.Count;

        /// <summary>
        /// Local values stay unchanged, whereas Unity's SetParent keeps the world position.
        /// </summary>
        public void SetParent(Transform parent) {
            if (this.parent != null) {
                this.parent.children.Remove(this);
            }
            this.parent = parent;
            if (parent != null) {
                parent.children.Add(this);
            }
        }

        public void SetAsFirstSibling() {
            parent.children.Remove(this);
            parent.children.Insert(0, this);
        }

        public Transform GetChild(int index) {
            return children[index];
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta { get; set; }
    }
}
