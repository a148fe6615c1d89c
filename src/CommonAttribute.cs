/*
 * Formats attribute bonuses as display text and icons. AttributeUnit pairs a CommonAttributeType
 * with an integer value and builds its strings by looking the type up in the static dic table.
 * CommonAttribute is a list of units that joins every unit's description with commas, but takes
 * its icon and attribute text from the first unit only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using DG.Tweening;

public class AttributeUnit
{
    public CommonAttributeType type;
    public int value;

    //cache data
    static Dictionary<CommonAttributeType, string> dic = new Dictionary<CommonAttributeType, string>()
    {
        {CommonAttributeType.hp,        "#$2bb116$#"},
        {CommonAttributeType.attack,    "#$2a58ac$#"},
        {CommonAttributeType.speed,     "#$30ff11$#"},
    };

    //format
    private string DesFormat = "{0}#$2b0125$#{1}";
    /// <summary>
    /// Fills {0} with the type's dic entry and {1} with value. For example, value 50 gives the
    /// entry, a space, and +50.
    /// </summary>
    private string AttributeFormat = "{0} +{1}";

    #region API
    public string GetDes()
    {
        return string.Format(DesFormat, dic[type], value);
    }
    public string GetAttribute()
    {
        return string.Format(AttributeFormat, dic[type], value);
    }
    #endregion
}

public class CommonAttribute : List<AttributeUnit>
{
    public AttributeUnit Unit
    {
        get
        {
            if (this.Count > 0)
            {
                return this[0];
            }
            return null;
        }
    }
    #region API
    /// <summary>
    /// Joins every unit's GetDes text with commas and puts no comma after the last one. An empty
    /// list gives an empty string.
    /// </summary>
    public string GetAttributeDes()
    {
        string strs = string.Empty;
        int count = this.Count;
        for (int i = 0; i < count; i++)
        {
            strs += (this[i].GetDes());
            if (i < count - 1)
            {
                strs += ",";
            }
        }
        return strs;
    }

    /// <summary>
    /// Only the first unit's type decides the icon. An empty list, or a type with no icon case,
    /// yields null.
    /// </summary>
    public SpriteInfo GetIcon()
    {
        if (this.Count < 1)
        {
            return null;
        }
        switch (Unit.type)
        {
            case CommonAttributeType.hp:
                return GameImageTool.GetHpIcon();
            case CommonAttributeType.attack:
                return GameImageTool.GetAttackIcon();
            case CommonAttributeType.speed:
                return GameImageTool.GetSpeedIcon();
            default:
                break;
        }
        return null;
    }
    public string GetAttribute()
    {
        if (this.Count < 1)
        {
            return string.Empty;
        }
        return this.Unit.GetAttribute();
    }
    #endregion
}
