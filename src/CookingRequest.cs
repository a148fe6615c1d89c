/*
 * Fetches the cooking record into CookModel and posts cook actions; a cook reply updates no model
 * and only triggers the optional callback.
 */
using LitJson;

public class CookingRequest : Request
{
    public static void GetRecord()
    {
        PostData postData = new PostData();

        Post("Cook/CookRecord", postData, (JsonData json) =>
        {
            CookModel.InitJson(json);
        });
    }


    public static void CookingItem(int recipe_id, string item_id, int count = 1, Callback callback = null)
    {
        PostData postData = new PostData();
        postData.Add("recipe_id", recipe_id);
        postData.Add("item_id", item_id);
        // count is 1 when the caller omits it.
        postData.Add("count", count);

        Post("Cook/Cook", postData, (JsonData ret) =>
        {
            if (callback != null)
                callback();
        });
    }
}
