/*
 * Sets up the level's cameras and music when the scene loads. Awake sets the pixel-perfect
 * component on this object to 69 pixels per unit at a 1920×1080 target, then picks background
 * music from the active scene's name. Start waits for the end of the first frame, then copies the
 * main camera's orthographic size to every camera under it and adjusts the parallax component.
 */
using UnityEngine;
using System.Collections;
using Com.LuisPedroFonseca.ProCamera2D;

public class SetSonCameraSize : MonoBehaviour {

    void Awake()
    {
        ProCamera2DPixelPerfect m_ProCamera2dPixelPerfect = GetComponent<ProCamera2DPixelPerfect>();
        if (m_ProCamera2dPixelPerfect != null)
        {
            m_ProCamera2dPixelPerfect.PixelsPerUnit = 69;
            m_ProCamera2dPixelPerfect.TargetViewportSizeInPixels = new Vector2(1920f, 1080f);
        }
        LevelMusicPlay();
    }

    void Start()
    {
        StartCoroutine(setCamerasSize());
    }

    IEnumerator setCamerasSize()
    {
        // Waiting until the end of the frame lets this frame's updates settle the main camera's
        // size before it is copied.
        yield return new WaitForEndOfFrame();
        // GetComponentsInChildren also returns the main camera itself, whose size is simply set to
        // its own value.
        Camera[] cameras = Camera.main.GetComponentsInChildren<Camera>();
        for (int i = 0; i < cameras.Length; i++)
        {
            cameras[i].orthographicSize = Camera.main.orthographicSize;
        }

        ProCamera2DParallax m_ProCamera2dParallax = Camera.main.GetComponent<ProCamera2DParallax>();
        if (m_ProCamera2dParallax != null)
        {
            // Applies only when the main camera has a parallax component: its root position is
            // reset, and then vertical parallax is turned off.
            m_ProCamera2dParallax.resetRootPosition();
            m_ProCamera2dParallax.ParallaxVertical = false;
        }
    }

	// Update is called once per frame
	void Update () {
	
	}

    private void LevelMusicPlay()
    {
        string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        // Branches are tested in order and the first match wins. Names must match exactly, so
        // World1-3A plays the sky music while World1-3B plays the land music.
        if (sceneName == "World1-1" || sceneName == "World1-3B")
        {
            MusicManager.instance.PlayMusic(MusicManager.instance.BGM_Land);
        }
        else if (sceneName == "World4-1" || sceneName == "World4-3A" || sceneName == "World4-4")
        {
            MusicManager.instance.PlayMusic(MusicManager.instance.BGM_Snow);
        }
        else if (sceneName == "World1-3A" || sceneName == "World1-4" || sceneName == "World1-Care"
            || sceneName == "World2-3" || sceneName == "World2-Cloud" || sceneName == "World3-Cloud"
            || sceneName == "World4-2A")
        {
            MusicManager.instance.PlayMusic(MusicManager.instance.BGM_Sky);
        }
        else if (sceneName == "World2-1" || sceneName == "World2-4" || sceneName == "World2-5"
            || sceneName == "World4-2B")
        {
            MusicManager.instance.PlayMusic(MusicManager.instance.BGM_Sea);
        }
        else if (sceneName == "World3-2" || sceneName == "World3-4" || sceneName == "World3-Care")
        {
            MusicManager.instance.PlayMusic(MusicManager.instance.BGM_Sand);
        }
        else if (sceneName == "World3-1" || sceneName == "World3-3" || sceneName == "World3-Star")
        {
            MusicManager.instance.PlayMusic(MusicManager.instance.BGM_Desert);
        }
        else if (sceneName == "World1-2" || sceneName == "World1-5" || sceneName == "World2-2"
            || sceneName == "World2-Ship" || sceneName == "World4-3B" || sceneName == "World4-Star")
        {
            MusicManager.instance.PlayMusic(MusicManager.instance.BGM_Cave);
        }
        else if (sceneName == "World5-1" || sceneName == "World5-2" || sceneName == "World5-3")
        {
            MusicManager.instance.PlayMusic(MusicManager.instance.BGM_World5_1_3);
        }
        else if (sceneName == "World5-4")
        {
            MusicManager.instance.PlayMusic(MusicManager.instance.BGM_World5_4);
        }
        else if (sceneName.Contains("Boss"))
        {
            // Only names not listed above reach this substring test, which catches any name
            // containing Boss. A scene that matches nothing gets no PlayMusic call here.
            MusicManager.instance.PlayMusic(MusicManager.instance.BGM_Boss);
        }
    }

}
