using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Level runs on the example's level scene.</summary>
public class LevelTests
{
    static Game Game { get { return GameObject.Find("GameManager").GetComponent<Game>(); } }
    static GameObject Player { get { return GameObject.Find("Player"); } }
    static Collider2D PlayerHit { get { return Player.GetComponent<BoxCollider2D>(); } }
    static Collider2D LanceHit { get { return GameObject.Find("Lance1").GetComponent<BoxCollider2D>(); } }
    static float Distance { get { return int.Parse(Scene.Text("distance").TrimEnd('m')); } }
    static bool Ignored { get { return Physics2D.GetIgnoreLayerCollision(LayerMask.NameToLayer("PlayerPhysics"), LayerMask.NameToLayer("Ground")); } }
    static int Hearts { get { Hearts h = GameObject.Find("heart1").GetComponent<Hearts>(); return Array.IndexOf(h.hearts, h.heart1.sprite) + 1; } }

    /// <summary>A fresh game, the level, and the intro waited out.</summary>
    static void Run(bool replay = false, Action extra = null)
    {
        Host.Fresh();
        StaticVariables.princessShown = replay;
        Level.Play();
        if (extra != null)
        {
            Engine.Scenes["level"] = () => { Level.Build(); extra(); };
            Application.LoadLevel("level");
        }
        Engine.Run(6.5f);
    }

    static void Land()
    {
        Player.rigidbody2D.velocity = Vector2.zero;
        Engine.Run(0.6f);
    }

    [Fact]
    public void LevelRun()
    {
        Host.Fresh();
        Level.Play();
        Engine.Run(2f);
        Assert.Equal(0f, Game.speed);
        Level.Touch(TouchPhase.Moved, 20);
        Assert.Equal(0f, Player.rigidbody2D.velocity.y);
        Level.Touch(TouchPhase.Ended);
        Engine.Run(4.5f);
        Assert.InRange(Game.speed, -5.1f, -5f);
        float before = Distance;
        Engine.Run(2f);
        Assert.InRange(Distance - before, 3, 5);
        Assert.EndsWith("m", Scene.Text("distance"));

        Level.Touch(TouchPhase.Moved, 20);
        Assert.Equal(10f, Player.rigidbody2D.velocity.y);
        Level.Touch(TouchPhase.Ended);
        Assert.True(Ignored);
        Land();
        Assert.True(Player.GetComponent<PlayerControl>().grounded);
        Assert.False(Ignored);

        Level.Touch(TouchPhase.Moved, -20);
        Assert.Equal(-6f, Player.rigidbody2D.velocity.y);
        Assert.True(Ignored);
        Level.Touch(TouchPhase.Ended);
        Engine.Run(0.3f);
        Assert.False(Ignored);
        Land();

        Input.mousePosition = new Vector3(400, 300, 0);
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
        Level.Touch(TouchPhase.Moved, 20);
        body.velocity = new Vector2(0, 2);
        Level.Touch(TouchPhase.Moved, 20);
        Assert.Equal(2f, body.velocity.y);
        Level.Touch(TouchPhase.Ended);
        Level.Touch(TouchPhase.Moved, 20);
        Assert.Equal(10f, body.velocity.y);
        Level.Touch(TouchPhase.Ended);
        body.velocity = new Vector2(0, 2);
        Level.Touch(TouchPhase.Moved, 20);
        Level.Touch(TouchPhase.Ended);
        Assert.Equal(2f, body.velocity.y);
        Assert.True(GameObject.Find("dude").GetComponent<Animator>().GetBool("jumpStart"));

        Land();
        Level.Touch(TouchPhase.Moved, 20);
        Assert.Equal(10f, body.velocity.y);
        Level.Touch(TouchPhase.Ended);
        Level.Touch(TouchPhase.Moved, 2);
        Level.Touch(TouchPhase.Moved, -2);
        Assert.True(Ignored);
        Assert.Equal(10f, body.velocity.y);
    }

    /// <summary>A ground piece with its left (canConnect) and right (ends) edges, T, M and B for top, mid and bottom.</summary>
    static GameObject Piece(string name, string left, string right)
    {
        GameObject piece = Scene.Make(name, "Untagged", null, 0, 0, typeof(SimpleTranslate), typeof(GroundPrefabProperties));
        GroundPrefabProperties p = piece.GetComponent<GroundPrefabProperties>();
        p.canConnectTop = left.Contains('T');
        p.canConnectMid = left.Contains('M');
        p.canConnectBot = left.Contains('B');
        p.endsTop = right.Contains('T');
        p.endsMid = right.Contains('M');
        p.endsBot = right.Contains('B');
        Scene.Make("floor", "Ground", piece, 0, -2, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(18.8f, 2);
        return piece;
    }

    [Fact]
    public void GroundPiecesChainByTheirEdgesAndDifficultyRises()
    {
        Run(false, () =>
        {
            GroundSpawner spawner = GameObject.Find("GameManager").GetComponent<GroundSpawner>();
            spawner.lastSpawnedGround.SetActive(false);
            spawner.lastSpawnedGround = Piece("First", "TMB", "M");
            spawner.groundPrefabsEasy = new[] { Engine.Prefab(Piece("MidToTop", "M", "T")), Engine.Prefab(Piece("TopToMid", "T", "M")), Engine.Prefab(Piece("BotOnly", "B", "B")) };
            spawner.groundPrefabsNormal = new[] { Engine.Prefab(Piece("Normal", "T", "T")) };
            spawner.groundPrefabsHard = new[] { Engine.Prefab(Piece("Hard", "T", "T")) };
            spawner.blocksBeforeDifficultyChange = 3;
        });
        GroundSpawner ground = GameObject.Find("GameManager").GetComponent<GroundSpawner>();
        Game.speed = -20;
        var chain = new List<GameObject> { ground.lastSpawnedGround };
        for (int frame = 0; frame < 600 && chain.Count < 8; frame++)
        {
            Engine.Frame();
            if (ground.lastSpawnedGround != chain[chain.Count - 1]) chain.Add(ground.lastSpawnedGround);
        }
        Assert.Equal(new[] { "MidToTop", "TopToMid", "MidToTop", "Normal", "Normal", "Normal", "Hard" }, chain.Select(g => g.name.Replace("(Clone)", "")).Take(7));
        Assert.Equal((int)GroundPrefabProperties.Diff.Hard, ground.currentDifficulty);
        for (int i = 1; i < chain.Count; i++)
            Assert.InRange(chain[i].transform.position.x - chain[i - 1].transform.position.x, 18.8f - 0.4f, 18.8f + 0.4f);
    }
}
