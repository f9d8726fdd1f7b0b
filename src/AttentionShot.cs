/// <summary>
/// Data relevent to a single ATTENTION shot.
/// </summary>
[JsonDataClass(true, true, true)]
[UnityEngine.AddComponentMenu("")]
public class AttentionShot : PoolJson
{    
    public AttentionShot() : base() { }

    [JsonDataField] [DefaultNameField]
    public string shotName;

	/// <summary>
	/// Defaults to 60 when absent from the JSON.
	/// </summary>
	[JsonDataField("60.0f")]
	public float gameSpeed;

	[JsonDataField("0.0f")]
	public float rotationAngle;

	/// <summary>
	/// The min and max pairs bound random rotation and colour; both default to 0.
	/// </summary>
	[JsonDataField("0")]
	public int randomRotationMin;

	[JsonDataField("0")]
	public int randomRotationMax;

	[JsonDataField("0")]
	public int randomColorMin;

	[JsonDataField("0")]
	public int randomColorMax;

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
