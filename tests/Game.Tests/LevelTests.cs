/*
 * Plays Water1 and its pause menu with held keys and checks movement, damage and regeneration,
 * punches, the water spell, camera framing and menu choices. While the game is paused, timeScale
 * is 0, which makes the engine skip FixedUpdate and physics, so frozen positions are checked too.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    static Image PauseEntry(int i) => PauseMenu.Instance.selectedImg[i];

    [Fact]
    public void Space_pauses_freezes_the_player_and_browses_five_entries_with_wrap()
    {
        Load("Water1");
        Vector3 before = PlayerControls.Instance.transform.position;
        Frames(1, KeyCode.Space);
        Frames(20, KeyCode.RightArrow);
        Assert.True(PauseMenu.Instance.PausePanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(before, PlayerControls.Instance.transform.position);
        // From entry 0, Up wraps to entry 4 and Down wraps back to 0, so the menu has five
        // entries.
        Frames(1, KeyCode.UpArrow);
        Frames(1);
        Assert.True(PauseEntry(4).enabled);
        Frames(1, KeyCode.DownArrow);
        Frames(1);
        Assert.True(PauseEntry(0).enabled);
        Assert.False(PauseEntry(4).enabled);
        Frames(1, KeyCode.F);
        Frames(1);
        Assert.False(PauseMenu.Instance.PausePanel.activeSelf);
        Assert.Equal(1, Time.timeScale);

        Loading.Instance.isLoading = true;
        Frames(1, KeyCode.Space);
        Assert.False(PauseMenu.Instance.gamePaused);
        Loading.Instance.isLoading = false;
        Frames(1, KeyCode.Space);
        Frames(1, KeyCode.UpArrow);
        Frames(1, KeyCode.F);
        Assert.True(Application.hasQuit);
    }

    [Theory]
    [InlineData(1, "Water1", true)]
    [InlineData(2, "Options", false)]
    [InlineData(3, "MainMenu", false)]
    public void Pause_entries_load_their_scene(int entry, string scene, bool musicKept)
    {
        Load("Water1");
        Music music = Music.instance;
        PlayerControls player = PlayerControls.Instance;
        Frames(1, KeyCode.Space);
        // Entry n takes n Down presses from 0, and 180 frames (3.6 s) let the load finish. The old
        // player is destroyed even when Water1 reloads, and only that reload keeps the same Music.
        for (int i = 0; i < entry; i++) Frames(1, KeyCode.DownArrow);
        Frames(1, KeyCode.F);
        Frames(180);
        Assert.Equal(scene, Scene);
        Assert.False(player);
        Assert.Equal(musicKept, music == Music.instance);
    }

    [Fact]
    public void Player_runs_turns_jumps_only_from_the_ground_and_crouches()
    {
        Load("Water1");
        PlayerControls player = PlayerControls.Instance;
        // 51 frames (1.02 s) of running bring the player to x ≈ 3.
        Frames(51, KeyCode.RightArrow);
        Assert.Equal(3, player.transform.position.x, 1);
        Frames(2, KeyCode.LeftArrow);
        Assert.True(player.transform.localScale.x < 0);

        Frames(8, KeyCode.UpArrow);
        Assert.False(player.OnGround);
        Assert.True(player.transform.position.y > 0.4f);
        // After a fresh Up press in mid-air and then 25 frames, the player is back on the ground
        // at y 0.25.
        Frames(1, KeyCode.UpArrow);
        Frames(25);
        Assert.True(player.OnGround);
        Assert.Equal(0.25f, player.transform.position.y, 3);

        Frames(2, KeyCode.DownArrow);
        Set(player, "mana", 50f);
        float x = player.transform.position.x;
        // While crouched, Right does not move the player, and mana climbs from 50 to 55.321 over
        // these 20 frames.
        Frames(20, KeyCode.DownArrow, KeyCode.RightArrow);
        Assert.Equal(x, player.transform.position.x, 3);
        Assert.Equal("crounch", player.GetComponent<Animator>().currentState);
        Assert.Equal(55.321f, Get<float>(player, "mana"), 3);
        Frames(10, KeyCode.RightArrow);
        Assert.True(player.transform.position.x > x);
    }

    [Fact]
    public void Falls_and_blows_cost_pv_on_the_bar_and_pv_at_zero_restarts_the_level()
    {
        Load("Water1");
        PlayerControls player = PlayerControls.Instance;
        // Dropped from y 5 at x 15, the player loses 14 to 20 pv in 100 frames, and the bar fill
        // is pv / 100.
        PlayerAt(15, 5);
        Frames(100);
        float pv = Get<float>(player, "pv");
        Assert.InRange(pv, 80, 86);
        Assert.Equal(pv / 100, Get<Image>(player, "pvImage").fillAmount, 0.02f);

        player.SendMessage("ApplyDamage", 10);
        Frames(1);
        Assert.Equal("damaged", player.GetComponent<Animator>().currentState);
        // 25 frames (0.5 s) end the damaged state, and by then the 10-point blow has cost 9 to 10
        // pv.
        Frames(25);
        Assert.Equal("idle", player.GetComponent<Animator>().currentState);
        Assert.InRange(Get<float>(player, "pv"), pv - 10, pv - 9);

        // Les pv se régénèrent une fois par seconde, même quand le mana est plein.
        pv = Get<float>(player, "pv");
        Frames(90);
        Assert.InRange(Get<float>(player, "pv") - pv, 0.6f, 1.4f);

        // A 100-point blow starts a reload at once, and 130 frames later Water1 is rebuilt with a
        // new player.
        player.SendMessage("ApplyDamage", 100);
        Frames(1);
        Assert.True(Loading.Instance.isLoading);
        Frames(130);
        Assert.Equal("Water1", Scene);
        Assert.False(player);
    }

    [Fact]
    public void Charge_and_punch_hit_the_enemy_at_the_punch_point_and_punch_in_the_air_at_once()
    {
        Load("Water1");
        PlayerControls player = PlayerAt(30.6f, -3.75f);
        snake target = Object.FindObjectOfType<snake>();
        target.transform.position = new Vector3(31, -3.85f, 0);
        // Holding D for 10 frames starts a charge; 15 frames after release, the snake at the punch
        // point is down to 6 pv.
        Frames(10, KeyCode.D);
        Assert.Equal("charge", player.GetComponent<Animator>().currentState);
        Frames(15);
        Assert.Equal(6, Get<float>(target, "pv"));
        Frames(30);

        // In the air, one D press gives a punch on the next frame, with no charge.
        PlayerAt(20, 3);
        Frames(1, KeyCode.D);
        Frames(1);
        Assert.Equal("punch", player.GetComponent<Animator>().currentState);
    }

    [Fact]
    public void Water_spell_comes_from_the_skill_stele_spends_mana_and_keeps_at_most_two_totems()
    {
        Load("Water1");
        PlayerControls player = PlayerControls.Instance;
        Frames(1, KeyCode.A);
        Frames(60);
        Assert.Empty(player.WSpells);

        // 28 frames to the right reach the first stele, and three F presses read it and set
        // waterSpellMax to 2.
        Frames(28, KeyCode.RightArrow);
        for (int i = 0; i < 3; i++) Frames(2, KeyCode.F);
        Frames(1);
        Assert.Equal(2, player.waterSpellMax);

        Frames(1, KeyCode.A);
        Frames(30);
        GameObject first = Assert.Single(player.WSpells);
        Assert.InRange(Get<float>(player, "mana"), 70, 73);
        Frames(15);
        Assert.Contains("IceTotem at volume 0", AudioSource.speaker);
        Assert.True(Get<float>(Caméra.Instance, "shakeTimer") > 0);
        Frames(30);
        Assert.True(first.GetComponent<Rigidbody2D>().isKinematic);

        // After two more casts the list holds two totems, and the first totem is destroyed.
        Frames(1, KeyCode.A);
        Frames(60);
        Frames(1, KeyCode.A);
        Frames(60);
        Assert.Equal(2, player.WSpells.Count);
        Assert.False(first);

        Frames(60);
        PlayerAt(-4.2f);
        Frames(5, KeyCode.LeftArrow);
        Frames(1, KeyCode.A);
        Frames(30);
        Assert.NotEqual("spell1", player.GetComponent<Animator>().currentState);
    }

    [Fact]
    public void Camera_letterboxes_follows_the_player_within_bounds_and_shakes()
    {
        // The screen size is set before Load. At 1920x1200 the ratio is 1.6, and 1.6 / (16/9) =
        // 0.9 of the height is kept, with the remaining 0.1 split as 0.05 below and 0.05 above.
        Screen.height = 1200;
        Load("Water1");
        Rect rect = Caméra.Instance.GetComponent<Camera>().rect;
        Assert.Equal(0.9f, rect.height, 3);
        Assert.Equal(0.05f, rect.y, 3);
        // At 2560x1080 the ratio is 2.37, and (16/9) / 2.37 = 0.75 of the width is kept, centred
        // at x 0.125.
        Screen.width = 2560;
        Screen.height = 1080;
        Load("Water1");
        rect = Caméra.Instance.GetComponent<Camera>().rect;
        Assert.Equal(0.75f, rect.width, 3);
        Assert.Equal(0.125f, rect.x, 3);

        Transform cam = Caméra.Instance.transform;
        PlayerAt(10);
        Frames(2);
        Assert.Equal(10, cam.position.x, 3);
        // At x -4 the camera stops at -1 instead of following the player.
        PlayerAt(-4);
        Frames(2);
        Assert.Equal(-1, cam.position.x, 3);

        Caméra.Instance.ShakeCamera(1, 0.2f);
        Frames(1);
        Assert.NotEqual(-1, cam.position.x);
        Frames(1, KeyCode.Space);
        Vector3 paused = cam.position;
        Frames(5);
        Assert.Equal(paused, cam.position);
    }
}
