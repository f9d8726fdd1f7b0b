/*
 * Lays out one hole button per hole of the closest competition on a six-column grid and fills each
 * with that hole's progress for the current course. The first spawn creates buttons from the pool
 * and parents them to this screen. Later spawns reuse the stored buttons, create any missing ones
 * up to the current hole count and deactivate those past it. The first hole is made playable
 * whenever its progress is locked and not completed.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenCompetitionCourse : PoolScreen 
{
	public Transform PrizesLink;
	public MUIButtonInvisible ButtonInvisiblePrizesLink;
	
	public GameObject holeButtonPrefab;
	private bool iMadeTheDonuts = false;
	
	private int competitionLength;
	
	public float scaleFactor = 1;
	public float verticalSeparationValue = 160;
	public float horizontalSeparationValue = 144;
	
	/// <summary>
	/// numberOfHoles must be 18 or fewer, since each hole index is stored in this fixed-size array.
	/// </summary>
	ElementCompetitionHoleButton[] holeButtons = new ElementCompetitionHoleButton[18];
	
	public ScreenCompetitionCourse()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn() 
	{
		//starting from left?
		float startLocX = -2.5f;
		float startLocY = 1;
		
		ButtonInvisiblePrizesLink.clickCallback += ButtonInvisiblePrizesLinkCallback;
		ButtonInvisiblePrizesLink.transform.localPosition = new Vector3(ButtonInvisiblePrizesLink.transform.localPosition.x, ButtonInvisiblePrizesLink.transform.localPosition.y, -2);
		PrizesLink.transform.localPosition = new Vector3(PrizesLink.transform.localPosition.x, PrizesLink.transform.localPosition.y, -2);
		
		competitionLength = GameManager.instance.ClosestCompetition.numberOfHoles;
		
		if(!iMadeTheDonuts)
		{
			for(int i = 0; i < competitionLength; i++)
			{	
				ElementCompetitionHoleButtonEntry er = new ElementCompetitionHoleButtonEntry();
				PoolRef spawnRef = er.SpawnPrefab();
				holeButtons[i] = spawnRef.gameObject.GetComponent<ElementCompetitionHoleButton>();
				holeButtons[i].myGameAndHole.holeNumber = i;
				spawnRef.transform.parent = this.transform;
				Vector3 newPos = spawnRef.transform.localPosition;
				newPos.z = -0.1f;
				// Columns run from -2.5 to 2.5 in steps of 1, scaled by horizontalSeparationValue
				// / 100. With 144 that gives x from -3.6 to 3.6, and with 160 the rows fall at y
				// 1.6, 0 and -1.6.
				newPos.x = startLocX * horizontalSeparationValue * 0.01f;
				newPos.y = startLocY * verticalSeparationValue * 0.01f;
				spawnRef.transform.localPosition = newPos;
				
				// GetHoleProgress takes the 1-based hole number, hence i + 1.
				holeButtons[i].myGameAndHole = new GameListElement(GameManager.instance.GetHoleProgress(GameManager.instance.currentCourseID, i + 1));
				if(!holeButtons[i].myGameAndHole.completed && holeButtons[i].myGameAndHole.locked)
				{
					if(i == 0)
					{
						holeButtons[i].myGameAndHole.locked = false;
					}
				}
				holeButtons[i].Init();
				
				// After the sixth column (x 2.5) the next button starts a new row one step lower.
				// The test on 2.5f matches exactly because each step adds 1 to -2.5f.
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
			for(int i = 0; i < 18; i++)
			{
				if(i < competitionLength)
				{
					if(holeButtons[i] == null)
					{
						PoolRef spawnRef = new ElementCompetitionHoleButtonEntry().SpawnPrefab();
						holeButtons[i] = spawnRef.gameObject.GetComponent<ElementCompetitionHoleButton>();
						spawnRef.transform.parent = this.transform;
						// Same grid as the first pass, computed from the index: i = 7 gives column
						// -2.5 + 1 = -1.5 and row 1 - 1 = 0.
						spawnRef.transform.localPosition = new Vector3((-2.5f + i % 6) * horizontalSeparationValue * 0.01f, (1 - i / 6) * verticalSeparationValue * 0.01f, -0.1f);
					}
					holeButtons[i].myGameAndHole = new GameListElement(GameManager.instance.GetHoleProgress(GameManager.instance.currentCourseID, i + 1));
					if(i == 0 && !holeButtons[i].myGameAndHole.completed && holeButtons[i].myGameAndHole.locked)
					{
						holeButtons[i].myGameAndHole.locked = false;
					}
					holeButtons[i].Init();
				}
				else
				{
					// Buttons beyond the current hole count stay in the array but are deactivated.
					if(holeButtons[i] != null)
					{
						holeButtons[i].gameObject.SetActive(false);
					}
				}
			}
		}
	}
	
	public override void OnDespawn()
	{
		ButtonInvisiblePrizesLink.clickCallback -= ButtonInvisiblePrizesLinkCallback;
	}
	
	public void ButtonInvisiblePrizesLinkCallback()
	{
		// The terms URL opens only while a competition is active; otherwise the tap does nothing.
		if(GameManager.instance.CompetitionActive)
		{
			Application.OpenURL(GameManager.instance.ClosestCompetition.termsURL);
		}
	}
}
