// Stand-in for the Unity player loop: lifecycle messages, simulated frames, destruction,
// Instantiate, scene loading and the serializer's rules. The Play host and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

namespace UnityEngine
{
    /// <summary>
    /// Frames run Start, Update, LateUpdate and the coroutine, animator and tween passes, but
    /// unlike Unity's loop there is no FixedUpdate, physics, rendering or OnGUI. OnApplicationPause
    /// and OnApplicationFocus are never sent. A scene requested during a frame loads only after
    /// that frame's pending destroys.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        static int orderCounter;
        static bool building;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        static readonly HashSet<Behaviour> enabledState = new HashSet<Behaviour>();
        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;

        /// <summary>Exceptions thrown by scripts, logged and counted as Unity logs them.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static Scene ActiveScene { get; private set; }

        internal static int NextOrder() => ++orderCounter;

        internal static void Register(GameObject go) => objects.Add(go);

        /// <summary>Every live object of the loaded scenes (prefab assets left out).</summary>
        public static IEnumerable<GameObject> LiveObjects => objects.Where(o => !o.destroyed && !o.isAsset).ToList();

        public static IEnumerable<T> LiveComponents<T>() =>
            LiveObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>());

        public static void RegisterScene(string name, int buildIndex, Action build) => scenes[name] = (buildIndex, build);

        internal static void RequestLoad(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not in the build");
            pendingScene = name;
        }

        /// <summary>Marks a hierarchy as a prefab asset: outside every scene, no messages, kept across loads.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants()) t.gameObject.isAsset = true;
            return go;
        }

        /// <summary>Destroys everything, for a fresh start of the player.</summary>
        public static void Reset()
        {
            Broadcast("OnApplicationQuit");
            foreach (var go in objects.ToList()) if (!go.destroyed) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            enabledState.Clear();
            pendingDestroy.Clear();
            Exceptions.Clear();
            pendingScene = null;
            Time.Reset();
            Input.Clear();
            SceneManager.sceneLoaded = null;
            IronSource.Reset();
            StandInStore.PaysForTests = false;
            DG.Tweening.DOTween.Clear();
            Resources.Clear();
            PlayerPrefs.Reload();
        }

        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // ---- frames ----

        public static void Step()
        {
            Time.Advance();
            AudioSource.AdvanceAll();
            foreach (var b in Live())
                if (!b.started && IsLive(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var b in Live()) if (IsLive(b)) Call(b, "Update");
            Coroutines.Run(false);
            Animator.AdvanceAll();
            DG.Tweening.DOTween.Update();
            foreach (var b in Live()) if (IsLive(b)) Call(b, "LateUpdate");
            Coroutines.Run(true);
            DestroyPending();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
            Input.Clear();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        static List<MonoBehaviour> Live() => behaviours.OfType<MonoBehaviour>().Where(IsLive).ToList();

        static bool IsLive(Behaviour b) => !b.destroyed && enabledState.Contains(b);

        internal static bool IsRunning(MonoBehaviour b) => !b.destroyed && b.awoken && !b.gameObject.isAsset && b.gameObject.activeInHierarchy;

        // ---- lifecycle ----

        internal static void ComponentAdded(Component c)
        {
            if (c is not Behaviour b) return;
            behaviours.Add(b);
            if (!building && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) Activate(b);
        }

        static void Activate(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && enabledState.Add(b)) Call(b, "OnEnable");
        }

        static void Deactivate(Behaviour b)
        {
            if (enabledState.Remove(b)) Call(b, "OnDisable");
            if (b is MonoBehaviour m && !b.gameObject.activeInHierarchy) m.StopAllCoroutines();
        }

        static void ActivateObject(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToList()) Activate(b);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfFlag == value) return;
            bool was = go.activeInHierarchy;
            go.activeSelfFlag = value;
            HierarchyChanged(go, was);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (wasActive == now || building || go.isAsset) return;
            if (now) ActivateTree(go);
            else DeactivateTree(go);
        }

        /// <summary>OnDisable for every enabled script of a hierarchy, and its coroutines end.</summary>
        static void DeactivateTree(GameObject root)
        {
            foreach (var t in root.transform.SelfAndDescendants())
                foreach (var b in t.gameObject.components.OfType<Behaviour>().ToList()) Deactivate(b);
        }

        /// <summary>Awake and OnEnable for every active object of a hierarchy that has just become active.</summary>
        static void ActivateTree(GameObject root)
        {
            foreach (var t in root.transform.SelfAndDescendants())
                if (t.gameObject.activeInHierarchy) ActivateObject(t.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building || b.gameObject == null || b.gameObject.isAsset || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Activate(b);
            else Deactivate(b);
        }

        // ---- destruction ----

        static void DestroyPending()
        {
            foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
        }

        /// <summary>The scripts destroy whole GameObjects only.</summary>
        internal static void Destroy(Object obj)
        {
            if (!obj || obj.pendingDestroy) return;
            obj.pendingDestroy = true;
            // The cast means a component passed here throws InvalidCastException, while Unity's
            // Destroy also removes a single component.
            pendingDestroy.Add((GameObject)obj);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            var all = go.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
            DeactivateTree(go);
            foreach (var g in all)
            {
                foreach (var b in g.components.OfType<Behaviour>().ToList())
                {
                    if (b.awoken) Call(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                foreach (var comp in g.components) comp.destroyed = true;
                g.destroyed = true;
                objects.Remove(g);
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        internal static void DontDestroyOnLoad(Object obj)
        {
            var t = obj is GameObject g ? g.transform : ((Component)obj).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.keepOnLoad = true;
        }

        // ---- scenes ----

        /// <summary>Loads a scene at once (the host's first load; later loads wait for the frame's end).</summary>
        public static void LoadNow(string name)
        {
            var (index, build) = scenes[name];
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad && !o.isAsset).ToList())
                DestroyNow(go);
            ActiveScene = new Scene(name, index);
            int first = orderCounter;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (var go in objects.Where(o => o.order > first && !o.isAsset).OrderBy(o => o.order).ToList())
                if (!go.destroyed && go.activeInHierarchy) ActivateObject(go);
            Broadcast("OnLevelWasLoaded", index);
            SceneManager.sceneLoaded?.Invoke(ActiveScene, LoadSceneMode.Single);
            DestroyPending();
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (var b in Live()) if (IsLive(b)) Call(b, message, args);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        internal static void Call(Behaviour b, string message, params object[] args)
        {
            if (b is not MonoBehaviour mb) return;
            var method = FindMethod(b.GetType(), message);
            if (method == null) return;
            try
            {
                var result = method.Invoke(b, method.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void SendMessage(GameObject go, string message)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Call(b, message);
        }

        public static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.Log("Exception: " + e);
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            var source = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            foreach (var pair in map)
                if (pair.Key is Component from && from is not Transform)
                    Serialization.Copy(from, pair.Value, map);
            clone.name = source.name + " (Clone)";
            if (parent != null) clone.transform.SetParent(parent, false);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            if (!building && clone.activeInHierarchy) ActivateTree(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            bool was = building;
            building = true;
            try
            {
                var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
                go.activeSelfFlag = source.activeSelfFlag;
                map[source] = go;
                map[source.transform] = go.transform;
                go.transform.localPosition = source.transform.localPosition;
                go.transform.localRotation = source.transform.localRotation;
                go.transform.localScale = source.transform.localScale;
                // Of a RectTransform's layout, only sizeDelta is copied, whereas Unity's
                // Instantiate copies the whole RectTransform.
                if (source.transform is RectTransform r) ((RectTransform)go.transform).sizeDelta = r.sizeDelta;
                foreach (var c in source.components.Where(c => c is not Transform))
                {
                    var copy = go.AddComponent(c.GetType());
                    if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                    map[c] = copy;
                }
                foreach (var child in source.transform.children)
                    CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
                return go;
            }
            finally { building = was; }
        }
    }

    /// <summary>The serializer's rules: which fields are serialized, their never-null defaults, and copies.</summary>
    public static class Serialization
    {
        public static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
            && IsSerializableType(f.FieldType);

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsSerializableType(t.GetElementType());
            // Lists or arrays whose elements are themselves lists or arrays pass this check, while
            // Unity's serializer skips such nested collections.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            return IsSerializableClassOrStruct(t);
        }

        static bool IsSerializableClassOrStruct(Type t) =>
            t.IsSerializable && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
            && (t.Namespace == null || !t.Namespace.StartsWith("System"));

        public static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        /// <summary>Serialized fields of array, List, string or serializable class type are never null.</summary>
        public static void FillDefaults(object target, int depth = 0)
        {
            // Filling stops below seven levels of nesting, where Unity's serializer allows a depth
            // of ten.
            if (depth > 7) return;
            foreach (var f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null || f.FieldType.IsValueType) continue;
                var t = f.FieldType;
                object value = null;
                if (t == typeof(string)) value = "";
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (!typeof(Object).IsAssignableFrom(t) && (t.IsGenericType || IsSerializableClassOrStruct(t)))
                {
                    value = Activator.CreateInstance(t, true);
                    if (!t.IsGenericType) FillDefaults(value, depth + 1);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        internal static void Copy(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Map(f.GetValue(from), map));
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var clone) ? clone : o;
                case string: return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Map(a.GetValue(i), map), i);
                    return array;
                case IList list:
                    var copy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) copy.Add(Map(item, map));
                    return copy;
            }
            var type = value.GetType();
            // A struct is returned as it stands, so any list inside it stays shared with the
            // original. Object references inside it are not remapped to the clone, unlike Unity's
            // copy.
            if (type.IsValueType) return value;
            var inner = Activator.CreateInstance(type, true);
            Copy(value, inner, map);
            return inner;
        }
    }
}
