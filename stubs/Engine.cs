// A stand-in for the Unity engine's player loop, not that product: the host (the start, or a test)
// loads one scene at a time, presses keys and runs its frames through this class.
namespace UnityEngine
{
    public static class Engine
    {
        // A frame is one fixed step of 0.02 s of game time.
        public const float FrameTime = 0.02f;

        // What Debug.Log writes, for the host to show.
        public static readonly System.Collections.Generic.List<string> Console = new System.Collections.Generic.List<string>();

        // Set by Application.Quit.
        public static bool QuitRequested;

        internal static readonly System.Collections.Generic.HashSet<KeyCode> keys = new System.Collections.Generic.HashSet<KeyCode>();
        internal static readonly System.Collections.Generic.HashSet<string> buttons = new System.Collections.Generic.HashSet<string>();

        private static readonly System.Collections.Generic.HashSet<KeyCode> pressedKeys = new System.Collections.Generic.HashSet<KeyCode>();
        private static readonly System.Collections.Generic.HashSet<string> pressedButtons = new System.Collections.Generic.HashSet<string>();
        private static readonly System.Collections.Generic.List<GameObject> scene = new System.Collections.Generic.List<GameObject>();
        private static readonly System.Collections.Generic.List<MonoBehaviour> starting = new System.Collections.Generic.List<MonoBehaviour>();
        private static readonly System.Collections.Generic.List<GameObject> destroying = new System.Collections.Generic.List<GameObject>();
        private static readonly System.Collections.Generic.List<(MonoBehaviour owner, System.Collections.IEnumerator routine, int due)> routines = new System.Collections.Generic.List<(MonoBehaviour, System.Collections.IEnumerator, int)>();
        private static int frame;

        // Replaces the scene with these objects and their children, and runs Awake on each.
        public static void Load(params GameObject[] roots)
        {
            scene.Clear();
            starting.Clear();
            destroying.Clear();
            routines.Clear();
            pressedKeys.Clear();
            pressedButtons.Clear();
            Console.Clear();
            QuitRequested = false;
            frame = 0;
            Add(roots);
        }

        // Down for the next frame only.
        public static void Press(KeyCode key)
        {
            pressedKeys.Add(key);
        }

        public static void PressButton(string buttonName)
        {
            pressedButtons.Add(buttonName);
        }

        // One frame: Start where due, FixedUpdate on all, Update on all, then due coroutines and
        // Invokes, then the objects destroyed during the frame go.
        public static void Step()
        {
            frame++;
            keys.UnionWith(pressedKeys);
            buttons.UnionWith(pressedButtons);
            pressedKeys.Clear();
            pressedButtons.Clear();

            MonoBehaviour[] newcomers = starting.ToArray();
            starting.Clear();
            foreach (MonoBehaviour behaviour in newcomers)
            {
                Send(behaviour, "Start");
            }

            MonoBehaviour[] behaviours = System.Linq.Enumerable.ToArray(InScene<MonoBehaviour>());
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Send(behaviour, "FixedUpdate");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Send(behaviour, "Update");
            }

            foreach ((MonoBehaviour owner, System.Collections.IEnumerator routine, int due) entry in routines.FindAll(entry => entry.due <= frame))
            {
                routines.Remove(entry);
                if (!entry.owner.gameObject.destroyed)
                {
                    Run(entry.owner, entry.routine);
                }
            }

            foreach (GameObject gone in destroying)
            {
                gone.transform.SetParent(null);
                foreach (GameObject part in Tree(gone))
                {
                    part.destroyed = true;
                    scene.Remove(part);
                }
            }
            destroying.Clear();
            keys.Clear();
            buttons.Clear();
        }

        // Puts the objects and their children in the scene, then runs their Awake.
        internal static void Add(params GameObject[] roots)
        {
            System.Collections.Generic.List<GameObject> added = new System.Collections.Generic.List<GameObject>();
            foreach (GameObject root in roots)
            {
                added.AddRange(Tree(root));
            }
            foreach (GameObject go in added)
            {
                GameObject.prefabs.Remove(go);
                scene.Add(go);
            }
            foreach (GameObject go in added)
            {
                foreach (MonoBehaviour behaviour in go.components.FindAll(component => component is MonoBehaviour))
                {
                    Send(behaviour, "Awake");
                    starting.Add(behaviour);
                }
            }
        }

        internal static void Destroy(GameObject go)
        {
            destroying.Add(go);
        }

        internal static System.Collections.Generic.IEnumerable<T> InScene<T>()
        {
            foreach (GameObject go in scene)
            {
                foreach (Component component in go.components)
                {
                    if (component is T found)
                    {
                        yield return found;
                    }
                }
            }
        }

        // Runs the routine up to its next yield, and books its return for the frame it waits for.
        internal static void Run(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                int wait = routine.Current is WaitForSeconds seconds ? (int)System.Math.Round(seconds.seconds / FrameTime) : 1;
                routines.Add((owner, routine, frame + System.Math.Max(1, wait)));
            }
        }

        internal static void Stop(MonoBehaviour owner)
        {
            routines.RemoveAll(entry => entry.owner == owner);
        }

        // Calls the named method, private too, if the behaviour or a base class has one.
        internal static void Send(MonoBehaviour behaviour, string methodName)
        {
            for (System.Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                System.Reflection.MethodInfo method = type.GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (method != null)
                {
                    method.Invoke(behaviour, System.Reflection.BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        private static System.Collections.Generic.List<GameObject> Tree(GameObject root)
        {
            System.Collections.Generic.List<GameObject> tree = new System.Collections.Generic.List<GameObject> { root };
            for (int i = 0; i < root.transform.childCount; i++)
            {
                tree.AddRange(Tree(root.transform.GetChild(i).gameObject));
            }
            return tree;
        }
    }
}
