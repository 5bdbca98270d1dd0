/*
 * Drives the menu scenes through a simulated engine and checks what each input leaves behind: the
 * loaded scene name, object positions, animator triggers, saved data and recorded errors. Each
 * test starts with Host.Fresh and an empty "UI" scene, then builds a scene with MainMenu,
 * LevelSelection or an inline Host.Load builder before tapping, touching, pressing keys and
 * stepping time. MainMenu steps one frame itself, while LevelSelection leaves all stepping to the
 * caller. LevelSelection also stores its loading screen in the static loading field, so a test can
 * inspect that object after another scene has loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Rebuilds the "UI" scene and steps one frame, so each call returns the test to a fresh main
    /// menu even after a tap has loaded another scene.
    /// </summary>
    static void MainMenu()
    {
        Host.Load("UI", () =>
        {
            Level.Make("Main Camera", "MainCamera", null, 0, 0, typeof(Camera), typeof(MenuUi));
            // The lance starts at y -3. The settings checks expect it above 0.4 when raised and
            // back between -3.2 and -3 when lowered.
            Scene.Make<UiLance>("SettingsLance", null, 0, -3);
            foreach (string button in new[] { "BtnPlay", "BtnCustomise", "BtnCredits", "BtnSettings" })
                Scene.Make<UiButton>(button).animator = Scene.Make<Animator>(button + "Look");
            Scene.Make<MusicButton>("BtnMusic").animator = Scene.Make<Animator>("BtnMusicLook");
            Scene.Make<Quit>("Quit");
        });
        Engine.Frame();
    }

    [Fact]
    public void MainMenuButtons()
    {
        Host.Fresh();
        Scene.Open("UI", () => { });
        // Each pair is a button and the scene its tap must load. The menu is rebuilt on every pass
        // because the previous tap left it.
        foreach (var (button, scene) in new[] { ("BtnPlay", "levelSelection"), ("BtnCustomise", "customize"), ("BtnCredits", "credits") })
        {
            MainMenu();
            Scene.Tap(button);
            // The scene change is only checked after a frame has run.
            Engine.Frame();
            Assert.Equal(scene, Application.loadedLevelName);
        }

        MainMenu();
        Scene.Tap("BtnSettings");
        Assert.True(Scene.Trigger("BtnSettingsLook", "Pressed"));
        // Worked sequence: one tap raises the lance above 0.4 within 0.5 s. Two more taps 0.1 s
        // apart still leave it raised after 1 s. A fourth tap and 0.6 s bring it back near its
        // start of -3.
        Engine.Run(0.5f);
        Assert.True(GameObject.Find("SettingsLance").transform.position.y > 0.4f);
        Scene.Tap("BtnSettings");
        Engine.Run(0.1f);
        Scene.Tap("BtnSettings");
        Engine.Run(1f);
        Assert.True(GameObject.Find("SettingsLance").transform.position.y > 0.4f);
        Scene.Tap("BtnSettings");
        Engine.Run(0.6f);
        Assert.InRange(GameObject.Find("SettingsLance").transform.position.y, -3.2f, -3f);

        // Unmuted, the music look already shows "Released". One tap mutes and sets the master
        // volume to 0.
        Assert.True(Scene.Trigger("BtnMusicLook", "Released"));
        Scene.Tap("BtnMusic");
        Assert.True(AudioManager.GetMute());
        Assert.Equal(0f, AudioManager._MasterVolume);
        // Rebuilding the menu while muted shows "Pressed" instead, so the look follows the stored
        // mute state. A second tap restores volume 1.
        MainMenu();
        Assert.True(Scene.Trigger("BtnMusicLook", "Pressed"));
        Assert.False(Scene.Trigger("BtnMusicLook", "Released"));
        Scene.Tap("BtnMusic");
        Assert.False(AudioManager.GetMute());
        Assert.Equal(1f, AudioManager._MasterVolume);

        Assert.False(Engine.QuitRequested);
        // Escape on the main menu requests quit only once the next frame has run.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Engine.QuitRequested);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Set by each LevelSelection call and kept static, so the test can still reach the loading
    /// screen after Play has loaded another scene.
    /// </summary>
    static GameObject loading;

    /// <summary>Levels 0 to 3 three units apart on the strip "new", costing 100 a level.</summary>
    static void LevelSelection()
    {
        Host.Load("levelSelection", () =>
        {
            Level.Make("Main Camera", "MainCamera", null, 0, 0, typeof(Camera));
            // Highscores sits below the strip. Tests read its collider's enabled flag and its
            // renderer tint as the selected level changes.
            Level.Make("Highscores", "Untagged", null, 0, -3, typeof(SpriteRenderer), typeof(CircleCollider2D));
            loading = Scene.Make<LoadingScreen>("Loading").gameObject;
            // Coin display tagged CoinScore. After a purchase its text shows the remaining coins.
            Level.Make("coins", "CoinScore", null, 0, 4, typeof(TextMesh), typeof(menuCoins));
            newScroll strip = Scene.Make<newScroll>("new");
            strip.costTxt = Scene.Make<TextMesh>("cost");
            strip.popup = Scene.Make<Animator>("popup");
            strip.Levels = new System.Collections.Generic.List<GameObject>();
            strip.Sparkles = new System.Collections.Generic.List<GameObject>();
            for (int i = 0; i < 4; i++)
            {
                // Level i is a child of the strip at x = 2 + 3i, giving 2, 5, 8 and 11. Selecting
                // a level scrolls the strip until that level sits near x 0.
                GameObject level = Level.Make(i.ToString(), "Untagged", strip.gameObject, 2 + 3 * i, 0, typeof(SpriteRenderer), typeof(NewLevelInfo));
                level.GetComponent<NewLevelInfo>().LevelName = "level";
                level.GetComponent<NewLevelInfo>().Cost = 100 * i;
                // Lock is created first and so becomes child 0, which the tests read for the lock
                // state. The sparkle is child 1.
                Level.Make("Lock", "Untagged", level);
                strip.Levels.Add(level);
                strip.Sparkles.Add(Level.Make("Unlock Level Sparkle", "Untagged", level));
            }
            // The three tap buttons share the strip and differ only in direction.
            foreach (var (name, dir) in new[] { ("Left", tapToSelect.direction.left), ("Right", tapToSelect.direction.right), ("Select", tapToSelect.direction.select) })
            {
                tapToSelect tap = Scene.Make<tapToSelect>(name);
                tap.NS = strip;
                tap.dir = dir;
            }
            Level.Make("Play", "Untagged", null, 0, 0, typeof(SpriteRenderer), typeof(LevelSelectButton));
            levelSelectionBackButton back = Level.Make("Back", "Untagged", null, 0, 0, typeof(SpriteRenderer), typeof(levelSelectionBackButton)).GetComponent<levelSelectionBackButton>();
            // Back, Yes and No all hold the same strip and popup animator, so each of them can
            // close the unlock popup.
            back.SI = strip;
            back.POPUP = strip.popup;
            unlockYesButton yes = Level.Make("Yes", "Untagged", null, 0, 0, typeof(SpriteRenderer), typeof(unlockYesButton)).GetComponent<unlockYesButton>();
            yes.sinput = strip;
            yes.anim = strip.popup;
            unlockNoButton no = Level.Make("No", "Untagged", null, 0, 0, typeof(SpriteRenderer), typeof(unlockNoButton)).GetComponent<unlockNoButton>();
            no.SI = strip;
            no.anim = strip.popup;
        });
    }

    /// <summary>
    /// Both helpers look objects up by name on every call because the scene may have been rebuilt
    /// since the last lookup.
    /// </summary>
    static newScroll Strip() { return GameObject.Find("new").GetComponent<newScroll>(); }
    static float X(string level) { return GameObject.Find(level).transform.position.x; }

    [Fact]
    public void LevelSelectionSteps()
    {
        Host.Fresh();
        Scene.Open("UI", () => { });
        // Level 2 is unlocked and saved as the last level, so with StaticVariables.level at -1 the
        // strip opens on level 2.
        PlayerSave.LockLevel(2, false);
        PlayerSave.SetLastLevel(2);
        StaticVariables.level = -1;
        Screen.height = 2880;
        LevelSelection();
        Engine.Run(3f);
        Assert.Equal(2, Strip().selected);
        // The selected unlocked level is centred, scaled above 1.4, shows no lock and enables the
        // Highscores collider. Level 3 is still locked.
        Assert.InRange(X("2"), -0.05f, 0.05f);
        Assert.True(GameObject.Find("2").transform.localScale.x > 1.4f);
        Assert.True(GameObject.Find("Highscores").GetComponent<CircleCollider2D>().enabled);
        Assert.False(GameObject.Find("2").transform.GetChild(0).gameObject.activeSelf);
        Assert.True(GameObject.Find("3").transform.GetChild(0).gameObject.activeSelf);
        // A drag of 1 unit is too small to change level. The drag of 20 below moves to level 3 and
        // saves it as the last level.
        Engine.Touches(new Touch { fingerId = 0, phase = TouchPhase.Moved, deltaPosition = new Vector2(-1, 0) });
        Engine.Run(3f);
        Assert.Equal(2, Strip().selected);

        Engine.Touches(new Touch { fingerId = 0, phase = TouchPhase.Moved, deltaPosition = new Vector2(-20, 0) });
        Engine.Run(3f);
        Assert.Equal(3, Strip().selected);
        Assert.Equal(3, PlayerSave.GetLastLevelIndex());
        // With locked level 3 selected, the Highscores collider is disabled and the sprite is
        // tinted half grey.
        Assert.False(GameObject.Find("Highscores").GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f).ToString(), GameObject.Find("Highscores").GetComponent<SpriteRenderer>().color.ToString());

        Scene.Tap("Left");
        Engine.Run(3f);
        Assert.Equal(2, Strip().selected);
        Assert.InRange(X("2"), -0.05f, 0.05f);
        Scene.Tap("Right");
        Engine.Run(3f);
        Assert.Equal(3, Strip().selected);
        // Three Lefts from level 3 reach level 0, and a fourth Left stays there, so selection
        // stops at the first level.
        for (int i = 0; i < 3; i++)
        {
            Scene.Tap("Left");
            Engine.Run(3f);
        }
        Assert.Equal(0, Strip().selected);
        Scene.Tap("Left");
        Engine.Run(2f);
        Assert.Equal(0, Strip().selected);
        Assert.False(GameObject.Find("Highscores").GetComponent<CircleCollider2D>().enabled);

        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("UI", Application.loadedLevelName);

        // The rebuilt strip opens on level 0, the last level selected before leaving.
        LevelSelection();
        Engine.Run(3f);
        Assert.Equal(0, Strip().selected);
        Scene.Tap("Play");
        // Play shows the loading screen at once. After a frame, "level" is loaded with index 0,
        // and the loading object is not destroyed but is inactive.
        Assert.True(loading.activeSelf);
        Engine.Frame();
        Assert.Equal("level", Application.loadedLevelName);
        Assert.Equal(0, StaticVariables.currentLevelIndex);
        Assert.True(loading);
        Assert.False(loading.activeSelf);

        // The credits scene holds only an escape button that points back to "UI".
        Host.Load("credits", () => Scene.Make<escapeButton>("escape").levelName = "UI");
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("UI", Application.loadedLevelName);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BuyingALevel()
    {
        Host.Fresh();
        Scene.Open("UI", () => { });
        // With 250 coins and StaticVariables.level at 3, the strip opens on locked level 3, priced
        // 100 × 3 = 300.
        PlayerSave.AddCoins(250);
        StaticVariables.level = 3;
        LevelSelection();
        Engine.Run(3f);
        Assert.Equal(3, Strip().selected);
        Assert.Equal(new[] { true, true, true, false }, Strip().Sparkles.ConvertAll(s => s.activeSelf));

        // Select on a locked level opens the popup with its cost. The cost shows in red because
        // 300 exceeds the 250 coins.
        Scene.Tap("Select");
        Assert.True(Strip().unlocking);
        Assert.Equal("300", Scene.Text("cost"));
        Assert.Equal(new Color(0.8f, 0.1f, 0f).ToString(), GameObject.Find("cost").GetComponent<TextMesh>().color.ToString());
        Assert.True(Scene.Trigger("popup", "POPUP"));
        // Yes with too few coins changes nothing: level 3 stays locked and the coins stay at 250.
        Scene.Tap("Yes");
        Assert.True(PlayerSave.GetLevelLock(3));
        Assert.Equal(250, PlayerSave.GetCoinAmount());
        Scene.Tap("No");
        Assert.False(Strip().unlocking);
        Assert.True(Scene.Trigger("popup", "POPDOWN"));
        // Back while the popup is open only closes it, and the scene stays "levelSelection".
        Scene.Tap("Select");
        Scene.Tap("Back");
        Assert.False(Strip().unlocking);
        Engine.Frame();
        Assert.Equal("levelSelection", Application.loadedLevelName);

        Scene.Tap("Left");
        Engine.Run(3f);
        // Level 2 costs 200, which is within 250, so its cost shows in green.
        Scene.Tap("Select");
        Assert.Equal("200", Scene.Text("cost"));
        Assert.Equal(new Color(0.25f, 0.5f, 0f).ToString(), GameObject.Find("cost").GetComponent<TextMesh>().color.ToString());
        // Escape also just closes the popup.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.False(Strip().unlocking);
        Assert.Equal("levelSelection", Application.loadedLevelName);

        // Buying level 2 leaves 250 − 200 = 50 coins and hides its lock. Both changes are written
        // to the saved file.
        Scene.Tap("Select");
        Scene.Tap("Yes");
        Assert.False(PlayerSave.GetLevelLock(2));
        Assert.False(GameObject.Find("2").transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("50", Scene.Text("coins"));
        Assert.Equal(new[] { true, false, false, false }, Strip().Sparkles.ConvertAll(s => s.activeSelf));
        PlayerSaveData saved = Scene.Saved();
        Assert.Equal(50, saved.coins);
        Assert.False(saved.levelList[2]._locked);
        // With no popup open, Back returns to "UI".
        Scene.Tap("Back");
        Engine.Frame();
        Assert.Equal("UI", Application.loadedLevelName);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HighScores()
    {
        Host.Fresh();
        Scene.Open("UI", () => { });
        // Six scores for level 1 are added in mixed order. The five text slots must show the top
        // five in descending order, so 10 is dropped.
        foreach (int score in new[] { 40, 90, 70, 10, 60, 80 }) PlayerSave.AddHighscore(1, score);
        StaticVariables.level = 1;
        Host.Load("highscores", () =>
        {
            for (int i = 1; i <= 5; i++) Scene.Make<TextMesh>("Score" + i);
            Scene.Make<Highscore>("Highscore");
        });
        Engine.Frame();
        Assert.Equal(new[] { "90", "80", "70", "60", "40" }, new[] { 1, 2, 3, 4, 5 }.Select(i => Scene.Text("Score" + i)));
    }
}
