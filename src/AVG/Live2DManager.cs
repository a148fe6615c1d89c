/*
 * Lazily creates one Live2DManager on its own GameObject, kept across scene loads. Each frame it
 * activates at most one queued Live2D object, so models queued together appear on successive
 * frames.
 */
using UnityEngine;
using System.Collections.Generic;
using Live2D.Cubism.Framework;
using Live2D.Cubism.Rendering;

namespace AVG
{
    /// <summary>
    /// 模型特效管理
    /// </summary>
    public class Live2DManager : MonoBehaviour
    {
        private static Live2DManager _instance = null;
        public static Live2DManager Instance {
            get {
                if (_instance == null) {
                    var obj = new GameObject ();
                    obj.name = "Live2DManager";
                    GameObject.DontDestroyOnLoad (obj);
                    _instance = obj.AddComponent<Live2DManager> ();
                }
                return _instance;
            }
        }
        public LinkedList<Live2DObject> WaitShows = new LinkedList<Live2DObject> ();
        private void Update ()
        {
            if (WaitShows.Count > 0) {
                // Entries destroyed while waiting compare equal to null in Unity, so they are just
                // dequeued without being activated.
                if (WaitShows.First.Value != null) {
                    WaitShows.First.Value.SetActiveEx (true);
                }
                WaitShows.RemoveFirst ();
            }
        }
    }
}
