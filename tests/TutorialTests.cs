/*
 * Builds a tutorial scene in code and drives it with simulated touches, contacts and elapsed time,
 * checking game state after each step. Tutorial creates every object the scene scripts look up,
 * and both facts call it first. The static properties then find those objects again by name.
 * TutorialSteps walks the checkpoints in order (jump, drop, lance, double), then the end trigger
 * and the saved progress. The second fact covers the cake, enemies, pausing and hearts. Both facts
 * finish by asserting that Engine.Errors is empty.
 */
using System;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Each property looks its object up by name on every access instead of caching it, so it
    /// follows the scene Tutorial last built. GameObject.Find yields null for a name that is absent
    /// or inactive.
    /// </summary>
    static GameObject Player { get { return GameObject.Find("Player"); } }
    static tutorial Game { get { return GameObject.Find("GameManager").GetComponent<tutorial>(); } }
    static tutorialinput Input { get { return Player.GetComponent<tutorialinput>(); } }
    static Collider2D PlayerHit { get { return Player.GetComponent<BoxCollider2D>(); } }
    static Collider2D LanceHit { get { return GameObject.Find("Lance1").GetComponent<BoxCollider2D>(); } }

    /// <summary>
    /// Creates a TutorialEvent object with the given mode and two icons named after it. The icons
    /// start inactive, so a Find for them succeeds only once the step shows them. The GameObject is
    /// returned so callers can set more fields, as the lance step does.
    /// </summary>
    static GameObject Checkpoint(string name, tutorialinput.TutorialMode mode)
    {
        TutorialEvent e = Level.Make(name, "Untagged", null, 5, 0, typeof(BoxCollider2D), typeof(TutorialEvent)).GetComponent<TutorialEvent>();
        e.tutorialMode = mode;
        e.icon = Level.Make(name + "Icon");
        e.icon2 = Level.Make(name + "Icon2");
        e.icon.SetActive(false);
        e.icon2.SetActive(false);
        return e.gameObject;
    }

    /// <summary>
    /// Builds an Enemy-tagged object with physics, animation and tutorialTranslate, then adds the
    /// behaviour script passed as a Type. This lets one helper serve pigs, birds and boxes.
    /// </summary>
    static GameObject Foe(string name, Type script)
    {
        GameObject foe = Level.Make(name, "Enemy", null, 3, 0, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(PolygonCollider2D), typeof(tutorialTranslate));
        // This trigger box sits beside the PolygonCollider2D, which keeps its default non-trigger
        // setting.
        foe.AddComponent<BoxCollider2D>().isTrigger = true;
        foe.AddComponent(script);
        return foe;
    }

    /// <summary>The tutorial scene: its manager, the rider, checkpoints for each move, enemies, a cake, the princess and the end.</summary>
    static void Tutorial()
    {
        Host.Fresh();
        // Names chosen here matter, because the facts and the static properties find objects by
        // them, for example Player, GameManager, Lance1, horse and dude.
        Scene.Open("newTutorial", () =>
        {
            Level.Make("Main Camera", "MainCamera", null, 0, 0, typeof(Camera), typeof(Animator)).transform.position = new Vector3(0, 0, -10);
            Level.Make("distance", "TravelScore", null, -6, 4, typeof(TextMesh), typeof(menuCoins));
            Level.Make("coins", "CoinScore", null, 6, 4, typeof(TextMesh), typeof(menuCoins));
            Hearts hearts = Level.Make("heart1", "Untagged", null, -7, 4, typeof(SpriteRenderer), typeof(Hearts)).GetComponent<Hearts>();
            hearts.heart1 = hearts.GetComponent<SpriteRenderer>();
            // The second fact reads back the sprite names one and two to see the heart display
            // change.
            hearts.hearts = new[] { new Sprite { name = "one" }, new Sprite { name = "two" } };
            tutorial game = Level.Make("GameManager", "GameManager", null, 0, 0, typeof(tutorial)).GetComponent<tutorial>();
            game.endscreen = Level.Make("EndScreen");
            // The floor is 100 units wide, tagged Ground and centred at x = 0. TutorialSteps moves
            // the rider to x = 1000, beyond it, to see grounded turn false.
            Level.Make("floor", "Ground", null, 0, -2, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(100, 2);

            // The rider hangs under PlayerObject at (-4, -0.5), and the facts relocate the rider
            // by moving this parent.
            GameObject root = Level.Make("PlayerObject", "Untagged", null, -4, -0.5f, typeof(Animator));
            GameObject player = Level.Make("Player", "Player", root, 0, 0, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(tutorialinput), typeof(tutorialHealth));
            player.AddComponent<BoxCollider2D>().isTrigger = true;
            tutorialinput input = player.GetComponent<tutorialinput>();
            input.dudeAnimator = Level.Make("dude", "Untagged", player, 0, 0.3f, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>();
            input.horseAnimator = Level.Make("horse", "Untagged", player, 0, -0.2f, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>();
            input.ray = Level.Make("ray", "Untagged", player, 0, -0.55f).transform;
            input.smoke = Level.Make("smoke", "Untagged", player, -0.5f, -0.5f);
            // With this setting, the facts expect a vertical velocity of 10 straight after a jump
            // swipe.
            input.jumpSpeed = 500;
            GameObject lance = Level.Make("Lance1", "Lance", player, 0.8f, 0.2f, typeof(SpriteRenderer), typeof(Animator), typeof(tutorialLance));
            lance.AddComponent<BoxCollider2D>().isTrigger = true;
            input.lance = lance.GetComponent<tutorialLance>();
            input.lance.PS = lance.AddComponent<ParticleSystem>();
            tutorialHealth health = player.GetComponent<tutorialHealth>();
            health.hearts = hearts;
            health.Lance = lance.GetComponent<SpriteRenderer>();
            health.Hand = Level.Make("hand", "Untagged", player, 0, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            // Find succeeds here because horse and dude are active children created just above,
            // and each name is used once in the scene.
            health.Horse = GameObject.Find("horse").GetComponent<SpriteRenderer>();
            health.Dude = GameObject.Find("dude").GetComponent<SpriteRenderer>();

            Checkpoint("JumpStep", tutorialinput.TutorialMode.Jump);
            Checkpoint("DropStep", tutorialinput.TutorialMode.Drop);
            // The lance step also gets AimLance, a target hit box at x = 4 and a third icon, all
            // hidden until the step starts.
            TutorialEvent aim = Checkpoint("LanceStep", tutorialinput.TutorialMode.Lance).GetComponent<TutorialEvent>();
            aim.AimLance = true;
            aim.LanceTargetHitBox = Level.Make("target", "Untagged", null, 4, 0, typeof(BoxCollider2D), typeof(tutorialLanceAimed));
            aim.LanceTargetHitBox.SetActive(false);
            aim.icon3 = Level.Make("LanceStepIcon3");
            aim.icon3.SetActive(false);
            Checkpoint("DoubleStep", tutorialinput.TutorialMode.Double);

            Foe("pig", typeof(tutorialPig));
            Foe("pig2", typeof(tutorialPig));
            Foe("bird", typeof(tutorialBird));
            Foe("bird2", typeof(tutorialBird));
            Foe("Box", typeof(tutorialBox));
            Foe("Box2", typeof(tutorialBox));
            // The cake's collider is a trigger; touching it changes the heart sprite in the second
            // fact.
            Level.Make("tutorialCake", "Cake", null, 2, 0, typeof(CircleCollider2D), typeof(tutorialCake)).GetComponent<CircleCollider2D>().isTrigger = true;
            Level.Make("End", "Untagged", null, 30, 0, typeof(BoxCollider2D), typeof(tutorialEnd));
            princessMove princess = Level.Make("princess", "Princess", null, 6, 0, typeof(SpriteRenderer), typeof(Animator), typeof(princessMove)).GetComponent<princessMove>();
            // The tip starts inactive. TutorialSteps expects it to be findable after the first
            // second and gone after the double-jump step.
            princess.TIP = Level.Make("tip");
            princess.TIP.SetActive(false);
            // This background is the one already in place. tutorialBG receives it as
            // lastBackground, and its prefab is built from bgTile, whose clones TutorialSteps
            // looks for near its end.
            GameObject first = Level.Make("bg", "Untagged", null, 0, 0, typeof(tutorialBGmove));
            first.GetComponent<tutorialBGmove>().speedFactor = 1;
            tutorialBG backgrounds = Scene.Make<tutorialBG>("backgrounds");
            backgrounds.lastBackground = first;
            backgrounds.prefab = Engine.Prefab(Level.Make("bgTile", "Untagged", null, 0, 0, typeof(tutorialBGmove)));
        });
        // Half a second of simulated time runs before a fact makes its first assertion.
        Engine.Run(0.5f);
    }

    /// <summary>
    /// A swipe is one Moved touch with vertical delta dy followed by an Ended touch. In the facts,
    /// positive dy jumps and negative dy drops.
    /// </summary>
    static void Swipe(float dy)
    {
        Level.Touch(TouchPhase.Moved, dy);
        Level.Touch(TouchPhase.Ended);
    }

    [Fact]
    public void TutorialSteps()
    {
        Tutorial();
        // The starting speed is -8, compared to one decimal place.
        Assert.Equal(-8f, Game.speed, 1);
        Engine.Run(0.5f);
        Assert.NotNull(GameObject.Find("tip"));
        Assert.False(GameObject.Find("EndScreen") != null);
        Assert.True(Input.grounded);

        // Touching JumpStep pauses the game, shows the first icon and disables the dude's
        // animator. The bg x is read half a second apart to show the background stays still while
        // paused.
        Level.Contact(PlayerHit, Scene.Hit("JumpStep"));
        Assert.Equal(tutorialinput.TutorialMode.Jump, Input.tutorialMode);
        Assert.True(Game.IsPaused);
        Assert.NotNull(GameObject.Find("JumpStepIcon"));
        Assert.False(GameObject.Find("dude").GetComponent<Animator>().enabled);
        float x = GameObject.Find("bg").transform.position.x;
        Engine.Run(0.5f);
        Assert.Equal(x, GameObject.Find("bg").transform.position.x);
        // A downward swipe leaves the jump step paused; only the upward one resumes play.
        Swipe(-20);
        Assert.True(Game.IsPaused);
        Swipe(20);
        Assert.False(Game.IsPaused);
        Assert.Equal(10f, Player.rigidbody2D.velocity.y);
        Assert.Null(GameObject.Find("JumpStepIcon2"));
        Engine.Run(1.1f);
        Assert.Null(GameObject.Find("JumpStepIcon"));
        // With the parent at x = 1000 and velocity cleared, grounded is false after 0.6 s. Moving
        // the parent back to -4 makes it true again.
        Player.transform.parent.position = new Vector3(1000, -0.5f, 0);
        Player.rigidbody2D.velocity = Vector2.zero;
        Engine.Run(0.6f);
        Assert.False(Input.grounded);
        Player.transform.parent.position = new Vector3(-4, -0.5f, 0);
        Player.rigidbody2D.velocity = Vector2.zero;
        Engine.Run(0.6f);
        Assert.True(Input.grounded);

        // After the drop step, a downward swipe makes PlayerPhysics ignore collisions with Ground,
        // and 0.3 s later they collide again.
        Level.Contact(PlayerHit, Scene.Hit("DropStep"));
        Engine.Run(0.3f);
        Swipe(-20);
        Assert.False(Game.IsPaused);
        Assert.True(Physics2D.GetIgnoreLayerCollision(LayerMask.NameToLayer("PlayerPhysics"), LayerMask.NameToLayer("Ground")));
        Engine.Run(0.3f);
        Assert.False(Physics2D.GetIgnoreLayerCollision(LayerMask.NameToLayer("PlayerPhysics"), LayerMask.NameToLayer("Ground")));

        Level.Contact(PlayerHit, Scene.Hit("LanceStep"));
        Assert.NotNull(GameObject.Find("LanceStepIcon3"));
        Engine.Run(0.3f);
        // In the lance step, a bare touch end keeps the game paused. Clicking the target removes
        // it; the next touch end then unpauses, starts a dash and sets the lance's thrust flag.
        Level.Touch(TouchPhase.Ended);
        Assert.True(Game.IsPaused);
        GameObject.Find("target").SendMessage("OnMouseDown");
        Assert.Null(GameObject.Find("target"));
        Level.Touch(TouchPhase.Ended);
        Assert.False(Game.IsPaused);
        Assert.True(Game.Dashing);
        Assert.True(GameObject.Find("Lance1").GetComponent<Animator>().GetBool("thrust"));
        Assert.Null(GameObject.Find("LanceStepIcon3"));

        Engine.Run(1f);
        // An upward swipe after DoubleStep gives a velocity y of 10. The rider is airborne 0.6 s
        // later, and one frame with velocity cleared shows grounded again.
        Level.Contact(PlayerHit, Scene.Hit("DoubleStep"));
        Engine.Run(0.3f);
        Swipe(20);
        Assert.False(Game.IsPaused);
        Assert.Equal(10f, Player.rigidbody2D.velocity.y);
        Engine.Run(0.6f);
        Assert.False(Input.grounded);
        Player.rigidbody2D.velocity = Vector2.zero;
        Engine.Frame();
        Assert.True(Input.grounded);

        // By this point the tip is hidden, the princess's TutorialThrowCake flag is set and at
        // least one background clone exists.
        Assert.Null(GameObject.Find("tip"));
        Assert.True(GameObject.Find("princess").GetComponent<Animator>().GetBool("TutorialThrowCake"));
        Assert.True(GameObject.Find("bgTile(Clone)") != null);

        // Touching End shows the end screen and sets speed to 0 and currentLevelIndex to 1. It
        // also saves data with tutorialPlayed set and level 1 unlocked.
        Level.Contact(PlayerHit, GameObject.Find("End").GetComponent<BoxCollider2D>());
        Assert.NotNull(GameObject.Find("EndScreen"));
        Assert.Equal(0f, Game.speed);
        Assert.Equal(1, StaticVariables.currentLevelIndex);
        PlayerSaveData saved = Scene.Saved();
        Assert.True(saved.tutorialPlayed);
        Assert.False(saved.levelList[1]._locked);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TutorialEnemiesActOnTheTutorialsManagerAndHealth()
    {
        Tutorial();
        Assert.Equal("one", GameObject.Find("heart1").GetComponent<SpriteRenderer>().sprite.name);
        // The cake changes the heart sprite from one to two and is removed.
        Level.Contact(PlayerHit, GameObject.Find("tutorialCake").GetComponent<CircleCollider2D>());
        Assert.Equal("two", GameObject.Find("heart1").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Null(GameObject.Find("tutorialCake"));

        // Lance contact sets the die flag on pig and bird, while the box is removed outright.
        foreach (string name in new[] { "pig", "bird" })
        {
            Level.Contact(LanceHit, Scene.Hit(name));
            Assert.True(GameObject.Find(name).GetComponent<Animator>().GetBool("die"), name);
        }
        Level.Contact(LanceHit, Scene.Hit("Box"));
        Assert.Null(GameObject.Find("Box"));

        // Pausing at JumpStep disables the remaining enemies' animators. After UnPause and one
        // frame, bird2's animator is enabled again.
        Level.Contact(PlayerHit, Scene.Hit("JumpStep"));
        Engine.Frame();
        Assert.False(GameObject.Find("pig2").GetComponent<Animator>().enabled);
        Assert.False(GameObject.Find("bird2").GetComponent<Animator>().enabled);
        Game.UnPause();
        Engine.Frame();
        Assert.True(GameObject.Find("bird2").GetComponent<Animator>().enabled);

        // Two contacts with pig2 set the heart sprite back to one without showing the end screen;
        // the bird2 contact after them shows it.
        Level.Contact(PlayerHit, Scene.Hit("pig2"));
        Level.Contact(PlayerHit, Scene.Hit("pig2"));
        Assert.Equal("one", GameObject.Find("heart1").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Null(GameObject.Find("EndScreen"));
        Level.Contact(PlayerHit, Scene.Hit("bird2"));
        Assert.NotNull(GameObject.Find("EndScreen"));
        Assert.Empty(Engine.Errors);
    }
}
