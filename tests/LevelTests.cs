/*
 * Runs the level scene built by Level.Play and Level.Build and checks movement and input. It
 * covers the starting speed and distance, swipe jumps and drops, tap dashes, landing and the chain
 * of ground pieces. A second class checks the backgrounds, cake throws and score digits. The
 * static properties look objects up by name on each call, so they follow the current scene after
 * every reload; EnemyTests reuses Run, Game, Player, PlayerHit, LanceHit and Hearts. Input comes
 * from Level.Touch, and time moves with Engine.Frame or Engine.Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Level runs on the example's level scene.</summary>
public class LevelTests
{
    internal static Game Game { get { return GameObject.Find("GameManager").GetComponent<Game>(); } }
    internal static GameObject Player { get { return GameObject.Find("Player"); } }
    internal static Collider2D PlayerHit { get { return Player.GetComponent<BoxCollider2D>(); } }
    internal static Collider2D LanceHit { get { return GameObject.Find("Lance1").GetComponent<BoxCollider2D>(); } }
    /// <summary>
    /// Trims the trailing m from the distance text, so "12m" gives 12.
    /// </summary>
    internal static float Distance { get { return int.Parse(Scene.Text("distance").TrimEnd('m')); } }
    /// <summary>
    /// True while the PlayerPhysics and Ground layers ignore each other; the tests read jumps and
    /// drops through this flag.
    /// </summary>
    static bool Ignored { get { return Physics2D.GetIgnoreLayerCollision(LayerMask.NameToLayer("PlayerPhysics"), LayerMask.NameToLayer("Ground")); } }
    /// <summary>
    /// The heart count is the index of heart1's current sprite in hearts, plus one; sprite index 1
    /// means two hearts.
    /// </summary>
    internal static int Hearts { get { Hearts h = GameObject.Find("heart1").GetComponent<Hearts>(); return Array.IndexOf(h.hearts, h.heart1.sprite) + 1; } }

    /// <summary>A fresh game, the level, and the intro waited out.</summary>
    internal static void Run(bool replay = false, Action extra = null)
    {
        Host.Fresh();
        // replay sets princessShown. When extra is given, the level scene is rebuilt with
        // Level.Build plus the additions and then reloaded.
        StaticVariables.princessShown = replay;
        Level.Play();
        if (extra != null)
        {
            Engine.Scenes["level"] = () => { Level.Build(); extra(); };
            Application.LoadLevel("level");
        }
        // LevelRun shows that after 6.5 s in all the speed has reached about -5.
        Engine.Run(6.5f);
    }

    static void Land()
    {
        // Clearing the velocity and waiting 0.6 s lets the player come back down and land.
        Player.rigidbody2D.velocity = Vector2.zero;
        Engine.Run(0.6f);
    }

    [Fact]
    public void LevelRun()
    {
        Host.Fresh();
        Level.Play();
        Engine.Run(2f);
        // Two seconds in, the speed is still 0 and a swipe up does not jump.
        Assert.Equal(0f, Game.speed);
        Level.Touch(TouchPhase.Moved, 20);
        Assert.Equal(0f, Player.rigidbody2D.velocity.y);
        Level.Touch(TouchPhase.Ended);
        Engine.Run(4.5f);
        Assert.InRange(Game.speed, -5.1f, -5f);
        float before = Distance;
        Engine.Run(2f);
        // The distance text must grow by 3 to 5 over two seconds of running.
        Assert.InRange(Distance - before, 3, 5);
        Assert.EndsWith("m", Scene.Text("distance"));

        // A swipe up of 20 sets vertical velocity 10 and makes the player ignore ground. Landing
        // turns grounded on and the ignoring off.
        Level.Touch(TouchPhase.Moved, 20);
        Assert.Equal(10f, Player.rigidbody2D.velocity.y);
        Level.Touch(TouchPhase.Ended);
        Assert.True(Ignored);
        Land();
        Assert.True(Player.GetComponent<PlayerControl>().grounded);
        Assert.False(Ignored);

        // A swipe down of -20 sets velocity -6 and makes the player ignore ground. Collisions
        // return 0.3 s after release.
        Level.Touch(TouchPhase.Moved, -20);
        Assert.Equal(-6f, Player.rigidbody2D.velocity.y);
        Assert.True(Ignored);
        Level.Touch(TouchPhase.Ended);
        Engine.Run(0.3f);
        Assert.False(Ignored);
        Land();

        Input.mousePosition = new Vector3(400, 300, 0);
        // An Ended touch with no movement acts as a tap. The lance thrusts, Dashing starts, the
        // speed goes from -5 to about -15, dash particles play and a cake appears.
        Level.Touch(TouchPhase.Ended, 0, 1);
        Assert.True(Scene.Trigger("Lance1", "thrust"));
        Assert.True(Game.Dashing);
        Assert.InRange(Game.speed, -15.5f, -15f);
        Assert.True(GameObject.Find("dashParticles").GetComponent<ParticleSystem>().isPlaying);
        Assert.NotNull(GameObject.Find("Cake(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DashLastsThreeTenthsAndBlocksThrustsForItsInterval()
    {
        Run();
        // The first tap boosts the speed, and a second tap 0.1 s later leaves it unchanged. At
        // 0.35 s the speed is back to a third of the boosted value, -15 to -5, while Dashing stays
        // on. At 0.8 s Dashing is off and a tap dashes again.
        Level.Touch(TouchPhase.Ended);
        float boosted = Game.speed;
        Engine.Run(0.1f);
        Level.Touch(TouchPhase.Ended);
        Assert.InRange(Game.speed, boosted - 0.01f, boosted);
        Engine.Run(0.25f);
        Assert.InRange(Game.speed, boosted / 3 - 0.01f, boosted / 3 + 0.01f);
        Assert.True(Game.Dashing);
        Engine.Run(0.45f);
        Assert.False(Game.Dashing);
        Level.Touch(TouchPhase.Ended);
        Assert.True(Game.Dashing);
    }

    [Fact]
    public void JumpTwiceAfterLandingAndOncePerSwipe()
    {
        Run();
        Rigidbody2D body = Player.rigidbody2D;
        // During one swipe only the first Moved jumps: with the velocity set to 2, the next Moved
        // of the same swipe leaves it at 2. A new swipe gives the second jump at 10.
        Level.Touch(TouchPhase.Moved, 20);
        body.velocity = new Vector2(0, 2);
        Level.Touch(TouchPhase.Moved, 20);
        Assert.Equal(2f, body.velocity.y);
        Level.Touch(TouchPhase.Ended);
        Level.Touch(TouchPhase.Moved, 20);
        Assert.Equal(10f, body.velocity.y);
        Level.Touch(TouchPhase.Ended);
        // A third swipe in the air leaves the velocity at 2, yet jumpStart is set.
        body.velocity = new Vector2(0, 2);
        Level.Touch(TouchPhase.Moved, 20);
        Level.Touch(TouchPhase.Ended);
        Assert.Equal(2f, body.velocity.y);
        Assert.True(GameObject.Find("dude").GetComponent<Animator>().GetBool("jumpStart"));

        Land();
        Level.Touch(TouchPhase.Moved, 20);
        Assert.Equal(10f, body.velocity.y);
        Level.Touch(TouchPhase.Ended);
        // Moves of 2 and -2 do not drop the player: the velocity stays 10.
        Level.Touch(TouchPhase.Moved, 2);
        Level.Touch(TouchPhase.Moved, -2);
        Assert.True(Ignored);
        Assert.Equal(10f, body.velocity.y);
    }

    [Fact]
    public void NothingBelowNeitherDropsNorStopsTheLandingCheck()
    {
        Run();
        Transform rider = Player.transform.parent;
        Level.Touch(TouchPhase.Moved, 20);
        Level.Touch(TouchPhase.Ended);
        // At x 1000 there is no ground. After the wait, a drop swipe must not set the ignore flag
        // and must raise no error, and landing back at x -4 still sets grounded.
        rider.position = new Vector3(1000, -0.5f, 0);
        Player.rigidbody2D.velocity = Vector2.zero;
        Engine.Run(0.6f);
        Level.Touch(TouchPhase.Moved, -20);
        Level.Touch(TouchPhase.Ended);
        Assert.False(Ignored);
        Assert.Empty(Engine.Errors);
        rider.position = new Vector3(-4, -0.5f, 0);
        Land();
        Assert.True(Player.GetComponent<PlayerControl>().grounded);
    }

    [Fact]
    public void ATapThatBarelyMovesOnATallScreenThrusts()
    {
        // The screen height is six times the 480 set by Host.Fresh. On this screen a move of 0.5
        // is expected to dash instead of jumping.
        Run(false, () => Screen.height = 2880);
        Level.Touch(TouchPhase.Moved, 0.5f);
        Level.Touch(TouchPhase.Ended);
        Assert.Equal(0f, Player.rigidbody2D.velocity.y);
        Assert.True(Game.Dashing);
    }

    /// <summary>A ground piece with its left (canConnect) and right (ends) edges, T, M and B for top, mid and bottom.</summary>
    static GameObject Piece(string name, string left, string right)
    {
        GameObject piece = Level.Make(name, "Untagged", null, 0, 0, typeof(SimpleTranslate), typeof(GroundPrefabProperties));
        GroundPrefabProperties p = piece.GetComponent<GroundPrefabProperties>();
        p.canConnectTop = left.Contains('T');
        p.canConnectMid = left.Contains('M');
        p.canConnectBot = left.Contains('B');
        p.endsTop = right.Contains('T');
        p.endsMid = right.Contains('M');
        p.endsBot = right.Contains('B');
        // The floor is 18.8 wide, the gap the spacing check expects between chained pieces.
        Level.Make("floor", "Ground", piece, 0, -2, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(18.8f, 2);
        return piece;
    }

    [Fact]
    public void GroundPiecesChainByTheirEdgesAndDifficultyRises()
    {
        Run(false, () =>
        {
            GroundSpawner spawner = GameObject.Find("GameManager").GetComponent<GroundSpawner>();
            // The scene's own first piece is deactivated and replaced by First, whose right edge
            // offers only M.
            spawner.lastSpawnedGround.SetActive(false);
            spawner.lastSpawnedGround = Piece("First", "TMB", "M");
            // After M only MidToTop fits, and after T only TopToMid, so the easy run alternates.
            // BotOnly never fits because no right edge offers B.
            spawner.groundPrefabsEasy = new[] { Engine.Prefab(Piece("MidToTop", "M", "T")), Engine.Prefab(Piece("TopToMid", "T", "M")), Engine.Prefab(Piece("BotOnly", "B", "B")) };
            spawner.groundPrefabsNormal = new[] { Engine.Prefab(Piece("Normal", "T", "T")) };
            spawner.groundPrefabsHard = new[] { Engine.Prefab(Piece("Hard", "T", "T")) };
            // Three pieces at each difficulty, so the chain reads three easy, three Normal, then
            // Hard.
            spawner.blocksBeforeDifficultyChange = 3;
        });
        GroundSpawner ground = GameObject.Find("GameManager").GetComponent<GroundSpawner>();
        Game.speed = -20;
        var chain = new List<GameObject> { ground.lastSpawnedGround };
        // The loop stops once 8 pieces have been seen, or after 600 frames at speed -20.
        for (int frame = 0; frame < 600 && chain.Count < 8; frame++)
        {
            Engine.Frame();
            // A new piece is recognised when lastSpawnedGround changes between frames.
            if (ground.lastSpawnedGround != chain[chain.Count - 1]) chain.Add(ground.lastSpawnedGround);
        }
        Assert.Equal(new[] { "MidToTop", "TopToMid", "MidToTop", "Normal", "Normal", "Normal", "Hard" }, chain.Select(g => g.name.Replace("(Clone)", "")).Take(7));
        Assert.Equal((int)GroundPrefabProperties.Diff.Hard, ground.currentDifficulty);
        // Neighbouring pieces must be 18.8 apart, within 0.4.
        for (int i = 1; i < chain.Count; i++)
            Assert.InRange(chain[i].transform.position.x - chain[i - 1].transform.position.x, 18.8f - 0.4f, 18.8f + 0.4f);
    }
}

/// <summary>
/// Rebuilds the level with extra scenery and checks the cake throws, the score digits, the sky
/// scroll and the background recycling.
/// </summary>
public class LevelSceneryTests
{
    [Fact]
    public void BackgroundsRecycleAndCakesAreThrown()
    {
        Host.Fresh();
        Level.Play();
        // Adds a first background and a Background pool, a scrolling sky, a cake thrower holding
        // an inactive firstCake, and a Score with the sprites digit0 to digit9.
        Engine.Scenes["level"] = () =>
        {
            Level.Build();
            GameObject first = Level.Make("firstBackground", "Untagged", null, 0, 0, typeof(BackgroundMove), typeof(DestroyFirstBackground));
            first.GetComponent<BackgroundMove>().speedFactor = 1;
            Background backgrounds = Scene.Make<Background>("backgrounds");
            backgrounds.lastBackground = first;
            backgrounds.prefab = Engine.Prefab(Level.Make("background", "Untagged", null, 0, 0, typeof(BackgroundMove)));
            backgrounds.prefab.GetComponent<BackgroundMove>().speedFactor = 1;
            Level.Make("sky", "Untagged", null, 0, 0, typeof(SpriteRenderer), typeof(ScrollScript)).GetComponent<ScrollScript>().speedFactor = 0.1f;
            GameObject thrower = Scene.Make<FirstCake>("princessCake").gameObject;
            Level.Make("firstCake", "Cake", thrower, 0, 0, typeof(Rigidbody2D)).SetActive(false);
            Score score = Scene.Make<Score>("score", null, -2, 3);
            score.number = Engine.Prefab(Level.Make("digit", "Untagged", null, 0, 0, typeof(SpriteRenderer)));
            score.ScoreIcon = Engine.Prefab(Level.Make("icon", "Untagged", null, 0, 0, typeof(SpriteRenderer)));
            score.numberSprites = Enumerable.Range(0, 10).Select(i => new Sprite { name = "digit" + i }).ToList();
        };
        Application.LoadLevel("level");
        Engine.Frame();
        // The enable message throws firstCake with velocity (-9, 4) and angular velocity 0.1.
        GameObject.Find("princessCake").SendMessage("enable");
        GameObject cake = GameObject.Find("firstCake");
        Assert.Equal(new Vector2(-9f, 4f), cake.rigidbody2D.velocity);
        Assert.Equal(0.1f, cake.rigidbody2D.angularVelocity, 3);
        // The totals run 7, then 305, then 5. The first digit(Clone) found is expected to show 7,
        // 3 and 5 in turn.
        GameObject.Find("score").GetComponent<Score>().AddScore(7);
        Engine.Frame();
        Assert.Equal("digit7", GameObject.Find("digit(Clone)").GetComponent<SpriteRenderer>().sprite.name);
        GameObject.Find("score").GetComponent<Score>().AddScore(298);
        Engine.Frame();
        Assert.Equal("digit3", GameObject.Find("digit(Clone)").GetComponent<SpriteRenderer>().sprite.name);
        GameObject.Find("score").GetComponent<Score>().AddScore(-300);
        Engine.Frame();
        Assert.Equal("digit5", GameObject.Find("digit(Clone)").GetComponent<SpriteRenderer>().sprite.name);

        // By 3.5 s a thrown cake moves at x -4 with an upward speed between 2 and 10.
        Engine.Run(3.5f);
        GameObject thrown = GameObject.Find("Cake(Clone)");
        Assert.Equal(-4f, thrown.rigidbody2D.velocity.x);
        Assert.InRange(thrown.rigidbody2D.velocity.y, 2f, 10f);
        Engine.Run(6.5f);
        // The sky scrolls by shifting its texture offset to negative x.
        Assert.True(GameObject.Find("sky").renderer.material.mainTextureOffset.x < 0);
        Background backgrounds = GameObject.Find("backgrounds").GetComponent<Background>();
        // At 10 s two pool backgrounds are active, with pool[1] 18.5 to 18.8 to the right of
        // pool[2].
        Assert.Equal(2, backgrounds.pool.Count(b => b.activeSelf));
        Assert.InRange(backgrounds.pool[1].transform.position.x - backgrounds.pool[2].transform.position.x, 18.5f, 18.8f);
        Engine.Run(3f);
        // By 13 s the first background has been destroyed.
        Assert.Null(GameObject.Find("firstBackground"));
        Assert.Empty(Engine.Errors);
    }
}
