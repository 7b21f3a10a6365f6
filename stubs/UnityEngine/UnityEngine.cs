// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems): only the members that the
// editor's scripts call and that stubs/Player needs to build and drive a scene. It draws nothing.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Clones the original's whole object, its components and children, under parent; returns the clone's own component.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var component = original as Component;
            var copy = component.gameObject.Clone(parent);
            return copy.components[component.gameObject.components.IndexOf(component)] as T;
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject) gameObject.transform.parent = null;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<RectTransform>();
        }

        public bool activeSelf { get; private set; } = true;
        public Transform transform => GetComponent<Transform>();
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new() => Add(new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal GameObject Clone(Transform parent)
        {
            var copy = (GameObject)MemberwiseClone();
            copy.components = new List<Component>();
            foreach (var component in components)
            {
                copy.Add(component.Copy());
            }
            copy.transform.parent = parent;
            foreach (var child in transform.children)
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            var found = GetComponent<T>();
            foreach (var child in transform.children)
            {
                if (found == null) found = child.GetComponentInChildren<T>();
            }
            return found;
        }

        // Calls the method of that name, public or private, on every component of the object, as Unity sends Start and Update.
        public void SendMessage(string methodName)
        {
            foreach (var component in gameObject.components)
            {
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes)?.Invoke(component, null);
            }
        }

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;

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

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string name) => children.Find(child => child.name == name);

        // Goes over a copy, so that children may be destroyed on the way.
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        internal override Component Copy()
        {
            var copy = (Transform)base.Copy();
            copy.children = new List<Transform>();
            copy.parentTransform = null;
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y;

        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    public static class Resources
    {
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object => assets.GetValueOrDefault(path) as T;
    }

    public static class Application
    {
        public static string dataPath;
        public static event System.Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public enum KeyCode
    {
        S, F, Escape, Mouse0
    }

    // What went down and up in this frame; the player fills it before Update and clears it after.
    public static class Input
    {
        public static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class RawImage : Graphic
    {
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class InputField : Selectable
    {
        public string text = "";
        public bool isFocused;
        public void Select() => isFocused = true;
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
        public int value;
        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> options) => this.options.AddRange(options.Select(text => new OptionData { text = text }));
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public int clickCount;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
