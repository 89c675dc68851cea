// Stand-in for the Unity engine, not Unity's code: the frame, time, input, coroutines, scene loading and
// the small services (Debug, Application, PlayerPrefs, TextAsset) that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // La boucle de l'hôte: le start (ou un test) appelle Step, une image de 0,02 s.
    public static class Engine
    {
        /// <summary>
        /// FixedUpdate and Physics2D.Step run once per Step here, not on a fixed clock of their own
        /// as in Unity.
        /// </summary>
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float until;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static int frames;

        public static List<GameObject> Live() => objects.Where(g => !g.dead && g.activeInHierarchy).ToList();
        internal static List<T> Live<T>() => Live().SelectMany(g => g.components.OfType<T>()).ToList();

        public static void Step()
        {
            frames++;
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                Physics2D.Step();
            }
            Send("Update");
            foreach (Routine r in routines.ToList())
            {
                // A routine ends here only when its owner is dead, whereas Unity also stops
                // coroutines when their object is deactivated.
                if (r.owner.dead) routines.Remove(r);
                else if (Time.realtimeSinceStartup >= r.until) Resume(r);
            }
            foreach (Animator a in Live<Animator>()) a.Step();
            Send("LateUpdate");
            SceneManager.EndFrame();
            foreach (GameObject g in destroying) g.Kill();
            destroying.Clear();
            objects.RemoveAll(g => g.dead);
            Input.EndFrame();
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (!b.dead && b.enabled && b.started && b.gameObject.activeInHierarchy) b.Call(message);
        }

        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            if (!r.steps.MoveNext()) return;
            r.until = r.steps.Current is WaitForSecondsRealtime wait ? Time.realtimeSinceStartup + wait.seconds : 0;
            routines.Add(r);
        }

        internal static void Unload(bool all)
        {
            foreach (GameObject g in objects.Where(g => all || !g.transform.root.gameObject.kept)) g.Kill();
            objects.RemoveAll(g => g.dead);
        }

        // Pour les tests: un monde vide, le temps qui coule, aucune touche.
        public static void Reset()
        {
            Unload(true);
            Time.timeScale = 1;
            Input.Hold();
            Application.hasQuit = false;
            AudioSource.speaker.Clear();
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Frame times are fixed at 0.02 s, and real time is the frame count times 0.02, unlike
        /// Unity, where both follow the wall clock.
        /// </summary>
        public static float unscaledDeltaTime => 0.02f;
        public static float deltaTime => 0.02f * timeScale;
        public static float realtimeSinceStartup => Engine.frames * 0.02f;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public enum KeyCode { RightArrow, LeftArrow, UpArrow, DownArrow, F, D, A, S, Space }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        // Ces touches sont enfoncées à nouveau et tenues jusqu'au prochain appel.
        public static void Hold(params KeyCode[] keys)
        {
            before.ExceptWith(keys);
            held = new HashSet<KeyCode>(keys);
        }

        internal static void EndFrame() => before = new HashSet<KeyCode>(held);

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
        /// <summary>
        /// axisName is ignored, and the value jumps straight to -1, 0 or 1, unlike Unity's smoothed
        /// named axes.
        /// </summary>
        public static float GetAxis(string axisName) => (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static bool hasQuit;
        public static void Quit() => hasQuit = true;
    }

    // Les préférences tiennent dans un petit fichier texte, une clé=valeur par ligne.
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "Game", "PlayerPrefs.txt");

        static Dictionary<string, string> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        static void Write(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Every set rewrites the file at once, whereas Unity keeps changes in memory until
            // Save or quit.
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void SetFloat(string key, float value) => Write(key, value.ToString(CultureInfo.InvariantCulture));
        public static float GetFloat(string key) => Read().TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0;
        public static void SetString(string key, string value) => Write(key, value);
        public static string GetString(string key, string defaultValue) => Read().TryGetValue(key, out string v) ? v : defaultValue;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class AsyncOperation
    {
        internal readonly string scene;
        internal AsyncOperation(string scene) { this.scene = scene; }
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1 : 0.9f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // Les scènes que Unity chargerait: le start inscrit le constructeur de chacune sous son nom.
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static string active;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation(sceneName);
            loading.Add(operation);
            return operation;
        }

        /// <summary>
        /// The scene is built within this call, while Unity's LoadScene completes on the next
        /// frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            loading.Clear();
            Engine.Unload(false);
            active = sceneName;
            builders[sceneName]();
        }

        internal static void EndFrame()
        {
            AsyncOperation operation = loading.FirstOrDefault(o => o.allowSceneActivation);
            if (operation == null) return;
            LoadScene(operation.scene);
            operation.isDone = true;
        }
    }
}
