using UnityEngine;

/// <summary>
/// Empty behaviour; adding it changes nothing.
/// </summary>
public class fireBridge1 : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
