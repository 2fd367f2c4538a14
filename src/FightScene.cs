/*
 * Stages a turn-based fish fight. Awake spawns a random opponent prefab at x = -3, sized from
 * ChillDude.opponentKg, places the persistent CurrentFighter at x = 3, and picks who attacks
 * first. Update runs three phases for the attacker: back up 3 units, charge to the defender's
 * starting spot, then return while the defender is pushed away. After that, FishAttacks swaps the
 * roles. Update also fades the ScreenFader image from black to clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightScene : MonoBehaviour {
    
	private Image screenFader;
	
	private float lerpTimer;
	
	public GameObject[] opponents;
	
	private int randomOpponent;
	
	private GameObject instance;
	
	private float scale;
	
	private GameObject currentFighter;
	
	private GameObject fightingFish;
	
	private GameObject waitingFish;
	
	private int playerTurn;
	
	private bool fishAttacking;
	private bool fishBackUp;
	private bool retreatAndImpact;
	
	private Vector3 instanceBackUpPos;
	private Vector3 currentFighterBackUpPos;
	
	private Vector3 instanceTargetPos;
	private Vector3 currentFighterTargetPos;
	
	private Vector3 targetPos;
	private Vector3 impactTargetPos;
	
	private float currentFighterKg;
	
	private float timer;
	private float timer2;
	void Awake () {
		currentFighter = GameObject.FindGameObjectWithTag ("CurrentFighter");
		randomOpponent = Random.Range(0, opponents.Length);
		screenFader = transform.Find ("ScreenFader").GetComponent<Image> ();
		// Weight grows with volume, so size follows the cube root: 1000 kg gives 10 / 10 = 1.0
		// scale.
		scale = Mathf.Pow(ChillDude.opponentKg, 1f/3) / 10;
		instance = Instantiate(opponents[randomOpponent], new Vector3(-3f, 0f, 0), Quaternion.Euler (0,180,0)) as GameObject;
		instance.transform.localScale = new Vector3(scale, scale, scale);
		currentFighter.transform.position = new Vector3 (3, 0, 0);
		playerTurn = Random.Range(0,2);
		// Each back-up point is 3 units further out from the centre: -6 for the opponent and 6 for
		// the fighter.
		instanceBackUpPos = new Vector3 (instance.transform.position.x - 3, instance.transform.position.y, instance.transform.position.z);
		currentFighterBackUpPos = new Vector3 (currentFighter.transform.position.x + 3, currentFighter.transform.position.y, currentFighter.transform.position.z);
		// Each fish charges to the other's starting position, so these are read only after both
		// have been placed.
		instanceTargetPos = currentFighter.transform.position;
		currentFighterTargetPos = instance.transform.position;
		// (10 × scale)³ inverts the opponent's sizing: scale 0.5 gives 125 kg.
		currentFighterKg = currentFighter.transform.localScale.x * 10 * (currentFighter.transform.localScale.x * 10) * (currentFighter.transform.localScale.x * 10);
		FishAttacks ();
	}
	
	// Update is called once per frame
	void Update () {
	
		
		
		if (screenFader.color != Color.clear) {
			lerpTimer += Time.deltaTime;
			screenFader.color = Color.Lerp(Color.black, Color.clear, lerpTimer);
		}
		
		if (fishBackUp) {
			timer += Time.deltaTime;
			if (fightingFish == instance) {
				targetPos = instanceBackUpPos;
			}
			
			else if (fightingFish == currentFighter) {
				targetPos = currentFighterBackUpPos;
			}
			
			// The step grows with timer, so the back-up speeds up over time. MoveTowards returns
			// the exact target once it is within one step, which lets the equality check below
			// succeed.
			fightingFish.transform.position = Vector3.MoveTowards (fightingFish.transform.position, targetPos, 3 * timer);
			
			if (fightingFish.transform.position == targetPos) {
				fishBackUp = false;
				fishAttacking = true;
				timer = 0f;
			}
		}
		
		if (fishAttacking) {
			timer += Time.deltaTime;
			if (fightingFish == instance) {
				targetPos = instanceTargetPos;
			}
			
			else if (fightingFish == currentFighter) {
				targetPos = currentFighterTargetPos;
			}
			
			fightingFish.transform.position = Vector3.MoveTowards (fightingFish.transform.position, targetPos, 10 * timer);
			
			if (fightingFish.transform.position == targetPos) {
				fishAttacking = false;
				retreatAndImpact = true;
				// timer restarts at 1.2 and counts down during the impact phase, where it scales
				// how fast the defender is pushed.
				timer = 1.2f;
			}
		}
		
		if (retreatAndImpact) {
			print (timer);
			if (fightingFish == instance) {
				targetPos = currentFighterTargetPos;
				
				// The defender is pushed 0.5 units if the opponent is no heavier, otherwise by the
				// weight difference / 5. For example, a 30 kg opponent against a 20 kg fighter
				// pushes the fighter from x 3 to 5.
				if (ChillDude.opponentKg <= currentFighterKg) {
					impactTargetPos = new Vector3 (instanceTargetPos.x + .5f, instanceTargetPos.y, instanceTargetPos.z);
				}
				
				else {
					impactTargetPos = new Vector3 (instanceTargetPos.x + (ChillDude.opponentKg - currentFighterKg)/5f, instanceTargetPos.y, instanceTargetPos.z);
				}
			}
			
			else if (fightingFish == currentFighter) {
				// This mirrors the opponent's attack but pushes along -x. A 20 kg fighter against
				// a 30 kg opponent moves the opponent from -3 to -3.5.
				targetPos = instanceTargetPos;
				
				if (currentFighterKg <= ChillDude.opponentKg) {
					impactTargetPos = new Vector3 (currentFighterTargetPos.x - .5f, currentFighterTargetPos.y, currentFighterTargetPos.z);
				}
				
				else {
					impactTargetPos = new Vector3 (currentFighterTargetPos.x - (currentFighterKg - ChillDude.opponentKg)/5f, currentFighterTargetPos.y, currentFighterTargetPos.z);
				}
			}
			
			timer -= Time.deltaTime;
			
			timer2 += Time.deltaTime;
				
			fightingFish.transform.position = Vector3.MoveTowards (fightingFish.transform.position, targetPos, 5 * timer2);
			
			
			// The defender drifts at 0.02 × timer, so its push speed falls as timer counts down.
			waitingFish.transform.position = Vector3.MoveTowards (waitingFish.transform.position, impactTargetPos, .02f * timer);
			
			if (fightingFish.transform.position == targetPos) {
				retreatAndImpact = false;
				timer = 0f;
				timer2 = 0f;
				// The phase ends when the attacker is back at its start, and FishAttacks then
				// hands the next turn to the other fish.
				FishAttacks ();
			}
		}
			
		
    }
	
	void FishAttacks () {
		// playerTurn 0 makes the opponent attack and 1 makes CurrentFighter attack. It flips on
		// each call, so turns alternate.
		if (playerTurn == 0) {
			fightingFish = instance;
			waitingFish = currentFighter;
			playerTurn = 1;
		}
		
		else if (playerTurn == 1) {
			fightingFish = currentFighter;
			waitingFish = instance;
			playerTurn = 0;
		}
		
		fishBackUp = true;
	}
}
