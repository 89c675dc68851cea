/*
 * Drives the snake and the ice turret of Water1 frame by frame and checks patrol, chase, bite,
 * knockback and firing through private fields, positions and the player's pv.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : Play
{
    /// <summary>
    /// Moves the scene's snake to x on its floor and sets its patrol direction; later calls in a
    /// test move the same snake, so s follows them.
    /// </summary>
    static snake Snake(float x, int dir)
    {
        snake s = Object.FindObjectOfType<snake>();
        s.transform.position = new Vector3(x, -3.85f, 0);
        Set(s, "patrolDir", dir);
        return s;
    }

    static float Pv() => Get<float>(PlayerControls.Instance, "pv");

    [Fact]
    public void Snake_patrols_waits_and_turns_at_level_limits_and_edges()
    {
        Load("Water1");
        snake s = Snake(31, 1);
        Set(s, "tmpPatrolTime", 1f);
        Frames(25);
        Assert.InRange(s.transform.position.x, 31.2f, 31.3f);
        // After its one-second patrol the snake stands still, so x does not change across the next
        // 25 frames.
        Frames(30);
        float waiting = s.transform.position.x;
        Frames(25);
        Assert.Equal(waiting, s.transform.position.x);

        // Near 36 going right, and near 28.5 going left, the snake turns back within 30 frames.
        Snake(36, 1);
        Set(s, "tmpPatrolTime", 5f);
        Frames(30);
        Assert.Equal(-1, Get<int>(s, "patrolDir"));
        Assert.True(s.transform.position.x < 36.2f);

        Snake(28.5f, -1);
        Frames(30);
        Assert.Equal(1, Get<int>(s, "patrolDir"));
        Assert.True(s.transform.position.x > 28.35f);
    }

    [Fact]
    public void Snake_turns_to_the_player_in_sight_comes_and_bites_in_range_no_faster_than_attackSpeed()
    {
        Load("Water1");
        snake s = Snake(31, -1);
        PlayerAt(31.7f, -3.75f);
        Frames(3);
        Assert.Equal(1, Get<int>(s, "patrolDir"));
        Frames(60);
        Assert.True(s.transform.position.x > 31);
        Assert.True(Get<bool>(s, "inRange"));
        Frames(25);
        // One bite leaves pv in 90 to 92. Thirty frames later there has still been only one bite,
        // and only after another 30 frames does a second bite bring pv to 80 to 84.
        Assert.InRange(Pv(), 90, 92);
        Frames(30);
        Assert.InRange(Pv(), 90, 92);
        Frames(30);
        Assert.InRange(Pv(), 80, 84);

        // Le joueur sort de portée pendant l'attaque: la morsure ne compte pas.
        while (s.GetComponent<Animator>().currentState != "attack") Frames(1);
        float before = Pv();
        PlayerAt(32.6f, -3.75f);
        Frames(20);
        Assert.True(Pv() >= before);

        PlayerAt(24, -3.75f);
        Frames(3);
        Assert.True(Get<bool>(s, "patroling"));
    }

    [Fact]
    public void Blows_knock_the_snake_back_from_its_facing_and_kill_it_below_zero_pv()
    {
        Load("Water1");
        snake s = Snake(31, 1);
        Set(s, "tmpPatrolTime", 0f);
        Set(s, "tmpWaitFor", 10f);
        Frames(2);
        s.SendMessage("Damaged", 4);
        Frames(2);
        Assert.True(s.transform.position.x < 30.97f);
        s.SendMessage("Damaged", 4);
        Frames(1);
        // A destroyed object converts to false, so after two blows of 4 the snake lives and the
        // third kills it.
        Assert.True(s);
        s.SendMessage("Damaged", 4);
        Frames(1);
        Assert.False(s);
    }

    [Fact]
    public void Turret_fires_every_three_seconds_and_its_bullet_hurts_the_player_once()
    {
        Load("Water1");
        PlayerAt(26, -3.75f);
        // 148 frames are 2.96 s and there is no bullet yet; 12 frames later one exists near x
        // 24.4.
        Frames(148);
        Assert.Null(GameObject.Find("IceBullet"));
        Frames(12);
        GameObject shot = GameObject.Find("IceBullet");
        Assert.InRange(shot.transform.position.x, 24.3f, 24.5f);
        Frames(10);
        Assert.Equal(2, shot.GetComponent<Rigidbody2D>().velocity.x);
        Frames(40);
        Assert.Equal("impact", shot.GetComponent<Animator>().currentState);
        // pv drops to 90 to 92 at impact and stays there after the bullet is gone, so the bullet
        // hurts only once.
        Assert.InRange(Pv(), 90, 92);
        Frames(20);
        Assert.False(shot);
        Assert.InRange(Pv(), 90, 92);

        PlayerAt(22.5f, -3.75f);
        Frames(100);
        shot = GameObject.Find("IceBullet");
        for (int i = 0; i < 400 && shot.GetComponent<Animator>().currentState != "impact"; i++) Frames(1);
        Assert.InRange(shot.transform.position.x, 36, 36.5f);
    }
}
