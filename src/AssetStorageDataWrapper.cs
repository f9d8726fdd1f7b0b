/*
 * Serializable JsonWrapper whose one field carries AssetStorageData.
 */
using System;


[Serializable]
public class AssetStorageDataWrapper : JsonWrapper {
    public AssetStorageData data;
}
