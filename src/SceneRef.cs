/// <summary>
/// A scene named in the build data (SceneToBuildEntry.scene).
/// </summary>
[System.Serializable]
public class SceneRef
{
	public string name = string.Empty;

	public override string ToString()
	{
		return name;
	}
}
