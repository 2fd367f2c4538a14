/*
 * Trigger that destroys any object tagged Fish entering its 2D collider.
 */
using UnityEngine;

public class FishCollision : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Fish"){
			Destroy(other.gameObject);
		}
	}

}
