using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : TestBase
{
    [Fact]
    public void NewGameFromTheMenuWritesTheSaveAndLoadsTheGame()
    {
        Start();
        Play("call Intro GoMenu", "wait 0.5", "click NewGame", "wait 6");
        Assert.True(File.Exists(Profil(1, "PlayerData.txt")));
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }
}
