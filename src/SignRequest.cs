/*
 * Clears RequestID and Token, then asks for a new request id, which the callback stores in
 * Request.RequestID before running callback.
 */
using LitJson;
using UnityEngine;

public class SignRequest : Request
{
	//--------------
	public static void GetRequestID(Callback callback = null)
	{
		PostData data = new PostData();
		long longTime = GameTimeTool.LocalTime();
		data.Add("timestamp", longTime.ToString());
		Request.RequestID = string.Empty;
		Request.Token = string.Empty;
		Request.Post("Common/GetRequestId", data, delegate(JsonData json){
			Request.RequestID = json["request_id"].ToString();
			if(callback != null) callback();
		},false);
	}
}
