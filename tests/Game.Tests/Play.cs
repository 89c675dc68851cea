/*
 * Base of the test classes. Each test starts with a constructor that empties the engine and points
 * saved preferences at a new temp file, then drives scenes through Load and Frames and reads or
 * writes private fields by reflection. Tests run one at a time because the engine's state is
 * static.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Chaque test part d'un monde vide et joue une scène telle que le start la construit.
public abstract class Play
{
    protected Play()
    {
        Engine.Reset();
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Random.InitState(1);
        Screen.width = 1920;
        Screen.height = 1080;
        Scenes.Register();
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    /// <summary>
    /// On the first frame of each call the keys count as freshly pressed, and they are held for the
    /// remaining frames; a call with no keys releases every key.
    /// </summary>
    protected static void Frames(int count, params KeyCode[] keys)
    {
        Input.Hold(keys);
        for (int i = 0; i < count; i++) Engine.Step();
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static GameObject Obj(string name) => GameObject.Find(name);
    protected static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    protected static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    // Le joueur posé à x sur le sol du haut (y = 0).
    protected static PlayerControls PlayerAt(float x, float y = 0.25f)
    {
        PlayerControls player = PlayerControls.Instance;
        player.transform.position = new Vector3(x, y, 0);
        return player;
    }
}
