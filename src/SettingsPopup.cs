/*
 * Sets up the settings popup and handles its buttons. BuildGUI removes the objects in disablieds
 * and the child whose name contains "restore". It adds a button loaded from Resources and copies
 * the sound and music flags from SoundManager into the popup. The sound and music handlers flip
 * the cached flag, redraw the on/off pair, log the change and push the new value to SoundManager.
 * The other handlers open popups through PopupManager. progressButton is rechecked on build and on
 * every refresh.
 */
using UnityEngine;

public class SettingsPopup : PopupBase
{
	bool _soundEnable;
	bool _musicEnable;

	public GameObject soundButtonOn;
	public GameObject soundButtonOff;
	public GameObject musicButtonOn;
	public GameObject musicButtonOff;
	public GameObject cloudButtonOn;
	public GameObject cloudButtonOff;
	public GameObject progressButton;

	public GameObject[] disablieds;

	public override void BuildGUI(){
		for(int i=0; i<disablieds.Length; i++){
			disablieds[i].SetActive(false);
			Destroy(disablieds[i]);
		}
		// The button goes 10 units below the popup's y position, at x and z of 0 in world space.
		Vector3 buttonPos = new Vector3(0, transform.position.y - 10, 0);
		GameObject btn = (GameObject)Instantiate(Resources.Load("Android/q_button"), buttonPos, Quaternion.Euler(270, 180, 0));
		// Parenting to the first child makes the button follow that child's transform from now on.
		btn.transform.parent = transform.GetChild(0);
		btn.GetComponent<PelnevikButton>().target = gameObject;
		
		// The cached flags start from SoundManager's current state, so the first toggle flips the
		// real setting and not a default.
		_soundEnable = SoundManager.CanPlaySounds;
		_musicEnable = SoundManager.CanPlayMusic;
		
		_configureButton(soundButtonOn, soundButtonOff, _soundEnable);
		_configureButton(musicButtonOn, musicButtonOff, _musicEnable);
		
		// The prefab must contain a child whose name contains "restore", because t is used without
		// a null check.
		Transform t = transform.GetAllChildrenList().Find((c)=>c.name.Contains("restore"));
		Destroy(t.gameObject);
		
		CheckBtn();
	}
	
	public override void RefreshGUI(){
		CheckBtn();
	}
	
	void CheckBtn(){
		// Hidden on the first launch and shown afterwards. RefreshGUI repeats this check so the
		// button can appear without rebuilding the popup.
		progressButton.SetActive(!PlayerProfile.isFirstLaunch);
	}
	
	void OnCredits(){
		NonScriptableSingleton<PopupManager>.instance.ShowPopup(PopupTypes.CREDITS);
	}
			
	void OnBack(){
		NonScriptableSingleton<PopupManager>.instance.HidePopup(this);
	}
	
	void OnReset(){
		NonScriptableSingleton<PopupManager>.instance.ShowPopup(PopupTypes.PROGRESS);
	}
	
	void OnProgressInfo(){
		NonScriptableSingleton<PopupManager>.instance.ShowPopup(PopupTypes.PROGRESS_INFO);
	}
	
	void OnAchievments(){
		AnalyticsManager.LogEventSimple("Achievments menu");
		NonScriptableSingleton<PopupManager>.instance.ShowPopup(PopupTypes.ACHIEVMENTS);
	}
	
	void OnSound(){
		// The flag is flipped first, so the visuals, the analytics text and SoundManager all get
		// the same new value.
		_soundEnable = !_soundEnable;
		_configureButton(soundButtonOn, soundButtonOff, _soundEnable);
		AnalyticsManager.LogEventSimple("Switch sound state - " + (_soundEnable ? "on" : "off"));
		SoundManager.SwitchSounds(_soundEnable);
	}
	
	public void OnMusic(){
		_musicEnable = !_musicEnable;
		_configureButton(musicButtonOn, musicButtonOff, _musicEnable);
		AnalyticsManager.LogEventSimple("Switch music state - " + (_musicEnable ? "on" : "off"));
		SoundManager.SwitchMusic(_musicEnable);
		// Switching music back on also starts the "Epic" track, because SwitchMusic only
		// saves the setting and does not restart playback.
		if(_musicEnable){
			SoundManager.PlayMusic("Epic");
		}
	}
	
	void OnLanguage(){
		NonScriptableSingleton<PopupManager>.instance.ShowPopup(PopupTypes.LANGUAGE);
	}
	
	void OnRestore(){
		NonScriptableSingleton<PopupManager>.instance.ShowPopup(PopupTypes.RESTORE);
	}

	void OnQuality(){
		NonScriptableSingleton<PopupManager>.instance.ShowPopup(PopupTypes.Q_SET);
	}
}
