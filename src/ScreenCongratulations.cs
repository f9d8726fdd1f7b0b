/*
 * Completion popup for a training mode. It marks a dialog as active and shows the text, icon and
 * total XP for address weakness or for daily training. It closes through either the Continue
 * button or GameManager's close-dialog event, and DespawnCongrats clears the dialog flag after
 * despawning.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenCongratulations : PoolScreen 
{
	public MUIText GratsText;
	public MUIImage GameModeIcon;
	public MUIText XPText;
	public MUIButton ContinueButton;
	
	public MUITextureAsset iconAddressWeakness;
	public MUITextureAsset iconDailyTraining;
	
	public ScreenCongratulations()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}
	
	public override void OnScreenSpawn()
	{
		GameManager.instance.dialogActive = true;
		bool isAW = false;
		
		// Any mode other than AddressWeakness leaves isAW false, so it gets the daily training
		// text, icon and XP total.
		switch(GameManager.instance.currentGameMode)
		{
		case GameMode.AddressWeakness:
			isAW = true;
			break;
		case GameMode.DailyTraining:
			break;	
		}
		
		int textLoc = isAW ? 1277501393 : 475068606;
		int xpTotal = isAW ? XPValues.addressWeaknessTotal : XPValues.dailyTrainingTotal;
		
		GratsText.SetText(1025708004, textLoc);
		
		GameModeIcon.SetImageTexture(isAW ? iconAddressWeakness : iconDailyTraining);
		
		XPText.SetText(2074387969, xpTotal.ToString());
		
		ContinueButton.clickCallback += DespawnCongrats;
		GameManager.instance.onCloseDialog += DespawnCongrats;
	}
	
	void DespawnCongrats()
	{
		ScreenStack.DespawnPersistentScreen<ScreenCongratulations>();
		GameManager.instance.dialogActive = false;
	}
	
	public override void OnDespawn()
	{
		GameManager.instance.onCloseDialog -= DespawnCongrats;
		ContinueButton.clickCallback -= DespawnCongrats;
	}
}
