using UnityEngine;

/// <summary>
/// Keeps the horizontal speed already on the body and sets only the vertical one.
/// </summary>
public class playerDeathEffectBack : MonoBehaviour {
	public float height;
	// Use this for initialization
	void Start () {
		if(GetComponent<Rigidbody2D>() != null){
				Debug.Log("true");
				GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, height);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
