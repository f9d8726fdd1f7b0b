/// <summary>
/// The data file that GlobalCommonOptions.remoteVersionFolderRef points at. It carries no data that the game reads.
/// </summary>
[System.Serializable]
public class RemoteVersionEntriesWrapper : JsonWrapper
{
}
