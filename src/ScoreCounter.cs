/*
 * Shows an integer score with one or two digit sprites from ScoreManager.numberList. A single
 * digit sits at the centre, and two digits sit 0.4 units either side of it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreCounter : MonoBehaviour {
	private List<Transform> digits = new List<Transform>();

	public int score;
	public Color numColor;

	void Start () {
		// Children are kept in hierarchy order; the first one shows a single digit or the tens,
		// the second one the units.
		foreach(Transform child in transform){
			digits.Add(child);
		}
	}

	void Update () {
		if(score < 10){
			if(digits[1].gameObject.activeInHierarchy){
				digits[1].gameObject.SetActive(false);
			}
			digits[0].localPosition = new Vector3(0, 0, 0);
			digits[0].GetComponent<SpriteRenderer>().sprite = ScoreManager.numberList[score];
		} else {
			if(!digits[1].gameObject.activeInHierarchy){
				digits[1].gameObject.SetActive(true);
			}

			digits[0].localPosition = new Vector3(-.4f, 0, 0);
			digits[1].localPosition = new Vector3( .4f, 0, 0);
			// For 23 this picks numberList[2] and numberList[3].
			digits[0].GetComponent<SpriteRenderer>().sprite = ScoreManager.numberList[(int)Mathf.Floor(score/10)];
			digits[1].GetComponent<SpriteRenderer>().sprite = ScoreManager.numberList[score%10];
		}

		foreach(Transform dig in digits)
			if(dig.gameObject.activeInHierarchy)
				dig.gameObject.renderer.material.color = numColor;
	}
}
