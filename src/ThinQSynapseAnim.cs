/*
 * Plays a flip-book on a logo object by pointing its mesh UVs at tiles of an 8 by 4 tiled texture,
 * one tile every 0.05 seconds. A run can play the frame list once shuffled, once in order, or in a
 * loop until FinishContinuousAnim is called. All three share AnimationRunning, so a new run is
 * refused while one is playing.
 */
using UnityEngine;
using System.Collections;

public class ThinQSynapseAnim : MonoBehaviour
{
	[SerializeField]
	GameObject ThinQLogoAnim;
	MeshFilter ThinQMesh;
	[SerializeField]
	int[] ThinQLogoAnimOrder;
	[SerializeField]
	int ThinQLogoAnimFinishPosition = 21;
	public bool AnimationRunning;
	bool ContinuousAnim;
	// Use this for initialization
	void Start ()
	{
		// Objects not named GoodAnchor show tile 25 of the same grid on their own mesh.
		if (this.name != "GoodAnchor")
			ThinQUtility.SetPlaneUVFromTiledTexture (25, 8, 4, this.gameObject.GetComponent<MeshFilter> ());
	
		ThinQMesh = ThinQLogoAnim.GetComponent<MeshFilter> ();

		// Rebuilt on start, which replaces any serialized order; the default finish of 21 gives 20
		// frames, tiles 1 to 20.
		ThinQLogoAnimOrder = new int[ThinQLogoAnimFinishPosition - 1];
		for (int i = 0; i < ThinQLogoAnimOrder.Length; i++) {
			ThinQLogoAnimOrder [i] = i + 1;
		}

		ThinQLogoAnim.SetActive (false);
	}

	void RandomizeAnimOrder ()
	{
		int randomIndex;
		int temp;
		for (int i = 0; i < ThinQLogoAnimOrder.Length; i++) {
			// The int overload of Random.Range excludes its maximum, so step i swaps with a slot
			// from i to the end (a Fisher–Yates shuffle).
			randomIndex = Random.Range (i, ThinQLogoAnimOrder.Length);
			temp = ThinQLogoAnimOrder [i];
			ThinQLogoAnimOrder [i] = ThinQLogoAnimOrder [randomIndex];
			ThinQLogoAnimOrder [randomIndex] = temp;
		}
	}

	void FixedAnimOrder ()
	{
		for (int i = 0; i < ThinQLogoAnimOrder.Length; i++) {
			ThinQLogoAnimOrder [i] = i + 1;
		}
	}

	public void StartContinuousAnim ()
	{
		if (!AnimationRunning) {
			ContinuousAnim = true;
			AnimationRunning = true;
			ThinQLogoAnim.SetActive (true);
			StartCoroutine (ContinuousAnimateThinQ ());
		}
	}

	public void FinishContinuousAnim ()
	{
		ContinuousAnim = false;
	}

	IEnumerator ContinuousAnimateThinQ ()
	{
		for (int i = 0; i < ThinQLogoAnimOrder.Length; i++) {
			ThinQUtility.SetPlaneUVFromTiledTexture (ThinQLogoAnimOrder [i], 8, 4, ThinQMesh);
			yield return new WaitForSeconds (0.05f);
		}
		// The flag is read only after a full pass, so finishing takes effect at the end of the
		// current pass; each pass plays whatever order the array holds, including a shuffle left
		// by RandomSingleAnim.
		if (ContinuousAnim) {
			StartCoroutine (ContinuousAnimateThinQ ());
		} else {
			ThinQUtility.SetPlaneUVFromTiledTexture (ThinQLogoAnimFinishPosition, 8, 4, ThinQMesh);
			yield return new WaitForSeconds (1f);
			ThinQLogoAnim.SetActive (false);
			AnimationRunning = false;
		}
		yield break;
	}

	/// <summary>
	/// Runs only when passed to StartCoroutine; if a run is already active, it ends at once.
	/// </summary>
	public IEnumerator RandomSingleAnim ()
	{
		if (!AnimationRunning) {
			AnimationRunning = true;
			RandomizeAnimOrder ();
			ThinQLogoAnim.SetActive (true);
			for (int i = 0; i < ThinQLogoAnimOrder.Length; i++) {
				ThinQUtility.SetPlaneUVFromTiledTexture (ThinQLogoAnimOrder [i], 8, 4, ThinQMesh);
				yield return new WaitForSeconds (.05f);
			}
			ThinQUtility.SetPlaneUVFromTiledTexture (ThinQLogoAnimFinishPosition, 8, 4, ThinQMesh);	
			ThinQLogoAnim.SetActive (false);
			AnimationRunning = false;
		}
		yield break;
	}

	public IEnumerator OrderedSingleAnim ()
	{
		if (!AnimationRunning) {
			AnimationRunning = true;
			FixedAnimOrder ();
			ThinQLogoAnim.SetActive (true);
			for (int i = 0; i < ThinQLogoAnimOrder.Length; i++) {
				ThinQUtility.SetPlaneUVFromTiledTexture (ThinQLogoAnimOrder [i], 8, 4, ThinQMesh);
				yield return new WaitForSeconds (.05f);
			}
			ThinQUtility.SetPlaneUVFromTiledTexture (ThinQLogoAnimFinishPosition, 8, 4, ThinQMesh);	
			ThinQLogoAnim.SetActive (false);
			AnimationRunning = false;
		}
		yield break;
	}
}
