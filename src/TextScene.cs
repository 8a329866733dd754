/*
 * Holds four inspector-assigned text objects; Start and Update do nothing.
 */
using UnityEngine;

public class TextScene : MonoBehaviour {

	public GameObject m_text1;
	public GameObject m_text2;
	public GameObject m_text3;
	public GameObject m_text4;

	void Start () {
	}
		
	void Update () {
	}	
}
