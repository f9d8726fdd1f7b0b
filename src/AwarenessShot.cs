/// <summary>
/// Contains the data for a single shot in an Awareness game.
/// State number (key to the awareness map), flag display duration, ect.
/// </summary>
[JsonDataClass(true, true, true)]
[UnityEngine.AddComponentMenu("")]
public class AwarenessShot : PoolJson
{    
    public AwarenessShot() : base() { }

	/// <summary>
	/// Key into the awareness map that selects this shot's state.
	/// </summary>
	[JsonDataField("0")]
	public int stateNumber;

    [JsonDataField] [DefaultNameField]
    public string shotName;

    [JsonDataField("1")]
	public int numberOfFlags;

	[JsonDataField("5.0f")]
	public float flagDisplayDuration;

	[JsonDataField("0.5f")]
	public float flagDisplayDelay;

	[JsonDataField("0")]
	public int numberOfFalseFlags;

	[JsonDataField]
	public string movingDistractionList;

	[JsonDataField]
	public bool hasMovingDistractions;

	[JsonDataField]
	public bool hasAnimatedDistractions;

    /// <summary>
    /// Follow-up states referenced as further awareness shot entries.
    /// </summary>
    [RequireType(typeof(AwarenessShotEntry))]
    [JsonDataField]
    public ManagedEntryRef outcomeState1;

    [RequireType(typeof(AwarenessShotEntry))]
    [JsonDataField]
    public ManagedEntryRef outcomeState2;
	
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
