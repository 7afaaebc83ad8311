// A stand-in for the Unity engine, not that product: the engine members that the game's scripts
// call, doing their work plainly, with no rendering, sound device or physics simulation. The
// Engine class in Engine.cs is the host's side: it loads a scene and runs its frames.
namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        // Copies the object with its children and components. The copy's Awake runs at once.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            System.Collections.Generic.Dictionary<Object, Object> copies = new System.Collections.Generic.Dictionary<Object, Object>();
            GameObject copy = Copy(source, source.name + "(Clone)", copies);

            // In the cloned components, fields that point into the copied object point at the
            // copy's parts, and lists and dictionaries are copied rather than shared. The new
            // GameObjects and Transforms already point at the copy.
            foreach (Object part in copies.Values)
            {
                if (!(part is Component) || part is Transform)
                {
                    continue;
                }
                for (System.Type type = part.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(part);
                        if (value is Object target && copies.TryGetValue(target, out Object mapped))
                        {
                            field.SetValue(part, mapped);
                        }
                        else if (value is System.Collections.ICollection)
                        {
                            field.SetValue(part, System.Activator.CreateInstance(value.GetType(), value));
                        }
                    }
                }
            }

            if (parent != null)
            {
                copy.transform.SetParent(parent);
            }
            Engine.Add(copy);
            return (T)copies[original];
        }

        private static GameObject Copy(GameObject source, string name, System.Collections.Generic.Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(name);
            copy.activeSelf = source.activeSelf;
            copy.transform.position = source.transform.position;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (component != source.transform)
                {
                    Component clone = (Component)component.MemberwiseClone();
                    copy.components.Add(clone);
                    copies[component] = clone;
                }
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                GameObject child = source.transform.GetChild(i).gameObject;
                Copy(child, child.name, copies).transform.SetParent(copy.transform);
            }
            return copy;
        }

        // The object and its children go at the end of the frame.
        public static void Destroy(Object obj)
        {
            Engine.Destroy((GameObject)obj);
        }

        // Scene objects only: prefabs are not found.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return System.Linq.Enumerable.ToArray(Engine.InScene<T>());
        }
    }

    public class GameObject : Object
    {
        // The objects made but not put in a scene: the prefabs, which data files can name.
        internal static readonly System.Collections.Generic.List<GameObject> prefabs = new System.Collections.Generic.List<GameObject>();

        internal readonly System.Collections.Generic.List<Component> components = new System.Collections.Generic.List<Component>();
        internal bool destroyed;

        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            prefabs.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        // A component of T or of a subclass.
        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    // Rotation isn't simulated, so only the position is kept.
    public class Transform : Component
    {
        public Vector3 position;
        private Transform parent;
        private readonly System.Collections.Generic.List<Transform> children = new System.Collections.Generic.List<Transform>();

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
        }

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    // The engine calls Awake, Start, FixedUpdate and Update by name, private ones too.
    public class MonoBehaviour : Component
    {
        // Runs the routine at once up to its first yield.
        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            Engine.Run(this, routine);
        }

        // Its routines that are waiting never resume.
        public void StopAllCoroutines()
        {
            Engine.Stop(this);
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeLater(methodName, time));
        }

        private System.Collections.IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }
    }

    public class ScriptableObject : Object
    {
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    // No gravity or other physics is simulated: the body keeps what it is given.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;
        public Vector2 force;
        public float torque;

        public void AddForce(Vector2 force)
        {
            this.force = new Vector2(this.force.x + force.x, this.force.y + force.y);
        }

        public void AddTorque(float torque)
        {
            this.torque += torque;
        }
    }

    public enum RigidbodyConstraints2D { None }

    // A unit box around its object.
    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        // The nearest collider that the ray meets within distance. A ray that starts inside a
        // collider hits it at distance 0.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            float length = (float)System.Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            RaycastHit2D hit = new RaycastHit2D();
            foreach (Collider2D collider in Engine.InScene<Collider2D>())
            {
                Vector3 centre = collider.transform.position;
                float near = 0;
                float far = distance;
                if (Slab(origin.x - centre.x, direction.x / length, ref near, ref far) && Slab(origin.y - centre.y, direction.y / length, ref near, ref far) && (hit.collider == null || near < hit.distance))
                {
                    hit.collider = collider;
                    hit.distance = near;
                }
            }
            return hit;
        }

        // Narrows near..far to where the ray lies within the box on one axis.
        private static bool Slab(float offset, float direction, ref float near, ref float far)
        {
            if (direction == 0)
            {
                return System.Math.Abs(offset) <= 0.5f;
            }
            float first = (-0.5f - offset) / direction;
            float second = (0.5f - offset) / direction;
            near = System.Math.Max(near, System.Math.Min(first, second));
            far = System.Math.Min(far, System.Math.Max(first, second));
            return near <= far;
        }
    }

    public static class LayerMask
    {
        // The project's layers by number: Floor is the first user layer.
        private static readonly string[] layers = { "Default", "", "", "", "", "", "", "", "Floor" };

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = System.Array.IndexOf(layers, layerName);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    // Keeps the triggers and bools it is given.
    public class Animator : Component
    {
        public System.Collections.Generic.List<string> triggers = new System.Collections.Generic.List<string>();
        public System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class AudioClip : Object
    {
    }

    // The sound device's stand-in writes each clip's name to the console.
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("Sound: " + clip.name);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Console.Add(message?.ToString());
        }

        public static void ClearDeveloperConsole()
        {
            Engine.Console.Clear();
        }
    }

    public enum KeyCode { None, Return, Escape, LeftArrow, RightArrow, A, D, E, X, Z }

    // A key or button that the host presses is down for the next frame only.
    public static class Input
    {
        public static bool anyKeyDown => Engine.keys.Count + Engine.buttons.Count > 0;

        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keys.Contains(key);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return Engine.buttons.Contains(buttonName);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        // The max is excluded.
        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public static class Resources
    {
        // One data file per object, from Resources/<path> beside the built program, in file-name
        // order. Each line is "Field: value"; a field that holds an object names a prefab.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", path);
            string[] files = System.IO.Directory.Exists(folder) ? System.IO.Directory.GetFiles(folder) : new string[0];
            System.Array.Sort(files, System.StringComparer.Ordinal);
            T[] loaded = new T[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                loaded[i] = System.Activator.CreateInstance<T>();
                loaded[i].name = System.IO.Path.GetFileNameWithoutExtension(files[i]);
                foreach (string line in System.IO.File.ReadAllLines(files[i]))
                {
                    string[] pair = line.Split(':', 2, System.StringSplitOptions.TrimEntries);
                    System.Reflection.FieldInfo field = typeof(T).GetField(pair[0]);
                    field.SetValue(loaded[i], typeof(Object).IsAssignableFrom(field.FieldType) ? Prefab(pair[1], field.FieldType) : System.Convert.ChangeType(pair[1], field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            return loaded;
        }

        // The latest prefab of that name, or its component of the field's type.
        private static Object Prefab(string name, System.Type type)
        {
            GameObject prefab = GameObject.prefabs.FindLast(go => go.name == name);
            return type == typeof(GameObject) ? prefab : prefab.components.Find(type.IsInstanceOfType);
        }
    }

    public static class Application
    {
        // Asks the host to end.
        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, System.Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }
    }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponentAttribute : System.Attribute
    {
        public RequireComponentAttribute(System.Type requiredComponent)
        {
        }
    }

    public class CreateAssetMenuAttribute : System.Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, System.Action<bool> callback);
        void ShowLeaderboardUI();
    }

    public interface ILocalUser
    {
        void Authenticate(System.Action<bool> callback);
    }
}
