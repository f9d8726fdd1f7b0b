// Stands in for Prime31's Android Twitter plugin (TwitterAndroid). No Twitter: the login dialog
// always logs the player in, and a status update is logged and reported posted through
// TwitterManager.requestDidFinishEvent. Nothing is sent.
using UnityEngine;

namespace Prime31
{
	public static class TwitterAndroid
	{
		const string USERNAME = "player";

		static bool _loggedIn;

		public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme)
		{
			Debug.Log("TwitterAndroid.init");
		}

		public static bool isLoggedIn()
		{
			return _loggedIn;
		}

		public static void showLoginDialog(bool useExternalBrowserForAuthentication)
		{
			Debug.Log("TwitterAndroid.showLoginDialog");
			_loggedIn = true;
			TwitterManager.loginSucceeded(USERNAME);
		}

		public static void logout()
		{
			Debug.Log("TwitterAndroid.logout");
			_loggedIn = false;
		}

		public static void postStatusUpdate(string status)
		{
			Debug.Log("TwitterAndroid.postStatusUpdate: " + status);
			TwitterManager.requestDidFinish(status);
		}
	}
}
