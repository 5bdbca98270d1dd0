/*
 * Tests the customization screen and two older carousel screens by building their scenes in code
 * and driving them with taps, fake touches and SendMessage calls. Customize builds three item
 * strips for helmet, horse and lance, which share one unlock popup, one cost text, one Yes and No
 * pair and one tips object. Each test seeds PlayerSave before the build, so the strips start on
 * the saved choices and lock state. Assertions read the strip's selected index, the preview sprite
 * and tint, the lock children, button visibility, the popup triggers and the save file on disk.
 * One test then loads the level to see the chosen gear.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CustomizeTests
{
    /// <summary>
    /// These names key every per-strip object: its Unlock button, Sparkle, 300 button, and Left and
    /// Right arrows.
    /// </summary>
    static readonly string[] Strips = { "ArmorIcon", "HorseIcon", "LanceIcon" };

    /// <summary>Three strips of items 0 to 7, two units apart, costing 100 an index, each locked item with a Lock.</summary>
    static void Customize()
    {
        Host.Load("customize", () =>
        {
            // The coins text carries the CoinScore tag and is read after a purchase to check the
            // shown balance.
            Level.Make("Main Camera", "MainCamera", null, 0, 0, typeof(Camera));
            Level.Make("coins", "CoinScore", null, 0, 4, typeof(TextMesh), typeof(menuCoins));
            // All previews and all three strips share one array of eight sprites, item0 to item7.
            // A preview's sprite name therefore shows which index is selected.
            Sprite[] sprites = Enumerable.Range(0, 8).Select(i => new Sprite { name = "item" + i }).ToArray();
            foreach (string preview in new[] { "Lance", "Horse", "DashingHair" })
                Level.Make(preview, "Untagged", null, 0, 0, typeof(SpriteRenderer), typeof(LanceCustomization)).GetComponent<LanceCustomization>().sprites = sprites;
            LanceSelection look = Scene.Make<LanceSelection>("Preview");
            look.lanceSprites = look.horseSprites = look.helmetSprites = sprites;
            // The popup animator, cost text and Yes and No buttons are single objects that all
            // three strips' unlock buttons point at.
            Animator popup = Scene.Make<Animator>("UnlockScreen");
            TextMesh cost = Scene.Make<TextMesh>("cost");
            UnlockYesCustomize yes = Level.Make("Yes", "Untagged", null, 0, 0, typeof(SpriteRenderer), typeof(UnlockYesCustomize)).GetComponent<UnlockYesCustomize>();
            yes.anim = popup;
            yes.Cost = cost;
            Level.Make("No", "Untagged", null, 0, 0, typeof(SpriteRenderer), typeof(UnlockNoCustomize)).GetComponent<UnlockNoCustomize>().anim = popup;
            customize300 tips = Scene.Make<customize300>("Tips");
            // Tip windows start inactive, so a test can check that tapping a 300 button shows
            // them.
            GameObject Tip(string name)
            {
                GameObject tip = Level.Make(name, "Untagged", null, 0, 0, typeof(Animator), typeof(Customize300window), typeof(CustomizeTipWindow));
                tip.SetActive(false);
                return tip;
            }
            tips.Helmet = Tip("HelmetTip");
            tips.Horse = Tip("HorseTip");
            tips.Lance = Tip("LanceTip");
            CustomizeButtonEnabler enabler = Scene.Make<CustomizeButtonEnabler>("Enabler");
            enabler.buttons = new List<UnlockButton>();
            foreach (string strip in Strips)
            {
                UnlockButton unlock = Scene.Make<UnlockButton>(strip + "Unlock");
                unlock.UnlockScreen = popup;
                unlock.yesButton = yes;
                unlock.cost = cost;
                unlock.particle = Level.Make(strip + "Sparkle");
                unlock.Type = strip;
                enabler.buttons.Add(unlock);
                Button300 reward = Level.Make("300" + strip, "Untagged", null, 0, 0, typeof(SpriteRenderer), typeof(Button300)).GetComponent<Button300>();
                reward.threehundred = tips;
                // Maps each strip to the Type string of its 300 button: ArmorIcon becomes Helmet,
                // HorseIcon becomes Horse and LanceIcon becomes Lance.
                reward.Type = strip == "ArmorIcon" ? "Helmet" : strip == "HorseIcon" ? "Horse" : "Lance";
                // The formula y = 3 - 3 * index places ArmorIcon at 3, HorseIcon at 0 and
                // LanceIcon at -3.
                newCustomize items = Scene.Make<newCustomize>(strip, null, 0, 3 - 3 * System.Array.IndexOf(Strips, strip));
                for (int i = 0; i < 8; i++)
                {
                    // Item i sits 2*i units along its strip and costs 100*i. Item 3 therefore
                    // costs 300 and item 4 costs 400, which the cost-text checks expect.
                    Level.Make(i.ToString(), "Untagged", items.gameObject, 2 * i, 0, typeof(itemCost)).GetComponent<itemCost>().Cost = 100 * i;
                    // Lock must be each item's first child, because Locked reads GetChild(0).
                    Level.Make("Lock", "Untagged", items.transform.GetChild(i).gameObject);
                }
                items.UnlockButton = unlock.gameObject;
                items.LS = look;
                items.threehundred = tips;
                items.buttonthreehundred = reward.gameObject;
                items.UnlockScreen = popup;
                // Each strip gets tap targets named strip plus side, for example HorseIconRight,
                // which step its selection by one item.
                foreach (var (side, dir) in new[] { ("Left", TapToSelectCustomize.direction.left), ("Right", TapToSelectCustomize.direction.right) })
                {
                    TapToSelectCustomize tap = Scene.Make<TapToSelectCustomize>(strip + side);
                    tap.NC = items;
                    tap.dir = dir;
                }
            }
        });
        // One second lets the strips settle on their saved selection before any position is
        // checked.
        Engine.Run(1f);
    }

    static newCustomize Strip(string name) { return GameObject.Find(name).GetComponent<newCustomize>(); }
    static SpriteRenderer Preview(string name) { return GameObject.Find(name).GetComponent<SpriteRenderer>(); }
    /// <summary>
    /// GameObject.Find skips inactive objects, so this reports whether the named object is active.
    /// </summary>
    static bool Shown(string name) { return GameObject.Find(name) != null; }
    /// <summary>
    /// Returns true while the item's Lock child is active, meaning the item is still locked.
    /// </summary>
    static bool Locked(string strip, int item) { return GameObject.Find(strip).transform.GetChild(item).GetChild(0).gameObject.activeSelf; }

    [Fact]
    public void Customisation()
    {
        Host.Fresh();
        // The start scene's managers come up before any PlayerSave call.
        Scene.Open("UI", () => { });
        // Seeds the save: horses 1 and 2, lance 1 and helmet 3 are unlocked, horse 2 and helmet 3
        // are chosen, and there are 150 coins.
        PlayerSave.UnLockHorse(true, 1);
        PlayerSave.UnLockHorse(true, 2);
        PlayerSave.SetHorse(2);
        PlayerSave.UnLockLance(true, 1);
        PlayerSave.UnLockHelmet(true, 3);
        PlayerSave.SetHelmet(3);
        PlayerSave.AddCoins(150);
        Customize();
        Assert.Equal(2, Strip("HorseIcon").selected);
        // Item 2 lies at local x 4. A world x near 0 means the strip has slid 4 units left to
        // centre the saved horse.
        Assert.InRange(GameObject.Find("HorseIcon").transform.GetChild(2).position.x, -0.02f, 0.02f);
        Assert.Equal("item2", Preview("Horse").sprite.name);
        Assert.False(Shown("HorseIconUnlock"));
        Assert.False(Locked("HorseIcon", 2));
        Assert.True(Locked("HorseIcon", 3));

        // Item 3 is locked. The selection moves to it, but the saved horse stays 2 and the unlock
        // button appears.
        Scene.Tap("HorseIconRight");
        Engine.Run(2f);
        Assert.Equal(3, Strip("HorseIcon").selected);
        Assert.Equal(2, PlayerSave.GetCurrentHorse());
        Assert.True(Shown("HorseIconUnlock"));
        // With 150 coins against a cost of 300, the cost text turns (0.8, 0.1, 0) and the preview
        // darkens. Colours are compared through ToString, which rounds the components.
        Assert.Equal(new Color(0.8f, 0.1f, 0f).ToString(), GameObject.Find("cost").GetComponent<TextMesh>().color.ToString());
        Assert.Equal("item3", Preview("Horse").sprite.name);
        Assert.Equal(new Color(0.1f, 0.1f, 0.1f, 1f).ToString(), Preview("Horse").renderer.material.color.ToString());

        // A 140-pixel drag to the right lands on unlocked item 1. It is saved both in PlayerSave
        // and in the file on disk, and the preview turns white again.
        Drag("HorseIcon", 140);
        Assert.Equal(1, Strip("HorseIcon").selected);
        Assert.Equal(1, PlayerSave.GetCurrentHorse());
        Assert.Equal(1, Scene.Saved().currentHorse);
        Assert.Equal(Color.white.ToString(), Preview("Horse").renderer.material.color.ToString());
        Assert.False(Shown("HorseIconUnlock"));

        // Both taps share one 2-second wait. Lance 1 was unlocked in the setup, so it becomes the
        // current lance.
        Scene.Tap("HorseIconLeft");
        Scene.Tap("LanceIconRight");
        Engine.Run(2f);
        Assert.Equal(0, Strip("HorseIcon").selected);
        Assert.Equal(1, PlayerSave.GetCurrentLance());

        // Loading the level shows the saved gear: helmet 3 on dude's animator, horse 0 on the
        // horse's animator and lance sprite 1. Horse 0 means the left tap to item 0 was saved too.
        Host.Load("level", Level.Build);
        Engine.Frame();
        Assert.Equal("RuntimeAnimatorController3", GameObject.Find("dude").GetComponent<Animator>().runtimeAnimatorController.name);
        Assert.Equal("RuntimeAnimatorController0", GameObject.Find("horse").GetComponent<Animator>().runtimeAnimatorController.name);
        Assert.Equal("Sprite1", GameObject.Find("Lance1").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>A drag along a strip and its release; the strip then glides to the nearest item.</summary>
    static void Drag(string strip, float pixels)
    {
        // A single Moved touch carries the drag distance. OnMouseOver makes the strip read it
        // during the frame, and OnMouseUp releases the strip for a 2-second glide.
        Engine.Touches(new Touch { fingerId = 0, phase = TouchPhase.Moved, deltaPosition = new Vector2(pixels, 0) });
        GameObject.Find(strip).SendMessage("OnMouseOver");
        Engine.Frame();
        GameObject.Find(strip).SendMessage("OnMouseUp");
        Engine.Run(2f);
    }

    [Fact]
    public void BuyingGearAndRewardTips()
    {
        Host.Fresh();
        Scene.Open("UI", () => { });
        // With 250 coins, a drag of -210 lands on helmet item 3, which is locked and costs 300.
        // The unlock button shows, but the sparkle does not.
        PlayerSave.AddCoins(250);
        Customize();
        Drag("ArmorIcon", -210);
        Assert.Equal(3, Strip("ArmorIcon").selected);
        Assert.True(Shown("ArmorIconUnlock"));
        Assert.False(Shown("ArmorIconSparkle"));

        // With 250 coins the 300 purchase does not go through. Yes leaves GetHelmetLock(3) true
        // and the coins unchanged, and No sets the POPDOWN trigger.
        Scene.Tap("ArmorIconUnlock");
        Assert.Equal("300", Scene.Text("cost"));
        Assert.True(Scene.Trigger("UnlockScreen", "POPUP"));
        Scene.Tap("Yes");
        Assert.True(PlayerSave.GetHelmetLock(3));
        Assert.Equal(250, PlayerSave.GetCoinAmount());
        Scene.Tap("No");
        Assert.True(Scene.Trigger("UnlockScreen", "POPDOWN"));

        // At 350 coins, opening the popup again clears POPDOWN. Two Yes taps still yield one
        // purchase: 350 - 300 = 50 coins, the lock child off and the disk save updated.
        PlayerSave.AddCoins(100);
        Scene.Tap("ArmorIconUnlock");
        Assert.False(Scene.Trigger("UnlockScreen", "POPDOWN"));
        Scene.Tap("Yes");
        Scene.Tap("Yes");
        Assert.False(PlayerSave.GetHelmetLock(3));
        Assert.Equal(50, PlayerSave.GetCoinAmount());
        Assert.Equal("50", Scene.Text("coins"));
        Assert.False(Locked("ArmorIcon", 3));
        Assert.Equal(50, Scene.Saved().coins);
        // The unlock button hides, and the bought helmet reads as current, only after one more
        // frame.
        Engine.Frame();
        Assert.False(Shown("ArmorIconUnlock"));
        Assert.Equal(3, PlayerSave.GetCurrentHelmet());

        // Right moves to item 4, which costs 400. After Enable, a tap on the unlock button leaves
        // the cost text at the previous 300; after Disable, the tap shows 400.
        Scene.Tap("ArmorIconRight");
        Engine.Run(2f);
        GameObject.Find("Enabler").GetComponent<CustomizeButtonEnabler>().Enable();
        Scene.Tap("ArmorIconUnlock");
        Assert.Equal("300", Scene.Text("cost"));
        GameObject.Find("Enabler").GetComponent<CustomizeButtonEnabler>().Disable();
        Scene.Tap("ArmorIconUnlock");
        Assert.Equal("400", Scene.Text("cost"));

        // Drags of -350 and -420 land on horse 5 and lance 6. Here the 300 reward button shows
        // instead of the unlock button.
        Drag("HorseIcon", -350);
        Drag("LanceIcon", -420);
        Assert.Equal(5, Strip("HorseIcon").selected);
        Assert.Equal(6, Strip("LanceIcon").selected);
        Assert.True(Shown("300HorseIcon"));
        Assert.True(Shown("300LanceIcon"));
        Assert.False(Shown("HorseIconUnlock"));
        // Only one tip shows at a time: opening the lance tip hides the horse tip, and tapping a
        // tip closes it.
        Scene.Tap("300HorseIcon");
        Assert.True(Shown("HorseTip"));
        Assert.True(Scene.Trigger("HorseTip", "POPUP"));
        Scene.Tap("300LanceIcon");
        Assert.True(Shown("LanceTip"));
        Assert.False(Shown("HorseTip"));
        Scene.Tap("LanceTip");
        Assert.False(Shown("LanceTip"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OwnedRewardItemsHideThe300Button()
    {
        Host.Fresh();
        Scene.Open("UI", () => { });
        // High scores of 300 on levels 2 and 3, together with horse 5 and lance 6 as the saved
        // choices, are expected to hide both 300 buttons.
        PlayerSave.AddHighscore(2, 300);
        PlayerSave.AddHighscore(3, 300);
        PlayerSave.SetHorse(5);
        PlayerSave.SetLance(6);
        Customize();
        Assert.False(Shown("300HorseIcon"));
        Assert.False(Shown("300LanceIcon"));
        Assert.False(Shown("HorseIconUnlock"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Five slots at x -6 to 6 showing levels or items 0 to 3; the first has a lock child.</summary>
    static List<GameObject> Slots<T>(GameObject parent) where T : Component
    {
        // Slot i sits at x -6 + 3*i, which gives -6, -3, 0, 3 and 6. slot2 is the centre slot at x
        // 0.
        return Enumerable.Range(0, 5).Select(i =>
        {
            GameObject slot = Level.Make("slot" + i, "Untagged", null, -6 + 3 * i, parent.transform.position.y, typeof(SpriteRenderer), typeof(T));
            Level.Make("Lock", "Untagged", slot);
            return slot;
        }).ToList();
    }

    static List<NewLevelInfo> Infos()
    {
        // Four entries all load "level", cost 0, 100, 200 and 300, and use the icons icon0 to
        // icon3.
        return Enumerable.Range(0, 4).Select(i =>
        {
            NewLevelInfo info = Scene.Make<NewLevelInfo>("info" + i);
            info.LevelName = "level";
            info.Cost = 100 * i;
            info.LevelIcon = new Sprite { name = "icon" + i };
            return info;
        }).ToList();
    }

    [Fact]
    public void OlderCarousels()
    {
        Host.Fresh();
        Scene.Open("UI", () => { });
        Host.Load("levelSelection", () =>
        {
            Level.Make("Highscores");
            Level.Make("Loading");
            GameObject levels = Level.Make("Levels", "Untagged", null, 0, 2);
            SelectionInput input = levels.AddComponent<SelectionInput>();
            input.Screens = Slots<LevelSelection>(levels);
            input.Levels = Infos();
            input.popup = Scene.Make<Animator>("popup").gameObject;
            input.costTxt = Scene.Make<TextMesh>("cost");
            GameObject items = Level.Make("HorseIcon", "Untagged", null, 0, -2);
            CustomizeInput carousel = items.AddComponent<CustomizeInput>();
            carousel.Screens = Slots<ItemSelection>(items);
            carousel.Levels = Infos();
        });
        Engine.Frame();
        SelectionInput selection = GameObject.Find("Levels").GetComponent<SelectionInput>();
        // At start, selection 0 sits on slot2: the cost text reads "- 0", icon0 shows and its lock
        // is hidden.
        Assert.Equal("- 0", Scene.Text("cost"));
        Assert.Equal("icon0", GameObject.Find("slot2").GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(GameObject.Find("slot2").transform.GetChild(0).gameObject.activeSelf);

        // selected stays 0 right after goRight. After a -10 touch and a second of frames it is 1,
        // StaticVariables.level follows, the cost reads "- 100" and Highscores shows.
        selection.goRight();
        Assert.Equal(0, selection.selected);
        Engine.Touches(new Touch { fingerId = 0, phase = TouchPhase.Moved, deltaPosition = new Vector2(-10, 0) });
        Engine.Frame();
        Engine.Run(1f);
        Assert.Equal(1, selection.selected);
        Assert.Equal(1, StaticVariables.level);
        Assert.Equal("- 100", Scene.Text("cost"));
        Assert.True(Shown("Highscores"));
        // slot3 started at x 3 and now sits at 0, so the row slid one 3-unit slot to the left.
        Assert.Equal(0f, GameObject.Find("slot3").transform.position.x, 3);

        // Clicking locked level 1 sets unlocking and opens the popup. While unlocking, goRight
        // leaves the selection unchanged.
        GameObject.Find("Levels").SendMessage("OnMouseUpAsButton");
        Assert.True(selection.unlocking);
        Assert.True(Scene.Trigger("popup", "POPUP"));
        selection.goRight();
        Assert.Equal(1, selection.selected);
        selection.unlocking = false;
        // Even with unlocking cleared, loadLevel on level 1 leaves levelSelection loaded.
        selection.loadLevel();
        Assert.Equal("levelSelection", Application.loadedLevelName);
        // A Began touch, then goRight and one second, brings slot2 back to the centre and hides
        // Highscores.
        Engine.Touches(new Touch { fingerId = 0, phase = TouchPhase.Began });
        Engine.Frame();
        selection.goRight();
        Engine.Run(1f);
        Assert.Equal(0f, GameObject.Find("slot2").transform.position.x, 3);
        Assert.False(Shown("Highscores"));

        // The item carousel still responds while the level carousel is unlocking. A -10 drag saves
        // horse 1 in the same frame, and after an Ended touch and half a second a +10 drag saves
        // horse 0.
        GameObject items = GameObject.Find("HorseIcon");
        selection.unlocking = true;
        Engine.Touches(new Touch { fingerId = 0, phase = TouchPhase.Moved, deltaPosition = new Vector2(-10, 0) });
        items.SendMessage("OnMouseOver");
        Engine.Frame();
        Assert.Equal(1, PlayerSave.GetCurrentHorse());
        Engine.Touches(new Touch { fingerId = 0, phase = TouchPhase.Ended });
        items.SendMessage("OnMouseOver");
        Engine.Run(0.5f);
        Engine.Touches(new Touch { fingerId = 0, phase = TouchPhase.Moved, deltaPosition = new Vector2(10, 0) });
        items.SendMessage("OnMouseOver");
        Engine.Frame();
        Assert.Equal(0, PlayerSave.GetCurrentHorse());
        // A move from finger 1 leaves the selection at 0.
        Engine.Touches(new Touch { fingerId = 1, phase = TouchPhase.Moved, deltaPosition = new Vector2(10, 0) });
        items.SendMessage("OnMouseOver");
        Assert.Equal(0, items.GetComponent<CustomizeInput>().selected);

        // Back on level 0, which costs 0, loadLevel loads "level" and sets currentLevelIndex to 0.
        selection.unlocking = false;
        selection.loadLevel();
        Assert.Equal("level", Application.loadedLevelName);
        Assert.Equal(0, StaticVariables.currentLevelIndex);
        Assert.Empty(Engine.Errors);
    }
}
