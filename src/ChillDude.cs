/*
 * Runs the fish fight host. It reports the last fight's result, pays winnings, raises the next
 * opponent's weight, and on a swipe-up fades into FightScene. Its static fields carry state across
 * scene loads and are saved by DataPersistence. Trigger.normalWinLose picks the greeting in
 * OnTriggerEnter2D and is reset to 0 once read. OnTriggerStay2D takes the first swipe. Update
 * takes the accept swipe, retags fish, disables the camera's child colliders and starts the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChillDude : MonoBehaviour {

	PlayerScript playerScript;

	MeshRenderer chillDudeTextMesh;
	public TextMesh chillDudeText;

	bool canReply;
	bool inConversation;

	float lerpTimer;
	bool startLerpTimer;

	UIScript UIS;

	Vector2 initPos;
	bool touchBegin;

	bool hasEarned;

	/// <summary>
	/// Counts wins since the last ad. From the fifth win the ad button replaces the change fighter
	/// button, and AdManager.ShowAd sets the count back to 0.
	/// </summary>
	public static int timeForAd = 0;

	AudioSource chillSource;
	AudioSource offerAudio;
	AudioSource fightAudio;

	public static int earnedMoney;

	MainCamera mainCamera;

	/// <summary>
	/// Weight of the next opponent. It is replaced on first load by a value from 1 to 1.5 and grows
	/// after every win.
	/// </summary>
	public static float opponentKg = 512f;
	public static bool firstLoad = true;

	void Awake(){
		fightAudio = GetComponent<AudioSource>();

		offerAudio = GameObject.FindGameObjectWithTag("DudeDing").GetComponent<AudioSource>();

		// Static fields survive scene loads, so this check stops opponentKg being rerolled each
		// time the scene returns.
		if (firstLoad){
			opponentKg = Random.Range(1f,1.5f);
			firstLoad = false;
		}

		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MainCamera>();

		UIS = GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<UIScript>();

		playerScript = GameObject.FindGameObjectWithTag("Playa").GetComponent<PlayerScript>();

		chillDudeTextMesh = transform.Find("ChillDudeText").GetComponent<MeshRenderer>();
		chillDudeText = chillDudeTextMesh.GetComponent<TextMesh>();

		chillSource = chillDudeText.GetComponent<AudioSource>();


	}


	void Update () {
		if (!playerScript.wantToFish){
			chillDudeText.gameObject.SetActive(true);
		} else if (playerScript.wantToFish){
			chillDudeText.gameObject.SetActive(false);
		}

		if (startLerpTimer){
			lerpTimer += Time.deltaTime;
			// Color.Lerp clamps t at 1, so about 1 s after the accept the fader is exactly black,
			// the equality below holds and FightScene loads.
			UIS.screenFader.color = Color.Lerp(Color.clear, Color.black, 1f*lerpTimer);

			if (UIS.screenFader.color == Color.black){
				Application.LoadLevel("FightScene");
			}
		}

		if (canReply && Input.touchCount ==1){
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began){
				initPos = touch.position;
				touchBegin = true;
			}else if (touch.phase == TouchPhase.Ended && touchBegin){
				if (touch.position.y - initPos.y >50f){
					
					fightAudio.Play();

					PlayerScript.startingLocation = new Vector3(-7.5f,0.36f,2.23f);

					StartCoroutine(DudeResponds("Good Luck!",0f,false,false));

					foreach (BoxCollider2D colliders in mainCamera.GetComponentsInChildren<BoxCollider2D>()){
						colliders.enabled = false;
					}

					// Stops at the first null, so caughtFishes must be filled from index 0 upward.
					// The Fish tag lets FishCollision destroy them on contact, while the fighter
					// gets its own tag instead.
					for (int i = 0; i < PlayerScript.caughtFishes.Length; i++){
						if (PlayerScript.caughtFishes[i] == null){
							break;
						}
						PlayerScript.caughtFishes[i].tag = "Fish";
					}

					PlayerScript.currentFighter.tag = "CurrentFighter";

					startLerpTimer = true;
					canReply=false;
					inConversation = false;
					touchBegin = false;

				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Playa"){
			//play the chilldudetext specifically
			if (!chillSource.isPlaying && chillSource.enabled){
				chillSource.Play();
			}
			// 2 is a lost fight, 1 a won one and 0 no pending result. Each branch resets it to 0
			// so a result is reported once.
			if (Trigger.normalWinLose == 2){
				chillDudeText.text = "Looks like your fish died, bro.\nWanna fight again? (Swipe up to reply)";
				Trigger.normalWinLose = 0;
			} else if (Trigger.normalWinLose == 1){
				timeForAd++;
				if (timeForAd >4){
					UIS.changeFighterButton.SetActive(false);
					UIS.adButton.SetActive(true);
				}
				// Example: opponentKg 1.2 pays 12 to 24 dollars, truncated to int.
				earnedMoney = (int)Random.Range(opponentKg*10,opponentKg*20);
				PlayerScript.money += earnedMoney;
				chillDudeText.text = "Well done! You just earned yourself " + earnedMoney + " dollars.\nWanna fight again? (Swipe up to reply)";
				
				// Growth shrinks with weight. Under 20 kg it adds 1 to 2 kg. Under 50 it adds 5%
				// to 10%, so 30 gains 1.5 to 3. Under 1000 it adds 2.5% to 5%, and above that
				// 1.25% to 2.5%.
				if (opponentKg < 20f){
					opponentKg += 1f+Random.Range(0f,1f);
				}else if (opponentKg < 50f){
					opponentKg += Random.Range(opponentKg/20,opponentKg/10);
				}else if (opponentKg < 1000f){
					opponentKg+= Random.Range(opponentKg/40,opponentKg/20);
				}else{
					opponentKg += Random.Range(opponentKg/80,opponentKg/40);
				}
				Trigger.normalWinLose = 0;
			} else if (Trigger.normalWinLose == 0){
				chillDudeText.text = "Wanna enter a fish fight?\n(Swipe up to reply)";
			}

			playerScript.playerText.text = "Yes.";
			chillDudeTextMesh.enabled = true;



		}
	}
	void OnTriggerExit2D(Collider2D other){
		canReply = false; 		//pretty self explanatory, but this can't be in a != playerScript.wanttofish conditional statement 
		//because of the boat upgrade being mid-way through a conversation.
		if (other.tag == "Playa"){
			touchBegin = false;
			// Leaving restores the change fighter button in case a win showed the ad button.
			UIS.changeFighterButton.SetActive(true);
			UIS.adButton.SetActive(false);
			playerScript.playerText.text = "Yes.";
			chillDudeTextMesh.enabled = false;
			inConversation = false;
		}
	}

	IEnumerator DelayedAudio(float time, AudioSource audio){
		yield return new WaitForSeconds(time);
		audio.Play();
	}

	void OnTriggerStay2D(Collider2D other){
		if (other.tag == "Playa" && !playerScript.wantToFish && !inConversation && Input.touchCount ==1){
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began){
				touchBegin = true;
				initPos = touch.position;
			}else if (touch.phase == TouchPhase.Ended && touchBegin){
				if (touch.position.y - initPos.y >50f){
					chillDudeTextMesh.enabled = false;
					inConversation = true;
					//pop audio sources
					playerScript.popAudio.Play();
					StartCoroutine(playerScript.PlayerText());
					// Without a fighter, the refusal uses resetAfter and no reply is offered.
					if (PlayerScript.currentFighter != null){
						StartCoroutine(DelayedAudio(2f,offerAudio));
						StartCoroutine(DudeResponds("Cool, I'll find an opponent for you. Ready?\n(Swipe up to start fight)",2f,false,true));
					}else{
						StartCoroutine(DudeResponds("Get a fighter fish first.",2f,true,false));
					}
					touchBegin = false;
				}
			}
		}
	}
	/// <summary>
	/// Replies open only if the player is still talking after the delay. With resetAfter, the idle
	/// prompt returns 3 s later and the conversation ends.
	/// </summary>
	IEnumerator DudeResponds(string response, float delayTime, bool resetAfter, bool replySoon){
		chillDudeTextMesh.enabled = false;
		yield return new WaitForSeconds(delayTime);
		chillDudeText.text = response;
		chillDudeTextMesh.enabled = true;
		if (replySoon && inConversation) canReply = true;
		if (resetAfter){
			yield return new WaitForSeconds(3f);
			chillDudeText.text = "Let me know when you're ready to fight.\n(Swipe up to reply)";
			if (inConversation) playerScript.playerText.text = "I'm ready!";
			inConversation = false;
		}
	}
}
