/*
 * A Request subclass with an achievements call that creates a PostData object.
 */
using UnityEngine;

public class AchievementRequest : Request
{
    public static void GetAchievements()
    {
        PostData data = new PostData();
    }
}
