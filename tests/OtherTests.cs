/*
 * Checks three end-screen share buttons, the timed story sequence and several small components.
 * Each is placed in a scene built inline with Scene.Open and stepped with Engine.Frame or
 * Engine.Run. Most assertions rely on GameObject.Find returning only active objects, so a null
 * result means an object is still hidden.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class OtherTests
{
    [Fact]
    public void SharingAScore()
    {
        Host.Fresh();
        Scene.Open("end", () =>
        {
            Level.Make("distance", "TravelScore", null, 0, 0, typeof(TextMesh), typeof(menuCoins));
            Level.Make("facebook", "Untagged", null, 0, 0, typeof(SpriteRenderer), typeof(ShareFB));
            Scene.Make<ShareTwitter>("twitter");
            Scene.Make<ShareTest>("test");
        });
        Engine.Frame();
        // The shown score is 42 on level 2. The three taps must open one URL each, in tap order,
        // with both numbers encoded in the text.
        GameObject.Find("distance").GetComponent<menuCoins>().SetCoinAmount(42);
        StaticVariables.level = 2;
        Scene.Tap("facebook");
        Scene.Tap("twitter");
        Scene.Tap("test");
        Assert.Equal(3, Engine.OpenedUrls.Count);
        Assert.StartsWith("https://www.facebook.com/dialog/feed?app_id=", Engine.OpenedUrls[0]);
        Assert.Contains("&description=I%20Dashed%20to%2042m.%20Can%20you%20get%20further%20than%20me?", Engine.OpenedUrls[0]);
        Assert.StartsWith("http://twitter.com/share?text=I%20dashed%20to%2042%20meters%20on%20level%202%20in%20", Engine.OpenedUrls[1]);
        Assert.Contains("t%C3%B6%C3%B6tti", Engine.OpenedUrls[2]);
    }

    [Fact]
    public void Story()
    {
        Host.Fresh();
        Scene.Open("story", () =>
        {
            Story story = Scene.Make<Story>("story");
            story.loadingScreen = Level.Make("Loading");
            story.Ruudut = Enumerable.Range(0, 3).Select(i => Level.Make("panel" + i)).ToList();
            // The panels start inactive, so they become findable only when the story shows them.
            story.Ruudut.ForEach(p => p.SetActive(false));
            Scene.Make<ruutu1dashing>("princessPanel").story = story;
        });
        Engine.Frame();
        Assert.Null(GameObject.Find("Loading"));
        // The first panel appears after about 3 s: it is still hidden at 2.9 s and shown by 3.1 s.
        Engine.Run(2.9f);
        Assert.Null(GameObject.Find("panel0"));
        Engine.Run(0.2f);
        Assert.NotNull(GameObject.Find("panel0"));
        // A tap on the story shows the next panel, and the message sent to the princess panel
        // shows the last one.
        GameObject.Find("story").SendMessage("OnMouseDown");
        Assert.NotNull(GameObject.Find("panel1"));
        GameObject.Find("princessPanel").SendMessage("PrincessIlmesty");
        Assert.NotNull(GameObject.Find("panel2"));
        // About 3 s later the loading screen appears, and the scene switches to "newTutorial"
        // within a further second.
        Engine.Run(2.9f);
        Assert.Null(GameObject.Find("Loading"));
        Engine.Run(0.2f);
        Assert.NotNull(GameObject.Find("Loading"));
        Assert.Equal("story", Application.loadedLevelName);
        Engine.Run(1f);
        Assert.Equal("newTutorial", Application.loadedLevelName);

        // Escape during the story goes to level selection instead.
        Application.LoadLevel("story");
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("levelSelection", Application.loadedLevelName);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SmallParts()
    {
        Host.Fresh();
        Scene.Open("parts", () =>
        {
            Level.Make("memory", "Untagged", null, 0, 0, typeof(TextMesh), typeof(DebugText));
            Scene.Make<OrkkiPuhuu>("orc").puhekupla = Level.Make("bubble");
            Scene.Make<Tap>("tap").TapEffect = Scene.Make<Animator>("tapEffect");
            Level.Make("heart1");
            Level.Make("heart2");
            Scene.Make<UI>("ui");
        });
        Engine.Frame();
        // The debug text shows the system memory size.
        Assert.Equal(SystemInfo.systemMemorySize.ToString(), Scene.Text("memory"));

        // ElaPuhu leaves the bubble hidden, and the Puhu message shows it.
        GameObject.Find("orc").GetComponent<OrkkiPuhuu>().ElaPuhu();
        Assert.Null(GameObject.Find("bubble"));
        GameObject.Find("orc").SendMessage("Puhu");
        Assert.NotNull(GameObject.Find("bubble"));

        GameObject.Find("tap").SendMessage("TAP");
        Assert.True(Scene.Trigger("tapEffect", "TAP"));

        UI ui = GameObject.Find("ui").GetComponent<UI>();
        var states = new List<(bool, bool)>();
        // Each pair records the active flags of both hearts after one SetHearts call, with the
        // calls made in the order 0, 2, 1, 5.
        foreach (int hearts in new[] { 0, 2, 1, 5 })
        {
            ui.SetHearts(hearts);
            states.Add((ui.heart1.activeSelf, ui.heart2.activeSelf));
        }
        Assert.Equal(new[] { (false, false), (true, true), (true, false), (true, false) }, states);
        Assert.Empty(Engine.Errors);
    }
}
