/*
 * Wraps a music playlist data object in a JsonWrapper for serialization.
 */
using System;

[Serializable]
public class MusicPlaylistDataWrapper : JsonWrapper
{
    public MusicPlaylistData data;
}
