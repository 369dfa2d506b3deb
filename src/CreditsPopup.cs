/*
 * Credits screen that switches off the scene's cameras while open and shows the build version.
 * Closing it turns the same cameras back on and re-enables input.
 */
using UnityEngine;

public class CreditsPopup : PopupBase
{
	// Public VARIABLES -----------------------------------------------
	public TextMesh ver;
	
	// Private VARIABLES ----------------------------------------------	
	private Camera _mainCamera;
	private Camera _labelCamera;
	
	// Public METHODS ------------------------------------------------
	public override void BuildGUI()
	{
		// Outside the opening cutscene, the main camera and its child label camera are cached
		// here, because CloseGUI turns them back on through these fields. In CSOpening only the
		// cutscene camera is switched.
		if(Application.loadedLevelName != "CSOpening")
		{
			_mainCamera = SingleScript<CameraController>.instance.camera;
			_labelCamera = SingleScript<CameraController>.instance.transform.Find("Camera").gameObject.camera;
			
			_mainCamera.enabled = false;
			_labelCamera.enabled = false;
		}
		else
		{
			SingleScript<CSOpenCutscene>.instance.cam.camera.enabled = false;
		}
		
		AnalyticsManager.LogEventSimple("Go to credits", false);
		
		ver.text = "Version " + GlobalConfig.VERSION;
	}
	
	protected override void CloseGUI()
	{
		if(Application.loadedLevelName != "CSOpening")
		{
			_mainCamera.enabled = true;
			_labelCamera.enabled = true;
		}
		else
		{
			SingleScript<CSOpenCutscene>.instance.cam.camera.enabled = true;
		}
		
		// The input manager may not exist in every scene, hence the check before re-enabling it.
		if(!SingleScript<InputManager>.isNull)
			SingleScript<InputManager>.instance.SetEnable(true);
	}
	
	// Private METHODS -----------------------------------------------
	private void OnBack()
	{
		NonScriptableSingleton<PopupManager>.instance.HidePopup(this);
	}
}
