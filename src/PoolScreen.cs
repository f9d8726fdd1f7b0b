/*
 * The base for pooled screens: on spawn it places the screen at its configured depth and then
 * hands off to the subclass hook.
 */
using UnityEngine;

[AddComponentMenu("DALVERO/UI/PoolScreen")]
public class PoolScreen : PoolObject
{
	public Depth                depth = new Depth(Depth.DepthEnum.ScreenDepth);

	public sealed override void OnSpawn()
	{
		Vector3 pos = this.transform.position;
		// The depth value becomes the z coordinate, so screens stack front to back by depth.
		pos.z = (float)depth;
		this.transform.position = pos;

		OnScreenSpawn();
	}

	public virtual void OnScreenSpawn()
	{
	}

	/// <summary>
	/// Returning true tells ScreenStack.BackButtonClicked that this screen consumed the press, so
	/// no navigation happens.
	/// </summary>
	public virtual bool HandledBackButtonClick()
	{
		return false;
	}
}
