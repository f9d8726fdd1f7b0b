/// <summary>
/// Marks code that the exporter keeps as it is.
/// </summary>
public class NotConverted : System.Attribute
{
}
