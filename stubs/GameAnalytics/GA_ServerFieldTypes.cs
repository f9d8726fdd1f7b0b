// Stands in for the GameAnalytics legacy Unity SDK (GA_ServerFieldTypes): the user fields and the
// names they are sent under.
using System.Collections.Generic;

public static class GA_ServerFieldTypes
{
	public enum FieldType
	{
		Gender,
		Birth_year,
		Friend_Count,
		Ios_id,
		Android_id,
		Platform,
		Device,
		Os,
		OsVersion,
		Sdk,
		InstallPublisher,
		InstallSite,
		InstallCampaign,
		InstallAdgroup,
		InstallAd,
		InstallKeyword,
		FacebookID,
		AndroidAdID
	}

	public static Dictionary<FieldType, string> Fields = new Dictionary<FieldType, string>()
	{
		{ FieldType.Gender, "gender" },
		{ FieldType.Birth_year, "birth_year" },
		{ FieldType.Friend_Count, "friend_count" },
		{ FieldType.Ios_id, "ios_id" },
		{ FieldType.Android_id, "android_id" },
		{ FieldType.Platform, "platform" },
		{ FieldType.Device, "device" },
		{ FieldType.Os, "os_major" },
		{ FieldType.OsVersion, "os_minor" },
		{ FieldType.Sdk, "sdk_version" },
		{ FieldType.InstallPublisher, "install_publisher" },
		{ FieldType.InstallSite, "install_site" },
		{ FieldType.InstallCampaign, "install_campaign" },
		{ FieldType.InstallAdgroup, "install_adgroup" },
		{ FieldType.InstallAd, "install_ad" },
		{ FieldType.InstallKeyword, "install_keyword" },
		{ FieldType.FacebookID, "facebook_id" },
		{ FieldType.AndroidAdID, "android_ad_id" }
	};
}
