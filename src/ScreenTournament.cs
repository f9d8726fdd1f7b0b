/*
 * Shows a screen whose OK button despawns it; the handler is attached on spawn and detached on
 * despawn.
 */
using UnityEngine;
using OBROVIO.Common;

[AddComponentMenu("")]
public class ScreenTournament : PoolScreen
{
	public MUIButton buttonOK;

	public override void OnScreenSpawn()
	{
		buttonOK.clickCallback += ToNextScreen;
	}
	
	public override void OnDespawn()
	{
		buttonOK.clickCallback -= ToNextScreen;
	}
	
	private void ToNextScreen()
	{
		Despawn();
	}
}
