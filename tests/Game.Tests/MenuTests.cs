/*
 * Plays the main menu and the options scene with held keys and checks selection, hint texts,
 * loading through the loading screen, saved settings, and that one Music object survives a reload
 * that keeps it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    static string Hint => Obj("TextBox").GetComponent<Text>().text;

    [Fact]
    public void MainMenu_browses_four_entries_with_wrap_and_their_hints()
    {
        Load("MainMenu");
        // Left from entry 0 wraps to entry 3, the quit entry.
        Frames(1, KeyCode.LeftArrow);
        Frames(1);
        Assert.True(Obj("Selected3").GetComponent<Image>().enabled);
        Assert.False(Obj("Selected0").GetComponent<Image>().enabled);
        Assert.Equal("Quitter : fermer le jeu.", Hint);
        Frames(1, KeyCode.RightArrow);
        Frames(1);
        Assert.StartsWith("Nouvelle partie", Hint);
        Assert.Contains("MenuMove at volume 0", AudioSource.speaker);
    }

    [Fact]
    public void MainMenu_new_game_loads_Water1_through_the_loading_screen()
    {
        Load("MainMenu");
        Music first = Music.instance;
        Frames(1, KeyCode.F);
        Assert.True(Obj("LoadingPanel").activeSelf);
        // Counting from the F frame, the bar is still empty at frame 50, the old music still lives
        // at frame 110 and is gone by frame 120, and Water1 is up by frame 180 (3.6 s).
        Frames(49);
        Assert.Equal(0, Obj("ProgressBar").GetComponent<Image>().fillAmount);
        Frames(60);
        Assert.Equal("MainMenu", Scene);
        Assert.True(first, "kept until the bar passes half");
        Frames(10);
        Assert.False(first, "the old music goes once the bar passes half");
        Frames(60);
        Assert.Equal("Water1", Scene);
        Assert.NotNull(PlayerControls.Instance);
        Assert.True(Music.instance && Music.instance != first);
    }

    [Fact]
    public void MainMenu_continue_loads_the_level_last_entered()
    {
        Load("Water1");
        // Prefs live in this test's own temp file, so the saved level can only come from this
        // Load.
        Assert.Equal("Water1", PlayerPrefs.GetString("level", null));
        Load("MainMenu");
        Frames(1, KeyCode.RightArrow);
        Frames(1, KeyCode.F);
        Frames(180);
        Assert.Equal("Water1", Scene);
    }

    [Fact]
    public void MainMenu_opens_options_and_quits()
    {
        Load("MainMenu");
        Frames(1, KeyCode.LeftArrow);
        // Quit only raises a flag, so the menu keeps running, and a second Left reaches entry 2,
        // the options entry.
        Frames(1, KeyCode.F);
        Assert.True(Application.hasQuit);
        Frames(1, KeyCode.LeftArrow);
        Frames(1, KeyCode.F);
        Frames(180);
        Assert.Equal("Options", Scene);
    }

    [Fact]
    public void Options_edit_volumes_and_fullscreen_then_back_saves_them()
    {
        Load("Options");
        Image musicEntry = Obj("Selected0").GetComponent<Image>();
        Frames(1, KeyCode.F);
        Assert.Equal(Color.grey.r, musicEntry.color.r);
        // The value rises by one per held frame, so 30 frames give 29 to 30, and one frame later
        // the music volume follows as value / 100.
        Frames(30, KeyCode.RightArrow);
        Assert.InRange(int.Parse(Obj("MusicText").GetComponent<Text>().text), 29, 30);
        Frames(1);
        Assert.Equal(0.3f, Music.instance.music.volume, 3);
        // Five frames of Left bring the value to 25, which the reopened Options scene shows as a
        // fill of 0.25.
        Frames(5, KeyCode.LeftArrow);
        Frames(1, KeyCode.F);
        Assert.Equal(Color.white.r, musicEntry.color.r);

        Frames(1, KeyCode.RightArrow);
        Frames(1, KeyCode.F);
        Frames(50, KeyCode.RightArrow);
        Assert.InRange(int.Parse(Obj("SoundText").GetComponent<Text>().text), 49, 50);
        Frames(1, KeyCode.F);

        Frames(1, KeyCode.RightArrow);
        Frames(1);
        Assert.Equal("Plein écran : flèche droite pour l'activer, flèche gauche pour le couper.", Obj("TextBox").GetComponent<Text>().text);
        Frames(1, KeyCode.F);
        // While this entry is being edited, each arrow press switches fullscreen on or off.
        Frames(1, KeyCode.RightArrow);
        Assert.True(Screen.fullScreen);
        Frames(1, KeyCode.LeftArrow);
        Assert.False(Screen.fullScreen);
        Frames(1, KeyCode.F);

        Frames(1, KeyCode.RightArrow);
        Frames(1, KeyCode.F);
        Frames(140);
        Assert.Equal("MainMenu", Scene);
        Load("Options");
        // The reloaded Options scene reads back 25 for music and 50 for sound from the saved
        // prefs.
        Assert.Equal(0.25f, Obj("MusicFill").GetComponent<Image>().fillAmount, 3);
        Assert.Equal(0.5f, Music.instance.sfxVolume, 3);
    }

    [Fact]
    public void One_music_plays_across_scenes_when_it_is_kept()
    {
        Load("Water1");
        Music first = Music.instance;
        Assert.True(first.music.isPlaying);
        // The speaker is cleared first, so any Music entry could only come from the reload.
        AudioSource.speaker.Clear();
        Loading.Instance.destroyMusic = false;
        Loading.Instance.Load("Water1", 1.5f);
        Frames(130);
        Assert.Equal("Water1", Scene);
        Frames(1);
        Assert.DoesNotContain(AudioSource.speaker, sound => sound.StartsWith("Music"));
        Assert.Same(first, Music.instance);
        Assert.Single(Engine.Live(), o => o.GetComponent<Music>());
    }
}
