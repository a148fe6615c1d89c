/*
 * Posts a combine request with the id and count as strings, then calls callback, which must be
 * non-null because it is invoked without a check.
 */
using LitJson;

public class CombineRequest : Request
{
    public static void Merge(int combine_id, long count, Callback callback)
    {
        PostData postData = new PostData();

        postData.Add("id", combine_id.ToString());
        postData.Add("count", count.ToString());

        Post("Combine/Combine", postData, (JsonData json) =>
        {
            callback();
        });
    }
}
