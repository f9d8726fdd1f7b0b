/// <summary>
/// Awareness hole.  
/// Data relvant to Awareness games.
/// Assigned to the mmgame entry
/// </summary>
[JsonDataClass(true, true, true)]
[UnityEngine.AddComponentMenu("")]
public class AwarenessHole : PoolJson
{
    public AwarenessHole() : base() { }


    [JsonDataField] [DefaultNameField]
    public string holeName;

    /// <summary>
    /// Hole in Course not pool hole
    /// </summary>
    [JsonDataField("0")]
    public int holeNumber;

    [JsonDataField("0f")]
    public float trophyThreshold1 = 0;

    [JsonDataField("0f")]
    public float trophyThreshold2 = 0;

    [JsonDataField("0f")]
    public float trophyThreshold3 = 0;

    [JsonDataField("0f")]
    public float trophyThreshold4 = 0;

    /// <summary>
    /// Ordered awareness shot entries for this hole.
    /// </summary>
    [RequireType(typeof(AwarenessShotEntry))]
    [JsonDataField]
    public ManagedEntryRef[] shotData;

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
