/*
 * A pooled console row that shows one plain description string in its text field when spawned from
 * JSON data.
 */
using UnityEngine;

//j actual class but it serializes itself

[AddComponentMenu("")]
[JsonDataClass(true, true, true)]
public class ElementConsoleDescription : PoolJson
{
	[JsonDataField]
	public string description;
	[JsonDataField]
	public MUIText descText;

	public override void OnJsonSpawn()
	{
		descText.SetUnlocalizedText(description);
	}

	public override void OnDespawn()
	{
		base.OnDespawn();
	}
}
