/*
 * Fills an achievement bubble for an id with its texture and localized title, then widens the
 * bubble mesh to fit the rendered title.
 */
using UnityEngine;


public class AchievmentsGUI : CustomBehaviour
{
    public TextMesh title;
    public MeshFilter bubleMesh;
    public Material material;

    private readonly float yScale = 0.7f;

    public void Setup(string id)
    {
        material.SetTexture("_MainTex", Resources.Load("Textures/Ach/" + id) as Texture);
        title.text = LocaleManager.GetText(id + ".title");
        // A title 5 units wide over a 2-unit mesh gives 5 / 2 × 1.2 = 3, leaving 20% padding.
        float xScale = ((title.renderer.bounds.size.x) / bubleMesh.sharedMesh.bounds.size.x) * 1.2f;
        bubleMesh.transform.localScale = new Vector3(xScale, yScale, 1);
    }

}
