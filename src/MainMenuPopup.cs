/*
 * Builds the main menu. On build it logs a visit, destroys the firefly, counter, Facebook, Twitter
 * and extra buttons, and moves the game-center button to world x of zero. Play either zooms the
 * camera to the current world and logs the tree number, or, in the "CSOpening" scene, starts the
 * opening cutscene if it has not finished. In both cases the popup then hides. Each social button
 * logs the tap, checks connectivity, and opens the native app when its package is installed or a
 * web page otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuPopup : PopupBase
{
    public GameObject fireflyButton;
    public GameObject facebookButton;
    public GameObject twitterButton;
    public GameObject gameCenterButton;
    public GameObject elnodorButton;
    
    public TextMesh counterFF;
    
    public GameObject amazonDestroy;
    public GameObject[] amazonMove;

    public override void BuildGUI()
    {
        CheckBtn();
        AnalyticsManager.LogEventSimple("Go to main menu");
        Destroy(fireflyButton);
        Destroy(counterFF.gameObject);
        Destroy(facebookButton);
        Destroy(twitterButton);
        Destroy(elnodorButton);

        // Only x is reset, so the button keeps its height and depth and lands on the world's
        // vertical centre line.
        var pos = gameCenterButton.transform.position;
        pos.x = 0;
        gameCenterButton.transform.position = pos;
    }

    public override void RefreshGUI()
    {
        CheckBtn();
    }
    
    protected override void CloseGUI()
    {
        // Removing a handler that was never added leaves a C# event unchanged, so this is harmless
        // even when nothing subscribed.
        FireflyManager.UpdateEnergy_Event -= OnUpdateEnergy;
    }

    public void OnPlay()
    {
        if (Application.loadedLevelName != "CSOpening")
        {
            SingleScript<CameraController>.instance.ZoomToCurrent();

            // The +1 turns the stored world index into the logged tree number; for example an
            // index of 2 is logged as "3".
            var worldNumber = SingleScript<MainMenuManager>.instance.currentWorldNum + 1;
            var parameters = new Dictionary<string, string> { { "TREE_NAME: ", worldNumber.ToString() } };

            AnalyticsManager.LogEventWithArgs("Go to level select menu", parameters);
        }
        else if (!SingleScript<CSOpenCutscene>.instance.isFinished)
            SingleScript<CSOpenCutscene>.instance.StartCS();

        PopupManager.instance.HidePopup(this);
    }

    public void OnSettings()
    {
        PopupManager.instance.ShowPopup(PopupTypes.SETTINGS);
    }

    private void OnFirefly()
    {
        PopupManager.instance.ShowPopup(PopupTypes.FIREFLY);
    }

    private void OnUpdateEnergy()
    {
    }

    private void OnGameCenter()
    {
        AnalyticsManager.LogEventSimple("GameCenter visit");
        PopupManager.instance.ShowPopup(PopupTypes.ACHIEVMENTS);
    }

    private void OnElnodor()
    {
    }

    private void OnFacebook()
    {
        // The tap is logged before the connectivity check, so offline taps are still counted.
        AnalyticsManager.LogFacebook("Open page");
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopupManager.instance.ShowFailPopup(FailPopupTypes.FB);
            return;
        }

        OpenFacebook();
    }

    private void OnTwitter()
    {
        AnalyticsManager.LogTwitter("Open page");
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopupManager.instance.ShowFailPopup(FailPopupTypes.TWITTER);
            return;
        }

        OpenTwitter();
    }
	
    private void OnApplicationPause(bool pause)
    {
    }

    private void OpenFacebook()
    {
        // The app link is used only when the native app package is detected; otherwise the web
        // page opens in the browser.
        if(SysCommon.IsPackageAppPresent("com.facebook.katana"))
            Application.OpenURL("fb://page/100000000000000");
        else
            Application.OpenURL("https://www.facebook.com/examplegamepage");
    }

    private void OpenTwitter()
    {
        if (SysCommon.IsPackageAppPresent("com.twitter.android"))
            Application.OpenURL("twitter://user?screen_name=ExampleGamePage");
        else
            Application.OpenURL("https://mobile.twitter.com/ExampleGamePage");
    }
    
    private void CheckBtn()
    {
    }
}
