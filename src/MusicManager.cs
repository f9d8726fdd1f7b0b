/// <summary>
/// Music playback settings.
/// </summary>
public class MusicManager
{
	/// <summary>
	/// The music volume the player chose, 0 to 1: the Music sound group's volume, kept in
	/// PlayerPrefs "SoundGroupMusicVolume".
	/// </summary>
	public static float MaxVolume
	{
		get
		{
			return Volume.Music;
		}
		set
		{
			Volume.Music = value;
		}
	}
}
