/*
 * Pooled component for one synchronicity hole, whose fields are marked for JSON data so the entry
 * system can fill them. It is hidden from the component menu, and its spawn and despawn hooks do
 * nothing.
 */
using UnityEngine;

[JsonDataClass(true, true, true)]
[AddComponentMenu("")]
public class SynchronicityHole : PoolJson
{
	[JsonDataField]
	[DefaultNameField()]
	public string holeName;

	[JsonDataField("0")]
	public int holeNumber;

	[JsonDataField("0f")]
	public float trophyThreshold1;

	[JsonDataField("0f")]
	public float trophyThreshold2;

	[JsonDataField("0f")]
	public float trophyThreshold3;

	[JsonDataField("0f")]
	public float trophyThreshold4;

	/// <summary>
	/// Its JSON default of 98 matches the default in SynchronicityHoleEntry.
	/// </summary>
	[JsonDataField("98f")]
	public float holeInOneThreshold;

	[JsonDataField]
	[RequireType(typeof(SynchronicityShotEntry))]
	public ManagedEntryRef[] shotData;

	public override void OnJsonSpawn()
	{
	}

	public override void OnDespawn()
	{
	}
}
