/*
 * Sets up a physics-driven fish fight. Awake gives the opponent prefab a random species sprite
 * pair and mass, spawns it at x = -3 scaled by the cube root of ChillDude.opponentKg, and enables
 * physics on CurrentFighter at x = 3. The Trigger and OpponentTrigger objects are reparented onto
 * the two fighters, and smallestFishKg stores the lighter weight. Update fades in the ScreenFader,
 * shows both health values as text and slider fractions, and pulls the fish together while
 * moveTowards holds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightScene2 : MonoBehaviour {
    
	private Image screenFader;
	
	private float lerpTimer;
	
	private GameObject toBeInstantiated;
	
	public GameObject opponent;
	
	private int randomOpponent;
	
	private GameObject instance;
	
	private float scale;
	
	private GameObject currentFighter;
	
	private GameObject opponentTrigger;

    private GameObject trigger;

	private Text playerHealthText;

    private Text opponentHealthText;
	
	public float playerHealth;
    public float opponentHealth;

    public float currentFighterKg;

    public float smallestFishKg;

    private Slider yourSlider;

    private Slider opponentSlider;

    private float maxPlayerHealth;

    private float maxOpponentHealth;
	
	private bool healthSet;

    private Text opponentText;

    private Rigidbody2D fishRb2d;

	private string[] spriteNames = new string[] {"Cod", "Salmon", "Ladyfish", "Butterfish", "Bee-fish", "Chipfish",
		"Pigfish", "TurtleFish", "Chickenfish", "Cowfish", "Zebrafish", "Girafish", "Spiderfish", "Foxfish", "Polarfish",
			"Zombiefish", "Bearfish", "Tigerfish", "Demonfish", "Angelfish", "Dragonfish" };
	
	/// <summary>
	/// spriteMass runs parallel to spriteNames, rising from 1 to 3 in steps of 0.1 across the 21
	/// species.
	/// </summary>
	private float[] spriteMass = new float[] {1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f, 1.7f, 1.8f, 1.9f, 2, 2.1f, 2.2f, 
		2.3f, 2.4f, 2.5f, 2.6f, 2.7f, 2.8f, 2.9f, 3};

    private SpriteRenderer fishSR;

    private SpriteRenderer fishSR2;

    public Sprite[] fishSprites;

    private BoxCollider2D fighterCollider;

	public bool moveTowards = true;
	
	void Awake () {
		toBeInstantiated = opponent;
        opponentText = transform.Find("OpponentText").GetComponent<Text>();
		yourSlider = transform.Find ("YourSlider").GetComponent<Slider>();
		opponentSlider = transform.Find ("OpponentSlider").GetComponent<Slider>();
		playerHealthText = transform.Find ("PlayerHealthText").GetComponent<Text>();
        opponentHealthText = transform.Find("OpponentHealthText").GetComponent<Text>();
		trigger = GameObject.FindGameObjectWithTag("Trigger");
		opponentTrigger = GameObject.FindGameObjectWithTag("OpponentTrigger");
		currentFighter = GameObject.FindGameObjectWithTag ("CurrentFighter");
		screenFader = transform.Find ("ScreenFader").GetComponent<Image> ();
		scale = Mathf.Pow(ChillDude.opponentKg, 1f/3) / 10;
		// Each full 14 kg unlocks one more species beyond the first four. For example, 50 kg gives
		// 3 extra, so indices 0 to 6 can be drawn. Above 280 kg, any of the 21 species can be
		// drawn.
		int extraFishes = (int) ChillDude.opponentKg / 14;
		
		int randomFish;
		
		if (ChillDude.opponentKg <= 280f) {
			randomFish = Random.Range(0, Mathf.Min(4 + extraFishes, spriteNames.Length));
		}
		
		else {
		randomFish = Random.Range(0, spriteNames.Length);
		}
		
		// These settings are written to the prefab reference before Instantiate, so the spawned
		// copy starts with this mass and these sprites.
		fishRb2d = toBeInstantiated.GetComponent<Rigidbody2D>();
		
        fishRb2d.isKinematic = false;

        fishRb2d.mass = spriteMass[randomFish];

        fishSR = toBeInstantiated.GetComponent<SpriteRenderer>();

        fishSR2 = toBeInstantiated.transform.Find("Sprite2").GetComponent<SpriteRenderer>();

        // fishSprites holds two sprites per species, stored next to each other: species i uses
        // entries 2i and 2i + 1.
        fishSR.sprite = fishSprites[randomFish * 2];

        fishSR2.sprite = fishSprites[randomFish * 2 + 1];
		
		instance = Instantiate(toBeInstantiated, new Vector3(-3, 0f, 1), Quaternion.Euler (0,180,0)) as GameObject;
		
		instance.transform.localScale = new Vector3(scale, scale, scale);

        // This gives a name such as "12.3 kg Salmon", which opponentText shows below.
        instance.name = System.Math.Round(ChillDude.opponentKg, 1) + " kg " + spriteNames[randomFish];
		
		instance.layer = 0;

        fighterCollider = currentFighter.GetComponent<BoxCollider2D>();

        if (!fighterCollider.enabled) {
            fighterCollider.enabled = true;
        }

        currentFighter.GetComponent<Rigidbody2D>().isKinematic = false;

        currentFighter.transform.position = new Vector3 (3, 0, 0);

        // The trigger objects now follow their fighter's transform.
        opponentTrigger.transform.SetParent(instance.transform);
		trigger.transform.SetParent(currentFighter.transform);

		instance.tag = "CurrentOpponent";

        // This cubes 10 × scale, the inverse of the opponent's sizing: scale 0.3 gives 27 kg.
        currentFighterKg = currentFighter.transform.localScale.x * 10 * (currentFighter.transform.localScale.x * 10) * (currentFighter.transform.localScale.x * 10);

        opponentText.text = "\n" + instance.gameObject.name;

        if(opponentText.text == string.Empty) {
            Application.LoadLevel(Application.loadedLevel);
        }

        // On equal weights, smallestFishKg takes opponentKg, which has the same value.
        if (currentFighterKg < ChillDude.opponentKg) {
            smallestFishKg = currentFighterKg;
        }

        else if (currentFighterKg >= ChillDude.opponentKg) {
            smallestFishKg = ChillDude.opponentKg;
        }
	}
	
    // Update is called once per frame
    void Update() {

        if (screenFader.color != Color.clear) {
            lerpTimer += Time.deltaTime;
            screenFader.color = Color.Lerp(Color.black, Color.clear, lerpTimer);
        }
        
        // Health 0.75 displays as "Health: 75".
        playerHealthText.text = "Health: " + (int)(playerHealth * 100);

        opponentHealthText.text = "Health: " + (int)(opponentHealth * 100);

        // Both maximums are captured on the first frame with positive playerHealth, so the sliders
        // show health as a fraction of those starting values.
        if (!healthSet && playerHealth > 0) {
            maxPlayerHealth = playerHealth;
            maxOpponentHealth = opponentHealth;
			healthSet = true;
        }

        yourSlider.value = playerHealth / maxPlayerHealth;
        opponentSlider.value = opponentHealth / maxOpponentHealth;

		// Each fish moves at 2.5 units/s toward the other's x and y and keeps its own z.
		if (moveTowards) {
			currentFighter.transform.position = Vector3.MoveTowards(currentFighter.transform.position, new Vector3(instance.transform.position.x, instance.transform.position.y, 
				currentFighter.transform.position.z), 2.5f * Time.deltaTime);
			instance.transform.position = Vector3.MoveTowards(instance.transform.position, new Vector3(currentFighter.transform.position.x, currentFighter.transform.position.y,
				instance.transform.position.z), 2.5f * Time.deltaTime);
		}
    }

    public void LoadMainScene() {
        Application.LoadLevel("MainScene");
    }
}
