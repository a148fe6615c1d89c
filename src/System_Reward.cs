/*
 * Builds the battle reward, spreads it over the enemies as drops and animates those drops when an
 * enemy dies. InitWithData records the player's current exp and level and turns each reward
 * section into CRUnit entries, gold and soul included. It then merges them into the reward carried
 * over from repeated battles. InitAfterData must run after the enemies exist: bosses get items
 * first, the rest go out at random, and items are taken from the end of the list. DropItems spawns
 * icon sprites at an enemy, and PlayDropItem bounces each one three times before moving it away
 * and destroying it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Serialization;
using Random = System.Random;

public class System_Reward : BattleECSSystem
{
    public System_Reward()
    {
    }

    public override void InitWithData(JsonData json)
    {
        // The old exp and level are taken before the null check, so they are set even when the
        // JSON has no reward.
        ECS.Reward.oldexp = PlayerModel.I.exp;
        ECS.Reward.oldlevel = PlayerModel.I.level;
        if (json == null || !json.IsObject)
            return;

        var jsonReward = json["reward"];
        // 金币
        if (jsonReward["gold"] != null)
        {
            ECS.Reward.gold = jsonReward["gold"].ToInt();
            // Gold and soul are kept as totals and also as items, so they go through merging and
            // drop assignment like other items.
            ECS.Reward.items.Add(CRUnit.Gold(ECS.Reward.gold));
        }

        // 魂魄
        if (jsonReward["soul"] != null)
        {
            ECS.Reward.soul = jsonReward["soul"].ToInt();
            ECS.Reward.items.Add(CRUnit.Soul(ECS.Reward.soul));
            
        }

        // 钻石
        if (jsonReward["rolecoin"] != null)
        {
            var gem = new CRUnit();
            gem.id = 6;
            gem.num = jsonReward["rolecoin"].ToInt();
            gem.type = CRUnit.Type.rolecoin;
            ECS.Reward.items.Add(gem);
        }

        // 物品
        if (jsonReward["item"] != null)
        {
            // Item, trump and memory sections map an id key to a count, so an entry with key 101
            // and value 3 gives one unit with id 101 and num 3.
            foreach (var item in jsonReward["item"].ToObject())
            {
                var crunit = new CRUnit();
                crunit.id = item.Key.ToInt();
                crunit.num = item.Value.ToInt();
                crunit.type = CRUnit.Type.item;
                ECS.Reward.items.Add(crunit);
            }
        }
        // 纹章
        if (jsonReward["trump"] != null)
        {
            foreach (var item in jsonReward["trump"].ToObject())
            {
                var crunit = new CRUnit();
                crunit.id = item.Key.ToInt();
                crunit.num = item.Value.ToInt();
                crunit.type = CRUnit.Type.trump;
                ECS.Reward.items.Add(crunit);
            }
        }
        // 回忆碎片
        if (jsonReward["memory"] != null)
        {
            foreach (var item in jsonReward["memory"].ToObject())
            {
                var crunit = new CRUnit();
                crunit.id = item.Key.ToInt();
                crunit.num = item.Value.ToInt();
                crunit.type = CRUnit.Type.memory;
                ECS.Reward.items.Add(crunit);
            }
        }

        // 如果当前是重复领奖的状态
        if (BattleHelper.RepeatBattleReward != null)
        {
            // After this block, ECS.Reward and BattleHelper.RepeatBattleReward are the same
            // object. It is either the stored reward with this battle added in, or this battle's
            // reward stored for the next repeat.
            MergeReward(BattleHelper.RepeatBattleReward, ECS.Reward);
            ECS.Reward = BattleHelper.RepeatBattleReward;
        }
        else
        {
            BattleHelper.RepeatBattleReward = ECS.Reward;
        }
    }

    public override void InitAfterData()
    {
        // 将要掉落的物品数量
        int itemCount = ECS.Reward.items.Count;
        // 物品卡片总数
        int groundAllCount = 0;
        // 是否有Boss卡片掉落
        bool haveBoss = false;
        // Boss的掉落处理，他一定得掉落一个的
        if (itemCount > 0)
        {
            // Enemies are walked in group order, and each boss takes the current last item.
            // groundAllCount counts the enemies passed, and the walk stops once the items run out.
            bool bossDone = false;
            foreach (var dict in ECS.EntityManager.enemys)
            {
                foreach (var pair in dict)
                {
                    groundAllCount++;
                    if (pair.Value.Type.type == Com_TypeData.Com_EntityType.boss ||
                        pair.Value.Type.type == Com_TypeData.Com_EntityType.multyboss)
                    {
                        haveBoss = true;
                        // Boss卡片一定掉落物品
                        pair.Value.Drop.items.Add(ECS.Reward.items[itemCount - 1]);
                        itemCount--;
                        if (itemCount <= 0)
                        {
                            bossDone = true;
                            break;
                        }
                    }
                }

                if (bossDone)
                    break;
            }
        }

        var srcAllCount = groundAllCount;
        // 公共物品掉落处理
        while (itemCount > 0)
        {
            groundAllCount = srcAllCount;
            bool roundDone = false;
            foreach (var dict in ECS.EntityManager.enemys)
            {
                // Gold and soul drops are only flags, set to 1 on every visited enemy whenever the
                // reward has any; their amounts stay in the reward totals.
                foreach (var pair in dict)
                {
                    // 处理金币掉落
                    if (ECS.Reward.gold > 0)
                        pair.Value.Drop.gold = 1;
                    // 处理魂魄掉落
                    if (ECS.Reward.soul > 0)
                        pair.Value.Drop.soul = 1;

                    // Each enemy gets an item with chance items left / slots left, so a round
                    // places min(items, enemies) items. With 2 items and 5 enemies the first has a
                    // 2/5 chance, and once slots equal items every later enemy gets one. Rounds
                    // repeat until all items are placed, so an enemy can receive several.
                    var rand = Utils.Rand.Next() % groundAllCount;
                    if (rand < itemCount)
                    {
                        pair.Value.Drop.items.Add(ECS.Reward.items[itemCount - 1]);
                        itemCount--;
                        groundAllCount -= 1;
                        if (groundAllCount == 0 || itemCount == 0)
                        {
                            roundDone = true;
                            break;
                        }
                    }
                    else
                    {
                        groundAllCount -= 1;
                        if (groundAllCount == 0)
                        {
                            roundDone = true;
                            break;
                        }
                    }
                }

                if (roundDone)
                    break;
            }
        }
    }

    // 重复领取，合并领取的数量
    public void MergeReward(Com_RewardData oldData, Com_RewardData newData)
    {
        // oldData is changed in place, and units from newData may be added to it by reference.
        oldData.gold = oldData.gold + newData.gold;
        oldData.soul = oldData.soul + newData.soul;
        foreach (var cr in newData.items)
        {
            bool isNewItem = true;
            foreach (var oldCr in oldData.items)
            {
                // Items merge by id and type.
                if (cr.id == oldCr.id && cr.type == oldCr.type)
                {
                    oldCr.num += cr.num;
                    isNewItem = false;
                    break;
                }
            }

            if (isNewItem)
            {
                oldData.items.Add(cr);
            }
        }

        // A role keeps its state from before the run's first battle; a role new to the run is added.
        foreach (var rreward in newData.roles)
        {
            if (!oldData.roles.ContainsKey(rreward.Key))
                oldData.roles[rreward.Key] = rreward.Value;
        }

    }

    // 物料掉落
    public void DropItems(BattleEntity entity)
    {
        List<UISpriteRenderer> list = new List<UISpriteRenderer>();
        for (int i = 0; i < entity.Drop.items.Count; i++)
        {
            CRUnit cr = entity.Drop.items[i];
            // Gold and soul units get no icon of their own here. The next loop spawns a random
            // handful of coin and soul sprites regardless of the amounts.
            if (cr.type == CRUnit.Type.soul || cr.type == CRUnit.Type.gold)
                continue;

            GameObject go = new GameObject();
            UISpriteRenderer sr = go.AddComponent<UISpriteRenderer>();
            sr.spriteInfo = cr.GetIcon();
            sr.transform.localScale = new Vector3(50, 50, 1f);
            go.transform.SetParent(ECS.Screen.transform);
            list.Add(sr);
        }

        // Next() % 3 + 5 is 5 to 7, and the loop runs down to 0 inclusive. That gives 6 to 8
        // sprites, each a soul or gold icon with even odds.
        for (int i = Utils.Rand.Next() % 3 + 5; i >= 0; i--)
        {
            CRUnit c = null;
            if (Utils.Rand.Next() % 2 == 0)
            {
                c = CRUnit.Soul(0);
            }
            else
            {
                c = CRUnit.Gold(0);
            }

            GameObject go = new GameObject();
            UISpriteRenderer sr = go.AddComponent<UISpriteRenderer>();
            sr.spriteInfo = c.GetIcon();
            sr.transform.localScale = new Vector3(38, 38, 1f);
            go.transform.SetParent(ECS.Screen.transform);
            list.Add(sr);
        }


        foreach (var sr in list)
        {
            // Every sprite starts 50 units above the enemy's unit, and its coroutine lands it back
            // at the enemy's height.
            sr.transform.localPosition = entity.Spine.Unit.transform.localPosition + new Vector3(0, 50, 0);
            ECS.StartCoroutine(PlayDropItem(entity.Spine.Unit.transform.localPosition, sr));
        }
    }

    private IEnumerator PlayDropItem(Vector3 pos, UISpriteRenderer img)
    {
        var targetY = pos.y;
        // handY is the bounce height above the landing height, 120 to 170. handX is a fixed
        // sideways step of -50 to 50, repeated on every bounce.
        var handY = 120 + (float)Utils.Rand.NextDouble() * 50;
        var handX = (float)Utils.Rand.NextDouble() * 100 - 50;
        var time = 0.3f;
        for (int i = 0; i < 3; i++)
        {
            var startX = (img.transform.localPosition).x;
            var act = new AVG.ActBezierTo();
            act.pushHandler(new Vector3(startX, handY + targetY));
            act.pushHandler(new Vector3(startX + handX, handY + targetY));
            act.end = new Vector3(startX + handX, targetY, pos.z);
            act.time = time;
            // Each bounce is 0.6 times as high as the last, for example 150, 90 and 54.
            handY *= 0.6f;
            act.run(img.gameObject);
            yield return new WaitForSeconds(time);
        }

        // After a random rest of 0.3 to 0.6 seconds, the sprite moves to a fixed point over 0.5
        // seconds and is destroyed when the move ends.
        yield return new WaitForSeconds(time + (float)Utils.Rand.NextDouble() * 0.3f);
        AVG.ActMoveTo mov = new AVG.ActMoveTo();
        mov.end = new Vector3(-480, 340);
        mov.time = 0.5;
        mov.easeAccel = 1.2f;
        mov.onEnd = new AVG.ActCallBack(() => { GameObject.Destroy(img.gameObject); });
        mov.run(img.gameObject);
    }
}
