/*
 * Builds, in code, the objects a level scene's scripts expect and wires them together, so tests
 * can drive the level's UI and managers directly. Load first loads the named scene and waits a
 * frame. It then makes the player with its Big and Small children, a Canvas holding the timer,
 * keys, bullets, coins, lives, stars, GameUImanager and both victory panels, and a luck-draw panel
 * whose reward objects sit under a separate Prefabs object. Icons and Victory are shared builders
 * for rows of icons and for victory panels. The returned Level holds each wired component for the
 * tests to read.
 */
using CreativeSpore.SmartColliders;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A level scene laid out as the host would: the player, GameUImanager with its panels and key
/// icons, the victory and luck-draw panels and the level's managers, on top of the kept objects.
/// </summary>
class Level
{
    public GameObject player, big, small;
    public SmartPlatformController controller;
    public GameUImanager ui;
    public GameTimer timer;
    public KeysManager keys;
    public BulletManager bullets;
    public CoinsManager coins;
    public ReviveMushroomManager lives;
    public UnlockLevelStarManager stars;
    public VectoryManager victory, bossVictory;
    public WatchAdsLuckDraw luckDraw;

    /// <summary>Loads the scene, from a started game, and lays it out.</summary>
    public static Level Load(string sceneName, int time = 30)
    {
        SceneManager.LoadScene(sceneName);
        // LoadScene takes effect on the following frame, so one frame is run before building on
        // top of the new scene.
        Host.Run(Host.FrameTime);
        Level level = new Level();
        level.player = Host.Make("Player");
        level.player.tag = "Player";
        level.controller = level.player.AddComponent<SmartPlatformController>();
        level.player.AddComponent<Rigidbody2D>();
        // Big gets false and Small the default; the luck-draw test resets the same pair before
        // each draw.
        level.big = Host.Make("Big", level.player.transform, false);
        level.big.tag = "Player_Big";
        level.small = Host.Make("Small", level.player.transform);
        level.small.tag = "Player_Small";

        // The canvas is made with false and only activated once every field below is set, because
        // Unity runs Awake and OnEnable of components under an inactive parent only when it
        // becomes active.
        Transform canvas = Host.Make("Canvas", null, false).transform;
        level.timer = Host.Make("GameTimer", canvas).AddComponent<GameTimer>();
        level.timer.Timer = time;
        level.keys = Host.Make("KeysManager", canvas).AddComponent<KeysManager>();
        level.bullets = Host.Make("BulletManager", canvas).AddComponent<BulletManager>();
        level.coins = Host.Make("CoinsManager", canvas).AddComponent<CoinsManager>();
        level.coins.coinsText = Host.MakeText("CoinsText", canvas);
        level.lives = Host.Make("ReviveMushroomManager", canvas).AddComponent<ReviveMushroomManager>();
        level.lives.reviveMushroomText = Host.MakeText("LivesText", canvas);
        level.stars = Host.Make("UnlockLevelStarManager", canvas).AddComponent<UnlockLevelStarManager>();
        // Star icons start shown but dimmed to alpha 0.5; a taken star's icon is expected at alpha
        // 1.
        level.stars.stars = Icons("StarIcons", canvas, 3, true);
        foreach (Transform icon in level.stars.stars.transform)
        {
            icon.gameObject.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
        }

        level.ui = Host.Make("GameUImanager", canvas).AddComponent<GameUImanager>();
        level.ui.pausePanel = Host.Make("PausePanel", canvas, false);
        level.ui.GameOverPanel = Host.Make("GameOverPanel", canvas, false);
        level.ui.ResurrectionLanguage = Host.Make("CoinsRevive", level.ui.GameOverPanel.transform);
        level.ui.ResurrectionText = Host.Make("AdRevive", level.ui.GameOverPanel.transform);
        level.ui.keys = Icons("KeyIcons", canvas, 3, false);
        level.victory = Victory("VectoryPanel", canvas, VectoryManager.LevelType.normalLevel);
        level.bossVictory = Victory("BossLevelVectoryPanel", canvas, VectoryManager.LevelType.bossLevel);
        level.ui.VectoryPanel = level.victory.gameObject;
        level.ui.BossLevelVectoryPanel = level.bossVictory.gameObject;

        Transform prefabs = Host.Make("Prefabs", null, false).transform;
        level.luckDraw = Host.Make("LuckDrawPanel", canvas, false).AddComponent<WatchAdsLuckDraw>();
        level.luckDraw.rewardCards = new GameObject[3];
        level.luckDraw.Rewards = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // card is declared before MakeButton so the lambda can capture it, since a local can't
            // be used in its own initializer; each pass declares a new variable, so Card0's
            // callback passes Card0 and not the last card made.
            GameObject card = null;
            card = Host.MakeButton("Card" + i, level.luckDraw.transform, () => level.luckDraw.CardBtnEvent(card));
            level.luckDraw.rewardCards[i] = card;
            level.luckDraw.Rewards[i] = Host.Make("Reward" + i, prefabs);
        }
        level.luckDraw.cardBack = Host.Make("CardBack", prefabs);
        level.luckDraw.coins_Double = Host.Make("CoinsDouble", prefabs);
        level.luckDraw.coins_Mutiple50 = Host.Make("Coins50", prefabs);
        level.luckDraw.oneLife = Host.Make("OneLife", prefabs);
        level.luckDraw.bullet = Host.Make("Axes", prefabs);
        level.luckDraw.egg = Host.Make("Egg", prefabs);
        level.luckDraw.WatchAdsBtn = Host.MakeButton("WatchAdsBtn", level.luckDraw.transform, level.luckDraw.WatchAds);
        level.luckDraw.Tips = Host.MakeText("Tips", level.luckDraw.transform);
        level.luckDraw.ImageAdc = Host.Make("ImageAdc", level.luckDraw.transform);
        canvas.gameObject.SetActive(true);
        // A second frame lets the newly activated components run Start before the tests read them.
        Host.Run(Host.FrameTime);
        return level;
    }

    /// <summary>
    /// Makes a parent called name with count children named name0, name1 and so on, each given the
    /// shown flag; key, star and victory code switch these children one by one.
    /// </summary>
    static GameObject Icons(string name, Transform parent, int count, bool shown)
    {
        GameObject icons = Host.Make(name, parent);
        for (int i = 0; i < count; i++)
        {
            Host.Make(name + i, icons.transform, shown);
        }
        return icons;
    }

    /// <summary>
    /// One victory panel, made with false, of the given level type, with three hidden star icons
    /// and the time and coin texts that the victory count-down writes to.
    /// </summary>
    static VectoryManager Victory(string name, Transform parent, VectoryManager.LevelType type)
    {
        VectoryManager victory = Host.Make(name, parent, false).AddComponent<VectoryManager>();
        victory.m_LevelType = type;
        victory.vectoryStars = Icons(name + "Stars", victory.transform, 3, false);
        victory.surplusTimeText = Host.MakeText("TimeText", victory.transform);
        victory.vectoryCoinsText = Host.MakeText("CoinsText", victory.transform);
        return victory;
    }
}
