/// <summary>
/// Marks a class that is the data of a JsonWrapper file (most hold an entries array of ManagedEntry).
/// </summary>
public class JsonDataWrapper : System.Attribute
{
}
