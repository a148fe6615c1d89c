/*
 * Looks up a placed building by config id and returns the first match, in enumeration order, whose
 * tile is open, or null when none qualifies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tile
{
	public class UI
	{
		public static BuildingModel GetBuildingModel (int config_id)
		{
			foreach (KeyValuePair<string, BuildingModel> pair in UserModel<BuildingModel,BuildingConfig>.Datas) {
				if (pair.Value.Config.build_id == config_id) {
					TileGroup tile = TilemapInterface.I.TileManager.Get (pair.Value.Pos.x, pair.Value.Pos.y);
					if (tile.IsOpen) {
						return pair.Value;
					}
				}
			}

			return null;
		}
	}
}
