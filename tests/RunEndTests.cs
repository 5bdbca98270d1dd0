/*
 * Plays runs of the level built by LevelTests.Run and checks losing hearts, game over, pausing,
 * leaving and replaying. Hits are simulated with Level.Contact on LevelTests.PlayerHit or
 * LevelTests.LanceHit, and time passes through Engine.Run. The assertions tie Run() to one heart
 * with the princess present, and Run(true) to two hearts without her. The optional builder adds
 * extra buttons to the level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunEndTests
{

    [Fact]
    public void HealthAndGameOver()
    {
        LevelTests.Run();
        Assert.Equal(1, LevelTests.Hearts);
        Assert.NotNull(GameObject.Find("princess"));

        // Run(true) starts with two hearts, so one orc hit can be survived.
        LevelTests.Run(true);
        Assert.Equal(2, LevelTests.Hearts);
        Assert.Null(GameObject.Find("princess"));
        SpriteRenderer dude = GameObject.Find("dude").GetComponent<SpriteRenderer>();
        // An orc hit costs a heart and hides the player sprite. heart1 is hidden by 0.15 s, and
        // both are shown again by 1.45 s.
        Level.Contact(LevelTests.PlayerHit, Scene.Hit("Orc"));
        Assert.Equal(1, LevelTests.Hearts);
        Assert.False(dude.enabled);
        Engine.Run(0.15f);
        Assert.False(GameObject.Find("heart1").GetComponent<SpriteRenderer>().enabled);
        Engine.Run(1.3f);
        Assert.True(dude.enabled);
        Assert.True(GameObject.Find("heart1").GetComponent<SpriteRenderer>().enabled);
        Assert.NotNull(GameObject.Find("PlayerObject"));

        // The lance hit and the coin pickup come before the fatal hit, so the run ends with one
        // coin collected.
        Level.Contact(LevelTests.LanceHit, GameObject.Find("Orc").GetComponent<PolygonCollider2D>());
        Level.Contact(LevelTests.PlayerHit, GameObject.Find("Coin(Clone)").GetComponent<CircleCollider2D>());
        string distance = Scene.Text("distance").TrimEnd('m');
        // With one heart left, this hit ends the run. The end score equals the distance, the
        // player is removed, speed drops to 0, and the distance and 10 coins are saved.
        Level.Contact(LevelTests.PlayerHit, Scene.Hit("Orc1"));
        Assert.Equal(distance, Scene.Text("endscore"));
        Assert.True(Scene.Trigger("EndScreen", "POPUP"));
        Assert.Null(GameObject.Find("PlayerObject"));
        Assert.Equal(0f, LevelTests.Game.speed);
        Assert.Equal(int.Parse(distance), Scene.Saved().levelList[0].highScores[0]);
        Assert.Equal(10, Scene.Saved().coins);
        // Five more seconds leave speed and distance unchanged, so nothing keeps moving after game
        // over.
        Engine.Run(5f);
        Assert.Equal(0f, LevelTests.Game.speed);
        Assert.Equal(distance, Scene.Text("distance").TrimEnd('m'));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PauseAndLeaveARun()
    {
        LevelTests.Run();
        Game game = LevelTests.Game;
        GameObject ground = GameObject.Find("Ground");
        // A drag of 20 gives an upward velocity of 10.
        Level.Touch(TouchPhase.Moved, 20);
        Assert.Equal(10f, LevelTests.Player.rigidbody2D.velocity.y);
        // Escape pauses the run: velocity is zeroed, the fade appears and control is disabled.
        // Ground and distance stay fixed for a second.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(game.IsPaused);
        Assert.Equal(Vector2.zero, LevelTests.Player.rigidbody2D.velocity);
        Assert.NotNull(GameObject.Find("pausefade"));
        Assert.False(LevelTests.Player.GetComponent<PlayerControl>().enabled);
        float x = ground.transform.position.x, distance = LevelTests.Distance;
        Engine.Run(1f);
        Assert.Equal(x, ground.transform.position.x);
        Assert.Equal(distance, LevelTests.Distance);

        // The pause button resumes after a delay between 2.5 and 3.1 s. The fade and the button
        // are then gone, and the ground has moved left.
        Scene.Tap("PauseButton");
        Engine.Run(2.5f);
        Assert.True(game.IsPaused);
        Engine.Run(0.6f);
        Assert.False(game.IsPaused);
        Assert.Null(GameObject.Find("pausefade"));
        Assert.Null(GameObject.Find("PauseButton"));
        Assert.True(LevelTests.Player.GetComponent<PlayerControl>().enabled);
        Assert.True(ground.transform.position.x < x);
        Assert.Equal(Vector2.zero, LevelTests.Player.rigidbody2D.velocity);

        Level.Contact(LevelTests.LanceHit, GameObject.Find("Orc").GetComponent<PolygonCollider2D>());
        Level.Contact(LevelTests.PlayerHit, GameObject.Find("Coin(Clone)").GetComponent<CircleCollider2D>());
        // A first Escape pauses and a second leaves to level selection. The distance is saved as
        // the top score, the next score stays 0, and 10 coins are saved.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(game.IsPaused);
        int score = (int)LevelTests.Distance;
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("levelSelection", Application.loadedLevelName);
        Assert.Equal(new[] { score, 0 }, Scene.Saved().levelList[0].highScores.Take(2));
        Assert.Equal(10, Scene.Saved().coins);

        // An HWBack with quit set is added. After a pause, Escape still goes to level selection
        // and never requests quit.
        LevelTests.Run(false, () => Scene.Make<HWBack>("back").quit = true);
        GameObject.Find("GameManager").SendMessage("OnApplicationPause", true);
        Assert.True(LevelTests.Game.IsPaused);
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.False(Engine.QuitRequested);
        Assert.Equal("levelSelection", Application.loadedLevelName);

        LevelTests.Run();
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        score = (int)LevelTests.Distance;
        // From pause, the EscapeButton also leaves the run and saves the score.
        Scene.Tap("EscapeButton");
        Engine.Frame();
        Assert.Equal("levelSelection", Application.loadedLevelName);
        Assert.Equal(score, Scene.Saved().levelList[0].highScores[0]);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ReplayAndContinue()
    {
        LevelTests.Run(false, () =>
        {
            Level.Make("Replay", "Untagged", null, 0, 0, typeof(SpriteRenderer), typeof(PlayButton)).GetComponent<PlayButton>().LoadedLevel = true;
            Level.Make("Next", "Untagged", null, 0, 0, typeof(SpriteRenderer), typeof(PlayButton)).GetComponent<PlayButton>().LevelName = "levelSelection";
            tutorialPlay play = Level.Make("Continue", "Untagged", null, 0, 0, typeof(SpriteRenderer), typeof(tutorialPlay)).GetComponent<tutorialPlay>();
            play.LevelName = "story";
            play.loadingScreen = Level.Make("Loading");
            play.loadingScreen.SetActive(false);
        });
        // Replay is tapped after an orc hit. Two frames pass before the reloaded level shows a
        // player and two hearts.
        Level.Contact(LevelTests.PlayerHit, Scene.Hit("Orc"));
        Scene.Tap("Replay");
        Engine.Frame();
        Engine.Frame();
        Assert.Equal("level", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("PlayerObject"));
        Assert.Equal(2, LevelTests.Hearts);

        Scene.Tap("Next");
        Engine.Frame();
        Assert.Equal("levelSelection", Application.loadedLevelName);

        Application.LoadLevel("level");
        Engine.Frame();
        // Continue shows the loading screen at once and loads "story" between 0.9 and 1.1 s later.
        Scene.Tap("Continue");
        Assert.NotNull(GameObject.Find("Loading"));
        Engine.Run(0.9f);
        Assert.Equal("level", Application.loadedLevelName);
        Engine.Run(0.2f);
        Assert.Equal("story", Application.loadedLevelName);
        Assert.Empty(Engine.Errors);
    }
}
