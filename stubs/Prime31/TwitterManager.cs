// Stands in for Prime31's Android Twitter plugin (TwitterManager): the events the plugin raises.
// TwitterAndroid raises them itself, at once, in place of the native plugin's callbacks.
using System;

namespace Prime31
{
	public static class TwitterManager
	{
		public static event Action<string> loginSucceededEvent;
		public static event Action<string> loginFailedEvent;
		public static event Action<object> requestDidFinishEvent;
		public static event Action<string> requestDidFailEvent;

		internal static void loginSucceeded(string username)
		{
			if (loginSucceededEvent != null)
				loginSucceededEvent(username);
		}

		internal static void requestDidFinish(object result)
		{
			if (requestDidFinishEvent != null)
				requestDidFinishEvent(result);
		}
	}
}
