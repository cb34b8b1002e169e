/*
 * Exercises the level scene's UI and managers through objects built by Level.Load: pause,
 * returning to the map, key icons, revives, victory scoring, level stars and the luck draw. Start
 * wipes the save, sets AllManage.CLID to 0 and starts the host before loading, so each fact begins
 * from the same state. Facts that need another CLID set it afterwards and switch GameUImanager off
 * and on, so its enable-time setup sees the new value. State passes through GameManager.Instance,
 * PlayerPrefs and Time.timeScale, and Setup.Log captures the text logged while an action runs,
 * which is how ad requests are checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelScreenTests
{
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>
    /// Order matters: the save is reset and CLID set before Host.Start, and the scene is only
    /// loaded after the host has started.
    /// </summary>
    static Level Start(string sceneName = "World1-1", int time = 30)
    {
        Setup.NewSave();
        AllManage.CLID = 0;
        Host.Start();
        return Level.Load(sceneName, time);
    }

    /// <summary>A run with a star, keys, a checkpoint and axes, as play leaves it.</summary>
    static void Play(Level level)
    {
        // Each piece of run state is set both on the level's manager and on GameManager, so
        // AssertRunCleared can check that both copies are wiped.
        level.stars.starList.Add("Star1");
        GameManager.Instance.unlockLevelStarList.Add("Star1");
        level.keys.keyNum = 2;
        level.ui.KeysShowManager(2);
        GameManager.Instance.isGoCheckPoint = true;
        level.bullets.GetBullet();
    }

    /// <summary>
    /// Checks what each exit to the map below must leave: no stars in either list, zero keys and
    /// bullets, no checkpoint, time running at 1, all key icons hidden, and the Level scene active,
    /// the scene that holds the map menu.
    /// </summary>
    static void AssertRunCleared(Level level)
    {
        Assert.Empty(GameManager.Instance.unlockLevelStarList);
        Assert.Empty(level.stars.starList);
        Assert.Equal((0, 0, false, 1f), (level.keys.keyNum, level.bullets.bulletNum, GameManager.Instance.isGoCheckPoint, Time.timeScale));
        Assert.DoesNotContain(level.ui.keys.transform.Cast<Transform>(), k => k.gameObject.activeSelf);
        Assert.Equal("Level", Scene);
    }

    [Fact]
    public void TheLevelStartsShowingTheCoinsAndLivesAndPauseStopsTimeAndCloseStartsIt()
    {
        Level level = Start();
        // A fresh save shows 0 coins and 3 lives.
        Assert.Equal(("0", "3"), (level.coins.coinsText.text, level.lives.reviveMushroomText.text));
        // Both ad flags are set first so the assertion shows that pausing clears them.
        GameManager.Instance.isWatchAdsLuckDraw = true;
        GameManager.Instance.isWatchAdsResurrection = true;
        string log = Setup.Log(level.ui.pauseBtnEvent);
        Assert.Contains("currentActivity.showInterstitialAd()", log);
        Assert.Equal((false, false, true, 0f), (GameManager.Instance.isWatchAdsLuckDraw, GameManager.Instance.isWatchAdsResurrection, level.ui.pausePanel.activeSelf, Time.timeScale));
        // Close hides the panel it is given and restores a time scale of 1.
        level.ui.Close(level.ui.pausePanel);
        Assert.Equal((false, 1f), (level.ui.pausePanel.activeSelf, Time.timeScale));
        level.ui.setGameOverPanelActiveTrue();
        level.ui.setVectoryPanelActiveTrue();
        level.ui.setBossLevelVectoryPanelActiveTrue();
        Assert.True(level.ui.GameOverPanel.activeSelf && level.ui.VectoryPanel.activeSelf && level.ui.BossLevelVectoryPanel.activeSelf);
    }

    [Fact]
    public void BackToMapDiscardsTheRunFromThePauseAndTheSettings()
    {
        Level level = Start();
        Play(level);
        // Time is stopped as a pause would leave it, so the check for 1 shows that BackToMap
        // restarts it.
        Time.timeScale = 0f;
        level.ui.BackToMap();
        Host.Run(Host.FrameTime);
        AssertRunCleared(level);

        // Loading again without Start keeps the save, and the settings panel's own BackToMap must
        // clear the same run state.
        level = Level.Load("World1-1");
        Play(level);
        Host.Make("SettingPanel", null, false).AddComponent<Settings>().BackToMap();
        Host.Run(Host.FrameTime);
        AssertRunCleared(level);

        level = Level.Load("World1-1");
        Play(level);
        // Lives set to 0 show that IntializeGameData refills them to 3 as it clears the run.
        PlayerPrefs.SetInt("ReviveMushroom", 0);
        level.ui.IntializeGameData();
        Host.Run(Host.FrameTime);
        AssertRunCleared(level);
        Assert.Equal(3, PlayerPrefs.GetInt("ReviveMushroom"));
    }

    [Fact]
    public void KeyIconsShowTheFirstKeysAndNoneBeyondTheirCount()
    {
        Level level = Start();
        // Trace: 2 keys show the first two of the three icons, 3 shows all, 0 hides all, and 4,
        // past the icon count, hides all rather than showing three.
        level.ui.KeysShowManager(2);
        Assert.Equal(new[] { true, true, false }, level.ui.keys.transform.Cast<Transform>().Select(k => k.gameObject.activeSelf));
        level.ui.KeysShowManager(3);
        Assert.All(level.ui.keys.transform.Cast<Transform>(), k => Assert.True(k.gameObject.activeSelf));
        level.ui.KeysShowManager(0);
        Assert.DoesNotContain(level.ui.keys.transform.Cast<Transform>(), k => k.gameObject.activeSelf);
        level.ui.KeysShowManager(4);
        Assert.DoesNotContain(level.ui.keys.transform.Cast<Transform>(), k => k.gameObject.activeSelf);
    }

    [Fact]
    public void ACoinReviveUnderGG1CostsAThousandCoinsOrSendsToTheShop()
    {
        Level level = Start();
        // Switching the UI object off and on reruns its enable-time setup with CLID 1, which shows
        // the coin revive and hides the ad revive.
        AllManage.CLID = 1;
        level.ui.gameObject.SetActive(false);
        level.ui.gameObject.SetActive(true);
        Assert.Equal((true, false), (level.ui.ResurrectionLanguage.activeSelf, level.ui.ResurrectionText.activeSelf));
        // Worked case: 1500 coins pay 1000 for a revive, leaving 500; lives go from 0 to 1 and the
        // controller may move again.
        PlayerPrefs.SetInt("Coins", 1500);
        PlayerPrefs.SetInt("ReviveMushroom", 0);
        level.controller.isMove = false;
        level.ui.CostCoinsResurrection();
        Host.Run(Host.FrameTime);
        Assert.Equal((500, 1, true), (PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("ReviveMushroom"), level.controller.isMove));

        // With 500 left the revive can't be paid: coins stay 500, the low-coins flag is set and
        // the Level scene opens with its shop panel shown.
        level.ui.CostCoinsResurrection();
        // Two frames give the scene load and the menu's next frame time to run before the shop is
        // checked.
        Host.Run(2 * Host.FrameTime);
        Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
        Assert.True(GameManager.Instance.isRemindCostMoneyBuyCoins);
        Assert.Equal("Level", Scene);
        Assert.True(Object.FindObjectsOfType<PanelSwitch>().Single().shopPanel.activeSelf);
    }

    [Fact]
    public void AnAdReviveIsAskedOnceAndGrantedOnce()
    {
        Level level = Start();
        AllManage.CLID = 2;
        level.ui.gameObject.SetActive(false);
        level.ui.gameObject.SetActive(true);
        Assert.Equal((false, true), (level.ui.ResurrectionLanguage.activeSelf, level.ui.ResurrectionText.activeSelf));
        // Two requests in a row must log the ad request exactly once.
        string log = Setup.Log(() =>
        {
            level.ui.CostCoinsResurrection();
            level.ui.CostCoinsResurrection();
        });
        Assert.Single(log.Split('\n'), l => l.Contains("currentActivity.FreeResurrectionAd()"));

        // Watching the ad logs the request and sets the flag that a later success depends on.
        log = Setup.Log(level.ui.WatchAdsResurrection);
        Assert.Contains("currentActivity.WatchADGetOneLife()", log);
        Assert.True(GameManager.Instance.isWatchAdsResurrection);
        PlayerPrefs.SetInt("ReviveMushroom", 0);
        level.controller.isMove = false;
        // A success with the flag set grants one life, frees the controller and clears the flag.
        level.ui.WatchADResurrectionSuccess();
        Host.Run(Host.FrameTime);
        Assert.Equal((1, true, false), (PlayerPrefs.GetInt("ReviveMushroom"), level.controller.isMove, GameManager.Instance.isWatchAdsResurrection));
        PlayerPrefs.SetInt("ReviveMushroom", 0);
        // With the flag cleared, a repeated success grants nothing, so lives stay at 0.
        level.ui.WatchADResurrectionSuccess();
        Assert.Equal(0, PlayerPrefs.GetInt("ReviveMushroom"));
    }

    [Fact]
    public void UnderGG3TheGameOverPanelSometimesAsksForAnInterstitial()
    {
        Level level = Start();
        AllManage.CLID = 3;
        // Seeding Random makes the 20 enable passes repeatable; a count from 1 to 19 shows the
        // interstitial is asked sometimes, neither never nor on every pass.
        Random.InitState(1);
        string log = Setup.Log(() =>
        {
            for (int i = 0; i < 20; i++)
            {
                level.ui.gameObject.SetActive(false);
                level.ui.gameObject.SetActive(true);
            }
        });
        int asked = log.Split('\n').Count(l => l.Contains("showInterstitialAd"));
        Assert.InRange(asked, 1, 19);
    }

    [Fact]
    public void VictoryTurnsTheTimeLeftIntoCoinsOnANormalLevel()
    {
        Level level = Start();
        // One saved star for World1-1 is expected to light only the first victory star icon.
        XmlManager.Instance.UpdateXml("World1-1", "Star2", 1);
        // The enemy wrapper is built with false and activated after EnemyManager is added, so its
        // setup sees the Enemy child.
        GameObject enemy = Host.Make("EnemyWrapper", null, false);
        Host.Make("Enemy", enemy.transform);
        enemy.AddComponent<EnemyManager>();
        enemy.SetActive(true);
        PlayerPrefs.SetInt("Coins", 10);
        level.ui.setVectoryPanelActiveTrue();
        Assert.True(GameManager.Instance.isEnemyControlHide);
        Assert.Equal(new[] { true, false, false }, level.victory.vectoryStars.transform.Cast<Transform>().Select(s => s.gameObject.activeSelf));
        Assert.Equal("30", level.victory.surplusTimeText.text);
        // Worked count: after half a second nothing is paid yet; after 2 more seconds the 30
        // seconds left are gone and 10 + 30 = 40 coins are saved, with both texts showing the end
        // values.
        Host.Run(0.5f);
        Assert.Equal(10, PlayerPrefs.GetInt("Coins"));
        Assert.False(enemy.activeSelf);
        Host.Run(2f);
        Assert.Equal((0, 40), (level.timer.Timer, PlayerPrefs.GetInt("Coins")));
        Assert.Equal(("0", "40"), (level.victory.surplusTimeText.text, level.victory.vectoryCoinsText.text));
        // Hiding the victory panel gives enemy control back.
        level.victory.gameObject.SetActive(false);
        Assert.False(GameManager.Instance.isEnemyControlHide);

        // The victory panel's own BackToMap must also clear the run set up by Play.
        Play(level);
        level.victory.BackToMap();
        Host.Run(Host.FrameTime);
        Assert.Equal("Level", Scene);
        Assert.Empty(GameManager.Instance.unlockLevelStarList);
        Assert.Equal((0, false), (level.keys.keyNum, GameManager.Instance.isGoCheckPoint));
    }

    [Fact]
    public void ABossLevelKeepsItsTime()
    {
        Level level = Start("World1-Boss", 20);
        // 1.1 seconds of play tick the timer once, from 20 to 19.
        Host.Run(1.1f);
        Assert.Equal(19, level.timer.Timer);
        // On a boss level, victory neither counts the time down nor pays coins: 3 seconds later
        // the timer is still 19 and coins are 0.
        level.ui.setBossLevelVectoryPanelActiveTrue();
        Host.Run(3f);
        Assert.Equal((19, 0), (level.timer.Timer, PlayerPrefs.GetInt("Coins")));
    }

    [Fact]
    public void LevelStarsAreTakenOnceAndLightTheNextIcon()
    {
        // Start isn't used here because the save must hold Star1 and the run list Star2 before the
        // level loads.
        Setup.NewSave();
        Host.Start();
        XmlManager.Instance.UpdateXml("World1-1", "Star1", 1);
        GameManager.Instance.unlockLevelStarList.Add("Star2");
        Level level = Level.Load("World1-1");
        // The three star pickups are made after the load so each UnlockLevelStar sees both lists
        // when it starts.
        GameObject[] stars = Enumerable.Range(1, 3).Select(i => Host.Make("Star" + i)).ToArray();
        foreach (GameObject star in stars)
        {
            star.AddComponent<UnlockLevelStar>();
        }
        Host.Run(Host.FrameTime);
        // After a frame Star1 (saved) and Star2 (taken this run) are gone, Star3 remains, and only
        // the third icon stays dimmed at 0.5.
        Assert.Equal(new[] { false, false, true }, stars.Select(s => s.activeSelf));
        Assert.Equal(new[] { 1f, 1f, 0.5f }, level.stars.stars.transform.Cast<Transform>().Select(i => i.GetComponent<UnityEngine.UI.Image>().color.a));

        // An enemy's collider must not take the star; starList still holds only Star2.
        stars[2].SendMessage("OnTriggerEnter2D", Host.Make("Enemy").AddComponent<BoxCollider2D>());
        Assert.Equal(new[] { "Star2" }, level.stars.starList);
        // The player's collider takes Star3: the big-star sound plays, Star3 joins the list, its
        // icon reaches alpha 1 and the pickup is destroyed.
        stars[2].SendMessage("OnTriggerEnter2D", level.player.AddComponent<BoxCollider2D>());
        Host.Run(Host.FrameTime);
        Assert.Equal("Prop_BigStar", SoundManager.instance.propAudio.clip.name);
        Assert.Equal(new[] { "Star2", "Star3" }, level.stars.starList);
        Assert.Equal(1f, level.stars.stars.transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().color.a);
        // Unity's overloaded == reports a destroyed object as null, which is how the removed
        // pickup is detected.
        Assert.True(stars[2] == null);

        // Saving twice must not duplicate entries in GameManager's list.
        level.stars.SaveStarData();
        level.stars.SaveStarData();
        Assert.Equal(new[] { "Star2", "Star3" }, GameManager.Instance.unlockLevelStarList);
        // RemoveStarData empties both the manager's list and GameManager's.
        level.stars.RemoveStarData();
        Assert.Empty(level.stars.starList);
        Assert.Empty(GameManager.Instance.unlockLevelStarList);
    }

    [Fact]
    public void TheLuckDrawGivesOneRewardAfterTheAd()
    {
        Level level = Start();
        // Showing the panel stops time and deals the rewards face up, Reward1's clone landing on
        // card 1.
        level.luckDraw.gameObject.SetActive(true);
        Host.Run(Host.FrameTime);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Reward1(Clone)", level.luckDraw.rewardCards[1].transform.GetChild(0).name);
        // Host.Tap reports false for Card0 before the ad and true after it; with CLID 0, ImageAdc
        // is shown.
        Assert.False(Host.Tap("Card0"));
        Assert.True(level.luckDraw.ImageAdc.activeSelf);

        // Two WatchAds calls must send one BuyLuckDraw request and set the ad flag.
        string log = Setup.Log(() =>
        {
            level.luckDraw.WatchAds();
            level.luckDraw.WatchAds();
        });
        Assert.Single(log.Split('\n'), l => l.Contains("currentActivity.BuyLuckDraw()"));
        Assert.True(GameManager.Instance.isWatchAdsLuckDraw);
        // Success turns the cards to CardBack and hides the ad button, so one card can be picked.
        level.luckDraw.WatchADSuccess();
        Host.Run(Host.FrameTime);
        Assert.Equal("CardBack(Clone)", level.luckDraw.rewardCards[0].transform.GetChild(0).name);
        Assert.False(level.luckDraw.WatchAdsBtn.activeSelf);
        Assert.True(Host.Tap("Card0"));
        // A second success doesn't allow a second pick: Card1 then reports false.
        level.luckDraw.WatchADSuccess();
        Assert.False(Host.Tap("Card1"));

        // Closing restarts time; showing the panel again stops it once more.
        level.luckDraw.Close();
        Assert.Equal((1f, false), (Time.timeScale, level.luckDraw.gameObject.activeSelf));
        level.luckDraw.gameObject.SetActive(true);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void EveryLuckDrawRewardCanCome()
    {
        Level level = Start();
        // CLID 1 hides ImageAdc; lives start at 0 so a life reward shows as a rise.
        AllManage.CLID = 1;
        level.luckDraw.gameObject.SetActive(true);
        Assert.False(level.luckDraw.ImageAdc.activeSelf);
        PlayerPrefs.SetInt("ReviveMushroom", 0);
        // The seed and 40 draws are expected to bring up every reward; card 0 is drawn on
        // directly, with no ad step.
        Random.InitState(7);
        Transform card = level.luckDraw.rewardCards[0].transform;
        int grown = 0;
        for (int i = 0; i < 40; i++)
        {
            // The player is reset to small before each draw, so the check below concerns only that
            // draw.
            level.big.SetActive(false);
            level.small.SetActive(true);
            level.luckDraw.CardBtnEvent(card.gameObject);
            // Each draw adds one clone under the card, so the newest reward is the last child.
            string drawn = card.GetChild(card.childCount - 1).name;
            // Egg and Axes must both leave the player big; only Egg is counted, to show it came
            // up.
            if (drawn == "Egg(Clone)" || drawn == "Axes(Clone)")
            {
                Assert.Equal((true, false), (level.big.activeSelf, level.small.activeSelf));
                grown += drawn == "Egg(Clone)" ? 1 : 0;
            }
        }
        Assert.True(grown > 0);
        // Coin rewards add multiples of 50, and the coins text must show the saved total.
        int coins = PlayerPrefs.GetInt("Coins");
        Assert.True(coins > 0 && coins % 50 == 0);
        Assert.Equal(coins.ToString(), level.coins.coinsText.text);
        // The CoinsDouble reward sets a multiplier of 2.
        Assert.Equal(2, CoinsManager.instance.coins_Multiple);
        Assert.Equal(PlayerPrefs.GetInt("ReviveMushroom").ToString(), level.lives.reviveMushroomText.text);
        Assert.True(PlayerPrefs.GetInt("ReviveMushroom") > 0);
        // The Axes reward gives 5 bullets and lets the controller shoot.
        Assert.Equal((5, true), (level.bullets.bulletNum, level.controller.isShoot));
    }
}
