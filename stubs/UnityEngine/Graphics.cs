// Stand-in for the Unity engine, not Unity's code: what shows and sounds (UI images and texts, sprites,
// audio, camera, screen), only as far as the game's scripts and its start call it. Nothing is drawn:
// the start prints what would show, and the speaker lists what plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public static readonly List<string> speaker = new List<string>();
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            speaker.Add($"{gameObject.name} at volume {volume:0.##}");
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public Color color = Color.white;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp(value, 0, 1); }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
