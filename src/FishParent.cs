/*
 * Holds fish species data (sprites, names and masses) plus achievement and fishDex string slots on
 * one object kept across scene loads. Later copies destroy themselves, and the kept object is
 * destroyed once the scene at build index 0 is loaded.
 */
using UnityEngine;

public class FishParent : MonoBehaviour {

	public static  FishParent instance = null;
	public Sprite[] fishSprites;
	
	public string[] spriteNames = new string[] {"Cod", "Salmon", "Ladyfish", "Butterfish", "Bee-fish", "Chipfish",
		"Pigfish", "TurtleFish", "Chickenfish", "Cowfish", "Zebrafish", "Girafish", "Spiderfish", "Foxfish", "Polarfish",
			"Zombiefish", "Bearfish", "Tigerfish", "Demonfish", "Angelfish", "Dragonfish" };
	
	/// <summary>
	/// spriteMass runs parallel to spriteNames: 21 entries from 1 to 3 in steps of 0.1.
	/// </summary>
	public float[] spriteMass = new float[] {1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f, 1.7f, 1.8f, 1.9f, 2, 2.1f, 2.2f, 
		2.3f, 2.4f, 2.5f, 2.6f, 2.7f, 2.8f, 2.9f, 3};

	public string[] currentDebthAchievements = new string[23];
    public string[] currentSizeAchievements = new string[23];

    /// <summary>
    /// fishDex has 21 slots, one for each entry in spriteNames.
    /// </summary>
    public string[] fishDex = new string[21];
	
	void Awake () {
		if (instance == null) {
			instance = this;
		}
		
		else if (instance != this) {
			Destroy (gameObject);
		}
		
		DontDestroyOnLoad (gameObject);
	}
	
	void Update () {
		// Destroying the object here means the next load can store a new instance in the static
		// field.
		if (Application.loadedLevel == 0) {
			Destroy (gameObject);
		}
	}
}
