/*
 * Progress indicator screen with no behaviour beyond its base class.
 */
using UnityEngine;

[AddComponentMenu( "" )]
public class ScreenProgressIndicator : BaseScreenProgressIndicator
{
	public ScreenProgressIndicator()
	{
	}
}
