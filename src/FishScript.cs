using UnityEngine;

public class FishScript : MonoBehaviour {

	Vector3 caughtPosition;



	void Start(){
		caughtPosition = new Vector3(0,40,0);

	}

	void Update(){
		//wont work if its notin the mainScene
		if (Application.loadedLevel == 0) return;

		// In build scene 2, a fish parented to FishParent is pinned at (0,40,0) every frame.
		if (transform.parent == FishParent.instance.transform && Application.loadedLevel == 2 && transform.position != caughtPosition){
			//this should fix fishes from appearing in front of walls when caught
			transform.position = caughtPosition;
		}

	}

}
