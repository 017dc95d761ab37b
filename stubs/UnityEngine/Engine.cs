// Stand-in for the Unity player loop: scenes, object life cycle, messages, coroutines, Instantiate and
// the host members (frame stepping, scene registry, last frame's GUI) that example/ and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public class GuiElement
        {
            public string Kind;
            public string Text;
            public Rect Rect;

            public override string ToString()
            {
                return Kind + " \"" + Text + "\" at (" + Rect.x + ", " + Rect.y + ", " + Rect.width + ", " + Rect.height + ")";
            }
        }

        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public object Wait;
            public float ResumeAt;
            public int LastFrame;
        }

        public const float FrameStep = 1f / 30f;

        private static readonly Dictionary<int, string> _sceneNames = new Dictionary<int, string>();
        private static readonly Dictionary<string, Action> _sceneBuilders = new Dictionary<string, Action>();
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Routine> _routines = new List<Routine>();
        private static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        private static object _pendingLoad;
        private static bool _building;
        private static Collider _mouseOver;
        private static Collider _mousePressed;

        private static int _frameCount;

        public static bool QuitRequested;
        public static string LoadedLevelName = string.Empty;
        public static List<string> OpenedUrls = new List<string>();
        public static List<string> Sounds = new List<string>();
        public static List<GuiElement> Gui = new List<GuiElement>();
        public static Dictionary<string, float> ClipLengths = new Dictionary<string, float>();

        public static IEnumerable<GameObject> SceneObjects
        {
            get { return _objects.Where(o => !o._destroyed && o._live && o.activeInHierarchy).ToList(); }
        }

        public static void RegisterScene(int index, string name, Action build)
        {
            _sceneNames[index] = name;
            _sceneBuilders[name] = build;
        }

        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            MakeAsset(go);
            return go;
        }

        public static void Reset()
        {
            foreach (GameObject go in _objects.ToList())
                DestroyNow(go);
            _objects.Clear();
            _routines.Clear();
            _destroys.Clear();
            _pendingLoad = null;
            _mouseOver = _mousePressed = null;
            QuitRequested = false;
            LoadedLevelName = string.Empty;
            OpenedUrls.Clear();
            Sounds.Clear();
            Gui = new List<GuiElement>();
            Time.time = 0f;
            Time.timeScale = 1f;
            Input.Reset();
        }

        public static void Run(float seconds)
        {
            // Game time advances by a fixed step, scaled by Time.timeScale, with no real clock,
            // unlike Unity's variable frame time: Run(1f) steps 30 frames.
            int frames = (int)Math.Round(seconds / FrameStep);
            for (int i = 0; i < frames && !QuitRequested; i++)
                Step();
        }

        public static void Step()
        {
            _frameCount++;
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            WWW.CompleteAll();

            // Each frame runs Start, mouse events, Update, coroutines and OnGUI in turn;
            // FixedUpdate and LateUpdate are never sent, unlike in Unity.
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb._awoken && !mb._started && IsRunning(mb))
                {
                    mb._started = true;
                    Call(mb, "Start");
                }
            }

            SendMouseEvents();

            foreach (MonoBehaviour mb in Behaviours())
                if (mb._started && IsRunning(mb))
                    Call(mb, "Update");

            foreach (Routine routine in _routines.ToList())
                if (routine.LastFrame != _frameCount && IsReady(routine))
                    Advance(routine);

            GUI._frame = new List<GuiElement>();
            GUI._clickUsed = false;
            // OnGUI runs once per frame per behaviour, whereas Unity may call it several times a
            // frame, for layout and for each event.
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb._started && IsRunning(mb))
                {
                    GUI.matrix = Matrix4x4.identity;
                    Call(mb, "OnGUI");
                }
            }
            Gui = GUI._frame;

            // A plain Destroy is queued with time float.MinValue, so it takes effect at the end of
            // this frame, as in Unity.
            foreach (KeyValuePair<Object, float> entry in _destroys.ToList())
            {
                if (entry.Value <= Time.time)
                {
                    _destroys.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }

            if (_pendingLoad != null)
            {
                object level = _pendingLoad;
                _pendingLoad = null;
                LoadScene(level);
            }
            Input.EndFrame();
        }

        internal static void RequestLoad(object level)
        {
            _pendingLoad = level;
        }

        private static void LoadScene(object level)
        {
            string name = level is int ? _sceneNames[(int)level] : (string)level;
            if (!_sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded");
                return;
            }
            foreach (GameObject go in _objects.ToList())
                if (!go._dontDestroy)
                    DestroyNow(go);

            int first = _objects.Count;
            _building = true;
            try
            {
                _sceneBuilders[name]();
            }
            finally
            {
                _building = false;
            }
            LoadedLevelName = name;
            List<GameObject> built = _objects.Skip(first).ToList();
            foreach (GameObject go in built)
                go._live = true;
            foreach (GameObject go in built)
                if (!go._destroyed && go.activeInHierarchy)
                    Enable(go);
        }

        // ----- objects -----

        internal static void Register(GameObject go)
        {
            go._live = !_building;
            _objects.Add(go);
        }

        internal static void MakeAsset(GameObject go)
        {
            go._asset = true;
            go._live = false;
            _objects.Remove(go);
            foreach (Transform child in go.transform._children)
                MakeAsset(child.gameObject);
        }

        internal static Component Attach(GameObject go, Component component, bool wake)
        {
            component._gameObject = go;
            go._components.Add(component);
            if (wake && go._live && go.activeInHierarchy)
                Enable(go);
            return component;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go._activeSelf == value)
                return;
            List<GameObject> wasActive = Subtree(go).Where(o => o.activeInHierarchy).ToList();
            go._activeSelf = value;
            if (!go._live)
                return;
            if (value)
            {
                foreach (GameObject o in Subtree(go))
                    if (o.activeInHierarchy)
                        Enable(o);
            }
            else
            {
                foreach (GameObject o in wasActive)
                    Disable(o);
            }
        }

        private static void Enable(GameObject go)
        {
            foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToList())
            {
                if (!go.activeInHierarchy || go._destroyed)
                    return;
                if (!mb._awoken)
                {
                    mb._awoken = true;
                    Call(mb, "Awake");
                }
                if (mb.enabled && !mb._enableCalled && go.activeInHierarchy && !mb._destroyed)
                {
                    mb._enableCalled = true;
                    Call(mb, "OnEnable");
                }
            }
        }

        private static void Disable(GameObject go)
        {
            foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToList())
            {
                _routines.RemoveAll(r => r.Owner == (object)mb);
                if (mb._enableCalled)
                {
                    mb._enableCalled = false;
                    Call(mb, "OnDisable");
                }
            }
        }

        internal static void Destroy(Object obj, float seconds)
        {
            if (obj is object)
                _destroys.Add(new KeyValuePair<Object, float>(obj, seconds > 0 ? Time.time + seconds : float.MinValue));
        }

        /// <summary>
        /// Unlike Unity, OnDestroy is never sent here, only OnDisable to behaviours whose OnEnable
        /// ran.
        /// </summary>
        private static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component component = (Component)obj;
                MonoBehaviour mb = component as MonoBehaviour;
                if (mb != null && mb._enableCalled)
                {
                    mb._enableCalled = false;
                    Call(mb, "OnDisable");
                }
                _routines.RemoveAll(r => r.Owner == (object)component);
                component._gameObject._components.Remove(component);
                component._destroyed = true;
                return;
            }
            List<GameObject> all = Subtree(go).ToList();
            foreach (GameObject o in all)
                if (o._live && o.activeInHierarchy)
                    Disable(o);
            if (go.transform._parent != null)
                go.transform._parent._children.Remove(go.transform);
            foreach (GameObject o in all)
            {
                o._destroyed = true;
                foreach (Component c in o._components)
                    c._destroyed = true;
                _objects.Remove(o);
            }
            if (_mouseOver != null && _mouseOver._destroyed) _mouseOver = null;
            if (_mousePressed != null && _mousePressed._destroyed) _mousePressed = null;
        }

        private static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform._children.ToList())
                foreach (GameObject o in Subtree(child.gameObject))
                    yield return o;
        }

        internal static IEnumerable<Component> FindAll(Type type)
        {
            return _objects.Where(o => !o._destroyed && o._live && o.activeInHierarchy)
                .SelectMany(o => o._components)
                .Where(c => !c._destroyed && type.IsInstanceOfType(c))
                .ToList();
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return _objects.Where(o => o._live).SelectMany(o => o._components).OfType<MonoBehaviour>().ToList();
        }

        private static bool IsRunning(MonoBehaviour mb)
        {
            return !mb._destroyed && mb.enabled && mb._gameObject._live && mb._gameObject.activeInHierarchy;
        }

        // ----- messages -----

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters;
            MethodInfo method;
            if (_methods.TryGetValue(key, out method))
                return method;
            for (Type t = type; t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            }
            _methods[key] = method;
            return method;
        }

        private static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo method = FindMethod(mb.GetType(), name, 0);
            if (method != null)
                Invoke(method, mb, null);
        }

        private static object Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
                return null;
            }
        }

        internal static void Broadcast(GameObject go, string name, object parameter, bool hasParameter)
        {
            bool received = false;
            foreach (GameObject o in Subtree(go).Where(x => x.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour mb in o._components.OfType<MonoBehaviour>().ToList())
                {
                    MethodInfo method = FindMethod(mb.GetType(), name, 1);
                    if (method != null && hasParameter && (parameter == null || method.GetParameters()[0].ParameterType.IsInstanceOfType(parameter)))
                    {
                        Invoke(method, mb, new[] { parameter });
                        received = true;
                        continue;
                    }
                    method = FindMethod(mb.GetType(), name, 0);
                    if (method != null)
                    {
                        Invoke(method, mb, null);
                        received = true;
                    }
                }
            }
            if (!received)
                Debug.LogWarning("BroadcastMessage " + name + " has no receiver!");
        }

        /// <summary>
        /// Only OnMouseEnter, OnMouseExit, OnMouseDown and OnMouseUp are sent; Unity's OnMouseOver,
        /// OnMouseDrag and OnMouseUpAsButton never arrive.
        /// </summary>
        private static void SendMouseEvents()
        {
            Collider hit = null;
            Camera camera = Camera.main;
            if (camera != null)
            {
                RaycastHit[] hits = Physics.RaycastAll(camera.ScreenPointToRay(Input.mousePosition));
                if (hits.Length > 0)
                    hit = hits.OrderBy(h => h.distance).First().collider;
            }
            if (hit != _mouseOver)
            {
                if (_mouseOver != null)
                    SendToObject(_mouseOver.gameObject, "OnMouseExit");
                if (hit != null)
                    SendToObject(hit.gameObject, "OnMouseEnter");
                _mouseOver = hit;
            }
            if (Input.GetMouseButtonDown(0) && hit != null)
            {
                _mousePressed = hit;
                SendToObject(hit.gameObject, "OnMouseDown");
            }
            if (Input.GetMouseButtonUp(0) && _mousePressed != null)
            {
                Collider pressed = _mousePressed;
                _mousePressed = null;
                SendToObject(pressed.gameObject, "OnMouseUp");
            }
        }

        private static void SendToObject(GameObject go, string name)
        {
            foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToList())
                if (IsRunning(mb))
                    Call(mb, name);
        }

        // ----- coroutines -----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { Owner = owner, Body = body };
            _routines.Add(routine);
            Advance(routine);
            // The returned Coroutine carries no link to the routine, so yielding it waits no
            // longer than yielding null.
            return new Coroutine();
        }

        /// <summary>
        /// Only WaitForSeconds and WWW hold a routine back; any other yielded value, including a
        /// nested Coroutine or WaitForEndOfFrame, resumes on the next frame, whereas Unity waits
        /// for the nested coroutine to finish.
        /// </summary>
        private static bool IsReady(Routine routine)
        {
            if (routine.Owner._destroyed)
            {
                _routines.Remove(routine);
                return false;
            }
            if (routine.Wait is WaitForSeconds)
                return Time.time >= routine.ResumeAt;
            if (routine.Wait is WWW)
                return ((WWW)routine.Wait).isDone;
            return true;
        }

        private static void Advance(Routine routine)
        {
            routine.LastFrame = _frameCount;
            bool more;
            try
            {
                more = routine.Body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                more = false;
            }
            if (!more)
            {
                _routines.Remove(routine);
                return;
            }
            routine.Wait = routine.Body.Current;
            if (routine.Wait is WaitForSeconds)
                routine.ResumeAt = Time.time + ((WaitForSeconds)routine.Wait)._seconds;
        }

        // ----- Instantiate: copies what Unity serializes -----

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject root = original is Component ? ((Component)original).gameObject : (GameObject)original;
            List<GameObject> sources = Subtree(root).ToList();
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool building = _building;
            _building = true;
            foreach (GameObject source in sources)
            {
                GameObject copy = new GameObject(source == root ? source.name + "(Clone)" : source.name);
                copy._activeSelf = source._activeSelf;
                // Children keep their world rotation and their world offset from the root, so the
                // rotation argument turns only the root, whereas Unity turns the whole hierarchy
                // with it.
                copy.transform.position = source == root ? position : position + (source.transform.position - root.transform.position);
                copy.transform.rotation = source == root ? rotation : source.transform.rotation;
                copy.transform.localScale = source.transform.localScale;
                if (source != root)
                    copy.transform.SetParent((Transform)map[source.transform._parent]);
                map[source] = copy;
                map[source.transform] = copy.transform;
                foreach (Component component in source._components.Where(c => !(c is Transform)))
                    map[component] = Attach(copy, (Component)Activator.CreateInstance(component.GetType(), true), false);
            }
            _building = building;
            foreach (GameObject source in sources)
                foreach (Component component in source._components.Where(c => !(c is Transform)))
                    CopyFields(component, map[component], map);

            List<GameObject> copies = sources.Select(s => (GameObject)map[s]).ToList();
            if (!_building)
            {
                foreach (GameObject copy in copies)
                    copy._live = true;
                foreach (GameObject copy in copies)
                    if (!copy._destroyed && copy.activeInHierarchy)
                        Enable(copy);
            }
            return (Object)map[original];
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized;
                    if (serialized)
                        yield return f;
                }
            }
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !typeof(Object).IsAssignableFrom(type) && (type.Attributes & TypeAttributes.Serializable) != 0
                && !type.IsAbstract && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type);
        }

        private static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
            {
                object value = field.GetValue(source);
                if (value == null || value is Object || value is string || field.FieldType.IsValueType
                    || field.FieldType.IsArray || IsList(field.FieldType) || IsSerializableClass(value.GetType()))
                    field.SetValue(target, CloneValue(value, map));
            }
        }

        private static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            object mapped;
            if (value is Object)
                return map.TryGetValue(value, out mapped) ? mapped : value;
            if (value is Array)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(value.GetType().GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    copy.SetValue(CloneValue(source.GetValue(i), map), i);
                return copy;
            }
            if (value is IList && IsList(value.GetType()))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                    copy.Add(CloneValue(item, map));
                return copy;
            }
            if (!IsSerializableClass(value.GetType()))
                return value;
            object result = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, result, map);
            return result;
        }

        // The inspector leaves no serialized field null: classes get an instance, arrays and lists are empty.
        internal static void FillSerializedFields(object target, int depth = 0)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                if (field.GetValue(target) != null)
                    continue;
                Type type = field.FieldType;
                if (type == typeof(string))
                    field.SetValue(target, string.Empty);
                else if (type.IsArray)
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (IsList(type))
                    field.SetValue(target, Activator.CreateInstance(type));
                else if (IsSerializableClass(type) && depth < 4)
                {
                    object value = Activator.CreateInstance(type, true);
                    FillSerializedFields(value, depth + 1);
                    field.SetValue(target, value);
                }
            }
        }
    }
}
