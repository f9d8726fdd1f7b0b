/*
 * Shows five training hole buttons in a row, each bound to the matching GameManager training
 * entry. The first spawn creates and positions the buttons, and later spawns only rebind them.
 * While the screen is spawned, GameManager's onUpdateTraining event rebinds them again.
 */
using UnityEngine;
using OBROVIO.Common;

[AddComponentMenu("")]
public class ScreenTraining : PoolScreen
{
	//assume 5 buttons
	bool iMadeTheDonuts = false;
	float scaleFactor = 1f;
	float horizontalSeparationValue = 190f;
	float startingYPos = -130f;
	/// <summary>
	/// Kept across spawns, so the buttons are created only once.
	/// </summary>
	ElementRoutineHoleButton[] holeButtons = new ElementRoutineHoleButton[5];
	
	public ScreenTraining()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}
	
	public override void OnScreenSpawn()
	{	
		// Removed in OnDespawn, so updates reach only a spawned screen.
		GameManager.instance.onUpdateTraining += UpdateTheDonuts;
		float xPos = -2f;
		Vector3 newPos;
		if(iMadeTheDonuts)
		{
			for(int i = 0; i < holeButtons.Length; i++)
			{
				// Needs trainingEntries to hold at least five entries, or indexing throws.
				holeButtons[i].myGameAndHole = GameManager.instance.trainingEntries[i];
				holeButtons[i].Init();
			}
		}
		else
		{
			for(int i = 0; i < holeButtons.Length; i++)
			{
				ElementRoutineHoleButtonEntry theHole = new ElementRoutineHoleButtonEntry();
				PoolRef roundBubble = theHole.SpawnPrefab();
				
				holeButtons[i] = roundBubble.gameObject.GetComponent<ElementRoutineHoleButton>();
				roundBubble.transform.parent = transform;
				
				newPos = roundBubble.transform.localPosition;
				newPos.z = -0.05f;
				// xPos runs from -2 to 2, scaled by 190 * 0.01, which gives x = -3.8, -1.9, 0, 1.9
				// and 3.8, with y = -1.3 for all five.
				newPos.x = xPos*horizontalSeparationValue*0.01f;
				newPos.y = startingYPos*0.01f;
				roundBubble.transform.localPosition = newPos;
				
				holeButtons[i].myGameAndHole = GameManager.instance.trainingEntries[i];
				holeButtons[i].Init();
				
				xPos = xPos+1f;
			}
			iMadeTheDonuts = true;
		}
	}

	public override void OnDespawn()
	{
		GameManager.instance.onUpdateTraining -= UpdateTheDonuts;
	}
	
	/// <summary>
	/// Re-reads the training entries into the existing buttons, so it needs the buttons from the
	/// first spawn.
	/// </summary>
	void UpdateTheDonuts()
	{
		for(int i = 0; i < holeButtons.Length; i++)
		{
			holeButtons[i].myGameAndHole = GameManager.instance.trainingEntries[i];
			holeButtons[i].Init();
		}
	}
	
}
