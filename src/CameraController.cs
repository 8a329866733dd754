/*
 * Keeps an orthographic camera inside a box collider's bounds. It follows the player along x, or
 * along y when m_followingY is set, and only ever forward (right or up). It also moves optional
 * left and right border objects to the edges of the view. On screens wider than 1.2:1 it narrows
 * the viewport to a centered strip and stores that effective width, which every half-width
 * calculation uses, so Start must run first.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public BoxCollider2D cameraBounds;
	private Transform player;
	private Vector2 min;
	private Vector2 max;
	public GameObject LeftBorder;
	public GameObject RightBorder;
	public bool isFollowing;
	public bool m_followingY;
	private float m_newWidth;
	private float m_percentHiden;
	private float m_percentOfOldWidth;

	public float GetNewWidth(){
		return m_newWidth;
	}

	// Use this for initialization
	void Start () {
		m_newWidth = Screen.width;
		player = FindObjectOfType<PlayerController> ().transform;
		// Example at 1920x1080: the ratio 1.78 exceeds 1.2, so newWidth is 1296, which is 67.5% of
		// the screen; 32.5% is hidden and the rect starts at x 0.1625 with width 0.675, centering
		// the strip.
		float ratio = (float)Screen.width / (float)Screen.height;
		float constRatio = 1.2f;
		float newWidth = 0f;
		if (ratio > constRatio) {
			// upratiame ho na spravny
			newWidth = constRatio * Screen.height;
			m_newWidth = newWidth;

			float percentOfOldWidth = newWidth * 100f / Screen.width;
			float hiden = 100f - percentOfOldWidth;
			m_percentHiden = hiden;
			m_percentOfOldWidth = percentOfOldWidth;
			GetComponent<Camera>().rect = new Rect(hiden / 200, 0f, percentOfOldWidth / 100f, 1);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Both fields stay 0 when no narrowing happened, so the rect is reapplied only in the
		// narrowed case.
		if (m_percentHiden > 0f && m_percentOfOldWidth > 0f) {
			GetComponent<Camera> ().rect = new Rect (m_percentHiden / 200f, 0f, m_percentOfOldWidth / 100f, 1);
		}
		min = cameraBounds.bounds.min;
		max = cameraBounds.bounds.max;

		float cameraPositionX = this.transform.position.x;
		float cameraPositionY = this.transform.position.y;

		if (!(m_followingY)) {
			cameraFollowingX (min, max, cameraPositionX, cameraPositionY);
		} else {
			cameraFollowingY(min, max, cameraPositionX, cameraPositionY);
		}
	}

	/// <summary>
	/// Moves 0.1 per call and returns false once within 0.1 of the limit, so a caller can repeat it
	/// until false.
	/// </summary>
	public bool MoveMaxPositionX(){
		if (getMaxPositionX () > this.transform.position.x + 0.1f) {
			this.transform.position = new Vector3(this.transform.position.x + 0.1f, this.transform.position.y, this.transform.position.z );
			return true;
		}
		return false;
	}

	public float getMaxPositionX(){
		// The half view width in world units is orthographicSize times the effective aspect; for
		// example, size 5 with 1296/1080 gives 6.
		float vysDosahPoKrajX = transform.GetComponent<Camera>().orthographicSize * (m_newWidth / Screen.height);
		float maxX = cameraBounds.bounds.max.x - vysDosahPoKrajX;
		return maxX;
	}

	public void setMaxPositionX(){
		float vysDosahPoKrajX = transform.GetComponent<Camera>().orthographicSize * (m_newWidth / Screen.height);
		float maxX = cameraBounds.bounds.max.x - vysDosahPoKrajX;
		this.transform.position = new Vector3 (maxX, this.transform.position.y, this.transform.position.z);
		if (LeftBorder != null) {
			// Only the left border follows here.
			LeftBorder.transform.position = new Vector2 (maxX - vysDosahPoKrajX, this.transform.position.y);
		}
	}

	private void cameraFollowingX(Vector3 min, Vector3 max, float cameraPositionX, float cameraPositionY){

		if (isFollowing) {
			// The player can only pull the camera right; it never follows back left.
			if (player.position.x > cameraPositionX) {
				cameraPositionX = player.position.x;
			}
		}

		float vysDosahPoKrajX = transform.GetComponent<Camera>().orthographicSize * (m_newWidth /Screen.height);
		// The clamp keeps both edges of the view inside the bounds along x.
		cameraPositionX = Mathf.Clamp(cameraPositionX, min.x + vysDosahPoKrajX, max.x - vysDosahPoKrajX);
		
		this.transform.position = new Vector3 (cameraPositionX, this.transform.position.y, this.transform.position.z);
		if (LeftBorder != null) {
			LeftBorder.transform.position = new Vector2(cameraPositionX - vysDosahPoKrajX, this.transform.position.y);
		}
		if (RightBorder != null) {
			RightBorder.transform.position = new Vector2(cameraPositionX + vysDosahPoKrajX, this.transform.position.y);
		}
	}

	private void cameraFollowingY(Vector3 min, Vector3 max, float cameraPositionX, float cameraPositionY){
		
		if (isFollowing) {
			// Following works only upward.
			if (player.position.y > cameraPositionY) {
				cameraPositionY = player.position.y;
			}
		}
		
		float vysDosahPoKrajX = transform.GetComponent<Camera>().orthographicSize * (m_newWidth /Screen.height);
		// The lower limit is min.y itself, and the upper limit subtracts the horizontal half-width
		// less 1.3 rather than the vertical size.
		cameraPositionY = Mathf.Clamp(cameraPositionY, min.y, max.y - (vysDosahPoKrajX - 1.3f));
		
		this.transform.position = new Vector3 (this.transform.position.x, cameraPositionY, this.transform.position.z);
		if (LeftBorder != null) {
			// The borders use the x passed in, which is the camera's current x, since x is not
			// changed here.
			LeftBorder.transform.position = new Vector2(cameraPositionX - vysDosahPoKrajX, this.transform.position.y);
		}
		if (RightBorder != null) {
			RightBorder.transform.position = new Vector2(cameraPositionX + vysDosahPoKrajX, this.transform.position.y);
		}
	}

	public float getMaxY(){
		// Uses the full screen aspect rather than m_newWidth, and max as stored by the last
		// Update.
		return max.y - transform.GetComponent<Camera> ().orthographicSize * ((float)Screen.width / (float)Screen.height) - 1.2f;
	}
}
