/*
 * Read-only bundle of spawn arguments for a pooled sound: asset, position, rotation, parent, data
 * entry and sound group. It implements the pool's spawn interfaces through read-only properties,
 * and PoolSound reads the sound group through the sound interface to pick its group.
 */
using UnityEngine;

public struct SoundSpawnParams : JsonSpawnInterface, PoolObjectSpawnInterface, SoundSpawnInterface
{
    private AssetManagerRefStruct assetReferenceName;
	private Vector3 position;
    private Quaternion quaternion;
    private JsonToMonoEntry dataEntry;
    /// <summary>
    /// Holds the parent transform to attach to, exposed as parent.
    /// </summary>
    private Transform transform;
    private SoundGroupType groupType;

    public SoundSpawnParams(AssetManagerRefStruct assetReferenceName, Vector3 position, Quaternion quaternion, Transform transform, JsonToMonoEntry dataEntry, SoundGroupType groupType)
    {
        this.assetReferenceName = assetReferenceName;
        this.position = position;
        this.quaternion = quaternion;
        this.dataEntry = dataEntry;
        this.transform = transform;
        this.groupType = groupType;
    }

    #region Interface Implementation
    public AssetManagerRefStruct assetName
    {
        get
        {
            return assetReferenceName;
        }
    }
    public Vector3 pos
    {
        get
        {
            return position;
        }
    }
    public Quaternion quat
    {
        get
        {
            return quaternion;
        }
    }
    public Transform parent
    {
        get
        {
            return transform;
        }
    }
    /// <summary>
    /// Typed as the base entry; PoolSound.Spawn passes a PoolSoundEntry here.
    /// </summary>
    public JsonToMonoEntry data
    {
        get
        {
            return dataEntry;
        }
    }
    public SoundGroupType soundGroupType
    {
        get
        {
            return groupType;
        }
    }
    #endregion Interface Implementation
}
