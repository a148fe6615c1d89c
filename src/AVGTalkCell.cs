/*
 * Speech bubble cells. AVGTalkCell holds two prepared layouts, index 0 for Left and index 1 for
 * every other side, and writes the speaker head and text into them. AVGNoneCell instead keeps one
 * child per Duration name, shows the matching one and can anchor itself to the edge of a
 * rectangle. Callers pick the side and speaker with Init, fill in the text with SetText, and can
 * animate a finished bubble away with MoveUp.
 */
using AVG;
using UnityEngine;
using UnityEngine.UI;

public class AVGNoneCell : AVGTalkCell
{
    public RectTransform Frame;
    public VELDEBEXText Text;

    private Duration _duration;

    // Use this for initialization
    private void Start()
    {
    }

    /// <summary>
    /// Hides every child, then shows the child named after the enum value, for example "LeftFlip",
    /// and takes Frame from its first child and Text from Frame's first child. Every Duration used
    /// needs a child with that exact name. The role is not used.
    /// </summary>
    public override void Init(RoleModel role, Duration duration)
    {
        for (int index = 0; index < transform.childCount; index++)
            transform.GetChild(index).gameObject.SetActiveEx(false);
        _duration = duration;
        var node = transform.Find(duration.ToString());
        node.gameObject.SetActiveEx(true);
        Frame = node.GetChild(0).GetComponent<RectTransform>();
        Text = Frame.GetChild(0).GetComponent<VELDEBEXText>();
    }

    /// <summary>
    /// Anchors to the side of trans named by the duration, then shifts by half of trans's size.
    /// Example: trans at (100, 50) with size (200, 80) gives (0, 50) + (100, 40) = (100, 90) for
    /// Left, (300, 90) for Right, (200, 130) for Top and (200, 50) for Bottom. Each Flip value
    /// lands where its base value does. None sits at the origin with no shift.
    /// </summary>
    public void UpdatePosition(RectTransform trans)
    {
        switch (_duration)
        {
            case Duration.None:
                transform.localPosition = Vector3.zero;
                break;
            case Duration.Left:
                transform.localPosition = new Vector3(trans.localPosition.x - trans.sizeDelta.x / 2, trans.localPosition.y);
                break;
            case Duration.LeftFlip:
                transform.localPosition = new Vector3(trans.localPosition.x - trans.sizeDelta.x / 2, trans.localPosition.y);
                break;
            case Duration.Right:
                transform.localPosition = new Vector3(trans.localPosition.x + trans.sizeDelta.x / 2, trans.localPosition.y);
                break;
            case Duration.RightFlip:
                transform.localPosition = new Vector3(trans.localPosition.x + trans.sizeDelta.x / 2, trans.localPosition.y);
                break;
            case Duration.Top:
                transform.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y + trans.sizeDelta.y / 2);
                break;
            case Duration.TopFlip:
                transform.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y + trans.sizeDelta.y / 2);
                break;
            case Duration.Bottom:
                transform.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y - trans.sizeDelta.y / 2);
                break;
            case Duration.BottomFlip:
                transform.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y - trans.sizeDelta.y / 2);
                break;
        }
        if (_duration != Duration.None)
        {
            transform.localPosition += new Vector3(trans.sizeDelta.x / 2, trans.sizeDelta.y / 2);
        }
    }

    public override void SetText(string text)
    {
        Text.SetText(text);
    }
}

public class AVGTalkCell : MonoBehaviour
{
    /// <summary>
    /// Side that a bubble belongs to. AVGNoneCell uses every value, while AVGTalkCell.Init only
    /// tells Left apart from the rest.
    /// </summary>
    public enum Duration
    {
        None,
        Left,
        LeftFlip,
        Right,
        RightFlip,
        Top,
        TopFlip,
        Bottom,
        BottomFlip,
    }
    public RectTransform Trans;
    public GameObject[] Root;
    public UIImage[] Head;
    public Text[] Str;
    // Use this for initialization
    private void Start()
    {
    }

    /// <summary>
    /// Left shows layout 0 and fills Head[0], and any other value shows layout 1 and fills Head[1].
    /// A null role falls back to the "Head/head_0" sprite.
    /// </summary>
    public virtual void Init(RoleModel role, Duration duration)
    {
        if (duration == Duration.Left)
        {
            Root[0].SetActiveEx(true);
            Root[1].SetActiveEx(false);
            Head[0].spriteInfo = role != null ? role.GetIcon() : Loader.GetSpriteInfo("Head/head_0");
        }
        else
        {
            Root[0].SetActiveEx(false);
            Root[1].SetActiveEx(true);
            Head[1].spriteInfo = role != null ? role.GetIcon() : Loader.GetSpriteInfo("Head/head_0");
        }
    }

    /// <summary>
    /// Writes the text into both layouts' labels. More than 30 characters makes the bubble 169
    /// high, otherwise it is 135, and the width stays the same.
    /// </summary>
    public virtual void SetText(string text)
    {
        Str[0].text = text;
        Str[1].text = text;
        if (text.Length > 30)
        {
            Trans.sizeDelta = new Vector2(Trans.sizeDelta.x, 169);
        }
        else
        {
            Trans.sizeDelta = new Vector2(Trans.sizeDelta.x, 135);
        }
    }

    /// <summary>
    /// Moves to (0, y) over 0.2 s. With fade it also fades to 0 over the same time and deactivates
    /// the object once the fade ends.
    /// </summary>
    public void MoveUp(float y, bool fade)
    {
        var moveto = new ActMoveTo();
        moveto.time = 0.2f;
        moveto.end = new Vector3(0, y);
        moveto.run(gameObject);
        if (fade)
        {
            var fadeto = new ActFadeTo();
            fadeto.time = 0.2f;
            fadeto.end = 0;
            fadeto.onEnd = () => {
                gameObject.SetActiveEx(false);
            };
            fadeto.run(gameObject);
        }
    }
}
