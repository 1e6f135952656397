/*
 * Drives one paddle around a circle. Each frame it plays a timed shrink-and-brighten transition
 * after a turn change. It turns the paddle from axis input, from an AI aim at the ball, or by an
 * eased reset. It then tests the areas at the bar's two ends for the ball and sets the ball's
 * shoot flags. Other scripts call Toggle, Reset and CollideFunction to change the turn, the angle
 * and the ball's next layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaddleControl : MonoBehaviour {
	public AudioClip hit;

	public float anglePos = -90; // Position on the circle

	public string moveAxis;
	public float radius;
	public float moveSpeed;

	public Transform bar;
	public Transform track;

	public List<Transform> corners = new List<Transform>();

	public Transform ballObj;
	public BallBehaviour ballRef;

	public int playerLayer; // Player number

	public bool activeTurn;
	public float startTime;
	public float tranTime;

	public bool resetting;
	public float resetTarget;

	public bool canMove = true;
	public bool isEnabled = true;

	public bool AI;
	public float randomBy;
	
	void Start () {
		bar = transform.FindChild("Bar");
		track = transform.FindChild("Track");

		corners.Add(bar.FindChild("LeftF"));
		corners.Add(bar.FindChild("LeftB"));
		corners.Add(bar.FindChild("RightF"));
		corners.Add(bar.FindChild("RightB"));

		ballRef = ballObj.GetComponent<BallBehaviour>();

		// Puts the bar 1.53 units below the pivot, so rotation 0 places it at the bottom of the
		// circle.
		bar.localPosition = new Vector3(0,1.87f-3.4f,0);
	}

	void Update () {
		// Perform the transition in, using a linear function
		if(startTime == 0)
			startTime = Time.time;
		if(Time.time <= startTime + tranTime){
			// ratio runs from 0 to 1 over tranTime; an inactive paddle runs it backward, so an
			// active one ends at radius 3.5 and scale 2.3.
			float ratio = (Time.time - startTime)/tranTime;

			if(!activeTurn)
				ratio = 1f - ratio;

			radius = 4.15f - ratio*.65f;
			transform.localScale = new Vector3(2.7f - ratio*.4f, 2.7f - ratio*.4f, 1f);

			// A disabled paddle reverses the colour ratio again, so it fades toward 0.1 before it
			// deactivates itself below.
			if(!isEnabled)
				ratio = 1f - ratio;

			bar.gameObject.renderer.material.color = new Color(.1f + ratio, .1f + ratio, .1f + ratio);
			track.gameObject.renderer.material.color = new Color(.1f + ratio, .1f + ratio, .1f + ratio);
		}
		else if(!isEnabled){
			gameObject.SetActive(false);
		}

		// Handle user movement
		if (canMove && !resetting) {
			// The sign of playerLayer - 9 sets the input direction: layer 8 gives -1, layer 10
			// gives +1 and layer 9 gives 0.
			anglePos += Input.GetAxis(moveAxis) * -moveSpeed * (playerLayer - 9);
			anglePos = (anglePos % 360);
			// C# % keeps the sign, so -30 stays -30 and is then lifted to 330, which keeps
			// anglePos in [0, 360).
			anglePos += (anglePos < 0)? 360 : 0;
		}

		// Move along a circle's circumference
		if (resetting) { // Move toward the desired angle
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, resetTarget), Time.deltaTime * 12f);
			anglePos = transform.eulerAngles.z;
			// Lerp never lands exactly, so within 0.05 degrees the angle snaps to the target and
			// normal control resumes.
			if (Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.z, resetTarget)) < .05f) {
				resetting = false;
				anglePos = resetTarget;
			}
		} else if(!AI) { // Not resetting and Human-controlled
			transform.rotation = Quaternion.Euler(0, 0, anglePos);
		} else if(canMove){ // Not resetting and AI-controlled
			// Aims at where the ball will be one second ahead; the +90 accounts for the bar
			// hanging below the pivot.
			Vector2 delta = new Vector2(ballObj.position.x, ballObj.position.y) + ballObj.rigidbody2D.velocity;
			float dir = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg + 90 + randomBy;

			float deltaAngle = Mathf.DeltaAngle(transform.eulerAngles.z, dir);
			// Turns only when the error exceeds 1.5 steps, easing one moveSpeed step toward the
			// target, faster when the error is larger.
			if(Mathf.Abs(deltaAngle) > moveSpeed * 1.5f)
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0,0,transform.eulerAngles.z + moveSpeed * Mathf.Sign(deltaAngle)), Time.deltaTime * Mathf.Abs(deltaAngle / 3f));
		}

		// Collision detection for player hits
		if(Physics2D.OverlapArea(corners[0].position, corners[1].position, (1 << playerLayer)) != null && ballRef.collideActive){ // Left
			audio.PlayOneShot(hit, 5f);
			ballRef.shootLeft = true;
		}
		if(Physics2D.OverlapArea(corners[2].position, corners[3].position, (1 << playerLayer)) != null && ballRef.collideActive){ // Right
			audio.PlayOneShot(hit, 5f);
			ballRef.shootRight = true;
		}
	}

	public void CollideFunction(){
		audio.PlayOneShot(hit, 5f);
		// Swaps the ball's next layer between the player layers: 8 gives 10 and 10 gives 8.
		if(ScoreManager.mode.Equals(gameMode.Two))
			ballRef.nextLayer = 18-playerLayer; // Should take the player from 9 to 8 and 8 to 9
	}

	public void Toggle(){
		activeTurn = !activeTurn;

		// Randfunc for AI
		if(AI){
			if(Random.value > .7f){
				// On about 30% of turns the AI's aim gets a uniform offset in [-25, 25] degrees.
				randomBy = -25f + Random.value * 50f;
				Debug.Log("Random'd by " + randomBy);
			}else{
				randomBy = 0;
			}
		}

		startTime = 0;
	}

	public void Reset(float set){
		resetting = true;
		resetTarget = set;
	}
}
