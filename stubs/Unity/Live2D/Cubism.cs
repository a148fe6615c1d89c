// Stand-in for the Live2D Cubism SDK for Unity (Live2D.Cubism.*): components that hold their state; nothing is drawn.
using UnityEngine;

namespace Live2D.Cubism.Framework
{
    // Gives the namespace, which the game imports, an existence.
    internal static class CubismFramework
    {
    }
}

namespace Live2D.Cubism.Framework.MotionFade
{
    // A motion's fade data; the game's copy also names the motion's clip and its voice file.
    public class CubismFadeMotionData : ScriptableObject
    {
        public AnimationClip Clip;
        public string Sound;
    }
}

namespace Live2D.Cubism.Rendering
{
    public enum CubismSortingMode
    {
        BackToFrontOrder
    }

    public class CubismRenderController : MonoBehaviour
    {
        [SerializeField] float _opacity = 1;
        [SerializeField] CubismSortingMode _sortingMode;

        public float Opacity
        {
            get { return _opacity; }
            set { _opacity = value; }
        }

        public CubismSortingMode SortingMode
        {
            get { return _sortingMode; }
            set { _sortingMode = value; }
        }

        // There are no drawables to find.
        public void TryInitializeRenderers()
        {
        }
    }
}
