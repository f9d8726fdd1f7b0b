/*
 * Places three hole buttons under this screen and fills them from
 * GameManager.instance.addressWeaknessEntries. On the first spawn it takes them from the pool,
 * positions them and sets iMadeTheDonuts; on later spawns it only rebinds and re-initialises them.
 * While spawned, it refreshes them each time the manager raises onUpdateAddressWeaknessButtons.
 * The entries list must hold at least three items.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenAddressWeakness : PoolScreen
{
	private bool iMadeTheDonuts;

	public float scaleFactor = 1f;

	public float horizontalSeparationValue = 144f;

	public float startingYPos = -135f;

	private ElementRoutineHoleButton[] holeButtons = new ElementRoutineHoleButton[3];

	public ScreenAddressWeakness()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn()
	{
		GameManager.instance.onUpdateAddressWeaknessButtons += UpdateTheDonuts;
		float columnOffset = -1.375f;
		if (iMadeTheDonuts)
		{
			for (int i = 0; i < holeButtons.Length; i++)
			{
				holeButtons[i].myGameAndHole = GameManager.instance.addressWeaknessEntries[i];
				holeButtons[i].Init();
			}
		}
		else
		{
			for (int j = 0; j < holeButtons.Length; j++)
			{
				ElementRoutineHoleButtonEntry elementRoutineHoleButtonEntry = new ElementRoutineHoleButtonEntry();
				PoolRef poolRef = elementRoutineHoleButtonEntry.SpawnPrefab();
				holeButtons[j] = poolRef.gameObject.GetComponent<ElementRoutineHoleButton>();
				poolRef.transform.parent = base.transform;
				Vector3 localPosition = poolRef.transform.localPosition;
				localPosition.z = -0.05f;
				// columnOffset runs -1.375, -0.375 and 0.625, so with the default 144 spacing x is
				// about -1.98, -0.54 and 0.9, and y is -1.35.
				localPosition.x = columnOffset * horizontalSeparationValue * 0.01f;
				localPosition.y = startingYPos * 0.01f;
				poolRef.transform.localPosition = localPosition;
				holeButtons[j].myGameAndHole = GameManager.instance.addressWeaknessEntries[j];
				holeButtons[j].Init();
				columnOffset += 1f;
			}
			iMadeTheDonuts = true;
		}
	}

	public override void OnDespawn()
	{
		GameManager.instance.onUpdateAddressWeaknessButtons -= UpdateTheDonuts;
	}

	private void UpdateTheDonuts()
	{
		for (int i = 0; i < holeButtons.Length; i++)
		{
			holeButtons[i].myGameAndHole = GameManager.instance.addressWeaknessEntries[i];
			holeButtons[i].Init();
		}
	}
}
