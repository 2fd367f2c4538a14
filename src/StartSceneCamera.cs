/*
 * Fills the start scene with fish: Awake finds both side colliders and schedules SpawnFishes every
 * 0.3 seconds, each call sending a prefab copy across from one side.
 */
using UnityEngine;

public class StartSceneCamera : MonoBehaviour {
	
	public Sprite[] fishSprites;
	public GameObject fish;
	
	
	private Transform rightCollider, leftCollider;
	GameObject toBeInstantiated;
	
	
	void Awake () {
		rightCollider = transform.Find ("RightCollider");
		leftCollider = transform.Find ("LeftCollider");
		InvokeRepeating ("SpawnFishes", 0, 0.3f);
		toBeInstantiated = fish;
	}
	
	void Update () {
	}
	
	void SpawnFishes () {
		Vector3 fishPosition;
		
		// Integer Range excludes its max, so y runs -5 to 5 and sprite 0 to 20; each sprite value
		// picks the pair 2n and 2n+1, so fishSprites needs 42 entries.
		int yRandom = Random.Range (-5, 6);
		int changeSide = Random.Range (0,2);
		int sprite = Random.Range (0,21);
		float scaleRandom = Random.Range (0.2f, 1.5f);
		float instantiateSpeedRandom = Random.Range (1f, 5f);
		float zRandom = Random.Range (0f, 20f);
		
		if (changeSide == 0) {
			fishPosition = new Vector3 ((rightCollider.position.x - 10), yRandom, zRandom);
		} else {
			fishPosition = new Vector3 ((leftCollider.position.x + 10), yRandom, zRandom);
		}
		
		GameObject fish = Instantiate (toBeInstantiated, fishPosition, Quaternion.identity) as GameObject;
		
		// Fish from the left side are turned 180 degrees about Y and get -Vector3.left, which
		// points right.
		if(changeSide == 1) {
			fish.transform.Rotate (0f, 180f, 0f);
			fish.GetComponent <Rigidbody2D> ().velocity = -Vector3.left * instantiateSpeedRandom;
			
			
		} else {
			fish.GetComponent <Rigidbody2D> ().velocity = Vector3.left * instantiateSpeedRandom;
		}
		
		// These lines change the template after the copy is made, so each fish gets the sprites
		// and scale rolled on the previous call.
		toBeInstantiated.GetComponent <SpriteRenderer> ().sprite = fishSprites [sprite * 2];
		toBeInstantiated.transform.Find ("Sprite2").GetComponent <SpriteRenderer> ().sprite = fishSprites [sprite * 2 + 1];
		toBeInstantiated.transform.localScale = new Vector3 (scaleRandom, scaleRandom, scaleRandom);
	}
}
