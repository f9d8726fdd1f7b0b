// Stands in for Prime31's Facebook class (the Graph API side): only the session check, which
// answers with the local session state instead of asking the server.
using System;

namespace Prime31
{
	public class Facebook
	{
		public static Facebook instance = new Facebook();

		public void checkSessionValidityOnServer(Action<bool> completionHandler)
		{
			completionHandler(FacebookAndroid.isSessionValid());
		}
	}
}
