/*
 * Gives DebugMenu its own singleton accessor, hiding the base class instance property, and keeps
 * the base list setup.
 */
using UnityEngine;

[AddComponentMenu("")]
public class DebugMenu : DebugMenuBase
{
	public static new DebugMenu instance
	{
		get
		{
			return Singleton<DebugMenu>.instance;
		}
	}

	public override void InitList()
	{
		base.InitList();
	}

	private void DebugChatModeration()
	{
	}

	private void DebugAdmin()
	{
	}

	private void DebugLogin(int id)
	{
	}
}
