// The host: plays the part of the engine that Unity would, with the game's own classes. It lays
// out the first scene's kept objects, loads "Level" and, on sceneLoaded, lays out the menu the way
// the scene would, wiring each Button to its handler. The tests start the game through it too.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Each simulated frame is 0.02 s, so Run(2 * FrameTime) runs two frames.
    /// </summary>
    public const float FrameTime = 0.02f;
    public static Sprite unlockSprite, lockedSprite, passSprite, notPassSprite, notOpenSprite;
    /// <summary>
    /// Keeps Start from subscribing to sceneLoaded a second time when it is called again. Without
    /// it, every later "Level" load would lay out the menu once per earlier call.
    /// </summary>
    static bool listening;

    /// <summary>Starts the game as Unity would: the first scene, then the "Level" menu.</summary>
    public static void Start()
    {
        if (!listening)
        {
            // The handler is added before LoadScene so it catches that load. It fires on every
            // load of a scene named "Level", including reloads caused by later taps, and each time
            // it builds a fresh menu.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name == "Level")
                {
                    LayMenu();
                }
            };
            listening = true;
        }
        Engine.Reset();
        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("XmlManager").AddComponent<XmlManager>();
        GameObject sound = new GameObject("SoundManager");
        sound.SetActive(false);
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.otherAudio = Make("OtherAudio", sound.transform).AddComponent<AudioSource>();
        soundManager.propAudio = Make("PropAudio", sound.transform).AddComponent<AudioSource>();
        soundManager.boxAudio = Make("BoxAudio", sound.transform).AddComponent<AudioSource>();
        Clips(soundManager);
        sound.SetActive(true);
        GameObject music = new GameObject("MusicManager");
        // Same order as the sound manager: the clips are filled before activation triggers Awake.
        music.SetActive(false);
        Clips(music.AddComponent<MusicManager>());
        music.SetActive(true);
        // Waits at most 10 frames (0.2 s) and stops as soon as LevelInfo.xml exists. If the file
        // never appears, the scene loads anyway after the cap.
        for (int i = 0; i < 10 && !File.Exists(Application.persistentDataPath + "/LevelInfo.xml"); i++)
        {
            Engine.Frame(FrameTime);
        }
        // The load finishes on a later frame, so the two frames run next let sceneLoaded lay out
        // the menu and let its components start.
        SceneManager.LoadScene("Level");
        Run(2 * FrameTime);
    }

    /// <summary>Runs frames for the given seconds.</summary>
    public static void Run(float seconds)
    {
        // The 0.001 tolerance absorbs float drift in t. Example for 0.04: t runs 0 and 0.02, then
        // 0.04 fails the test, giving 2 frames. A length that is not a multiple rounds up, so 0.05
        // gives 3 frames.
        for (float t = 0f; t < seconds - 0.001f; t += FrameTime)
        {
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>Gives every AudioClip field a blank clip named as the field.</summary>
    static void Clips(MonoBehaviour manager)
    {
        // GetFields returns public fields only, and the filter keeps those declared exactly as
        // AudioClip. Each clip takes its field's name, so Program prints for example "music
        // BGM_Title".
        foreach (var field in manager.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(manager, new AudioClip { name = field.Name });
        }
    }

    /// <summary>
    /// With parent null the object sits at the scene root. Passing active as false lets callers add
    /// and wire components before any Awake runs.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent;
        obj.SetActive(active);
        return obj;
    }

    public static Text MakeText(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    /// <summary>An image button whose tap calls the handler, as the scene wires it.</summary>
    public static GameObject MakeButton(string name, Transform parent, UnityAction onTap)
    {
        GameObject obj = Make(name, parent);
        obj.AddComponent<Image>();
        // The tap handler is attached at build time, just as a scene's serialized onClick would
        // be.
        obj.AddComponent<Button>().onClick.AddListener(onTap);
        return obj;
    }

    /// <summary>Taps a Button, as a finger would: only an enabled Button on an active object.</summary>
    public static bool Tap(string name)
    {
        // The name, enabled and activeInHierarchy checks skip buttons a finger could not reach. If
        // several buttons share a name, the first one found wins.
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.enabled && b.gameObject.activeInHierarchy);
        if (button == null)
        {
            // Returns false without running frames when nothing matches.
            return false;
        }
        button.onClick.Invoke();
        // Two frames follow the click, so any scene load or Update work it starts has run before
        // the caller checks.
        Run(2 * FrameTime);
        return true;
    }

    static Sprite MakeSprite(string name)
    {
        // Sprites are told apart by reference, not content. The 100 by 100 rect only gives each
        // sprite a size.
        return new Sprite { name = name, rect = new Rect(0, 0, 100, 100) };
    }

    /// <summary>Lays out the "Level" menu: stats, world buttons and maps, World1's level buttons and the panels.</summary>
    static void LayMenu()
    {
        // Fresh sprites are made on every menu layout and kept in statics. Program compares the
        // menu's images against these same references, so they must be the ones handed to the
        // components below.
        unlockSprite = MakeSprite("unlock");
        lockedSprite = MakeSprite("locked");
        passSprite = MakeSprite("pass");
        notPassSprite = MakeSprite("notPass");
        notOpenSprite = MakeSprite("notOpen");
        Transform canvas = Make("Canvas", null, false).transform;

        DataShow dataShow = Make("DataShow", canvas).AddComponent<DataShow>();
        dataShow.openLevelStarText = MakeText("StarText", dataShow.transform);
        dataShow.lifeValueText = MakeText("LifeText", dataShow.transform);
        dataShow.coinsText = MakeText("CoinsText", dataShow.transform);
        dataShow.bulletText = MakeText("BulletText", dataShow.transform);

        PanelSwitch panels = Make("PanelSwitch", canvas).AddComponent<PanelSwitch>();
        // Panels start inactive, that is, closed.
        panels.settingPanel = Make("SettingPanel", canvas, false);
        panels.shopPanel = Make("ShopPanel", canvas, false);
        panels.NotEnoughStarPanel = Make("NotEnoughStarPanel", canvas, false);
        panels.CostStarUnlockLevelPanel = Make("CostStarUnlockLevelPanel", canvas, false);
        panels.CostStarText = MakeText("CostStarText", panels.CostStarUnlockLevelPanel.transform);
        MakeButton("CostStarBtn", panels.CostStarUnlockLevelPanel.transform, panels.CostStar);
        MakeButton("CloseCostStar", panels.CostStarUnlockLevelPanel.transform, () => panels.Close(panels.CostStarUnlockLevelPanel));
        GameObject lifeTipsPanel = Make("LifeTipsPanel", canvas, false);
        LifeTips lifeTips = lifeTipsPanel.AddComponent<LifeTips>();
        lifeTips.Tips = new[] { Make("Tip1", lifeTipsPanel.transform), Make("Tip2", lifeTipsPanel.transform), Make("Tip3", lifeTipsPanel.transform) };
        lifeTips.lifeText = MakeText("LifeTipsText", lifeTipsPanel.transform);
        MakeButton("WatchAdLifeBtn", lifeTipsPanel.transform, panels.lifeTipsEvent);
        // Program reads this array to list which panels are open, in this order.
        panels.allPanels = new[] { panels.settingPanel, panels.shopPanel, panels.NotEnoughStarPanel, panels.CostStarUnlockLevelPanel, lifeTipsPanel };
        MakeButton("SettingBtn", canvas, panels.Setting);
        MakeButton("ShopBtn", canvas, panels.Shop);
        MakeButton("CloseSetting", panels.settingPanel.transform, () => panels.Close(panels.settingPanel));

        Settings settings = panels.settingPanel.AddComponent<Settings>();
        settings.musicON = MakeButton("MusicOn", settings.transform, settings.musicBtnEvent);
        settings.musicOFF = MakeButton("MusicOff", settings.transform, settings.musicBtnEvent);
        settings.soundON = MakeButton("SoundOn", settings.transform, settings.soundBtnEvent);
        settings.soundOFF = MakeButton("SoundOff", settings.transform, settings.soundBtnEvent);
        LanguageController language = panels.settingPanel.AddComponent<LanguageController>();
        // Each local is declared before its button exists. The lambda captures the variable and
        // reads the finished button when tapped, because an object cannot be passed to its own
        // constructor call.
        GameObject english = null, simpleChinese = null, difficultChinese = null;
        language.EnglishBtn = english = MakeButton("English", settings.transform, () => language.EnglishBtnEvent(english));
        language.SimpleChineseBtn = simpleChinese = MakeButton("SimpleChinese", settings.transform, () => language.SimpleChineseBtnEvent(simpleChinese));
        language.DifficultChineseBtn = difficultChinese = MakeButton("DifficultChinese", settings.transform, () => language.DifficultChineseBtnEvent(difficultChinese));
        foreach (GameObject button in new[] { english, simpleChinese, difficultChinese })
        {
            // Each language button gets a child named Mark.
            Make("Mark", button.transform);
        }
        language.languageTransformList.Add(MakeLanguageText("SettingTitle", settings.transform));
        GameObject logo = Make("Logo", canvas, false);
        logo.AddComponent<Image>();
        logo.AddComponent<RectTransform>();
        LanguageSpriteTransform logoSprites = logo.AddComponent<LanguageSpriteTransform>();
        logoSprites.EnglishSprite = MakeSprite("LogoEnglish");
        logoSprites.SimpleChineseSprite = MakeSprite("LogoSimpleChinese");
        logoSprites.DifficultChineseSprite = MakeSprite("LogoDifficultChinese");
        logo.SetActive(true);
        language.languageTransformSpriteList.Add(logo);

        MenuManager menu = Make("Menu", canvas).AddComponent<MenuManager>();
        menu.unlockSprite = unlockSprite;
        menu.lockedSprite = lockedSprite;
        menu.btnEffect = Make("BtnEffect", menu.transform);
        Transform mapCanvas = Make("MapCanvas", canvas).transform;
        mapCanvas.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        menu.levelMaps = new GameObject[5];
        menu.levelMapMenuBtns = new GameObject[5];
        // Builds five maps, Map1 to Map5, each with a Background and an empty Levels child. It
        // also builds five world buttons named "0" to "4", 200 units apart on x.
        for (int i = 0; i < 5; i++)
        {
            menu.levelMaps[i] = Make("Map" + (i + 1), mapCanvas);
            Make("Background", menu.levelMaps[i].transform).AddComponent<RectTransform>().sizeDelta = new Vector2(960, 720);
            Make("Levels", menu.levelMaps[i].transform);
            GameObject worldButton = null;
            // worldButton is declared inside the loop, so each lambda has its own copy. Tapping
            // "2" passes the third button to levelMapMenuBtnEvent.
            worldButton = MakeButton(i.ToString(), menu.transform, () => menu.levelMapMenuBtnEvent(worldButton));
            worldButton.transform.position = new Vector3(i * 200, 0, 0);
            menu.levelMapMenuBtns[i] = worldButton;
        }
        // Only Map1 gets level buttons: these eight, under its Levels child.
        string[] world1 = { "World1-1", "World1-2", "World1-3A", "World1-3B", "World1-4", "World1-5", "World1-Care", "World1-Boss" };
        foreach (string levelName in world1)
        {
            GameObject levelButton = Make(levelName, menu.levelMaps[0].transform.Find("Levels"), false);
            ChooseLevelBtn chooseLevelBtn = levelButton.AddComponent<ChooseLevelBtn>();
            chooseLevelBtn.CostStarUnlockLevelPanel = panels.CostStarUnlockLevelPanel;
            chooseLevelBtn.CostStarText = panels.CostStarText;
            chooseLevelBtn.passBtnLevel = passSprite;
            chooseLevelBtn.notPassBtnLevel = notPassSprite;
            chooseLevelBtn.notOpenBtnLevel = notOpenSprite;
            chooseLevelBtn.m_fingertip = Make("FingerTip", levelButton.transform, false);
            chooseLevelBtn.m_fingertip.AddComponent<FingerTip>();
            chooseLevelBtn.LifeTips = lifeTipsPanel;
            levelButton.AddComponent<Image>();
            levelButton.AddComponent<RectTransform>();
            levelButton.AddComponent<Button>().onClick.AddListener(chooseLevelBtn.LevelBtnEvent);
            Transform stars = Make("Stars", levelButton.transform, false).transform;
            // Adds inactive star children "1", "2" and "3". Program reports the name of the first
            // active one.
            for (int s = 1; s <= 3; s++)
            {
                Make(s.ToString(), stars, false);
            }
            Make("New", levelButton.transform, false);
            levelButton.SetActive(true);
        }

        ShopManager shop = panels.shopPanel.AddComponent<ShopManager>();
        Transform shopPanel = shop.transform;
        shop.maxBulletNumText_English = MakeText("BulletEnglish", shopPanel);
        shop.maxBulletNumText_ChineseSimplified = MakeText("BulletSimpleChinese", shopPanel);
        shop.maxBulletNumText_ChineseTraditional = MakeText("BulletDifficultChinese", shopPanel);
        shop.costPriceBullet = Make("BulletCost", shopPanel);
        shop.bulletPriceText = MakeText("BulletPrice", shop.costPriceBullet.transform);
        // The shop's price texts start as 100, 100 and 50.
        shop.bulletPriceText.text = "100";
        shop.lifePriceText = MakeText("LifePrice", shopPanel);
        shop.lifePriceText.text = "100";
        shop.unlockLevelStarPriceText = MakeText("StarPrice", shopPanel);
        shop.unlockLevelStarPriceText.text = "50";
        shop.menu = menu.gameObject;
        shop.mapCanvas = mapCanvas.gameObject;
        shop.BuyOpenAllLevelKeyBtn = MakeButton("OpenAllLevelsBtn", shopPanel, shop.OpenAllLevels);
        shop.NoBuyOpenAllLevelKeyBtn = Make("AllLevelsOpen", shopPanel);
        MakeButton("BuyBulletBtn", shopPanel, shop.BuyBullet);
        MakeButton("BuyLifeBtn", shopPanel, shop.BuyLife);
        MakeButton("BuyStarBtn", shopPanel, shop.BuyUnolockLevelStar);
        MakeButton("BuyCoinsPackBtn", shopPanel, shop.CostMoneyBuyCoinsPack);
        MakeButton("BuyBoxOfCoinsBtn", shopPanel, shop.CostMoneyBuyOneBoxOfCoins);
        MakeButton("CloseShop", shopPanel, shop.CloseThisPanel);
        MakeLanguageText("ShopTitle", shopPanel);

        OpenAllLevelResult openAll = Make("OpenAllLevelResult", canvas, false).AddComponent<OpenAllLevelResult>();
        openAll.menu = menu.gameObject;
        openAll.mapCanvas = mapCanvas.gameObject;
        openAll.BuyOpenAllLevelKeyBtn = shop.BuyOpenAllLevelKeyBtn;
        openAll.NoBuyOpenAllLevelKeyBtn = shop.NoBuyOpenAllLevelKeyBtn;
        openAll.OpenAllLevelsBuyPanel = Make("OpenAllLevelsBuyPanel", canvas, false);
        openAll.gameObject.SetActive(true);
        canvas.gameObject.SetActive(true);
    }

    /// <summary>A text shown in the chosen language: English, SimpleChinese and DifficultChinese children.</summary>
    static GameObject MakeLanguageText(string name, Transform parent)
    {
        // Built inactive so LanguageTransform wakes with its three children already assigned.
        GameObject obj = Make(name, parent, false);
        LanguageTransform texts = obj.AddComponent<LanguageTransform>();
        texts.English = Make("English", obj.transform);
        texts.SimpleChinese = Make("SimpleChinese", obj.transform);
        texts.DifficultChinese = Make("DifficultChinese", obj.transform);
        obj.SetActive(true);
        return obj;
    }
}
