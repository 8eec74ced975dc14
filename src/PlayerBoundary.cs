/*
 * Keeps the player inside the area of the root object named Background by clamping its position.
 * Start works out the limits once. It uses the area's BoxCollider2D bounds if there is one,
 * otherwise its sprite bounds, and shrinks each side by half the player sprite's size. FixedUpdate
 * moves the player only when it is outside those limits.
 */
using UnityEngine;

public class PlayerBoundary : MonoBehaviour {
	
	public bool UseColliderBounds = true;
	private float xBoundLeft;
	private float xBoundRight;
	private float yBoundDown;
	private float yBoundUp;
	
	private Vector3 pos;
	
	// Use this for initialization
	void Start () {
		
		GameObject areaCollider = GameObject.Find("/Background");
		Vector3 colliderCenterPos = Vector3.zero;
		Bounds playerBounds = this.gameObject.GetComponent<SpriteRenderer>().bounds;
		
		// This overwrites the inspector value, so only whether the collider exists decides which
		// bounds are used.
		UseColliderBounds = areaCollider.GetComponent<BoxCollider2D>() != null;
		
		float colliderHalfWidth = 0;
		float colliderHalfHeight = 0;
		
		if(UseColliderBounds) {
			BoxCollider2D boxCollider = areaCollider.GetComponent<BoxCollider2D>();
			colliderCenterPos = boxCollider.bounds.center;
			colliderHalfWidth = boxCollider.bounds.size.x / 2;
			colliderHalfHeight = boxCollider.bounds.size.y / 2;
		}
		else {
			SpriteRenderer backgroundSprite = areaCollider.GetComponent<SpriteRenderer>();
			colliderCenterPos = backgroundSprite.gameObject.transform.position;
			colliderHalfWidth = backgroundSprite.bounds.size.x / 2;
			colliderHalfHeight = backgroundSprite.bounds.size.y / 2;
		}
		
		// Example: an area centred at x 0 and 20 wide, with a player sprite 2 wide, gives limits
		// of -9 and 9. The sprite's edge then stops at the area's edge.
		xBoundLeft = colliderCenterPos.x - colliderHalfWidth + playerBounds.size.x / 2f;
		xBoundRight = colliderCenterPos.x + colliderHalfWidth - playerBounds.size.x / 2f;
		yBoundUp = colliderCenterPos.y + colliderHalfHeight - playerBounds.size.y / 2f;
		yBoundDown = colliderCenterPos.y - colliderHalfHeight + playerBounds.size.y / 2f;
	}
	
	void FixedUpdate() {
		if(transform.position.x < xBoundLeft || transform.position.x > xBoundRight || 
		   transform.position.y < yBoundDown || transform.position.y > yBoundUp) {
			// A clamp also resets z to 0.
			transform.position = new Vector3(Mathf.Clamp(transform.position.x, xBoundLeft, xBoundRight), Mathf.Clamp(transform.position.y, yBoundDown, yBoundUp), 0f);
		}
	}
}
