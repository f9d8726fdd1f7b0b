/*
 * Serializable JsonWrapper whose one field carries AssetStorageDataUnlinked.
 */
using System;


[Serializable]
public class AssetStorageDataUnlinkedWrapper : JsonWrapper {
    public AssetStorageDataUnlinked data;
}
