using UnityEngine;

/// <summary>
/// Save data object kept across scene loads; only one copy may exist.
/// </summary>
public class saveDataObject : MonoBehaviour {
	public int m_currentLevelNumber;
	public int m_currentLiveCount;
	public int m_currentWeaponType;
	public int m_currentContinueCount;
	// Use this for initialization
	void Start () {
		if (FindObjectsOfType<saveDataObject>().Length > 1) {
			// Destroy takes effect at the end of the frame, so the DontDestroyOnLoad call below
			// still runs on the duplicate.
			Destroy(this.gameObject);
		}
		DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
