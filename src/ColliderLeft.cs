/*
 * Moves the parent of an entering Water-tagged collider 28 units along +x.
 */
using UnityEngine;

public class ColliderLeft : MonoBehaviour {

	

	private void OnTriggerEnter2D (Collider2D other) {
			if(other.tag == "Water") {
				other.transform.parent.position -= new Vector3 (-28f,0f,0f);
			}
	}
}
