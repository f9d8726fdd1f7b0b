/// <summary>
/// Gets the game ready before its first screens need it: GameManager calls Preseed once at startup, which reads
/// the data files, and DebugMenuSpawner waits until that has happened.
/// </summary>
public class PreseedManager
{
	static PreseedManager _instance;

	bool preseeded;

	public static PreseedManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new PreseedManager();
			}
			return _instance;
		}
	}

	public void Preseed()
	{
		JsonManager.Load();
		preseeded = true;
	}

	public bool IsPreseeded()
	{
		return preseeded;
	}
}
