/*
 * Starts the game from a new save through Host.Start and checks the first screen: the Level scene
 * is active, only the first world map is shown, World1-1 carries its New marker, and the bullet
 * count reads 5.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheStartLaysOutTheMenuWithWorld1Shown()
    {
        Setup.NewSave();
        Host.Start();
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        MenuManager menu = Object.FindObjectsOfType<MenuManager>().Single();
        Assert.True(menu.levelMaps[0].activeSelf);
        Assert.False(menu.levelMaps[1].activeSelf);
        ChooseLevelBtn first = Object.FindObjectsOfType<ChooseLevelBtn>().Single(b => b.name == "World1-1");
        Assert.True(first.transform.Find("New").gameObject.activeSelf);
        Assert.Equal("5", DataShow.instance.bulletText.text);
    }
}
