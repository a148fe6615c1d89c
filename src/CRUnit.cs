using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// One amount of one thing the player can get or pay: a currency, or an item, trump, memory, role
/// or skin by id. In JSON it is {type, id, num}, type by name ("gold") or number.
/// </summary>
public class CRUnit
{
    public enum Type
    {
        ap,
        gold,
        faith,
        soul,
        item,
        role,
        trump,
        memory,
        skin,
        exp,
        role_exp,
        friendly,
        rolecoin,
        faith_free,
        item_cr,
        autoquest,
    }

    /// <summary>
    /// The item (item table) that stands for each currency, for its name and icon.
    /// </summary>
    private static readonly Dictionary<Type, int> CurrencyItems = new Dictionary<Type, int>
    {
        { Type.gold, 1 }, { Type.soul, 2 }, { Type.faith, 3 }, { Type.faith_free, 4 }, { Type.ap, 5 },
        { Type.exp, 6 }, { Type.friendly, 7 }, { Type.rolecoin, 8 }, { Type.role_exp, 9 },
    };

    public Type type;
    public int id;
    public int num;
    public int rarity;
    /// <summary>
    /// Quest ability a role needs to bring this unit back from auto exploration.
    /// </summary>
    public int autoquest;

    static CRUnit()
    {
        JsonMapper.RegisterImporter<string, Type>(name => (Type)Enum.Parse(typeof(Type), name));
    }

    public static CRUnit Gold(int num)
    {
        return new CRUnit { type = Type.gold, id = CurrencyItems[Type.gold], num = num };
    }

    public static CRUnit Soul(int num)
    {
        return new CRUnit { type = Type.soul, id = CurrencyItems[Type.soul], num = num };
    }

    public static CRUnit CopyUnit(CRUnit unit)
    {
        return new CRUnit { type = unit.type, id = unit.id, num = unit.num, autoquest = unit.autoquest };
    }

    /// <summary>
    /// The item id of an item, or of the item standing for a currency; other kinds keep their id.
    /// </summary>
    public int GetItemId()
    {
        int itemId;
        if (CurrencyItems.TryGetValue(type, out itemId))
        {
            return itemId;
        }
        return id;
    }

    public ItemConfig GetItemConfig()
    {
        return ConfigModel<ItemConfig>.Get(GetItemId(), true);
    }

    /// <summary>
    /// How many the player holds now.
    /// </summary>
    public long GetMax()
    {
        switch (type)
        {
            case Type.item:
            case Type.item_cr:
                return ItemModel.GetCount(id);
            case Type.trump:
                return TrumpModel.GetCount(id);
            case Type.memory:
                return MemoryModel.ListWith(m => m.config_id == id).Count;
            case Type.role:
                return RoleModel.Get(id) != null ? 1 : 0;
            case Type.exp:
                return PlayerModel.I.exp;
            case Type.friendly:
                return PlayerModel.I.friendly;
            case Type.rolecoin:
                return PlayerModel.I.roleCoin;
            default:
                return PlayerModel.I.GetCount(type);
        }
    }

    public bool HaveEnough()
    {
        return GetMax() >= num;
    }

    public bool HaveEnough(int times)
    {
        return GetMax() >= (long)num * times;
    }

    /// <summary>
    /// Faith is bought with money, so a shortage of it can be made up in the shop.
    /// </summary>
    public bool CanBuy()
    {
        return type == Type.faith || type == Type.faith_free;
    }

    public string GetName()
    {
        switch (type)
        {
            case Type.trump:
                TrumpConfig trump = ConfigModel<TrumpConfig>.Get(id, true);
                return trump != null ? trump.trump_name : id.ToString();
            case Type.memory:
                MemoryConfig memory = ConfigModel<MemoryConfig>.Get(id, true);
                return memory != null ? memory.name : id.ToString();
            case Type.role:
                RoleConfig role = ConfigModel<RoleConfig>.Get(id, true);
                return role != null ? role.role_name : id.ToString();
            default:
                ItemConfig item = GetItemConfig();
                return item != null ? item.item_name : type.ToString();
        }
    }

    public string GetDescribe()
    {
        switch (type)
        {
            case Type.trump:
                TrumpConfig trump = ConfigModel<TrumpConfig>.Get(id, true);
                return trump != null ? trump.description : string.Empty;
            case Type.memory:
                MemoryConfig memory = ConfigModel<MemoryConfig>.Get(id, true);
                return memory != null ? memory.description : string.Empty;
            case Type.role:
                RoleConfig role = ConfigModel<RoleConfig>.Get(id, true);
                return role != null ? role.description : string.Empty;
            default:
                ItemConfig item = GetItemConfig();
                return item != null ? item.description : string.Empty;
        }
    }

    public SpriteInfo GetIcon()
    {
        switch (type)
        {
            case Type.trump:
                TrumpConfig trump = ConfigModel<TrumpConfig>.Get(id, true);
                return trump != null ? trump.GetIcon() : null;
            case Type.memory:
                MemoryConfig memory = ConfigModel<MemoryConfig>.Get(id, true);
                return memory != null ? memory.GetIcon() : null;
            case Type.role:
                RoleConfig role = ConfigModel<RoleConfig>.Get(id, true);
                return role != null ? role.GetCharaIcon() : null;
            default:
                ItemConfig item = GetItemConfig();
                return item != null ? item.GetIcon() : null;
        }
    }

    public SpriteInfo GetSmallIcon()
    {
        ItemConfig item = GetItemConfig();
        return item != null ? item.GetSmallIcon() : GetIcon();
    }

    public SpriteInfo GetFrameBG()
    {
        ItemConfig item = GetItemConfig();
        return item != null ? item.GetFrameBG() : null;
    }
}
