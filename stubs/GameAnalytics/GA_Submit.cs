// Stands in for the GameAnalytics legacy Unity SDK (GA_Submit): only its event categories.
public class GA_Submit
{
	public enum CategoryType
	{
		GA_User,
		GA_Event,
		GA_Purchase
	}
}
