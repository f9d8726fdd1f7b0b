/*
 * Runs a nine-hole scorecard panel. Start sets the panel's background tile, blanks the text fields
 * and hides the panel. Show and Hide move it along z, and MoveToPause moves it along y.
 * UpdateScorecard records one hole and rewrites the total and the par text.
 */
using UnityEngine;

public class UIGolfScorecard : MonoBehaviour 
{
	public int TextureTileWidth;
	public int TextureTileHeight;

	public int ScoreCardTextureCell;

	public MeshFilter ScoreCardMesh;
	public TextMesh[] HoleScoreTextFields;
	public TextMesh TotalScoreTextField;
	public TextMesh GolfParTextField;
	/// <summary>
	/// One slot per hole; hole n is stored at index n - 1.
	/// </summary>
	int[] ScoresArray = new int[9];
	int[] ParsArray = new int[9];

	public float HideZ;
	public float ShowZ;
	public float PausePos;
	public float GamePos;
	
	void Start ()
	{
		ThinQUtility.SetPlaneUVFromTiledTexture (ScoreCardTextureCell, TextureTileWidth, TextureTileHeight, ScoreCardMesh);
		for (int i = 0; i < HoleScoreTextFields.Length; i++)
		{
			HoleScoreTextFields[i].text = string.Empty;
		}
		TotalScoreTextField.text = string.Empty;
		GolfParTextField.text = string.Empty;

		Hide ();
	}

	public void Show ()
	{
		transform.position = new Vector3 (transform.position.x, transform.position.y, ShowZ);
	}

	public void Hide ()
	{
		transform.position = new Vector3 (transform.position.x, transform.position.y, HideZ);
	}

	public void MoveToPause (bool moveToPause)
	{
		if (moveToPause)
		{
			transform.position = new Vector3 (transform.position.x, PausePos, transform.position.z);
		}
		else
		{
			transform.position = new Vector3 (transform.position.x, GamePos, transform.position.z);
		}
	}

	public void UpdateScorecard (int HoleNum, int GolfScore, int HolePar)
	{
		int scoreDelta = 0;
		int totalGolfScore = 0;
		int totalPars = 0;
		// HoleNum must be between 1 and 9 and within HoleScoreTextFields, or the indexing throws.
		ScoresArray [HoleNum - 1] = GolfScore;
		ParsArray [HoleNum - 1] = HolePar;
		
		// Sums only holes 1 to HoleNum, so values stored for later holes stay out of the total.
		for (int HoleIndex = 0; HoleIndex < HoleNum; HoleIndex++)
		{
			totalGolfScore += ScoresArray [HoleIndex];
			totalPars += ParsArray [HoleIndex];
		}
		
		// Example: scores 5 and 3 against pars 4 and 4 give 0, shown as E; scores of 6 and 3 give
		// +1; a result under par keeps its minus sign.
		scoreDelta = totalGolfScore - totalPars;
		string prefixParText = scoreDelta.ToString ();
		if (scoreDelta > 0)
		{
			prefixParText = "+" + prefixParText;
		}
		else
		{
			if (scoreDelta == 0)
			{
				prefixParText = "E";
			}
		}
		
		HoleScoreTextFields [HoleNum - 1].text = GolfScore.ToString ();
		TotalScoreTextField.text = totalGolfScore.ToString ();
		GolfParTextField.text = prefixParText;
	}
}
