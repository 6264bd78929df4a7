// A plain stand-in for the Unity engine: the objects and components that the game's scripts call, no more.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal virtual bool gone => false;

        public static implicit operator bool(Object obj) => obj is not null && !obj.gone;

        /// <summary>
        /// Unity's Destroy takes any Object; this one takes only a GameObject.
        /// </summary>
        public static void Destroy(GameObject obj) => obj.destroying = true;

        // A live copy with the original's serialized fields, as Unity's Instantiate makes it; rotation is not kept.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            clone.transform.position = position;
            foreach(var component in original.components) {
                var copy = (Component)Activator.CreateInstance(component.GetType());
                for(var type = copy.GetType(); type != typeof(Component); type = type.BaseType) {
                    foreach(var field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
                        if(field.IsPublic || field.IsDefined(typeof(SerializeField))) {
                            field.SetValue(copy, field.GetValue(component));
                        }
                    }
                }
                clone.Add(copy);
            }
            foreach(var component in clone.components.ToList()) {
                PlayerLoop.Send(component, "Awake", null);
            }
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool destroying;
        private readonly bool prefab;

        // A prefab is a template: it takes no part in the running scene.
        public GameObject(string name, bool prefab = false) {
            this.name = name;
            this.prefab = prefab;
            transform = new Transform { gameObject = this };
            if(!prefab) {
                PlayerLoop.live.Add(this);
            }
        }

        internal override bool gone => !prefab && !PlayerLoop.live.Contains(this);

        public T AddComponent<T>() where T : Component, new() {
            var component = Add(new T());
            if(!prefab) {
                PlayerLoop.Send(component, "Awake", null);
            }
            return component;
        }

        internal T Add<T>(T component) where T : Component {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => PlayerLoop.live.FirstOrDefault(obj => obj.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool gone => gameObject.gone;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 position;

        public void Translate(Vector3 translation) => position += translation;
    }

    public class Renderer : Component
    {
        public Material material { get; } = new Material();
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class Animator : Component
    {
        /// <summary>
        /// Unity's Animator has no such property; the stub keeps the last name passed to Play.
        /// </summary>
        public string state { get; private set; }

        public void Play(string stateName) => state = stateName;
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// A Vector3 here, unlike Unity's Vector2; with no gravity or mass, a body moves only by
        /// this velocity.
        /// </summary>
        public Vector3 velocity;
    }

    // A box of the given size around its object's position.
    public class Collider2D : Component
    {
        /// <summary>
        /// Unity's Collider2D is abstract and has no size; here every collider is a box, 1 by 1
        /// unless set.
        /// </summary>
        public Vector3 size = new Vector3(1f, 1f, 0f);
        public bool isTrigger;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
