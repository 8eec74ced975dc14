using UnityEngine;

/// <summary>
/// Starts the menu music from the persistent manager when the intro scene opens.
/// </summary>
public class IntroController : MonoBehaviour {

    // Use this for initialization
    void Start () {
        GameManager.Inst().GetComponent<MusicManager>().PlayMenuMusic();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
