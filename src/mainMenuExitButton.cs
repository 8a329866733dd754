using UnityEngine;

/// <summary>
/// Quits the application.
/// </summary>
public class mainMenuExitButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ButtonPress(){
		Debug.Log("exit");
		// Cancels any quit in progress, then requests a new one.
		Application.CancelQuit();
		Application.Quit();
	}
}
