/*
 * Keeps one CurrentFighter alive across scene loads: the first instance is stored in the static
 * field, and later copies destroy their GameObject.
 */
using UnityEngine;

public class CurrentFighter : MonoBehaviour {

	public static CurrentFighter instance = null;
	
	void Awake () {
		if (instance == null) {
			instance = this;
		}
		
		else if (instance != this) {
			Destroy (gameObject);
		}
		
		DontDestroyOnLoad (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
