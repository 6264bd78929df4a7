/*
 * Checks enemy walking, damage, scoring, intruders and game over in a fresh scene per test,
 * reading UI texts, animator states, colours and positions at times that bracket each event.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    public EnemyTests() => Game.Scene();

    /// <summary>
    /// A bone needs two hits and scores 20; a bat needs three and scores 5.
    /// </summary>
    public static TheoryData<GameObject, int, string> Kills => new() { { Game.Bone, 2, "Score: 20" }, { Game.Bat, 3, "Score: 5" } };

    [Theory, MemberData(nameof(Kills))]
    public void ArcherCanBeHitOnceFullyShownAndScoresByWhatKillsIt(GameObject shot, int needed, string score) {
        var archer = Game.Place(Game.Archer, 0f, 0f);
        var early = Game.Place(shot, 0f, 0f);
        // The shot placed with the archer at t = 0 survives 2.8 s, so it did not hit before the
        // archer was fully shown.
        Game.Run(2.8f);
        Assert.True(early);
        Assert.True(archer.GetComponent<Renderer>().material.color.a >= 1f);
        for(int i = 0; i < needed; i++) {
            // Placed at the archer's current x, since it has walked from 0.
            Game.Place(shot, archer.transform.position.x, 0f);
        }
        Game.Run(0.1f);
        Assert.False(archer);
        Assert.Equal(score, Game.ScoreText.text);
    }

    [Fact]
    public void GhostSlowsAndTintsTheArcher() {
        var archer = Game.Place(Game.Archer, 0f, 0f).GetComponent<Enemy_Archer>();
        Game.Run(2.8f);
        Game.Place(Game.Ghost, archer.transform.position.x, 0f);
        Game.Run(0.5f);
        Assert.Equal(0.75f, archer._speedModifier);
        Assert.Equal(Game.Haunted, archer.GetComponent<Renderer>().material.color);
        Assert.Equal("Score: 0", Game.ScoreText.text);
    }

    [Fact]
    public void ArcherStopsAndShootsAnArrowEveryThreeSeconds() {
        var archer = Game.Place(Game.Archer, 0f, 0f);
        Game.Run(4.8f);
        float stoppedAt = archer.transform.position.x;
        Assert.Equal("Archer_Firing", archer.GetComponent<Animator>().state);
        Game.Run(1.9f);
        Assert.Equal(1, Scene.Count("Enemy_Archer_Arrow(Clone)"));
        // Arrows fly left and down at (-1, -0.5); the second comes 3 s after the first.
        Assert.Equal(new Vector3(-1f, -0.5f, 0f), GameObject.Find("Enemy_Archer_Arrow(Clone)").GetComponent<Rigidbody2D>().velocity);
        Game.Run(3f);
        Assert.Equal(2, Scene.Count("Enemy_Archer_Arrow(Clone)"));
        Assert.Equal(stoppedAt, archer.transform.position.x);
    }

    [Fact]
    public void ArcherAtTheGraveyardBorderIsAnIntruder() {
        var archer = Game.Place(Game.Archer, -4.4f, -2.2f);
        Game.Run(1.5f);
        Assert.False(archer);
        Assert.Equal("Intruders: 1", Game.IntruderText.text);
    }

    [Fact]
    public void RobberTurnsBackAtTheGraveyardAndEndsTheGameAtTheGrass() {
        // The right border overlaps once the robber's centre passes x = 4.5, which fits the check
        // that x > 4 at game over.
        var robber = Game.Place(Game.Robber, -4.4f, -2.2f);
        Game.Run(1.5f);
        Assert.Equal("Robber_returning", robber.GetComponent<Animator>().state);
        Assert.Equal("", Game.GameOverText.text);
        Game.Run(48f);
        Assert.Equal("Game Over", Game.GameOverText.text);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(robber.transform.position.x > 4f);
    }

    [Fact]
    public void EnemiesThatReachThePlayerAreRemoved() {
        // Overlap with the player needs x < -2 here (|x + 3| × 2 < 2), and y already overlaps (0.8
        // × 2 < 2); the robber overlaps from the start.
        var archer = Game.Place(Game.Archer, -1.4f, 3.8f);
        var robber = Game.Place(Game.Robber, -3f, 3f);
        Game.Run(2.7f);
        Assert.True(archer);
        Assert.False(robber);
        Game.Run(0.5f);
        Assert.False(archer);
    }
}
