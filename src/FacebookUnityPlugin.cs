/*
 * Static bridge that forwards calls to an Android Java class through Unity's JNI wrappers,
 * creating a fresh AndroidJavaClass for each call. The static started flag is set once by Init,
 * and every other call except EnableLog and RevokePermissions does nothing until it is set, so
 * Init must come first. RevokePermissions still ends up in the guarded GenericRequest. Logout
 * first sends a Graph DELETE on the user's permissions, ignoring any exception from it, and then
 * logs out.
 */
using UnityEngine;

public class FacebookUnityPlugin
{
	static bool started;
	/// <summary>
	/// Passed to the Java Init as its third argument and never changed here.
	/// </summary>
	static bool forcedialogauth = false;
	/// <summary>
	/// Public and starts empty; the connector hands it back as it stands.
	/// </summary>
	public static string response = string.Empty;
	
	public static void Init(string appID, string[] permissions)
	{
		// Only the first call reaches Java; later calls with another app ID are ignored.
		if(!started)
		{
			started = true;
			Debug.Log("Init Facebook Plugin. AppID: " + appID);
			AndroidJavaClass pluginClass = new AndroidJavaClass("com.platoevolved.socialpluginunity.FacebookUnityPlugin");
			pluginClass.CallStatic("Init", appID , permissions, forcedialogauth);
		}
	}
	
	public static void Login()
	{
		if(started)
		{
			Debug.Log("Login Facebook Plugin");
			AndroidJavaClass pluginClass = new AndroidJavaClass("com.platoevolved.socialpluginunity.FacebookUnityPlugin");
			pluginClass.CallStatic("Login");
		}
	}

	public static void Logout()
	{
		if (started)
		{
			try
			{
				RevokePermissions();
			}
			catch{}

			Debug.Log("Logout Facebook Plugin");
			AndroidJavaClass pluginClass = new AndroidJavaClass("com.platoevolved.socialpluginunity.FacebookUnityPlugin");
			pluginClass.CallStatic("Logout");
		}
	}

	public static void PostMessage(string message)
	{
		if (started)
		{
			Debug.Log("PostMessage Facebook Plugin");
			AndroidJavaClass pluginClass = new AndroidJavaClass("com.platoevolved.socialpluginunity.FacebookUnityPlugin");
			pluginClass.CallStatic("PostMessage", message);
		}
	}

	public static void PostPhoto(byte[] bytes)
	{
		if (started)
		{
			Debug.Log("PostPhoto Facebook Plugin");
			AndroidJavaClass pluginClass = new AndroidJavaClass("com.platoevolved.socialpluginunity.FacebookUnityPlugin");
			// The cast makes the byte array a single argument instead of letting it be spread as
			// the params object array.
			pluginClass.CallStatic("PostPhoto", (object) bytes);
		}
	}

	/// <summary>
	/// The three-argument form sends no HTTP method; the four-argument form below adds one.
	/// </summary>
	public static void GenericRequest(string graphPath, string parameters, string state)
	{
		if (started)
		{
			Debug.Log("GenericRequest Facebook Plugin. Graph:" + graphPath + ". PArams: " + parameters + ". state: " + state);
			AndroidJavaClass pluginClass = new AndroidJavaClass("com.platoevolved.socialpluginunity.FacebookUnityPlugin");
			pluginClass.CallStatic("GenericRequest", graphPath, parameters, state);
		}
	}

	public static void GenericRequest(string graphPath, string parameters, string method, string state)
	{
		if (started) 
		{
			Debug.Log("GenericRequest Facebook Plugin. Graph:" + graphPath + ". PArams: " + parameters + ". Method: " + method);
			AndroidJavaClass pluginClass = new AndroidJavaClass("com.platoevolved.socialpluginunity.FacebookUnityPlugin");
			pluginClass.CallStatic("GenericRequest", graphPath, parameters, method, state);
		}
	}

	public static void ShowDialog(string graphPath, string parameters)
	{
		if (started)
		{
			Debug.Log("ShowDialog Facebook Plugin");
			AndroidJavaClass pluginClass = new AndroidJavaClass("com.platoevolved.socialpluginunity.FacebookUnityPlugin");
			pluginClass.CallStatic("ShowDialog", graphPath, parameters);
		}
	}

	public static void EnableLog()
	{
		AndroidJavaClass pluginClass = new AndroidJavaClass("com.platoevolved.socialpluginunity.FacebookUnityPlugin");
		pluginClass.CallStatic("EnableLog");
	}

	public static void RevokePermissions()
	{
		Debug.Log("Revoke Permissions");
		GenericRequest("/me/permissions", string.Empty,  "DELETE", string.Empty);
	}
}
