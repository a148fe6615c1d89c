/*
 * Posts role memory changes: SetRoleMemory places a memory at an index on a role and passes the
 * raw response to the callback, while UnlockMemory activates a memory by id.
 */
using System;
using LitJson;

public class MemoryRequest : Request
{
	/// <summary>
	/// Nothing local is updated here; any model refresh is left to the optional callback.
	/// </summary>
	public static void SetRoleMemory(RoleModel role, MemoryModel memory, int index, Callback_JsonData callback = null)
	{
		PostData data = new PostData();
		data.Add("memory_id", memory.id);
		data.Add("memory_index", index);
		data.Add("role_id", role.id);
		Post("Memory/SetMemory", data, callback);
	}

    /// <summary>
    /// The memory model is updated from "user_memory", then the callback, if any, is
    /// invoked.
    /// </summary>
    public static void UnlockMemory(int memoryId, Callback_JsonData callback = null)
    {
        PostData data = new PostData();
        data.Add("memory_id", memoryId);
        Post("Memory/ActiveMemory", data, json =>
        {
            UserModel<MemoryModel, MemoryConfig>.UpdateFromJsonObject(json["user_memory"], "memory_id");
            if (callback != null) callback(json);
        });
    }
}
