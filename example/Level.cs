/*
 * Builds a playable level out of plain GameObjects and drives it from outside. Make is the single
 * constructor every builder uses. Play registers Managers and Build as the builders of the "start"
 * and "level" scenes, loads "start", runs one frame, then loads "level". Build lays out the hud
 * and camera, then the GameManager with its cake, coin and ground prefabs, and finally calls
 * Player. Art and sound slots get named blank objects from Blanks. Contact and Touch then feed
 * triggers and touches to the running scripts the way the engine would.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds a level scene's objects as the scene file would, with blank placeholders for art and sound:
/// the kept managers, the GameManager, the player, the hud, the camera and a ground piece with orcs.
/// </summary>
public static class Level
{
    /// <summary>
    /// Managers turns each name here into an entry of the same name, in this order: Sounds and
    /// Songs become sound and music clips, and Effects become particle prefabs.
    /// </summary>
    public static readonly string[] Sounds = { "orclaugh", "Attack", "CharacterHit", "orcspawn", "orcdie", "CoinCollected", "cake", "pigappears", "birdappears", "pigdies", "BoxHit", "HayHit", "MenuButton" };
    public static readonly string[] Songs = { "menu", "level" };
    public static readonly string[] Effects = { "smoke", "GainHealth", "CoinCollected", "EatCake", "BirdDies", "BoxHit", "HayHit" };

    /// <summary>
    /// The object is parented first and its local position is set after, so x and y are relative to
    /// the parent (an orc made with x 7 under a ground piece sits at local 7). Components are added
    /// in the order given, and z is always 0.
    /// </summary>
    public static GameObject Make(string name, string tag = "Untagged", GameObject parent = null, float x = 0, float y = 0, params Type[] components)
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Returns count fresh objects named after the type and their index; for example,
    /// Blanks&lt;Sprite&gt;(3) gives Sprite0, Sprite1 and Sprite2.
    /// </summary>
    static T[] Blanks<T>(int count) where T : UnityEngine.Object, new()
    {
        return Enumerable.Range(0, count).Select(i => new T { name = typeof(T).Name + i }).ToArray();
    }

    /// <summary>A blank prefab asset (out of the scene) with these components.</summary>
    public static GameObject Prefab(string name, string tag = "Untagged", params Type[] components)
    {
        // Make first builds the object in the scene, then Engine.Prefab takes it and all its
        // children out of the scene list, so Engine.Frame never runs its scripts and only copies
        // of it play.
        return Engine.Prefab(Make(name, tag, null, 0, 0, components));
    }

    /// <summary>The managers that the first scene creates and keeps: PlayerSave, AudioManager and EffectManager.</summary>
    public static void Managers()
    {
        Make("PlayerSave", "PlayerSave", null, 0, 0, typeof(PlayerSave));

        // The clip lists are read from the ClipList on the AudioManager object and replaced with
        // one entry per name, each holding a blank clip of that same name.
        ClipList clips = Make("AudioManager", "AudioManager", null, 0, 0, typeof(AudioManager)).GetComponent<ClipList>();
        clips.SoundClips = Sounds.Select(s => new ClipList.SoundClip { name = s, audioClip = new AudioClip { name = s } }).ToList();
        clips.MusicClips = Songs.Select(s => new ClipList.MusicClip { name = s, audioClip = new AudioClip { name = s, length = 60 } }).ToList();

        EffectList effects = Make("EffectManager", "Untagged", null, 0, 0, typeof(EffectManager)).GetComponent<EffectList>();
        // Each effect is its own out-of-scene prefab carrying only a ParticleSystem and named
        // after the effect.
        effects.Effects = Effects.Select(e => new EffectList.Effect { name = e, effect = Prefab(e, "Untagged", typeof(ParticleSystem)) }).ToList();
    }

    /// <summary>A ground piece 18.8 wide whose three edges connect on both sides, with orcs on it.</summary>
    static GameObject Ground(string name, int orcs)
    {
        // The piece's root carries SimpleTranslate, and all six edge flags below are set true.
        GameObject ground = Make(name, "Untagged", null, 0, 0, typeof(SimpleTranslate));
        GroundPrefabProperties edges = ground.AddComponent<GroundPrefabProperties>();
        edges.endsTop = edges.endsMid = edges.endsBot = edges.canConnectTop = edges.canConnectMid = edges.canConnectBot = true;
        // The floor child is the only Ground-tagged part: an 18.8 by 2 box, 2 units below the
        // piece's root.
        Make("floor", "Ground", ground, 0, -2, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(18.8f, 2);
        for (int i = 0; i < orcs; i++)
        {
            // The first orc is "Orc" and later ones are "Orc1", "Orc2" and so on, placed 3 apart
            // from x 4 (4, then 7, for two orcs); Program looks them up by these names.
            GameObject orc = Make(i == 0 ? "Orc" : "Orc" + i, "Enemy", ground, 4 + 3 * i, -0.5f, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(SimpleTranslate));
            orc.AddComponent<BoxCollider2D>().isTrigger = true;
            orc.AddComponent<PolygonCollider2D>();
            orc.AddComponent<WalkingOrc>();
            orc.GetComponent<SimpleTranslate>().speedFactor = 0.3f;
        }
        return ground;
    }

    /// <summary>Starts the game as a player does: the first scene creates the kept managers, then the level loads.</summary>
    public static void Play()
    {
        // LoadLevel("start") runs outside a frame here, so Engine.Load builds it at once.
        // Engine.Frame then lets the start scene's Start methods run before "level" is loaded in
        // the same way.
        Engine.Scenes["start"] = Managers;
        Engine.Scenes["level"] = Build;
        Application.LoadLevel("start");
        Engine.Frame();
        Application.LoadLevel("level");
    }

    /// <summary>The level scene.</summary>
    public static void Build()
    {
        // Because Engine.Build runs this builder, Awake and OnEnable of every script made here
        // wait until it returns, so the fields wired below are set before any of them run.
        GameObject camera = Make("Main Camera", "MainCamera", null, 0, 0, typeof(Camera), typeof(Animator));
        camera.transform.position = new Vector3(0, 0, -10);
        Make("pausefade", "Untagged", null, 0, 0, typeof(SpriteRenderer));
        Make("princess", "Princess", null, -7, 0, typeof(SpriteRenderer), typeof(Animator));
        Make("endscore", "endscore", null, 0, 1, typeof(TextMesh));
        Make("EndScreen", "Untagged", null, 0, 0, typeof(Animator));
        Make("distance", "TravelScore", null, -6, 4, typeof(TextMesh), typeof(menuCoins));
        Make("coins", "CoinScore", null, 6, 4, typeof(TextMesh), typeof(menuCoins));
        // The Hearts script draws through its own SpriteRenderer and gets two blank sprites to
        // switch between.
        Hearts hearts = Make("heart1", "Untagged", null, -7, 4, typeof(SpriteRenderer), typeof(Hearts)).GetComponent<Hearts>();
        hearts.heart1 = hearts.GetComponent<SpriteRenderer>();
        hearts.hearts = Blanks<Sprite>(2);
        Make("PauseButton", "Untagged", null, 7, 4, typeof(SpriteRenderer), typeof(PauseButton));
        Make("EscapeButton", "Untagged", null, 0, -1, typeof(SpriteRenderer), typeof(PauseEscapeButton));
        Make("Countdown", "Untagged", null, 0, 0, typeof(SpriteRenderer), typeof(Countdown)).GetComponent<Countdown>().sprites = Blanks<Sprite>(3);

        GameObject manager = Make("GameManager", "GameManager", null, 0, 0, typeof(Game), typeof(CakeSpawner), typeof(EnemyCoins), typeof(GroundSpawner));
        Game game = manager.GetComponent<Game>();
        game.speed = -5;
        // The lookup must come after EndScreen is made above; moving it earlier would find
        // nothing.
        game.endscreen = GameObject.Find("EndScreen").GetComponent<Animator>();
        game.countdownSprites = Blanks<Sprite>(3);
        // The cake and coin prefabs use trigger circles so that contacts with them arrive as
        // OnTriggerEnter2D messages.
        GameObject cake = Prefab("Cake", "Cake", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Cake));
        cake.GetComponent<CircleCollider2D>().isTrigger = true;
        manager.GetComponent<CakeSpawner>().cakePrefab = cake;
        GameObject coin = Prefab("Coin", "Coin", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Coin));
        coin.GetComponent<CircleCollider2D>().isTrigger = true;
        manager.GetComponent<EnemyCoins>().coinPrefab = coin;
        GroundSpawner spawner = manager.GetComponent<GroundSpawner>();
        // Each difficulty gets a one-piece list; the easy piece has one orc and the normal and
        // hard pieces two each.
        spawner.groundPrefabsEasy = new[] { Engine.Prefab(Ground("GroundEasy", 1)) };
        spawner.groundPrefabsNormal = new[] { Engine.Prefab(Ground("GroundNormal", 2)) };
        spawner.groundPrefabsHard = new[] { Engine.Prefab(Ground("GroundHard", 2)) };
        // This starting piece stays in the scene and is handed to the spawner as the last piece
        // spawned.
        spawner.lastSpawnedGround = Ground("Ground", 2);

        Player();
        // The Destroyer sits at x -12, left of the player at -4, with a trigger box.
        Make("Destroyer", "Untagged", null, -12, 0, typeof(Destroyer)).AddComponent<BoxCollider2D>().isTrigger = true;
    }

    /// <summary>PlayerObject &gt; Player &gt; dude, horse, hand, ray, smoke and the lance.</summary>
    static void Player()
    {
        // The root is placed at (-4, -0.5), and every part below is set relative to the Player
        // child.
        GameObject root = Make("PlayerObject", "Untagged", null, -4, -0.5f, typeof(Animator));
        GameObject player = Make("Player", "Player", root, 0, 0, typeof(Animator), typeof(Rigidbody2D), typeof(PlayerControl), typeof(Health));
        player.AddComponent<BoxCollider2D>().isTrigger = true;
        // The same 19 blank controllers serve both the dude and the horse slots.
        RuntimeAnimatorController[] looks = Blanks<RuntimeAnimatorController>(19);
        GameObject dude = Make("dude", "Untagged", player, 0, 0.3f, typeof(SpriteRenderer), typeof(Animator), typeof(IngameCustomization));
        dude.GetComponent<IngameCustomization>().dudeAnimators = looks;
        GameObject horse = Make("horse", "Untagged", player, 0, -0.2f, typeof(SpriteRenderer), typeof(Animator), typeof(IngameCustomization));
        horse.GetComponent<IngameCustomization>().horseAnimators = looks;
        GameObject hand = Make("hand", "Untagged", player, 0.2f, 0.2f, typeof(SpriteRenderer));
        GameObject ray = Make("ray", "Untagged", player, 0, -0.55f);
        GameObject smoke = Make("smoke", "Untagged", player, -0.5f, -0.5f);
        GameObject lance = Make("Lance1", "Lance", player, 0.8f, 0.2f, typeof(SpriteRenderer), typeof(Animator), typeof(IngameCustomization), typeof(Lance));
        lance.AddComponent<BoxCollider2D>().isTrigger = true;
        lance.GetComponent<IngameCustomization>().lanceSprites = Blanks<Sprite>(19);
        // The dash particles are a child of the lance, so they follow it.
        lance.GetComponent<Lance>().PS = Make("dashParticles", "Untagged", lance, 0, 0, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

        // PlayerControl reaches the lance, ray and smoke through these fields; ray and smoke are
        // bare transforms with no components.
        PlayerControl control = player.GetComponent<PlayerControl>();
        control.lance = lance.GetComponent<Lance>();
        control.ray = ray.transform;
        control.smoke = smoke;
        control.jumpSpeed = 500;
        control.dropSpeed = new Vector2(0, -300);
        // Health gets the four sprite renderers of the rider's parts; ray and smoke have none to
        // give.
        Health health = player.GetComponent<Health>();
        health.Lance = lance.GetComponent<SpriteRenderer>();
        health.Hand = hand.GetComponent<SpriteRenderer>();
        health.Horse = horse.GetComponent<SpriteRenderer>();
        health.Dude = dude.GetComponent<SpriteRenderer>();
    }

    /// <summary>Delivers a contact as the physics would: OnTriggerEnter2D on both objects.</summary>
    public static void Contact(Collider2D a, Collider2D b)
    {
        // The message goes both ways, each object receiving the other's collider.
        // DontRequireReceiver lets an object with no handler take it silently.
        a.gameObject.SendMessage("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
        b.gameObject.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>One touch for the next frame, then that frame.</summary>
    public static void Touch(TouchPhase phase, float deltaY = 0, int finger = 0)
    {
        // Engine.Frame clears the touches at its end, so this touch lasts exactly one frame;
        // deltaY moves it vertically only.
        Engine.Touches(new UnityEngine.Touch { fingerId = finger, phase = phase, deltaPosition = new Vector2(0, deltaY) });
        Engine.Frame();
    }
}
