/*
 * Moves the attached sprite onto the "Bottom" sorting layer at start.
 */
using UnityEngine;
using AdvancedInspector;

public class Hole : MonoBehaviour
{
	public string prefabPath;

	void Start()
	{
	    GetComponent<SpriteRenderer>().sortingLayerName = "Bottom";
	}
}
