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

        for (int score = 10; score <= 110; score += 10) PlayerSave.AddHighscore(1, score);
        Assert.Equal(new[] { 110, 100, 90, 80, 70, 60, 50, 40, 30, 20 }, data.levelList[1].highScores);
        Assert.True(PlayerSave.GetHelmetLock(5));

        int missions = GiftizBinding.missionsCompleted;
        PlayerSave.AddHighscore(1, 149);
        Assert.Equal(missions, GiftizBinding.missionsCompleted);
        PlayerSave.AddHighscore(1, 300);
        Assert.Equal(missions + 1, GiftizBinding.missionsCompleted);
        Assert.True(PlayerSave.GetUnlockedHelmet(5));
        Assert.Equal(300, PlayerSave.GetHighscore(1, 0));

        PlayerSave.AddCoins(70);
        PlayerSave.LockLevel(2, false);
        PlayerSave.SetHorse(3);
        PlayerSave.SetLastLevel(2);
        PlayerSave.SetTutorialPlayed(true);
        PlayerSave.Save();

        Engine.Reset();
        Application.persistentDataPath = dir;
        Host.Load("menu", () => Scene.Make<PlayerSave>("PlayerSave").tag = "PlayerSave");
        Assert.Equal(70, PlayerSave.GetCoinAmount());
        Assert.False(PlayerSave.GetLevelLock(2));
        Assert.Equal(3, PlayerSave.GetCurrentHorse());
        Assert.Equal(2, StaticVariables.currentLevelIndex);
        Assert.True(PlayerSave.GetTutorialPlayed());
        Assert.Equal(300, PlayerSave.GetHighscore(1, 0));
        Assert.True(PlayerSave.GetUnlockedHelmet(5));
        Assert.Empty(Engine.Errors);
    }
}
