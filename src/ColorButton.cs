/*
 * Each frame, lights this button white while it is ScoreManager's active button, otherwise grey.
 */
using UnityEngine;

public class ColorButton : MonoBehaviour {
	public buttons buttonFunction;
	void Update () {
		if(buttonFunction.Equals(ScoreManager.activeButton))
			gameObject.renderer.material.color = Color.white;
		else
			gameObject.renderer.material.color = new Color(.4f, .4f, .4f);
	}
}
