/// <summary>
/// 切换编译平台： 
/// unity平台选择平台， 
/// </summary>
public class PlatformHelper
{
    public static CompilePlatform compilePlatform =>
#if UNITY_IOS
        CompilePlatform.IOS;
#elif UNITY_ANDROID
        CompilePlatform.Android;
#elif UNITY_STANDALONE_WIN
        CompilePlatform.Windows;
#elif UNITY_STANDALONE_OSX
        CompilePlatform.OSX;
#elif UNITY_WEBGL
        CompilePlatform.WebGL;
#else
        CompilePlatform.Unknown;
#endif
}
