/*
 * Runs a rod-shop character. It hides its speech text while the player wants to fish, and it swaps
 * idle animations on itself and on the ChillDude animator. It also handles a two-swipe
 * conversation with the Playa object. A swipe up inside the trigger, read in OnTriggerStay2D,
 * starts the talk, and DudeResponds shows the next rod's name and price and opens canReply. A
 * second swipe, read in Update while canReply holds, buys that rod if PlayerScript.money covers
 * its price. rods, rodPrices and rodSprites are indexed by PlayerScript.currentRodInt.
 */
using UnityEngine;
using System.Collections;

public class Dude : MonoBehaviour {
    
	public Sprite[] rodSprites;
	/// <summary>
	/// rods and rodPrices run in parallel with 28 entries each: index i is a rod name and its
	/// price, and index 0 costs 0.
	/// </summary>
	public string[] rods = new string[] {"Casual Rod", "Lucky Rod", "Classic Rod", "Quality Rod", "Splendid Rod", "Tremendous Rod", "Flashy Rod", "Shiny Rod", "Adorable Rod",
		"Elegant Rod", "Marvelous Rod", "Complex Rod", "Advanced Rod", "Fantastic Rod", "Awesome Rod", "Power-Rod", "Incredible Rod", "Amazing Rod", "Super-Rod",
		"Royal Rod", "Majestic Rod", "Bronze Rod", "Silver Rod", "Gold Rod", "Diamond Rod", "Platinum Rod", "Titanium Rod", "Epic Rod"};
	
	private int[] rodPrices = new int[] {0, 50, 125, 300, 780, 1950, 4900, 7500, 10000, 12000, 14500, 18000, 23000, 29000, 36000, 45000, 56000, 70000,
		90000, 110000, 140000, 170000, 210000, 270000, 330000, 420000, 520000, 650000};
	
	private Animator anim;
    private float timer;
	private float randomFloat;
	
	private float wiggleTimer;
	
	private int swapInt;
	
	private bool hasWiggled;
	
	private PlayerScript playerScript;
	
	private MeshRenderer dudeTextMesh;
	private TextMesh dudeText;
	
	private bool canReply;
	private bool inConversation;
	
	private Animator chillAnim;
	
	private Vector2 initPos;
	
	private bool touchBegin;
	
	private AudioSource dingSource;
	
	private AudioSource offerAudio;
	
	private Hook hookScript;
	
	void Awake () {
		hookScript = GameObject.FindGameObjectWithTag("Hook").GetComponent<Hook>();
		offerAudio = GameObject.FindGameObjectWithTag ("DudeDing").GetComponent<AudioSource> ();
		chillAnim = GameObject.FindGameObjectWithTag ("ChillDude").GetComponent<Animator> ();
		anim = GetComponent<Animator>();
		playerScript = GameObject.FindGameObjectWithTag ("Playa").GetComponent<PlayerScript> ();
		dudeTextMesh = transform.Find ("DudeText").GetComponent<MeshRenderer> ();
		dudeText = dudeTextMesh.GetComponent<TextMesh>();
		dingSource = dudeText.GetComponent<AudioSource>();
	}
	
	void Update () {
		if (!playerScript.wantToFish) {
			dudeText.gameObject.SetActive(true);
		}
		
		else if (playerScript.wantToFish) {
			dudeText.gameObject.SetActive(false);
		}
		timer += Time.deltaTime;
		
		// A new animation is picked after 3 s, or after 0.3 s when swapInt is 0. Random.Range(1,
		// 4) on ints gives 1, 2 or 3, and a 3 resets swapInt to 0, so the next swap comes after
		// 0.3 s instead of 3 s.
		if (timer > 3 || (timer > 0.3f && swapInt == 0)) {
			
			swapInt = Random.Range (1, 4);
			
			anim.SetInteger("SwapAnimation", swapInt);
			
			chillAnim.SetInteger("SwapAnimation", swapInt);
			
			if (swapInt >= 3) {
				swapInt = 0;
			}
			
			timer = 0;
		}
		
		// This is the second swipe. canReply is set only by DudeResponds when an offer is shown
		// with replySoon while inConversation still holds.
		if (canReply && Input.touchCount == 1) {
			Touch t0 = Input.GetTouch (0);
			
			if (t0.phase == TouchPhase.Began) {
				initPos = t0.position;
				touchBegin = true;
			}

			
			else if (t0.phase == TouchPhase.Ended) {
				// A swipe counts when the touch ends more than 50 pixels above where it began, and
				// its Began phase was seen.
				if (t0.position.y - initPos.y > 50f && touchBegin) {
					
					// Example: with currentRodInt 0 and money 60, the Lucky Rod at index 1 costs
					// 50, which leaves money 10 and currentRodInt 1.
					if (PlayerScript.money >= rodPrices[PlayerScript.currentRodInt + 1]) {
						PlayerScript.money -= rodPrices[PlayerScript.currentRodInt + 1];
						playerScript.transform.Find("Rod").GetComponent<SpriteRenderer>().sprite = rodSprites[PlayerScript.currentRodInt+1];
						// The increment comes after the price and sprite lookups, so both use the
						// same next index.
						PlayerScript.currentRodInt++;
						StartCoroutine(DudeResponds ("There you go!", 0f, true, false));
						hookScript.jingleSource.Play ();
						
					}

					else {
						playerScript.playerText.text = "Gimme a rod, lad.";
						StartCoroutine(DudeResponds ("You don't have enough money, dude!", 0f, true, false));
					}
					
					// The buy window closes whether the purchase worked or not. DudeResponds with
					// resetAfter later clears inConversation, so a new first swipe can start
					// another offer.
					canReply = false;
					touchBegin = false;
				}	
					
			}

		}
	}
	
	private void OnTriggerEnter2D(Collider2D other) {

		if (other.tag == "Playa") {
			dudeTextMesh.enabled = true;
			playerScript.playerText.text = "Yes.";
			dudeText.text = "Wanna upgrade your rod?\n(Swipe up to reply)";
			dudeTextMesh.enabled = true;
			if (!dingSource.isPlaying && dingSource.enabled) {
				dingSource.Play();
			}
		}
		
	}
	
	private void OnTriggerExit2D(Collider2D other) {
		
		// canReply is cleared for any exiting collider, not just the player.
		canReply = false;
			
		if (other.tag == "Playa") {
			
			

		
				touchBegin = false;
				
				dudeTextMesh.enabled = false;
				
				playerScript.playerText.text = "Yes.";
				
				inConversation = false;
			

		}
		
	}
	
	private void OnTriggerStay2D(Collider2D other) {
		
		// This is the first swipe. It is read only while the player is inside the trigger, isn't
		// fishing and has no conversation running, and it uses the same 50-pixel rule as Update.
		if (other.tag == "Playa" && !playerScript.wantToFish && !inConversation && Input.touchCount == 1) {
			Touch t0 = Input.GetTouch (0);
			
			if(t0.phase == TouchPhase.Began) {
				touchBegin = true;
				initPos = t0.position;
			}

			else if (t0.phase == TouchPhase.Ended) {
				
				if(t0.position.y - initPos.y > 50f && touchBegin) {
					
				
				
				dudeTextMesh.enabled = false;
			
				inConversation = true;
			
				playerScript.popAudio.Play ();
			
				StartCoroutine(playerScript.PlayerText());
				
					// The last index of rods has no next rod, so the best-rod message is shown
					// instead of an offer.
					if(PlayerScript.currentRodInt < rods.Length-1) {
						
						StartCoroutine(DelayedAudio (2f, offerAudio));
						
						// The 2 s delay matches DelayedAudio's 2 s, so the text and the offer
						// sound appear together. replySoon true is what lets this reply open the
						// buy window.
						StartCoroutine(DudeResponds ("I can offer you a " + rods[PlayerScript.currentRodInt+1] + "\n for $" + rodPrices[PlayerScript.currentRodInt+1]
						+ ", deal? (Swipe up to buy)", 2, false, true));
					}
			
					else {
				
						StartCoroutine(DudeResponds ("Wait a minute...\nYou already have the best rod!", 2, false, false));
					}
					
				}
				
				// Reset after every Ended touch, swipe or not, so the next swipe needs its own
				// Began phase.
				touchBegin = false;
			}
			
		}
	}
	
	IEnumerator DelayedAudio(float time, AudioSource audio) {
		yield return new WaitForSeconds (time);
		
		audio.Play ();
	}
	
	/// <summary>
	/// Hides the text, waits delayTime, then shows response. canReply is set only if inConversation
	/// still holds, and leaving the trigger clears inConversation. With resetAfter, it shows the
	/// follow-up prompt 3 s later and clears inConversation.
	/// </summary>
	IEnumerator DudeResponds (string response, float delayTime, bool resetAfter, bool replySoon) {
		dudeTextMesh.enabled = false;
				
			yield return new WaitForSeconds (delayTime);
				
			dudeText.text = response;
				
			dudeTextMesh.enabled = true;
				
		if (replySoon && inConversation) {
			canReply = true;
		}
			
		if (resetAfter) {
			yield return new WaitForSeconds (3);
			
			dudeText.text = "Anything else you want?\n(Swipe up to reply)";
			
			inConversation = false;
		}
		
	}
	
	
}
