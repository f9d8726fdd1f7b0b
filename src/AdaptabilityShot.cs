/// <summary>
/// Data relevent to a single shot 
/// contains an array of all mazes used in a shot
/// and the difficulty among other things.
/// </summary>
[JsonDataClass(true, true, true)]
[UnityEngine.AddComponentMenu("")]
public class AdaptabilityShot : PoolJson
{
    public AdaptabilityShot() : base() { }


    [JsonDataField] [DefaultNameField]
    public string shotName;
	
	[JsonDataField]
	public AdaptabilityDifficultyLevel difficultyLevel;

	[JsonDataField]
	public float ballSpeed;

	[JsonDataField]
	public float timeLimit;

    /// <summary>
    /// Mazes played in this shot; startEndPoints choose the tee and end of each.
    /// </summary>
    [RequireType(typeof(AdaptabilityMazeObjectEntry))]
	[JsonDataField]
	public ManagedEntryRef[] mazes;
	
	[JsonDataField]
	public StartEndPairIndex[] startEndPoints;

    /// <summary>
    /// The score the shot begins from.
    /// </summary>
    [JsonDataField]
    public float startingScore;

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
