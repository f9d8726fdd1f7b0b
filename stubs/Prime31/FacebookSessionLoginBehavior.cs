// Stands in for Prime31's Android Facebook plugin (FacebookSessionLoginBehavior).
namespace Prime31
{
	public enum FacebookSessionLoginBehavior
	{
		SSO_ONLY
	}
}
