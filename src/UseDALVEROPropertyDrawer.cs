/// <summary>
/// Names the editor drawer for a serialized class.
/// </summary>
public class UseDALVEROPropertyDrawer : System.Attribute
{
	public string drawerName;

	public UseDALVEROPropertyDrawer(string drawerName)
	{
		this.drawerName = drawerName;
	}
}
