/*
 * Keeps this camera object following the player and clamps its centre so the orthographic view
 * stays inside the "/Background" object's bounds. Start works out the limits once and places the
 * camera. Update applies the same clamp every frame.
 */
using UnityEngine;

public class CameraBoundaryHelper : MonoBehaviour {

	float rightBound = 0;
	float leftBound = 0;
	float topBound = 0;
	float bottomBound = 0;

	public bool UseColliderBounds = true;

	Vector3 pos = new Vector3();

	Transform target;

	// Use this for initialization
	void Start ()
    {
        target = GameManager.Inst().Player.transform;

		float camLength = Camera.main.GetComponent<Camera>().orthographicSize;
		// This is half the view's width in world units: half its height times the aspect ratio.
		// For example, size 5 on a 1920x1080 screen gives about 8.89.
		float camWidth = camLength * Screen.width / Screen.height;

		float width = 0;
		float height = 0;

		Vector3 center = Vector3.zero;

		// Collider bounds win when present; otherwise the sprite renderer's bounds are used.
		UseColliderBounds = GameObject.Find("/Background").GetComponent<BoxCollider2D>() != null;

		if(UseColliderBounds)
		{
			var c = GameObject.Find("/Background").GetComponent<BoxCollider2D>();
			center = c.bounds.center;
			width = c.bounds.size.x / 2.0f;
			height = c.bounds.size.y / 2.0f;
		}
		else
		{
			SpriteRenderer sprite = GameObject.Find("/Background").GetComponent<SpriteRenderer>();
			center = sprite.gameObject.transform.position;
			width = sprite.bounds.size.x / 2;
			height = sprite.bounds.size.y / 2;
		}

		// This is how far the centre may move from the background centre. With a half-width of 15,
		// the limit is 15 - 8.89 = 6.11. A background narrower than the view gives 0, which locks
		// that axis to the background centre.
		float availableWidthSpace = Mathf.Max(0, width - camWidth);
		float availableHeigthSpace = Mathf.Max(0, height - camLength);

		leftBound = center.x - availableWidthSpace;
		rightBound = center.x + availableWidthSpace;
		bottomBound = center.y - availableHeigthSpace;
		topBound = center.y + availableHeigthSpace;

		if(target == null)
			return;

		transform.position = new Vector3 (Mathf.Clamp(target.position.x, leftBound, rightBound), Mathf.Clamp(target.position.y, bottomBound, topBound), transform.position.z);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(target == null)
			return;

		transform.position = new Vector3 (Mathf.Clamp(target.position.x, leftBound, rightBound), Mathf.Clamp(target.position.y, bottomBound, topBound), transform.position.z);
	}
}
