/*
 * Checks how XmlManager creates and updates LevelInfo.xml in the save folder. StartXmlManager
 * clears the engine, adds a new XmlManager and runs three frames so its start-up copy or upgrade
 * finishes. Level reads one level element straight from the file, so these checks do not depend on
 * the manager's in-memory dictionary.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

public class XmlManagerTests
{
    static XmlManager StartXmlManager()
    {
        Engine.Reset();
        XmlManager xml = new GameObject("XmlManager").AddComponent<XmlManager>();
        Host.Run(3 * Host.FrameTime);
        return xml;
    }

    static XElement Level(string name)
    {
        return XDocument.Load(Application.persistentDataPath + "/LevelInfo.xml").Root.Elements().Single(e => (string)e.Attribute("Name") == name);
    }

    [Fact]
    public void FirstStartCopiesTheLevelsAndLaterStartsAddWorld5OnceToAnOlderSave()
    {
        Setup.NewSave();
        XmlManager xml = StartXmlManager();
        Assert.True(File.Exists(Application.persistentDataPath + "/LevelInfo.xml"));
        xml.LoadXml();
        // A new save holds 36 levels; the first level of a world opens with state 1, and other
        // levels start at 0.
        Assert.Equal(36, xml.levelInfoDict.Count);
        Assert.Equal(1, xml.levelInfoDict["World1-1"].state);
        Assert.Equal(0, xml.levelInfoDict["World1-Boss"].state);
        Assert.Equal(2, xml.levelInfoDict["World1-4"].price);
        Assert.Equal((1, 0), (xml.levelInfoDict["World5-1"].state, xml.levelInfoDict["World5-1"].price));
        Assert.Equal((0, 3), (xml.levelInfoDict["World5-4"].state, xml.levelInfoDict["World5-4"].price));

        XDocument older = XDocument.Load(Application.persistentDataPath + "/LevelInfo.xml");
        // Removing every World5 entry gives a save without World5, which start-up must fill in
        // again.
        older.Root.Elements().Where(e => ((string)e.Attribute("Name")).StartsWith("World5")).Remove();
        File.WriteAllText(Application.persistentDataPath + "/LevelInfo.xml", older.Root.ToString());
        // Two starts must still leave 36 elements, so World5 is added once and not on every start.
        StartXmlManager();
        xml = StartXmlManager();
        xml.LoadXml();
        Assert.Equal(36, XDocument.Load(Application.persistentDataPath + "/LevelInfo.xml").Root.Elements().Count());
        Assert.Equal((1, 0), (xml.levelInfoDict["World5-1"].state, xml.levelInfoDict["World5-1"].price));
        Assert.Equal((0, 3), (xml.levelInfoDict["World5-4"].state, xml.levelInfoDict["World5-4"].price));
    }

    [Fact]
    public void UpdatesChangeOnlyWhatTheyName()
    {
        Setup.NewSave();
        XmlManager xml = StartXmlManager();
        xml.UpdateXml("World1-2", "State", 3);
        Assert.Equal("3", Level("World1-2").Element("State").Value);
        // Changing World1-2's state leaves a neighbouring level's state at 0.
        Assert.Equal("0", Level("World1-3A").Element("State").Value);

        xml.UpdateXml("World1-2", "Price", 0);
        xml.UpdateXml("World2-2", "Price", 0);
        xml.UpdateXml("World2-1", "Price", 7);
        // UpdateXmlPrice sets the zeroed prices of World1-2 and World2-2 back to 1 and 2, while
        // World2-1 keeps the 7 it was given.
        xml.UpdateXmlPrice();
        Assert.Equal("1", Level("World1-2").Element("Price").Value);
        Assert.Equal("2", Level("World2-2").Element("Price").Value);
        Assert.Equal("7", Level("World2-1").Element("Price").Value);
    }
}
