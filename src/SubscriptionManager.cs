/*
 * Holds the player's membership level and purchase flags in a singleton component kept across
 * scene loads. The level is set either by ServerDataHandler during a sync or by the
 * GetMembershipLevelFromServer coroutine, which posts the player ID with Basic authentication and
 * reads the reply text; NonpremiumAccount is derived from it. Init runs once per enable cycle and
 * marks the membership as needing a refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;

using UnityEngine;

using Prime31;

public class SubscriptionManager : MonoBehaviour {

    static SubscriptionManager _instance = null;

    /// <summary>
    /// Resolves the instance once through Singleton, falling back to SelfInstantiatingSingleton,
    /// and caches it in _instance.
    /// </summary>
    public static SubscriptionManager instance
    {
        get 
        {
            if(_instance == null)
            {
                _instance = Singleton<SubscriptionManager>.instance;
                
                if(_instance == null)
                {
                    _instance = SelfInstantiatingSingleton<SubscriptionManager>.instance;
                }
            }
            
            return _instance;
        }
    }

    // General
    private MembershipLevel m_MembershipLevel;
    private bool _initialized = false;

	public bool isAttemptingPurchase = false;
	public bool membershipNeedsRefresh = false;

	public bool currentPurchaseFailed = false;
	public string validationErrorString = string.Empty;

	public string monthlySubAmountString = "$7.99";
	public string yearlySubAmountString = "$79.99";

	public MembershipLevel CurrentMembershipLevel
	{
		get { return m_MembershipLevel;	}
		set	{ m_MembershipLevel = value; }
	}

	/// <summary>
	/// Only Standard counts as premium; None and Inactive both report true.
	/// </summary>
	public bool NonpremiumAccount
	{
		get
		{
			switch(m_MembershipLevel)
			{
				case MembershipLevel.Standard:
					return false;
				default:
					break;
			}

			return true;
		}
	}

    /// <summary>
    /// Start and OnEnable both call Init, and the _initialized guard makes the second call do
    /// nothing. OnDisable clears the guard, so the next enable initializes again and requests a
    /// refresh.
    /// </summary>
    void Start()
    {
        Init();
    }

    void OnEnable()
    {
        Init();
    }

    void OnDisable()
    {
        DeInit();
    }

    public bool Initialized
    {
        get { return _initialized; }
    }

    public void Init()
    {
        if(!_initialized)
        {
            GameObject.DontDestroyOnLoad(this);

			isAttemptingPurchase = false;
			currentPurchaseFailed = false;

			// This will force a refresh when the store loads or when enabled again.
			membershipNeedsRefresh = true;

            _initialized = true;
        }
    }

    private void DeInit()
    {
        if(_initialized)
        {
            _initialized = false;
        }
    }

    /*
     * Membership Validation Service
     */
    public IEnumerator GetMembershipLevelFromServer(bool loop = false)
    {
		string GetMembershipLevelURL = "https://www.sync-service.example/ancillary/GetMembershipLevel.php";
		string BasicHTTPAuthUser = "<AUTH_USER>";
		string BasicHTTPAuthPass = "<AUTH_PASSWORD>";
		bool AuthenticationRequired = true;

		float timePassed = 0;
		bool keepWaiting = true;
		bool timedOut = false;

		// HTTP Basic scheme: base64 of "user:password" encoded as ASCII.
		string HeaderAuth = "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(BasicHTTPAuthUser + ":" + BasicHTTPAuthPass));

		WWWForm form = new WWWForm();
		var headers = form.headers;
		form.AddField("playerID", GameManager.instance.playerID);
		// Headers are read again after the field is added, replacing the earlier read.
		headers = form.headers;

		if (AuthenticationRequired) {
			headers ["Authorization"] = HeaderAuth;
		}

		var rawData = form.data;

		WWW www = new WWW (GetMembershipLevelURL, rawData, headers);

		if (www != null) {
			// Polls once per frame, summing Time.deltaTime; the wait ends when the request
			// finishes or after more than 15 seconds, about 900 frames at 60 fps.
			while(keepWaiting) {
				timePassed += Time.deltaTime;

				if(www.isDone) {
					keepWaiting = false;
				}

				if(timePassed > 15) {
					keepWaiting = false;
					timedOut = true;
				}

				yield return null;
			}

			if (String.IsNullOrEmpty (www.error) && !timedOut) {
				membershipNeedsRefresh = false;
				// Any reply containing "standard" anywhere gives Standard; every other successful
				// reply gives Inactive. Only this branch clears membershipNeedsRefresh.
				if (www.text.Contains("standard"))
				{
					m_MembershipLevel = MembershipLevel.Standard;
				}
				else
				{
					m_MembershipLevel = MembershipLevel.Inactive;
				}
			}
			else
			{
				// On a request error or a timeout the level becomes None, which NonpremiumAccount
				// treats as non-premium.
				m_MembershipLevel = MembershipLevel.None;
				Debug.LogWarning("Membership check timed out.");
			}
		}
		else
		{
			m_MembershipLevel = MembershipLevel.None;
			Debug.LogWarning("Membership check failed.  Network error.");
		}
	}

	/// <summary>
	/// Before Init this returns without effect; otherwise it only resets the attempt flags.
	/// </summary>
	public void PurchaseMembership(SubscriptionType type)
	{
		if(!_initialized)
		{
			return;
		}

		isAttemptingPurchase = true;
		currentPurchaseFailed = false;
	}
}
