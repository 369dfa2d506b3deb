using UnityEngine;

/// <summary>
/// Shows loading progress by freezing the "Progress" clip at a point in its timeline.
/// </summary>
public class LoadingPopup : PopupBase
{
    public Animation animModel;

    /// <summary>
    /// progress is a 0..1 fraction; with a 2-second clip, a progress of 0.25 parks the clip at 0.5
    /// seconds, and speed 0 keeps it there.
    /// </summary>
    public void SetProgress(float progress)
    {
        animModel["Progress"].enabled = true;
        animModel["Progress"].speed = 0f;
        animModel["Progress"].time = animModel["Progress"].length * progress;
        animModel.Blend("Progress");
    }
}
