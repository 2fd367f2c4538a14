/*
 * Loads the scene named MainScene as soon as this object wakes.
 */
using UnityEngine;

public class LoadScript : MonoBehaviour {

	void Awake(){
		Application.LoadLevel("MainScene");
	}
}
