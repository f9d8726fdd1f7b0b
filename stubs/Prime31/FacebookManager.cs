// Stands in for Prime31's Android Facebook plugin (FacebookManager): the events the plugin raises.
// FacebookAndroid raises them itself, at once, in place of the native plugin's callbacks.
using System;

namespace Prime31
{
	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action reauthorizationSucceededEvent;
		public static event Action<object> graphRequestCompletedEvent;

		internal static void sessionOpened()
		{
			if (sessionOpenedEvent != null)
				sessionOpenedEvent();
		}

		internal static void reauthorizationSucceeded()
		{
			if (reauthorizationSucceededEvent != null)
				reauthorizationSucceededEvent();
		}

		internal static void graphRequestCompleted(object result)
		{
			if (graphRequestCompletedEvent != null)
				graphRequestCompletedEvent(result);
		}
	}
}
