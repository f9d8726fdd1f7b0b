// Stands in for Prime31's Android Facebook plugin (FacebookSessionDefaultAudience).
namespace Prime31
{
	public enum FacebookSessionDefaultAudience
	{
		Friends
	}
}
