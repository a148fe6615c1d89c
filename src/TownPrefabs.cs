using System.Reflection;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Stands in for what the town's and the boudoir's prefabs hold and a blank placeholder lacks:
/// RoleSelectView's role strip is the object named HTableView (its code tells its two lists apart
/// by that name) and its two lists have the cell sizes its OnCellSizeGet states;
/// VELDEBEXRoleEffectView's slots and VELDEBEXTownRewardListView's rewards are laid out in rows by
/// a GridListController;
/// BoudoirView's talk text, progress bar, countdown, combo and cooldown text each sit in a panel of
/// their own (the view shows and hides the panel), flowers spring up anywhere in a screen-wide
/// region, the combo pops up (scale 1.5 to 1 over its second), it has a body-switch icon per skin
/// star (2), an effect per tap grade (4), a flower
/// whose first child is its skeleton graphic (idle1-3, one second each as the Spine stand-in plays
/// every animation), and interaction and boom effects with their particle systems where it takes
/// them; the Live2D model has the hit areas (hair, body, other) the boudoir's close-up aims at.
/// Applied to the loaded prefabs, so what is made from them has it.
/// </summary>
public static class TownPrefabs
{
    private static readonly string[] HitAreas = { "HitAreaHAIR", "HitAreaBODY", "HitAreaOTHER" };

    public static void Prepare()
    {
        RoleSelectView select = ViewPath.CachedPrefab<RoleSelectView>();
        if (select != null)
        {
            select.RoleView.gameObject.name = "HTableView";
            select.RoleView.CellSize = select.OnCellSizeGet(select.RoleView, 0);
            select.SortOptionView.CellSize = select.OnCellSizeGet(select.SortOptionView, 0);
        }
        VELDEBEXRoleEffectView effect = ViewPath.CachedPrefab<VELDEBEXRoleEffectView>();
        if (effect != null)
        {
            effect.Grid = Lay(effect.Grid);
        }
        VELDEBEXTownRewardListView rewards = ViewPath.CachedPrefab<VELDEBEXTownRewardListView>();
        if (rewards != null)
        {
            rewards.Grid = Lay(rewards.Grid);
        }
        BoudoirView boudoir = ViewPath.CachedPrefab<BoudoirView>();
        if (boudoir != null && boudoir.effectPrefabs.Length < 4)
        {
            foreach (Component part in new Component[] { boudoir.talkText, boudoir.progress, boudoir.countDown, boudoir.combo, boudoir.cdText })
            {
                part.transform.SetParent(Part(boudoir.transform, part.name + "Panel").transform, false);
            }
            boudoir.flowerRegion.sizeDelta = new Vector2(Utils.DesignWidth, Utils.DesignHeight);
            boudoir.comboCurve = AnimationCurve.Linear(0f, 1.5f, 1f, 1f);
            boudoir.switchBtnIcon = Pad(boudoir.switchBtnIcon, 2);
            boudoir.effectPrefabs = Pad(boudoir.effectPrefabs, 4);
            Part(boudoir.flower.transform, "Graphic").AddComponent<SkeletonGraphic>().transform.SetAsFirstSibling();
            Part(boudoir.interactionEffectPrefab.transform, "Particle").AddComponent<ParticleSystem>();
            Part(Part(boudoir.boomPrefab.transform, "Boom").transform, "Particle").AddComponent<ParticleSystem>();
            FlowerUnit.timeRange = new Vector3(1f, 2f, 3f);
        }
        GameObject live2d = Resources.Load<GameObject>("Live2D/001/001Prefab");
        if (live2d != null && live2d.transform.Find("Drawables") == null)
        {
            GameObject drawables = Part(live2d.transform, "Drawables");
            foreach (string area in HitAreas)
            {
                Part(drawables.transform, area).AddComponent<Renderer>();
            }
        }
    }

    /// <summary>
    /// A GridListController of five columns in place of a base TableViewController (which lays
    /// out no cell), with its settings.
    /// </summary>
    private static TableViewController Lay(TableViewController table)
    {
        if (table.GetType() != typeof(TableViewController))
        {
            return table;
        }
        GridListController grid = table.gameObject.AddComponent<GridListController>();
        foreach (FieldInfo f in typeof(TableViewController).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            f.SetValue(grid, f.GetValue(table));
        }
        grid.ColumnCount = 5;
        Object.Destroy(table);
        return grid;
    }

    private static GameObject Part(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Copies the first element beside it until there are count, named like it with their index.
    /// </summary>
    private static T[] Pad<T>(T[] array, int count) where T : Object
    {
        T[] padded = new T[count];
        GameObject first = array[0] as GameObject ?? (array[0] as Component).gameObject;
        string name = first.name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
        for (int i = 0; i < count; i++)
        {
            padded[i] = i < array.Length ? array[i] : Object.Instantiate(array[0], first.transform.parent);
            padded[i].name = name + i;
        }
        return padded;
    }
}
