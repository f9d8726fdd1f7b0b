/*
 * Turns the tutorial overlays on and off. Each TutorialIndex value, cast to int, picks an entry in
 * TutorialObjects.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenTutorialHandler : PoolScreen
{
	public GameObject[] TutorialObjects;
	
	public ScreenTutorialHandler()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn()
	{	
		
	}
	
	public override void OnDespawn()
	{
		
	}

	public void ShowTutorial(TutorialIndex tut)
	{
		ShowTutorial((int)tut);
	}
	
	void ShowTutorial(int index)
	{
		// Out-of-range indexes are ignored. Showing one tutorial does not hide the others.
		if (index >= 0 && index < TutorialObjects.Length)
		{
			TutorialObjects[index].SetActive(true);
		}
	}

	void HideTutorial(int number)
	{
		if (number >= 0 && number < TutorialObjects.Length)
		{
			TutorialObjects[number].SetActive(false);
		}
	}

	/// <summary>
	/// Deactivates every overlay.
	/// </summary>
	public void HideTutorials()
	{
		for (int i = 0; i < TutorialObjects.Length; i++)
		{
			HideTutorial(i);
		}
	}
}
