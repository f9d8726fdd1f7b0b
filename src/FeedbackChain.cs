/// <summary>
/// A feedback entry identified only by chainId.
/// </summary>
[JsonDataClass(true, true, true)]
public class FeedbackChain : PoolJson
{

    [JsonDataField]
    public int chainId;

    /// <summary>
	/// Initial values set in code by Class constructor to aid in data initialization
	/// </summary>
    public FeedbackChain() : base()
    {
       
    }

	
	

}
