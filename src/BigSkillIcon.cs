/*
 * Shows a skill's icon on one image, resized to the sprite's native size; Start and Update do
 * nothing.
 */
using UnityEngine;

public class BigSkillIcon : MonoBehaviour
{
    public UIImage Icon;

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetSkillConfig(SkillConfig config)
    {
        Icon.spriteInfo = config.GetIcon();
        Icon.SetNativeSize();
    }
}
