// Plain stand-in for the Unity engine (no rendering, physics or audio): objects, components and
// the messages the engine sends them. Only what the game's scripts and the host use.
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

        /// <summary>A destroyed object gets no message from now on and compares equal to null.</summary>
        public static void Destroy(Object obj)
        {
            // Takes effect at once, children included. Unity defers destruction to the end of the
            // frame, so there the object compares equal to null only after that.
            if (obj is GameObject go)
                foreach (GameObject o in go.Tree()) o.destroyed = true;
            else if (obj != null)
                obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.kept = true;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = Gone(a), bNull = Gone(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        static bool Gone(Object o)
        {
            return o is null || o.destroyed || o is Component c && c.gameObject.destroyed;
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o && this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public enum PrimitiveType { Sphere }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Engine.Enable(c);
            return c;
        }

        public T GetComponent<T>() where T : Component { return GetComponents<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().Where(c => !c.destroyed).ToArray();
        }

        /// <summary>Awake (the first time) and OnEnable for every component that this makes active.</summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            // Nothing is sent on deactivation here; Unity calls OnDisable on the components that
            // become inactive.
            if (was || !activeInHierarchy) return;
            foreach (GameObject o in Tree().Where(o => o.activeInHierarchy).ToList())
                foreach (Component c in o.components.ToList()) Engine.Enable(c);
        }

        public void SendMessage(string methodName)
        {
            // A name that no component defines is silently ignored here; Unity's SendMessage logs
            // an error for it by default.
            foreach (Component c in components.ToList()) Engine.Send(c, methodName);
        }

        /// <summary>This object and all below it.</summary>
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject o in child.gameObject.Tree()) yield return o;
        }

        static Material defaultMaterial;

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString(), typeof(Renderer), typeof(Collider));
            go.renderer.sharedMaterial = defaultMaterial ??= new Material(Shader.Find("Default"));
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        internal bool awoken, started;
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition, localScale = Vector3.one;
        public Quaternion localRotation;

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

        public Vector3 position
        {
            // Only the parents' positions are added; Unity's world position also applies their
            // rotation and scale.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// Adds to localPosition as given; Unity's Translate moves along the object's own axes by
        /// default.
        /// </summary>
        public void Translate(Vector3 translation) { localPosition = localPosition + translation; }
    }

    public class Shader
    {
        public string name;
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(Shader shader) { name = shader?.name; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        public bool castShadows, receiveShadows;
    }

    /// <summary>Nothing is drawn.</summary>
    public class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position) { }
        public void SetWidth(float start, float end) { }
    }

    public enum LightType { Directional }

    public class Light : Component { public LightType type; }

    public class Collider : Component { }

    public class BoxCollider2D : Component
    {
        public Vector2 size;
        public bool isTrigger;
    }

    /// <summary>The screen is 480 x 800 pixels, 100 pixels to a world unit, its centre at the camera.</summary>
    public class Camera : Component
    {
        public Color backgroundColor;
        public int pixelWidth { get { return 480; } }
        public int pixelHeight { get { return 800; } }
        public float nearClipPlane { get { return 0.3f; } }

        public static Camera main
        {
            get
            {
                // Takes the first active camera whatever its tag; Unity's Camera.main needs the
                // MainCamera tag.
                return Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy)
                    .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 at = transform.position;
            return new Vector3(at.x + (p.x - pixelWidth / 2f) / 100f, at.y + (p.y - pixelHeight / 2f) / 100f, p.z);
        }
    }
}
