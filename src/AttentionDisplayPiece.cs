using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SpriteRenderer))]
public class AttentionDisplayPiece : MonoBehaviour {

	public AttentionPieceAttributes Attrib;
	public GameObject LightningChild;
	public int ConveyorID;
	public int PieceID;
	public int NumberID;
	public int OrderID;
	public int LastVerticalMatchCheckIndex;
	public GameObject PieceHighlight;
	bool _canBeMatched = true;
	/// <summary>
	/// Prevents a second Rotate coroutine from starting; StopRotating clears it so the running loop
	/// exits on its next frame.
	/// </summary>
	bool _isRotating = false;
	
	internal Transform pieceTransform;
	internal AttentionConveyor pieceConveyor;
	
	public bool CanBeMatched{
		get{
			return _canBeMatched;
		}
		set{
			_canBeMatched = value;
		}
	}
	
	public Sprite[] GolfBallSprites;
	public Sprite highlightSprite;
	public Sprite missedHighlightSprite;
	SpriteRenderer spriteRenderer;
	/// <summary>
	/// Both Start and OnEnable call Init, so this flag makes its setup run only once.
	/// </summary>
	bool initialized = false;
	/// <summary>
	/// Spin speed in degrees per second, read by Rotate every frame, so a later StartRotation call
	/// changes the speed of the loop already running.
	/// </summary>
	float currentRotation = 0;
	
	public void Cleanup(){
		Attrib = null;
		GolfBallSprites = null;
		highlightSprite = null;
		missedHighlightSprite = null;
		spriteRenderer = null;
		PieceHighlight = null;
		LightningChild = null;
		pieceTransform = null;
		pieceConveyor = null;	
	}
	// Use this for initialization
	void Start () {
		Init ();
	}
	
	void OnEnable(){
		Init();
	}
	
	void Init(){
		
		if(!initialized){
			pieceTransform = transform;
			// LightningChild and PieceHighlight must be assigned before the first Init, and both
			// stay hidden until a match or highlight shows them.
			LightningChild.SetActive(false);
			PieceHighlight.SetActive(false);
			spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
			initialized = true;
		}
	}
	
	public void SetNumber(int newNum){
		Attrib.PieceNumber = newNum;
		SetMaterial();
	}
	
	public void SetColor(int newColor){
		Attrib.PieceColor = newColor;
		SetMaterial();
	}
	
	public void StartRotation(float newRot){
		Attrib.PieceRotation = newRot;
		currentRotation = newRot;
		
		// A zero value stores the speed but starts nothing; if a loop is already running it keeps
		// going with no visible turn.
		if (newRot !=0){
			if(!_isRotating){
				_isRotating = true;
				StartCoroutine(Rotate());
			}
		}
	}
	
	public void StopRotating(){
		_isRotating = false;
	}
	
	IEnumerator Rotate() {
		while (_isRotating) {
			// For example, 90 degrees per second over a 0.02 second frame turns the piece 1.8
			// degrees about z.
			transform.Rotate(0,0,currentRotation * Time.deltaTime);
			yield return null;
		}
	}
	
	public void Hide(){
		_canBeMatched = false;
		StopRotating();
		// Deactivating the object also halts its coroutines in Unity.
		gameObject.SetActive(false);
	}
	
	public void Show(){
		gameObject.SetActive(true);
		LastVerticalMatchCheckIndex = -1;
		// Undoes any spin left from rotation, which needs the piece to have a parent.
		transform.rotation = transform.parent.rotation;
		Attrib.PossibleVerticalMatchesMissed = 0;
		Attrib.ComboNumber = 0;
		Attrib.HasHorizontalMatch = false;
		Attrib.IsVerticallyMatched = false;
		Attrib.IsHorizontallyMatched = false;
		SetMaterial();
		_canBeMatched = true;
	}
	
	public void SetHighlight(bool highlight){
		if (highlight){
			PieceHighlight.SetActive(true);
			PieceHighlight.GetComponent<SpriteRenderer>().sprite = highlightSprite;
		}else{
			PieceHighlight.SetActive(false);
		}
	}
	
	public void SetPossibleMatchHighlight(bool highlight){
		if (highlight){
			PieceHighlight.SetActive(true);
			PieceHighlight.GetComponent<SpriteRenderer>().sprite = missedHighlightSprite;
		}else{
			PieceHighlight.SetActive(false);
		}
	}
	/// <summary>
	/// Run with StartCoroutine: it waits until the lightning animation ends; matching stays off
	/// until Show turns it back on.
	/// </summary>
	public IEnumerator MatchFeedback(){
		_canBeMatched =false;
		StopRotating();
		LightningChild.SetActive(true);	
		LightningChild.animation.Play ();
		while(LightningChild.animation.isPlaying){					
			yield return null;
		}
		LightningChild.SetActive(false);
		SetHighlight(false);
	}
	
	public void Reset(){
		Show ();
		SetHighlight (false);
	}
	
	void SetMaterial(){
		// A value of -1 counts as unset and falls back to the white ball numbered 0.
		if(Attrib.PieceColor == -1) Attrib.PieceColor = (int)AttentionPieceColor.White;
		if(Attrib.PieceNumber == -1) Attrib.PieceNumber = 0;
		
		string ballName = string.Empty;
		switch( Attrib.PieceColor){
			case (int)AttentionPieceColor.White:
				ballName = "White";
			break;
			case (int)AttentionPieceColor.Pink:
				ballName = "Pink";
			break;
			case (int)AttentionPieceColor.Yellow:
				ballName = "Yellow";
			break;
			case (int)AttentionPieceColor.Orange:
				ballName = "Orange";
			break;
		}
		// For example, Pink with number 3 gives "PinkBall_3"; a color outside the switch gives
		// "Ball_3".
		ballName = ballName + "Ball_" + Attrib.PieceNumber.ToString();
	
		// The loop does not break, so the last sprite with that name wins; if none matches, the
		// current sprite stays.
		for(int x = 0; x < GolfBallSprites.Length; x++){
			if(GolfBallSprites[x].name == ballName){
				spriteRenderer.sprite = GolfBallSprites[x];
			}			
		}		
	}
}
