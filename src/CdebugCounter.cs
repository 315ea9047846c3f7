/*
 * Shows a frames-per-second counter on screen. Update counts frames until at least one second of
 * frame time has added up, stores that count and restarts the count. OnGUI draws a box over the
 * top-left quarter of the screen and labels it with the last stored count.
 */
using UnityEngine;
using System.Text;

public class CdebugCounter : MonoBehaviour
{
    GUIStyle _gs;
    int _count;
    int _fps;
    float _time;

    void Awake()
    {
        _gs = new GUIStyle();
        _gs.normal.textColor = Color.white;

        _count = 0;
        _fps = 0;

        _time = 0;
    }

    void OnGUI()
    {
	// The font size is recomputed each GUI pass, so it follows changes in screen height.
	_gs.fontSize = (int)(Screen.height * 0.05f);
        StringBuilder fpsText = new StringBuilder();
        fpsText.Append("fps:" + _fps + " fps");

        float sizeX = Screen.width * 1f / 2;
        float sizeY = Screen.height * 1f / 2;
        GUI.Box(new Rect(5, 5, sizeX, sizeY), string.Empty);
        GUI.Label(new Rect(10, 5, sizeX, sizeY), fpsText.ToString(), _gs);
    }

    void Update()
    {
        _count++;
        _time += Time.deltaTime;
        if (_time >= 1)
        {
            _fps = _count;
            // Resetting to 0 drops the time past one second, so each shown value covers slightly
            // more than a second.
            _time = 0;
            _count = 0;
        }
    }
}
