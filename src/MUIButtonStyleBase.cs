/*
 * Shared style asset holding a sound type, sound entries for mouse-over and click, and a
 * GameObject click effect.
 */
using UnityEngine;

public class MUIButtonStyleBase : ScriptableObject
{
	public MUISoundType soundType;
	
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef mouseOverSoundEvent;
	
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef clickSoundEvent;
	
	[RequireType(typeof(GameObject))]
	public AssetManagerRef clickEffect;
}
