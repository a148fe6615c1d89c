/*
 * Renders Camera into a RenderTexture sized from the RawImage's sizeDelta, created in Awake and
 * shown through that RawImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class AVGLive2dWindow : MonoBehaviour
{
    public Camera Camera;
    public SpriteRenderer Bg;
    public Transform Root;
    public RawImage L2D;
    // Use this for initialization
    void Awake()
    {
        RenderTexture RT = new RenderTexture((int)L2D.rectTransform.sizeDelta.x, (int)L2D.rectTransform.sizeDelta.y, 1);
        L2D.texture = RT;
        Camera.targetTexture = RT;
    }
}
