/// <summary>
/// Marks a pooled class that has generated data classes (Entry, Entries, EntriesWrapper).
/// </summary>
public class JsonDataClass : System.Attribute
{
	public bool stubPrefab;
	public bool supportsInheritance;
	public bool generateWrapper;

	public JsonDataClass()
	{
	}

	public JsonDataClass(bool stubPrefab, bool supportsInheritance, bool generateWrapper)
	{
		this.stubPrefab = stubPrefab;
		this.supportsInheritance = supportsInheritance;
		this.generateWrapper = generateWrapper;
	}
}
