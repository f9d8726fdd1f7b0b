/*
 * Pooled text row whose string arrives through JSON data; on spawn it forces the text and its
 * bounds to refresh in the same frame.
 */
using RedBlueGames;
using JsonFx.Json;

[JsonDataClass(true, true, true)]
public class DebugMenuInfoElement : PoolJson {
	[JsonDataField]
	public string textString;
	public MUIText text;

	// JsonFx Callback
	public override void OnJsonSpawn() {
		text.SetUnlocalizedText(textString, false);
		text.LateUpdate();
		text.GetComponent<MUITextBounds>().Update();
	}
}
