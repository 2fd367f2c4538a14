/*
 * Runs the boat seller as a swipe-up conversation that offers the next entry in boats at the
 * matching boatPrices entry. OnTriggerEnter2D shows the greeting. OnTriggerStay2D takes the first
 * swipe and makes the offer, and Update takes the second swipe once DudeResponds has set canReply.
 * A purchase changes the static PlayerScript.money and currentBoatInt and swaps the player's
 * FrontBoat sprite. OnTriggerExit2D ends the conversation, and DudeResponds checks inConversation
 * after each wait before reopening replies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AsianGuy : MonoBehaviour {

	Animator anim;

	float timer;
	float randomFloat;
	float wiggleTimer;

	int swapInt;
	bool hasWiggled;

	PlayerScript playerScript;

	MeshRenderer asianGuyTextMesh;
	TextMesh asianGuyText;

	bool canReply;
	bool inConversation;

	bool keyPressed;

	Vector2 initTouch;
	bool touchBegin;

	AudioSource asianSource;
	AudioSource offerAudio;
	Hook hookScript;

	//only player int should be saved as 0 < int < 6
	public string[] boats = new string[]{ "Cheap Boat",
	"Quality Boat",
	"High-Level Boat",
	"Majestic Boat",
		"Fantastic Boat",
		"Epic Boat"};

	/// <summary>
	/// Price of the boat at the same index in boats. A purchase pays the entry one past
	/// PlayerScript.currentBoatInt: owning index 1 costs 1000 for High-Level Boat.
	/// </summary>
	int[] boatPrices = new int[]{ 0,
		100,
		1000,
		10000,
		100000,
		1000000};

	public int[] boatStorage = new int[] {1,2,3,4,5,6};
	/// <summary>
	/// Indexed like boats. The bought boat's sprite comes from the same next index.
	/// </summary>
	public Sprite[] boatSprites = new Sprite[6];

	void Awake(){
		hookScript = GameObject.FindGameObjectWithTag("Hook").GetComponent<Hook>();

		offerAudio = GameObject.FindGameObjectWithTag("DudeDing").GetComponent<AudioSource>();
		anim = GetComponent<Animator>();

		playerScript = GameObject.FindGameObjectWithTag("Playa").GetComponent<PlayerScript>();

		asianGuyTextMesh = transform.Find("AsianGuyText").GetComponent<MeshRenderer>();
		asianGuyText = asianGuyTextMesh.GetComponent<TextMesh>();

		asianSource = asianGuyText.GetComponent<AudioSource>();
	}	

	void Update () {
		//this block of code was stolen from ChillDude for efficiency
		if (!playerScript.wantToFish){
			asianGuyText.gameObject.SetActive(true);
		} else if (playerScript.wantToFish){
			asianGuyText.gameObject.SetActive(false);
		}

		timer += Time.deltaTime;

		// && binds tighter than ||, so the animation swaps after 3 s, or after only 0.3 s when
		// swapInt is 0. Range(1,4) yields 1 to 3, and a 3 resets swapInt to 0, so the swap after
		// it comes quickly.
		if ((timer > 3.0f)||(timer > 0.3f)&&(swapInt==0)){
			swapInt = Random.Range(1,4);
			anim.SetInteger("SwapAnimation",swapInt);
			if (swapInt >= 3){
				swapInt=0;
			}
			timer= 0.0f;
		}

		// Second swipe of a conversation, live only after an offer was shown. A swipe is a touch
		// that ends more than 50 pixels above where it began.
		if (canReply && Input.touchCount ==1){
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began){
				initTouch = touch.position;
				touchBegin = true;
			}else if (touch.phase == TouchPhase.Ended && touchBegin){
				if (touch.position.y - initTouch.y >50f){
					//upgrade boat conditional statement
					if (PlayerScript.money >= boatPrices[PlayerScript.currentBoatInt+1]){
						PlayerScript.money -=boatPrices[PlayerScript.currentBoatInt+1];
						playerScript.transform.Find("FrontBoat").GetComponent<SpriteRenderer>().sprite = boatSprites[PlayerScript.currentBoatInt+1];
						PlayerScript.currentBoatInt ++;
						//code thanking you for upgrade
						StartCoroutine(DudeResponds("There you go!",0f,true,false));


						hookScript.jingleSource.Play();
					} else {
						//code for failing to give you upgrade
						StartCoroutine(DudeResponds("You don't have enough money, dude!",0f,true,false));
					}

					canReply=false;
					touchBegin = false;
				}
			}
		}
	}
		

	void OnTriggerEnter2D(Collider2D other){

		// Plays for any entering collider, before the Playa tag check.
		if (!asianSource.isPlaying && asianSource.enabled){
			asianSource.Play();
		}

		if (other.tag == "Playa"){
			playerScript.playerText.text = "Yes.";
			asianGuyText.text = "Wanna upgrade your boat?\n(Swipe up to reply)";
			asianGuyTextMesh.enabled = true;
		}
	}

	void OnTriggerExit2D(Collider2D other){
		canReply = false; 		//pretty self explanatory, but this can't be in a != playerScript.wanttofish conditional statement 
								//because of the boat upgrade being mid-way through a conversation.
		if (other.tag == "Playa"){
			touchBegin = false;
			playerScript.playerText.text = "Yes.";
			asianGuyTextMesh.enabled = false;
			inConversation = false;
		}
	}

	IEnumerator DelayedAudio(float time, AudioSource audio){
		yield return new WaitForSeconds(time);
		audio.Play();
	}

	void OnTriggerStay2D(Collider2D other){
		// First swipe is accepted only while the player is in range, not fishing and not already
		// talking. inConversation blocks repeats until a reply or an exit clears it.
		if (other.tag == "Playa" && !playerScript.wantToFish && !inConversation && Input.touchCount ==1){
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began){
				touchBegin = true;
				initTouch = touch.position;
			}else if (touch.phase == TouchPhase.Ended && touchBegin){
				if (touch.position.y - initTouch.y >50f){


					asianGuyTextMesh.enabled = false;
					inConversation = true;
					playerScript.popAudio.Play();
					StartCoroutine(playerScript.PlayerText());
					// The offer appears 2 s later with replySoon set, which is what opens the
					// purchase swipe in Update.
					if (PlayerScript.currentBoatInt < boats.Length-1){
						StartCoroutine(DelayedAudio(2f,offerAudio));
						StartCoroutine(DudeResponds("I can offer you a " + boats[PlayerScript.currentBoatInt+1] + "\n for $" + boatPrices[PlayerScript.currentBoatInt+1]+", deal?\n(Swipe up to buy)",2f,false,true));
					}else {
						StartCoroutine(DudeResponds("You already have the best boat, dude.",2f,false,false));
					}
					touchBegin = false;
				}
			}
		}
	}
	/// <summary>
	/// Hides the text for delayTime, then shows the response. Replies open only if the player is
	/// still talking, since leaving the trigger during the wait clears inConversation. With
	/// resetAfter, the idle prompt returns 3 s later and the conversation ends.
	/// </summary>
	IEnumerator DudeResponds(string response, float delayTime, bool resetAfter, bool replySoon){
		asianGuyTextMesh.enabled = false;
		yield return new WaitForSeconds(delayTime);
		asianGuyText.text = response;
		asianGuyTextMesh.enabled = true;
		if (replySoon && inConversation) canReply = true;
		if (resetAfter){
			yield return new WaitForSeconds(3f);
			asianGuyText.text = "Let me know if you need another upgrade.\n(Swipe up to reply)";
			if (inConversation) playerScript.playerText.text = "I need a boat.";
			inConversation = false;
		}
	}

}
