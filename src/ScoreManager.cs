/*
 * Runs the menus and the match. On the title page, paddle 0's angle chooses the highlighted button
 * and releasing Accept acts on it. During play, Update copies the scores into the displays and
 * detects a two-player win at 11 or a solo miss. It then flickers the winning side and returns to
 * a redo menu through EndGame. Its static fields are the state that the ball, paddles, buttons and
 * counters read and write. The ball leaving this object's trigger ends each rally.
 */
using UnityEngine;
using System.Collections.Generic;

public enum buttons{
	One,
	Two,
	Solo,
	AI,
	Redo,
	Back,
	Quit,
	None
}

public enum gameMode{
	One,
	Two
}

public enum menus {
	Main,
	One,
	Redo
}

public class ScoreManager : MonoBehaviour {
	/// <summary>
	/// Index 0 is player one; index 1 is player two or, in solo mode, the current run. Awake adds
	/// both entries.
	/// </summary>
	public static List<int> scores = new List<int>();
	public static bool soloMiss = false;

	public float winLength = 8f;
	public float flickerSpeed = .8f;

	public static int highScore = 0;

	public Transform p1;
	public Transform p2;
	public Transform ballObj;
	public BallBehaviour ball;

	public List<PaddleControl> Controls = new List<PaddleControl>();

	public Transform scorePrefab;
	public List<Transform> scoreDisplays = new List<Transform>();

	public static Sprite[] numberList;
	public Sprite[] optionsMain;
	public Sprite[] optionsSec;

	public float startTime;
	public bool flicker;

	public bool titlePage = true;
	public Transform title;

	public static buttons activeButton;
	public static buttons prevButton;

	public static menus currentMenu;

	public static gameMode mode;

	public AudioClip hit1;
	public AudioClip hit2;
	public AudioClip win;
	public AudioClip lose;
	public AudioClip back;

	/// <summary>
	/// Set after a click so that the next frame's selection check stays silent once, covering the
	/// reselection that follows a menu change; that check then clears it.
	/// </summary>
	public bool justClicked;

	public bool isQuitting;

	public Transform Cover;

	public List<GameObject> buttonList = new List<GameObject>();
	/// <summary>
	/// Slots by index: 0 left, 1 right, 2 bottom, 3 top centre; entry i of startingButtons and
	/// soloButtons belongs in slot i.
	/// </summary>
	public List<Vector2> buttonPositions = new List<Vector2>();

	public List<buttons> startingButtons = new List<buttons>();
	public List<buttons> soloButtons = new List<buttons>();

	public float vS = 5f;

	void Awake() {
		buttonPositions.Add(new Vector2(-1.27f,  1.5f));
		buttonPositions.Add(new Vector2( 1.27f,  1.5f));
		buttonPositions.Add(new Vector2(     0, -1.75f));
		buttonPositions.Add(new Vector2(     0,  1.5f));

		startingButtons.Add(buttons.One);
		startingButtons.Add(buttons.Two);
		startingButtons.Add(buttons.Quit);
		startingButtons.Add(buttons.Redo);

		soloButtons.Add(buttons.Solo);
		soloButtons.Add(buttons.AI);
		soloButtons.Add(buttons.Back);

		numberList = Resources.LoadAll<Sprite>("numbers");
		optionsMain = Resources.LoadAll<Sprite>("options");
		optionsSec = Resources.LoadAll<Sprite>("options2");

		Controls.Add(p1.GetComponent<PaddleControl>());
		Controls.Add(p2.GetComponent<PaddleControl>());

		ball = ballObj.GetComponent<BallBehaviour>();

		for(int i = 0; i < 2; i++){
			scores.Add(0);
			scoreDisplays.Add((Transform)Instantiate(scorePrefab, new Vector3(0, 3.5f*i - 1.75f, 0), Quaternion.Euler(Vector3.zero)));
			scoreDisplays[i].gameObject.SetActive(false);
		}

		// Builds the four button objects; SetMainButtons, SetSoloButtons, Start and EndGame give
		// them sprites and functions.
		for(int i = 0; i < 4; i++){
			GameObject buttonObj = new GameObject();
			buttonObj.AddComponent<ColorButton>();
			buttonObj.AddComponent<SpriteRenderer>();
			buttonObj.GetComponent<SpriteRenderer>().sortingLayerName = "Track";
			buttonObj.transform.position = buttonPositions[i];
			buttonList.Add(buttonObj);
		}

		// Hide redo button at start
		buttonList[3].SetActive(false);
	}

	void Start () {
		// Starts with one paddle and no ball; slot 3 is set up here as Redo but stays hidden until
		// EndGame.
		DisableP2();
		ball.gameObject.SetActive(false);
		SetMainButtons();
		buttonList[3].GetComponent<SpriteRenderer>().sprite = optionsSec[3];
		buttonList[3].GetComponent<ColorButton>().buttonFunction = startingButtons[3];
	}

	void Update () {
		if(isQuitting){
			Cover.gameObject.SetActive(true);
			Color coverColor = Cover.gameObject.renderer.material.color;
			// Alpha reaches 1 about 0.33 seconds after Quit, before QuitGame runs at 0.6 seconds.
			coverColor.a = (Time.time - startTime) * 3f;
			Cover.gameObject.renderer.material.color = coverColor;
		}

		// Recorded before reselecting, so a change in selection can be heard below.
		prevButton = activeButton;
		Debug.Log(activeButton);

		// Waiting for game-selection
		if(titlePage){
			// Check which option is currently active
			if(!currentMenu.Equals(menus.Redo)){
				// The bar hangs below the pivot, so 90 to 180 degrees puts it upper right and 180
				// to 270 upper left, matching slots 1 and 0.
				if(Controls[0].anglePos >= 90 && Controls[0].anglePos <= 90*2){ // Right
					if(currentMenu.Equals(menus.Main))
						activeButton = buttons.Two;
					if(currentMenu.Equals(menus.One))
						activeButton = buttons.AI;
				}else if(Controls[0].anglePos >= 90*2 && Controls[0].anglePos < 90*3){ // Left
					if(currentMenu.Equals(menus.Main))
						activeButton = buttons.One;
					if(currentMenu.Equals(menus.One))
						activeButton = buttons.Solo;
				}
			}else{
				// In the redo menu the whole upper half selects the top Redo slot.
				if(Controls[0].anglePos >= 90 && Controls[0].anglePos <= 90*3){
					activeButton = buttons.Redo;
				}
			}

			// Check for back button
			if((Controls[0].anglePos > 0 && Controls[0].anglePos < 90) || (Controls[0].anglePos > 270 && Controls[0].anglePos < 360)){
				if(currentMenu.Equals(menus.Main))
					activeButton = buttons.None;
				else
					activeButton = buttons.Back;
			}

			// Make sound if selection changes
			if(!prevButton.Equals(activeButton) && !justClicked)
				audio.PlayOneShot(hit1, vS);
			else
				justClicked = false;

			// Check for click
			if(Input.GetButtonUp("Accept")){
				// Acts on release of Accept; Back and Quit play the lose clip, and any other
				// selection, None included, plays hit2.
				if(activeButton.Equals(buttons.Back))
					audio.PlayOneShot(lose, vS);
				else if(activeButton.Equals(buttons.Quit))
					audio.PlayOneShot(lose, vS);
				else
					audio.PlayOneShot(hit2, vS);

				Debug.Log("Accepted");
				switch(activeButton){
				case buttons.One:
					SetSoloButtons();
					currentMenu = menus.One;
					break;
				case buttons.Solo:
					if(p2.gameObject.activeInHierarchy)
						DisableP2();
					mode = gameMode.One;
					ball.winner = 0;

					scoreDisplays[0].gameObject.SetActive(true);
					scoreDisplays[1].gameObject.SetActive(true);
					ball.gameObject.SetActive(true);
					// At (-20,-20) with collisions off, the ball is about 28.3 units out, so with
					// maxDist 2 its fade is about 35.7. It therefore respawns at once at the
					// centre, moving down for winner 0.
					ball.collideActive = false;
					ball.transform.position = new Vector3(-20, -20, 0);

					Controls[0].activeTurn = false;
					// Paddle 0 waits at the bottom and paddle 2 is turned to the top.
					Controls[0].Reset(0);
					Controls[1].Reset(180);

					titlePage = false;
					break;
				case buttons.Two:
				case buttons.AI:
				case buttons.Redo:
					// Two and AI always rebuild paddle 2 and clear the scores. Redo does so only
					// while paddle 2's object is still active, and it keeps the last mode and AI
					// flag.
					if(!activeButton.Equals(buttons.Redo) || p2.gameObject.activeInHierarchy){
						p2.gameObject.SetActive(true);
						p2.FindChild("Bar").GetComponent<SpriteRenderer>().enabled = true;
						p2.FindChild("Track").GetComponent<SpriteRenderer>().enabled = true;

						scores[0] = 0;
						scores[1] = 0;
						Controls[1].startTime = 0;
						Controls[1].isEnabled = true;
						Controls[1].activeTurn = true;
						Controls[1].Reset(180);
					}

					if(!activeButton.Equals(buttons.Redo)){
						mode = gameMode.Two;
						Controls[1].AI = activeButton.Equals(buttons.AI); // Set which controls will be AI
					}

					scoreDisplays[0].gameObject.SetActive(true);
					scoreDisplays[1].gameObject.SetActive(true);
					ball.gameObject.SetActive(true);

					ball.winner = 0;
					ball.collideActive = false;
					ball.transform.position = new Vector3(-20, -20, 0);

					Controls[1].activeTurn = true;
					Controls[0].activeTurn = false;
					Controls[0].Reset(0);

					titlePage = false;
					break;
				case buttons.Back:
					// Back returns to the main menu from the solo menu or the redo menu, hiding
					// Redo and restoring slots 0 and 1.
					if(buttonList[3].activeInHierarchy)
						buttonList[3].SetActive(false);
					buttonList[0].SetActive(true);
					buttonList[1].SetActive(true);
					if(p2.gameObject.activeInHierarchy)
						DisableP2();
					SetMainButtons();
					title.gameObject.SetActive(true);
					currentMenu = menus.Main;
					break;
				case buttons.Quit:
					isQuitting = true;
                    Controls[0].canMove = false;
					startTime = Time.time;
					// Freezes paddle 0 and starts the cover fade timed from startTime; the
					// application quits 0.6 seconds later.
					Invoke("QuitGame", .6f);
					break;
				}

				justClicked = true;
			}
		}

		// Game Play
		else {
			// In solo mode the left display shows the high score and the right one shows the
			// current run.
			if(mode.Equals(gameMode.One))
				scores[0] = highScore;
			
			title.gameObject.SetActive(false);
			for(int i = 0; i < buttonList.Count; i++)
				buttonList[i].gameObject.SetActive(false);

			scoreDisplays[0].GetComponent<ScoreCounter>().score = scores[0];
			scoreDisplays[1].GetComponent<ScoreCounter>().score = scores[1];

			// Dim scores of inactive players
			if (Controls[0].activeTurn)
				scoreDisplays[0].GetComponent<ScoreCounter>().numColor = new Color(.8f, .8f, .8f);
			else
				scoreDisplays[0].GetComponent<ScoreCounter>().numColor = new Color(.4f, .4f, .4f);
			if (Controls[1].activeTurn)
				scoreDisplays[1].GetComponent<ScoreCounter>().numColor = new Color(.8f, .8f, .8f);
			else
				scoreDisplays[1].GetComponent<ScoreCounter>().numColor = new Color(.4f, .4f, .4f);

			// Check for victory
			if((scores[0] >= 11 || scores[1] >= 11) && mode.Equals(gameMode.Two)){
				if(ball.collideActive)
					ball.currentSpeed = 0;
				
				if(startTime == 0){
					startTime = Time.time;
					winLength = 8;
					Controls[0].canMove = false;
					Controls[1].canMove = false;
					// Freezes both paddles and flickers every flickerSpeed seconds after a
					// one-second delay; EndGame runs 8 seconds after startTime.
					InvokeRepeating("DoFlicker", 1, flickerSpeed);
				}else if(Time.time - startTime >= winLength)
					EndGame();
			}
			else if(soloMiss && mode.Equals(gameMode.One)){ // Solo mode loss
				if(ball.collideActive)
					ball.currentSpeed = 0;

				if(startTime == 0){
					startTime = Time.time;
					Controls[0].canMove = false;
					Controls[1].canMove = false;

					// A new best is stored and flickered for 4 seconds; otherwise the menu returns
					// after 1 second.
					if(scores[1] > highScore){
						winLength = 4;
						highScore = scores[1];
						InvokeRepeating("DoFlicker", 1, flickerSpeed);
					}else{
						winLength = 1;
					}
				}else if(Time.time - startTime >= winLength){
					// Cleared before EndGame so that the next solo game does not end at once.
					soloMiss = false;
					EndGame();
				}
			}
		}

	}

	/// <summary>
	/// isEnabled false makes PaddleControl deactivate paddle 2 once its transition time has passed;
	/// the sprites vanish now.
	/// </summary>
	void DisableP2(){
		Controls[1].activeTurn = true;
		Controls[1].isEnabled = false;
		p2.FindChild("Bar").GetComponent<SpriteRenderer>().enabled = false;
		p2.FindChild("Track").GetComponent<SpriteRenderer>().enabled = false;
	}

	void SetMainButtons(){
		for(int i = 0; i < 3; i++){
			buttonList[i].GetComponent<SpriteRenderer>().sprite = optionsMain[i];
			buttonList[i].GetComponent<ColorButton>().buttonFunction = startingButtons[i];
		}
		activeButton = buttons.None;
		// Slot 2 is hidden on the main menu, so only One and Two show.
		buttonList[2].SetActive(false);
	}

	void SetSoloButtons(){
		for(int i = 0; i < 3; i++){
			buttonList[i].GetComponent<SpriteRenderer>().sprite = optionsSec[i];
			buttonList[i].GetComponent<ColorButton>().buttonFunction = soloButtons[i];
		}
		buttonList[2].SetActive(true);
	}

	void DoFlicker(){
		flicker = !flicker;
		for(int i = 0; i < Controls.Count; i++)
			if((scores[i] >= 11 && mode.Equals(gameMode.Two)) || (mode.Equals(gameMode.One) && i == 0)){
				if(flicker){
					Controls[i].gameObject.SetActive(true);
					scoreDisplays[i].gameObject.SetActive(true);
					audio.PlayOneShot(win, vS);
				}else{
					Controls[i].gameObject.SetActive(false);
					scoreDisplays[i].gameObject.SetActive(false);
				}
			}
	}

	void EndGame(){
		// Stops DoFlicker, which may have left a paddle or display hidden; the loop below shows
		// both again.
		CancelInvoke();
		for(int i = 0; i < 2; i++){
			Controls[i].gameObject.SetActive(true);
			Controls[i].startTime = 0;
			Controls[i].canMove = true;
			// Solo mode keeps scores[0], which only mirrors the high score.
			if(mode.Equals(gameMode.Two) || i == 1)
				scores[i] = 0;

			scoreDisplays[i].gameObject.SetActive(false);
		}

		Controls[0].activeTurn = true;
		Controls[1].activeTurn = false;
		// Turning paddle 0 to 180 puts it in the upper half, where the redo menu selects Redo.
		Controls[0].Reset(180);

		startTime = 0;
		currentMenu = menus.Redo;
		titlePage = true;
		ball.gameObject.SetActive(false);
		buttonList[3].SetActive(true);
		buttonList[2].SetActive(true);
		buttonList[2].GetComponent<SpriteRenderer>().sprite = optionsSec[2];
		buttonList[2].GetComponent<ColorButton>().buttonFunction = buttons.Back;
		activeButton = buttons.Redo;
	}

	void OnTriggerExit2D(Collider2D col){
		// When the ball exits the screen
		audio.PlayOneShot(lose, vS);
		// Any exit plays the lose clip. The side whose turn it was gives up the point: while
		// paddle 0 is active, player two scores and the ball relaunches upward.
		switch(mode){
		case gameMode.Two:
			if(col.collider2D.name.Equals("Ball")){
				if(Controls[0].activeTurn){
					ball.winner = 2;
					scores[1]++;
				}
				else if(Controls[1].activeTurn){
					ball.winner = 0;
					scores[0]++;
				}

				Controls[0].Reset(0); // No move now
				Controls[1].Reset(180);

				// Starts BallBehaviour's fade-out, which relaunches the ball toward the winner.
				ball.collideActive = false;
			}
			break;
		case gameMode.One:
			// In solo mode any exit counts as the miss that Update turns into the end of the run.
			soloMiss = true;
			ball.collideActive = false;
			break;
		}
	}

	void QuitGame(){
		Application.Quit();
	}
}
