/*
 * When OnAnimEnded is called, swaps a level item's cutscene model for its main model, sets the
 * first world material's light map to a texture named after this object and plays a sound.
 */
using UnityEngine;

public class CSOpenHelper : CustomBehaviour
{
    public GameObject ModelCS;
    public GameObject ModelMain;

    public AnimationProxy anim;
    private Texture _texture;

    private void Start()
    {
        _texture = Resources.Load("Textures/Shadows/w1/" + name) as Texture;
    }

    public void OnAnimEnded()
    {
        ResourcesManager.instance.worldMaterials[0].SetTexture("_LightMap",_texture);
        ModelMain.SetActive(true);
        ModelCS.SetActive(false);
		
		SoundManager.PlaySound("BudOff",false);
    }
}
