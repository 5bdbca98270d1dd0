/*
 * Checks that PlayerSave creates, updates and reloads its save file in the directory returned by
 * Host.Fresh. The first load writes data.xml with defaults: 19 levels with only level 0 unlocked,
 * 19 helmets with helmet 0 unlocked, and ten zero scores per level. The test then changes
 * progress, saves, edits the file directly, resets the engine and loads again to see which values
 * come from disk.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void ProgressIsSaved()
    {
        string dir = Host.Fresh();
        Host.Load("menu", () => Scene.Make<PlayerSave>("PlayerSave").tag = "PlayerSave");

        string file = Path.Combine(dir, "data.xml");
        Assert.True(File.Exists(file));
        PlayerSaveData data = PlayerSave.GetData();
        Assert.Equal(19, data.levelList.Count);
        Assert.False(data.levelList[0]._locked);
        Assert.Equal(18, data.levelList.Count(l => l._locked));
        Assert.Equal(19, data.unlockedHelmets.Count);
        Assert.True(PlayerSave.GetUnlockedHelmet(0));
        Assert.Equal(Enumerable.Repeat(0, 10), data.levelList[4].highScores);

        // Eleven scores keep only the ten best in descending order, so 10 drops out.
        for (int score = 10; score <= 110; score += 10) PlayerSave.AddHighscore(1, score);
        Assert.Equal(new[] { 110, 100, 90, 80, 70, 60, 50, 40, 30, 20 }, data.levelList[1].highScores);
        Assert.True(PlayerSave.GetHelmetLock(5));

        // The missions counter rises by one at a score of 150 but not at 149.
        int missions = GiftizBinding.missionsCompleted;
        PlayerSave.AddHighscore(1, 149);
        Assert.Equal(missions, GiftizBinding.missionsCompleted);
        PlayerSave.AddHighscore(1, 150);
        Assert.Equal(missions + 1, GiftizBinding.missionsCompleted);
        // A best of 300 unlocks helmet 5 and becomes the top score.
        PlayerSave.AddHighscore(1, 300);
        Assert.True(PlayerSave.GetUnlockedHelmet(5));
        Assert.Equal(300, PlayerSave.GetHighscore(1, 0));

        PlayerSave.AddCoins(70);
        PlayerSave.LockLevel(2, false);
        PlayerSave.SetHorse(3);
        PlayerSave.SetLastLevel(2);
        PlayerSave.SetTutorialPlayed(true);
        PlayerSave.Save();

        // A later launch finds the file as it is on disk: another coin count, and a level-3 best
        // that earns horse 5, which is still locked.
        PlayerSaveData onDisk = Scene.Saved();
        Assert.Equal(70, onDisk.coins);
        onDisk.coins = 555;
        onDisk.levelList[3].highScores[0] = 300;
        PlayerSave.PlayerPrefsSerializer.Save(file, onDisk);
        // Reset clears the engine, so the data path is set back to the same directory before
        // reloading.
        Engine.Reset();
        Application.persistentDataPath = dir;
        Host.Load("menu", () => Scene.Make<PlayerSave>("PlayerSave").tag = "PlayerSave");
        Assert.Equal(555, PlayerSave.GetCoinAmount());
        // Horse 5 is unlocked on load and written back to the file.
        Assert.True(PlayerSave.GetUnlockedHorse(5));
        Assert.True(Scene.Saved().unlockedHorses[5]);
        Assert.False(PlayerSave.GetLevelLock(2));
        Assert.Equal(3, PlayerSave.GetCurrentHorse());
        // The saved last level comes back as the current level index.
        Assert.Equal(2, StaticVariables.currentLevelIndex);
        Assert.True(PlayerSave.GetTutorialPlayed());
        Assert.Equal(300, PlayerSave.GetHighscore(1, 0));
        Assert.True(PlayerSave.GetUnlockedHelmet(5));
        Assert.Empty(Engine.Errors);
    }
}
