// Stand-in for the Unity engine: the player loop that calls the MonoBehaviour messages, plus the host's part
// (register scenes, hold prefabs, run frames, feed input, reset), which stands in for what the Unity player does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const string DontDestroyOnLoadScene = "DontDestroyOnLoad";
        internal static List<GameObject> objects = new List<GameObject>();
        internal static string activeScene = "";
        private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static string pendingScene;
        private static bool building;
        private static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        private static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        private static float fixedAccumulator;
        private static bool endOfFramePass;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        // ---- host: scenes, prefabs, frames ----

        /// <summary>Registers the code that builds a scene, in place of a scene asset.</summary>
        public static void RegisterScene(string p_Name, Action p_Build) { scenes[p_Name] = p_Build; }

        /// <summary>Turns a built GameObject into a prefab: outside every scene, no messages, Instantiate copies it in.</summary>
        public static GameObject MakePrefab(GameObject p_GameObject)
        {
            p_GameObject.transform.SetParent(null, true);
            p_GameObject.scene = null;
            return p_GameObject;
        }

        /// <summary>Loads a registered scene at once, as the player does for the first scene.</summary>
        public static void LoadSceneNow(string p_Name)
        {
            pendingScene = p_Name;
            LoadPendingScene();
        }

        /// <summary>Runs one frame of the given length (in unscaled seconds).</summary>
        public static void RunFrame(float p_DeltaTime = 1f / 60f)
        {
            Time.frameCount++;
            Time.realtimeSinceStartup += p_DeltaTime;
            Time.time += p_DeltaTime * Time.timeScale;
            Input.BeginFrame();

            CallStarts();
            fixedAccumulator += p_DeltaTime * Time.timeScale;
            // Fixed steps here catch up with no limit per frame, and Time.time keeps the frame's
            // value during FixedUpdate. In Unity, Time.maximumDeltaTime limits the catch-up, and
            // Time.time inside FixedUpdate gives Time.fixedTime.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Simulate();
                CallStarts();
            }

            // Not capped in this stub; Unity's Time.deltaTime never exceeds Time.maximumDeltaTime.
            Time.deltaTime = p_DeltaTime * Time.timeScale;
            // This loop sends only FixedUpdate and Update, with no LateUpdate; Unity also sends
            // LateUpdate after the animators have updated.
            Broadcast("Update");
            ResumeCoroutines(false);
            RunInvokes();
            foreach (Animator animator in FindAll<Animator>().ToList())
            {
                if (animator.isActiveAndEnabled)
                    animator.UpdateStates(Time.deltaTime);
            }
            ResumeCoroutines(true);
            ProcessDestroys();
            if (pendingScene != null)
                LoadPendingScene();
        }

        public static void RunFrames(int p_Count, float p_DeltaTime = 1f / 60f)
        {
            for (int i = 0; i < p_Count; i++)
                RunFrame(p_DeltaTime);
        }

        public static void RunSeconds(float p_Seconds, float p_DeltaTime = 1f / 60f)
        {
            RunFrames((int)Math.Ceiling(p_Seconds / p_DeltaTime - 1e-4f), p_DeltaTime);
        }

        // ---- host: input and settings ----

        public static void PressButton(string p_Name) { Input.Press(p_Name); }
        public static void ReleaseButton(string p_Name) { Input.Release(p_Name); }
        public static void SetAxis(string p_Name, float p_Value) { Input.axes[p_Name] = p_Value; }
        public static void PressKey(KeyCode p_Key) { Input.Press("key:" + p_Key); }
        public static void ReleaseKey(KeyCode p_Key) { Input.Release("key:" + p_Key); }
        public static void SetPersistentDataPath(string p_Path) { Application.dataPath = p_Path; }
        public static void SetEditor(bool p_IsEditor) { Application.editor = p_IsEditor; }

        /// <summary>Destroys everything and puts the engine back to its state at startup.</summary>
        public static void Reset()
        {
            objects = new List<GameObject>();
            activeScene = "";
            scenes = new Dictionary<string, Action>();
            pendingScene = null;
            building = false;
            pendingDestroys.Clear();
            coroutines.Clear();
            invokes.Clear();
            fixedAccumulator = 0f;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            LayerMask.Reset();
            Screen.Reset();
            Cursor.visible = true;
            QualitySettings.SetQualityLevel(0);
            Application.editor = false;
        }

        // ---- scenes ----

        internal static void RequestScene(string p_Name)
        {
            if (!scenes.ContainsKey(p_Name ?? ""))
            {
                Debug.LogError("Scene '" + p_Name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingScene = p_Name;
        }

        private static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && o.scene != null && o.scene != DontDestroyOnLoadScene).ToList())
                DestroyNow(go);

            activeScene = name;
            int first = objects.Count;
            building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.Skip(first).Where(o => o.transform.parent == null).ToList())
            {
                if (go.InWorld && go.activeInHierarchy)
                    Awaken(go);
            }
        }

        // ---- messages ----

        private static void Broadcast(string p_Message)
        {
            foreach (MonoBehaviour behaviour in FindAll<MonoBehaviour>().Where(b => b.enabled && b.awoken && b.started).ToList())
            {
                if (behaviour.isActiveAndEnabled && !behaviour.destroyed)
                    Send(behaviour, p_Message);
            }
        }

        internal static IEnumerable<T> FindAll<T>()
        {
            foreach (GameObject go in objects.ToList())
            {
                if (!go.InWorld || !go.activeInHierarchy)
                    continue;
                if (go is T self)
                    yield return self;
                foreach (Component component in go.components.ToList())
                {
                    if (component is T found && !component.destroyed)
                        yield return found;
                }
            }
        }

        private static void CallStarts()
        {
            foreach (MonoBehaviour behaviour in FindAll<MonoBehaviour>().Where(b => b.enabled && b.awoken && !b.started).ToList())
            {
                if (!behaviour.isActiveAndEnabled || behaviour.started)
                    continue;
                behaviour.started = true;
                Send(behaviour, "Start");
            }
        }

        /// <summary>Calls a message by name on one behaviour, whatever its access; an exception is logged, as Unity does.</summary>
        internal static void Send(MonoBehaviour p_Behaviour, string p_Message, object p_Argument = null)
        {
            if (p_Behaviour.destroyed)
                return;
            MethodInfo method = FindMethod(p_Behaviour.GetType(), p_Message);
            if (method == null)
                return;
            try
            {
                method.Invoke(p_Behaviour, method.GetParameters().Length == 0 ? null : new[] { p_Argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Sends a message to every behaviour of an active GameObject.</summary>
        internal static void SendToObject(GameObject p_GameObject, string p_Message, object p_Argument)
        {
            foreach (MonoBehaviour behaviour in p_GameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (p_GameObject.activeInHierarchy && behaviour.awoken)
                    Send(behaviour, p_Message, p_Argument);
            }
        }

        private static MethodInfo FindMethod(Type p_Type, string p_Name)
        {
            string key = p_Type.FullName + "." + p_Name;
            if (messages.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type type = p_Type; type != null && found == null; type = type.BaseType)
                found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == p_Name && m.GetParameters().Length <= 1);
            messages[key] = found;
            return found;
        }

        internal static void ComponentAdded(Component p_Component)
        {
            if (p_Component is MonoBehaviour behaviour && !building && p_Component.gameObject.InWorld && p_Component.gameObject.activeInHierarchy)
                Wake(behaviour);
        }

        private static void Wake(MonoBehaviour p_Behaviour)
        {
            if (!p_Behaviour.awoken)
            {
                p_Behaviour.awoken = true;
                Send(p_Behaviour, "Awake");
            }
            if (p_Behaviour.enabled && p_Behaviour.gameObject.activeInHierarchy)
                Send(p_Behaviour, "OnEnable");
        }

        private static void Awaken(GameObject p_GameObject)
        {
            foreach (MonoBehaviour behaviour in p_GameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (p_GameObject.activeInHierarchy && !behaviour.destroyed)
                    Wake(behaviour);
            }
            foreach (Transform child in p_GameObject.transform.children.ToList())
            {
                if (child.gameObject.activeInHierarchy)
                    Awaken(child.gameObject);
            }
        }

        internal static void ActiveChanged(GameObject p_GameObject, bool p_Active)
        {
            if (building || !p_GameObject.InWorld)
                return;
            if (p_Active)
            {
                Awaken(p_GameObject);
                return;
            }
            Deactivated(p_GameObject);
        }

        private static void Deactivated(GameObject p_GameObject)
        {
            foreach (MonoBehaviour behaviour in p_GameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.enabled && behaviour.awoken)
                    Send(behaviour, "OnDisable");
                StopCoroutines(behaviour);
            }
            foreach (Transform child in p_GameObject.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                    Deactivated(child.gameObject);
            }
        }

        internal static void EnabledChanged(Behaviour p_Behaviour)
        {
            if (building || !(p_Behaviour is MonoBehaviour behaviour) || p_Behaviour.gameObject == null || !p_Behaviour.gameObject.InWorld || !p_Behaviour.gameObject.activeInHierarchy)
                return;
            if (behaviour.enabled)
                Wake(behaviour);
            else if (behaviour.awoken)
                Send(behaviour, "OnDisable");
        }

        private static IEnumerable<GameObject> Hierarchy(GameObject p_Root)
        {
            yield return p_Root;
            foreach (Transform child in p_Root.transform.children.ToList())
            {
                foreach (GameObject go in Hierarchy(child.gameObject))
                    yield return go;
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object p_Object, float p_Delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(p_Object, Time.time + p_Delay));
        }

        private static void ProcessDestroys()
        {
            List<KeyValuePair<Object, float>> due = pendingDestroys.Where(d => d.Value <= Time.time + 1e-6f).ToList();
            pendingDestroys.RemoveAll(d => due.Contains(d));
            foreach (KeyValuePair<Object, float> entry in due)
                DestroyNow(entry.Key);
        }

        private static void DestroyNow(Object p_Object)
        {
            if (p_Object.destroyed)
                return;
            if (p_Object is GameObject go)
            {
                if (go.activeInHierarchy)
                    Deactivated(go);
                foreach (GameObject member in Hierarchy(go).ToList())
                {
                    foreach (MonoBehaviour behaviour in member.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
                        Send(behaviour, "OnDestroy");
                }
                go.transform.parent?.children.Remove(go.transform);
                foreach (GameObject member in Hierarchy(go).ToList())
                {
                    foreach (Component component in member.components)
                        component.destroyed = true;
                    member.destroyed = true;
                    objects.Remove(member);
                }
            }
            else if (p_Object is Component component && !(component is Transform))
            {
                if (component is MonoBehaviour behaviour && component.gameObject.activeInHierarchy && behaviour.awoken)
                {
                    if (behaviour.enabled)
                        Send(behaviour, "OnDisable");
                    Send(behaviour, "OnDestroy");
                    StopCoroutines(behaviour);
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else
            {
                p_Object.destroyed = true;
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour p_Owner, IEnumerator p_Routine)
        {
            Coroutine coroutine = new Coroutine { owner = p_Owner, routine = p_Routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void StopCoroutines(MonoBehaviour p_Owner)
        {
            foreach (Coroutine coroutine in coroutines.Where(c => c.owner == (object)p_Owner))
                coroutine.stopped = true;
        }

        private static void Step(Coroutine p_Coroutine)
        {
            bool more;
            try
            {
                more = p_Coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                p_Coroutine.stopped = true;
                return;
            }
            p_Coroutine.wait = p_Coroutine.routine.Current;
            p_Coroutine.frame = Time.frameCount;
            p_Coroutine.atEndOfFrame = endOfFramePass;
            if (p_Coroutine.wait is WaitForSeconds seconds)
                p_Coroutine.resumeAt = Time.time + seconds.seconds;
            else if (p_Coroutine.wait is WaitForSecondsRealtime realtime)
                p_Coroutine.resumeAt = Time.realtimeSinceStartup + realtime.seconds;
        }

        private static void ResumeCoroutines(bool p_EndOfFrame)
        {
            endOfFramePass = p_EndOfFrame;
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.stopped && coroutine.owner.destroyed)
                    coroutine.stopped = true;
                if (coroutine.stopped || !Due(coroutine, p_EndOfFrame))
                    continue;
                Step(coroutine);
            }
            coroutines.RemoveAll(c => c.stopped);
            endOfFramePass = false;
        }

        private static bool Due(Coroutine p_Coroutine, bool p_EndOfFrame)
        {
            object wait = p_Coroutine.wait;
            if (wait is WaitForEndOfFrame)
                return p_EndOfFrame && !(p_Coroutine.atEndOfFrame && p_Coroutine.frame == Time.frameCount);
            if (p_EndOfFrame)
                return false;
            if (wait is WaitForSeconds)
                return Time.time >= p_Coroutine.resumeAt - 1e-6f;
            if (wait is WaitForSecondsRealtime)
                return Time.realtimeSinceStartup >= p_Coroutine.resumeAt - 1e-6f;
            if (wait is Coroutine other)
                return other.stopped;
            if (p_Coroutine.frame == Time.frameCount)
                return false;
            if (wait is WaitUntil until)
                return until.predicate();
            return true;
        }

        internal static void Invoke(MonoBehaviour p_Owner, string p_Method, float p_Delay)
        {
            invokes.Add(Tuple.Create(p_Owner, p_Method, Time.time + p_Delay));
        }

        private static void RunInvokes()
        {
            foreach (Tuple<MonoBehaviour, string, float> entry in invokes.Where(i => i.Item3 <= Time.time + 1e-6f).ToList())
            {
                invokes.Remove(entry);
                Send(entry.Item1, entry.Item2);
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object p_Original, Transform p_Parent, bool p_Place, Vector3 p_Position, Quaternion p_Rotation)
        {
            if (p_Original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = p_Original as GameObject ?? (p_Original as Component)?.gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(p_Original.GetType(), true);
                copy.name = p_Original.name + "(Clone)";
                CopyFields(p_Original, copy, map);
                return copy;
            }

            bool wasBuilding = building;
            building = true;
            GameObject clone;
            try
            {
                clone = CloneObject(source, map);
                foreach (KeyValuePair<object, object> pair in map.ToList())
                {
                    if (pair.Key is Component component && !(component is Transform))
                        CopyFields(component, pair.Value, map);
                }
                clone.name = source.name + "(Clone)";
                clone.scene = activeScene;
                if (p_Parent != null)
                    clone.transform.SetParent(p_Parent, false);
                if (p_Place)
                {
                    clone.transform.position = p_Position;
                    clone.transform.rotation = p_Rotation;
                }
            }
            finally
            {
                building = wasBuilding;
            }
            if (!building && clone.InWorld && clone.activeInHierarchy)
                Awaken(clone);
            return p_Original is GameObject ? clone : (Object)map[p_Original];
        }

        private static GameObject CloneObject(GameObject p_Source, Dictionary<object, object> p_Map)
        {
            GameObject clone = new GameObject(p_Source.name) { layer = p_Source.layer, tag = p_Source.tag };
            clone.SetActive(p_Source.activeSelf);
            p_Map[p_Source] = clone;
            p_Map[p_Source.transform] = clone.transform;
            clone.transform.localPosition = p_Source.transform.localPosition;
            clone.transform.localRotation = p_Source.transform.localRotation;
            clone.transform.localScale = p_Source.transform.localScale;
            foreach (Component component in p_Source.components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.Attach(copy);
                if (component is Behaviour behaviour)
                    ((Behaviour)copy).enabled = behaviour.enabled;
                p_Map[component] = copy;
            }
            foreach (Transform child in p_Source.transform.children)
                CloneObject(child.gameObject, p_Map).transform.SetParent(clone.transform, false);
            return clone;
        }

        /// <summary>Copies what Unity serializes: public or [SerializeField] fields of the game's types, every field of the engine's own types but [NonSerialized] ones.</summary>
        private static void CopyFields(object p_Source, object p_Target, Dictionary<object, object> p_Map)
        {
            for (Type type = p_Source.GetType(); type != null && type != typeof(Component) && type != typeof(Object); type = type.BaseType)
            {
                if (type == typeof(Behaviour) || type == typeof(MonoBehaviour))
                    continue;
                bool engineLevel = type.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsNotSerialized || field.IsInitOnly)
                        continue;
                    if (!engineLevel && !field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    object value = CopyValue(field.GetValue(p_Source), p_Map, engineLevel);
                    if (value != NotCopied)
                        field.SetValue(p_Target, value);
                }
            }
        }

        private static object CopyValue(object p_Value, Dictionary<object, object> p_Map, bool p_EngineField)
        {
            if (p_Value == null)
                return null;
            if (p_Value is Object unityObject)
                return p_Map.TryGetValue(unityObject, out object mapped) ? mapped : unityObject;
            Type type = p_Value.GetType();
            if (type.IsValueType || p_Value is string)
                return p_Value;
            if (p_Value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), p_Map, p_EngineField), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)p_Value)
                    copy.Add(CopyValue(item, p_Map, p_EngineField));
                return copy;
            }
            if (type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(p_Value, copy, p_Map);
                return copy;
            }
            return p_EngineField ? p_Value : NotCopied;
        }

        private static readonly object NotCopied = new object();
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float time { get; internal set; }
        /// <summary>
        /// Internal in this stub; in Unity both realtimeSinceStartup and frameCount are public
        /// read-only properties.
        /// </summary>
        internal static float realtimeSinceStartup { get; set; }
        internal static int frameCount { get; set; }

        internal static void Reset()
        {
            deltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            time = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    public static class Input
    {
        private static HashSet<string> held = new HashSet<string>();
        private static HashSet<string> pressed = new HashSet<string>();
        private static HashSet<string> down = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// Any name is accepted in this stub, so an undefined button or axis gives false or 0.
        /// Unity throws an ArgumentException for a button or axis name that is not set up in its
        /// input settings.
        /// </summary>
        public static bool GetButton(string p_Name) { return held.Contains(p_Name); }
        public static bool GetButtonDown(string p_Name) { return down.Contains(p_Name); }
        public static float GetAxisRaw(string p_Name) { return axes.TryGetValue(p_Name, out float value) ? value : 0f; }
        public static bool GetKey(KeyCode p_Key) { return held.Contains("key:" + p_Key); }
        public static bool GetKeyDown(KeyCode p_Key) { return down.Contains("key:" + p_Key); }

        internal static void Press(string p_Name)
        {
            if (held.Add(p_Name))
                pressed.Add(p_Name);
        }

        internal static void Release(string p_Name) { held.Remove(p_Name); }

        internal static void BeginFrame()
        {
            down = pressed;
            pressed = new HashSet<string>();
        }

        internal static void Reset()
        {
            held.Clear();
            pressed.Clear();
            down.Clear();
            axes.Clear();
        }
    }

    /// <summary>
    /// Only a few of Unity's key codes are defined in this stub.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27, Space = 32, F1 = 282, F2 = 283, F3 = 284, T = 116 }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal bool atEndOfFrame;
        internal float resumeAt;
        internal bool stopped;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float p_Seconds) { seconds = p_Seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float p_Seconds) { seconds = p_Seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> p_Predicate) { predicate = p_Predicate; }
    }

    public static class Application
    {
        /// <summary>
        /// Backs persistentDataPath in this stub, under the system temp folder. Unity's
        /// persistentDataPath is a per-platform folder, and its Application.dataPath is a separate
        /// public property naming the game's data folder.
        /// </summary>
        internal static string dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin-data");
        internal static bool editor;

        public static string persistentDataPath { get { return dataPath; } }
        public static bool isEditor { get { return editor; } }
        /// <summary>
        /// Only sets the flag in this stub; Unity closes the running player and ignores the call in
        /// the Editor.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object p_Message) { Console.WriteLine(p_Message); }
        public static void LogWarning(object p_Message) { Console.WriteLine("Warning: " + p_Message); }
        public static void LogError(object p_Message) { Console.Error.WriteLine("Error: " + p_Message); }
        public static void LogException(Exception p_Exception) { Console.Error.WriteLine("Exception: " + p_Exception); }

        /// <summary>Draws nothing: there is no renderer.</summary>
        public static void DrawRay(Vector3 p_Start, Vector3 p_Direction) { }
    }

    /// <summary>Draws nothing: gizmos are an editor feature and there is no editor.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 p_From, Vector3 p_To) { }
        public static void DrawWireSphere(Vector3 p_Center, float p_Radius) { }
        public static void DrawWireCube(Vector3 p_Center, Vector3 p_Size) { }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        private static Resolution[] supported;
        private static Resolution current;

        /// <summary>The display's modes; the host may set them.</summary>
        public static Resolution[] resolutions { get { return (Resolution[])supported.Clone(); } set { supported = value; } }
        public static Resolution currentResolution { get { return current; } }
        public static bool fullScreen { get; set; }

        public static void SetResolution(int p_Width, int p_Height, bool p_FullScreen)
        {
            // Takes effect at once in this stub. Unity applies a resolution switch when the
            // current frame ends, and in windowed mode its currentResolution reports the desktop's
            // resolution.
            current = new Resolution { width = p_Width, height = p_Height, refreshRate = current.refreshRate };
            fullScreen = p_FullScreen;
        }

        internal static void Reset()
        {
            // A fixed list of modes in this stub, with the second as current; Unity reports the
            // display's own modes.
            supported = new[]
            {
                new Resolution { width = 1280, height = 720, refreshRate = 60 },
                new Resolution { width = 1920, height = 1080, refreshRate = 60 },
                new Resolution { width = 1920, height = 1080, refreshRate = 144 },
                new Resolution { width = 2560, height = 1440, refreshRate = 60 },
            };
            current = supported[1];
            fullScreen = true;
        }

        static Screen() { Reset(); }
    }

    public static class QualitySettings
    {
        private static int level;
        public static void SetQualityLevel(int p_Index) { level = p_Index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        /// <summary>
        /// Only the name exists in this stub; Unity's Scene also has buildIndex, path, isLoaded and
        /// more.
        /// </summary>
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame, as Unity does.</summary>
        public static void LoadScene(string p_Name) { Engine.RequestScene(p_Name); }

        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}
