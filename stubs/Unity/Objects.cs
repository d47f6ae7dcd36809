// Stand-in for Unity's object model (UnityEngine): objects, game objects and their components,
// transforms, renderers and scripts. Only the members that the game and the start call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only the object's own components are copied, not child objects; Unity copies the whole
        /// hierarchy.
        /// </summary>
        public static GameObject Instantiate(GameObject original) { return Engine.Copy(original); }

        /// <summary>
        /// This takes effect at once and removes only this object, leaving its children in the
        /// world; a component argument throws InvalidCastException. Unity delays destruction to the
        /// end of the frame, takes children with it, and accepts components.
        /// </summary>
        public static void Destroy(Object obj) { Engine.Remove((GameObject)obj); }

        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true, kept, destroyed;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (!asset) Engine.world.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Active().Where(g => g.tag == tag).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        internal Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    /// <summary>A unit sprite: its bounds are the object's scale.</summary>
    public class Renderer : Component
    {
        public Bounds bounds { get { return new Bounds { size = transform.localScale }; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Camera : Component
    {
        public static Camera main { get; } = new Camera();

        /// <summary>The screen maps 1:1 onto the world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.InvokeRepeating(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute { }
}
