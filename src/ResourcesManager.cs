using UnityEngine;

/// <summary>
/// Assets shared by the menu and the opening: one world material a world (its "_LightMap" is set
/// by the users), from Resources "Materials/World1".."Materials/World5".
/// </summary>
public class ResourcesManager : NonScriptableSingleton<ResourcesManager>
{
	#region Public.
	/// <summary>
	/// [0] is world 1.
	/// </summary>
	public Material[] worldMaterials;

	public void Load()
	{
		worldMaterials = new Material[PlayerProfile.WORLDS_AMOUNT];
		for (int i = 0; i < worldMaterials.Length; i++)
		{
			worldMaterials[i] = Resources.Load("Materials/World" + (i + 1)) as Material;
		}
	}
	#endregion
}
