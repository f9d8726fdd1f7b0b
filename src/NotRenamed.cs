/// <summary>
/// Marks a name that the exporter keeps as it is.
/// </summary>
public class NotRenamed : System.Attribute
{
}
