/*
 * Shows per-user battle statistics as numbers and bars for attack, hurt taken and heal. The static
 * maxs array holds the largest value seen in each column across all cells. SetModel must run on
 * every cell before any UpdateValues, so each bar is scaled to the true maximum.
 * BattleStatisicView keeps that order and resets maxs first.
 */
using BattleECS;
using UnityEngine;

public class BattleStatisicCell : MonoBehaviour {
    public RectTransform[] bars;
    public VELDEBEXText[] texts;
    public UIImage Head;
    private BattleEntity entity;
    private long[] values = new long[3];
    /// <summary>
    /// Starts at 1 rather than 0, so the divisions in UpdateValues never divide by zero even when a
    /// whole column is 0.
    /// </summary>
    public static long[] maxs = new long[] { 1, 1, 1 };

    void Start() {

    }

    public void SetModel(BattleEntity entity) {
        this.entity = entity;

        ConfigModel<EnemyInfoConfig>.Get(entity.Info.id).SetIconAsync(Head, entity.Info.star, false);
        if(entity.Statistics.attack > maxs[0]) maxs[0] = entity.Statistics.attack;
        texts[0].text = entity.Statistics.attack.ToString();
        if(entity.Statistics.hurt > maxs[1]) maxs[1] = entity.Statistics.hurt;
        texts[1].text = entity.Statistics.hurt.ToString();
        if(entity.Statistics.heal > maxs[2]) maxs[2] = entity.Statistics.heal;
        texts[2].text = entity.Statistics.heal.ToString();
    }

    public void UpdateValues() {
        // The width is 400 * value / max + 6. The 400.0f makes the division floating-point, so an
        // attack of 50 against a maximum of 200 gives 106, and 0 gives the 6-unit minimum.
        bars[0].sizeDelta = new Vector2(400.0f * entity.Statistics.attack / maxs[0] + 6, 19);
        bars[1].sizeDelta = new Vector2(400.0f * entity.Statistics.hurt / maxs[1] + 6, 19);
        bars[2].sizeDelta = new Vector2(400.0f * entity.Statistics.heal / maxs[2] + 6, 19);
    }
}

public class BattleStatisicView : ViewController {
    public BattleStatisicCell[] Cells;


    public override ViewQueue MyViewQueue {
        get {
            return ViewQueue.DialogView;
        }
    }

    public override AidViewType MyAidType {
        get {
            return AidViewType.None;
        }
    }

    void Start() {

        // Resets the shared maximums so values from an earlier opening do not shrink this battle's
        // bars.
        BattleStatisicCell.maxs = new long[] { 1, 1, 1 };
        var total = BattleECS.ECS.EntityManager.users.Count;
        // Clones the template cell for each extra user. The Cells array must already be at least
        // as long as the user count.
        for(int i = 1; i < total; i++) {
            Cells[i] = GameObject.Instantiate(Cells[0].gameObject, Cells[0].transform.parent).GetComponent<BattleStatisicCell>();
        }
        int index = 0;
        foreach(var model in BattleECS.ECS.EntityManager.users) {
            Cells[index].SetModel(model.Value);
            index++;
        }
        for(int i = 0; i < total; i++) {
            Cells[i].UpdateValues();
        }
    }
}
