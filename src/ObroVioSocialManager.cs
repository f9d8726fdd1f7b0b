/*
 * Shares game results on Facebook and Twitter through the Prime31 Android plugins. A caller passes
 * an action type, game, hole and score to TriggerSocialAction. That method runs Init and then a
 * coroutine that builds a localized message and either opens a Facebook feed or request dialog or
 * posts a tweet, logging the user in to Twitter first if needed. Init registers the plugin event
 * handlers once per service, guarded by the initialized flags, and those handlers set the login
 * and permission flags that the coroutine polls. Subscribers to onTweetPostSucceeded hear when a
 * Twitter request finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Prime31;

public class OBROVIOSocialManager : MonoBehaviour
{
		// Facebook
		private bool _fbInitialized = false;
		/// <summary>
		/// FBWebInit sets this flag on a "false" result, and InitFBJS reads and clears it.
		/// </summary>
		private bool _fbInitError = false;
		private bool _FBWaiting;
		private string _fbAppId = "YOUR_FACEBOOK_APP_ID";
		
		private string _userId;
		
		private bool _canUserUseFacebookComposer;
		/// <summary>
		/// _hasPublishActions is refreshed from the session permissions whenever a session opens,
		/// reauthorization succeeds or FBGetPermissions runs.
		/// </summary>
		private bool _hasPublishPermission;
		private bool _hasPublishActions;


		// Twitter
		private bool _twInitialized = false;
		private string _twConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
		private string _twConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";

		private string _twName = string.Empty;
		/// <summary>
		/// DoSocialInteraction waits on _twLoggedIn and _twLoginError after it opens the Twitter
		/// login dialog.
		/// </summary>
		private bool _twLoggedIn = false;
		private bool _twLoginError = false;
		private string _twLoginErrorString = string.Empty;
		private string _twRequestErrorString = string.Empty;
		private string _twRequestSuccessString = string.Empty;

		/// <summary>
		/// The shared instance comes from SelfInstantiatingSingleton, and SocialButton checks it
		/// for null before use.
		/// </summary>
		public static OBROVIOSocialManager instance { get {return SelfInstantiatingSingleton<OBROVIOSocialManager>.instance;} }
		
		/// <summary>
		/// DoSocialInteraction has no branch for None, so it opens no dialog and posts no tweet for
		/// it.
		/// </summary>
		public enum SocialActionType
		{
				None,
				ShareFacebook,
				ShareTwitter,
				ChallengeFacebook,
				ChallengeTwitter
		}
		
		public delegate void TweetPostSucceeded();
		
		public event TweetPostSucceeded onTweetPostSucceeded; 

		/// <summary>
		/// The null check skips the raise when there are no subscribers, which avoids invoking a
		/// null delegate.
		/// </summary>
		private void DoTweetPostSucceeded()
		{
				if(onTweetPostSucceeded != null) onTweetPostSucceeded();
		}

		public void LogoutSocialAccounts()
		{
		}

		/// <summary>
		/// Init runs before the coroutine starts so the plugins and handlers are in place. Repeat
		/// calls skip the work already done because the initialized flags are set.
		/// </summary>
		public void TriggerSocialAction(SocialActionType type, OBROVIOGameID gameId, int holeNumber, float score) 
		{
				Init();
				StartCoroutine(DoSocialInteraction(type, gameId, holeNumber, score)); 
		}

		void FBWebInit(string init)
		{
				// Only the strings "true" and "false" change the flags. Any other value leaves
				// both flags as they were.
				switch (init)
				{
				case "true" :
						_fbInitialized = true;
						_fbInitError = false;
						break;

				case "false" :
						_fbInitialized = false;
						_fbInitError = true;
						break;
				}
		}

		public void Init()
		{

				// The flag is set right after init, so these handlers are added only once. Adding
				// them again would run each handler an extra time per event.
				if(!_fbInitialized)
				{
						Debug.Log("OBROVIOSocialManager.Init");
						gameObject.name = "SocialManager";
						// DontDestroyOnLoad keeps the manager and its event subscriptions alive
						// across scene changes.
						DontDestroyOnLoad(this);

						FacebookAndroid.init(true); _fbInitialized = true;
						FacebookAndroid.logEvent("ActivatedApp", null);
						FacebookAndroid.setSessionLoginBehavior(FacebookSessionLoginBehavior.SSO_ONLY);

						FacebookManager.graphRequestCompletedEvent += delegate(object result)
						{
								Utils.logObject(result);
						};

						// Both an opened session and a successful reauthorization end the wait and
						// recheck whether publish_actions was granted.
						FacebookManager.sessionOpenedEvent += delegate ()
						{
								_FBWaiting = false;
								_hasPublishActions = FacebookAndroid.getSessionPermissions().Contains("publish_actions");
						};

						FacebookManager.reauthorizationSucceededEvent += delegate ()
						{
								_FBWaiting = false;
								_hasPublishActions = FacebookAndroid.getSessionPermissions().Contains("publish_actions");
						};
				}
				if(!_twInitialized)
				{
						TwitterAndroid.init(_twConsumerKey, _twConsumerSecret, "twitterplugin"); _twInitialized = true;

						// Twitter login success and failure events set the flags that
						// DoSocialInteraction polls while the login dialog is open.
						TwitterManager.loginSucceededEvent += delegate(string _twName) {
								_twLoggedIn = true;
						};

						TwitterManager.requestDidFailEvent += delegate(string _twRequestErrorString) {
						};

						// Any finished Twitter request raises onTweetPostSucceeded, whatever the
						// request was.
						TwitterManager.requestDidFinishEvent += delegate(object _twRequestSuccessString) {
								DoTweetPostSucceeded();
						};

						TwitterManager.loginFailedEvent += delegate(string _twLoginErrorString) {
								_twLoginError = true;
						};
				}
		}

		/// <summary>
		/// Notifies the hosting page through ExternalCall, then checks once per frame until the
		/// Facebook flag is set. It stops early, and clears the error, if initialization reports
		/// failure.
		/// </summary>
		IEnumerator InitFBJS()
		{
				Application.ExternalCall("FBInitialized");
				
				while (!_fbInitialized)
				{
						yield return null;
						if (_fbInitError)
						{
								_fbInitError = false; 
								yield break;
						}
				}
		}

		void completionHandler(string error, object result)
		{
				// A non-null error is logged and ends the handler. Otherwise the result object is
				// logged.
				if (error != null) 
				{ 
				Debug.LogError("CompletionHandler ERROR ::\n" + error); 
				return; 
				}
				
				Utils.logObject(result);
		}

		void FBLogin()
		{
				// Logs in with only the public_profile read permission.
				string[] readPermissions = new string[] { "public_profile"};
				FacebookAndroid.loginWithReadPermissions( readPermissions );

		}

		void FBReauthWithPublishPermissions()
		{
				// Requests the publish_actions permission with the audience set to friends.
				string[] readPermissions = new string[] { "publish_actions"};
				FacebookAndroid.reauthorizeWithPublishPermissions( readPermissions, FacebookSessionDefaultAudience.Friends );
			
		}
		void FBGetPermissions()
		{
				_hasPublishActions = FacebookAndroid.getSessionPermissions().Contains("publish_actions");
		}

		void FBEnableFrictionlessRequests()
		{
				
		}

		bool FBIsValidSession()
		{
				// Returns the local session check at once. The server-side check only logs its
				// answer later, from its callback.
				var isSessionValid = FacebookAndroid.isSessionValid();
				Debug.Log( "Facebook is session valid: " + isSessionValid );

				// if you want to check if the session is valid on the server call checkSessionValidityOnServer
				Facebook.instance.checkSessionValidityOnServer( isValid =>
				{
						Debug.Log( "checked session validity on server: " + isValid );
				});
				return isSessionValid;
		}

		void FBShareDialog(Dictionary<string,string> parameters)
		{
				FacebookAndroid.showDialog("feed", parameters);
		}

		void FBChallengeDialog(Dictionary<string, string> parameters)
		{
				FacebookAndroid.showDialog("apprequests", parameters);

		}

		bool TWCheckLogin()
		{
				return TwitterAndroid.isLoggedIn();
		}

		void TWLogin()
		{
				_twLoggedIn = false;
				TwitterAndroid.showLoginDialog(false);
		}

		void TWLogout()
		{
				_twLoggedIn = false;
				TwitterAndroid.logout();
		}

		void DoTweet(string msg)
		{
				TwitterAndroid.postStatusUpdate(msg);
		}

		/// <summary>
		/// Picks a localized game phrase and a localized action template, then substitutes the
		/// score, game phrase and hole into the template.
		/// </summary>
		string SocialGameString(OBROVIOGameID gameID, SocialActionType type, string holeText, string scoreText)
		{
				ManagedEntryRef entryRef = null;
				string msg = string.Empty;
				string gameText = string.Empty;
				string buttonText = string.Empty;
				string lang = LocalizedStringEntry.currentLanguage;

				if((type == SocialActionType.ChallengeFacebook)||(type == SocialActionType.ShareFacebook))
				{
						// Facebook texts always use the English strings, whatever the current
						// language.
						lang = "English";
				}
			
				switch(gameID)
				{
				case OBROVIOGameID.Adaptability:
						entryRef = GlobalLocalizedStringData.instance.socialAdaptabilityText;
						break;
				case OBROVIOGameID.Attention:
						entryRef = GlobalLocalizedStringData.instance.socialAttentionText;
						break;
				case OBROVIOGameID.Awareness:
						entryRef = GlobalLocalizedStringData.instance.socialAwarenessText;
						break;
				case OBROVIOGameID.Intention:
						entryRef = GlobalLocalizedStringData.instance.socialIntentionText;
						break;
				case OBROVIOGameID.Synchronicity:
						entryRef = GlobalLocalizedStringData.instance.socialSynchronicityText;
						break;
				}

				// A game ID not matched by the switch leaves entryRef null and gameText empty.
				if(entryRef != null)
				{
						gameText = entryRef.Get<LocalizedStringEntry>().GetLocalizedString(lang);
				}

				// None matches no case here, so entryRef still holds the game entry and buttonText
				// becomes the game phrase.
				switch(type)
				{
				case SocialActionType.ChallengeFacebook:
						entryRef = GlobalLocalizedStringData.instance.socialChallengeText;
						break;

				case SocialActionType.ChallengeTwitter:
						entryRef = GlobalLocalizedStringData.instance.socialChallengeText;
						break;

				case SocialActionType.ShareFacebook:
						entryRef = GlobalLocalizedStringData.instance.socialShareText;
						break;

				case SocialActionType.ShareTwitter:
						entryRef = GlobalLocalizedStringData.instance.socialShareText;
						break;
				}

				if(entryRef != null)
				{
						buttonText = entryRef.Get<LocalizedStringEntry>().GetLocalizedString(lang);
				}

				// The placeholders are filled by plain string replacement rather than
				// string.Format, so other braces stay as written. For example, score 87.5 and hole
				// 3 put "87.5" in place of {0} and "3" in place of {2}.
				msg = buttonText;
				msg = msg.Replace("{0}",scoreText);
				msg = msg.Replace("{1}",gameText);
				msg = msg.Replace("{2}",holeText);

				return msg;
		}

		IEnumerator DoSocialInteraction(SocialActionType type, OBROVIOGameID gameID, int holeNumber, float score)
		{
				// N1 gives one decimal place with group separators, so 1234.56 becomes "1,234.6"
				// in an English culture.
				string scoreText = score.ToString("N1");
				string holeText = holeNumber.ToString();
				string msg = SocialGameString(gameID,type,holeText,scoreText);

				string link = "http://brainsport.example";
				string linkName = "OBROVIO Golf";
				string linkToImage = "http://brainsport.example/images/q-logo-200.png";
				string caption = "Game Your Brain";

				var shareParameters = new Dictionary<string,string>()
				{ 
						{ "link", link },
						{ "name", linkName },
						{ "picture", linkToImage },
						{ "caption", caption },
						{ "description", msg }
				};
				
				// The feed dialog gets a link, name, picture, caption and the message as its
				// description. The request dialog gets the app id, a title and the message.
				var challengeParameters = new Dictionary<string,string>
				{
						{ "app_id",     _fbAppId },
						{ "title",      "OBROVIO Golf"},{ "message",    msg },
				};

				if((type == SocialActionType.ShareFacebook)||(type == SocialActionType.ChallengeFacebook))
				{
						// TriggerSocialAction has already called Init, so this runs only if the
						// flag was cleared in between.
						if(!_fbInitialized)
						{
								Debug.Log("DoSocialInteraction :: Init Facebook Stuff");
								Init();
						}

						switch(type)
						{
						case SocialActionType.ShareFacebook:
								FBShareDialog(shareParameters);
								break;
						
						case SocialActionType.ChallengeFacebook:
								FBChallengeDialog(challengeParameters);
								break;
						
						}
				}

				if((type == SocialActionType.ChallengeTwitter)||(type == SocialActionType.ShareTwitter))
				{
						string message = msg;
						// Tweets append the site link after a space.
						message += " " + link;
						
						// Refreshes the cached login state from the plugin before deciding whether
						// to show the login dialog.
						_twLoggedIn = TWCheckLogin();
						if (!_twLoggedIn)
						{
								// Clears any earlier login error, then waits one frame at a time
								// until a login event sets either flag. The wait has no timeout.
								_twLoginError = false;
								TWLogin();
								while (_twLoggedIn == false && !_twLoginError) yield return null;
						}
						
						// Posts only if login succeeded. A failed login ends the coroutine without
						// a tweet.
						if (_twLoggedIn)
								DoTweet(message);
				}
					
				yield return null;
		}
}
