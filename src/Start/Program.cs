/*
 * Runs the game without a display, driven by standard input. It registers the scene builders,
 * loads the main menu, steps one frame and prints the screen. Then, for each input line, it holds
 * the named keys for the given number of frames and prints again. Show builds that text from the
 * components of the live objects, then empties the static speaker list, so each sound played is
 * printed exactly once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Le start: charge le menu principal, puis lit les touches tapées, une ligne à la fois, et montre l'écran.
// Une ligne: des noms de touches (KeyCode) tenues ensemble, et un nombre d'images (1 par défaut).
public static class Program
{
    public static void Main()
    {
        // The invariant culture makes the "0.00" and "0.##" formats in Show print a dot as the
        // decimal separator, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        Console.Write(Show());
        string line;
        // Input ends at end of stream or as soon as Application.hasQuit is set, including when it
        // is set in the middle of a frame count.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            var keys = new List<KeyCode>();
            int frames = 1;
            string unknown = null;
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // A number sets the frame count, and if several appear the last one wins; key
                // names are matched case-sensitively, so "RightArrow Space 30" holds two keys for
                // 30 frames.
                if (int.TryParse(word, out int count)) frames = count;
                else if (Enum.TryParse(word, out KeyCode key)) keys.Add(key);
                else unknown = word;
            }
            // One unknown word discards the whole line, keys and count alike, and no frame is
            // stepped.
            if (unknown != null)
            {
                Console.WriteLine($"mot inconnu : {unknown} (ligne ignorée)");
                continue;
            }
            Input.Hold(keys.ToArray());
            // A count of zero or less steps no frame, but the screen is still printed.
            for (int i = 0; i < frames && !Application.hasQuit; i++) Engine.Step();
            Console.Write(Show());
        }
    }

    // L'écran: la scène et le temps, une ligne par objet actif qui montre quelque chose, puis les sons joués.
    public static string Show()
    {
        var screen = new StringBuilder($"== {SceneManager.GetActiveScene().name}, {Time.realtimeSinceStartup:0.00} s ==\n");
        foreach (GameObject obj in Engine.Live())
        {
            var parts = new List<string>();
            Image image = obj.GetComponent<Image>();
            if (image && image.enabled) parts.Add("image" + (image.fillAmount < 1 ? $" {image.fillAmount:0.00}" : "") + Tint(image.color));
            Text text = obj.GetComponent<Text>();
            if (text) parts.Add($"« {text.text} »");
            SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
            if (sprite && sprite.enabled) parts.Add("sprite" + Tint(sprite.color));
            Animator anim = obj.GetComponent<Animator>();
            if (anim && anim.enabled) parts.Add($"state {anim.currentState}" + (anim.speed != 1 ? $" x{anim.speed:0.##}" : ""));
            Camera camera = obj.GetComponent<Camera>();
            if (camera) parts.Add($"camera rect ({camera.rect.x:0.##}, {camera.rect.y:0.##}, {camera.rect.width:0.##}, {camera.rect.height:0.##})");
            Vector3 p = obj.transform.position;
            // The position is added only to objects that already show something and sit away from
            // the origin in x or y.
            if (parts.Count > 0 && (p.x != 0 || p.y != 0)) parts.Insert(0, $"at ({p.x:0.00}, {p.y:0.00})");
            if (parts.Count > 0) screen.AppendLine($"{obj.name}: {string.Join(", ", parts)}");
        }
        // Sounds played since the last print are listed here and then cleared, so none is printed
        // twice.
        foreach (string sound in AudioSource.speaker) screen.AppendLine($"♪ {sound}");
        AudioSource.speaker.Clear();
        return screen.ToString();
    }

    /// <summary>
    /// Opaque white, the default colour of images and sprites, prints nothing; any other colour,
    /// such as the black fade image, prints its four channels.
    /// </summary>
    static string Tint(Color c) => c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1 ? "" : $" colour ({c.r:0.##}, {c.g:0.##}, {c.b:0.##}, {c.a:0.##})";
}
