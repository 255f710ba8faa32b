using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh install of the game and plays it through the example's scenes.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        Host.Quit();
        PlayerPrefs.DeleteAll();
    }

    static void Frames(int count)
    {
        Program.Run(count.ToString());
    }

    static void Play(bool tutorialDone = true)
    {
        if (tutorialDone) PlayerPrefs.SetInt("firstLaunch", 1);
        Scenes.Launch();
        Frames(1);
        Program.Run("game");
    }

    [Fact]
    public void RunThroughThePipe()
    {
        Play();
        float before = GameManager.Instance.distancePassed;
        Frames(60);
        float distance = GameManager.Instance.distancePassed;
        Assert.InRange(distance - before, 4f, 4.2f);
        Assert.Equal(Mathf.RoundToInt(distance).ToString(), Scenes.scoreLabel.text);
        Assert.Equal(new Color(1, 0.8f, 0), Scenes.scoreLabel.color);
    }
}
