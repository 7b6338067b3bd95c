/*
 * Lets the user drag a UI element with the left mouse button. Unity runs OnMouseDown as a
 * coroutine, and each fixed-update step it moves the element after the cursor.
 */
using UnityEngine;
using System.Collections;

public class MouseClickMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator OnMouseDown(){
		// Keeps the grab point under the cursor. For example, element at (100,50) and mouse at
		// (120,60) give an offset of (-20,-10).
		Vector2 offset = GetComponent<RectTransform>().anchoredPosition - new Vector2(Input.mousePosition.x,Input.mousePosition.y);
		while(Input.GetMouseButton(0)){
			Vector2 curScreenSpace = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			GetComponent<RectTransform>().anchoredPosition = curScreenSpace+offset;
			yield return new WaitForFixedUpdate();
		}
	}
}
