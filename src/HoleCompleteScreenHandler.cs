/*
 * Sets up and shows the hole-complete scorecard: a tile naming the score relative to par, a pro
 * tip tile in shuffled order and the numeric hole score. Start assigns the textures and builds the
 * shuffled tip list that SetupHoleComplete indexes by hole number, so Start must run before Show.
 * Show turns strokes into a score relative to par, fills the card and moves it to the given z.
 * Hide only moves it.
 */
using UnityEngine;

public class HoleCompleteScreenHandler : MonoBehaviour {
		public Texture ProTipsTexture;
		public Texture HoleCompleteTexture;

		public TextMesh 		 GameScoreText;
		public TextMesh      GolfScoreText;
		public MeshFilter    GolfScoreName;
		public MeshFilter    ProTip;
		public GameObject    ScoreCardBackground;
		public int           PTtextureTileWidth;
		public int           PTtextureTileHeight;
		public int           numberOfProTips;

		private int[] proTipArray;
		/// <summary>
		/// These sizes are passed as the tile grid of the score-name texture, 4 across and 2 down.
		/// </summary>
		private int GolfScoreNameTileWidth = 4;
		private int GolfScoreNameTileHeight = 2;
		// Use this for initialization
		void Start () {
				ProTip.renderer.material.mainTexture = ProTipsTexture;
				ScoreCardBackground.renderer.material.mainTexture = HoleCompleteTexture;
				CreateProTipArray();
				}

		private void CreateProTipArray() {
				// Fills the array with tip numbers 1..numberOfProTips and then shuffles it in
				// place, so each tip appears exactly once.
				proTipArray = new int[numberOfProTips];
				for(int index = 0;index < proTipArray.Length;index++) {
						proTipArray[index] = index+1;
						}
				for(int index = 0;index < proTipArray.Length;index++) {
						// Integer Random.Range excludes its upper bound, so rand lies in
						// index..Length-1 and an element may swap with itself.
						int rand = UnityEngine.Random.Range(index,proTipArray.Length);
						int temp = proTipArray[index];

						proTipArray[index] = proTipArray[rand];
						proTipArray[rand] = temp;
						}	
				}

		public void SetupHoleComplete(int currentHoleNumber, float holeScore, int golfParScore) {
				int UVCoordToUse;
				// Maps the score relative to par to a tile index in the score-name grid. Any value
				// outside -2..2 uses tile 6.
				switch (golfParScore) {
				case -2: //EAGLE
					UVCoordToUse = 3;
						break;
				case -1: //BIRDIE
					UVCoordToUse = 4;
						break;
				case 0: //PAR
					UVCoordToUse = 5;
						break;
				case 1: //BOGEY
					UVCoordToUse = 2;
						break;
				case 2: //DOU BOGEY
					UVCoordToUse = 1;
						break;
				default: //OTHER
					UVCoordToUse = 6;
						break;
						}
				/**********************************************************************/
				/* Score given -               EAGLE |    BIRDIE    |    PAR    |    BOGEY   |   DOUBLE BOGEY  |
				 * Grid location          :  3(Q1)   |  4(4Q1) | 5(3Q1) |2(2Q1) | 1(Q1) | 6(2Q2)
				 * Text label             : E-2 (EAGLE) | Birdie (-1) | Par (E) |  Bogey (+1) | DOU. BOGEY (+2) | OTHER
				 ********************************************************************/
				string str = golfParScore.ToString();// golfParScore -2 to 2 or not
				// Positive scores get a plus sign and zero becomes "E". For example, 1 gives "+1"
				// and -2 stays "-2".
				if(golfParScore > 0) { str = "+" + str; } else {
						if(golfParScore == 0) { str = "E"; }
						}
				ThinQUtility.SetPlaneUVFromTiledTexture(UVCoordToUse,GolfScoreNameTileWidth,GolfScoreNameTileHeight,GolfScoreName);
				// Hole numbers are 1-based and must not exceed numberOfProTips, so hole 3 shows
				// the third tip in shuffled order.
				ThinQUtility.SetPlaneUVFromTiledTexture(proTipArray[currentHoleNumber-1],PTtextureTileWidth,PTtextureTileHeight,ProTip);
				
				// F3 keeps three decimals, so 12.5 is shown as 12.500.
				GameScoreText.text = holeScore.ToString("F3");
				GolfScoreText.text = str;
				}

		public void Show(int currentHoleNumber, float holeScore, int golfHoleScore,int holePar,float showZ) {
				//golfHoleScore = eagle, birdie, etc
				//golfHoleScore - holePar  = -2, -1 0, 1, 2 or other
				int golfParScore = golfHoleScore - holePar;
				// For example, 4 strokes on a par-5 hole give -1, which selects the birdie tile.
				SetupHoleComplete(currentHoleNumber,holeScore,golfParScore);
				transform.position = new Vector3(transform.position.x, transform.position.y, showZ); 
				}

		public void Hide(float hideZ) {
				transform.position = new Vector3(transform.position.x, transform.position.y, hideZ); 
				}
		}
