/// <summary>
/// Names the editor drawer for a serialized class.
/// </summary>
public class UseFRGPropertyDrawer : System.Attribute
{
	public string drawerName;

	public UseFRGPropertyDrawer(string drawerName)
	{
		this.drawerName = drawerName;
	}
}
