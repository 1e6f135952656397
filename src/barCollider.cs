/*
 * Forwards any collision on the bar to its parent paddle's CollideFunction.
 */
using UnityEngine;

public class barCollider : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnCollisionEnter2D(Collision2D col){
		GetComponentInParent<PaddleControl>().CollideFunction();
	}
}
