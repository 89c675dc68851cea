/*
 * Walks the player through the steles, key, door and scenery of Water1 and checks the dialogue
 * shown, the stele counters and images, sprite colours, animator speeds and the opening fade, all
 * timed in 0.02-s frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests : Play
{
    static string Line => TextImporter.Instance.textBox.activeSelf ? TextImporter.Instance.theText.text : null;
    static string Dialogue(int i) => TextImporter.Instance.textLine[i];

    [Fact]
    public void Steles_show_their_lines_step_with_F_are_read_on_the_last_line_and_fill_their_image()
    {
        Load("Water1");
        PlayerControls player = PlayerControls.Instance;
        Image steleImage = Obj("SteleImage0").GetComponent<Image>();
        // 28 frames to the right reach Stele0, whose lines start at 10. Each two-frame F press
        // steps one line, the stele counts as read on its last line, and one more press closes the
        // box.
        Frames(28, KeyCode.RightArrow);
        Frames(1);
        Assert.Equal(Dialogue(10), Line);
        Assert.True(Obj("Fbutton").GetComponent<Image>().enabled);
        Frames(2, KeyCode.F);
        Assert.Equal(Dialogue(11), Line);
        Assert.Equal(0, Obj("Stele0").GetComponent<TextStarter>().readed);
        Frames(2, KeyCode.F);
        Assert.Equal(Dialogue(12), Line);
        Assert.Equal(1, Obj("Stele0").GetComponent<TextStarter>().readed);
        Assert.Equal(2, player.waterSpellMax);
        Frames(2, KeyCode.F);
        Assert.Null(Line);
        Frames(30);
        // After one stele the image is half full, and the second stele fills it.
        Assert.Equal(0.5f, steleImage.fillAmount);

        Frames(40, KeyCode.RightArrow);
        Frames(1);
        Assert.Equal(Dialogue(13), Line);
        Frames(20, KeyCode.RightArrow);
        Assert.Null(Line);
        Frames(20, KeyCode.LeftArrow);
        Assert.Equal(Dialogue(13), Line);
        for (int i = 0; i < 3; i++) Frames(2, KeyCode.F);
        Frames(30);
        Assert.Equal(1, steleImage.fillAmount);
        Assert.Equal(1, player.readed);
        Frames(30);
        Assert.Equal(1, player.readed);

        PlayerAt(18.5f);
        Frames(2);
        PlayerAt(19.5f);
        Frames(2);
        Assert.Equal(Dialogue(25), Line);
        Assert.False(Obj("Fbutton").GetComponent<Image>().enabled);
    }

    [Fact]
    public void The_door_wants_the_key_then_the_steles_then_opens_and_loads_the_next_level()
    {
        Load("Water1");
        PlayerControls player = PlayerControls.Instance;
        Animator levelEnd = Obj("LevelEnd").GetComponent<Animator>();
        Frames(50, KeyCode.LeftArrow);
        Frames(1);
        Assert.Equal(Dialogue(29), Line);
        Assert.False(levelEnd.enabled);
        Frames(30, KeyCode.RightArrow);
        Assert.Null(Line);

        GameObject key = Obj("Key");
        // At x 9 the key is taken within 3 frames, rises and fades, and is destroyed within 25
        // more frames.
        PlayerAt(9);
        Frames(3);
        Assert.True(player.key);
        Assert.Contains("Key at volume 0", AudioSource.speaker);
        Assert.True(key.transform.position.y > 0.3f);
        Assert.True(key.GetComponent<SpriteRenderer>().color.a < 0.5f);
        Assert.True(levelEnd.enabled);
        Frames(25);
        Assert.False(key);

        PlayerAt(-3);
        Frames(2);
        Assert.Equal(Dialogue(30), Line);
        PlayerAt(0);
        Frames(2);
        player.readed = 3;
        PlayerAt(-3);
        Frames(2);
        Assert.Equal(0, Time.timeScale);
        // The load starts and completes while timeScale is 0, because the engine's
        // realtimeSinceStartup keeps counting frames whatever timeScale is.
        Frames(30);
        Assert.True(Loading.Instance.isLoading);
        Frames(130);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void Key_and_coral_keep_their_green_and_blue_while_they_fade()
    {
        Load("Water1");
        SpriteRenderer coral = Obj("Coral").GetComponent<SpriteRenderer>(), key = Obj("Key").GetComponent<SpriteRenderer>();
        PlayerAt(7.5f);
        // While the sprites fade, only alpha may change: the coral keeps green 0.6 and blue 0.3,
        // and the key keeps 0.8 and 0.2.
        for (int i = 0; i < 2; i++)
        {
            Frames(1);
            Assert.Equal((0.6f, 0.3f), (coral.color.g, coral.color.b));
        }
        PlayerAt(9);
        for (int i = 0; i < 3; i++)
        {
            Frames(1);
            Assert.Equal((0.8f, 0.2f), (key.color.g, key.color.b));
        }
    }

    [Fact]
    public void Scenery_shows_fades_and_stops_as_the_player_passes()
    {
        Load("Water1");
        SpriteRenderer secret = Obj("Secret").GetComponent<SpriteRenderer>(), coral = Obj("Coral").GetComponent<SpriteRenderer>();
        Animator seaweed = Obj("Seaweed").GetComponent<Animator>(), fish = Obj("Fish").GetComponent<Animator>();

        PlayerAt(6);
        // At x 6 the secret sprite appears somewhere in frames 96 to 105, that is 1.9 to 2.1 s
        // after the move.
        Frames(95);
        Assert.False(secret.enabled);
        Frames(10);
        Assert.True(secret.enabled);
        PlayerAt(7.5f);
        Frames(2);
        Assert.True(secret.enabled);
        Frames(30);
        Assert.Equal(0.5f, coral.color.a, 1);
        Assert.True(secret.enabled);
        Frames(55);
        Assert.False(secret.enabled);

        PlayerAt(10.5f);
        Frames(2);
        Assert.Equal(0, seaweed.speed);
        PlayerAt(0);
        Frames(2);
        Assert.Equal(1, seaweed.speed);

        // stops holds the lengths of the runs of frames in which the fish is stopped; a run closes
        // when the fish moves again.
        var stops = new List<int> { 0 };
        for (int i = 0; i < 250; i++)
        {
            Frames(1);
            if (fish.speed == 0) stops[^1]++;
            else if (stops[^1] > 0) stops.Add(0);
            Assert.True(fish.speed == 0 || fish.speed == 5);
        }
        Assert.Equal(1, coral.color.a, 1);
        Assert.True(stops.Count > 3);
        // The 250-frame window may cut the first and last runs, so only the inner runs must last 5
        // to 26 frames (0.1 to 0.52 s).
        Assert.All(stops.Skip(1).Take(stops.Count - 2), frames => Assert.InRange(frames, 5, 26));
    }

    [Fact]
    public void FadeManager_clears_from_black_over_two_seconds_and_fades_back_to_black()
    {
        Load("Water1");
        Image fade = FadeManager.Instance.fadeImage;
        Assert.True(fade.color.a > 0.9f);
        // Counting the load frame, 50 frames are half of the two-second clear, and 102 frames
        // cover all of it.
        Frames(49);
        Assert.Equal(0.5f, fade.color.a, 1);
        Frames(52);
        Assert.Equal(0, fade.color.a);
        // Fade(true, 1) returns to black over 1 s, so 25 frames reach half and 52 reach full.
        FadeManager.Instance.Fade(true, 1);
        Frames(25);
        Assert.Equal(0.5f, fade.color.a, 1);
        Frames(27);
        Assert.Equal(1, fade.color.a);
    }
}
