/// <summary>
/// Marks a field of a pooled class that its generated data entry carries, with the default written for a new entry.
/// </summary>
public class JsonDataField : System.Attribute
{
	public string defaultValue;

	public JsonDataField()
	{
	}

	public JsonDataField(string defaultValue)
	{
		this.defaultValue = defaultValue;
	}
}
