/*
 * Exercises the map menu held in the Level scene: world and level buttons drawn from saved level
 * state and stars, unlocking with stars, the menu panels and shop, settings, language and player
 * stats. StartWith wipes the save and starts the host once so the saved levels exist. It then
 * applies the XmlManager changes and starts again, so the menu is rebuilt from them. BackFromLevel
 * enters the menu as a finished level would. The finder properties use Single, so each also
 * asserts there is exactly one MenuManager or PanelSwitch. PlayerPrefs, XmlManager.Instance and
 * GameManager.Instance carry state between steps, and Setup.Log captures logged ad and purchase
 * requests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static MenuManager Menu { get { return Object.FindObjectsOfType<MenuManager>().Single(); } }
    static PanelSwitch Panels { get { return Object.FindObjectsOfType<PanelSwitch>().Single(); } }
    static ShopManager Shop { get { return Panels.shopPanel.GetComponent<ShopManager>(); } }
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>A first start, the saved levels changed as given, then a restart.</summary>
    static void StartWith(params (string level, string info, int value)[] changes)
    {
        Setup.NewSave();
        Host.Start();
        foreach (var (level, info, value) in changes)
        {
            XmlManager.Instance.UpdateXml(level, info, value);
        }
        Host.Start();
    }

    /// <summary>
    /// Sets the level being left, loads the menu scene and runs two frames, the load and one more,
    /// before the caller checks the menu.
    /// </summary>
    static void BackFromLevel(string levelName)
    {
        GameManager.Instance.loadSceneName = levelName;
        SceneManager.LoadScene("Level");
        Host.Run(2 * Host.FrameTime);
    }

    /// <summary>
    /// Counts world buttons drawn with unlockSprite.
    /// </summary>
    static int OpenWorlds()
    {
        return Menu.levelMapMenuBtns.Count(b => b.GetComponent<Image>().sprite == Menu.unlockSprite);
    }

    static string ShownMap()
    {
        // Single throws unless exactly one map is active.
        return Menu.levelMaps.Single(m => m.activeSelf).name;
    }

    [Fact]
    public void WorldButtonsOpenOneWorldPerPassedBossAndShowItsMap()
    {
        // World1-Boss at state 3 opens World2 while World2-Boss at state 2 opens nothing, so with
        // World1 that makes 2 open worlds.
        StartWith(("World1-Boss", "State", 3), ("World2-Boss", "State", 2));
        Assert.Equal(2, OpenWorlds());
        // The scale is set to 2 so the tap can be seen resetting it to 1.
        Menu.levelMapMenuBtns[1].transform.localScale = new Vector3(2, 2, 1);
        // Button 1 (World2) plays the click, moves btnEffect to x 200 and shows Map2.
        Assert.True(Host.Tap("1"));
        Assert.Equal("UI_Btn", Setup.Sound.clip.name);
        Assert.Equal(1f, Menu.levelMapMenuBtns[1].transform.localScale.x);
        Assert.Equal(200f, Menu.btnEffect.transform.position.x);
        Assert.Equal("Map2", ShownMap());

        // Button 2, for the locked World3, changes neither the map nor the effect.
        Host.Tap("2");
        Assert.Equal("Map2", ShownMap());
        Assert.Equal(200f, Menu.btnEffect.transform.position.x);
    }

    [Fact]
    public void ComingBackShowsTheLevelsWorldOrTheNextAfterABoss()
    {
        // With the bosses of worlds 1 to 4 at state 3, returning from an ordinary level shows that
        // level's world.
        StartWith(("World1-Boss", "State", 3), ("World2-Boss", "State", 3), ("World3-Boss", "State", 3), ("World4-Boss", "State", 3));
        BackFromLevel("World2-3");
        Assert.Equal("Map2", ShownMap());
        BackFromLevel("World1-2");
        Assert.Equal("Map1", ShownMap());
        // Back from World1-Boss, Map1 stays while World2-1 has no state set; once World2-1 is at
        // state 1, the next world's Map2 is shown.
        BackFromLevel("World1-Boss");
        Assert.Equal("Map1", ShownMap());
        XmlManager.Instance.UpdateXml("World2-1", "State", 1);
        BackFromLevel("World1-Boss");
        Assert.Equal("Map2", ShownMap());
        BackFromLevel("World5-2");
        Assert.Equal("Map5", ShownMap());
    }

    [Fact]
    public void LevelButtonsAreDrawnFromTheSavedStateAndStars()
    {
        // Saved stars: World1-3A has Star1 and Star3, World1-5 has Star2 and World1-Boss has all
        // three.
        StartWith(("World1-3A", "Star1", 1), ("World1-3A", "Star3", 1), ("World1-2", "State", 2), ("World1-3A", "State", 3), ("World1-3B", "State", 3), ("World1-Care", "State", 2),
            ("World1-5", "State", 3), ("World1-5", "Star2", 1), ("World1-Boss", "Star1", 1), ("World1-Boss", "Star2", 1), ("World1-Boss", "Star3", 1), ("World1-Boss", "State", 3));
        AssertStarsShown();
        // World1-3B at state 3 without stars shows passSprite and hides its Stars; World1-2 at
        // state 2 shows notPassSprite.
        Assert.Equal(Host.passSprite, Setup.Find<Image>("World1-3B").sprite);
        Assert.False(Setup.Find<ChooseLevelBtn>("World1-3B").transform.Find("Stars").gameObject.activeSelf);
        Assert.Equal(Host.notPassSprite, Setup.Find<Image>("World1-2").sprite);
        // World1-1, left as the fresh save has it, shows notOpenSprite with its New child shown;
        // World1-4's New child is hidden.
        Assert.Equal(Host.notOpenSprite, Setup.Find<Image>("World1-1").sprite);
        Assert.True(Setup.Find<ChooseLevelBtn>("World1-1").transform.Find("New").gameObject.activeSelf);
        Assert.False(Setup.Find<ChooseLevelBtn>("World1-4").transform.Find("New").gameObject.activeSelf);
        // Exactly one finger tip is placed, under World1-2, and the fingertip pref is set to 1.
        Transform tip = Object.FindObjectsOfType<FingerTip>().Single().transform;
        Assert.Equal("World1-2", tip.parent.name);
        Assert.Equal(1, PlayerPrefs.GetInt("fingertip"));
        // Tapping world button 0 twice must not stack tweens: one iTween stays on the tip.
        Host.Tap("0");
        Host.Tap("0");
        Assert.Single(tip.GetComponentsInChildren<iTween>());
        // Over 130 frames the tip's x, rounded, moves between -35 and 0.
        float[] xs = Enumerable.Range(0, 130).Select(i => { Host.Run(Host.FrameTime); return tip.localPosition.x; }).ToArray();
        Assert.Equal((-35f, 0f), ((float)System.Math.Round(xs.Min()), (float)System.Math.Round(xs.Max())));

        // On a restart with the pref set, no finger tip is made.
        Host.Start();
        Assert.Empty(Object.FindObjectsOfType<FingerTip>());
        // Unlocking all levels redraws the buttons but keeps each one's star child.
        Object.FindObjectsOfType<OpenAllLevelResult>().Single().OpenAllLevelsSuccess();
        AssertStarsShown();
    }

    /// <summary>World1-5, World1-3A and World1-Boss show the child for their 1, 2 and 3 saved stars.</summary>
    static void AssertStarsShown()
    {
        // Where yields the index of each active child, so matching a one-item array also proves
        // the other two children are hidden.
        foreach (var (level, shown) in new[] { ("World1-5", 0), ("World1-3A", 1), ("World1-Boss", 2) })
        {
            Transform stars = Setup.Find<ChooseLevelBtn>(level).transform.Find("Stars");
            Assert.True(stars.gameObject.activeSelf);
            Assert.Equal(new[] { shown }, Enumerable.Range(0, 3).Where(i => stars.GetChild(i).gameObject.activeSelf));
        }
    }

    [Fact]
    public void TappingALevelButtonFollowsItsState()
    {
        // World1-2 is set to state 2 and World1-4 to state 1; the other levels keep the fresh
        // save's state.
        StartWith(("World1-2", "State", 2), ("World1-4", "State", 1));
        // World1-5 only plays the click, and the menu stays.
        Host.Tap("World1-5");
        Assert.Equal("UI_Btn", Setup.Sound.clip.name);
        Assert.Equal("Level", Scene);
        // World1-4 at state 1 opens the star-unlock panel with a cost of 2 instead of loading.
        Host.Tap("World1-4");
        Assert.True(Panels.CostStarUnlockLevelPanel.activeSelf);
        Assert.Equal("2", Panels.CostStarText.text);
        Assert.Equal("Level", Scene);

        // World1-1 goes to TransitionScene with its name stored for loading, and its saved state
        // becomes 2.
        Host.Tap("World1-1");
        Assert.Equal(("TransitionScene", "World1-1"), (Scene, GameManager.Instance.loadSceneName));
        XmlManager.Instance.LoadXml();
        Assert.Equal(2, XmlManager.Instance.levelInfoDict["World1-1"].state);

        // Levels at states 2 and 3 load the same way; Host.Start runs between taps to return to
        // the menu.
        Host.Start();
        Host.Tap("World1-2");
        Assert.Equal(("TransitionScene", "World1-2"), (Scene, GameManager.Instance.loadSceneName));
        XmlManager.Instance.UpdateXml("World1-3A", "State", 3);
        Host.Start();
        Host.Tap("World1-3A");
        Assert.Equal(("TransitionScene", "World1-3A"), (Scene, GameManager.Instance.loadSceneName));
    }

    [Fact]
    public void UnlockingWithStarsSpendsThemOnlyWhenThereAreEnough()
    {
        StartWith(("World1-4", "State", 1));
        // Worked case: 1 star is below the cost of 2, so the not-enough panel replaces the unlock
        // panel and the star is kept.
        PlayerPrefs.SetInt("Star", 1);
        Host.Tap("World1-4");
        Host.Tap("CostStarBtn");
        Assert.True(Panels.NotEnoughStarPanel.activeSelf);
        Assert.False(Panels.CostStarUnlockLevelPanel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Star"));

        // With 3 stars the unlock spends 2, leaving 1, loads the level and saves its state as 2.
        PlayerPrefs.SetInt("Star", 3);
        Host.Tap("World1-4");
        Host.Tap("CostStarBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("Star"));
        Assert.Equal(("TransitionScene", "World1-4"), (Scene, GameManager.Instance.loadSceneName));
        XmlManager.Instance.LoadXml();
        Assert.Equal(2, XmlManager.Instance.levelInfoDict["World1-4"].state);
    }

    [Fact]
    public void MenuPanelsOpenOneAtATimeAndTheLowCoinsPromptOpensTheShop()
    {
        Setup.NewSave();
        Host.Start();
        // Opening one panel closes any other: after Shop only ShopPanel is active, and closing
        // settings leaves none.
        Host.Tap("SettingBtn");
        Assert.True(Panels.settingPanel.activeSelf);
        Host.Tap("ShopBtn");
        Assert.Equal(new[] { "ShopPanel" }, Panels.allPanels.Where(p => p.activeSelf).Select(p => p.name));
        Host.Tap("SettingBtn");
        Host.Tap("CloseSetting");
        Assert.DoesNotContain(Panels.allPanels, p => p.activeSelf);

        // With the low-coins flag set, coming back from a level opens the shop.
        GameManager.Instance.isRemindCostMoneyBuyCoins = true;
        BackFromLevel("World1-1");
        Assert.True(Panels.shopPanel.activeSelf);
    }

    [Fact]
    public void TheShopSellsForCoinsAndNeverForMoney()
    {
        Setup.NewSave();
        Host.Start();
        // 250 coins buy one bullet, one life and one star, lifting bullets from 5 to 6 and lives
        // from 3 to 4 and spending all 250.
        PlayerPrefs.SetInt("Coins", 250);
        Host.Tap("ShopBtn");
        Assert.True(Shop.BuyOpenAllLevelKeyBtn.activeSelf);
        Host.Tap("BuyBulletBtn");
        Host.Tap("BuyLifeBtn");
        Host.Tap("BuyStarBtn");
        Assert.Equal((6, 4, 1, 0), (PlayerPrefs.GetInt("MaxBulletNum"), PlayerPrefs.GetInt("ReviveMushroom"), PlayerPrefs.GetInt("Star"), PlayerPrefs.GetInt("Coins")));
        Assert.Contains(">7<", Shop.maxBulletNumText_ChineseSimplified.text);
        // DataShow shows the new values at once: 1 star, 4 lives, 0 coins and 6 bullets.
        Assert.Equal(new[] { "1", "4", "0", "6" }, new[] { DataShow.instance.openLevelStarText.text, DataShow.instance.lifeValueText.text, DataShow.instance.coinsText.text, DataShow.instance.bulletText.text });
        // With no coins left, a second life purchase changes nothing.
        Host.Tap("BuyLifeBtn");
        Assert.Equal(4, PlayerPrefs.GetInt("ReviveMushroom"));

        // The money buttons only log their requests; coins and AllLevelKey stay 0.
        string log = Setup.Log(() =>
        {
            Host.Tap("BuyCoinsPackBtn");
            Host.Tap("BuyBoxOfCoinsBtn");
            Host.Tap("OpenAllLevelsBtn");
        });
        Assert.Contains("currentActivity.BuyCoinsPack()", log);
        Assert.Contains("currentActivity.BuyOneBoxOfCoins()", log);
        Assert.Contains("currentActivity.BuyOpenAllLevelsKey()", log);
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("AllLevelKey")));

        // Worked case: from 9 with 1000 coins, one bullet purchase reaches 10 for 100 coins and
        // hides the price; a second changes nothing, so 10 is the top.
        PlayerPrefs.SetInt("MaxBulletNum", 9);
        PlayerPrefs.SetInt("Coins", 1000);
        PlayerPrefs.SetInt("AllLevelKey", 1);
        // The shop is closed and reopened so it reads the new prefs, showing the bullet price and,
        // with AllLevelKey 1, the no-buy key button.
        Host.Tap("CloseShop");
        Host.Tap("ShopBtn");
        Assert.True(Shop.costPriceBullet.activeSelf);
        Assert.True(Shop.NoBuyOpenAllLevelKeyBtn.activeSelf);
        Shop.BuyBullet();
        Assert.False(Shop.costPriceBullet.activeSelf);
        Shop.BuyBullet();
        Assert.Equal((10, 900), (PlayerPrefs.GetInt("MaxBulletNum"), PlayerPrefs.GetInt("Coins")));
        // After a restart the price stays hidden at the top value.
        Host.Start();
        Host.Tap("ShopBtn");
        Assert.False(Shop.costPriceBullet.activeSelf);
    }

    [Fact]
    public void ClosingTheShopAfterTheLowCoinsPromptResetsTheRun()
    {
        Setup.NewSave();
        Host.Start();
        // Run managers are made straight in the menu scene so closing the shop can be seen
        // clearing them.
        UnlockLevelStarManager runStars = new GameObject("UnlockLevelStarManager").AddComponent<UnlockLevelStarManager>();
        BulletManager bullets = new GameObject("BulletManager").AddComponent<BulletManager>();
        bullets.bulletNum = 5;
        runStars.starList.Add("Star1");
        GameManager.Instance.unlockLevelStarList.Add("Star1");
        GameManager.Instance.isGoCheckPoint = true;
        GameManager.Instance.isRemindCostMoneyBuyCoins = true;
        PlayerPrefs.SetInt("ReviveMushroom", 0);
        // Time is stopped before and again after the load, so the check for 1 shows that CloseShop
        // itself restarts it.
        Time.timeScale = 0f;
        BackFromLevel("World1-1");
        Time.timeScale = 0f;
        // Closing the shop opened by the low-coins prompt resets the run: lives back to 3, both
        // star lists empty, flags cleared, bullets 0, time 1 and the shop hidden.
        Host.Tap("CloseShop");
        Assert.Equal(3, PlayerPrefs.GetInt("ReviveMushroom"));
        Assert.Empty(runStars.starList);
        Assert.Empty(GameManager.Instance.unlockLevelStarList);
        Assert.Equal((false, false, 0, 1f), (GameManager.Instance.isGoCheckPoint, GameManager.Instance.isRemindCostMoneyBuyCoins, bullets.bulletNum, Time.timeScale));
        Assert.False(Panels.shopPanel.activeSelf);
    }

    [Fact]
    public void UnlockingAllLevelsOpensEveryWorldAndRedrawsTheButtons()
    {
        Setup.NewSave();
        Host.Start();
        // A fresh map's first child is 1920 by 1440.
        Assert.Equal(1920f, Menu.levelMaps[0].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x);
        Assert.Equal(1440f, Menu.levelMaps[0].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.y);
        // Unlocking all sets AllLevelKey, opens 5 worlds, puts each of the 36 levels at state 3,
        // draws each level button with passSprite and swaps the shop's key buttons.
        Object.FindObjectsOfType<OpenAllLevelResult>().Single().OpenAllLevelsSuccess();
        Assert.Equal(1, PlayerPrefs.GetInt("AllLevelKey"));
        Assert.Equal(5, OpenWorlds());
        Assert.All(XmlManager.Instance.levelInfoDict.Values, l => Assert.Equal(3, l.state));
        Assert.Equal(36, XmlManager.Instance.levelInfoDict.Count);
        Assert.All(Object.FindObjectsOfType<ChooseLevelBtn>(), b => Assert.Equal(Host.passSprite, b.GetComponent<Image>().sprite));
        Assert.True(Shop.NoBuyOpenAllLevelKeyBtn.activeSelf);
        Assert.False(Shop.BuyOpenAllLevelKeyBtn.activeSelf);
    }

    [Fact]
    public void SettingsTurnMusicAndSoundOffAndOn()
    {
        Setup.NewSave();
        Host.Start();
        // Names are used as they stand: tapping MusicOn sets Music to 1, stops the music and shows
        // MusicOff; tapping MusicOff sets 0 and plays again.
        AudioSource music = MusicManager.instance.GetComponent<AudioSource>();
        Host.Tap("SettingBtn");
        Host.Tap("MusicOn");
        Assert.Equal((1, false, true), (PlayerPrefs.GetInt("Music"), music.isPlaying, Setup.Find<Button>("MusicOff").gameObject.activeSelf));
        Host.Tap("MusicOff");
        Assert.Equal((0, true), (PlayerPrefs.GetInt("Music"), music.isPlaying));

        // Sound at 1 mutes clicks: with the clip cleared, a tap leaves it null; after SoundOff the
        // next tap plays UI_Btn.
        Host.Tap("SoundOn");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Setup.Sound.clip = null;
        Host.Tap("MusicOn");
        Assert.Null(Setup.Sound.clip);
        Host.Tap("SoundOff");
        Host.Tap("MusicOff");
        Assert.Equal("UI_Btn", Setup.Sound.clip.name);
    }

    [Fact]
    public void LanguageButtonsSwitchTheListedTextsAtOnceAndTheOthersWhenShown()
    {
        Setup.NewSave();
        Host.Start();
        Host.Tap("SettingBtn");
        // The first child of a language button marks the chosen language; English is marked on a
        // fresh save.
        Assert.True(Setup.Find<Button>("English").transform.GetChild(0).gameObject.activeSelf);
        // SimpleChinese stores 1, moves the mark, leaves only that child of SettingTitle shown and
        // swaps the logo sprite.
        Host.Tap("SimpleChinese");
        Assert.Equal(1, PlayerPrefs.GetInt("Language"));
        Assert.Equal(new[] { false, true, false }, new[] { "English", "SimpleChinese", "DifficultChinese" }.Select(n => Setup.Find<Button>(n).transform.GetChild(0).gameObject.activeSelf));
        Assert.Equal(new[] { "SimpleChinese" }, Setup.Find<LanguageTransform>("SettingTitle").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Assert.Equal("LogoSimpleChinese", Setup.Find<Image>("Logo").sprite.name);
        Host.Tap("DifficultChinese");
        Assert.Equal(2, PlayerPrefs.GetInt("Language"));
        Assert.Equal("LogoDifficultChinese", Setup.Find<Image>("Logo").sprite.name);
        // ShopTitle is only shown after the switch yet appears in DifficultChinese, so hidden
        // texts follow the language once shown.
        Host.Tap("ShopBtn");
        Assert.True(Setup.Find<LanguageTransform>("ShopTitle").DifficultChinese.activeSelf);
        Assert.False(Setup.Find<LanguageTransform>("ShopTitle").English.activeSelf);
    }

    [Fact]
    public void PlayerStatsStartOnceAndTheLifeTipsAskForAnAdOnAndroid()
    {
        Setup.NewSave();
        Host.Start();
        // A fresh start plays BGM_Title and shows 0 stars, 3 lives, 0 coins and 5 bullets.
        Assert.Equal("BGM_Title", MusicManager.instance.GetComponent<AudioSource>().clip.name);
        Assert.Equal(new[] { "0", "3", "0", "5" }, new[] { DataShow.instance.openLevelStarText.text, DataShow.instance.lifeValueText.text, DataShow.instance.coinsText.text, DataShow.instance.bulletText.text });
        // On the default platform the life tips' ad button logs the ad request and plays the
        // click.
        Panels.allPanels.Single(p => p.name == "LifeTipsPanel").SetActive(true);
        string log = Setup.Log(() => Host.Tap("WatchAdLifeBtn"));
        Assert.Contains("currentActivity.WatchADGetOneLife()", log);
        Assert.Equal("UI_Btn", Setup.Sound.clip.name);

        // With 1 life on WindowsPlayer, a restart shows 1, a single tip and the text =1, and the
        // ad button sends no request.
        PlayerPrefs.SetInt("ReviveMushroom", 1);
        Application.platform = RuntimePlatform.WindowsPlayer;
        Host.Start();
        Assert.Equal("1", DataShow.instance.lifeValueText.text);
        GameObject lifeTips = Panels.allPanels.Single(p => p.name == "LifeTipsPanel");
        lifeTips.SetActive(true);
        Assert.Single(lifeTips.GetComponent<LifeTips>().Tips, t => t.activeSelf);
        Assert.Equal("=1", lifeTips.GetComponent<LifeTips>().lifeText.text);
        Assert.DoesNotContain("WatchADGetOneLife", Setup.Log(() => Host.Tap("WatchAdLifeBtn")));
    }
}
