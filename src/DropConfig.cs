/*
 * Builds one drop entry from JSON: the id and exp, gold and spirit amounts, plus the
 * items.materials and items.weapons arrays folded into two dictionaries keyed by item id. Each
 * array element counts as one unit, so a repeated id raises the stored count instead of adding an
 * entry.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
public class ItemStruct
{
    /// <summary>
    /// 1000000-武器
    /// 2000000-素材
    /// </summary>

    public int id;
    public int count;
    public int rare;
}

public class DropConfig
{
    public int id;
    public int exp;
    public int gold;
    public int spirit;
    public Dictionary<int, ItemStruct> items = new Dictionary<int, ItemStruct>();   // Id Count
    public Dictionary<int, ItemStruct> weapons = new Dictionary<int, ItemStruct>();   // Id Count

    public DropConfig(JsonData jd)
    {
        this.id = jd[ "id" ].ToInt();
        this.exp = jd[ "exp" ].ToInt();
        this.gold = jd[ "gold" ].ToInt();
        this.spirit = jd[ "spirit" ].ToInt();

        IList<JsonData> list = jd[ "items" ][ "materials" ].ToArray();
        for (int i = 0, count = list.Count; i < count; i++)
        {
            AddItem(list[ i ]);
        }

        IList<JsonData> weapons = jd[ "items" ][ "weapons" ].ToArray();
        for (int i = 0, count = weapons.Count; i < count; i++)
        {
            AddWeapon(weapons[ i ]);
        }
    }

    private void AddItem(JsonData jd)
    {
        // Example: materials [{id 7},{id 7},{id 9}] give items[7].count 2 and items[9].count 1.
        // The rare value is read only from the first element with a given id.
        int id = jd[ "id" ].ToInt();
        if (this.items.ContainsKey(id))
        {
            this.items[ id ].count++;
        }
        else
        {
            var str = new ItemStruct();
            str.id = id;
            str.rare = jd[ "rare" ].ToInt();
            str.count = 1;
            this.items.Add(id, str);
        }
    }

    private void AddWeapon(JsonData jd)
    {
        // Same folding as AddItem, but into the weapons dictionary.
        int id = jd[ "id" ].ToInt();
        if (this.weapons.ContainsKey(id))
        {
            this.weapons[ id ].count++;
        }
        else
        {
            var str = new ItemStruct();
            str.id = id;
            str.rare = jd[ "rare" ].ToInt();
            str.count = 1;
            this.weapons.Add(id, str);
        }
    }
}
