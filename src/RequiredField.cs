/// <summary>
/// Marks a field that must be set on the prefab.
/// </summary>
public class RequiredField : System.Attribute
{
}
