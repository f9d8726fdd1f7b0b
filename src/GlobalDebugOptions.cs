/*
 * Gives lazy, cached access to the debug options asset. Non-release builds try to load it from
 * Resources by the class name. Release builds, or a failed load, get a fresh default instance, so
 * the property never returns null.
 */
using UnityEngine;

public class GlobalDebugOptions : GlobalCommonDebugOptions
{
	private static GlobalDebugOptions _instance;

	public static new GlobalDebugOptions instance
	{
		get
		{
			if (_instance == null)
			{
				// Release builds skip loading, so every flag keeps its default value.
				if (GeneratedBuildData.instance.type != BuildMode.release)
				{
					var type = typeof(GlobalDebugOptions);
					_instance =
						Util.ResourcesLoad(typeof(GlobalDebugOptions).Name, type) as GlobalDebugOptions;
					
					if (_instance == null)
					{
						// not our problem, nothing to load
					}
				}
				
				// Covers both the release case and a missing asset; the created instance is cached
				// like a loaded one.
				if (_instance == null)
				{
					_instance = (GlobalDebugOptions)ScriptableObject.CreateInstance(typeof(GlobalDebugOptions));
				}
			}

			return _instance;
		}
	}

	public bool verbose_ScreenStore;
	public bool verbose_ScreenInventory;
}
