// Stand-in for Unity's runtime services: time, input, physics raycasts, logging, PlayerPrefs,
// Application, device information and immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        None,
        Escape,
        Space,
        F5,
        LeftShift,
        R
    }

    public static class Input
    {
        private static Vector3 _mouse;
        private static bool _button;
        private static bool _buttonLastFrame;
        private static bool _buttonDown;
        private static bool _buttonUp;
        private static HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition
        {
            get { return _mouse; }
        }

        public static void SetMouse(Vector3 position, bool buttonDown)
        {
            _mouse = position;
            _button = buttonDown;
        }

        public static void PressKeys(params KeyCode[] keys)
        {
            _pressed.UnionWith(keys);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _keys.Contains(key);
        }

        /// <summary>
        /// GetKey reads the same one-frame set as GetKeyDown, so a key counts only in the frame
        /// after PressKeys, whereas Unity's GetKey stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key)
        {
            return _keys.Contains(key);
        }

        /// <summary>
        /// Only button 0 is tracked, here and in the two methods below; Unity also reports buttons
        /// 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _buttonDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && _buttonUp;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && _button;
        }

        internal static void BeginFrame()
        {
            _buttonDown = _button && !_buttonLastFrame;
            _buttonUp = !_button && _buttonLastFrame;
            _buttonLastFrame = _button;
            _keys = _pressed;
            _pressed = new HashSet<KeyCode>();
        }

        internal static void EndFrame()
        {
            _keys = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            _button = _buttonLastFrame = _buttonDown = _buttonUp = false;
            _pressed.Clear();
            _keys.Clear();
        }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in Engine.FindAll(typeof(Collider)))
            {
                // Hits use the axis-aligned bounds, not the collider's shape, and a ray starting
                // inside them reports distance 0, whereas Unity ignores colliders that contain the
                // ray's origin.
                Bounds b = collider.bounds;
                float near = 0f, far = float.MaxValue;
                bool crosses = Slab(ray.origin.x, ray.direction.x, b.min.x, b.max.x, ref near, ref far)
                    && Slab(ray.origin.y, ray.direction.y, b.min.y, b.max.y, ref near, ref far)
                    && Slab(ray.origin.z, ray.direction.z, b.min.z, b.max.z, ref near, ref far);
                if (crosses)
                    hits.Add(new RaycastHit(collider, ray.GetPoint(near), near));
            }
            return hits.ToArray();
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-8f)
                return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here; in Unity it is false in non-development builds.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return true; }
        }

        public static void Log(object message)
        {
            Console.WriteLine("[log] " + message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("[warning] " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[error] " + message);
        }
    }

    public static class PlayerPrefs
    {
        private static string _filePath;
        private static Dictionary<string, string> _values;

        // Host setting: the key/value file; setting it reloads the values from there.
        public static string FilePath
        {
            get { return _filePath ?? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt"); }
            set
            {
                _filePath = value;
                _values = null;
            }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length == 2)
                                _values[Uri.UnescapeDataString(parts[0])] = Uri.UnescapeDataString(parts[1]);
                        }
                    }
                }
                return _values;
            }
        }

        private static void Set(string key, string value)
        {
            // Every Set rewrites the whole file, whereas Unity writes preferences to disk on Save
            // or on quit.
            Values[key] = value;
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values.ContainsKey(key) && int.TryParse(Values[key], out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float value;
            return Values.ContainsKey(key) && float.TryParse(Values[key], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.ContainsKey(key) ? Values[key] : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.WriteAllText(FilePath, string.Empty);
        }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer,
        WindowsEditor,
        WindowsPlayer,
        WindowsWebPlayer,
        OSXWebPlayer,
        WP8Player
    }

    public enum SystemLanguage
    {
        English,
        German
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at Android on any machine; systemLanguage below is fixed at English.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static string loadedLevelName
        {
            get { return Engine.LoadedLevelName; }
        }

        public static void LoadLevel(int index)
        {
            Engine.RequestLoad(index);
        }

        public static void LoadLevel(string name)
        {
            Engine.RequestLoad(name);
        }

        public static void Quit()
        {
            Console.WriteLine("[application] quit");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[application] open " + url);
            Engine.OpenedUrls.Add(url);
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "Stand-in device"; }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName.GetHashCode().ToString("x8"); }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size is fixed at 320 by 480.
        /// </summary>
        public static int width
        {
            get { return 320; }
        }

        public static int height
        {
            get { return 480; }
        }
    }

    public static class GUI
    {
        internal static List<Engine.GuiElement> _frame = new List<Engine.GuiElement>();
        internal static bool _clickUsed;

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        private static void Draw(string kind, Rect rect, string text)
        {
            Vector3 min = matrix.MultiplyPoint(new Vector3(rect.x, rect.y, 0));
            Vector3 max = matrix.MultiplyPoint(new Vector3(rect.x + rect.width, rect.y + rect.height, 0));
            _frame.Add(new Engine.GuiElement { Kind = kind, Text = text ?? string.Empty, Rect = new Rect(min.x, min.y, max.x - min.x, max.y - min.y) });
        }

        public static void Label(Rect position, string text)
        {
            Draw("Label", position, text);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Draw("Texture", position, image == null ? string.Empty : image.name);
        }

        /// <summary>
        /// Returns the text unchanged, whereas Unity's TextArea returns the text as the user edited
        /// it.
        /// </summary>
        public static string TextArea(Rect position, string text, GUIStyle style)
        {
            Draw("TextArea", position, text);
            return text;
        }

        public static bool Button(Rect position, string text)
        {
            Draw("Button", position, text);
            return Clicked(position);
        }

        /// <summary>
        /// The style is ignored here and in the overload below.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return Button(position, text);
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            return Button(position, image == null ? string.Empty : image.name);
        }

        private static bool Clicked(Rect position)
        {
            if (_clickUsed || !Input.GetMouseButtonUp(0))
                return false;
            Vector3 point = matrix.inverse.MultiplyPoint(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0));
            _clickUsed = position.Contains(point);
            return _clickUsed;
        }
    }
}
