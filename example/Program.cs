// The start: loads the first scene and the "Level" menu through Host, prints what the menu shows,
// then taps each object named on the command line and prints the result. At the end it saves
// PlayerPrefs, as Unity does on quit.
using Console = System.Console;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start();
        // Picks the first MenuManager found; Host.Start lays out the menu before this line.
        MenuManager menu = Object.FindObjectsOfType<MenuManager>().First();
        Console.WriteLine("Saved data: " + Application.persistentDataPath);
        Console.WriteLine("Levels saved: " + XmlManager.Instance.levelInfoDict.Count);
        // Counts the world buttons whose image is the menu's unlockSprite reference, giving for
        // example "Worlds open: 1 of 5".
        Console.WriteLine("Worlds open: " + menu.levelMapMenuBtns.Count(b => b.GetComponent<Image>().sprite == menu.unlockSprite) + " of " + menu.levelMapMenuBtns.Length);
        // First throws if no map object is active.
        Console.WriteLine("Map shown: " + menu.levelMaps.First(m => m.activeSelf).name);
        foreach (ChooseLevelBtn level in Object.FindObjectsOfType<ChooseLevelBtn>())
        {
            Console.WriteLine("  " + level.name + ": " + Describe(level));
        }
        Console.WriteLine(Status());
        foreach (string name in args)
        {
            Console.WriteLine("Tap " + name + (Host.Tap(name) ? "" : ": nothing to tap"));
            // Printed after every tap, whether or not it found a button, because a tap can load
            // another scene.
            Console.WriteLine("  scene " + SceneManager.GetActiveScene().name + ", loadSceneName " + GameManager.Instance.loadSceneName);
            if (SceneManager.GetActiveScene().name == "Level")
            {
                Console.WriteLine("  " + Status());
            }
            // Reloads before reading, so the printed state comes from LevelInfo.xml and not from a
            // dictionary read earlier.
            XmlManager.Instance.LoadXml();
            if (XmlManager.Instance.levelInfoDict.ContainsKey(name))
            {
                Console.WriteLine("  " + name + " state in LevelInfo.xml: " + XmlManager.Instance.levelInfoDict[name].state);
            }
        }
        // Saves PlayerPrefs explicitly, because Main ends without a quit event.
        PlayerPrefs.Save();
    }

    /// <summary>The menu's stats, music, open map and panels.</summary>
    static string Status()
    {
        DataShow data = DataShow.instance;
        AudioSource music = MusicManager.instance.GetComponent<AudioSource>();
        PanelSwitch panels = Object.FindObjectsOfType<PanelSwitch>().First();
        return "Stars " + data.openLevelStarText.text + ", lives " + data.lifeValueText.text + ", coins " + data.coinsText.text + ", axes " + data.bulletText.text
            + "; music " + music.clip.name + (music.isPlaying ? " playing" : " stopped")
            + "; map " + Object.FindObjectsOfType<MenuManager>().First().levelMaps.First(m => m.activeSelf).name
            + "; panels open: " + string.Join(" ", panels.allPanels.Where(p => p.activeSelf).Select(p => p.name));
    }

    static string Describe(ChooseLevelBtn level)
    {
        Sprite sprite = level.GetComponent<Image>().sprite;
        // Any sprite other than the pass or notPass references, including null, is reported as
        // "not open".
        string text = sprite == Host.passSprite ? "passed" : sprite == Host.notPassSprite ? "open" : "not open";
        if (level.transform.Find("New").gameObject.activeSelf)
        {
            text += ", new";
        }
        Transform stars = level.transform.Find("Stars");
        if (stars.gameObject.activeSelf)
        {
            // Takes the first active star child in order 1, 2, 3. If only "3" is active, this
            // prints "stars 3"; it throws if Stars is active but none of its children are.
            text += ", stars " + stars.Cast<Transform>().First(s => s.gameObject.activeSelf).name;
        }
        return text;
    }
}
