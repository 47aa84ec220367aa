// A stand-in for the Unity engine, not Unity itself: the player loop, time, input and scene loading.
// Host is not Unity API: it is what the Unity player does around the scripts, for the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Scene builders, indexed as in the build's scene list.
        /// </summary>
        public static readonly List<Action> scenes = new List<Action>();
        /// <summary>
        /// Scene objects, in the order they were made.
        /// </summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>
        /// The loaded scene; -1 before the first load, when the objects made are assets.
        /// </summary>
        public static int scene = -1;
        /// <summary>
        /// The object under the pointer: it gets OnMouseOver every frame, and OnMouseDown on a press.
        /// </summary>
        public static GameObject pointerOver;

        internal static int pendingScene = -1;
        internal static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static int frame;
        private static double time, unscaledTime;

        /// <summary>
        /// Presses a key for the next frame.
        /// </summary>
        public static void Press(KeyCode key) => Input.keysDown.Add(key);

        /// <summary>
        /// Presses (true) or releases (false) mouse button 0 for the next frame.
        /// </summary>
        public static void MouseButton(bool down)
        {
            Input.mouseDown = down;
            Input.mouseUp = !down;
        }

        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            unscaledTime += Time.unscaledDeltaTime;
            if (pendingScene >= 0) Load();
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour == null || behaviour.started || !behaviour.gameObject.activeInHierarchy) continue;
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            if (pointerOver != null && pointerOver.activeInHierarchy)
                foreach (MonoBehaviour behaviour in pointerOver.components.OfType<MonoBehaviour>().ToList())
                {
                    if (Input.mouseDown) Send(behaviour, "OnMouseDown");
                    Send(behaviour, "OnMouseOver");
                }
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour != null && behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, "Update");
            foreach (Coroutine coroutine in coroutines.ToList())
                if (coroutine.frame < frame && (coroutine.realtime ? unscaledTime : time) >= coroutine.resumeAt)
                    Step(coroutine);
            Input.keysDown.Clear();
            Input.mouseDown = Input.mouseUp = false;
        }

        /// <summary>
        /// Destroys every object, persistent ones too, and forgets the scenes, for a new run.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject obj in objects.ToList())
                obj.Remove();
            scenes.Clear();
            pendingAwake.Clear();
            coroutines.Clear();
            scene = pendingScene = -1;
            pointerOver = null;
            Time.timeScale = 1;
        }

        internal static void AwakePending()
        {
            while (pendingAwake.Count > 0)
            {
                MonoBehaviour behaviour = pendingAwake[0];
                pendingAwake.RemoveAt(0);
                if (behaviour != null) Send(behaviour, "Awake");
            }
        }

        /// <summary>
        /// Calls a message method by name, private or public, if the script has one.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(behaviour, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        /// <summary>
        /// Runs a coroutine to its next yield and sets when it resumes: null next frame, a wait after its time.
        /// </summary>
        private static void Step(Coroutine coroutine)
        {
            if (coroutine.stopped || coroutine.owner == null || !coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.frame = frame;
            coroutine.realtime = coroutine.routine.Current is WaitForSecondsRealtime;
            coroutine.resumeAt = coroutine.routine.Current switch
            {
                WaitForSeconds wait => time + wait.seconds,
                WaitForSecondsRealtime wait => unscaledTime + wait.seconds,
                _ => time
            };
        }

        private static List<MonoBehaviour> Behaviours() => objects.SelectMany(obj => obj.components).OfType<MonoBehaviour>().ToList();

        /// <summary>
        /// Every other scene object is destroyed, then the builder runs, then Awake for what it made.
        /// </summary>
        private static void Load()
        {
            foreach (GameObject obj in objects.ToList())
                if (obj.transform.parent == null && !obj.persistent) obj.Remove();
            scene = pendingScene;
            pendingScene = -1;
            scenes[scene]();
            AwakePending();
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// One frame is 1/60 s.
        /// </summary>
        public static float unscaledDeltaTime => 1f / 60;
        public static float deltaTime => unscaledDeltaTime * timeScale;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown, mouseUp;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped, realtime;
        internal int frame;
        internal double resumeAt;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the start of the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
    }
}
