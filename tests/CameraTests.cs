/*
 * Exercises the level camera, its two parallax layer cameras, the camera zones, the section exits
 * and the transfer trigger. Every test but the last calls Begin first, which starts a fresh save
 * and host, loads a scene, and builds a player and a main camera with one child camera per
 * parallax layer. The tests raise trigger and collision messages with SendMessage in place of
 * physics contacts, then advance time with Host.Run and check transforms and component state. Exit
 * and Push build and drive a SendNextPos exit for the exit tests. The FingerTip test only needs a
 * save and builds its own object.
 */
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using CreativeSpore.SmartColliders;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The level's camera with its parallax layer cameras, the player, and the section exits.</summary>
public class CameraTests
{
    /// <summary>
    /// Begin overwrites these on every call, so after a loop over Begin the asserts only see the
    /// objects from the last run.
    /// </summary>
    GameObject player, big, cameraObject;
    SmartPlatformController controller;
    ProCamera2DParallax parallax;
    /// <summary>
    /// Each mask has one bit. Begin adds sky first and far second, so their layers sit at
    /// ParallaxLayers index 0 and 1. Exit reuses the same masks, which lets the exit tests read the
    /// exit's colour and speed back from those two indexes.
    /// </summary>
    static readonly LayerMask sky = new LayerMask { value = 1 }, far = new LayerMask { value = 2 };

    /// <summary>
    /// pixelPerfect adds the pixel-perfect components after the parallax. boxFirst chooses whether
    /// PixelPerfectCameraCtrl is added before or after ProCamera2D, so the follow test can run with
    /// both component orders.
    /// </summary>
    void Begin(string sceneName = "World1-1", bool pixelPerfect = false, bool boxFirst = true)
    {
        Setup.NewSave();
        Host.Start();
        SceneManager.LoadScene(sceneName);
        // Unity only completes LoadScene on a later frame, so one frame runs before any object is
        // added to the new scene.
        Host.Run(Host.FrameTime);
        // The player is made with false and only activated once its tag and all its components are
        // in place; the camera below is built the same way.
        player = Host.Make("Player", null, false);
        player.tag = "Player";
        controller = player.AddComponent<SmartPlatformController>();
        player.AddComponent<SmartPlatformCollider>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        // The vertical exit test turns off this Player_Big child.
        big = Host.Make("Big", player.transform);
        big.tag = "Player_Big";
        player.SetActive(true);

        cameraObject = Host.Make("Main Camera", null, false);
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        if (!boxFirst)
        {
            cameraObject.AddComponent<ProCamera2D>();
        }
        // The default box spans -100 to 100 on each axis. The follow test's first target at x 50
        // lies inside it, so the camera reaches that x exactly.
        cameraObject.AddComponent<PixelPerfectCameraCtrl>().BoundingBox = new Rect(-100, -100, 200, 200);
        if (boxFirst)
        {
            cameraObject.AddComponent<ProCamera2D>();
        }
        parallax = cameraObject.AddComponent<ProCamera2DParallax>();
        // Each mask gets a child camera named after its mask value, and that camera is registered
        // as a parallax layer.
        foreach (LayerMask mask in new[] { sky, far })
        {
            Camera layer = Host.Make("Layer" + mask.value, cameraObject.transform).AddComponent<Camera>();
            parallax.ParallaxLayers.Add(new ProCamera2DParallaxLayer { ParallaxCamera = layer, LayerMask = mask });
        }
        if (pixelPerfect)
        {
            cameraObject.AddComponent<ProCamera2DPixelPerfect>();
            cameraObject.AddComponent<SetSonCameraSize>();
        }
        // The camera is activated only once both layers are listed and the optional pixel-perfect
        // parts are added.
        cameraObject.SetActive(true);
    }

    [Fact]
    public void LeavingAZoneOnItsSideEasesTheCameraBoxToTheNextSection()
    {
        Begin();
        PixelPerfectCameraCtrl box = cameraObject.GetComponent<PixelPerfectCameraCtrl>();
        // The box is 20 by 12 at the origin. The zone's start and end span x 20 to 50 and y 0 to
        // 12, so the section beyond it is 30 wide.
        box.BoundingBox = new Rect(0, 0, 20, 12);
        CameraRectCtrl zone = Host.Make("Zone", null, false).AddComponent<CameraRectCtrl>();
        zone.PlayerIsOnThisRight = true;
        zone.startTransform = Host.Make("Start").transform;
        zone.startTransform.position = new Vector3(20, 0, 0);
        zone.endTransform = Host.Make("End").transform;
        zone.endTransform.position = new Vector3(50, 12, 0);
        zone.m_Camera = cameraObject;
        zone.gameObject.SetActive(true);
        // PlayerIsOnThisRight is set and the player is at x -1. The asserts expect the box to keep
        // x 0 and width 20.
        player.transform.position = new Vector3(-1, 0, 0);
        zone.gameObject.SendMessage("OnTriggerExit2D", player.GetComponent<Collider2D>());
        Host.Run(1f);
        Assert.Equal((0f, 20f), (box.BoundingBox.x, box.BoundingBox.width));
        Assert.InRange(cameraObject.transform.position.x, 8.88f, 8.9f);

        // At x 1 the box eases toward the section: after one second its x is between 15 and 19.9.
        // After 3.6 seconds in total it reaches x 20 with width 30.
        player.transform.position = new Vector3(1, 0, 0);
        zone.gameObject.SendMessage("OnTriggerExit2D", player.GetComponent<Collider2D>());
        Host.Run(1f);
        Assert.InRange(box.BoundingBox.x, 15f, 19.9f);
        Host.Run(2.6f);
        Assert.InRange(box.BoundingBox.x, 19.9f, 20f);
        Assert.InRange(box.BoundingBox.width, 29.9f, 30.1f);
        Assert.InRange(cameraObject.transform.position.x, 28.8f, 28.9f);
        // This resets x by hand and runs one more second, which checks that the finished easing no
        // longer writes to the box.
        box.BoundingBox.x = 0f;
        Host.Run(1f);
        Assert.Equal(0f, box.BoundingBox.x);

        // With PlayerIsOnThisDown also set, the player's y now decides the result. At y 1 the box
        // stays at x 0, and at y -1 it eases again.
        zone.PlayerIsOnThisDown = true;
        player.transform.position = new Vector3(1, 1, 0);
        zone.gameObject.SendMessage("OnTriggerExit2D", player.GetComponent<Collider2D>());
        Host.Run(1f);
        Assert.Equal(0f, box.BoundingBox.x);
        player.transform.position = new Vector3(1, -1, 0);
        zone.gameObject.SendMessage("OnTriggerExit2D", player.GetComponent<Collider2D>());
        Host.Run(1f);
        Assert.InRange(box.BoundingBox.x, 15f, 19.9f);
    }

    [Fact]
    public void TheCameraFollowsThePlayerButStaysInsideItsBox()
    {
        // The same checks run with both component orders, so the follow result must not depend on
        // which component was added first.
        foreach (bool boxFirst in new[] { true, false })
        {
            Begin(boxFirst: boxFirst);
            cameraObject.GetComponent<ProCamera2D>().AddCameraTarget(player.transform, 1f, 1f, 0f, Vector2.zero);
            player.transform.position = new Vector3(50, 0, 0);
            Host.Run(Host.FrameTime);
            // With the target inside the box, the camera lands on it within one frame. With the
            // target at x 150, the camera stops short and holds the same x over three frames.
            Assert.Equal(50f, cameraObject.transform.position.x);
            player.transform.position = new Vector3(150, 0, 0);
            for (int i = 0; i < 3; i++)
            {
                Host.Run(Host.FrameTime);
                Assert.InRange(cameraObject.transform.position.x, 91.1f, 91.12f);
            }
        }
    }

    [Fact]
    public void TheLevelCameraIsPixelPerfectAndTheMusicFitsTheScene()
    {
        // Begin runs again for each scene, and each scene must start its own music clip.
        foreach (var (scene, music) in new[] { ("World1-1", "BGM_Land"), ("World4-1", "BGM_Snow"), ("World2-1", "BGM_Sea"), ("World1-Boss", "BGM_Boss") })
        {
            Begin(scene, true);
            Assert.Equal(music, MusicManager.instance.GetComponent<AudioSource>().clip.name);
        }
        // Only the last scene's camera is checked here. The main camera and both layer cameras
        // must share one orthographic size, and the parallax root must take the main camera's x
        // and y.
        cameraObject.transform.position = new Vector3(3, 4, 0);
        Host.Run(Host.FrameTime);
        Assert.All(cameraObject.GetComponentsInChildren<Camera>(), c => Assert.InRange(c.orthographicSize, 7.82f, 7.83f));
        Assert.Equal((3f, 4f, false), (parallax.RootPosition.x, parallax.RootPosition.y, parallax.ParallaxVertical));
    }

    SendNextPos Exit(bool horizontal, bool withRoot)
    {
        // The exit starts inactive, and its arrival point is (100, 5). With withRoot, a NextScreen
        // root is added at x 90. The colour's blue and the background speed are the values the
        // exit test later reads back from the layers.
        SendNextPos exit = Host.Make("Exit", null, false).AddComponent<SendNextPos>();
        exit.isHorizontal = horizontal;
        exit.playerTrans = Host.Make("Arrival").transform;
        exit.playerTrans.position = new Vector3(100, 5, 0);
        if (withRoot)
        {
            exit.targetRootTransform = Host.Make("NextScreen").transform;
            exit.targetRootTransform.position = new Vector3(90, 0, 0);
        }
        exit.BackGround_SkyLayer = sky;
        exit.BackGround_0Layer = far;
        exit.Bg0_Speed = 0.3f;
        exit.BgColor = new Color(0.2f, 0.4f, 0.8f, 1f);
        exit.gameObject.SetActive(true);
        return exit;
    }

    void Push(SendNextPos exit, float normalX)
    {
        // Raises the exit's collision-stay message from the player, with a single contact whose
        // normal has x equal to normalX and zero y and z.
        exit.gameObject.SendMessage("OnSmartCollisionStay2D", new SmartCollision2D
        {
            gameObject = player,
            contacts = new[] { new SmartContactPoint { normal = new Vector3(normalX, 0, 0) } }
        });
    }

    [Fact]
    public void PushingIntoAnExitWalksThePlayerOnAndMovesThemToTheNextSection()
    {
        Begin();
        SendNextPos exit = Exit(true, true);
        cameraObject.GetComponent<ProCamera2D>().AddCameraTarget(exit.transform, 1f, 1f, 0f, Vector2.zero);
        GameManager.Instance.isOutCameraDie = true;
        controller.horizontalCoefficient = 1f;
        // The first push comes while the player is not grounded, and it leaves collision on. Only
        // once IsGrounded is set do pushes start anything.
        Push(exit, 1f);
        Assert.True(player.GetComponent<SmartPlatformCollider>().EnableCollision2D);
        controller.IsGrounded = true;
        // A contact whose normal has x 0 still sets isMove.
        Push(exit, 0f);
        Assert.True(controller.isMove);
        // Two more pushes with normal x 1 start the transfer. Collision, physics and movement turn
        // off, isOutCameraDie is cleared, and two iTweens run on the player.
        Push(exit, 1f);
        Push(exit, 1f);
        Assert.Equal((false, false, false, true, false), (player.GetComponent<SmartPlatformCollider>().EnableCollision2D, player.GetComponent<Rigidbody2D>().simulated, controller.isMove, controller.isUpdate, GameManager.Instance.isOutCameraDie));
        Assert.Equal(2, player.GetComponentsInChildren<iTween>().Length);
        // After 1.55 seconds the walk has taken the player to about (2.5, 0.2) with its x scale
        // halved. The camera x matches the player x, and a Curtain canvas covers the screen as an
        // overlay.
        Host.Run(1.55f);
        Assert.InRange(player.transform.position.x, 2.49f, 2.51f);
        Assert.InRange(player.transform.position.y, 0.19f, 0.21f);
        Assert.Equal(0.5f, player.transform.localScale.x);
        Assert.Equal(player.transform.position.x, cameraObject.transform.position.x);
        Canvas curtain = Object.FindObjectsOfType<UnityEngine.UI.Image>().Single(i => i.name == "Curtain").GetComponent<Canvas>();
        Assert.Equal((RenderMode.ScreenSpaceOverlay, 1), (curtain.renderMode, curtain.sortingOrder));
        Assert.False(controller.isUpdate);

        // 1.2 seconds later the player is at the arrival point with scale 1. The parallax root has
        // moved to x between 98.8 and 98.9 and y 5. Layer 0 takes the exit's colour and layer 1
        // takes its speed.
        Host.Run(1.2f);
        Assert.Equal((100f, 5f, 1f), (player.transform.position.x, player.transform.position.y, player.transform.localScale.x));
        Assert.InRange(parallax.RootPosition.x, 98.8f, 98.9f);
        Assert.Equal(5f, parallax.RootPosition.y);
        Assert.Equal((0.8f, 0.3f), (parallax.ParallaxLayers[0].ParallaxCamera.backgroundColor.b, parallax.ParallaxLayers[1].Speed));
        Assert.False(controller.isMove);
        // After another 1.5 seconds collision, physics and movement are back, the jump is released
        // and the curtain is gone.
        Host.Run(1.5f);
        Assert.Equal((true, true, true, true), (player.GetComponent<SmartPlatformCollider>().EnableCollision2D, player.GetComponent<Rigidbody2D>().simulated, controller.isMove, controller.m_jumpReleased));
        Assert.DoesNotContain(Object.FindObjectsOfType<UnityEngine.UI.Image>(), i => i.name == "Curtain");
    }

    [Fact]
    public void AVerticalExitLiftsThePlayerOnAnyContact()
    {
        Begin();
        SendNextPos exit = Exit(false, false);
        // The Big child is turned off before the push.
        big.SetActive(false);
        // A contact with normal x 0 is enough for a vertical exit. After 1.55 seconds the player
        // has risen to about y 3.5, while its x stays 0 and its scale stays 1.
        Push(exit, 0f);
        Host.Run(1.55f);
        Assert.InRange(player.transform.position.y, 3.49f, 3.51f);
        Assert.Equal((0f, 1f), (player.transform.position.x, player.transform.localScale.x));
        // This exit has no target root, so the parallax root x stays 0.
        Host.Run(1.2f);
        Assert.Equal(0f, parallax.RootPosition.x);
    }

    [Fact]
    public void ATransferTriggerMovesThePlayerWithoutTheWalk()
    {
        Begin();
        TransferNextPos transfer = Host.Make("Transfer", null, false).AddComponent<TransferNextPos>();
        transfer.PlayerTransform = Host.Make("Arrival").transform;
        transfer.PlayerTransform.position = new Vector3(40, 2, 0);
        transfer.BackGround_0Layer = far;
        transfer.Bg0_Speed = 0.6f;
        transfer.gameObject.SetActive(true);
        // Entering the trigger turns off collision, physics and movement at once, and it starts no
        // iTween.
        transfer.gameObject.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Assert.Equal((false, false, false), (player.GetComponent<SmartPlatformCollider>().EnableCollision2D, player.GetComponent<Rigidbody2D>().simulated, controller.isMove));
        Assert.Empty(player.GetComponentsInChildren<iTween>());
        // After 1.05 seconds the player is at the arrival x, the root x is unchanged, and layer 1
        // has the transfer's speed of 0.6. After 1.5 seconds more, movement and physics are back.
        Host.Run(1.05f);
        Assert.Equal(40f, player.transform.position.x);
        Assert.Equal((0f, 0.6f), (parallax.RootPosition.x, parallax.ParallaxLayers[1].Speed));
        Host.Run(1.5f);
        Assert.True(controller.isMove && player.GetComponent<Rigidbody2D>().simulated);
    }

    [Fact]
    public void TheFingerTipMovesBackAndForthWithoutEnd()
    {
        // This test needs only a save, not Begin.
        Setup.NewSave();
        GameObject tip = Host.Make("FingerTip", null, false);
        tip.AddComponent<FingerTip>();
        tip.SetActive(true);
        Host.Run(Host.FrameTime);
        // Three rounds check that the motion keeps repeating. Each second the tip alternates
        // between near (-34, 34) and near x 0.
        for (int i = 0; i < 3; i++)
        {
            Host.Run(1f);
            Assert.InRange(tip.transform.position.x, -35f, -33.5f);
            Assert.InRange(tip.transform.position.y, 33.5f, 35f);
            Host.Run(1f);
            Assert.InRange(tip.transform.position.x, -1.5f, 0.01f);
        }
    }
}
