/*
 * Saves and restores the Music object's music and sfx volumes through PlayerPrefs. Keys that were
 * never saved load as 0.
 */
using UnityEngine;

public class SaveNLoad
{
    public static void SaveSettings()
    {
        PlayerPrefs.SetFloat("mVolume", Music.instance.music.volume);
        PlayerPrefs.SetFloat("aVolume", Music.instance.sfxVolume);
    }

    public static void LoadSettings()
    {
        Music.instance.music.volume = PlayerPrefs.GetFloat("mVolume");
        Music.instance.sfxVolume = PlayerPrefs.GetFloat("aVolume");
    }
}
