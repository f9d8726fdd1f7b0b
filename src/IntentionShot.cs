/// <summary>
/// Contains the data for a single shot in an Intention game.
/// Conveyor speed, ect.
/// </summary>
[JsonDataClass(true, true, true)]
[UnityEngine.AddComponentMenu("")]
public class IntentionShot : PoolJson
{
    public IntentionShot() : base() { }


    [JsonDataField] [DefaultNameField]
    public string shotName;

    /// <summary>
    /// The speed of the conveyor in tiles per second.
    /// </summary>
    [JsonDataField("0.5f")]
    public float conveyorSpeed;

	

	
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
