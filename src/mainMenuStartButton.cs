using UnityEngine;

/// <summary>
/// Starts a new game.
/// </summary>
public class mainMenuStartButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void ButtonPress(){
		Application.LoadLevel("textarea");
	}
}
