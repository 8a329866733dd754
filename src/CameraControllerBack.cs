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
		float newWidth = 0f;
		if (ratio > constRatio) {
			// upratiame ho na spravny
			newWidth = constRatio * Screen.height;
			m_newWidth = newWidth;
			
			float percentOfOldWidth = newWidth * 100f / Screen.width;
			float hiden = 100f - percentOfOldWidth;
			GetComponent<Camera>().rect = new Rect(hiden / 200, 0f, percentOfOldWidth / 100f, 1);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
