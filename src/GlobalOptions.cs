/*
 * Gives lazy access to the GlobalOptions asset, loaded by its type name through Util.ResourcesLoad
 * and cached once non-null.
 */
using UnityEngine;

public class GlobalOptions : GlobalCommonOptions
{
	private static GlobalOptions _instance;

	public static GlobalOptions instance
	{
		get
		{
			if (_instance == null)
			{
				System.Type wantedType = typeof(GlobalOptions);
				_instance = Util.ResourcesLoad(typeof(GlobalOptions).Name, wantedType) as GlobalOptions;
				if (_instance == null)
				{
				}
			}

			return _instance;
		}
	}
}
