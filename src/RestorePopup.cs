/*
 * Restores purchases. OK subscribes to three purchase events and starts the restore. Either
 * restore-result handler unsubscribes and hides the popup, and the failure path also shows the
 * server fail popup. UnlockHandler unlocks everything when the restored list contains "Unlock",
 * closes all popups and goes to the menu. Without a CameraController it loads the menu scene
 * directly; otherwise it fades out with input off.
 */
using UnityEngine;
using System.Collections.Generic;

public class RestorePopup : PopupBase
{
    public TextMesh titleText;

    public override void BuildGUI()
    {
        titleText.text = LocaleManager.GetText("Restore.title");
    }

    private void OnOK()
    {
        PurchaseManager.RestorKu_Event += RestoreKuHandler;
        PurchaseManager.RestorNotKu_Event += RestoreNotKuHandler;
        PurchaseManager.RestorUnlock_Event += UnlockHandler;
        
        // Handlers are attached before the restore starts so the result events reach them.
        PurchaseManager.RestorePurchase();
    }
    
    private void OnCancel()
    {
        PopupManager.instance.HidePopup(this);
    }
    
    private void RestoreKuHandler()
    {
        PurchaseManager.RestorKu_Event -= RestoreKuHandler;
        PurchaseManager.RestorNotKu_Event -= RestoreNotKuHandler;

        PopupManager.instance.HidePopup(this);
    }

    private void RestoreNotKuHandler()
    {
        PurchaseManager.RestorKu_Event -= RestoreKuHandler;
        PurchaseManager.RestorNotKu_Event -= RestoreNotKuHandler;
        PurchaseManager.RestorUnlock_Event -= UnlockHandler;
        
        PopupManager.instance.HidePopup(this);
        PopupManager.instance.ShowFailPopup(FailPopupTypes.SERV);
    }

    /// <summary>
    /// Static and uses no instance state, so it can still run after this popup has been destroyed.
    /// It unsubscribes only itself.
    /// </summary>
    private static void UnlockHandler(List<string> list)
    {
        PurchaseManager.RestorUnlock_Event -= UnlockHandler;
        
        if (list.Contains("Unlock"))
            PlayerProfile.instance.UnlockEverything();

        PopupManager.instance.CloseAll();

        // With no CameraController the menu is loaded directly; otherwise input is disabled and
        // the camera fades out to the menu.
        if (SingleScript<CameraController>.isNull)
            SceneLoader.LoadScene(SceneType.MENU);
        else
        {
            SingleScript<InputManager>.instance.SetEnable(false);
            SingleScript<CameraController>.instance.UnloadWithFade(SceneType.MENU);
        }
    }
}
