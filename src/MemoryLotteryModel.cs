/*
 * Keeps the last lottery result in static fields and ties server records to their memory-group
 * configs.
 */
using System.Collections.Generic;
using LitJson;

using UnityEngine;

public class MemoryLotteryModel : UserModel<MemoryLotteryModel, MemoryGroupConfig>
{
	public static List<int> resultIds = new List<int>();
	public static int lotteryRoleCoin = -1;

	public MemoryLotteryModel(){
	}

	public static void UpdateResult(JsonData json){
		// Results are reset first, so lotteryRoleCoin stays -1 and resultIds stays empty when the
		// reply lacks them; arrays found where objects are expected are skipped.
		MemoryLotteryModel.resultIds.Clear();
		MemoryLotteryModel.lotteryRoleCoin = -1;
		JsonData changed = json["changed"];
		if (changed != null && !changed.IsArray) {
			JsonData reward = changed["reward"];
			if (reward != null && !reward.IsArray) {
				JsonData memId = reward["memory_id"];
				if (memId != null) {
					IList<JsonData> memIdAll = memId.ToArray();
					// Each memory id in the reply is appended in order, duplicates included.
					foreach (JsonData memJson in memIdAll) resultIds.Add(memJson.ToInt());
				}
				JsonData coin = reward["rolecoin"];
				if (coin != null) {
					lotteryRoleCoin = coin.ToInt();
				}
			}
		}
	}

	public override void updateSimple(JsonData json){
        // config_id is set from memory_group_id before the base update runs.
        this.config_id = json["memory_group_id"].ToInt();
		base.updateSimple(json);
	}

	public override void updateExtra(JsonData json){
		base.updateExtra(json);
	}
}
