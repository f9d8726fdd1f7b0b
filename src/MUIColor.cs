/*
 * Stores a single Color as a ScriptableObject asset so it can be shared by reference.
 */
using System;
using UnityEngine;

[Serializable]
public class MUIColor : ScriptableObject
{
	public Color color;
}
