// Stand-in for the Unity engine: only what the game's scripts and the console start call, so that they run under .NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // 复制物体及其子物体和组件，指向原物体内部的字段改指向副本
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = (original as GameObject).Copy(map);
            foreach (object item in map.Values)
            {
                for (Type type = item.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(item) is Object value && map.TryGetValue(value, out object target))
                        {
                            field.SetValue(item, target);
                        }
                    }
                }
            }
            copy.transform.parent = parent;
            if (copy.activeInHierarchy)
            {
                copy.Activate();
            }
            return copy as T;
        }

        /// <summary>
        /// This only detaches the object and drops it from Find's list; Unity destroys the object
        /// and its components, which then compare equal to null.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            GameObject gameObject = (GameObject)obj;
            gameObject.transform.parent = null;
            GameObject.all.Remove(gameObject);
        }

        internal Object Clone() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>
        /// Every object gets a RectTransform here, whereas Unity's constructor gives a plain
        /// Transform.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
            all.Add(this);
        }

        /// <summary>
        /// Deactivating calls no OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                Activate();
            }
        }

        // 物体在层级中变为激活：各脚本 Awake（仅一次）、OnEnable，再到激活的子物体
        internal void Activate()
        {
            Transform[] children = transform.children.ToArray();
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
            {
                script.Enable();
            }
            foreach (Transform child in children)
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Activate();
                }
            }
        }

        internal GameObject Copy(Dictionary<object, object> map)
        {
            GameObject copy = (GameObject)Clone();
            map[this] = copy;
            all.Add(copy);
            copy.components = components.ConvertAll(component => (Component)(map[component] = component.Clone()));
            ((Transform)map[transform]).children = transform.children.ConvertAll(child => child.gameObject.Copy(map).transform);
            return copy;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour script && activeInHierarchy)
            {
                script.Enable();
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => all.Find(gameObject => gameObject.name == name);

        // 调用物体上各脚本的同名无参方法
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>())
            {
                script.Call(methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        static List<MonoBehaviour> starts = new List<MonoBehaviour>();
        static List<IEnumerator> routines = new List<IEnumerator>();
        static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();

        internal void Enable()
        {
            if (awoken.Add(this))
            {
                Call("Awake");
                starts.Add(this);
            }
            Call("OnEnable");
        }

        internal void Call(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add(routine);
            }
        }

        // 一帧：先运行待运行的 Start，再把协程运行到结束
        public static void RunFrame()
        {
            while (starts.Count > 0)
            {
                MonoBehaviour script = starts[0];
                starts.RemoveAt(0);
                script.Call("Start");
            }
            // Each coroutine is run to its end within this call, ignoring what it yields; Unity
            // resumes a coroutine after each yield in a later frame.
            while (routines.Count > 0)
            {
                IEnumerator routine = routines[0];
                routines.RemoveAt(0);
                while (routine.MoveNext())
                {
                }
            }
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            // The local position is kept when reparenting, whereas Unity's parent setter keeps the
            // world position.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// The world position is the sum of the local positions up the parent chain, ignoring
        /// rotation and scale, which Unity applies.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        /// <summary>
        /// This does nothing here; Unity resizes the rect.
        /// </summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
        }
    }

    public struct Vector2(float x, float y)
    {
        public float x = x, y = y;
    }

    public struct Vector3(float x, float y, float z)
    {
        public float x = x, y = y, z = z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Rect(float x, float y, float width, float height)
    {
        public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }

    public struct Color(float r, float g, float b)
    {
        public float r = r, g = g, b = b;
        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);

        public static Color operator *(Color color, float value) => new Color(color.r * value, color.g * value, color.b * value);
    }

    public class HideInInspector : Attribute
    {
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English }

    public static class Application
    {
        /// <summary>
        /// Only Chinese or English is reported; Unity distinguishes many more languages.
        /// </summary>
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;

        public static void OpenURL(string url) => Console.WriteLine("open " + url);

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// This gives wall-clock seconds since the process started, read anew on each access and
        /// not scaled by timeScale; Unity's value stays fixed during a frame and follows timeScale.
        /// </summary>
        public static float time => (float)(DateTime.Now - System.Diagnostics.Process.GetCurrentProcess().StartTime).TotalSeconds;
    }

    public static class GUI
    {
        // 宿主设置的点击位置
        public static Vector2 clickPosition;

        public static bool Button(Rect position, string text) => position.Contains(clickPosition);
    }

    public class Camera : Component
    {
        public Color backgroundColor;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public float volume = 1;

        public void PlayOneShot(AudioClip clip) => Console.WriteLine("play " + clip.name + ", volume " + volume);
    }

    public class Material : Object
    {
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class BoxCollider : Component
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
        }
    }

    public class Texture2D : Object
    {
        public int width, height;
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    // HTTP GET，经由标准的 http_proxy 设置
    public class WWW
    {
        byte[] bytes;
        public string error;

        /// <summary>
        /// The request completes inside the constructor and blocks the caller, whereas Unity's WWW
        /// downloads in the background.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                using HttpClient client = new HttpClient();
                HttpResponseMessage response = client.GetAsync(url).Result;
                bytes = response.Content.ReadAsByteArrayAsync().Result;
                error = response.IsSuccessStatusCode ? null : response.StatusCode.ToString();
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public string text => Encoding.UTF8.GetString(bytes);

        public Texture2D texture => new Texture2D { width = ReadInt(16), height = ReadInt(20) };

        int ReadInt(int offset) => bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3];
    }

    // 存在程序旁的文件里
    public static class PlayerPrefs
    {
        static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> values = File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]) : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetString(string key, string value) => values[key] = value;

        public static int GetInt(string key, int defaultValue) => int.Parse(GetString(key, defaultValue.ToString()));

        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void Save() => File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
    }

    // 游戏的 Android Activity（含穿山甲广告 SDK）的替身
    public class AndroidJavaObject
    {
        bool isRewardedInit;

        /// <summary>
        /// No Java is called: the call is printed, and ShowRewardVideoAd answers at once through
        /// SendMessage to CSJAdController.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("activity " + methodName + " " + string.Join(" ", args));
            if (methodName == "InitAd" && (string)args[0] == "3")
            {
                isRewardedInit = true;
            }
            if (methodName == "ShowRewardVideoAd")
            {
                GameObject.Find("CSJAdController").SendMessage(isRewardedInit ? "DoRewardVerify" : "DoNoRewardVideoAd");
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Console.WriteLine("load scene " + sceneName);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text;
    }

    public class GridLayoutGroup : Component
    {
        public Vector2 cellSize;
        public Vector2 spacing;
        public int constraintCount;
    }
}
