/*
 * Runs the level-complete popup and its score animation. BuildGUI records the completion with the
 * star count and play time, hides GameGUI and checks world and score achievements. When SplashStar
 * is given the last star index, or when Splash is called, a chain of coroutines starts. The chain
 * is ScrollScoreForStars, then ScrollScoreForTime, then ShowTotalScore, then
 * DeferredShowInscription, and each one starts the next when it finishes. CloseGUI stops the
 * chain. Menu, Next and Replay decide whether the world-complete cutscene should run and then load
 * a scene through Load.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class WinPopup : PopupBase
{
	/// <summary>
	/// The score counts up at 150 points per second, so a 300-point total takes two seconds.
	/// </summary>
	const float SCORE_PER_SECOND = 150;
	const float TIME_DELAY_BETWEEN_ROWS = 0.5f;
	public TextMesh firstRowLeft;
	public TextMesh firstRowRight;
	public TextMesh firstRowTotal;
	public TextMesh secondRow;
	public TextMesh textRecord;
	public TextMesh textRecordBack;
	public GameObject rewardLine;
	public Animation animModel;
	public AnimationClip[] anims;
	public ParticleSystem[] particles;
		
	public override void BuildGUI ()
	{
		animModel.Play("born");
		// Blocking comes first because CheckStuff reports achievements through AchievementDone.
		SingleScript<AchievementsManager>.instance.BlockShowing();
		NonScriptableSingleton<PlayerProfile>.instance.CompleteLevel(StarsManager.StarsCount, SingleScript<GameManager>.instance.playTime);
		SingleScript<GameGUI>.instance.gameObject.SetActive(false);
		SingleScript<InputManager>.instance.SetEnable(true);
		CheckStuff();
	}

	protected override void CloseGUI ()
	{
		StopAllCoroutines();
	}
	
	public void OnMenu(){
		// Only the menu button increases the rate transition counter.
		NonScriptableSingleton<RateManager>.instance.IncreaseTransitionCounter();
		ButtonReact(MenuButtonStuff, false);
	}

	public void OnNext(){
		ButtonReact(NextButtonStuff);
	}
	
	public void OnReplay(){
		ButtonReact(ReplayButtonStuff);
	}
	
	public void SplashStar(int index){
		if(index == 0)
			rewardLine.SetActive(true);
		animModel.Play(index.ToString());
		particles[index].enableEmission = true;
		particles[index].Play();
		SoundManager.PlaySound("StarSplash");
		firstRowLeft.text = SingleScript<GameManager>.instance.starsTxt;
		// Shows the running star reward, for example index 2 gives "300".
		firstRowRight.text = ((index+1)*100).ToString();
		// Only the last earned star starts the count. With zero stars no index matches, so the
		// chain can then start only through Splash.
		if(index == StarsManager.StarsCount -1){
			StartCoroutine(ScrollScoreForStars());
		}
	}
	
	public void Splash()
	{
		StartCoroutine(ScrollEmptyScoreForStars());
	}
	
	void ButtonReact(System.Action func, bool showAd = true)
	{
		func();
	}

	void CheckStuff(){
		int currWorldKey = PlayerProfile.currentLevel.Key;
		// The world achievement needs 3 stars on every level of the current world, which is
		// currentLevel.Key.
		if(PlayerProfile.GetAllLevelsForWorld(currWorldKey).All((LevelStates level)=>level.gotStars==3)){
			SingleScript<AchievementsManager>.instance.AchievementDone("AchAllStartWorld"+currWorldKey);
		}
		NonScriptableSingleton<BeamCounter>.instance.ReportAch();

		NonScriptableSingleton<ScoreManager>.instance.UpdateScore(currWorldKey);
		// Runs only while AchMegaScore is still open and every world is completed. It requires
		// each level of each world to reach at least 500 points from its time score plus its star
		// score.
		if(!SingleScript<AchievementsManager>.instance.IsAchievementDone("AchMegaScore") && PlayerProfile.CompletedWorlds==PlayerProfile.WORLDS_AMOUNT){
			bool[] worldsHighScore=new bool[PlayerProfile.WORLDS_AMOUNT];
			int[] levelScores = new int[PlayerProfile.LEVEL_PER_WORLD_AMOUNT];
			for(int j=0;j<PlayerProfile.WORLDS_AMOUNT;j++){
				for(int i=0; i< PlayerProfile.LEVEL_PER_WORLD_AMOUNT; i++){
					levelScores[i] = (int)(ScoreManager.GetScoreForTime(NonScriptableSingleton<PlayerProfile>.instance[j][i].time, j, i)+ScoreManager.GetScoreForStars(NonScriptableSingleton<PlayerProfile>.instance[j][i].gotStars));
				}
				// levelScores is overwritten for each world before this test, so each
				// worldsHighScore entry covers one world only.
				worldsHighScore[j]=levelScores.All((int s)=>s>=500);
			}
			if(worldsHighScore.All((bool y)=>y)){
				SingleScript<AchievementsManager>.instance.AchievementDone("AchMegaScore");				
			}
		}
	}
	
	/// <summary>
	/// The popup is hidden first. Going to the menu also turns off the main menu on load and stops
	/// the "Embient" music before the faded unload.
	/// </summary>
	void Load(SceneType scene)
	{
		NonScriptableSingleton<PopupManager>.instance.HidePopup(this);
		if(scene == SceneType.MENU){
			MainMenuManager.EnableMainMenuOnLoad(false);
			SoundManager.StopMusic("Embient");
		}
		SingleScript<GameManager>.instance.UnloadWithFade(scene);
	}

	void ReplayButtonStuff()
	{
		Load(SceneType.LEVEL);
	}
	
	void MenuButtonStuff()
	{
		if(PlayerProfile.currentLevel.Value == 24){//the last level
			// wasCompleted differs from the current flag only when this play completed the world,
			// so the cutscene moves on and opens the next world only if stars suffice.
			if(SingleScript<GameManager>.instance.wasCompleted!=PlayerProfile.isCurrentWorldCompleted){
				if(PlayerProfile.starsEnoughForCurrentWorld){
					CSCompleteWorld.SetStart(OpenWorld.MOVE_N_OPEN);
				}
				else{
					CSCompleteWorld.SetStart(OpenWorld.JUST_MOVE);
				}
			}
			else if(PlayerProfile.starsEnoughForCurrentWorld && !SingleScript<GameManager>.instance.wasEnough){
				CSCompleteWorld.SetStart(OpenWorld.MOVE_N_OPEN);
			}
		}
		else if( PlayerProfile.isCurrentWorldCompleted &&  PlayerProfile.starsEnoughForCurrentWorld && !SingleScript<GameManager>.instance.wasEnough){
			CSCompleteWorld.SetStart(OpenWorld.MOVE_N_OPEN);
		}
		Load(SceneType.MENU);
	}
	
	/// <summary>
	/// Uses the same cutscene decision as MenuButtonStuff. It advances to the next level of the
	/// same world only when no cutscene was queued; otherwise it goes to the menu.
	/// </summary>
	void NextButtonStuff()
	{
		if(PlayerProfile.currentLevel.Value == 24){//the last level
			if(SingleScript<GameManager>.instance.wasCompleted!=PlayerProfile.isCurrentWorldCompleted){
				if(PlayerProfile.starsEnoughForCurrentWorld){
					CSCompleteWorld.SetStart(OpenWorld.MOVE_N_OPEN);
				}
				else{
					CSCompleteWorld.SetStart(OpenWorld.JUST_MOVE);
				}
			}
			else if(PlayerProfile.starsEnoughForCurrentWorld && !SingleScript<GameManager>.instance.wasEnough){
				CSCompleteWorld.SetStart(OpenWorld.MOVE_N_OPEN);
			}
			Load(SceneType.MENU);
		}
		else if( PlayerProfile.isCurrentWorldCompleted &&  PlayerProfile.starsEnoughForCurrentWorld && !SingleScript<GameManager>.instance.wasEnough){
			CSCompleteWorld.SetStart(OpenWorld.MOVE_N_OPEN);
			Load(SceneType.MENU);
		}
		else{
			NonScriptableSingleton<PlayerProfile>.instance.SetCurrentLevel(PlayerProfile.currentLevel.Key, PlayerProfile.currentLevel.Value + 1);
			Load(SceneType.LEVEL);
		}
	}

	IEnumerator ScrollEmptyScoreForStars(){
		rewardLine.SetActive(true);

		firstRowLeft.text = SingleScript<GameManager>.instance.starsTxt;
		firstRowRight.text = "0";
		secondRow.text = "0";
		yield return new WaitForSeconds(TIME_DELAY_BETWEEN_ROWS);
		StartCoroutine(ScrollScoreForTime(0));
	}
	
	IEnumerator ScrollScoreForStars()
	{
		// The star score counts down in the right column while secondRow counts up by the same
		// amount.
		float score = ScoreManager.GetScoreForStars(StarsManager.StarsCount);
		float curScore = score;
		yield return null;

		firstRowLeft.text = SingleScript<GameManager>.instance.starsTxt;
		SoundManager.PlaySound(this, "ScoreCount", true);
		while(true)
		{
			// At 60 fps a frame is about 0.0167 s, so each frame moves about 2.5 points. A score
			// of 300 takes about 120 frames.
			curScore -= SCORE_PER_SECOND*Time.deltaTime;
			if(curScore>0){
				firstRowRight.text = ((int)curScore).ToString();
				secondRow.text = ((int)(score-curScore)).ToString();
				yield return null;
			}
			else{
				// The last frame snaps to exact values, so the int truncation leaves no remainder
				// on screen.
				firstRowRight.text = "0";
				secondRow.text = ((int)score).ToString();
				SoundManager.StopSound(this, "ScoreCount");
				StartCoroutine(ScrollScoreForTime((int)score));
				yield break;
			}
		}
	}
	
	IEnumerator ScrollScoreForTime(int scoreForStar)
	{
		float time = SingleScript<GameManager>.instance.playTime;
		float score = ScoreManager.GetScoreForTime(time, PlayerProfile.currentLevel);
		// The time score is capped at 300 points.
		if(score > 300){
			score = 300;
		}
		// A zero time score goes straight to the final branch on the first step, so factor never
		// divides by zero.
		float curScore = 0;
		yield return new WaitForSeconds(TIME_DELAY_BETWEEN_ROWS);//delay
		
		firstRowLeft.text = SingleScript<GameManager>.instance.timeTxt;
		firstRowRight.text = time.GetTimeStringFromSeconds();
		secondRow.text = scoreForStar.ToString();
		SoundManager.PlaySound(this, "ScoreCount", true);
		while(true)
		{
			curScore += SCORE_PER_SECOND*Time.deltaTime;
			if(curScore < score){
				// Maps counting progress onto the clock so it reaches zero as the score fills. For
				// example, time 60 s, score 300 and curScore 150 give factor 0.5, which shows 30 s
				// remaining.
				float factor = curScore  /score;
				firstRowRight.text = (time - time*factor).GetTimeStringFromSeconds();
				secondRow.text = ((int)(scoreForStar+ curScore)).ToString();
				yield return null;
			}
			else{
				firstRowRight.text = "0:0";
				secondRow.text = ((int)(scoreForStar+ score)).ToString();
				SoundManager.StopSound(this, "ScoreCount");
				StartCoroutine(ShowTotalScore());
				yield break;
			}
		}
	}
	
	IEnumerator ShowTotalScore()
	{
		yield return new WaitForSeconds(TIME_DELAY_BETWEEN_ROWS);

		firstRowLeft.gameObject.SetActive(false);
		firstRowRight.gameObject.SetActive(false);
		firstRowTotal.text = SingleScript<GameManager>.instance.totalTxt;
		SoundManager.PlaySound(this, "FinalScore");
		// The record text appears only when the level was cached as COMPLETED and ScoreManager
		// reports a changed score for this world.
		if(SingleScript<GameManager>.instance.cachedLevelState == LevelState.COMPLETED){
			if(NonScriptableSingleton<ScoreManager>.instance.ScoreHasChanged(PlayerProfile.currentLevel.Key)){
				StartCoroutine(DeferredShowInscription());
			}
		}
	}
	
	IEnumerator DeferredShowInscription()
	{
		yield return new WaitForSeconds(TIME_DELAY_BETWEEN_ROWS);//delay
		SoundManager.PlaySound("Record");
		textRecord.text = SingleScript<GameManager>.instance.recordTxt;
		textRecordBack.text = SingleScript<GameManager>.instance.recordTxt;
	}
}
