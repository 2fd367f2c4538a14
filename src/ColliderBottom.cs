/*
 * When a collider tagged WaterBottomA to WaterBottomF enters this trigger, it calls MoveWater on
 * the MainCamera component with that tag's index (A is 0, F is 5) and a second argument of 1.
 */
using UnityEngine;

public class ColliderBottom : MonoBehaviour {

	private MainCamera mainCamera;

	void Awake () {
		// An object tagged MainCamera that carries a MainCamera component must exist when Awake
		// runs.
		mainCamera = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<MainCamera> ();
	}
	
	private void OnTriggerEnter2D (Collider2D other) {
		
		
		if (other.tag == "WaterBottomA") {
			
			mainCamera.MoveWater(0, 1);
		}
		
		else if (other.tag == "WaterBottomB") {
			
			mainCamera.MoveWater(1, 1);
			
		}
		
		else if (other.tag == "WaterBottomC") {
			
			mainCamera.MoveWater(2, 1);
			
		}
		
		else if (other.tag == "WaterBottomD") {
			
			mainCamera.MoveWater(3, 1);
			
		} 
		
		else if (other.tag == "WaterBottomE") {
			
			mainCamera.MoveWater(4, 1);
			
		}
			
		else if (other.tag == "WaterBottomF") {
			
			mainCamera.MoveWater(5, 1);
			
		}
			
	}
}
