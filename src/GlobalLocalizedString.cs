/// <summary>
/// Gives the English text of a global localized string reference.
/// </summary>
public class GlobalLocalizedString : System.Attribute
{
	public string defaultText;

	public GlobalLocalizedString(string defaultText)
	{
		this.defaultText = defaultText;
	}
}
