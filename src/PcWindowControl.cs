/*
 * Holds window-size state for a Unity component: current, last and temporary sizes, a 1600×900
 * default resolution, aspect, borders and a timer interval.
 */
using UnityEngine;

public class PcWindowControl : MonoBehaviour
{
    int currWidth;
    int currHeight;
    int lastWidth;
    int lastHeight;
    int tempWidth;
    int tempHeight;

    public Vector2Int defaultResolution = new Vector2Int(1600, 900);

    float aspect = 1.7f;
    float borderX = 0;
    float borderY = 0;
    float lastTime = 0;
    float interval = 0.5f;
    bool setWindow = false;
    bool startUpdate = false;
}
