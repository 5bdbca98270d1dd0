/*
 * Plays a replay of the level with one of each enemy, obstacle and pickup added beside the player.
 * Collisions are driven by hand through Level.Contact with the lance or player collider. The tests
 * check kills, damage, healing, coins and the Destroyer, then how pooled objects reset when
 * deactivated and reactivated. Foe gives every added object the same components plus a trigger
 * BoxCollider2D, which is the collider the lance and player touch. Both tests begin with Run, so
 * each starts from a fresh game with two hearts.
 */
using System;
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Enemy appears twice; the two are told apart by the pig and bird flags that Foe sets from the
    /// name.
    /// </summary>
    static readonly (string name, Type type)[] Animals = { ("Pig", typeof(Pig)), ("ArmorPig", typeof(ArmorPig)), ("Bird", typeof(Bird)), ("ArmorBird", typeof(ArmorBird)), ("EnemyPig", typeof(Enemy)), ("EnemyBird", typeof(Enemy)) };
    static readonly (string name, Type type)[] Obstacles = { ("Box", typeof(Box)), ("DarkBox", typeof(DarkBox)), ("Hay", typeof(Hay)), ("Rock", typeof(Rock)), ("LavaRock", typeof(LavaRock)) };

    /// <summary>
    /// x defaults to 3. Both the solid PolygonCollider2D and the trigger BoxCollider2D are checked
    /// after a pooled reset.
    /// </summary>
    static GameObject Foe(string name, Type script, float x = 3)
    {
        GameObject foe = Level.Make(name, "Enemy", null, x, 0, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(PolygonCollider2D), typeof(SimpleTranslate));
        foe.AddComponent<BoxCollider2D>().isTrigger = true;
        foe.AddComponent(script);
        // Only names starting with Enemy get a pig or bird flag. The Enemy-scripted box under
        // "piece" gets neither.
        if (name.StartsWith("Enemy")) { foe.GetComponent<Enemy>().pig = name == "EnemyPig"; foe.GetComponent<Enemy>().bird = name == "EnemyBird"; }
        return foe;
    }

    /// <summary>A replay (two hearts) of the level with every kind of enemy, obstacle and pickup in it.</summary>
    static void Run()
    {
        LevelTests.Run(true, () =>
        {
            foreach (var (name, type) in Animals) Foe(name, type);
            foreach (var (name, type) in Obstacles) Foe(name, type);
            Foe("Pig2", typeof(Pig), 5);
            Foe("Rock2", typeof(Rock), 5);
            // This second Box carries Enemy and hangs under "piece". The second test reaches it
            // through piece rather than by name.
            Foe("Box", typeof(Enemy), 7).transform.parent = Level.Make("piece").transform;
            Foe("walker", typeof(MoveEnemy)).GetComponent<MoveEnemy>().move = new Vector2(-2, 0);
            Level.Make("eatCake", "Cake", null, 2, 2, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Cake)).GetComponent<CircleCollider2D>().isTrigger = true;
        });
    }

    static bool Playing(string sound) { return GameObject.Find(sound).GetComponent<AudioSource>().isPlaying; }

    [Fact]
    public void EnemiesAndPickups()
    {
        Run();
        float walkerX = GameObject.Find("walker").transform.position.x;
        Assert.Null(GameObject.Find("Coin(Clone)"));
        // Each lance hit must set die, disable the trigger collider and push the body to the right
        // with positive x velocity.
        foreach (var (name, _) in Animals)
        {
            GameObject foe = GameObject.Find(name);
            Level.Contact(LevelTests.LanceHit, foe.GetComponent<BoxCollider2D>());
            Assert.True(foe.GetComponent<Animator>().GetBool("die"), name);
            Assert.False(foe.GetComponent<BoxCollider2D>().enabled, name);
            Assert.True(foe.rigidbody2D.velocity.x > 0, name);
        }
        // The kills start a hit pause that is over after three frames.
        Assert.True(LevelTests.Game.hitPause);
        Assert.True(Playing("pigdies"));
        Assert.NotNull(GameObject.Find("BirdDies(Clone)"));
        Assert.NotNull(GameObject.Find("Coin(Clone)"));
        Engine.Frame();
        Engine.Frame();
        Engine.Frame();
        Assert.False(LevelTests.Game.IsPaused);

        foreach (var (name, _) in Obstacles)
        {
            GameObject obstacle = GameObject.Find(name);
            Level.Contact(LevelTests.LanceHit, obstacle.GetComponent<BoxCollider2D>());
            // Only the rocks stay active after a lance hit, and the rock keeps its solid collider
            // enabled. The other obstacles are deactivated.
            Assert.Equal(name.Contains("Rock"), obstacle.activeSelf);
        }
        Assert.True(GameObject.Find("Rock").GetComponent<PolygonCollider2D>().enabled);
        Assert.NotNull(GameObject.Find("HayHit(Clone)"));
        Assert.True(Playing("BoxHit"));

        // Two contacts with Pig2 take just one heart, 2 to 1.
        Assert.Equal(2, LevelTests.Hearts);
        Level.Contact(LevelTests.PlayerHit, Scene.Hit("Pig2"));
        Level.Contact(LevelTests.PlayerHit, Scene.Hit("Pig2"));
        Assert.Equal(1, LevelTests.Hearts);
        Assert.True(Playing("CharacterHit"));
        // The cake heals back to 2 hearts and is removed from the scene.
        Level.Contact(LevelTests.PlayerHit, GameObject.Find("eatCake").GetComponent<CircleCollider2D>());
        Assert.Equal(2, LevelTests.Hearts);
        Assert.NotNull(GameObject.Find("GainHealth(Clone)"));
        Assert.Null(GameObject.Find("eatCake"));
        // Rock2 also takes only one heart for two contacts, 2 to 1.
        Level.Contact(LevelTests.PlayerHit, Scene.Hit("Rock2"));
        Level.Contact(LevelTests.PlayerHit, Scene.Hit("Rock2"));
        Assert.Equal(1, LevelTests.Hearts);

        string coins = Scene.Text("coins");
        GameObject coin = GameObject.Find("Coin(Clone)");
        Level.Contact(LevelTests.PlayerHit, coin.GetComponent<CircleCollider2D>());
        // A coin adds 10 to the shown count and is deactivated rather than destroyed.
        Assert.Equal(int.Parse(coins) + 10, int.Parse(Scene.Text("coins")));
        Assert.False(coin.activeSelf);
        Engine.Run(0.5f);
        // The walker's move is (-2, 0), and half a second must carry it more than 0.5 units left.
        Assert.True(GameObject.Find("walker").transform.position.x < walkerX - 0.5f);

        // The Destroyer deactivates coins and whole ground pieces through their floor child, but
        // leaves Pig2 in place. Touching the player brings up the end screen and removes
        // PlayerObject.
        Collider2D destroyer = GameObject.Find("Destroyer").GetComponent<BoxCollider2D>();
        coin = GameObject.Find("Coin(Clone)");
        Level.Contact(destroyer, coin.GetComponent<CircleCollider2D>());
        Assert.False(coin.activeSelf);
        GameObject ground = GameObject.Find("Ground");
        Level.Contact(destroyer, ground.transform.FindChild("floor").GetComponent<BoxCollider2D>());
        Assert.False(ground.activeSelf);
        Level.Contact(destroyer, Scene.Hit("Pig2"));
        Assert.NotNull(GameObject.Find("Pig2"));
        Level.Contact(destroyer, LevelTests.PlayerHit);
        Assert.True(Scene.Trigger("EndScreen", "POPUP"));
        Assert.Null(GameObject.Find("PlayerObject"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PooledEnemiesResetWhenDisabled()
    {
        Run();
        // Orc comes from the level itself, and its local start is (4, -0.5).
        GameObject orc = GameObject.Find("Orc");
        foreach (GameObject foe in new[] { GameObject.Find("Pig"), GameObject.Find("EnemyPig"), orc })
        {
            // Each foe has moved off its start by now. After a kill, deactivating it must restore
            // its colliders, its mover, zero velocity, gravity scale 1, its start position and the
            // run flag.
            Vector3 start = foe == orc ? new Vector3(4, -0.5f, 0) : new Vector3(3, 0, 0);
            Assert.NotEqual(start, foe.transform.localPosition);
            Level.Contact(LevelTests.LanceHit, foe.GetComponent<BoxCollider2D>());
            foe.SetActive(false);
            Assert.True(foe.GetComponent<BoxCollider2D>().enabled);
            Assert.True(foe.GetComponent<PolygonCollider2D>().enabled);
            Assert.True(foe.GetComponent<SimpleTranslate>().enabled);
            Assert.Equal(Vector2.zero, foe.rigidbody2D.velocity);
            Assert.Equal(1f, foe.rigidbody2D.gravityScale);
            Assert.Equal(start, foe.transform.localPosition);
            Assert.True(foe.GetComponent<Animator>().GetBool("run"));
        }
        // A killed bird has gravity scale 1, and deactivating it returns the scale to 0.
        GameObject bird = GameObject.Find("Bird");
        Level.Contact(LevelTests.LanceHit, bird.GetComponent<BoxCollider2D>());
        Assert.Equal(1f, bird.rigidbody2D.gravityScale);
        bird.SetActive(false);
        Assert.Equal(0f, bird.rigidbody2D.gravityScale);
        Assert.True(bird.GetComponent<BoxCollider2D>().enabled);

        // A box or hay broken on one pass of its piece, or a rock that hit, hurts on the next.
        Health health = LevelTests.Player.GetComponent<Health>();
        // The Enemy-scripted box under piece is appended to the obstacles. On each pass the lance
        // hits, an obstacle still active touches the player, and CakeHit heals. The object is then
        // cycled off and on, so the next contact takes exactly 2 to 1 and CakeHit brings it back
        // to 2.
        foreach (GameObject obstacle in Obstacles.Select(o => GameObject.Find(o.name)).Append(GameObject.Find("piece").transform.FindChild("Box").gameObject))
        {
            Level.Contact(LevelTests.LanceHit, obstacle.GetComponent<BoxCollider2D>());
            if (obstacle.activeSelf) Level.Contact(LevelTests.PlayerHit, obstacle.GetComponent<BoxCollider2D>());
            health.CakeHit();
            obstacle.SetActive(false);
            obstacle.SetActive(true);
            Assert.True(obstacle.GetComponent<BoxCollider2D>().enabled && obstacle.GetComponent<PolygonCollider2D>().enabled, obstacle.name);
            Level.Contact(LevelTests.PlayerHit, obstacle.GetComponent<BoxCollider2D>());
            Assert.Equal(1, LevelTests.Hearts);
            health.CakeHit();
        }

        // Each copy of a ground piece has its own orcs.
        GameObject[] copies = LevelTests.Game.GetComponent<GroundSpawner>().prefabsByDifficulty[0].connect7[0];
        // Both copies come from connect7[0]. A lance hit on the first copy's Orc sets die there
        // only.
        Level.Contact(LevelTests.LanceHit, copies[0].transform.FindChild("Orc").GetComponent<BoxCollider2D>());
        Assert.True(copies[0].transform.FindChild("Orc").GetComponent<Animator>().GetBool("die"));
        Assert.False(copies[1].transform.FindChild("Orc").GetComponent<Animator>().GetBool("die"));

        // The reset orc is live again: its contact takes one heart, 2 to 1, and leaves gravity
        // scale 0.
        orc.SetActive(true);
        Level.Contact(LevelTests.PlayerHit, orc.GetComponent<BoxCollider2D>());
        Assert.Equal(0f, orc.rigidbody2D.gravityScale);
        Assert.Equal(1, LevelTests.Hearts);
    }
}
