/*
 * Fades a full-screen sprite from one color to another over a given time and then invokes a
 * callback. Fade sets the state, and Update each frame refits the sprite to the main camera's view
 * and lerps its color until time runs out.
 */
using UnityEngine;

public class FadeCamera : MonoBehaviour {

	bool isFading;
	float totalTime;
	float timeCounter;
	public SpriteRenderer sprite;
	Color startColor = Color.white;
	Color endColor = Color.black;
	FadeEndHandler handler;

	void ResizeSpriteToScreen()
	{
		if (sprite == null) return;
		
		sprite.gameObject.transform.localScale = new Vector3(1,1,1);
		
		var width = sprite.sprite.bounds.size.x;
		var height = sprite.sprite.bounds.size.y;
		
		var worldScreenHeight = Camera.main.orthographicSize * 2f;
		// For an orthographic size of 5 on a 1920x1080 screen: height 10, width 10 / 1080 * 1920 ≈
		// 17.8 world units.
		var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
		
		sprite.gameObject.transform.localScale = new Vector3(worldScreenWidth / width, worldScreenHeight / height , sprite.gameObject.transform.localScale.z);
		sprite.gameObject.transform.position = new Vector3(  Camera.main.transform.position.x ,  Camera.main.transform.position.y , sprite.gameObject.transform.position.z);
	}

	public void Fade(float time, Color startColor, Color endColor, FadeEndHandler handler) {
		this.isFading = true;
		this.totalTime = time;
		this.timeCounter = 0.0f;

		this.startColor = startColor;
		this.endColor = endColor;
		this.handler = handler;
		sprite.color = startColor;

		ResizeSpriteToScreen();
	}

	void Update () {
		if(!isFading) {
			return;
		}

		ResizeSpriteToScreen();

		// State is cleared before the handler runs, so the handler can start another Fade.
		if (timeCounter >= totalTime) {
			sprite.color = endColor;
			timeCounter = 0.0f;
			isFading = false;
			handler();
			return;
		}

		sprite.color = Vector4.Lerp(startColor,endColor,timeCounter/totalTime);
		timeCounter += Time.deltaTime;
	}
}
