/*
 * When anything enters this trigger after the first 0.3 seconds, the ball takes its pending
 * nextLayer and, in two-player mode, both paddles swap turns.
 */
using UnityEngine;

public class BallToggle : MonoBehaviour {
	public BallBehaviour ballRef;
	public Transform ballObj;
	public Transform P1Paddle;
	public Transform P2Paddle;

	void Start () {
		ballRef = ballObj.GetComponent<BallBehaviour>();
	}

	void Update () {

	}

	void OnTriggerEnter2D(Collider2D col){
		if(Time.time > .3f){
			ballRef.gameObject.layer = ballRef.nextLayer;
			if(ScoreManager.mode.Equals(gameMode.Two)){
				P1Paddle.GetComponent<PaddleControl>().Toggle();
				P2Paddle.GetComponent<PaddleControl>().Toggle();
			}
		}
	}
}
