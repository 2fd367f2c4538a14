/*
 * Mirrors ColliderBottom: a collider tagged WaterBottomA to WaterBottomF entering this trigger
 * calls MoveWater with that tag's index (A is 0, F is 5), but passes 0 as the second argument.
 */
using UnityEngine;

public class ColliderTop : MonoBehaviour {
	
	private MainCamera mainCamera;
	
	void Awake () {
		// An object tagged MainCamera that carries a MainCamera component must exist when Awake
		// runs.
		mainCamera = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<MainCamera> ();
	}
		
	private void OnTriggerEnter2D (Collider2D other) {
		
		
	if (other.tag == "WaterBottomA") {
		
		mainCamera.MoveWater(0, 0);
	}
			
		else if (other.tag == "WaterBottomB") {
		
		mainCamera.MoveWater(1, 0);
		
		}
				
		else if (other.tag == "WaterBottomC") {
	
		mainCamera.MoveWater(2, 0);
		
		}
				
		else if (other.tag == "WaterBottomD") {
			
		mainCamera.MoveWater(3, 0);
		
		} 
				
		else if (other.tag == "WaterBottomE") {
			
		mainCamera.MoveWater(4, 0);
				
		}
			
		else if (other.tag == "WaterBottomF") {
			
		mainCamera.MoveWater(5, 0);
				
		}
			
	}
}
