/*
 * Pooled component for one synchronicity shot, filled from JSON data: the tick count, silent and
 * hidden tick gaps, tempo, and sound distractions. It is hidden from the component menu.
 */
using UnityEngine;

[JsonDataClass(true, true, true)]
[AddComponentMenu("")]
public class SynchronicityShot : PoolJson
{
	[DefaultNameField()]
	[JsonDataField]
	public string shotName;

	[JsonDataField]
	public int totalTicks;

	[JsonDataField]
	public TickGap[] silentTicks;

	[JsonDataField]
	public TickGap[] hiddenTicks;

	[JsonDataField]
	public float tempo;

	/// <summary>
	/// Falls back to 0 when the JSON omits it.
	/// </summary>
	[JsonDataField("0")]
	public int numberOfDistractions;

	[JsonDataField]
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef[] soundDistractions;
}
