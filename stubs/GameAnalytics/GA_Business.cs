// Stands in for the GameAnalytics legacy Unity SDK (GA_Business): a purchase event goes to the queue.
using System.Collections;

public class GA_Business
{
	public void NewEvent(string eventName, string currency, int amount)
	{
		Hashtable eventFields = new Hashtable();
		eventFields.Add("event_id", eventName);
		eventFields.Add("currency", currency);
		eventFields.Add("amount", amount.ToString());

		GA_Queue.AddItem(eventFields, GA_Submit.CategoryType.GA_Purchase, false);
	}
}
