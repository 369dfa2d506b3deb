/*
 * Checks the expansion file path at start-up. If the main OBB is present, it shows the splash and
 * loads the Preloader scene. Otherwise it starts the OBB download and polls each frame until the
 * main OBB path appears. With no expansion path, it only shows a storage alert.
 */
using UnityEngine;
using System.Collections;


public partial class LoadNext : MonoBehaviour
{
    public MeshRenderer renderer;
    private string _expPath;

    private void Awake()
    {
        _expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (_expPath != null)
        {
            if (GooglePlayDownloader.GetMainOBBPath(_expPath) != null)
            {
                LoadSplash();
				Application.LoadLevelAsync("Preloader");
            }
            else
            {
                GooglePlayDownloader.FetchOBB();
                StartCoroutine(LoadLevel());
            }
        }
        else
        {
            AndroidNative.showMessage("Alert", "Storage is not available!", "Ok");
        }
    }

    protected IEnumerator LoadLevel()
    {
        string mainPath;
        do
        {
            yield return null;
            mainPath = GooglePlayDownloader.GetMainOBBPath(_expPath);
        }
        while (mainPath == null);
        LoadSplash();
		Application.LoadLevelAsync("Preloader");
    }   
}
