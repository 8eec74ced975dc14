/*
 * Shows the credit pages one at a time. When Space is pressed or totalTime seconds pass on a page,
 * it fades that page out and the next one in. After the last page it fades a full-screen black
 * sprite in over three seconds and then loads the "Intro" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsScreen : MonoBehaviour
{
	public float totalTime;
	private float totalTimeCounter;
	public AudioSource creditsAudioSource;
	public AudioClip clip;

	public CreditsPage[] credPages;

	private int currPageIndex = 0;

	public Camera cam;

	public SpriteRenderer fadeRenderer;
	private bool isFading = false;
	private float fadeCounter = 0;
	private float fadeTime = 3.0f;

	private bool go = true;

	void Start()
	{
		ResizeSpriteToScreen();

		fadeRenderer.enabled = false;

		credPages[currPageIndex].FadeIn();
	}

	void NextStep()
	{
		credPages[currPageIndex].FadeOut();

		// The last page has no next page, so the black overlay fade starts here instead and the
		// index stops moving.
		if(currPageIndex == credPages.Length - 1)
		{
			isFading = true;
			fadeRenderer.enabled = true;
			return;
		}

		credPages[currPageIndex + 1].FadeIn();
		totalTimeCounter = 0;
		currPageIndex++;
	}

	void ResizeSpriteToScreen()
	{
		SpriteRenderer s = fadeRenderer;
		
		if (s == null) {
			return;
		}
		
		s.transform.localScale = new Vector3(1,1,1);
		
		var width = s.sprite.bounds.size.x;
		var height = s.sprite.bounds.size.y;
		
		var worldScreenHeight = cam.orthographicSize * 2.0f;
		var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
		
		// Scales the overlay to cover the camera view. For example, orthographic size 5 on a 16:9
		// screen gives 17.78 by 10 world units, so a 1x1 sprite is scaled by those values.
		s.gameObject.transform.localScale = new Vector3(worldScreenWidth / width,
		                                                worldScreenHeight / height, s.transform.localScale.z);
		s.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, s.gameObject.transform.position.z);
	}

	void Update()
	{
		if(!go)
			return;

		if(isFading)
		{
			fadeRenderer.color = Color.Lerp(new Vector4(0, 0, 0, 0), new Vector4(0, 0, 0, 1), fadeCounter / fadeTime);
			if(fadeCounter >= fadeTime)
			{
				go = false;
				SceneManager.LoadScene("Intro");
			}

			fadeCounter += Time.deltaTime;
			return;
		}
		
		else if( Input.GetKeyDown(KeyCode.Space) )
		{
			NextStep();
			return;
		}

		else if(totalTime <= totalTimeCounter)
		{
			NextStep();
		}

		totalTimeCounter += Time.deltaTime;
	}
}
