/*
 * Pooled object that exposes one MUIButtonBase for other code to use.
 */
using UnityEngine;

public class MUIPagePillObject : PoolObject {	
	public MUIButtonBase button;
}
