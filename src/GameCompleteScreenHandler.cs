/*
 * Fills a five-row table of text meshes on the game-complete screen and shows or hides the panel
 * by moving it along z. Start puts the assigned texture on the background's material. Callers then
 * pass each row's strings to FillGameCompleteRow.
 */
using UnityEngine;

public class GameCompleteScreenHandler : MonoBehaviour {
	public Texture GameCompleteTexture;
	public GameObject HoleCompleteBkgdObject;

	public TextMesh[] Row1;
	public TextMesh[] Row2;
	public TextMesh[] Row3;
	public TextMesh[] Row4;
	public TextMesh[] Row5;
	// Use this for initialization
	void Start () {
				HoleCompleteBkgdObject.renderer.material.mainTexture = GameCompleteTexture;
		}

	/// <summary>
	/// Show and Hide change only z, so x and y stay where the scene placed the panel, and callers
	/// choose both depths.
	/// </summary>
	public void Hide(float hideZ) {
				transform.position = new Vector3(transform.position.x, transform.position.y, hideZ); 
				}

	public void Show(float showZ) {
				transform.position = new Vector3(transform.position.x, transform.position.y, showZ); 
				}

	public void FillGameCompleteRow(int rowNum, string[] rowInfo) {
				// Row numbers outside 1..5 are ignored, and rowNum 5 reaches the final else
				// branch.
				if(rowNum <= 5 && rowNum > 0) {
						TextMesh[] tempRow;

						if(rowNum == 1) {
								tempRow = Row1;
								} else if(rowNum == 2) {
										tempRow = Row2;
										} else if(rowNum == 3) {
												tempRow = Row3;
												} else if(rowNum == 4) {
														tempRow = Row4;
														} else {
																tempRow = Row5;
																}

						for(int row1Count = 0;row1Count < tempRow.Length;row1Count++) {
								// Cells beyond the supplied strings show "X". For example, 3
								// strings for a 5-cell row put "X" in cells 3 and 4.
								if(row1Count < rowInfo.Length) {
										tempRow[row1Count].text = rowInfo[row1Count];
										} else {
												tempRow[row1Count].text = "X";
												}
								}
				   }
				}
}
