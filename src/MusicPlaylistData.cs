/// <summary>
/// Data of MusicPlaylistDataWrapper. The game reads none of it.
/// </summary>
[System.Serializable]
[JsonDataWrapper]
public class MusicPlaylistData
{
}
