// Stands in for Prime31's Android Facebook plugin (FacebookAndroid). No Facebook: a login always
// opens a session with the permissions asked for, and a dialog is reported done at once through
// FacebookManager.graphRequestCompletedEvent. Everything is logged; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class FacebookAndroid
	{
		static bool _sessionValid;
		static List<object> _permissions = new List<object>();

		public static void init(bool printDebug)
		{
			Debug.Log("FacebookAndroid.init");
		}

		public static void logEvent(string eventName, Dictionary<string, object> parameters)
		{
			Debug.Log("FacebookAndroid.logEvent: " + eventName);
		}

		/// <summary>
		/// Ignores the behavior here, which the plugin passes on to the Facebook SDK.
		/// </summary>
		public static void setSessionLoginBehavior(FacebookSessionLoginBehavior loginBehavior)
		{
		}

		public static bool isSessionValid()
		{
			return _sessionValid;
		}

		public static List<object> getSessionPermissions()
		{
			return new List<object>(_permissions);
		}

		/// <summary>
		/// Opens the session at once and raises sessionOpenedEvent before returning, unlike the
		/// plugin, which shows Facebook's login and answers later.
		/// </summary>
		public static void loginWithReadPermissions(string[] permissions)
		{
			Debug.Log("FacebookAndroid.loginWithReadPermissions: " + string.Join(",", permissions));
			_sessionValid = true;
			AddPermissions(permissions);
			FacebookManager.sessionOpened();
		}

		public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
		{
			Debug.Log("FacebookAndroid.reauthorizeWithPublishPermissions: " + string.Join(",", permissions));
			_sessionValid = true;
			AddPermissions(permissions);
			FacebookManager.reauthorizationSucceeded();
		}

		public static void showDialog(string dialogType, Dictionary<string, string> parameters)
		{
			Debug.Log("FacebookAndroid.showDialog: " + dialogType);

			Dictionary<string, object> result = new Dictionary<string, object>();
			result["dialog"] = dialogType;
			foreach (KeyValuePair<string, string> pair in parameters)
			{
				result[pair.Key] = pair.Value;
			}
			FacebookManager.graphRequestCompleted(result);
		}

		static void AddPermissions(string[] permissions)
		{
			foreach (string permission in permissions)
			{
				if (!_permissions.Contains(permission))
					_permissions.Add(permission);
			}
		}
	}
}
