/*
 * Moves the camera after the player or the hook. Every three seconds it spawns a fish just beyond
 * the left or right screen edge, choosing the species from the Hook's debth, then destroys free
 * fish that have drifted too far sideways. Species, sprites and mass are written into the cod
 * prefab before each Instantiate, so the new copy inherits them. MoveWater shifts a chosen group
 * of water-bottom objects 12 units up or down.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainCamera : MonoBehaviour {
	private Transform player;
	private PlayerScript playerScript;
	private Hook hookScript;
	private float zOffset;
	private BoxCollider2D colliderBottom;
	private Camera cam;
	private float height, width;
	private float[] minusOrPlusOne;
	private GameObject[] fishes;
	private GameObject instance, toBeInstantiated;
	private Vector3 topRightSpawn, bottomRightSpawn;
	public GameObject cod;
	public GameObject[] waterBottomA, waterBottomB, waterBottomC, waterBottomD, waterBottomE, waterBottomF;
	public List<GameObject[]>arrayList;
	private SpriteRenderer fishSR, fishSR2;
	private Rigidbody2D fishRb2d;
	public Sprite[] fishSprites;

	void Awake(){
		// The prefab's own components are cached here and edited by SetFishType.
		toBeInstantiated = cod;
		fishRb2d = toBeInstantiated.GetComponent<Rigidbody2D>();
		fishSR = toBeInstantiated.GetComponent<SpriteRenderer>();
		fishSR2 = toBeInstantiated.transform.Find("Sprite2").GetComponent<SpriteRenderer>();
		minusOrPlusOne = new float[]{-1f, 1f};
		player = GameObject.FindGameObjectWithTag("Playa").transform;
		playerScript = player.GetComponent<PlayerScript>();
		hookScript = player.GetComponentInChildren<Hook>();
		colliderBottom = GameObject.FindGameObjectWithTag("ColliderBottom").GetComponent<BoxCollider2D>();
		arrayList = new List<GameObject[]>();
		arrayList.Add(waterBottomA);
		arrayList.Add(waterBottomB);
		cam = Camera.main;
		// With orthographicSize 5 and aspect 16/9, height is 10 and width about 17.8, so spawns
		// sit 11.9 to the side with tops at y 6 and bottoms at y -4, relative to the camera.
		height = 2f * cam.orthographicSize;
		width = height * cam.aspect;
		topRightSpawn = new Vector3( width/2f + 3f, height/2f + 1f, 0f);
		bottomRightSpawn = new Vector3( width/2f + 3f, -height/2f + 1f, 0f);
		InvokeRepeating("SpawnFishes", 3f, 3f);
	}

	void Update(){
		// The bottom collider is active only while the camera is below y -15.
		if(transform.position.y < -15f){
			colliderBottom.enabled = true;
		}
		else if (transform.position.y >= -15f){
			colliderBottom.enabled = false;
		}
	}

	void FixedUpdate(){
		if(!playerScript.showHook){ // if player is in upper water, camera follows player on x-axis
			transform.position = Vector3.Lerp(transform.position, new Vector3(player.position.x - 1f, transform.position.y, transform.position.z), Time.fixedDeltaTime * 0.7f);
		}
		else if(playerScript.showHook){
			// Following the hook tracks both axes; the 0.7 factor makes the camera trail rather
			// than snap.
			transform.position = Vector3.Lerp(transform.position, new Vector3(playerScript.hook.transform.position.x , playerScript.hook.transform.position.y, transform.position.z), Time.fixedDeltaTime * 0.7f);
		}
	}

	/// <summary>
	/// group 0 to 5 picks waterBottomA to F; col 0 lowers them by 12, col 1 raises them, and other
	/// values do nothing.
	/// </summary>
	public void MoveWater(int group, int col){
		if(group == 0){
			foreach (GameObject waterPositions in waterBottomA){
				if(col == 0){
					waterPositions.transform.position -= new Vector3(0f, 12f, 0f);
				}
				else if (col == 1){
					waterPositions.transform.position += new Vector3(0f, 12f, 0f);
				}
			}
		}
		else if (group == 1){
			foreach (GameObject waterPositions in waterBottomB){
				if(col == 0){
					waterPositions.transform.position -= new Vector3(0f, 12f, 0f);
				}
				else if (col == 1){
					waterPositions.transform.position += new Vector3(0f, 12f, 0f);
				}
			}
		}
		else if(group == 2){ 
			foreach (GameObject waterPositions in waterBottomC){
				if(col == 0){
					waterPositions.transform.position -= new Vector3(0f, 12f, 0f);
				}
				else if (col == 1){
					waterPositions.transform.position += new Vector3(0f, 12f, 0f);
				}
			}
		}
		else if(group == 3){ 
			foreach (GameObject waterPositions in waterBottomD){
				if(col == 0){
					waterPositions.transform.position -= new Vector3(0f, 12f, 0f);
				}
				else if (col == 1){
					waterPositions.transform.position += new Vector3(0f, 12f, 0f);
				}
			}
		}
		else if(group == 4){ 
			foreach (GameObject waterPositions in waterBottomE){
				if(col == 0){
					waterPositions.transform.position -= new Vector3(0f, 12f, 0f);
				}
				else if (col == 1){
					waterPositions.transform.position += new Vector3(0f, 12f, 0f);
				}
			}
		}
		else if(group == 5){ 
			foreach (GameObject waterPositions in waterBottomF){
				if(col == 0){
					waterPositions.transform.position -= new Vector3(0f, 12f, 0f);
				}
				else if (col == 1){
					waterPositions.transform.position += new Vector3(0f, 12f, 0f);
				}
			}
		}

	}

	void SpawnFishes(){
		float minusOrPlusOnex = minusOrPlusOne[Random.Range(0,2)];
		float z = Random.Range(0.5f, 0.99f); // spawns z

		SetFishType();

		float fishMaxUp;

		// The spawn top is capped at y -1: with camera y -3 and height 10, the top -3 - 1 + 6 = 2
		// is capped to -1, and the bottom is -8.
		if(transform.position.y - 1f + topRightSpawn.y > -1f){
			fishMaxUp = -1f;
		}
		else{
			fishMaxUp = transform.position.y - 1 + topRightSpawn.y;
		}

		// Fish spawn
		instance = Instantiate(toBeInstantiated, 
		new Vector3(transform.position.x + topRightSpawn.x * minusOrPlusOnex, 
			Random.Range(transform.position.y - 1f + bottomRightSpawn.y, fishMaxUp),
		 -z), Quaternion.identity) as GameObject;
			 
		// Size grows with depth: at depth 50 the scale is 0.1 to 0.6, so the weight ranges from 1
		// to 216 kg.
		float scale = 0.1f + Random.Range(0, 0.01f * hookScript.debth);
		instance.transform.localScale = new Vector3(scale, scale, scale);
		instance.name = (float)System.Math.Round(instance.transform.localScale.x * 10 * (instance.transform.localScale.x * 10) * (instance.transform.localScale.x * 10), 1) + " kg " + toBeInstantiated.name;
		Rigidbody2D instanceRB = instance.GetComponent<Rigidbody2D>();
		// Left-side fish are flipped and swim right; right-side fish swim left, both at 3 units
		// per second.
		if (minusOrPlusOnex == -1f){
			instance.transform.Rotate(0f, 180f, 0f);
			instanceRB.velocity = Vector3.right * 3f; // set fish velocity
		}
		else if (minusOrPlusOnex == 1f ){
			instanceRB.velocity = -Vector3.right * 3f; // set fish velocity
		}


		fishes = GameObject.FindGameObjectsWithTag("Fish"); // Grab all fishes
		foreach (GameObject fish in fishes)
		{
			// Fish more than 5 units past either spawn edge are removed; hooked fish carry another
			// tag and stay.
			if (fish.transform.position.x > transform.position.x + topRightSpawn.x + 5f || fish.transform.position.x < transform.position.x - topRightSpawn.x - 5f)
			{
				GameObject.Destroy(fish); // Delete fishes which are a certain distance from the boat
			}
		}
	}

	void SetFishType(){
		int amountofFishes;

		if(hookScript.debth <= 90f){
			// The cast applies to debth before the arithmetic, with integer division: depth 45.7
			// gives 45 * 2 / 10 = 9 extra species; 90 and below it the count is 18.
			amountofFishes = (int)hookScript.debth * 2 / 10;
		}
		else {
			amountofFishes = 18;
		}
		// The integer Random.Range excludes its upper bound, so indices 0 to 2 are always possible
		// and at most 0 to 20; species n uses sprites 2n and 2n+1.
		int randomFish = Random.Range(0, 3 + amountofFishes);

		fishSR.sprite = FishParent.instance.fishSprites[randomFish * 2];
		fishSR2.sprite = FishParent.instance.fishSprites[randomFish * 2 + 1];
		toBeInstantiated.name = FishParent.instance.spriteNames[randomFish];
		fishRb2d.mass = FishParent.instance.spriteMass[randomFish];

	}

}
