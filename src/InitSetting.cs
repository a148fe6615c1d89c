/*
 * Applies the inspector-set frame rate cap, 60 by default, in Awake.
 */
using UnityEngine;
public class InitSetting : MonoBehaviour
{
    public int targetFrameRate = 60;

    void Awake()
    {
        Application.targetFrameRate = targetFrameRate;
    }
}
