using UnityEngine;

/// <summary>
/// Back-view camera narrowed to at most a 1.314 aspect ratio and centred, set once at start.
/// </summary>
public class CameraControllerBack : MonoBehaviour {

	private float m_newWidth;

	// Use this for initialization
	void Start () {
		m_newWidth = Screen.width;
		float ratio = (float)Screen.width / (float)Screen.height;
		float constRatio = 1.314f;
		float newPositionX = 0f;
		if (ratio > constRatio) {
			// upratiame ho na spravny
			newPositionX = constRatio * Screen.height;
			m_newWidth = newPositionX;
			
			float forng = newPositionX * 100f / Screen.width;
			float hiden = 100f - forng;
			GetComponent<Camera>().rect = new Rect(hiden / 200, 0f, forng / 100f, 1);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
