/*
 * SetModel stores the memory and redraws at once. RefreshUI fills the picture, frame, name and
 * description from the memory's config, and shows the unlock button and its cost only while Next
 * yields a config. Next is worked out again on each redraw and each click, so a memory gained in
 * the meantime hides the button at the next refresh.
 */
using UnityEngine.UI;

/// <summary>
/// A memory's picture at full size (MemoryInfoView, MemoryBookView, MemoryBookInfoView). When the
/// memory leads on to another (next_id) not held yet, ActiveBtn unlocks that one for its cost
/// (Memory/ActiveMemory).
/// </summary>
public class MemoryFullView : ViewController
{
    public UIImage Icon;
    public UIImage Frame;
    public UIText MemoryName;
    public UIText DesText;
    public UIText CostText;
    public Button ActiveBtn;

    private MemoryModel _model;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        base.Awake();
        ActiveBtn.onClick.AddListener(OnActiveClick);
    }

    public void SetModel(MemoryModel model)
    {
        _model = model;
        RefreshUI();
    }

    private MemoryConfig Next
    {
        get
        {
            // A next_id of 0 or below means there is no follow-on memory, and a lookup that yields
            // null also leaves the button hidden.
            MemoryConfig next = _model.Config.next_id > 0 ? ConfigModel<MemoryConfig>.Get(_model.Config.next_id, true) : null;
            return next != null && MemoryModel.Get(next.memory_id) == null ? next : null;
        }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        if (_model == null)
        {
            return;
        }
        Icon.spriteInfo = _model.Config.GetFGIcon();
        Frame.spriteInfo = _model.Config.GetMemoryFGFrame();
        MemoryName.text = _model.Config.name;
        DesText.text = _model.Config.description;
        MemoryConfig next = Next;
        ActiveBtn.SetActiveEx(next != null);
        CostText.text = next == null ? string.Empty : next.name + " " + TemplateButtons.CostText(next.Cost);
    }

    private void OnActiveClick()
    {
        MemoryConfig next = Next;
        // The request goes out only when CheckCost returns true for the follow-on's cost.
        if (next != null && TemplateButtons.CheckCost(next.Cost))
        {
            MemoryRequest.UnlockMemory(next.memory_id);
        }
    }

    /// <summary>
    /// Redrawing works out Next again, so the button hides once the unlocked memory is held.
    /// </summary>
    private void __Memory_ActiveMemory()
    {
        RefreshUI();
    }
}
