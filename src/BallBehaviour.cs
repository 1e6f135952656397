/*
 * Moves the ball at a speed that grows with hits and turns its path 45 degrees when a paddle sets
 * a shoot flag. After a miss it fades the ball out by distance from the origin, then relaunches it
 * from the centre toward the winner's side. Its collisions count hits and, in solo mode, points.
 */
using UnityEngine;

public class BallBehaviour : MonoBehaviour {
	public bool collideActive = true;
	public int hitCount;

	public bool shootLeft;
	public bool shootRight;

	public int nextLayer;
	public int winner;

	public Transform hitzone;

	public float startSpeed = 2f;
	public float currentSpeed = 2f;
	public int hitsToSpeed = 5;
	public float maxDist = 2f;

	/// <summary>
	/// Launches straight down; from then on Update holds the speed at currentSpeed.
	/// </summary>
	void Start () {
		rigidbody2D.velocity = new Vector2(0f, -startSpeed);
	}

	void Update () {
		// Set rotation to the identity
		transform.rotation = Quaternion.Euler(Vector3.zero);

		if(shootLeft){
			// Adding the velocity turned a quarter turn clockwise bends the path 45 degrees and
			// scales it by √2, e.g. (0,-2) becomes (-2,-2); the next Update scales it back to
			// currentSpeed. Layer 9 takes the ball out of the overlap mask of a paddle on any
			// other layer.
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.y, -rigidbody2D.velocity.x) + rigidbody2D.velocity;
			gameObject.layer = 9;
			shootLeft = false;
		}
		else if(shootRight){
			// Same as above with the counter-clockwise quarter turn, so the path bends 45 degrees
			// the other way.
			rigidbody2D.velocity = new Vector2(-rigidbody2D.velocity.y, rigidbody2D.velocity.x) + rigidbody2D.velocity;
			gameObject.layer = 9;
			shootRight = false;
		}
		else{
			// Make sure the magnitude matches the current speed
			Vector2 direction;
			if(rigidbody2D.velocity.magnitude != currentSpeed){
				if(rigidbody2D.velocity.magnitude == 0){ // Stupid empty velocity
					// With no velocity, the ball is aimed at the origin by negating its position.
					direction = Vector2.zero + Vector2.Scale(transform.position, new Vector2 (-1, -1));
					direction.Normalize();
				}else{ // Just use the velocity
					direction = rigidbody2D.velocity.normalized;
				}

				rigidbody2D.velocity = Vector2.Scale(direction, new Vector2(currentSpeed, currentSpeed)); // Adjust the real thing
			}
		}

		if(!collideActive){
			// fade is 0 at 4.5 units from the origin; with maxDist 2 it reaches 2 at about 5.83
			// units, where the reset below runs.
			float fade = ((Vector2.Distance(transform.position, Vector2.zero)-4.5f)*3)/maxDist;
			if(fade < maxDist){
				gameObject.renderer.material.color = new Color(1f-fade,1f-fade,1f-fade);
			}
			else{
				shootLeft = false;
				shootRight = false;
				collideActive = true;
				transform.position = Vector2.zero;
				nextLayer = 8+winner;
				// winner 0 gives nextLayer 8 and velocity (0,-startSpeed); winner 2 gives
				// nextLayer 10 and launches upward.
				rigidbody2D.velocity = new Vector2(0,(winner-1)*startSpeed);
				gameObject.renderer.material.color = Color.white;
				hitCount = 0;
			}
		}

		// Update the speed
		currentSpeed = startSpeed + Mathf.Floor(hitCount/hitsToSpeed);
	}

	/// <summary>
	/// hitCount feeds currentSpeed at the end of Update: with startSpeed 2 and hitsToSpeed 5,
	/// integer division makes 12 hits give speed 4.
	/// </summary>
	void OnCollisionEnter2D(Collision2D col){
		hitCount++;
		if(ScoreManager.mode.Equals(gameMode.One))
			ScoreManager.scores[1]++;
	}

}
