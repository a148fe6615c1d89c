/*
 * Loads a Live2D model prefab as the only child of this object and keeps the settings meant for
 * it: motion, expression, sorting layer and order, touch and mirroring. These are applied when a
 * load finishes, or at once if a model is already present. Loading is asynchronous, and
 * Live2DObjectName records the most recent request so that a stale load finishing later is
 * destroyed. A finished model is hidden and queued on Live2DManager, which shows it on a later
 * frame. Voice audio is preloaded and unloaded through AudioLoadMgr, keyed by this object's name,
 * which AddLive2D sets to the model name.
 */
using UnityEngine;
using Live2D.Cubism.Rendering;
using LitJson;

namespace AVG
{
    public class Live2DRole : MonoBehaviour
    {
        public bool TestTouchRect;

        private bool _dark;
        private bool _black;
        private bool _touchEnabled;
        private bool _flipLR;
        public Vector3 Size = new Vector3(800, 800, 0);
        public bool TouchEnabled = true;
        public Rect TouchSize = new Rect(-400, -400, 800, 800);
        public int DefOrder;
        public string DefFace = "F00";
        public string DefMotion = "idle";
        public bool DefMotionLoop = true;
        public string DefLayer = "BG";
        public string Live2DObjectName = string.Empty;
        public bool HaveWindow;
        public Live2DObject Live2d;

        private void OnDestroy()
        {
            if (Live2d != null)
            {
                AudioLoadMgr.I.LastUnloadLive2dAudio(gameObject.name);
            }
        }

        public void AddLive2D(int skin_id, int star, Callback_Prefab cb = null) {
            var skinConfig = ConfigModel<SkinConfig>.Get (skin_id);
            var resConfig = ConfigModel<ResourcesConfig>.Get (skinConfig.resource_id);
            var suffix = SkinModel.GetSuffix (star);
            string objectPath;
            // Paths containing "npc" are used as they are; all others get the star suffix from
            // SkinModel appended.
            if (resConfig.live2d.Contains ("npc")) {
                objectPath = resConfig.live2d;
            } else {
                objectPath = resConfig.live2d + suffix;
            }
            AddLive2D (objectPath, cb);
        }

        public void AddLive2D(string name, Callback_Prefab cb = null) {
            // Repeating the current request does not load again; cb only receives the current
            // Live2d if one exists.
            if (this.gameObject.name == name && Live2DObjectName == name) {
                if (Live2d != null && cb != null) {
                    cb (Live2d.gameObject);
                }
                return;
            }
            if (Live2d != null) {
                // Audio is unloaded under the old object name, before the rename below changes
                // that key.
                AudioLoadMgr.I.LastUnloadLive2dAudio (gameObject.name);
            }

            this.name = name;
            string prePath = "Live2D/" + name + "/" + name;
            // For example, name "abc" looks for "Live2D/abc/abcPrefab"; if that asset is missing,
            // "Live2D/001/001Prefab" is loaded instead.
            if (!Loader.IsAssetExist (prePath + "Prefab")) {
                prePath = "Live2D/001/001";
            }

            if (Live2d != null) {
                // The current model is made transparent while loading, and it is destroyed when
                // the new prefab arrives.
                Live2d.Render.Opacity = 0;
            }
            string tempName = Live2DObjectName = name;
            Loader.LoadPrefab (prePath + "Prefab", transform, (object ret) => {
                Transform live2d = (ret as GameObject).transform;
                // A later AddLive2D or RemoveLive2D changed Live2DObjectName, so this result is
                // outdated and discarded.
                if (tempName != Live2DObjectName) {
                    GameObject.Destroy (live2d.gameObject);
                    return;
                }

                // Walks backwards so destroying children does not disturb the indices still to
                // visit; every child except the new model goes, including the previous model.
                for (int i = this.transform.childCount - 1; i >= 0; i--) {
                    Transform child = this.transform.GetChild (i);
                    if (child != live2d) {
                        GameObject.Destroy (child.gameObject);
                    }
                }
                live2d.Init ();
                Live2d = live2d.GetComponent<Live2DObject> ();
                Live2d.Render = Live2d.GetComponent<CubismRenderController> ();
                Live2d.name = name;
                Live2d.transform.localScale = new Vector3 (820, 820, 1);
                // Reapplies the stored mirroring to the fresh 820 scale, so x becomes -820 when
                // flipped.
                SetFlipLR (_flipLR);

                Live2d.Render.TryInitializeRenderers ();
                // Touch state set before loading is applied now that LookAt and Raycaster exist.
                SetTouchEnabled (_touchEnabled);
                Live2d.transform.localPosition = new Vector3 (0, -100, 0);
                Live2d.Render.SortingMode = CubismSortingMode.BackToFrontOrder;
                if (DefLayer != string.Empty) {
                    Live2d.DefLayer = DefLayer;
                    Live2d.DefOrder = DefOrder;
                    Live2d.UpdateOrder ();
                }
                if (!string.IsNullOrEmpty (DefMotion)) {
                    Live2d.PlayMotion (DefMotion);
                }
                if (!string.IsNullOrEmpty (DefFace)) {
                    Live2d.PlayExpression (DefFace);
                }
                // The model stays hidden here and is activated later by Live2DManager.Update, one
                // queued model per frame.
                Live2d.SetActiveEx (false);
                Live2DManager.Instance.WaitShows.AddLast (Live2d);

                if (cb != null) {
                    cb (Live2d.gameObject);
                }
                AudioLoadMgr.I.PreLoadLive2dAudio (this.gameObject.name);
            });
        }

        /// <summary>
        /// 切换动作
        /// </summary>
        /// <param name="name">动作名</param>
        public void SetMotion(string name, bool playSound = false)
        {
            if (Live2d != null)
            {
                Live2d.PlayMotion(name, playSound);
            }
            else
            {
                // With no model yet, the name becomes the default that plays once a load finishes;
                // playSound is not kept.
                DefMotion = name;
            }
        }

        public void SetOrder(string layer, int index)
        {
            // Stored for future loads as well as applied to the current model.
            DefLayer = layer;
            DefOrder = index;
            if (Live2d != null)
            {
                Live2d.DefLayer = DefLayer;
                Live2d.DefOrder = DefOrder;
                Live2d.UpdateOrder();
            }
        }

        /// <summary>
        /// 切换表情
        /// </summary>
        /// <param name="name">表情名</param>
        public void SetExpression(string name)
        {
            // Without a loaded model the expression is ignored, and DefFace is not changed.
            if (Live2d != null)
                Live2d.PlayExpression(name);
        }

        public void SetDark(bool d)
        {
            _dark = d;
            UpdateColor();
        }

        public void SetBlack(bool b)
        {
            _black = b;
            UpdateColor();
        }

        void UpdateColor()
        {
            if (Live2d != null)
            {
                // Black takes precedence over dark; with neither flag set the model is white.
                if (_black)
                {
                    Live2d.Color = Color.black;
                }
                else if (_dark)
                {
                    Live2d.Color = Color.gray;
                }
                else
                {
                    Live2d.Color = Color.white;
                }
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void RemoveLive2D()
        {
            if (this != null && this.transform != null)
            {
                this.transform.RemoveAllChildren();
            }
            Live2d = null;
            // Clearing the name also makes a pending load discard its result, and lets the same
            // name load again later instead of returning early.
            Live2DObjectName = string.Empty;
            AudioLoadMgr.I.LastUnloadLive2dAudio(gameObject.name);
        }

        public void SetTouchEnabled(bool v)
        {
            _touchEnabled = v;
            if (Live2d != null)
            {
                Live2d.LookAt.enabled = v;
                if (Live2d.Raycaster != null)
                {
                    Live2d.Raycaster.enabled = v;
                }
            }
        }

        public void SetFlipLR(bool v)
        {
            _flipLR = v;
            if (Live2d != null)
            {
                // Only the sign of x changes and its magnitude is kept, so 820 becomes -820 when
                // flipped and returns to 820 when not.
                Live2d.transform.localScale = new Vector3((v ? -1 : 1) * Mathf.Abs(Live2d.transform.localScale.x), Live2d.transform.localScale.y, 1);
            }
        }

        public void PlaySound(string sound)
        {
            AudioPlayer.PlayCV(sound);
        }

        public void __OnDrawAreaHit(string name)
        {
            // Forwards the hit area name as an OnDrawAreaHit notification to active listeners.
            Notification.Send(Notification.SendType.OnlyActived, "OnDrawAreaHit", name);
        }
    }
}
