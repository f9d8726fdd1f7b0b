using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ObneTix
{
	/// <summary>
	/// Web requests for the game's server: a form POST with Basic authorization, answered through
	/// callbacks.
	/// </summary>
	public static class Util
	{
		/// <summary>
		/// Posts formValues to url as a form, with a Basic Authorization header from user and pass,
		/// as a coroutine on runner. The reply text goes to onSuccess; the error text, or
		/// "timed out" after timeout seconds, goes to onError.
		/// </summary>
		public static void WWWRequest(MonoBehaviour runner, string url, string user, string pass, Dictionary<string, string> formValues,
			Action<string> onSuccess, Action<string> onError, float timeout)
		{
			WWWForm form = new WWWForm();
			foreach (KeyValuePair<string, string> pair in formValues)
			{
				form.AddField(pair.Key, pair.Value);
			}

			Dictionary<string, string> headers = new Dictionary<string, string>();
			foreach (DictionaryEntry header in form.headers)
			{
				headers[header.Key.ToString()] = header.Value.ToString();
			}
			headers["Authorization"] = "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(user + ":" + pass));

			runner.StartCoroutine(DoWWWRequest(url, form.data, headers, onSuccess, onError, timeout));
		}

		/// <summary>
		/// Posts postData to url with the given headers and waits for the reply, at most timeout
		/// seconds. Either callback may be null.
		/// </summary>
		public static IEnumerator DoWWWRequest(string url, byte[] postData, Dictionary<string, string> headers,
			Action<string> onSuccess, Action<string> onError, float timeout)
		{
			Hashtable wwwHeaders = new Hashtable();
			foreach (KeyValuePair<string, string> pair in headers)
			{
				wwwHeaders[pair.Key] = pair.Value;
			}

			WWW www = new WWW(url, postData, wwwHeaders);
			float waitTime = 0;

			while (!www.isDone)
			{
				waitTime += Time.deltaTime;
				if (waitTime > timeout)
				{
					if (onError != null) onError("timed out");
					yield break;
				}
				yield return null;
			}

			if (!string.IsNullOrEmpty(www.error))
			{
				if (onError != null) onError(www.error);
			}
			else
			{
				if (onSuccess != null) onSuccess(www.text);
			}
		}
	}
}
