/*
 * Draws an on-screen label with the average frame rate over each half second, plus a fill-rate
 * figure and a resolution figure computed once in Start.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    private float updateInterval = 0.5f;

    private float accum; // FPS accumulated over the interval
    private float frames; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    private GUIStyle _style;
    private string _text;
    private int _fillrate;
    private float _resolution;
    
    private void Awake()
    {
        _style = new GUIStyle();
        _style.normal.textColor = Color.white;
        // Integer division makes any screen taller than 100 pixels give 0, which GUIStyle treats
        // as the font's default size.
        _style.fontSize = 100 / Screen.height;
    }
    
    private void Start()
    {
        timeleft = updateInterval;
        GetLevel();
    }
    
    private void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds each frame's instant rate, scaled by timeScale, and the label shows their mean. For
        // example, frames of 0.02 s and 0.04 s at timeScale 1 add 50 + 25, for a mean of 37.5.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            _text = string.Format("FPS : {0:f2}", accum / frames);
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
    
    private void OnGUI()
    {
        GUI.Label(new Rect(0f, 0f, 100f, 50f), _text + "\nFillrate " + _fillrate + "\nRes " + _resolution, _style);
    }
    
    private void GetLevel()
    {
       
        int fillrate = SystemInfo.graphicsPixelFillrate;
        int shaderLevel = SystemInfo.graphicsShaderLevel;
        int memorySize = SystemInfo.graphicsMemorySize;
        int processorCount = SystemInfo.processorCount;

        
        // A negative fill rate means none is reported, so an estimate is built from shader level,
        // core count and video memory. Shader level 25 gives 2000, four cores double it to 4000,
        // and 256 MB leaves it at 4000.
        if (fillrate < 0)
        {
            if (shaderLevel < 10)
            {
                fillrate = 1000;
            }
            else if (shaderLevel < 20)
            {
                fillrate = 1300;
            }
            else if (shaderLevel < 30)
            {
                fillrate = 2000;
            }
            else
            {
                fillrate = 3000;
            }

            if (processorCount >= 6)
            {
                fillrate *= 3;
            }
            else if (processorCount >= 3)
            {
                fillrate *= 2;
            }
            else if (processorCount == 1)
            {
                fillrate /= 2;
            }

            if (memorySize >= 512)
            {
                fillrate *= 2;
            }
            else if (memorySize <= 128 && memorySize > 64)
            {
                fillrate /= 2;
            }
            else if (memorySize <= 64)
            {
                fillrate /= 4;
            }
        }
        _fillrate = fillrate;
        // Geometric mean of width and height: 1920 × 1080 gives 1440.
        _resolution = Mathf.Sqrt(Screen.width * Screen.height);
        
    }
}
