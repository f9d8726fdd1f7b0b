/// <summary>
/// Base of the data file classes: each subclass has one field, data, and is read from Resources/ClassName.json
/// by JsonManager.
/// </summary>
[System.Serializable]
public class JsonWrapper
{
}
