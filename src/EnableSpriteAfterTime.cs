/*
 * Shows this object's SpriteRenderer once more than timeToShow seconds of updates have passed,
 * then disables itself so Update stops.
 */
using UnityEngine;

public class EnableSpriteAfterTime : MonoBehaviour {

	public SpriteRenderer sprite;
	public float timeToShow;
	public float timeToShowCounter;

	void Awake () {		
		sprite = gameObject.GetComponent<SpriteRenderer>();
	}

	void Update () {
		if(sprite.enabled) {
			return;
		}

		if (timeToShowCounter > timeToShow) {
			sprite.enabled = true;
			this.enabled = false;
		}
		timeToShowCounter += Time.deltaTime;
	}
}
