/*
 * Drives one flower in a timing game: it plays three idle animations in a row and grades a click
 * by how close it lands to the middle window. Init must run before Play, since it finds the
 * SkeletonGraphic, and the first Init also fills the static timeRange that every flower shares.
 * Update advances the clock while not paused and at the end stops, hides and hands the flower back
 * to BoudoirView, counting an unclicked flower as a miss. Grades go to BoudoirModel.AddClickResult
 * and to BoudoirView for combo, interaction and effect.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

public class FlowerUnit : MonoBehaviour
{
    public RectTransform rectTransform;
    public BoudoirView boudoirView;
    /// <summary>
    /// Set by the first accepted click of a play; later clicks are ignored until Play clears it.
    /// </summary>
    public bool isClick
    { get; private set; }

    // x 到达 y - x
    // y 到达 z + x
    // z 回收
    public static Vector3 timeRange = Vector3.zero;

    SkeletonGraphic graphic;  // 骨骼动画组件
    /// <summary>
    /// Seconds since Play, advanced only while not paused.
    /// </summary>
    float time;

    /// <summary>
    /// 暂停状态
    /// 暂停后不计时等一切逻辑，只有僵直动画
    /// </summary>
    bool isPaused = true;

    /// <summary>
    /// 首次初始化
    /// 需要加载UI模型
    /// </summary>
	public void Init()
    {
        if (!graphic)
        {
            graphic = transform.GetChild(0).GetComponent<SkeletonGraphic>();
            graphic.startingLoop = false;
            graphic.raycastTarget = false;
            // Held frozen until Play sets the time scale to 1.
            graphic.timeScale = 0;

            // 时间区间二次计算
            if (timeRange == Vector3.zero)
            {
                graphic.Initialize(true);
                var animationArray = graphic.SkeletonData.Animations.Items;
                for (var i = 0; i < 3; i++)
                {
                    if (i > 0)
                    {
                        timeRange[i] = timeRange[i - 1] + animationArray[i].Duration;
                    }
                    else
                    {
                        timeRange[i] = animationArray[i].Duration;
                    }
                }
            }
        }
    }

	/// <summary>
	/// 设置播放
	/// </summary>
	public void Play()
    {
        gameObject.SetActiveEx(true);
        // Reinitializing resets the skeleton so each play starts again from the first animation.
        graphic.Initialize(true);
        graphic.AnimationState.SetAnimation(0, "idle1", false);
        graphic.AnimationState.AddAnimation(0, "idle2", false, 0);
        graphic.AnimationState.AddAnimation(0, "idle3", false, 0);
        graphic.timeScale = 1;
        time = 0;
        isPaused = false;
        isClick = false;
    }

    /// <summary>
    /// 暂停计时
    /// </summary>
    public void Pause(bool pause)
    {
        if (pause)
            graphic.timeScale = 0;
        else
            graphic.timeScale = 1;
        isPaused = pause;
    }

    /// <summary>
    /// 停止播放
    /// </summary>
    public void Stop()
    {
        graphic.timeScale = 0;
        isPaused = true;
    }

	/// <summary>
	/// 被点击
	/// </summary>
	public void OnClick()
    {
        if (isClick || isPaused)
            return;
        isClick = true;

        // With the example range, a click at 0.3 s is 200 ms early and goes to Check, one between
        // 0.5 and 0.8 s scores 3, and one at 1.0 s is 200 ms late.
        if (time < timeRange.x)
        {
            var diff = (int)((timeRange.x - time) * 1000);
            Check(diff);
        }
        else if (time < timeRange.y)
        {
            BoudoirModel.AddClickResult(3);
            boudoirView.ComboFlower();
            boudoirView.AddInteraction(3, transform.position);
            boudoirView.ShowEffect(3, transform.position);
        }
        else if (time < timeRange.z)
        {
            var diff = (int)((time - timeRange.y) * 1000);
            Check(diff);
        }
    }

    /// <summary>
    /// 点击查看结果
    /// </summary>
    void Check(int diff)
    {
        var errorValues = boudoirView.GetErrorValues();
        // errorValues[2] is checked first as the tighter window: below it scores 2, below
        // errorValues[1] scores 1, otherwise 0 and the combo breaks.
        if (diff < errorValues[2])
        {
            BoudoirModel.AddClickResult(2);
            boudoirView.ComboFlower();
            boudoirView.AddInteraction(2, transform.position);
            boudoirView.ShowEffect(2, transform.position);
        }
        else if (diff < errorValues[1])
        {
            BoudoirModel.AddClickResult(1);
            boudoirView.ComboFlower();
            boudoirView.AddInteraction(1, transform.position);
            boudoirView.ShowEffect(1, transform.position);
        }
        else
        {
            BoudoirModel.AddClickResult(0);
            boudoirView.ComboInterrupt();
            boudoirView.AddInteraction(0, transform.position);
            boudoirView.ShowEffect(0, transform.position);
        }
    }

    void Update()
    {
        if (isPaused)
            return;
        time += Time.deltaTime;
        // Past the last window the flower returns to the pool; a missed flower scores 0 and
        // interrupts the combo.
        if (time >= timeRange.z)
        {
            Stop();
            gameObject.SetActiveEx(false);
            boudoirView.ReleaseFlower(this);
            if (!isClick)
            {
                BoudoirModel.AddClickResult(0);
                boudoirView.ComboInterrupt();
            }
        }
    }
}
