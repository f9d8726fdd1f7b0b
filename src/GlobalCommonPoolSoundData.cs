/// <summary>
/// Base of GlobalPoolSoundData, as GlobalCommonDialogData is of GlobalDialogData; the sound references are all in
/// the subclass.
/// </summary>
[System.Serializable]
public class GlobalCommonPoolSoundData
{
}
