/*
 * JsonWrapper whose data field carries the leaderboard row entries.
 */
using System;


[Serializable]
public class ElementQLeaderboardElementEntriesWrapper : JsonWrapper
{
    public ElementQLeaderboardElementEntries data;
}
