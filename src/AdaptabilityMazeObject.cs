/// <summary>
/// Wraps a maze asset reference so that shots can list mazes as pool entries.
/// </summary>
[JsonDataClass(true, true, true)]
[UnityEngine.AddComponentMenu("")]
public class AdaptabilityMazeObject : PoolJson
{
   
    public AdaptabilityMazeObject() { }


    [JsonDataField] [DefaultNameField]
    public string mazeName;

	[RequireType(typeof(AdaptabilityMaze))]
    [JsonDataField]
    public AssetManagerRef adaptabilityMaze;
	
	
	
	/// <summary>
	/// Initial values set in code by Class constructor to aid in data initialization
	/// </summary>
    public override void OnJsonSpawn() 
    {

    }

	/// <summary>
	/// Callback for Unity Engines OnDestroy, allows behaviors to cleanup on destruction.
	/// </summary>
	public override void OnDespawn()
	{
	}
	

}
