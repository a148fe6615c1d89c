// Stand-in for the Unity engine (UnityEngine.SceneManagement, UnityEngine.Tilemaps, AsyncOperation).
// A scene is one root object named like the scene, carrying the MonoBehaviour of that name, its serialized fields filled
// as a placeholder prefab's are; loads finish on the next frame.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action action;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Complete() => completed?.Invoke(this);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData data;
        public string name => data?.name;
        public GameObject[] GetRootGameObjects() => data.roots.ToArray();
    }

    public static class SceneManager
    {
        // Loaded scenes; the DontDestroyOnLoad one is not counted, as in Unity.
        public static int sceneCount => Engine.scenes.Count;
        public static Scene GetSceneAt(int index) => new Scene { data = Engine.scenes[index] };

        public static Scene GetActiveScene() => new Scene { data = Engine.ActiveScene };

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            Queue(() => Engine.LoadScene(sceneName, mode == LoadSceneMode.Single));

        public static AsyncOperation UnloadSceneAsync(string sceneName) => Queue(() => Engine.UnloadScene(sceneName));

        static AsyncOperation Queue(Action action)
        {
            var op = new AsyncOperation { action = action };
            Engine.operations.Add(op);
            return op;
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : Object { }
}
