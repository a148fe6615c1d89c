using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for what the gacha's, the memory lottery's, the stores' and the barter's view prefabs
/// hold and a blank placeholder prefab lacks: LotteryMainView's page is a LotteryMainPageCell;
/// LotteryEffectView has a light and two effects per rarity (4), ten balls with a look per rarity
/// and the chip effect's sprite; the memory reveal's effects have the parts MemoryLotteryEffectView
/// finds by path, and its card front an icon and a frame, and its skip button calls Skip; the memory
/// lottery's draw buttons and the result's go-to button; the goods, activity-store and recharge
/// lists are grids; StoreView's currency icon and count sit in one group; BuyConfirmView's count
/// input calls InputChange; BusinessView has three offer cells with three button states each.
/// NavigateController applies it to the loaded view prefabs, so the views made from them have it.
/// </summary>
public static class ShopPrefabs
{
    private const int Rarities = 4;
    private const int Balls = 10;
    private const int Offers = 3;
    private static readonly string[] RarityNames = { "r", "s", "sr", "ssr" };

    public static void Prepare()
    {
        LotteryMainView main = ViewPath.CachedPrefab<LotteryMainView>();
        if (main != null && (main.Page.PagePrefab == null || main.Page.PagePrefab.GetComponent<LotteryMainPageCell>() == null))
        {
            main.Page.PagePrefab = Resources.Load<GameObject>("UI/LotteryMainPageCell");
        }
        LotteryEffectView effect = ViewPath.CachedPrefab<LotteryEffectView>();
        if (effect != null && effect.E_lights.Count < Rarities)
        {
            Pad(effect.E_lights, Rarities);
            Pad(effect.E_glow_eff_things, Rarities);
            Pad(effect.E_extract_ten_boom_things, Rarities);
            effect.E_extract_ten_open_ball.Rarities = Pad(effect.E_extract_ten_open_ball.Rarities, Rarities);
            effect.E_extract_ten_balls[0].Rarities = Pad(effect.E_extract_ten_balls[0].Rarities, Rarities);
            Pad(effect.E_extract_ten_balls, Balls);
            Part(effect.SuiEfffectGo.transform, "Particle System/bg (2)/Sprite").GetOrAddComponent<SpriteRenderer>();
            effect.SuiEfffectGo.GetOrAddComponent<AssetBundleLoader>();
        }
        MemoryLotteryEffectView memory = ViewPath.CachedPrefab<MemoryLotteryEffectView>();
        if (memory != null && memory.CardForeRoot.transform.Find("MemoryFrame") == null)
        {
            Part(memory.Idle.transform, "My3 (1)").GetOrAddComponent<SkeletonAnimation>();
            Part(memory.Click1.transform, "huangjing/zhuti/kapai").GetOrAddComponent<SpriteRenderer>();
            Part(memory.Click2.transform, "zhuti/kaipai/Memory");
            Part(memory.RoleCoin.transform, "zhuti/yaohun").GetOrAddComponent<SpriteRenderer>();
            foreach (string rarity in RarityNames)
            {
                Part(memory.Click1.transform, "huangjing/zhuti/1/" + rarity);
                Part(memory.Click2.transform, "zhuti/" + rarity);
                Part(memory.RoleCoin.transform, rarity);
            }
            Part(memory.CardForeRoot.transform, "VELDEBEXMaskImage/Icon").GetOrAddComponent<UIImage>();
            Part(memory.CardForeRoot.transform, "MemoryFrame").GetOrAddComponent<UIImage>();
            memory.Stars = Pad(memory.Stars, Rarities);
            PrefabCall.Wire(memory.SkipBtn.gameObject, memory, "Skip");
        }
        MemoryLotteryView memoryLottery = ViewPath.CachedPrefab<MemoryLotteryView>();
        if (memoryLottery != null && memoryLottery.btns.transform.Find("LotteryByGold") == null)
        {
            PrefabCall.Wire(Part(memoryLottery.btns.transform, "LotteryByGold"), memoryLottery, "LotteryByGold");
            PrefabCall.Wire(Part(memoryLottery.btns.transform, "LotteryByFaith"), memoryLottery, "LotteryByFaith");
        }
        MemoryLotteryResultView memoryResult = ViewPath.CachedPrefab<MemoryLotteryResultView>();
        if (memoryResult != null && memoryResult.transform.Find("GotoMemory") == null)
        {
            PrefabCall.Wire(Part(memoryResult.transform, "GotoMemory"), memoryResult, "GotoMemory");
        }
        StoreView store = ViewPath.CachedPrefab<StoreView>();
        if (store != null)
        {
            store.Table = Grid(store.Table, 4);
            if (store.Icon.transform.parent == store.transform)
            {
                Transform currency = Part(store.transform, "Currency").transform;
                store.Icon.transform.SetParent(currency, false);
                store.Count.transform.SetParent(currency, false);
            }
        }
        StoreMainView storeMain = ViewPath.CachedPrefab<StoreMainView>();
        if (storeMain != null)
        {
            storeMain.Table = Grid(storeMain.Table, 1);
        }
        RechargeStoreView recharge = ViewPath.CachedPrefab<RechargeStoreView>();
        if (recharge != null)
        {
            recharge.Table = Grid(recharge.Table, 4);
        }
        BuyConfirmView buy = ViewPath.CachedPrefab<BuyConfirmView>();
        if (buy != null)
        {
            PrefabInputCall.Wire(buy.CountInput, buy, "InputChange");
        }
        BusinessView business = ViewPath.CachedPrefab<BusinessView>();
        if (business != null && business.Cells.Length < Offers)
        {
            business.Cells[0].Btns = Pad(business.Cells[0].Btns, Offers);
            business.Cells = Pad(business.Cells, Offers);
        }
    }

    /// <summary>
    /// The grid list that a list field typed as the base TableViewController held (the placeholder
    /// makes the base type, which lays out no cells).
    /// </summary>
    private static TableViewController Grid(TableViewController table, int columns)
    {
        if (table is GridListController)
        {
            return table;
        }
        GridListController grid = table.gameObject.AddComponent<GridListController>();
        grid.CellPrefab = table.CellPrefab;
        grid.View = table.View;
        grid.LastPageBtn = table.LastPageBtn;
        grid.NextPageBtn = table.NextPageBtn;
        grid.ColumnCount = columns;
        Object.Destroy(table);
        return grid;
    }

    private static T[] Pad<T>(T[] array, int count) where T : Object
    {
        List<T> list = new List<T>(array);
        Pad(list, count);
        return list.ToArray();
    }

    /// <summary>
    /// Copies the first element beside it until there are count, named like it with their index.
    /// </summary>
    private static void Pad<T>(List<T> list, int count) where T : Object
    {
        GameObject first = list[0] as GameObject ?? (list[0] as Component).gameObject;
        string name = first.name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
        while (list.Count < count)
        {
            T copy = Object.Instantiate(list[0], first.transform.parent);
            copy.name = name + list.Count;
            list.Add(copy);
        }
    }

    /// <summary>
    /// The part at a '/' path under root, made of blank objects where missing.
    /// </summary>
    private static GameObject Part(Transform root, string path)
    {
        foreach (string name in path.Split('/'))
        {
            Transform child = root.Find(name);
            if (child == null)
            {
                GameObject go = Object.Instantiate(Resources.Load<GameObject>("UI/" + name), root);
                go.name = name;
                child = go.transform;
            }
            root = child;
        }
        return root.gameObject;
    }
}

/// <summary>
/// A prefab's inspector link: its input field's text change calls Method (taking the text) on Target.
/// </summary>
public class PrefabInputCall : MonoBehaviour
{
    public MonoBehaviour Target;
    public string Method;

    /// <summary>
    /// The input's text change calls target's method, as the inspector wired it; an input already
    /// wired keeps its link.
    /// </summary>
    public static void Wire(InputField input, MonoBehaviour target, string method)
    {
        if (input.GetComponent<PrefabInputCall>() == null)
        {
            PrefabInputCall call = input.gameObject.AddComponent<PrefabInputCall>();
            call.Target = target;
            call.Method = method;
        }
    }

    void Awake()
    {
        GetComponent<InputField>().onValueChanged.AddListener(text =>
        {
            Target.GetType().GetMethod(Method).Invoke(Target, new object[] { text });
        });
    }
}
