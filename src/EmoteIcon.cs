/*
 * A table cell that shows one emote as a static sprite, a frame-by-frame animation or a Spine
 * animation, chosen by the config's emoteType. SetConfig does nothing when the same id is bound
 * again, so a reused cell keeps its animation state. For gif emotes, Update counts a timer down by
 * frame time. When the timer runs out, it moves to the next frame, wraps at res.frame_count and
 * shows that frame, loading each frame once and caching it in order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Spine.Unity;
using Spine;

public class EmoteIcon : TableViewCell {
	public static Vector2 CellSize = new Vector2(200, 185);

	public UIImage Icon;
	public UIImage BG;
	public RectTransform SpineNode;
	private EmoteConfig _config;

	private int frameIndex;
	private float frame_internal;
	private List<SpriteInfo> frameSprites = new List<SpriteInfo>();
	private Vector2 iconSize;

	public bool setNativeSize = true;

	private void Awake() {
		iconSize = Icon.rectTransform.sizeDelta;
	}

	public void SetConfig(EmoteConfig config) {
		if (_config != null && _config.id == config.id) {
			return;
		}
		_config = config;

		switch (_config.emoteType) {
			case EmoteType.png:
				SpineNode.gameObject.SetActiveEx(false);
				Icon.gameObject.SetActiveEx(true);
				SetEmotePNG();
				break;
			case EmoteType.gif:
				SpineNode.gameObject.SetActiveEx(false);
				Icon.gameObject.SetActiveEx(true);
				frame_internal = 0;
				frameIndex = 0;
				frameSprites.Clear();
				SetEmoteGif();
				break;
			case EmoteType.spine:
				Icon.gameObject.SetActiveEx(false);
				SpineNode.gameObject.SetActiveEx(true);
				SetEmoteSpine();
				break;
		}
	}

	private void SetEmotePNG() {
		Icon.spriteInfo = _config.GetIcon();
		if (setNativeSize) {
			Icon.SetNativeSize();
		}
	}

	private void SetEmoteSpine() {
		SpineManager.SetSpineGraphic(SpineNode, _config.res.spine, "animation");
	}

	private void SetEmoteGif() {
		if (frameIndex < frameSprites.Count) {
			Icon.spriteInfo = frameSprites[frameIndex];
		} else {
			// Frames are requested by 1-based number, and the cache only lines up with frameIndex
			// because frames are first reached in order.
			SpriteInfo sprite = _config.GetFrameIcon(frameIndex + 1);
			Icon.spriteInfo = sprite;
			frameSprites.Add(sprite);
		}
		if (setNativeSize) {
			Icon.SetNativeSize();
		}
		// The delay is added rather than assigned, so any time past zero carries into the next
		// frame; e.g. at -0.01 with a 0.1 delay the timer becomes 0.09.
		frame_internal += _config.GetFrameInternal(frameIndex);
	}

	void Update() {
		if (_config == null || _config.emoteType != EmoteType.gif) {
			return;
		}

		frame_internal -= Time.deltaTime;
		if (frame_internal <= 0) {
			frameIndex++;
			if (frameIndex >= _config.res.frame_count) {
				frameIndex = 0;
			}
			SetEmoteGif();
		}
	}
}
