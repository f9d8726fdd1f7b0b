/*
 * Drives six conveyor belts, three top and three bottom, each carrying 11 pieces whose RiskPiece
 * component is given a High, Medium or Low level. Start runs Init, which gathers each belt's piece
 * MeshFilters and Transforms into a ConveyorSegment in conveyorSystem, links each top belt with
 * the bottom belt of the same letter through RiskPiece.bottomConveyorTransforms, lays the pieces
 * out and hides them. StartConveyor stores three sprite names, deals shuffled risk levels onto
 * every piece, and starts a coroutine that plays each belt's animation in turn before letting
 * IntentionConveyorUpdate run. Each call to IntentionConveyorUpdate slides every piece along its
 * belt's direction until totalDistanceToMove is covered, then clears the running flags so another
 * start is accepted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IntentionConveyor : MonoBehaviour 
{
	#region Constants
	/// <summary>
	/// Number of pieces on each belt; it sizes every MeshFilter and Transform array and
	/// riskSpriteConveyorOrder, and SetConveyorPattern reads indices up to 10, so it cannot drop
	/// below 11 without those reads failing.
	/// </summary>
	readonly int spritesPerConveyor = 11;
	/// <summary>
	/// Local x gap between neighbouring pieces used by ResetToInitialPositions; with 11 pieces a
	/// belt spans 10 gaps, 12.5 units from its first piece to its last.
	/// </summary>
	readonly float conveyorPieceSpacing = 1.25f;
	/// <summary>
	/// Direction sign for belts that move toward +x; ResetToInitialPositions lays their later
	/// pieces at negative x, so the row trails behind the first piece.
	/// </summary>
	readonly float rightConveyorMultiplier = 1f;
	/// <summary>
	/// Direction sign for belts that move toward -x; later pieces are laid at positive x, mirroring
	/// the right-moving belts.
	/// </summary>
	readonly float leftConveyorMultiplier = -1f;
	#endregion

	#region Members
	/// <summary>
	/// The three names are overwritten on each accepted StartConveyor call and are what
	/// GetRiskSpriteNameFromLevel returns, so the Inspector values only hold until the first start.
	/// </summary>
	[SerializeField]
	private string highRiskSpriteName;
	[SerializeField]
	private string mediumRiskSpriteName;
	[SerializeField]
	private string lowRiskSpriteName;
	
	/// <summary>
	/// World-space x distance between the first two pieces of top belt A, measured in Init right
	/// after the layout reset; because it uses world positions it includes any scaling of parent
	/// objects, and equals 1.25 only when none applies.
	/// </summary>
	public float pieceDistance;
	/// <summary>
	/// True from an accepted StartConveyor until the run ends, a reset or DisableConveyorPieces;
	/// while it is true further StartConveyor calls are ignored.
	/// </summary>
	public bool isConveying = false;
	/// <summary>
	/// Set by BringInConveyors once every belt animation has been started and a further two seconds
	/// have passed; IntentionConveyorUpdate moves nothing without it and clears it when the run
	/// ends.
	/// </summary>
	public bool readyForInput = false;
	/// <summary>
	/// Distance already travelled in the current run, compared against totalDistanceToMove; only
	/// ResetToInitialPositions returns it to zero.
	/// </summary>
	public float totalDistanceMoved = 0f;
	
	/// <summary>
	/// Scratch list of levels that SetConveyorPattern fills and shuffles twice, once for the top
	/// belts and once for the bottom ones; it is allocated in Init, so SetConveyorPattern needs
	/// Init to have run first.
	/// </summary>
	private RiskLevel[] riskSpriteConveyorOrder;
	
	/// <summary>
	/// Components of top belt A's pieces in piece order, filled in Init; the Transform array is the
	/// same array object held by its ConveyorSegment and handed to bottom belt A's pieces, so all
	/// of them see the same entries.
	/// </summary>
	MeshFilter[] tcaMeshFilters;
	Transform[] tcaTransforms;
	[SerializeField]
	GameObject topConveyorA;
	[SerializeField]
	GameObject TCApiece1;
	[SerializeField]
	GameObject TCApiece2;
	[SerializeField]
	GameObject TCApiece3;
	[SerializeField]
	GameObject TCApiece4;
	[SerializeField]
	GameObject TCApiece5;
	[SerializeField]
	GameObject TCApiece6;
	[SerializeField]
	GameObject TCApiece7;
	[SerializeField]
	GameObject TCApiece8;
	[SerializeField]
	GameObject TCApiece9;
	[SerializeField]
	GameObject TCApiece10;
	[SerializeField]
	GameObject TCApiece11;
	
	/// <summary>
	/// Top belt B's piece components, built the same way as belt A's and paired with bottom belt B.
	/// </summary>
	MeshFilter[] tcbMeshFilters;
	Transform[] tcbTransforms;
	[SerializeField]
	GameObject topConveyorB;
	[SerializeField]
	GameObject TCBpiece1;
	[SerializeField]
	GameObject TCBpiece2;
	[SerializeField]
	GameObject TCBpiece3;
	[SerializeField]
	GameObject TCBpiece4;
	[SerializeField]
	GameObject TCBpiece5;
	[SerializeField]
	GameObject TCBpiece6;
	[SerializeField]
	GameObject TCBpiece7;
	[SerializeField]
	GameObject TCBpiece8;
	[SerializeField]
	GameObject TCBpiece9;
	[SerializeField]
	GameObject TCBpiece10;
	[SerializeField]
	GameObject TCBpiece11;
	
	MeshFilter[] tccMeshFilters;
	Transform[] tccTransforms;
	[SerializeField]
	GameObject topConveyorC;
	[SerializeField]
	GameObject TCCpiece1;
	[SerializeField]
	GameObject TCCpiece2;
	[SerializeField]
	GameObject TCCpiece3;
	[SerializeField]
	GameObject TCCpiece4;
	[SerializeField]
	GameObject TCCpiece5;
	[SerializeField]
	GameObject TCCpiece6;
	[SerializeField]
	GameObject TCCpiece7;
	[SerializeField]
	GameObject TCCpiece8;
	[SerializeField]
	GameObject TCCpiece9;
	[SerializeField]
	GameObject TCCpiece10;
	[SerializeField]
	GameObject TCCpiece11;
	
	/// <summary>
	/// Bottom belt A's piece components; its Transform array is what every top belt A piece
	/// receives in Init.
	/// </summary>
	MeshFilter[] bcaMeshFilters;
	Transform[] bcaTransforms;
	[SerializeField]
	GameObject bottomConveyorA;
	[SerializeField]
	GameObject BCApiece1;
	[SerializeField]
	GameObject BCApiece2;
	[SerializeField]
	GameObject BCApiece3;
	[SerializeField]
	GameObject BCApiece4;
	[SerializeField]
	GameObject BCApiece5;
	[SerializeField]
	GameObject BCApiece6;
	[SerializeField]
	GameObject BCApiece7;
	[SerializeField]
	GameObject BCApiece8;
	[SerializeField]
	GameObject BCApiece9;
	[SerializeField]
	GameObject BCApiece10;
	[SerializeField]
	GameObject BCApiece11;
	
	MeshFilter[] bcbMeshFilters;
	Transform[] bcbTransforms;
	[SerializeField]
	GameObject bottomConveyorB;
	[SerializeField]
	GameObject BCBpiece1;
	[SerializeField]
	GameObject BCBpiece2;
	[SerializeField]
	GameObject BCBpiece3;
	[SerializeField]
	GameObject BCBpiece4;
	[SerializeField]
	GameObject BCBpiece5;
	[SerializeField]
	GameObject BCBpiece6;
	[SerializeField]
	GameObject BCBpiece7;
	[SerializeField]
	GameObject BCBpiece8;
	[SerializeField]
	GameObject BCBpiece9;
	[SerializeField]
	GameObject BCBpiece10;
	[SerializeField]
	GameObject BCBpiece11;
	
	MeshFilter[] bccMeshFilters;
	Transform[] bccTransforms;
	[SerializeField]
	GameObject bottomConveyorC;
	[SerializeField]
	GameObject BCCpiece1;
	[SerializeField]
	GameObject BCCpiece2;
	[SerializeField]
	GameObject BCCpiece3;
	[SerializeField]
	GameObject BCCpiece4;
	[SerializeField]
	GameObject BCCpiece5;
	[SerializeField]
	GameObject BCCpiece6;
	[SerializeField]
	GameObject BCCpiece7;
	[SerializeField]
	GameObject BCCpiece8;
	[SerializeField]
	GameObject BCCpiece9;
	[SerializeField]
	GameObject BCCpiece10;
	[SerializeField]
	GameObject BCCpiece11;
	
	/// <summary>
	/// Gate for IntentionConveyorUpdate: cleared when a start is accepted, set once
	/// ConveyorStartup's intro finishes, and cleared again when the run ends.
	/// </summary>
	public bool updateCanRun;
	#endregion

	/// <summary>
	/// Bundles one belt's root object, direction sign, starting local position and piece
	/// components, so reset, show/hide and movement can loop over every belt the same way.
	/// </summary>
	public class ConveyorSegment
	{
		public GameObject conveyorObject;
		/// <summary>
		/// Either +1 or -1; it multiplies both the reset spacing and each frame's movement, so the
		/// row always advances first piece first.
		/// </summary>
		public float directionMultiplier;
		/// <summary>
		/// Local position the belt root returns to in ResetToInitialPositions; z is set to 0 there.
		/// </summary>
		public float startingXpos;
		public float startingYpos;
		/// <summary>
		/// Arrays are stored by reference, so these are the same arrays as the per-belt fields.
		/// </summary>
		public MeshFilter[] pieceMeshFilters;
		public Transform[] pieceTransforms;
		
		public ConveyorSegment(GameObject conveyor, float direction, float xpos, float ypos, MeshFilter[] pieceMFs, Transform[] pieceTrans)
		{
			conveyorObject = conveyor;
			directionMultiplier = direction;
			startingXpos = xpos;
			startingYpos = ypos;
			pieceMeshFilters = pieceMFs;			
			pieceTransforms = pieceTrans;
		}
	}	
	/// <summary>
	/// Six slots filled by Init in the order top A, top B, top C, bottom A, bottom B, bottom C;
	/// until Init runs the entries are null and every loop over them throws on the first one.
	/// </summary>
	public ConveyorSegment[] conveyorSystem = new ConveyorSegment[6];
	
	/// <summary>
	/// Units of local x per second; with 0.5 and totalDistanceToMove at 10, a run lasts 20 seconds
	/// of game time after the intro.
	/// </summary>
	public float movementSpeed = 0.5f;
	public float totalDistanceToMove = 10f;
	
	#region Coroutines
	/// <summary>
	/// Plays the belt animations one after another, top then bottom for A, B and C, with delayTime
	/// between each; the wait after the last one is a fixed 2 seconds. With the 0.25 passed by
	/// ConveyorStartup, readyForInput turns true 5 × 0.25 + 2 = 3.25 seconds after the coroutine
	/// starts.
	/// </summary>
	IEnumerator BringInConveyors(float delayTime)
	{
		topConveyorA.animation.Play();
		yield return new WaitForSeconds(delayTime);
		bottomConveyorA.animation.Play();
		yield return new WaitForSeconds(delayTime);
		topConveyorB.animation.Play();
		yield return new WaitForSeconds(delayTime);
		bottomConveyorB.animation.Play();
		yield return new WaitForSeconds(delayTime);
		topConveyorC.animation.Play();
		yield return new WaitForSeconds(delayTime);
		bottomConveyorC.animation.Play();
		yield return new WaitForSeconds(2f);
		readyForInput = true;
		
	}
	

	#endregion
	
	/// <summary>
	/// Sets every piece's RiskPiece.pieceRiskLevel. A list of one High, two Medium and eight Low
	/// entries is shuffled and dealt to the three top belts, then rebuilt, reshuffled and dealt to
	/// the bottom belts. Each belt reads the list from its own starting index, so belts in the same
	/// half show one shuffled sequence at different offsets rather than separate draws.
	/// </summary>
	public void SetConveyorPattern()
	{
		//intial order template
		riskSpriteConveyorOrder[0] = RiskLevel.High;
		riskSpriteConveyorOrder[1] = RiskLevel.Medium;
		riskSpriteConveyorOrder[2] = RiskLevel.Medium;
		// Indices 3 to 10 all start as Low, giving the template H, M, M, L, L, L, L, L, L, L, L.
		for (int i = 3; i < riskSpriteConveyorOrder.Length; i++)
		{
			riskSpriteConveyorOrder[i] = RiskLevel.Low;	
		}
		
		// Swaps each position i with a later position drawn by Random.Range, whose integer form
		// excludes the upper bound; with 11 entries the bound is 7, so for i = 0 the partner is
		// one of 1 to 6. Indices 8 to 10 never take part in a swap and stay Low.
		for (int i = 0; i < riskSpriteConveyorOrder.Length - 4; i++) 
		{
        	int rnd = UnityEngine.Random.Range(i + 1, riskSpriteConveyorOrder.Length - 4);
        	RiskLevel tempGO = riskSpriteConveyorOrder[rnd];
        	riskSpriteConveyorOrder[rnd] = riskSpriteConveyorOrder[i];
        	riskSpriteConveyorOrder[i] = tempGO;
    	}
		
		//populate conveyor A
		
		TCApiece1.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[6];
		TCApiece2.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[7];
		TCApiece3.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[8];
		TCApiece4.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[0];
		TCApiece5.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[1];
		TCApiece6.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[2];
		TCApiece7.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[3];
		TCApiece8.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[4];
		TCApiece9.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[5];
		TCApiece10.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[6];
		TCApiece11.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[7];
		
		// Top belt B starts at index 3 and wraps after index 8: indices 3 to 8, then 0 to 4.
		TCBpiece1.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[3];
		TCBpiece2.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[4];
		TCBpiece3.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[5];
		TCBpiece4.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[6];
		TCBpiece5.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[7];
		TCBpiece6.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[8];
		TCBpiece7.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[0];
		TCBpiece8.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[1];
		TCBpiece9.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[2];
		TCBpiece10.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[3];
		TCBpiece11.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[4];
		
		// Top belt C reads indices 0 to 8 in order and repeats 0 and 1 on its last two pieces.
		TCCpiece1.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[0];
		TCCpiece2.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[1];
		TCCpiece3.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[2];
		TCCpiece4.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[3];
		TCCpiece5.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[4];
		TCCpiece6.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[5];
		TCCpiece7.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[6];
		TCCpiece8.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[7];
		TCCpiece9.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[8];
		TCCpiece10.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[0];
		TCCpiece11.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[1];
		
		
		//populate the bottom conveyors
		riskSpriteConveyorOrder[0] = RiskLevel.High;
		riskSpriteConveyorOrder[1] = RiskLevel.Medium;
		riskSpriteConveyorOrder[2] = RiskLevel.Medium;
		for (int i = 3; i < riskSpriteConveyorOrder.Length; i++)
		{
			riskSpriteConveyorOrder[i] = RiskLevel.Low;	
		}
		
		for (int i = 0; i < riskSpriteConveyorOrder.Length - 4; i++) 
		{
        	int rnd = UnityEngine.Random.Range(i + 1, riskSpriteConveyorOrder.Length - 4);
        	RiskLevel tempGO = riskSpriteConveyorOrder[rnd];
        	riskSpriteConveyorOrder[rnd] = riskSpriteConveyorOrder[i];
        	riskSpriteConveyorOrder[i] = tempGO;
    	}		
		
		// Bottom belt A is the only belt that reads all 11 entries once each, indices 0 to 10, so
		// it always carries exactly one High and two Medium pieces.
		BCApiece1.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[0];
		BCApiece2.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[1];
		BCApiece3.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[2];
		BCApiece4.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[3];
		BCApiece5.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[4];
		BCApiece6.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[5];
		BCApiece7.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[6];
		BCApiece8.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[7];
		BCApiece9.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[8];
		BCApiece10.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[9];
		BCApiece11.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[10];
		
		// Bottom belt B uses top belt B's offsets, starting at 3 and wrapping after 8, applied to
		// the second shuffle.
		BCBpiece1.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[3];
		BCBpiece2.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[4];
		BCBpiece3.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[5];
		BCBpiece4.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[6];
		BCBpiece5.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[7];
		BCBpiece6.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[8];
		BCBpiece7.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[0];
		BCBpiece8.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[1];
		BCBpiece9.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[2];
		BCBpiece10.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[3];
		BCBpiece11.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[4];
		
		// Bottom belt C uses top belt A's offsets, starting at index 6.
		BCCpiece1.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[6];
		BCCpiece2.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[7];
		BCCpiece3.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[8];
		BCCpiece4.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[0];
		BCCpiece5.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[1];
		BCCpiece6.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[2];
		BCCpiece7.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[3];
		BCCpiece8.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[4];
		BCCpiece9.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[5];
		BCCpiece10.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[6];
		BCCpiece11.GetComponent<RiskPiece>().pieceRiskLevel = riskSpriteConveyorOrder[7];		
		
	}
	
	/// <summary>
	/// Maps a level to the matching sprite name stored by StartConveyor; a value outside the three
	/// cases matches nothing and an empty string is returned.
	/// </summary>
	string GetRiskSpriteNameFromLevel(RiskLevel myRisk)
	{
		string myName = string.Empty;
		
		switch(myRisk)
		{
			case RiskLevel.High:
			{
				myName = highRiskSpriteName;
				break;
			}
			case RiskLevel.Medium:
			{
				myName = mediumRiskSpriteName;	
				break;
			}
			case RiskLevel.Low:
			{
				myName = lowRiskSpriteName;	
				break;
			}
		}
		return myName;
	}
	#region ConveyorManagement
	// Use this for initialization
	void Start ()
	{
		// Unity calls Start once before the component's first frame update, so conveyorSystem
		// stays empty until then and earlier calls to the belt methods would hit null entries.
		Init();
	}
	
	//Start of the init sequence
	public void Init()
	{	
		// Every belt follows the same steps: allocate two 11-slot arrays, put piece n's MeshFilter
		// and Transform in slot n - 1, then wrap them in a ConveyorSegment with the belt's
		// direction and starting local position.
		tcaMeshFilters = new MeshFilter[spritesPerConveyor];
		tcaTransforms = new Transform[spritesPerConveyor];
		
		tcaMeshFilters[0] = TCApiece1.GetComponent<MeshFilter >();
		tcaTransforms[0] = TCApiece1.GetComponent<Transform >();
		
		tcaMeshFilters[1] = TCApiece2.GetComponent<MeshFilter >();
		tcaTransforms[1] = TCApiece2.GetComponent<Transform >();
		
		tcaMeshFilters[2] = TCApiece3.GetComponent<MeshFilter >();
		tcaTransforms[2] = TCApiece3.GetComponent<Transform >();
		
		tcaMeshFilters[3] = TCApiece4.GetComponent<MeshFilter >();
		tcaTransforms[3] = TCApiece4.GetComponent<Transform >();

		tcaMeshFilters[4] = TCApiece5.GetComponent<MeshFilter >();
		tcaTransforms[4] = TCApiece5.GetComponent<Transform >();
		
		tcaMeshFilters[5] = TCApiece6.GetComponent<MeshFilter >();
		tcaTransforms[5] = TCApiece6.GetComponent<Transform >();
		
		tcaMeshFilters[6] = TCApiece7.GetComponent<MeshFilter >();
		tcaTransforms[6] = TCApiece7.GetComponent<Transform >();

		tcaMeshFilters[7] = TCApiece8.GetComponent<MeshFilter >();
		tcaTransforms[7] = TCApiece8.GetComponent<Transform >();

		tcaMeshFilters[8] = TCApiece9.GetComponent<MeshFilter >();
		tcaTransforms[8] = TCApiece9.GetComponent<Transform >();
		
		tcaMeshFilters[9] = TCApiece10.GetComponent<MeshFilter >();
		tcaTransforms[9] = TCApiece10.GetComponent<Transform >();
		
		tcaMeshFilters[10] = TCApiece11.GetComponent<MeshFilter >();
		tcaTransforms[10] = TCApiece11.GetComponent<Transform >();		
		
		// Top belt A moves right from local (-2.5, 1.25); the top belts sit at y 1.25, 0 and -1.25
		// and alternate right, left, right.
		conveyorSystem[0] = new ConveyorSegment(topConveyorA, rightConveyorMultiplier, -2.5f, 1.25f, tcaMeshFilters, tcaTransforms);
		
		
		tcbMeshFilters = new MeshFilter[spritesPerConveyor];
		tcbTransforms = new Transform[spritesPerConveyor];
		
		tcbMeshFilters[0] = TCBpiece1.GetComponent<MeshFilter >();
		tcbTransforms[0] = TCBpiece1.GetComponent<Transform >();
		
		tcbMeshFilters[1] = TCBpiece2.GetComponent<MeshFilter >();
		tcbTransforms[1] = TCBpiece2.GetComponent<Transform >();
		
		tcbMeshFilters[2] = TCBpiece3.GetComponent<MeshFilter >();
		tcbTransforms[2] = TCBpiece3.GetComponent<Transform >();
		
		tcbMeshFilters[3] = TCBpiece4.GetComponent<MeshFilter >();
		tcbTransforms[3] = TCBpiece4.GetComponent<Transform >();

		tcbMeshFilters[4] = TCBpiece5.GetComponent<MeshFilter >();
		tcbTransforms[4] = TCBpiece5.GetComponent<Transform >();
		
		tcbMeshFilters[5] = TCBpiece6.GetComponent<MeshFilter >();
		tcbTransforms[5] = TCBpiece6.GetComponent<Transform >();
		
		tcbMeshFilters[6] = TCBpiece7.GetComponent<MeshFilter >();
		tcbTransforms[6] = TCBpiece7.GetComponent<Transform >();

		tcbMeshFilters[7] = TCBpiece8.GetComponent<MeshFilter >();
		tcbTransforms[7] = TCBpiece8.GetComponent<Transform >();

		tcbMeshFilters[8] = TCBpiece9.GetComponent<MeshFilter >();
		tcbTransforms[8] = TCBpiece9.GetComponent<Transform >();
		
		tcbMeshFilters[9] = TCBpiece10.GetComponent<MeshFilter >();
		tcbTransforms[9] = TCBpiece10.GetComponent<Transform >();
		
		tcbMeshFilters[10] = TCBpiece11.GetComponent<MeshFilter >();
		tcbTransforms[10] = TCBpiece11.GetComponent<Transform >();		
		
		conveyorSystem[1] = new ConveyorSegment(topConveyorB, leftConveyorMultiplier, 2.5f, 0f, tcbMeshFilters, tcbTransforms);				
		
		tccMeshFilters = new MeshFilter[spritesPerConveyor];
		tccTransforms = new Transform[spritesPerConveyor];
		
		tccMeshFilters[0] = TCCpiece1.GetComponent<MeshFilter >();
		tccTransforms[0] = TCCpiece1.GetComponent<Transform >();
		
		tccMeshFilters[1] = TCCpiece2.GetComponent<MeshFilter >();
		tccTransforms[1] = TCCpiece2.GetComponent<Transform >();
		
		tccMeshFilters[2] = TCCpiece3.GetComponent<MeshFilter >();
		tccTransforms[2] = TCCpiece3.GetComponent<Transform >();
		
		tccMeshFilters[3] = TCCpiece4.GetComponent<MeshFilter >();
		tccTransforms[3] = TCCpiece4.GetComponent<Transform >();

		tccMeshFilters[4] = TCCpiece5.GetComponent<MeshFilter >();
		tccTransforms[4] = TCCpiece5.GetComponent<Transform >();
		
		tccMeshFilters[5] = TCCpiece6.GetComponent<MeshFilter >();
		tccTransforms[5] = TCCpiece6.GetComponent<Transform >();
		
		tccMeshFilters[6] = TCCpiece7.GetComponent<MeshFilter >();
		tccTransforms[6] = TCCpiece7.GetComponent<Transform >();

		tccMeshFilters[7] = TCCpiece8.GetComponent<MeshFilter >();
		tccTransforms[7] = TCCpiece8.GetComponent<Transform >();

		tccMeshFilters[8] = TCCpiece9.GetComponent<MeshFilter >();
		tccTransforms[8] = TCCpiece9.GetComponent<Transform >();
		
		tccMeshFilters[9] = TCCpiece10.GetComponent<MeshFilter >();
		tccTransforms[9] = TCCpiece10.GetComponent<Transform >();
		
		tccMeshFilters[10] = TCCpiece11.GetComponent<MeshFilter >();
		tccTransforms[10] = TCCpiece11.GetComponent<Transform >();		
		
		conveyorSystem[2] = new ConveyorSegment(topConveyorC, rightConveyorMultiplier, -2.5f, -1.25f, tccMeshFilters, tccTransforms);		
		
	
		bcaMeshFilters = new MeshFilter[spritesPerConveyor];
		bcaTransforms = new Transform[spritesPerConveyor];
		
		bcaMeshFilters[0] = BCApiece1.GetComponent<MeshFilter >();
		bcaTransforms[0] = BCApiece1.GetComponent<Transform >();
		
		bcaMeshFilters[1] = BCApiece2.GetComponent<MeshFilter >();
		bcaTransforms[1] = BCApiece2.GetComponent<Transform >();
		
		bcaMeshFilters[2] = BCApiece3.GetComponent<MeshFilter >();
		bcaTransforms[2] = BCApiece3.GetComponent<Transform >();
		
		bcaMeshFilters[3] = BCApiece4.GetComponent<MeshFilter >();
		bcaTransforms[3] = BCApiece4.GetComponent<Transform >();

		bcaMeshFilters[4] = BCApiece5.GetComponent<MeshFilter >();
		bcaTransforms[4] = BCApiece5.GetComponent<Transform >();
		
		bcaMeshFilters[5] = BCApiece6.GetComponent<MeshFilter >();
		bcaTransforms[5] = BCApiece6.GetComponent<Transform >();
		
		bcaMeshFilters[6] = BCApiece7.GetComponent<MeshFilter >();
		bcaTransforms[6] = BCApiece7.GetComponent<Transform >();

		bcaMeshFilters[7] = BCApiece8.GetComponent<MeshFilter >();
		bcaTransforms[7] = BCApiece8.GetComponent<Transform >();

		bcaMeshFilters[8] = BCApiece9.GetComponent<MeshFilter >();
		bcaTransforms[8] = BCApiece9.GetComponent<Transform >();
		
		bcaMeshFilters[9] = BCApiece10.GetComponent<MeshFilter >();
		bcaTransforms[9] = BCApiece10.GetComponent<Transform >();
		
		bcaMeshFilters[10] = BCApiece11.GetComponent<MeshFilter >();
		bcaTransforms[10] = BCApiece11.GetComponent<Transform >();	
		
		// Each bottom belt starts on the opposite side from the top belt at the same height and
		// moves the other way: bottom A at (2.5, 1.25) moving left against top A's right, and
		// likewise for B and C.
		conveyorSystem[3] = new ConveyorSegment(bottomConveyorA, leftConveyorMultiplier, 2.5f, 1.25f, bcaMeshFilters, bcaTransforms);		
		
		bcbMeshFilters = new MeshFilter[spritesPerConveyor];
		bcbTransforms = new Transform[spritesPerConveyor];
		
		bcbMeshFilters[0] = BCBpiece1.GetComponent<MeshFilter >();
		bcbTransforms[0] = BCBpiece1.GetComponent<Transform >();
		
		bcbMeshFilters[1] = BCBpiece2.GetComponent<MeshFilter >();
		bcbTransforms[1] = BCBpiece2.GetComponent<Transform >();
		
		bcbMeshFilters[2] = BCBpiece3.GetComponent<MeshFilter >();
		bcbTransforms[2] = BCBpiece3.GetComponent<Transform >();
		
		bcbMeshFilters[3] = BCBpiece4.GetComponent<MeshFilter >();
		bcbTransforms[3] = BCBpiece4.GetComponent<Transform >();

		bcbMeshFilters[4] = BCBpiece5.GetComponent<MeshFilter >();
		bcbTransforms[4] = BCBpiece5.GetComponent<Transform >();
		
		bcbMeshFilters[5] = BCBpiece6.GetComponent<MeshFilter >();
		bcbTransforms[5] = BCBpiece6.GetComponent<Transform >();
		
		bcbMeshFilters[6] = BCBpiece7.GetComponent<MeshFilter >();
		bcbTransforms[6] = BCBpiece7.GetComponent<Transform >();

		bcbMeshFilters[7] = BCBpiece8.GetComponent<MeshFilter >();
		bcbTransforms[7] = BCBpiece8.GetComponent<Transform >();

		bcbMeshFilters[8] = BCBpiece9.GetComponent<MeshFilter >();
		bcbTransforms[8] = BCBpiece9.GetComponent<Transform >();
		
		bcbMeshFilters[9] = BCBpiece10.GetComponent<MeshFilter >();
		bcbTransforms[9] = BCBpiece10.GetComponent<Transform >();
		
		bcbMeshFilters[10] = BCBpiece11.GetComponent<MeshFilter >();
		bcbTransforms[10] = BCBpiece11.GetComponent<Transform >();	
		
		conveyorSystem[4] = new ConveyorSegment(bottomConveyorB, rightConveyorMultiplier, -2.5f, 0f, bcbMeshFilters, bcbTransforms);		
		
		bccMeshFilters = new MeshFilter[spritesPerConveyor];
		bccTransforms = new Transform[spritesPerConveyor];
		
		bccMeshFilters[0] = BCCpiece1.GetComponent<MeshFilter >();
		bccTransforms[0] = BCCpiece1.GetComponent<Transform >();
		
		bccMeshFilters[1] = BCCpiece2.GetComponent<MeshFilter >();
		bccTransforms[1] = BCCpiece2.GetComponent<Transform >();
		
		bccMeshFilters[2] = BCCpiece3.GetComponent<MeshFilter >();
		bccTransforms[2] = BCCpiece3.GetComponent<Transform >();
		
		bccMeshFilters[3] = BCCpiece4.GetComponent<MeshFilter >();
		bccTransforms[3] = BCCpiece4.GetComponent<Transform >();

		bccMeshFilters[4] = BCCpiece5.GetComponent<MeshFilter >();
		bccTransforms[4] = BCCpiece5.GetComponent<Transform >();
		
		bccMeshFilters[5] = BCCpiece6.GetComponent<MeshFilter >();
		bccTransforms[5] = BCCpiece6.GetComponent<Transform >();
		
		bccMeshFilters[6] = BCCpiece7.GetComponent<MeshFilter >();
		bccTransforms[6] = BCCpiece7.GetComponent<Transform >();

		bccMeshFilters[7] = BCCpiece8.GetComponent<MeshFilter >();
		bccTransforms[7] = BCCpiece8.GetComponent<Transform >();

		bccMeshFilters[8] = BCCpiece9.GetComponent<MeshFilter >();
		bccTransforms[8] = BCCpiece9.GetComponent<Transform >();
		
		bccMeshFilters[9] = BCCpiece10.GetComponent<MeshFilter >();
		bccTransforms[9] = BCCpiece10.GetComponent<Transform >();
		
		bccMeshFilters[10] = BCCpiece11.GetComponent<MeshFilter >();
		bccTransforms[10] = BCCpiece11.GetComponent<Transform >();	
		
		conveyorSystem[5] = new ConveyorSegment(bottomConveyorC, leftConveyorMultiplier, 2.5f, -1.25f, bccMeshFilters, bccTransforms);		
		
		
		
		
		//BEGIN ALIGNMENT PROTOCOL
		TCApiece1.GetComponent<RiskPiece>().bottomConveyorTransforms = bcaTransforms;
		// Every top piece gets the Transform array of the bottom belt with the same letter and
		// every bottom piece gets the top belt's, both through the field named
		// bottomConveyorTransforms; these are the same array objects held by conveyorSystem, so no
		// copy is made.
		TCApiece2.GetComponent<RiskPiece>().bottomConveyorTransforms = bcaTransforms;
		TCApiece3.GetComponent<RiskPiece>().bottomConveyorTransforms = bcaTransforms;
		TCApiece4.GetComponent<RiskPiece>().bottomConveyorTransforms = bcaTransforms;
		TCApiece5.GetComponent<RiskPiece>().bottomConveyorTransforms = bcaTransforms;
		TCApiece6.GetComponent<RiskPiece>().bottomConveyorTransforms = bcaTransforms;
		TCApiece7.GetComponent<RiskPiece>().bottomConveyorTransforms = bcaTransforms;
		TCApiece8.GetComponent<RiskPiece>().bottomConveyorTransforms = bcaTransforms;
		TCApiece9.GetComponent<RiskPiece>().bottomConveyorTransforms = bcaTransforms;
		TCApiece10.GetComponent<RiskPiece>().bottomConveyorTransforms = bcaTransforms;
		TCApiece11.GetComponent<RiskPiece>().bottomConveyorTransforms = bcaTransforms;
		
		BCApiece1.GetComponent<RiskPiece>().bottomConveyorTransforms = tcaTransforms;
		BCApiece2.GetComponent<RiskPiece>().bottomConveyorTransforms = tcaTransforms;
		BCApiece3.GetComponent<RiskPiece>().bottomConveyorTransforms = tcaTransforms;
		BCApiece4.GetComponent<RiskPiece>().bottomConveyorTransforms = tcaTransforms;
		BCApiece5.GetComponent<RiskPiece>().bottomConveyorTransforms = tcaTransforms;
		BCApiece6.GetComponent<RiskPiece>().bottomConveyorTransforms = tcaTransforms;
		BCApiece7.GetComponent<RiskPiece>().bottomConveyorTransforms = tcaTransforms;
		BCApiece8.GetComponent<RiskPiece>().bottomConveyorTransforms = tcaTransforms;
		BCApiece9.GetComponent<RiskPiece>().bottomConveyorTransforms = tcaTransforms;
		BCApiece10.GetComponent<RiskPiece>().bottomConveyorTransforms = tcaTransforms;
		BCApiece11.GetComponent<RiskPiece>().bottomConveyorTransforms = tcaTransforms;
		
		TCBpiece1.GetComponent<RiskPiece>().bottomConveyorTransforms = bcbTransforms;
		TCBpiece2.GetComponent<RiskPiece>().bottomConveyorTransforms = bcbTransforms;
		TCBpiece3.GetComponent<RiskPiece>().bottomConveyorTransforms = bcbTransforms;
		TCBpiece4.GetComponent<RiskPiece>().bottomConveyorTransforms = bcbTransforms;
		TCBpiece5.GetComponent<RiskPiece>().bottomConveyorTransforms = bcbTransforms;
		TCBpiece6.GetComponent<RiskPiece>().bottomConveyorTransforms = bcbTransforms;
		TCBpiece7.GetComponent<RiskPiece>().bottomConveyorTransforms = bcbTransforms;
		TCBpiece8.GetComponent<RiskPiece>().bottomConveyorTransforms = bcbTransforms;
		TCBpiece9.GetComponent<RiskPiece>().bottomConveyorTransforms = bcbTransforms;
		TCBpiece10.GetComponent<RiskPiece>().bottomConveyorTransforms = bcbTransforms;
		TCBpiece11.GetComponent<RiskPiece>().bottomConveyorTransforms = bcbTransforms;
		
		BCBpiece1.GetComponent<RiskPiece>().bottomConveyorTransforms = tcbTransforms;
		BCBpiece2.GetComponent<RiskPiece>().bottomConveyorTransforms = tcbTransforms;
		BCBpiece3.GetComponent<RiskPiece>().bottomConveyorTransforms = tcbTransforms;
		BCBpiece4.GetComponent<RiskPiece>().bottomConveyorTransforms = tcbTransforms;
		BCBpiece5.GetComponent<RiskPiece>().bottomConveyorTransforms = tcbTransforms;
		BCBpiece6.GetComponent<RiskPiece>().bottomConveyorTransforms = tcbTransforms;
		BCBpiece7.GetComponent<RiskPiece>().bottomConveyorTransforms = tcbTransforms;
		BCBpiece8.GetComponent<RiskPiece>().bottomConveyorTransforms = tcbTransforms;
		BCBpiece9.GetComponent<RiskPiece>().bottomConveyorTransforms = tcbTransforms;
		BCBpiece10.GetComponent<RiskPiece>().bottomConveyorTransforms = tcbTransforms;
		BCBpiece11.GetComponent<RiskPiece>().bottomConveyorTransforms = tcbTransforms;
		
		TCCpiece1.GetComponent<RiskPiece>().bottomConveyorTransforms = bccTransforms;
		TCCpiece2.GetComponent<RiskPiece>().bottomConveyorTransforms = bccTransforms;
		TCCpiece3.GetComponent<RiskPiece>().bottomConveyorTransforms = bccTransforms;
		TCCpiece4.GetComponent<RiskPiece>().bottomConveyorTransforms = bccTransforms;
		TCCpiece5.GetComponent<RiskPiece>().bottomConveyorTransforms = bccTransforms;
		TCCpiece6.GetComponent<RiskPiece>().bottomConveyorTransforms = bccTransforms;
		TCCpiece7.GetComponent<RiskPiece>().bottomConveyorTransforms = bccTransforms;
		TCCpiece8.GetComponent<RiskPiece>().bottomConveyorTransforms = bccTransforms;
		TCCpiece9.GetComponent<RiskPiece>().bottomConveyorTransforms = bccTransforms;
		TCCpiece10.GetComponent<RiskPiece>().bottomConveyorTransforms = bccTransforms;
		TCCpiece11.GetComponent<RiskPiece>().bottomConveyorTransforms = bccTransforms;
		
		BCCpiece1.GetComponent<RiskPiece>().bottomConveyorTransforms = tccTransforms;
		BCCpiece2.GetComponent<RiskPiece>().bottomConveyorTransforms = tccTransforms;
		BCCpiece3.GetComponent<RiskPiece>().bottomConveyorTransforms = tccTransforms;
		BCCpiece4.GetComponent<RiskPiece>().bottomConveyorTransforms = tccTransforms;
		BCCpiece5.GetComponent<RiskPiece>().bottomConveyorTransforms = tccTransforms;
		BCCpiece6.GetComponent<RiskPiece>().bottomConveyorTransforms = tccTransforms;
		BCCpiece7.GetComponent<RiskPiece>().bottomConveyorTransforms = tccTransforms;
		BCCpiece8.GetComponent<RiskPiece>().bottomConveyorTransforms = tccTransforms;
		BCCpiece9.GetComponent<RiskPiece>().bottomConveyorTransforms = tccTransforms;
		BCCpiece10.GetComponent<RiskPiece>().bottomConveyorTransforms = tccTransforms;
		BCCpiece11.GetComponent<RiskPiece>().bottomConveyorTransforms = tccTransforms;
		
		// One slot per piece; SetConveyorPattern writes into it, so it throws if it runs before
		// this line.
		riskSpriteConveyorOrder = new RiskLevel[spritesPerConveyor];
		
		//END ALIGNMENT PROTOCOL
		
		ResetToInitialPositions();
		
		//finds the distance between adjacent sprites based on their coordinates
		pieceDistance = Mathf.Abs(TCApiece1.transform.position.x - TCApiece2.transform.position.x);
		
		// Hides every piece last; the layout and pieceDistance above are already set, and the
		// pieces stay hidden until EnableConveyorPieces runs, which StartConveyor does not call.
		DisableConveyorPieces();
	}
	
	//moves all of the conveyors back into their initial positions
	public void ResetToInitialPositions()
	{		
		// Puts each belt root back at its starting local position, then lays its pieces out from
		// local x 0, stepping 1.25 against the belt's direction: a right-moving belt gets 0,
		// -1.25, …, -12.5 and a left-moving one 0, 1.25, …, 12.5. Local y is set to 0.
		Vector3 myScale;
		foreach(ConveyorSegment c in conveyorSystem)
		{
			myScale = new Vector3(c.startingXpos, c.startingYpos, 0f);
			c.conveyorObject.transform.localPosition = myScale;
			myScale = new Vector3(0f, 0f, 0f);
			foreach(Transform t in c.pieceTransforms)
			{
				// Keeps each piece's current z so only x and y are overwritten.
				myScale.z = t.localPosition.z;
				t.localPosition = myScale;
				myScale.x -= (conveyorPieceSpacing * c.directionMultiplier);	
			}
		}
		// Clearing both here lets the next StartConveyor be accepted and its movement cover the
		// full distance again.
		totalDistanceMoved = 0;
		isConveying = false;
	}
	
	//disables all of the conveyor pieces
	public void DisableConveyorPieces()
	{
		// Also clears isConveying, so a run stopped this way can be restarted; updateCanRun and
		// readyForInput are left as they are.
		isConveying = false;
		foreach(ConveyorSegment c in conveyorSystem)
		{
			foreach(Transform t in c.pieceTransforms)
			{
				t.gameObject.SetActive(false);	
			}
		}
	}
	
	//enables all of the conveyor pieces
	public void EnableConveyorPieces()
	{
		// Shows every piece; positions and flags are not changed.
		foreach(ConveyorSegment c in conveyorSystem)
		{
			foreach(Transform t in c.pieceTransforms)
			{
				t.gameObject.SetActive(true);	
			}
		}
	}
	
	
	//starts the conveyor system to move items around
	public void StartConveyor(string low, string medium, string high)
	{
		// Ignored while a run is in progress, so the names and levels of pieces on the move are
		// not replaced mid-run.
		if(!isConveying)
		{
			highRiskSpriteName = high;
			mediumRiskSpriteName = medium;
			lowRiskSpriteName = low;
			
			// Levels are dealt before the intro begins, and updateCanRun is cleared so
			// IntentionConveyorUpdate idles through it. totalDistanceMoved is not cleared here: if
			// a previous run reached totalDistanceToMove with no reset since, the first update
			// after the intro ends the new run at once.
			SetConveyorPattern();
			updateCanRun = false;
			isConveying = true;
			StartCoroutine(ConveyorStartup());
		}
	}
	
	/// <summary>
	/// Waits for the whole intro, including its final two-second pause, before enabling updates.
	/// </summary>
	IEnumerator ConveyorStartup()
	{
		yield return StartCoroutine(BringInConveyors(0.25f));
		updateCanRun = true;	
	}
	
	/// <summary>
	/// Not one of Unity's automatic callbacks, so another script has to call it every frame. Each
	/// call moves every piece of every belt by movementSpeed × deltaTime along its belt's
	/// direction, never past totalDistanceToMove in total.
	/// </summary>
	public void IntentionConveyorUpdate()
	{
		if(updateCanRun)
		{
			if(readyForInput && totalDistanceMoved < totalDistanceToMove)
			{
				float distanceToMove = movementSpeed * Time.deltaTime;
				
				// Clamps the last step: at speed 0.5 and a 0.02 s frame the step is 0.01, so with
				// 9.995 already moved only 0.005 is applied and the total lands exactly on 10.
				if(totalDistanceMoved + distanceToMove > totalDistanceToMove)
				{
					distanceToMove = totalDistanceToMove - totalDistanceMoved;	
				}
				
				Vector3 myScale;
				
				foreach(ConveyorSegment c in conveyorSystem)
				{
					foreach(Transform t in c.pieceTransforms)
					{
						// Only the pieces' local x changes here; the belt root objects are not
						// moved.
						myScale = t.localPosition;
						myScale.x += (distanceToMove * c.directionMultiplier);
						t.localPosition = myScale;
					}
				}
				
				totalDistanceMoved += distanceToMove;
			}
			else
			{
				// Reached once the distance is covered, or if updates are enabled while
				// readyForInput is still false; either way the run ends and the flags are cleared
				// so StartConveyor accepts a new call.
				readyForInput = false;
				updateCanRun = false;
				isConveying = false;
			}
		}
	}
	#endregion
}
