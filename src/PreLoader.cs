/*
 * Boots the game. Awake fixes the frame rate at 30, stops screen sleep and initialises saving and
 * the platform layer. MegaLoad then fades to black, hides the logo, shows the loading plane and
 * fades back in. It then loads the managers, waits one frame and loads MenuScene, or CSOpening on
 * a first launch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Preloader : MonoBehaviour
{
    public GameObject loadingPlane;
    public TextMesh loadingText;
    public MeshRenderer fadeRenderer;
    public MeshRenderer logoRenderer;
    private readonly float FADE_SPEED = 1.5f;

    private void Awake()
    {
        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        SaveManager.Init();
        Platform.Init();
    }

    private void Start()
    {
		GL.Clear(true, true, Color.black);
        StartCoroutine(MegaLoad());
    }

    private void LoadLevel()
    {
        if (!PlayerProfile.isFirstLaunch)
        {
            Application.LoadLevelAsync("MenuScene");
        }
        else
        {
            Application.LoadLevelAsync("CSOpening");
        }
    }

    private void LoadGeneralStuff()
    {
        AchievementsManager.instance.Load();
        ScoreManager.instance.Load();
        ResourcesManager.instance.Load();
        SocialManager.instance.Load();
		
		AnalyticsManager.SetUp();
    }

    private IEnumerator MegaLoad()
    {
        loadingText.text = LocaleManager.GetText("Loading");

        // Each fade is awaited, so the logo is hidden only once the screen is fully black.
        yield return StartCoroutine(FadeDown());
        logoRenderer.gameObject.SetActive(false);

        loadingPlane.SetActive(true);

        yield return StartCoroutine(FadeUp());

        LoadGeneralStuff();
        yield return null;

        LoadLevel();
    }

    private IEnumerator FadeUp()
    {
        float alpha = 1f;
        // At 1.5 per second a fade lasts about two thirds of a second; the final SetColor sets
        // exact transparency because alpha can end below 0.
        while (alpha > 0f)
        {
            fadeRenderer.material.SetColor("_Color", new Color(0, 0, 0, alpha));
            alpha -= Time.deltaTime * FADE_SPEED;
            yield return null;
        }
        fadeRenderer.material.SetColor("_Color", new Color(0, 0, 0, 0));
    }

    private IEnumerator FadeDown()
    {
        float alpha = 0f;
        while (alpha < 1f)
        {
            fadeRenderer.material.SetColor("_Color", new Color(0, 0, 0, alpha));
            alpha += Time.deltaTime * FADE_SPEED;
            yield return null;
        }
        // Sets the colour fully opaque, since the loop can stop with alpha just under or over 1.
        fadeRenderer.material.SetColor("_Color", new Color(0, 0, 0, 1f));
    }
    
}
