/*
 * Fades one credits sprite's alpha between 0 and 1 over one second and keeps its RGB. FadeIn and
 * FadeOut set the endpoints and restart the timer, and Update moves the blend on each frame.
 */
using UnityEngine;

public class CreditsPage : MonoBehaviour
{
	public SpriteRenderer sprite;

	private Vector4 startColor = new Vector4();
	private Vector4 endColor = new Vector4();

	private float fadeCounter = 0;
	private bool isFading = false;
	private float fadeTime = 1.0f;

	void Awake()
	{
		sprite = GetComponent<SpriteRenderer>();
		sprite.enabled = false;
	}

	public void FadeIn()
	{
		isFading = true;
		fadeCounter = 0;

		startColor = new Vector4(sprite.color.r, sprite.color.g, sprite.color.b, 0);
		endColor = new Vector4(sprite.color.r, sprite.color.g, sprite.color.b, 1);
		sprite.color = startColor;

		sprite.enabled = true;
	}

	public void FadeOut()
	{
		isFading = true;
		fadeCounter = 0;
		
		startColor = new Vector4(sprite.color.r, sprite.color.g, sprite.color.b, 1);
		endColor = new Vector4(sprite.color.r, sprite.color.g, sprite.color.b, 0);
		sprite.color = startColor;
		
		sprite.enabled = true;
	}

	void Update()
	{
		if(!isFading)
			return;

		// The check comes after the lerp, so the frame that stops the fade has already applied a
		// ratio of at least 1. Color.Lerp clamps that ratio, which gives exactly endColor.
		sprite.color = Color.Lerp(startColor, endColor, fadeCounter / fadeTime);

		if(fadeCounter >= fadeTime)
		{
			isFading = false;
			fadeCounter = 0;
		}

		fadeCounter += Time.deltaTime;
	}
}
