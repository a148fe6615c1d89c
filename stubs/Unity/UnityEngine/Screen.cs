// Stand-in for the Unity engine (UnityEngine.Screen): the player's window, 1600x900.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1600;
        public static int height => 900;
    }
}
