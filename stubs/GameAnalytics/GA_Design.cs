// Stands in for the GameAnalytics legacy Unity SDK (GA_Design): a design event goes to the queue.
using System.Collections;

public class GA_Design
{
	public void NewEvent(string eventName)
	{
		Hashtable eventFields = new Hashtable();
		eventFields.Add("event_id", eventName);

		GA_Queue.AddItem(eventFields, GA_Submit.CategoryType.GA_Event, false);
	}
}
