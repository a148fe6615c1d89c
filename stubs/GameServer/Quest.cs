// Stand-in for the game's server: the quest map calls (Quest), from the map, map_explore and map_event tables.
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>{map_id: 1} for each map holding an event whose prev_event_id the account has reached.</summary>
    JsonData Quest_GetOpenMap(Call c)
    {
        Account a = c.User;
        c.Keyed = true;
        JsonData open = Obj();
        foreach (JsonData ev in Rows("map_event"))
        {
            int map = Int(ev, "map_id");
            if (Int(ev, "prev_event_id") <= a.LatestEvent && Row("map", "map_id", map) != null)
            {
                open[map.ToString()] = 1;
            }
        }
        return open;
    }

    /// <summary>{map_id: map block} for the known ids of map_ids (a JSON array).</summary>
    JsonData Quest_Maps(Call c)
    {
        Account a = c.User;
        c.Keyed = true;
        JsonData maps = Obj();
        JsonData ids = JsonMapper.ToObject(c["map_ids"] == "" ? "[]" : c["map_ids"]);
        for (int i = 0; ids.IsArray && i < ids.Count; i++)
        {
            int map = (int)Num(ids[i]);
            if (Row("map", "map_id", map) != null)
            {
                maps[map.ToString()] = MapBlock(a, map);
            }
        }
        return maps;
    }

    JsonData Quest_Map(Call c)
    {
        Account a = c.User;
        if (Row("map", "map_id", c.Int("map_id")) == null)
        {
            throw new GameError(Errors.NoSuchMap, "no such map");
        }
        JsonData r = MapBlock(a, c.Int("map_id"));
        r["user_encounter"] = null;
        return r;
    }

    /// <summary>
    /// MapModel.SetMapInfo's block: {explore_id: {event_id: finish count}} for every explore point of
    /// the map and every event of each, explore_finish_count, explore_total_count (map_explore.times),
    /// story_act_max_event_id.
    /// </summary>
    JsonData MapBlock(Account a, int map)
    {
        JsonData block = Obj(), finish = Obj(), total = Obj();
        foreach (JsonData ex in Rows("map_explore"))
        {
            int id = Int(ex, "explore_id");
            if (Int(ex, "map_id") != map)
            {
                continue;
            }
            JsonData events = Obj();
            foreach (JsonData ev in Rows("map_event"))
            {
                if (Int(ev, "explore_id") == id)
                {
                    events[Int(ev, "event_id").ToString()] = a.Events.GetValueOrDefault(Int(ev, "event_id"));
                }
            }
            block[id.ToString()] = events;
            finish[id.ToString()] = a.ExploreFinish.GetValueOrDefault(id);
            total[id.ToString()] = Int(ex, "times");
        }
        block["explore_finish_count"] = finish;
        block["explore_total_count"] = total;
        block["story_act_max_event_id"] = a.StoryActMax.GetValueOrDefault(map);
        return block;
    }
}
