/*
 * While a CurrentFighter-tagged collider stays in this trigger, the parent spins up to 90 degrees
 * either way per step; after 0.2 s the collider is sized from the parent's scale.
 */
using UnityEngine;

public class OpponentTrigger : MonoBehaviour {
	private GameObject theParent;
	private BoxCollider2D col;

	void Awake(){
		theParent = transform.parent.gameObject;
		Invoke("SetParent", 0.2f);
	}
	
	void OnTriggerStay2D(Collider2D other){
		float randX = Random.Range(-0.3f, 0.3f);
		if(other.tag == "CurrentFighter"){
			theParent.transform.Rotate(Vector3.forward * (300f * randX));
		}
	}

	void SetParent(){
		theParent = transform.parent.gameObject;
		col = GetComponent<BoxCollider2D>();
		print(theParent.transform.position.x);
		// A parent scale of 0.2 gives a 1 by 0.5 box shifted 0.34 left.
		col.size = new Vector2(theParent.transform.localScale.x * 5f, theParent.transform.localScale.y * 2.5f);
		col.offset = new Vector2(-theParent.transform.localScale.x * 1.7f, 0f);
	}

	void Update(){
		if(Input.GetKeyDown(KeyCode.A)){
			print (theParent.transform.localPosition.x);
		}
	}
}
