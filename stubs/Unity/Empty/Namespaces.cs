// Stand-in for plug-in namespaces the game imports but takes nothing from: one internal class gives each an existence.
namespace TouchScript.Gestures
{
    internal static class Imported
    {
    }
}

namespace SuperScrollView
{
    internal static class Imported
    {
    }
}

namespace DarkTonic.MasterAudio
{
    internal static class Imported
    {
    }
}

namespace GD.MiniJSON
{
    internal static class Imported
    {
    }
}

namespace Assets.SimpleLocalization.Scripts
{
    internal static class Imported
    {
    }
}

namespace DragonU3DSDK.Asset
{
    internal static class Imported
    {
    }
}

namespace DragonU3DSDK.Network.API
{
    internal static class Imported
    {
    }
}

namespace DragonU3DSDK.Network.API.ILProtocol
{
    internal static class Imported
    {
    }
}

namespace UnityEngine.Networking
{
    internal static class Imported
    {
    }
}

namespace UnityEngine.Serialization
{
    internal static class Imported
    {
    }
}
