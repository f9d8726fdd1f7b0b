/*
 * Course screen with a fixed grid of 18 hole buttons in three rows of six, each showing the
 * matching hole's progress from the current course data. The first spawn creates the buttons from
 * the pool and places them. Later spawns only refresh each button's hole values and call Init
 * again, so the positions and parents set the first time are kept.
 */
using UnityEngine;


[AddComponentMenu("")]
public class ScreenCourse : PoolScreen 
{
	public GameObject holeButtonPrefab;
	private bool iMadeTheDonuts = false;
	
	public float scaleFactor = 1;
	public float verticalSeparationValue = 160;
	public float horizontalSeparationValue = 144;
	
	ElementHoleButton[] holeButtons = new ElementHoleButton[18];
	
	public ScreenCourse()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn() 
	{
		//starting from left?
		float startLocX = -2.5f;
		float startLocY = 1;
		
		if(!iMadeTheDonuts)
		{
			for(int i = 0; i < holeButtons.Length; i++)
			{
				ElementHoleButtonEntry er = new ElementHoleButtonEntry();
				PoolRef spawnRef = er.SpawnPrefab();
				holeButtons[i] = spawnRef.gameObject.GetComponent<ElementHoleButton>();
				holeButtons[i].holeNumber = i;
				spawnRef.transform.parent = this.transform;
				Vector3 newPos = spawnRef.transform.localPosition;
				newPos.z = 0.1f;
				newPos.x = startLocX * horizontalSeparationValue * 0.01f;
				newPos.y = startLocY * verticalSeparationValue * 0.01f;
				spawnRef.transform.localPosition = newPos;
				holeButtons[i].holeValues = GameManager.instance.currentCourseData.GetHoleProgress(i + 1);
				holeButtons[i].Init();
				
				if(startLocX == 2.5f)
				{
					startLocX = -2.5f;
					startLocY--;
				}
				else
				{
					startLocX++;
				}
			}
			iMadeTheDonuts = true;
		}
		else
		{
			//Init with new references and indexes.
			for(int i = 0; i < holeButtons.Length; i++)
			{
				// Hole progress is looked up by 1-based number, so button i shows hole i + 1.
				holeButtons[i].holeValues = GameManager.instance.currentCourseData.GetHoleProgress(i + 1);
				holeButtons[i].Init();
			}
		}
	}
	
	public override void OnDespawn()
	{
		
	}
}
