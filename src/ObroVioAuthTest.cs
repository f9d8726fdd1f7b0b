/*
 * Posts a username and password as a form to a login endpoint and logs the response text.
 * wpAuthenticate is a coroutine, so callers must start it with StartCoroutine. It clears
 * processingAuthentication once the request completes, and it is the only code here that changes
 * that flag.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class ObroVioAuthTest : MonoBehaviour {
				private string ObroVioAuthForMobileURL = "https://www.brainsport.example/ancillary/wpAuthForMobile.php";
				public bool AuthenticationRequired = true;
				private string BasicHTTPAuthUser = "YOUR_BASIC_AUTH_USER";
				private string BasicHTTPAuthPass = "YOUR_BASIC_AUTH_PASSWORD";
				private string HeaderAuth;
				public bool processingAuthentication;

				// Use this for initialization
				void Start () {
						Debug.Log("Started");
						}
		
				void OnClick () {
						}

				public IEnumerator wpAuthenticate(string myUser, string myPass) {
						// Builds an HTTP Basic Authorization value by base64-encoding the ASCII
						// "user:password" pair.
						HeaderAuth = "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(BasicHTTPAuthUser + ":" + BasicHTTPAuthPass));
						Debug.Log("WP Auth");
						WWWForm form = new WWWForm();
						form.AddField("username",myUser);
						form.AddField("password",myPass);

						//POST REQUEST Header Construction
						Hashtable headers = form.headers;
						// The Basic header is added only when AuthenticationRequired is set. The
						// form's own headers, including its content type, are always sent.
						if (AuthenticationRequired)
						{
						headers["Authorization"] = HeaderAuth;
						}

						byte[] rawData = form.data;

						WWW www = new WWW(ObroVioAuthForMobileURL, rawData, headers);

						// Yielding the WWW object suspends the coroutine until the response or an
						// error arrives.
						yield return www;
						Debug.Log(www.text);

					processingAuthentication = false;
						}
				}
