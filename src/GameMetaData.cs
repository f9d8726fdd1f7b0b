/// <summary>
/// Game metadata with localized pro tips resolved as LocalizedStringEntry references.
/// </summary>
[JsonDataClass(true, true, true)]
[UnityEngine.AddComponentMenu("")]
public class GameMetaData : PoolJson
{
   
    public GameMetaData() : base() { }

    [JsonDataField] [DefaultNameField]
    public string gameName;

    /// <summary>
    /// The ID of the game from game manager.
    /// </summary>
    [JsonDataField("THINQGameID.Invalid")]
    public THINQGameID gameId;

    /// <summary>
    /// localized list of pro tips
    /// </summary>
    [RequireType(typeof(LocalizedStringEntry))]
    [JsonDataField]
    public ManagedEntryRef[] proTips;
	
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
