/*
 * Keeps running totals of building effect values by key. BuildingModel adds a level's effects when
 * the level takes effect and subtracts them when the level changes or the building is deleted.
 */
using System.Collections.Generic;

public class BuildingDataModel : BaseDataModel
{
    /// <summary>建筑属性加成 </summary>
    private Dictionary<string, int> _buildingEffectTotal = new Dictionary<string, int>();

    internal override void Initialization()
    {
        base.Initialization();
        _buildingEffectTotal.Clear();
    }

    public void Update(string key, int effectValue,bool isAdd = true)
    {
        if (isAdd)
        {
            if (_buildingEffectTotal.ContainsKey(key))
            {
                _buildingEffectTotal[key] += effectValue;
            }
            else
            {
                _buildingEffectTotal.Add(key, effectValue);
            }
        }
        else
            _buildingEffectTotal[key] -= effectValue;
    }
}
