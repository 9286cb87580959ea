// Stand-in for the Unity engine, which these machines lack: the loop that Unity runs frame by
// frame, its clock, input, scene loading and quitting, driven by the host (the example).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        const double FrameSeconds = 1.0 / 60;
        const float FixedStep = 0.02f;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static int frameCount, fixedSteps;
        static double scaledTime, unscaledTime;

        // The host's part: the project's layer names, and what builds the scene of each index.
        public static readonly string[] Layers = new string[32];
        public static Action<int> BuildScene;

        internal static int SceneIndex { get; private set; }

        // The current scene's objects are gone; the host builds the new one, then Awake and Start run.
        internal static void Load(int index)
        {
            Objects.Clear();
            SceneIndex = index;
            BuildScene(index);
            Prepare();
        }

        // One frame: FixedUpdate for each fixed step of scaled time, Update, then coroutines.
        public static void Frame()
        {
            frameCount++;
            Time.unscaledDeltaTime = (float)FrameSeconds;
            unscaledTime += FrameSeconds;
            Time.unscaledTime = (float)unscaledTime;
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            scaledTime += Time.deltaTime;
            Prepare();

            float frameDelta = Time.deltaTime;
            Time.deltaTime = FixedStep;
            while ((fixedSteps + 1) * (double)FixedStep <= scaledTime + 1e-9)
            {
                fixedSteps++;
                Time.fixedTime = fixedSteps * FixedStep;
                CallAll("FixedUpdate");
            }
            Time.deltaTime = frameDelta;
            CallAll("Update");

            foreach (MonoBehaviour behaviour in Components<MonoBehaviour>())
                foreach (Coroutine coroutine in behaviour.coroutines.ToList())
                    if (behaviour.coroutines.Contains(coroutine) && coroutine.frame < frameCount && scaledTime >= coroutine.until)
                        Resume(behaviour, coroutine);
            Input.EndFrame();
        }

        // Awake on all new behaviours, then Start, before their first Update.
        static void Prepare()
        {
            foreach (MonoBehaviour behaviour in Components<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in Components<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        // A yield of WaitForSeconds waits scaled seconds; any other yield waits a frame.
        internal static void Resume(MonoBehaviour behaviour, Coroutine coroutine)
        {
            bool running = false;
            try
            {
                running = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
            }
            if (!running)
            {
                behaviour.coroutines.Remove(coroutine);
                return;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.frame = frameCount;
            coroutine.until = scaledTime + (wait == null ? 0 : wait.seconds);
        }

        // Components of type T on the scene's active objects, in scene order.
        internal static List<T> Components<T>()
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour behaviour in Components<MonoBehaviour>())
                Call(behaviour, message);
        }

        // As Unity does, an exception in a script is logged and the loop goes on.
        internal static void Call(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException.Message);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    // Holds what the host sets: the mouse position, axes held, and buttons down for one frame.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();

        public static Vector3 mousePosition { get; set; }

        public static float GetAxisRaw(string axisName)
        {
            float value;
            axes.TryGetValue(axisName, out value);
            return value;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttonsDown.Contains(buttonName);
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void PressButton(string buttonName)
        {
            buttonsDown.Add(buttonName);
        }

        internal static void EndFrame()
        {
            buttonsDown.Clear();
        }
    }

    public static class Application
    {
        // The host listens to end itself.
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Load(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.SceneIndex };
        }
    }
}
