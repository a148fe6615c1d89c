/*
 * Posts a registration with username, password and the current Request.RequestID, with no reply
 * callback.
 */
using LitJson;

public class RegisterRequest : Request
{
	public static void Register(string username,string password)
	{
		PostData data = new PostData();
		data.Add("username", username);
		data.Add("password", password);
		data.Add("request_id", Request.RequestID);
		Request.Post("Auth/Register", data);
	}
}
