/*
 * Checks the defences, shots and build tile in a fresh scene per test by placing prefabs, running
 * game time and reading positions, sprites, counts and liveness afterwards. Timings are bracketed;
 * for example, a shot is absent at 1.9 s and present at 2.2 s. Tests share the static scene, Game
 * fields and PlayerLoop, so they must run one after another.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DefenceTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test starts on a cleared scene.
    /// </summary>
    public DefenceTests() => Game.Scene();

    /// <summary>
    /// Instantiate appends "(Clone)", so placed shots are counted under that name.
    /// </summary>
    public static TheoryData<GameObject, string> Shooters => new() { { Game.Batcave, "Defense_Bat(Clone)" }, { Game.Tombstone, "Defense_Ghost(Clone)" } };

    [Fact]
    public void BuildTileIsBlockedWhileAnyDefenceStandsOnIt() {
        var tile = Game.Place(Game.Tile, 0f, 0f).GetComponent<Build_Tile>();
        Game.Run(0.1f);
        Assert.True(tile.CanBuild);
        var first = Game.Place(Game.Wall, 0f, 0f);
        var second = Game.Place(Game.Tombstone, 0.2f, 0f);
        Game.Run(0.1f);
        Assert.False(tile.CanBuild);
        Object.Destroy(first);
        Game.Run(0.1f);
        // The tombstone at x = 0.2 still overlaps the tile: 0.2 × 2 = 0.4 is under 1 + 1, so the
        // tile stays blocked.
        Assert.False(tile.CanBuild);
        Object.Destroy(second);
        Game.Run(0.1f);
        Assert.True(tile.CanBuild);
    }

    [Theory, MemberData(nameof(Shooters))]
    public void FiresUpRightAboutTwoSecondsAfterAnEnemyIsOnItsSightLine(GameObject shooter, string shot) {
        Game.Place(shooter, 0f, 0f);
        Game.Run(3f);
        Assert.Equal(0, Scene.Count(shot));
        // (5, 2.5) lies on the sight line from (0, 0) to (6, 3).
        Game.Place(Game.Archer, 5f, 2.5f);
        Game.Run(1.9f);
        Assert.Equal(0, Scene.Count(shot));
        Game.Run(0.3f);
        var velocity = GameObject.Find(shot).GetComponent<Rigidbody2D>().velocity;
        // Exact equality, as Vector3 is a record struct; the shot's direction matches the sight
        // line's slope of one half.
        Assert.Equal(new Vector3(0.75f, 0.375f, 0f), velocity);
    }

    [Fact]
    public void BatCaveFiresEveryThreeAndAHalfSeconds() {
        Game.Place(Game.Batcave, 0f, 0f);
        // The first bat comes at about 2 s, so one bat by 5.4 s and a second between 5.4 and 5.7 s
        // fits a 3.5 s gap.
        Game.Place(Game.Archer, 5.5f, 2.75f);
        Game.Run(5.4f);
        Assert.Equal(1, Scene.Count("Defense_Bat(Clone)"));
        Game.Run(0.3f);
        Assert.Equal(2, Scene.Count("Defense_Bat(Clone)"));
    }

    [Fact]
    public void TombstoneShowsOneOfItsThreeSprites() {
        var tombstone = Game.Place(Game.Tombstone, 0f, 0f);
        Game.Run(0.02f);
        Assert.Matches("^Defense_Tombstone [0-2]$", tombstone.GetComponent<SpriteRenderer>().sprite.name);
    }

    public static TheoryData<GameObject> Shooting => new() { Game.Batcave, Game.Tombstone };

    [Theory, MemberData(nameof(Shooting))]
    public void ArcherStandingOnItWearsItDownAndWalksOn(GameObject shooter) {
        var defence = Game.Place(shooter, 0f, 0f);
        var archer = Game.Place(Game.Archer, 0f, 0f).transform;
        Game.Run(0.1f);
        float x = archer.position.x;
        Game.Run(1.8f);
        Assert.True(defence);
        Assert.Equal(x, archer.position.x);
        Game.Run(0.5f);
        Assert.False(defence);
        Game.Run(0.5f);
        // Once the defence is gone, the archer moves left again.
        Assert.True(archer.position.x < x);
    }

    [Fact]
    public void WallCracksAtSixtyAndThirtyPercentAndFallsToARobberThatWalksOn() {
        var wall = Game.Place(Game.Wall, 0f, 0f);
        var robber = Game.Place(Game.Robber, 0f, 0f).transform;
        var sprite = wall.GetComponent<SpriteRenderer>();
        Game.Run(0.1f);
        float x = robber.position.x;
        // Timeline: the first sprite is still shown at 1.3 s, the second by 1.8 s and the third by
        // 3.4 s, and the wall is gone by 5.0 s.
        Game.Run(1.2f);
        Assert.Equal("Defense_Wall 0", sprite.sprite.name);
        Game.Run(0.5f);
        Assert.Equal("Defense_Wall 1", sprite.sprite.name);
        Game.Run(1.6f);
        Assert.Equal("Defense_Wall 2", sprite.sprite.name);
        Assert.Equal(x, robber.position.x);
        Game.Run(1.6f);
        Assert.False(wall);
        Assert.True(robber.position.x < x);
    }

    [Fact]
    public void FlyingThingsLeaveAtTheEdges() {
        var up = new[] { Game.Place(Game.Bone, -3f, 3.5f), Game.Place(Game.Bat, 0f, 3.5f), Game.Place(Game.Ghost, 3f, 3.5f) };
        var arrow = Game.Place(Game.Arrow, 0f, -3.5f);
        foreach(var flying in up) {
            flying.GetComponent<Rigidbody2D>().velocity = new Vector3(0f, 1f, 0f);
        }
        arrow.GetComponent<Rigidbody2D>().velocity = new Vector3(0f, -1f, 0f);
        // At speed 1 from y = ±3.5 they reach ±3.9 after 0.4 s and ±4.1 after 0.6 s, so the edge
        // lies between.
        Game.Run(0.4f);
        Assert.All(up, flying => Assert.True(flying));
        Assert.True(arrow);
        Game.Run(0.2f);
        Assert.All(up, flying => Assert.False(flying));
        Assert.False(arrow);
    }

    [Fact]
    public void ArrowAndBatDestroyEachOtherAndAWallStopsAnArrow() {
        var bat = Game.Place(Game.Bat, 0f, 0f);
        var arrows = new[] { Game.Place(Game.Arrow, 0f, 0f), Game.Place(Game.Arrow, 3f, 0f) };
        var wall = Game.Place(Game.Wall, 3f, 0f);
        Game.Run(0.1f);
        Assert.False(bat);
        Assert.All(arrows, arrow => Assert.False(arrow));
        Assert.True(wall);
    }

    public static TheoryData<GameObject> Prefabs => new() { Game.Bat, Game.Ghost, Game.Bone, Game.Arrow, Game.Batcave, Game.Tombstone, Game.Wall, Game.Tile, Game.Archer, Game.Robber };

    [Theory, MemberData(nameof(Prefabs))]
    public void LowerThingsAreDrawnInFront(GameObject prefab) {
        var high = Game.Place(prefab, 0f, 1f).GetComponent<Renderer>();
        var low = Game.Place(prefab, 0f, -1.5f).GetComponent<Renderer>();
        Game.Run(0.1f);
        Assert.True(low.sortingOrder > high.sortingOrder);
    }
}
