using System.IO;
using System.Linq;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The other version's menu of 15 levels, its characters, gems, ads and level pieces.</summary>
public class OtherVersionTests
{
    /// <summary>
    /// Begin reassigns both fields, so after a rebuild they point at the newest scene's components.
    /// </summary>
    GameCtrl game;
    UIcontrol ui;

    /// <summary>
    /// Lets a test tell whether a load call actually switched scenes.
    /// </summary>
    static string Scene { get { return SceneManager.GetActiveScene().name; } }
    /// <summary>
    /// The gem balance is stored as a float under the Gems key, so comparisons use float literals
    /// such as 80f.
    /// </summary>
    static float Gems { get { return PlayerPrefs.GetFloat("Gems"); } }

    /// <summary>Lays out the scene as the host would; a restart keeps the saved data.</summary>
    void Begin(bool restart = false)
    {
        // A restart skips NewSave, so the save folder and the data.txt written earlier stay in
        // use.
        if (!restart)
        {
            Setup.NewSave();
        }
        Engine.Reset();
        // Objects made with false start inactive; the canvas and GameCtrl are enabled only at the
        // end of Begin, after every field is assigned.
        Transform prefabs = Host.Make("Prefabs", null, false).transform;
        for (int i = 1; i <= 6; i++)
        {
            GameObject prefab = Host.Make("player" + i, prefabs);
            // The prefabs carry Rigidbody2D too, which is why PlayerIn filters on the (Clone)
            // suffix.
            prefab.AddComponent<Rigidbody2D>().simulated = false;
            Resources.Register("prefabs/player" + i, prefab);
        }
        Transform canvas = Host.Make("Canvas", null, false).transform;
        ui = Host.Make("UIcontrol", canvas).AddComponent<UIcontrol>();
        ui.mainBtn = new[] { Host.Make("Main0", canvas).AddComponent<Button>(), Host.Make("Main1", canvas).AddComponent<Button>() };
        ui.uiObj = new[] { Host.Make("Page0", canvas), Host.Make("Page1", canvas, false) };
        // Buttons are named 1 to 15 so Host.Tap can reach them by name; the Image child each gets
        // is the lock overlay the tests read, hidden on unlocked levels.
        ui.livesBtn = Enumerable.Range(1, 15).Select(n => Host.Make(n.ToString(), ui.uiObj[0].transform).AddComponent<Button>()).ToArray();
        foreach (Button button in ui.livesBtn)
        {
            Host.Make("Image", button.transform);
        }
        ui.StoreUI = Host.Make("Store", canvas, false);
        ui.HintText = Host.MakeText("HintText", canvas);
        ui.GemText = Host.MakeText("GemText", canvas);

        game = Host.Make("GameCtrl", null, false).AddComponent<GameCtrl>();
        Transform own = game.transform;
        // Seven entries, each with a shown locked object and a hidden owned object, for the store
        // to swap.
        game.Players = Enumerable.Range(1, 7).Select(n => new GameCtrl.Player { NotUnlockPlayer = Host.Make("Locked" + n, own), UnlockPlayer = Host.Make("Owned" + n, own, false) }).ToArray();
        game.victoryObj = Host.Make("Victory", own);
        game.overObj = Host.Make("Over", own);
        game.loadingPanel = Host.Make("Loading", own, false);
        game.textTiShi = Host.MakeText("TiShi", own);
        game.GemText = Host.MakeText("GemText", own);
        game._text = Host.MakeText("Hint", own);
        canvas.gameObject.SetActive(true);
        game.gameObject.SetActive(true);
        // One frame lets the start-up code read the save and show the lock overlays.
        Host.Run(Host.FrameTime);
    }

    /// <summary>
    /// data.txt maps a level key such as "0" to whether that level is unlocked.
    /// </summary>
    Dictionary<string, bool> Saved()
    {
        return JsonMapper.ToObject<Dictionary<string, bool>>(File.ReadAllText(Application.persistentDataPath + "/data.txt"));
    }

    static GameObject PlayerIn()
    {
        // SingleOrDefault gives null when nothing is spawned and throws if two clones exist, so it
        // also proves an old player was removed.
        return Object.FindObjectsOfType<Rigidbody2D>().Select(b => b.gameObject).SingleOrDefault(o => o.name.EndsWith("(Clone)"));
    }

    [Fact]
    public void LevelsOpenInOrderAndTheSaveKeepsThem()
    {
        Begin();
        // A new save unlocks only key "0"; button 1 and level 1 use that key, so level n reads key
        // n-1.
        Assert.Equal(Enumerable.Range(0, 15).Select(i => i == 0), Enumerable.Range(0, 15).Select(i => Saved()[i.ToString()]));
        Assert.Equal(new[] { false, true, true }, ui.livesBtn.Take(3).Select(b => b.transform.Find("Image").gameObject.activeSelf));
        // Level 2 needs key "1", which is false, so the hint appears and no scene loads.
        game.LoadScenes(2);
        Host.Run(Host.FrameTime);
        Assert.Equal("尚未解锁！", game._text.text);
        Assert.NotEqual("2", Scene);
        // After half a second the hint is reset to a single space, not emptied.
        Host.Run(0.5f);
        Assert.Equal(" ", game._text.text);
        game.LoadScenes(0);
        game.LoadScenes(1);
        Host.Run(Host.FrameTime);
        Assert.Equal(("1", false, false), (Scene, game.victoryObj.activeSelf, game.overObj.activeSelf));
        Assert.Equal("player1(Clone)", PlayerIn().name);
        Assert.True(PlayerIn().GetComponent<Rigidbody2D>().simulated);

        // SaveData(3) sets keys 0 to 3 to true and leaves key 4 false, so after the rebuild button
        // index 3 is open and button index 4 still shows its lock.
        game.SaveData(3);
        Assert.Equal(new[] { true, true, true, true, false }, Enumerable.Range(0, 5).Select(i => Saved()[i.ToString()]));
        Begin(true);
        Assert.False(ui.livesBtn[3].transform.Find("Image").gameObject.activeSelf);
        Assert.True(ui.livesBtn[4].transform.Find("Image").gameObject.activeSelf);
        game.LoadScenes(4);
        Host.Run(Host.FrameTime);
        Assert.Equal("4", Scene);
        // Level 5 needs key 4, which is still false, so the hint and the loading panel both
        // appear; the panel hides again within 0.3 seconds.
        game.OnNextClick(5);
        Host.Run(Host.FrameTime);
        Assert.Equal(("尚未解锁！", true), (game._text.text, game.loadingPanel.activeSelf));
        Host.Run(0.3f);
        Assert.False(game.loadingPanel.activeSelf);
        game.OnNextClick(14);
        Host.Run(Host.FrameTime);
        // game == null uses Unity's equality for destroyed objects, so this checks that leaving
        // for scene 0 destroyed GameCtrl.
        Assert.Equal(("0", true), (Scene, game == null));
        Begin(true);
        game.OnHomeClick();
        Host.Run(Host.FrameTime);
        Assert.True(game == null);
    }

    [Fact]
    public void CharactersAreBoughtWithGemsAndChosenWhenOwned()
    {
        Begin();
        Assert.True(game.Players[0].UnlockPlayer.activeSelf);
        // With no gems, the buy is refused and the hint names a price of 120.
        game.playerPay(2);
        Assert.Equal("需要120钻石！", game._text.text);
        PlayerPrefs.SetFloat("Gems", 500);
        game.playerPay(2);
        game.playerPay(6);
        // 500 minus 120 for character 2 leaves 380, and 80 remains after character 6, so character
        // 6 cost 300.
        Assert.Equal((80f, "购买成功!！"), (Gems, game._text.text));
        Assert.Equal((true, false), (game.Players[5].UnlockPlayer.activeSelf, game.Players[5].NotUnlockPlayer.activeSelf));
        game.playerPay(3);
        // Character 3 costs 160, more than the 80 left, so the balance and the player3 flag stay
        // unchanged.
        Assert.Equal((80f, "需要160钻石！", 0), (Gems, game._text.text, PlayerPrefs.GetInt("player3")));

        // An unowned character spawns nothing.
        game.playerSelect(3);
        Assert.Null(PlayerIn());
        game.playerSelect(2);
        Assert.Equal(("player2", "player2(Clone)", "已选择"), (PlayerPrefs.GetString("PlayerName"), PlayerIn().name, game._text.text));
        // After a frame only the player6 clone remains, because PlayerIn would throw if player2
        // were still there.
        game.playerSelect(6);
        Host.Run(Host.FrameTime);
        Assert.Equal("player6(Clone)", PlayerIn().name);
        game.FreeDima();
        game.addDiam("25");
        Host.Run(Host.FrameTime);
        // 115 is the 80 left after buying, plus 25 from addDiam, plus 10 more that arrives with
        // FreeDima.
        Assert.Equal("115", game.GemText.text);
    }

    [Fact]
    public void AdCallsReachTheAndroidSideAndTheStrategyIsKept()
    {
        Begin();
        // PolicyValue works through GameManager.Instance, so a GameManager must exist first.
        new GameObject("GameManager").AddComponent<GameManager>();
        PolicyValue policy = new GameObject("PolicyValue").AddComponent<PolicyValue>();
        string log = Setup.Log(() =>
        {
            game.InterstitialPlay();
            game.BannerPlay();
            policy.OnAdButton();
        });
        Assert.Contains("com.misatra.yrttt.Advertising.ShowInterstitialAd(1)", log);
        Assert.Contains("com.misatra.yrttt.Advertising.ShowBannerAd()", log);
        Assert.Contains("com.misatra.yrttt.Advertising.ShowInterstitialAd(2)", log);
        // Dereference stores its argument after a GG prefix, replacing the earlier value.
        policy.Dereference("3");
        Assert.Equal("GG3", GameManager.Instance.isGetOrinNumGG);
        policy.Dereference("1");
        Assert.Equal("GG1", GameManager.Instance.isGetOrinNumGG);
        // With CLID at 0, AddDiamond grants 10 gems and also refreshes UIcontrol's gem text.
        AllManage.CLID = 0;
        policy.AddDiamond("");
        Assert.Equal((10f, "10"), (Gems, ui.GemText.text));
        game.setGuangGao();
        // The ad hint is showing at 2.9 seconds and reset to a space by 3.1 seconds.
        Host.Run(2.9f);
        Assert.Equal("点击广告，免费获得钻石！", game._text.text);
        Host.Run(0.2f);
        Assert.Equal(" ", game._text.text);
    }

    [Fact]
    public void TheMenuPagesLevelButtonsAndStoreWork()
    {
        Begin();
        // Main1 shows page 0 and Main0 shows page 1, so the tap order here checks both directions.
        Host.Tap("Main1");
        Assert.Equal((true, false), (ui.uiObj[0].activeSelf, ui.uiObj[1].activeSelf));
        Host.Tap("Main0");
        Assert.Equal((false, true), (ui.uiObj[0].activeSelf, ui.uiObj[1].activeSelf));
        Host.Tap("Main1");
        Host.Tap("3");
        Assert.Equal("尚未解锁！", game._text.text);
        ui.StoreClick(1);
        Assert.True(ui.StoreUI.activeSelf);
        ui.StoreClick(2);
        Assert.False(ui.StoreUI.activeSelf);

        ui.StoreClick(1);
        // pay only sends the request to the Android side; gems arrive later through DwonZuanShi.
        Assert.Contains("currentActivity.Pay(2, 20, 充值200钻石)", Setup.Log(() => ui.pay(2)));
        Assert.Equal(0f, Gems);
        // A failure result leaves the balance at 0 and the store open; success adds 200 and closes
        // the store.
        ui.DwonZuanShi("支付失败");
        Assert.Equal((0f, true), (Gems, ui.StoreUI.activeSelf));
        ui.DwonZuanShi("支付成功");
        Assert.Equal((200f, false, "购买成功!"), (Gems, ui.StoreUI.activeSelf, ui.HintText.text));
        ui.pay(1);
        ui.DwonZuanShi("支付成功");
        ui.ReissueDaoJu("2");
        // The balance goes from 200 to 500 over one successful pay(1) and one reissue of item 2.
        Assert.Equal((500f, "500"), (Gems, ui.GemText.text));
        ui.onErrorResponse("支付失败");
        Assert.Equal("支付失败!", ui.HintText.text);
        ui.onPayFailResponse("支付取消");
        Assert.Equal("取消支付!", ui.HintText.text);
        // Both failure hints are reset to a space within 0.6 seconds.
        Host.Run(0.6f);
        Assert.Equal(" ", ui.HintText.text);
        Host.Tap("1");
        Assert.Equal("1", Scene);
    }

    [Fact]
    public void LevelPiecesMoveBetweenTheirEndsAndCarryWhatLandsOnThem()
    {
        Setup.NewSave();
        // Each piece is given its expected travel ends; vertical pieces are measured on y and
        // horizontal ones on x.
        var pieces = new (MonoBehaviour piece, float low, float high, bool vertical)[]
        {
            (Host.Make("Block").AddComponent<BlockRemove>(), -1, 3, true), (Host.Make("Car2").AddComponent<carLevel2>(), 0, 4, false),
            (Host.Make("Car5").AddComponent<level5xcq>(), 15, 18, false), (Host.Make("Car7").AddComponent<level7xcq>(), 20, 23, false),
            (Host.Make("Car9").AddComponent<level9CC>(), 24, 28, false)
        };
        foreach (var p in pieces)
        {
            // Horizontal pieces start one unit below their high end, so Car2 starts at x 3.
            p.piece.transform.position = p.vertical ? new Vector3(0, 2, 0) : new Vector3(p.high - 1, 0, 0);
        }
        KiteRemove kite = Host.Make("Kite").AddComponent<KiteRemove>();
        MonoBehaviour[] carriers = pieces.Select(p => p.piece).Append(kite).ToArray();
        GameObject[] riders = carriers.Select(c => Host.Make("Rider")).ToArray();
        for (int i = 0; i < carriers.Length; i++)
        {
            // Each carrier gets its own rider through a collision, which should parent the rider
            // to it.
            carriers[i].gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(riders[i]));
        }
        BgMove background = Host.Make("Background").AddComponent<BgMove>();
        float[] lowest = pieces.Select(p => 99f).ToArray(), highest = pieces.Select(p => -99f).ToArray();
        for (int frame = 0; frame < 600; frame++)
        {
            Host.Run(Host.FrameTime);
            for (int i = 0; i < pieces.Length; i++)
            {
                Vector3 at = pieces[i].piece.transform.position;
                // The lowest and highest positions over 600 frames must land within 0.05 past each
                // end and 0.03 short of it.
                lowest[i] = System.Math.Min(lowest[i], pieces[i].vertical ? at.y : at.x);
                highest[i] = System.Math.Max(highest[i], pieces[i].vertical ? at.y : at.x);
            }
        }
        for (int i = 0; i < pieces.Length; i++)
        {
            Assert.InRange(lowest[i], pieces[i].low - 0.05f, pieces[i].low + 0.03f);
            Assert.InRange(highest[i], pieces[i].high - 0.03f, pieces[i].high + 0.05f);
        }
        // Car2's rider started at x 0 when Car2 was at 3; keeping the -3 offset shows the rider
        // moved with it.
        Assert.InRange(riders[1].transform.position.x - pieces[1].piece.transform.position.x, -3.01f, -2.99f);
        Assert.InRange(background.transform.position.x, 11.9f, 12.1f);

        // The kite stays still until a Player collider enters its trigger, then moves about 2
        // units left within a second.
        Assert.Equal(0f, kite.transform.position.x);
        kite.gameObject.SendMessage("OnTriggerEnter2D", Host.Make("Player").AddComponent<BoxCollider2D>());
        Host.Run(1f);
        Assert.InRange(kite.transform.position.x, -2.1f, -1.9f);
        for (int i = 0; i < carriers.Length; i++)
        {
            Assert.Equal(carriers[i].transform, riders[i].transform.parent);
            // Ending the collision unparents the rider.
            carriers[i].gameObject.SendMessage("OnCollisionExit2D", new Collision2D(riders[i]));
            Assert.Null(riders[i].transform.parent);
        }
    }

    [Fact]
    public void TheStartTextBlinks()
    {
        Setup.NewSave();
        // The start text blinks: it is shown at 0.5 seconds, empty at 0.8 and shown again at 1.1.
        Test blink = Host.Make("StartText").AddComponent<Test>();
        blink.UIText = Host.MakeText("Text", null);
        Host.Run(0.5f);
        Assert.Equal("开始游戏", blink.UIText.text);
        Host.Run(0.3f);
        Assert.Equal("", blink.UIText.text);
        Host.Run(0.3f);
        Assert.Equal("开始游戏", blink.UIText.text);
    }
}
