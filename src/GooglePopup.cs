/*
 * Shows a localized sign-in prompt and, when the player chooses to sign in, asks the Google Play
 * connection to connect. The popup hides itself once a "player_connected" event arrives, and the
 * _inProcess flag records that a listener is still registered.
 */
using UnityEngine;

public class GooglePopup : PopupBase 
{
    public TextMesh text;

    public override void BuildGUI()
    {
        text.text = LocaleManager.GetText("google.signin");
    }

    /// <summary>
    /// Set when a connect attempt registers the listener and cleared when the connected event
    /// arrives, so CloseGUI can drop a listener left behind by an early close.
    /// </summary>
    private bool _inProcess = false;
    protected override void CloseGUI()
    {
        if (_inProcess)
        {
            GooglePlayConnection.instance.removeEventListener("player_connected", OnPlayerConnected);
        }
    }


    private void OnBack()
    {
        PopupManager.instance.HidePopup(this);
    }

    private void OnGPlus()
    {
        // With no network the attempt is refused with the internet fail popup, and no listener is
        // registered.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopupManager.instance.ShowFailPopup(FailPopupTypes.INET);
            return;
        }

        _inProcess = true;

        GooglePlayConnection.instance.addEventListener("player_connected", OnPlayerConnected);
        GooglePlayConnection.instance.connect();
    }

    private void OnPlayerConnected()
    {
        GooglePlayConnection.instance.removeEventListener("player_connected", OnPlayerConnected);
        _inProcess = false;
        PopupManager.instance.HidePopup(this);
    }
}
