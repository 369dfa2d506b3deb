/*
 * Energy pickup driven by the receiver activation hooks. Starting activation plays the born clip
 * and a sound, and breaking it plays them back out. The first full activation hides the model,
 * flies a particle object to the firefly spawner and then credits the harvest. Crediting adds
 * energy to the firefly pool and marks the fly harvested in the profile. It also grants the
 * per-world energy achievement, and the all-worlds one once every world's flag is set.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class EnergyObject : BeamReciever
{
	#region Public.
	public override LevelObjectTypes objectType
	{
		get
		{
			return LevelObjectTypes.ENERGY;
		}
	}
	#endregion

	#region Editor fields.
	public Collider rayCastCollider;
	public ParticleSystem particles;
	public AnimationProxy animProxy;
	public bool overrideEnergy = false;
	public int energyAmount;
	public GameObject tutorToCansel;
	public GameObject moveParticles;
	#endregion

	#region Private.
	/// <summary>
	/// Units per second for the particle flight, scaled by Time.deltaTime each frame.
	/// </summary>
	private readonly float MOVE_SPEED = 500f;
	#endregion

	#region Behaviour.
	/// <summary>
	/// The energy object removes itself whenever this hook is invoked.
	/// </summary>
	protected override void PreConstructObject()
	{
		Destroy(gameObject);		
	}

	protected override void OnStartActivation()
	{
		animProxy.playClip("born");
		SoundManager.PlaySound(this, "EnOpen");
	}

	protected override void OnBreakActivation()
	{
		animProxy.playClip("born", AnimPlayMode.REVERSE);
		SoundManager.StopSound(this, "EnOpen", true);
	}

	public override void OnDeactivate()
	{
		animProxy.playClip("idle");
	}

	public override void OnActivateFirst()
	{
		rayCastCollider.enabled = false;
		particles.Play();
		animProxy.gameObject.SetActive(false);
		StartCoroutine(DeferredDeath());
	}

	/// <summary>
	/// Runs a frame at a time until moveParticles is within 0.1 units of the spawner position read
	/// once at the start, so a spawner that moves later is not followed. The object is destroyed
	/// only after the harvest is reported.
	/// </summary>
	IEnumerator DeferredDeath()
	{
		moveParticles.SetActive(true);

		Vector3 pos = FireflyManager.spawner.transform.position;

		while((pos - moveParticles.transform.position).magnitude > 0.1f)
		{
			moveParticles.transform.position = Vector3.MoveTowards(moveParticles.transform.position, pos, Time.deltaTime * MOVE_SPEED);
			yield return null;
		}

		ReportToFireflyManager();
		Destroy(gameObject);
	}

	public void ReportToFireflyManager()
	{
		if (overrideEnergy)
		{
			FireflyManager.Harvest(energyAmount);
		}
		else
		{
			FireflyManager.Harvest();
		}

		PlayerProfile.HarvestFly();
		
		// Key is the world index, the same number appended to the per-world achievement id.
		int currentWorld = PlayerProfile.currentLevel.Key;
		
		// Check achievement of harvesting energy on all levels
		if (PlayerProfile.GetAllLevelsForWorld(currentWorld).All(level => level.flyHarvested))
		{
			SingleScript<AchievementsManager>.instance.AchievementDone("AchAllEnergyWorld" + currentWorld);			
			// Every world's flag is read back, including the one just set, so the global
			// achievement fires on the harvest that completes the last world.
			bool[] worldsDone = new bool[PlayerProfile.WORLDS_AMOUNT];
			for (int i = 0; i < PlayerProfile.WORLDS_AMOUNT; i++)
			{
				worldsDone[i] = SingleScript<AchievementsManager>.instance.IsAchievementDone("AchAllEnergyWorld" + i);
			}
			
			if (worldsDone.All(b => b))
			{
				SingleScript<AchievementsManager>.instance.AchievementDone("AchAllEnergy");
			}
		}
	}
	#endregion
}
