/*
 * Builds each round's playfield from pooled objects. Awake caches the field and pin-area bounds
 * from anchor transforms, converts the screen corners to world space and fills three difficulty
 * lists with level methods. NextLevel clears the field, picks a level method by score and returns
 * it without running it. The caller runs it, and it places pins, collectables and the ball start
 * through PlacePin, PlaceCollectable and PlaceBall. Each placed object is recorded in a list,
 * which ClearField walks to tear the round down and which the query methods check against the
 * cached bounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelController : MonoBehaviour {

	/// <summary>
	/// None is the first member, so it is the type in a default MoveDescription, which is what
	/// PlacePin gets when no movement is passed.
	/// </summary>
	public enum MoveType { None, Left, Right, Up, Down, CircleLeft, CircleRight };

	/// <summary>
	/// Passed unchanged to PinController.Appear. A default-constructed value holds None, 0 and 0.
	/// </summary>
	public struct MoveDescription{
		public MoveType type;
		public float time;
		public float pathLength;
		public MoveDescription(MoveType type, float time, float pathLength){
			this.type = type;
			this.time = time;
			this.pathLength = pathLength;
		}
	}

	//readonly
	public int PinsOnFieldCount{
		// Counts every pin placed this turn, including pins already pushed outside the field.
		// PinsOnField checks position instead.
		get{return pinsInCurrentTurn.Count;}
	}

	// from inspector
	public GameController game;
	public PoolManager pinsPool, collectablesPool, pathPanelsPool;
	public Transform leftBottomForPin, rightTopForPin, leftBottomCorner, rightTopCorner;
	public Transform beginPositionAnchor;

	//from awake
	private float topY, bottomY, leftX, rightX;
	private float leftXForPin, rightXForPin, bottomYForPin, topYForPin;
	public Vector3 stageBottomLeft, stageTopRight;
	public Vector3 fieldBottomLeft, fieldTopRight;

	//for level generation
	public Transform collectableForLevelPosition;
	//staff for all levels
	public List<GameObject> pinsInCurrentTurn = new List<GameObject>();
	private List<GameObject> collectablesOnField = new List<GameObject>();
	private List<GameObject> pathPanelsOnField = new List<GameObject>();
	/// <summary>
	/// Base horizontal offset of the ball start from x 0. PlaceBall adds up to 0.3 either way, so a
	/// sided start lands 0.9 to 1.5 from centre.
	/// </summary>
	private float beginBallPositionDiffX = 1.2f;
	//levels list
	private List<GenerateLevel> easyLevels = new List<GenerateLevel>();
	private List<GenerateLevel> mediumLevels = new List<GenerateLevel>();
	private List<GenerateLevel> hardLevels = new List<GenerateLevel>();
	//var
	public GenerateLevel currentLevel;

	/// <summary>
	/// The bounds are read once here. Moving the corner transforms later does not change them.
	/// </summary>
	void Awake(){
		//constants
		topY = rightTopCorner.position.y;
		bottomY = leftBottomCorner.position.y;
		leftX = leftBottomCorner.position.x;
		rightX = rightTopCorner.position.x;
		leftXForPin = leftBottomForPin.position.x;
		rightXForPin = rightTopForPin.position.x;
		bottomYForPin = leftBottomForPin.position.y;
		topYForPin = rightTopForPin.position.y;
		// Screen pixel corners (0,0) and (width,height) become world points, giving the visible
		// stage that IsOnScreen tests against.
		stageBottomLeft = Camera.main.ScreenToWorldPoint (Vector3.zero);
		stageTopRight = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0));
		fieldBottomLeft = leftBottomCorner.position;
		fieldTopRight = rightTopCorner.position;
		//Level collections:
		easyLevels.Add(Level_SingleRandomPin);
		easyLevels.Add(Level_HeapEasy);
		easyLevels.Add(Level_TwoDiagonalPinsEasy);

		mediumLevels.Add(Level_SingleCornerPin);
		mediumLevels.Add(Level_TwoDiagonalPinsMedium);
		mediumLevels.Add(Level_TwoVerticalPins);
		mediumLevels.Add(Level_HeapMedium);
		mediumLevels.Add(Level_SingleMovableRandomPin);
		mediumLevels.Add(Level_TwoMovableDiagonalPins);

		hardLevels.Add(Level_FourMovableContrDirection);
		hardLevels.Add(Level_FourMovableOneDirection);	
		hardLevels.Add(Level_HeapHard);
		hardLevels.Add(Level_TwoMovableDiagonalPinsRandomBall);
		hardLevels.Add(Level_TwoMovableDiagonalSingleCenterRandomBall);
		hardLevels.Add(Level_BorderAndTopPins);
		hardLevels.Add(Level_FiveMovableContrDirectionHard);
		hardLevels.Add(Level_ClassicTriangle);
		hardLevels.Add(Level_ClassicTriangle10);
		hardLevels.Add(Level_FourDiagonalPinsHard);
		hardLevels.Add(Level_FourLongDiagonalPinsHard);
		hardLevels.Add(Level_Circle6);
	}

	//return next level generating function: 
	public GenerateLevel NextLevel(int score = 0){
		// The old round is torn down before the choice, so the returned method always starts on an
		// empty field.
		ClearField();
		GenerateLevel result;
		// Traced by score: 0 gives Level_First; 1 to 4 give easy; 5 gives the curved tutorial
		// while its flag is set, else medium; 6 to 9 give medium; 12 and 18 give easy; 10, 11 and
		// the rest below 30 give medium or hard at even odds; 30 and above give hard. A negative
		// score falls into the easy branch.
		if(score == 0){ //first level
			result = Level_First;	
		}
		else if(score < 5){ //easy mode
			result = Utils.RandomElementExcluding<GenerateLevel>(easyLevels, currentLevel);
		}
		else if(score == 5 && game.tutorial.tutorialsToShow["Curved"]){
			result = Level_TutorialCurved;
		}
		else if(score < 10){ //medium mode 
			result = Utils.RandomElementExcluding<GenerateLevel>(mediumLevels, currentLevel);
		}
		else if(score == 12){ //easy mode
			result = Utils.RandomElementExcluding<GenerateLevel>(easyLevels, currentLevel);
		}
		else if(score == 18){ //easy mode
			result = Utils.RandomElementExcluding<GenerateLevel>(easyLevels, currentLevel);
		}
		else if(score < 30){ //medium and hard mode 
			if(Random.value < 0.5f){
				result = Utils.RandomElementExcluding<GenerateLevel>(mediumLevels, currentLevel);
			}
			else{
				result = Utils.RandomElementExcluding<GenerateLevel>(hardLevels, currentLevel);
			}
		}
		else{ //hard mode 
			result = Utils.RandomElementExcluding<GenerateLevel>(hardLevels, currentLevel); 
		}
		currentLevel = result;
		return result;
	}
	//delegate
	public delegate void GenerateLevel();

	//**** Levels list
	public void Level_First(){
		// One pin at x 0, two units below the top of the pin area.
		Vector3 upmiddle = Vector3.up * (topYForPin - 2f);
		Vector3 upleft = Vector3.up * (topYForPin - 1.5f) + 0.3f * Vector3.right; 
		Vector3 upright = Vector3.up * (topYForPin - 1.5f) - 0.3f * Vector3.right; 
		//place a sample
		PlacePin(upmiddle);
		// The tutorial controller is found by scene search here, while the curved tutorial goes
		// through game.tutorial.
		FindObjectOfType<TutorialController>().ShowTutorial("Straight");
	}
	private void Level_SingleCenterPin(){
		Vector3 pos = Vector3.up * Random.Range(bottomYForPin, topYForPin);
		PlacePin(pos);
		PlaceBall();
	}
	private void Level_SingleRandomPin(){
		// x spans only half the pin area's range, keeping the pin nearer the middle than the
		// corner levels do.
		Vector3 pos = Vector3.up * Random.Range(bottomYForPin, topYForPin) + Vector3.right * Random.Range(leftXForPin / 2f, rightXForPin / 2f);
		PlacePin(pos);
	}
	private void Level_SingleCornerPin(){
		// Even odds of x lying 0.2 inside the left or the right pin bound.
		Vector3 hor = Vector3.right * (Random.value < 0.5f ? leftXForPin + 0.2f : rightXForPin - 0.2f);
		Vector3 pos = Vector3.up * Random.Range(bottomYForPin, topYForPin) + hor;
		PlacePin(pos);
	}
	private void Level_HeapEasy(){
		// The int overload of Random.Range excludes its max, so this yields 2 or 3 pins.
		int count = Random.Range(2, 4);
		for (int i = 0; i < count; i++) {
			// Random points inside a unit sphere around (0,2.7). Dropping z leaves a disc of
			// radius 1 in the plane.
			Vector3 pos = Random.insideUnitSphere + Vector3.up * 2.7f;
			PlacePin(new Vector3(pos.x, pos.y, 0));
		}
	}
	private void Level_TwoDiagonalPinsEasy(){
		float sign = Random.value < 0.5f ? 1f : -1f;
		// up.y is in [3,3.7]. x gets a random sign and a magnitude between a sixth and a quarter
		// of leftXForPin.
		Vector3 up = sign * Vector3.right * Random.Range(leftXForPin / 6f, leftXForPin / 4f) + Vector3.up * Random.Range(3f, 3.7f);
		// The second pin mirrors the first through x 0 and through the middle of the pin area's
		// height. Example: bottom 0, top 4, up.y 3.5 gives down.y 0.5.
		Vector3 down = new Vector3(-up.x, bottomYForPin + (topYForPin - up.y), up.z);
		//first generate pins
		PlacePin(up);
		PlacePin(down);
		//second - place collectable
		Vector3 posCenter = Vector3.up * 0f + Vector3.right * Random.Range(-1f, 1f); 

		PlaceCollectable(posCenter);
		//add small random offset
		Vector3 pos = Vector3.up *  2.7f + Vector3.right * Random.Range(-2f, 2f);
		Vector3 posUp = Vector3.up * 3.7f;
	}
	private void Level_TutorialCurved(){
		// The first pin is fixed at (0,3.1). The second is mirrored vertically as in the diagonal
		// levels but sits at half of leftXForPin.
		Vector3 up = -Vector3.right * 0 + Vector3.up * 3.1f;
		Vector3 down = new Vector3(leftXForPin / 2f, bottomYForPin + (topYForPin - up.y), up.z);
		//first generate pins
		PlacePin(up);
		PlacePin(down);
		game.tutorial.ShowTutorial("Curved");
	}
	private void Level_TwoDiagonalPinsMedium(){
		float sign = Random.value < 0.5f ? 1f : -1f;
		// The same mirrored pair as the easy version, with x between a quarter and half of
		// leftXForPin, so the pins sit further apart.
		Vector3 up = sign * Vector3.right * Random.Range(leftXForPin / 4f, leftXForPin / 2f) + Vector3.up * Random.Range(3f, 3.7f);
		Vector3 down = new Vector3(-up.x, bottomYForPin + (topYForPin - up.y), up.z);
		PlacePin(up);
		PlacePin(down);
	}
	private void Level_TwoVerticalPins(){
		// The two pins sit two units apart on x 0, at y 3.7 and 1.7.
		Vector3 up = Vector3.up * 3.7f;
		Vector3 pos = Vector3.up * 1.7f; 
		Vector3 down = Vector3.up * -0.3f; 
		//first generate pins
		PlacePin(up);
		PlacePin(pos);

		Vector3 newPos = Vector3.up * Random.Range(bottomYForPin - 1f, topYForPin) + Vector3.right * Random.Range(leftXForPin, rightXForPin); 
	}
	private void Level_HeapMedium(){
		// This gives 3 or 4 pins, since the int max is excluded.
		int count = Random.Range(3, 5);
		for (int i = 0; i < count; i++) {
			Vector3 pos = Random.insideUnitSphere + Vector3.up * 2.7f;
			PlacePin(new Vector3(pos.x, pos.y, 0));
		}

		//add small random offset
		Vector3 posUp = Vector3.up *  2.7f + Vector3.right * Random.Range(-2f, 2f);
		PlaceCollectable(posUp);
		PlaceBall("left or right");
	}
	private void Level_SingleMovableRandomPin(){
		// The pin starts at x 0 at a random height. Its side-to-side direction is 50/50, with time
		// 1 and pathLength -1 passed as given.
		Vector3 pos = Vector3.up * (Random.Range(bottomYForPin, topYForPin));
		MoveType type = Random.value < 0.5f ? MoveType.Left : MoveType.Right;

		PlacePin(pos, new MoveDescription(type, 1f, -1f));

		//add small random offset
		Vector3 posUp = Vector3.up *  2.7f + Vector3.right * Random.Range(-2f, 2f);
		// A collectable appears in about 30% of rounds.
		if(Random.value < 0.3f){
			PlaceCollectable(posUp);
		}
		PlaceBall();
	}
	private void Level_TwoMovableDiagonalPins(){
		// up.x lies between 0.5 inside the left bound and 0. The mirrored pin therefore starts on
		// the right, and the two move in opposite directions over length 2.
		Vector3 up = Vector3.right * Random.Range(leftXForPin + 0.5f, 0) + Vector3.up * Random.Range(3f, 3.7f);
		Vector3 down = new Vector3(-up.x, bottomYForPin + (topYForPin - up.y), up.z);
		//first generate pins
		PlacePin(up, new MoveDescription(MoveType.Left, 1f, 2));
		PlacePin(down, new MoveDescription(MoveType.Right, 1f, 2));

		// The collectable is one unit left of centre, at a height between the two pins.
		Vector3 posCenter = Vector3.up * Random.Range(up.y, down.y) - Vector3.right * 1; 
		if(Random.value < 0.3f){
			PlaceCollectable(posCenter);
		}
	}
	private void Level_Circle6(){
		// The whole ring is shifted sideways by one random offset. up stays 0, so the heights are
		// fixed.
		float right = Random.Range(-1f, 1f);
		float up = 0;

		// The six pins form a ring around (right, 2.2): pairs at ±leftXForPin/5 on rows 3 and 1.4,
		// and ±2·leftXForPin/5 on row 2.2. The collectable lands near the middle of the ring.
		Vector3 pos1 = Vector3.right * (right+ leftXForPin / 5f) + Vector3.up * (3f + up);
		Vector3 pos2 = Vector3.right * (right+ leftXForPin / -5f) + Vector3.up * (3f + up);

		Vector3 pos3 = Vector3.right * (right+ leftXForPin * 2f / 5f) + Vector3.up * (2.2f + up);
		Vector3 pos4 = Vector3.right * (right+ leftXForPin * 2f / -5f) + Vector3.up * (2.2f + up);

		Vector3 pos5 = Vector3.right * (right+ leftXForPin / 5f) + Vector3.up * (1.4f + up);
		Vector3 pos6 = Vector3.right * (right+ leftXForPin / -5f) + Vector3.up * (1.4f + up);

		PlacePin(pos1);
		PlacePin(pos2);
		PlacePin(pos3);
		PlacePin(pos4);
		PlacePin(pos5);
		PlacePin(pos6);

		Vector3 posCenter = Vector3.up * (2.3f + up) + Vector3.right * right; 
		PlaceCollectable(posCenter);
	}
	private void Level_FourLongDiagonalPinsHard(){
		//generate four diagonal pins
		int sign = Random.value < 0.5f ? 1 : -1;
		// The pins step down one unit at a time from 3.7 to 0.7. The top two sit on one side at
		// leftXForPin/12 and /6, and the lower two mirror them on the other side, making a long
		// diagonal.
		Vector3 leftUp = sign * Vector3.right * leftXForPin / 12f + Vector3.up * 3.7f;
		Vector3 leftDown = sign * Vector3.right * leftXForPin / 6f  + Vector3.up * 2.7f;

		Vector3 rightUp = -sign* Vector3.right * leftXForPin / 6f + Vector3.up * 1.7f;
		Vector3 rightDown = -sign * Vector3.right * leftXForPin / 12f + Vector3.up * 0.7f;

		PlacePin(leftUp);
		PlacePin(leftDown);
		PlacePin(rightUp);
		PlacePin(rightDown);

		//second place collectable
		Vector3 posCenter = Vector3.up * 0f + Vector3.right * Random.Range(-1f, 1f); 

		PlaceCollectable(posCenter);

		Vector3 pos = Vector3.up *  2.7f + Vector3.right * Random.Range(-2f, 2f);
		Vector3 posUp = Vector3.up * 3.7f;
	}

	private void Level_FourDiagonalPinsHard(){
		//generate four diagonal pins
		int sign = Random.value < 0.5f ? 1 : -1;
		// This is a tighter diagonal than the long variant: rows from 3.7 to 2.2 in 0.5 steps,
		// with x magnitudes of a quarter and a sixth of leftXForPin.
		Vector3 leftUp = sign * Vector3.right * leftXForPin / 4f + Vector3.up * 3.7f;
		Vector3 leftDown = sign * Vector3.right * leftXForPin / 6f  + Vector3.up * 3.2f;

		Vector3 rightUp = -sign* Vector3.right * leftXForPin / 6f + Vector3.up * 2.7f;
		Vector3 rightDown = -sign * Vector3.right * leftXForPin / 4f + Vector3.up * 2.2f;

		PlacePin(leftUp);
		PlacePin(leftDown);
		PlacePin(rightUp);
		PlacePin(rightDown);

		//second place collectable
		Vector3 posCenter = Vector3.up * 0f + Vector3.right * Random.Range(-1f, 1f); 

		PlaceCollectable(posCenter);

		Vector3 pos = Vector3.up *  2.7f + Vector3.right * Random.Range(-2f, 2f);
		Vector3 posUp = Vector3.up * 3.7f;
	}
	private void Level_ClassicTriangle(){
		// A downward shift of 1 or 0.5.
		float verticalShift = Random.value < 0.5f ? -1 : -0.5f;
		// The triangle's apex is its lowest pin, and it widens upward. Rows are 1, 2 and 3 pins,
		// at y 2.7, 3.2 and 3.7 plus the shift. With shift -1 the rows are at 1.7, 2.2 and 2.7.
		Vector3 leftTop = Vector3.up *  (2.7f + verticalShift);
		Vector3 leftDown = Vector3.up *  (3.2f +verticalShift)+ 0.5f * Vector3.right;

		Vector3 rightDown =  Vector3.up *  (3.2f +verticalShift)- 0.5f * Vector3.right;
		Vector3 rightTop =  Vector3.up *  (3.7f +verticalShift);

		Vector3 left = Vector3.up *  (3.7f +verticalShift)+ Vector3.right;
		Vector3 right = Vector3.up *  (3.7f +verticalShift)- Vector3.right;

		PlacePin(new Vector3(leftTop.x, leftTop.y, 0));
		PlacePin(new Vector3(leftDown.x, leftDown.y, 0));
		PlacePin(new Vector3(rightDown.x, rightDown.y, 0));
		PlacePin(new Vector3(rightTop.x, rightTop.y, 0));
		PlacePin(new Vector3(left.x, left.y, 0));
		PlacePin(new Vector3(right.x, right.y, 0));
		PlaceBall();
	}
	private void Level_ClassicTriangle10(){
		// Four rows of 1, 2, 3 and 4 pins, 0.5 apart, give 10 pins. With the fixed -1 shift they
		// sit at y 1.7, 2.2, 2.7 and 3.2, with x steps of 0.3.
		float verticalShift = -1f;
		Vector3 vertex = Vector3.up *  (2.7f + verticalShift);
		Vector3 leftTop1 = Vector3.up *  (3.2f +verticalShift)+ 0.3f * Vector3.right;
		Vector3 leftDown1 = Vector3.up *  (3.2f +verticalShift)- 0.3f * Vector3.right;

		Vector3 center1 = Vector3.up *  (3.7f +verticalShift);
		Vector3 rightDown1 =  Vector3.up *  (3.7f +verticalShift)+ 0.6f * Vector3.right;
		Vector3 rightTop1 =  Vector3.up *  (3.7f +verticalShift) - 0.6f * Vector3.right;

		Vector3 left2 = Vector3.up *  (4.2f +verticalShift)+ 0.3f * Vector3.right;
		Vector3 right2 = Vector3.up *  (4.2f +verticalShift)- 0.3f * Vector3.right;

		Vector3 left = Vector3.up *  (4.2f +verticalShift)+ 0.9f * Vector3.right;
		Vector3 right = Vector3.up *  (4.2f +verticalShift)- 0.9f * Vector3.right;

		PlacePin(new Vector3(vertex.x, vertex.y, 0));
		PlacePin(new Vector3(leftTop1.x, leftTop1.y, 0));
		PlacePin(new Vector3(leftDown1.x, leftDown1.y, 0));
		PlacePin(new Vector3(center1.x, center1.y, 0));
		PlacePin(new Vector3(rightDown1.x, rightDown1.y, 0));
		PlacePin(new Vector3(rightTop1.x, rightTop1.y, 0));
		PlacePin(new Vector3(left2.x, left2.y, 0));
		PlacePin(new Vector3(right2.x, right2.y, 0));
		PlacePin(new Vector3(left.x, left.y, 0));
		PlacePin(new Vector3(right.x, right.y, 0));

		PlaceBall();
	}
	private void Level_FourMovableContrDirection(){
		// The spacing is a quarter of the pin area's height, so rows start at the top and stop one
		// step above the bottom. Example: top 4, bottom 0 gives rows at 4, 3, 2 and 1.
		float y = (topYForPin - bottomYForPin) / 4f;
		Vector3 p1 = Vector3.up * (topYForPin - y * 0) + Vector3.right * 0.5f;
		Vector3 p2 = Vector3.up * (topYForPin - y * 1) - Vector3.right * 0.5f;
		Vector3 p3 = Vector3.up * (topYForPin - y * 2) + Vector3.right * 0.5f;
		Vector3 p4 = Vector3.up * (topYForPin - y * 3) - Vector3.right * 0.5f;

		// Pins alternate between x 0.5 and -0.5 and move in alternating directions with equal
		// timing.
		PlacePin(p1, new MoveDescription(MoveType.Right, 1.2f, 2));
		PlacePin(p2, new MoveDescription(MoveType.Left, 1.2f, 2));
		PlacePin(p3, new MoveDescription(MoveType.Right, 1.2f, 2));
		PlacePin(p4, new MoveDescription(MoveType.Left, 1.2f, 2));
		PlaceBall();
	}
	private void Level_FourMovableOneDirection(){
		float y = (topYForPin - bottomYForPin) / 4f;
		// All four start 0.2 inside the left bound.
		Vector3 p1 = Vector3.up * (topYForPin - y * 0) + Vector3.right * (leftXForPin + 0.2f);
		Vector3 p2 = Vector3.up * (topYForPin - y * 1) + Vector3.right * (leftXForPin + 0.2f);
		Vector3 p3 = Vector3.up * (topYForPin - y * 2) + Vector3.right * (leftXForPin + 0.2f);
		Vector3 p4 = Vector3.up * (topYForPin - y * 3) + Vector3.right * (leftXForPin + 0.2f);

		// The full pin width minus both 0.2 insets. Example: bounds -2 and 2 give 3.6.
		float pathLength = rightXForPin - leftXForPin - 0.4f;

		// The times rise by 0.2 per row, so the pins move out of step even though they share a
		// start x and direction.
		PlacePin(p1, new MoveDescription(MoveType.Left, 1.2f, pathLength));
		PlacePin(p2, new MoveDescription(MoveType.Left, 1.4f, pathLength));
		PlacePin(p3, new MoveDescription(MoveType.Left, 1.6f, pathLength));
		PlacePin(p4, new MoveDescription(MoveType.Left, 1.8f, pathLength));

		// The collectable goes one unit left of centre at the bottom of the pin area, in about 30%
		// of rounds.
		Vector3 posCollect = Vector3.up * bottomYForPin - Vector3.right;
		if(Random.value < 0.3f){
			PlaceCollectable(posCollect);
		}
		PlaceBall();
	}
	private void Level_FiveMovableContrDirectionHard(){
		// There are five rows across the height plus 0.5. Example: top 4, bottom 0 gives a step of
		// 0.9, so rows at 4, 3.1, 2.2, 1.3 and 0.4.
		float y = (topYForPin - bottomYForPin + 0.5f) / 5f;
		// Start x alternates between the left and right insets, and each pin's direction matches
		// its side.
		Vector3 p1 = Vector3.up * (topYForPin - y * 0) + Vector3.right * (leftXForPin + 0.2f);
		Vector3 p2 = Vector3.up * (topYForPin - y * 1) + Vector3.right * (rightXForPin - 0.2f);
		Vector3 p3 = Vector3.up * (topYForPin - y * 2) + Vector3.right * (leftXForPin + 0.2f);
		Vector3 p4 = Vector3.up * (topYForPin - y * 3) + Vector3.right * (rightXForPin - 0.2f);
		Vector3 p5 = Vector3.up * (topYForPin - y * 4) + Vector3.right * (leftXForPin + 0.2f);

		float pathLength = rightXForPin - leftXForPin - 0.4f;

		PlacePin(p1, new MoveDescription(MoveType.Left, 1.5f, pathLength));
		PlacePin(p2, new MoveDescription(MoveType.Right, 1.5f, pathLength));
		PlacePin(p3, new MoveDescription(MoveType.Left, 1.5f, pathLength));
		PlacePin(p4, new MoveDescription(MoveType.Right, 1.5f, pathLength));
		PlacePin(p5, new MoveDescription(MoveType.Left, 1.5f, pathLength));
		PlaceBall();
	}

	private void Level_HeapHard(){
		// This gives 5, 6 or 7 pins. z is not dropped here because PlacePin zeroes it.
		int count = Random.Range(5, 8);
		for(int i = 0; i < count; i++){
			// The scatter radius is 1.5 around (0,2.7), wider than in the other heap levels.
			PlacePin(Random.insideUnitSphere * 1.5f + Vector3.up * 2.7f);
		}
		PlaceBall();
	}
	private void Level_TwoMovableDiagonalPinsRandomBall(){
		Vector3 up = Vector3.right * Random.Range(leftXForPin / 4f, leftXForPin / 2f) + Vector3.up * Random.Range(3f, 3.7f);
		Vector3 down = new Vector3(-up.x, bottomYForPin + (topYForPin - up.y), up.z);
		// Faster moves, with time 0.8, than the other diagonal movers.
		PlacePin(up, new MoveDescription(MoveType.Left, 0.8f, 2f));
		PlacePin(down, new MoveDescription(MoveType.Right, 0.8f, 2f));
		PlaceBall("left or right");
	}
	private void Level_TwoMovableDiagonalSingleCenterRandomBall(){
		Vector3 up = Vector3.right * Random.Range(leftXForPin / 8f, leftXForPin / 1.5f) + Vector3.up * Random.Range(3f, 3.7f);
		Vector3 down = new Vector3(-up.x, bottomYForPin + (topYForPin - up.y), up.z);
		// down.y is bottom + top - up.y, so this average is always the middle of the pin area's
		// height whatever up.y was. Example: bottom 0, top 4 gives a centre pin at y 2.
		Vector3 center = Vector3.up * (up.y + down.y) / 2f;
		PlacePin(up, new MoveDescription(MoveType.Left, 1f, 2));
		PlacePin(down, new MoveDescription(MoveType.Right, 1f, 2));
		PlacePin(center);
		PlaceBall();
	}
	private void Level_BorderAndTopPins(){
		// An x position 0.2 inside the left or right edge.
		float borderX = Random.value < 0.5f ? leftXForPin + 0.2f : rightXForPin - 0.2f;
		// The border pin sits within 0.1 above the bottom of the pin area.
		Vector3 border = Vector3.up * Random.Range(bottomYForPin, bottomYForPin + 0.1f) + Vector3.right * borderX;
		// The second pin is at x 0 and at least 1.7 above the bottom.
		Vector3 up = Vector3.up * Random.Range(bottomYForPin + 1.7f, topYForPin);
		PlacePin(border);
		PlacePin(up);
		PlaceBall();
	}
	//**** Utilities

	//place new pin or kick them
	public void PlacePin(Vector3 position, MoveDescription move = new MoveDescription()){
		// Pins are forced onto z 0, so callers need not strip z themselves.
		position = new Vector3(position.x, position.y, 0);
		GameObject pin = pinsPool.GetFromPool();
		// The pin is recorded before any setup, so ClearField and the queries see it even if a
		// later step throws.
		pinsInCurrentTurn.Add(pin);

		pin.transform.position = position;

		// The collider is switched on for every placement, whatever state the pooled object came
		// back in.
		pin.GetComponent<Collider2D>().enabled = true;

		pin.SetActive(true);

		// move is forwarded as given. With no argument it is the default, with type None and
		// zeros.
		pin.GetComponent<PinController>().Appear(move);
	}

	private void PlaceBall(string leftOrRight = "random"){
		// The anchor is reset to (0,-3) before each offset is added, so repeated calls never
		// stack.
		beginPositionAnchor.position = Vector3.up * (-3); 
		// "left" adds +x and "right" subtracts it. Example: "left" gives x between 0.9 and 1.5.
		if(leftOrRight == "left"){
			beginPositionAnchor.position += Vector3.right *(beginBallPositionDiffX + Random.Range(-0.3f, 0.3f));
		}
		else if(leftOrRight == "right"){
			beginPositionAnchor.position -= Vector3.right *(beginBallPositionDiffX + Random.Range(-0.3f, 0.3f));
		}
		else if(leftOrRight == "left or right"){
			// This recurses with one concrete side. The recursive call resets the anchor itself.
			if(Random.value < 0.5f){
				PlaceBall("left");
			}
			else{
				PlaceBall("right");
			}
		}
		else{
			// Any other string, including the default, lands here. The sign is 1 or -1 for about a
			// third of calls each, and otherwise stays 0, which keeps the ball at x 0.
			int sign = 0;
			float val = Random.value;
			if(val < 0.33f){
				sign = 1;
			}
			else if(val < 0.66f){
				sign = -1;
			}
			beginPositionAnchor.position += sign *Vector3.right *(beginBallPositionDiffX + Random.Range(-0.3f, 0.3f));
		}

	}

	public void PlaceCollectable(Vector3 position){
		// Collectables go on z -1, unlike pins, which sit on z 0.
		position.z = -1;
		GameObject collectable = collectablesPool.GetFromPool();
		collectablesOnField.Add(collectable);
		collectable.transform.position = position;
		collectable.SetActive(true);
		collectable.GetComponent<CollectableController>().Appear();
	}
	public void PlaceAndTakeCollectable(Vector3 position, int howMany = 1){
		position.z = -1;
		GameObject collectable = collectablesPool.GetFromPool();
		collectablesOnField.Add(collectable);
		collectable.transform.position = position;
		collectable.SetActive(true);
		collectable.GetComponent<CollectableController>().Appear();

		// The collectable is shown first and marked taken 0.1 seconds later with the given count.
		LeanTween.delayedCall(0.1f, () =>{
			collectable.GetComponent<CollectableController>().Taken(howMany);
		});
	}
	public void PlacePathPanel(Vector3 beginPos, Vector3 endPos){

		Debug.Log("Path Panel at " + beginPos + " " + endPos);

		GameObject panel = pathPanelsPool.GetFromPool();

		pathPanelsOnField.Add(panel);

		panel.SetActive(true);
		// The panel is reparented under the pool object each time it is placed.
		panel.transform.parent = pathPanelsPool.transform;


		panel.GetComponent<PathPanel>().Appear(beginPos, endPos);
	}
	public void ClearField(){
		//return all pins to pool and clear list
		foreach(GameObject pin in pinsInCurrentTurn){
			// Pins are reset and handed back to the pool at once, with no animation.
			pin.GetComponent<PinController>().Reset();
			pinsPool.ReturnToPool(pin);
		}
		pinsInCurrentTurn.Clear();
		//clear all collectable
		foreach(GameObject collectable in collectablesOnField){
			// Taken collectables are skipped. Either way, collectables are dropped from the list
			// here and not returned to the pool by this method.
			if(!collectable.GetComponent<CollectableController>().isTaken){
				collectable.GetComponent<CollectableController>().Disappear();

			}
		}
		collectablesOnField.Clear();

		//clear path panels
		foreach(GameObject panel in pathPanelsOnField){
			// Each panel goes back to the pool only when its Disappear callback runs, which may be
			// after the list is cleared. The foreach variable is fresh on each pass, so each
			// callback returns its own panel.
			panel.GetComponent<PathPanel>().Disappear(()=>{
				pathPanelsPool.ReturnToPool(panel);
			});
		}
		pathPanelsOnField.Clear();
		Debug.Log("clear");
	}
	//when ball hit bottom:
	public void DisappearPins(){
		foreach(GameObject pin in pinsInCurrentTurn){
			// The argument is true for pins already outside the field. The bounds are strict, so a
			// pin exactly on an edge counts as outside.
			pin.GetComponent<PinController>().Disappear(!IsOnField(pin.transform.position, Vector3.zero));
		}
	}
	public bool MovingPinsOnFieldAfterHit(){
		foreach(GameObject pin in pinsInCurrentTurn){
			// Every pin inside the field is checked; the first one found moving decides the answer.
			if(IsOnField(pin.transform.position, Vector3.zero)){
				Vector2 v = pin.GetComponent<Rigidbody2D>().velocity;
				// Any nonzero speed counts, however small.
				if(v.magnitude > 0) return true;
			}
		}
		return false;
	}
	public bool PinsOnField(){
		foreach(GameObject pin in pinsInCurrentTurn){
			// Unlike PinsOnFieldCount, this ignores pins that are recorded but have been knocked
			// out of bounds.
			if(IsOnField(pin.transform.position, Vector3.zero)){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// delta widens the field on each side, and the bounds are exclusive. Example: field x from
	/// -2.5 to 2.5 with delta.x 0.5 accepts -3 &lt; x &lt; 3.
	/// </summary>
	public bool IsOnField(Vector3 pos, Vector3 delta){
		return pos.x > fieldBottomLeft.x - delta.x && pos.x < fieldTopRight.x + delta.x && 
			pos.y > fieldBottomLeft.y - delta.y && pos.y < fieldTopRight.y + delta.y;
	}
	/// <summary>
	/// diff works the other way, shrinking the visible rectangle inward, so a positive diff demands
	/// a margin from the screen edge.
	/// </summary>
	public bool IsOnScreen(Vector3 pos, Vector3 diff){
		return pos.x > stageBottomLeft.x + diff.x && pos.x < stageTopRight.x - diff.x && 
			pos.y > stageBottomLeft.y + diff.y  && pos.y < stageTopRight.y - diff.y;
	}

	public void Reset(){
		ClearField();
		// This puts the ball start back at the same (0,-3) base that PlaceBall begins from.
		beginPositionAnchor.position = Vector3.up * (-3); 
	}


	//pins utilities
	public float PinDistanceToBorderX(GameObject pin){
		// This is the smaller gap to either side of the pin area, and it goes negative once a pin
		// is past a bound. Example: bounds -2 and 2 with a pin at 1.5 give min(3.5, 0.5) = 0.5.
		return Mathf.Min(pin.transform.position.x - leftXForPin, rightXForPin - pin.transform.position.x);
	}
	public float PinDistanceToLeftBorderX(GameObject pin){
		// This is positive while the pin is right of the left bound.
		return pin.transform.position.x - leftXForPin;
	}
	public float PinDistanceToRightBorderX(GameObject pin){
		// This is positive while the pin is left of the right bound.
		return rightXForPin - pin.transform.position.x;
	}
}
