/// <summary>
/// Marks the field whose value names a data entry when the entry has no displayName of its own.
/// </summary>
public class DefaultNameField : System.Attribute
{
}
