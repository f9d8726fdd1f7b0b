/*
 * Builds a "new user" analytics event from optional user, device and install details and queues it
 * for submission. Each public NewUser overload funnels into CreateNewUser, passing null for the
 * fields it does not take. Only values that are present go into the event's Hashtable, keyed by
 * the server field names from GA_ServerFieldTypes.Fields. If nothing is present, a warning is
 * logged and nothing is queued.
 */
using UnityEngine;

using System.Collections;




public class GA_User

{

	

	/// <summary>
	/// Unknown adds no gender field to the event; only Male and Female are sent.
	/// </summary>
	public enum Gender

	{

		Unknown = 0,

		Male = 1,

		Female = 2

	};

	

	public GA_User()

	{

	}

	

	public void NewUser(Gender gender, int? birth_year, int? friend_count)

	{

		// All fifteen string fields are null here, so this overload can send at most gender, birth
		// year and friend count.
		CreateNewUser(gender, birth_year, friend_count, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);

	}

	

	public void NewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, 

	                     string platform, string device, string os, string osVersion, string sdk, string android_adID)

	{

		// The seven install and Facebook fields are passed as null; android_adID moves to the last
		// position of CreateNewUser's parameters.
		CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk, null, null, null, null, null, null, null, android_adID);

	}



	public void NewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id,

	                          string platform, string device, string os, string osVersion, string sdk, 

	                      string installPublisher, string installSite, string installCampaign, string installAdgroup,

	                      string installAd, string installKeyword, string facebookID, string android_adID)

	{

		CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk, 

		              installPublisher, installSite, installCampaign, installAdgroup, installAd, installKeyword, facebookID, android_adID);

	}

	

	private void CreateNewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, 

	    string platform, string device, string os, string osVersion, string sdk, 

	                           string installPublisher, string installSite, string installCampaign, string installAdgroup,

			                   string installAd, string installKeyword, string facebookID, string android_adID)

	{

		Hashtable eventFields = new Hashtable();

		

		// Gender is stored as a boxed char, 'M' or 'F', while every other value added is a string.
		if(gender == Gender.Male)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'M');

		else if(gender == Gender.Female)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'F');



		// A birth year of 0 counts as absent, so 1985 is sent as "1985" but 0 is dropped.
		if(birth_year != null && birth_year != 0)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Birth_year], birth_year.ToString());



		// Unlike birth year, a friend count of 0 is still sent, as "0".
		if(friend_count != null)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Friend_Count], friend_count.ToString());



		// Only null is treated as missing, so an empty string is still added as a field.
		if(ios_id != null)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Ios_id], ios_id);



		if(android_id != null)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Android_id], android_id);

				

		if(platform != null)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Platform], platform);

		

		if(device != null)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Device], device);

		

		if(os != null)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Os], os);

		

		if(osVersion != null)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.OsVersion], osVersion);

		

		if(sdk != null)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Sdk], sdk);



		if(installPublisher != null)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallPublisher], installPublisher);

		

		if(installSite != null)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallSite], installSite);

		

		if(installCampaign != null)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallCampaign], installCampaign);

		

		if(installAdgroup != null)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAdgroup], installAdgroup);

		

		if(installAd != null)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAd], installAd);

		

		if(installKeyword != null)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallKeyword], installKeyword);

		

		if(facebookID != null)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.FacebookID], facebookID);

		

		if(android_adID != null)

			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.AndroidAdID], android_adID);

		

		// For example, NewUser(Gender.Unknown, null, null) leaves the table empty and returns
		// here.
		if(eventFields.Count == 0)

		{

			GA.LogWarning("GA: No data to send with NewUser event; event will not be added to queue");

			return;

		}

		

		// The event goes onto the shared queue under the GA_User category instead of being sent at
		// once.
		GA_Queue.AddItem( eventFields, GA_Submit.CategoryType.GA_User, false );

	}

}
