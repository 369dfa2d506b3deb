using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The achievement list (Resources/Achievements.txt, "id=steps needed" lines) with the saved
/// progress. Made in the Preloader scene and kept across scenes. A newly earned achievement shows
/// its bubble for a few seconds unless showing is blocked.
/// </summary>
public class AchievementsManager : SingleScript<AchievementsManager>
{
	#region Public.
	public AchievementDescription[] allAchievments
	{
		get { return _achievements.ToArray(); }
	}
	public AchievementDescription[] doneAchievements
	{
		get { return _achievements.FindAll(a => a.isDone).ToArray(); }
	}

	/// <summary>
	/// Reads the list and the saved progress again, dropping what is held in memory.
	/// </summary>
	public void Load()
	{
		_achievements = new List<AchievementDescription>();

		TextAsset asset = Resources.Load(LIST_FILE) as TextAsset;
		foreach (string line in asset.text.Split('\n'))
		{
			string[] pair = line.Trim().Split('=');
			if (pair.Length == 2)
			{
				AchievementDescription ach = new AchievementDescription() { name = pair[0], required = int.Parse(pair[1]) };
				ach.progress = Mathf.Min(SaveManager.GetAchievementProgress(ach.name), ach.required);
				_achievements.Add(ach);
			}
		}
	}

	public void AchievementDone(string id)
	{
		AchievementDescription ach = Get(id);
		if (!ach.isDone)
			SetProgress(ach, ach.required);
	}

	/// <summary>
	/// One step of a cumulative achievement.
	/// </summary>
	public void UpdateAchievement(string id)
	{
		AchievementDescription ach = Get(id);
		if (!ach.isDone)
			SetProgress(ach, ach.progress + 1);
	}

	/// <summary>
	/// A level object's achievement step; each object (by its guid) counts once, ever.
	/// </summary>
	public void UpdateAchievement(string name, string guid)
	{
		if (SaveManager.GetAchObjectState(guid))
			return;

		SaveManager.SaveAchObjectState(guid);
		UpdateAchievement(name);
	}

	public bool IsAchievementDone(string id)
	{
		return Get(id).isDone;
	}

	/// <summary>
	/// Cumulative achievements need more than one step and show their progress.
	/// </summary>
	public bool IsAchievementCum(string id)
	{
		return Get(id).required > 1;
	}

	/// <summary>
	/// No bubble shows until the next scene starts.
	/// </summary>
	public void BlockShowing()
	{
		_blockedScene = Application.loadedLevelName;
	}
	#endregion

	#region Private.
	private const string LIST_FILE = "Achievements";
	private const string BUBBLE_PREFAB = "Prefabs/AchievementBubble";
	private const float BUBBLE_TIME = 3f;

	private List<AchievementDescription> _achievements = new List<AchievementDescription>();
	/// <summary>
	/// The scene in which showing was blocked; null when not blocked.
	/// </summary>
	private string _blockedScene;

	private void Awake()
	{
		InitialiseInstance();
		DontDestroyOnLoad(gameObject);
		SceneLoader.StartScene_Event += OnSceneStart;
	}

	private void OnDestroy()
	{
		SceneLoader.StartScene_Event -= OnSceneStart;
	}

	private void OnSceneStart(SceneType cur, SceneType prev)
	{
		_blockedScene = null;
	}

	/// <summary>
	/// An id missing from the list is a fault of the list.
	/// </summary>
	private AchievementDescription Get(string id)
	{
		AchievementDescription ach = _achievements.Find(a => a.name == id);
		if (ach == null)
			throw new KeyNotFoundException("Achievement not in " + LIST_FILE + ": " + id);
		return ach;
	}

	private void SetProgress(AchievementDescription ach, int progress)
	{
		ach.progress = progress;
		SaveManager.SaveAchievementProgress(ach.name, progress);

		if (ach.isDone)
		{
			Debug.Log("Achievement earned: " + ach.name);
			// A scene loaded without SceneLoader also ends the block.
			if (_blockedScene == null || _blockedScene != Application.loadedLevelName)
				StartCoroutine(ShowBubble(ach.name));
		}
	}

	private IEnumerator ShowBubble(string id)
	{
		GameObject bubble = (GameObject)Instantiate(Resources.Load(BUBBLE_PREFAB));
		bubble.GetComponent<AchievmentsGUI>().Setup(id);

		yield return new WaitForSeconds(BUBBLE_TIME);

		// A scene load may have removed it already.
		if (bubble != null)
			Destroy(bubble);
	}
	#endregion
}
