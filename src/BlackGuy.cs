/*
 * Runs the fish buyer as a swipe-up conversation that prices PlayerScript.currentFighter by its
 * size and sells it on a second swipe. OnTriggerStay2D takes the first swipe and shows the offer
 * after 2 s, and DudeResponds then sets canReply. Update completes the sale by adding money,
 * lowering fishStorage and destroying the fish. inCollider tracks whether the player is still in
 * range, so delayed text only addresses a player who stayed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BlackGuy : MonoBehaviour {

	Animator anim;

	float timer;
	float randomFloat;
	float wiggleTimer;

	int swapInt;
	bool hasWiggled;

	PlayerScript playerScript;

	MeshRenderer blackGuyTextMesh;
	TextMesh blackGuyText;

	float fishMoney;
	bool canReply;
	bool inConversation;

	Vector2 initPos;
	bool touchBegin;

	/// <summary>
	/// Set when the offer is made and paid unchanged on the sale swipe.
	/// </summary>
	int sellingPrice;

	AudioSource blackSource;
	AudioSource offerAudio;

	Hook hookScript;

	/// <summary>
	/// True between the player's trigger enter and exit. DudeResponds reads it after its 3 s wait.
	/// </summary>
	bool inCollider;

	void Awake(){
		hookScript = GameObject.FindGameObjectWithTag("Hook").GetComponent<Hook>();
		offerAudio = GameObject.FindGameObjectWithTag("DudeDing").GetComponent<AudioSource>();

		anim = GetComponent<Animator>();

		playerScript = GameObject.FindGameObjectWithTag("Playa").GetComponent<PlayerScript>();

		blackGuyTextMesh = transform.Find("BlackGuyText").GetComponent<MeshRenderer>();
		blackGuyText = blackGuyTextMesh.GetComponent<TextMesh>();

		blackSource = blackGuyText.GetComponent<AudioSource>();
	}	


	void Update () {
		//this block of code was stolen from ChillDude for efficiency
		if (!playerScript.wantToFish){
			blackGuyText.gameObject.SetActive(true);
		} else if (playerScript.wantToFish){
			blackGuyText.gameObject.SetActive(false);
		}

		timer += Time.deltaTime;

		if ((timer > 3.0f) || (timer > 0.3f) && (swapInt == 0)) {
			swapInt = UnityEngine.Random.Range(1,4);
			anim.SetInteger("SwapAnimation",swapInt);
			if (swapInt >= 3){
				swapInt=0;
			}
			timer= 0.0f;
		}



		// Sale swipe, live only after an offer. Unlike the first-swipe handler, touchBegin clears
		// on any ended touch, so a short tap needs a new touch begin.
		if (canReply && Input.touchCount ==1){
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began){
				initPos = touch.position;
				touchBegin = true;
			}else if (touch.phase == TouchPhase.Ended && touchBegin){
				if (touch.position.y - initPos.y >50f){
					// Pays the price quoted at offer time. currentFighter is destroyed, so a later
					// first swipe finds no fish unless another one is selected.
					PlayerScript.money += sellingPrice;
					PlayerScript.fishStorage--;
					Destroy(PlayerScript.currentFighter);

					StartCoroutine(DudeResponds("There you go!",0f,true,false));
					playerScript.playerText.text = string.Empty;


					//plays a jingle audio on the hook cause it's 3D, because AudioSources are 3D or 2D. No 2.5D?!?

					hookScript.jingleSource.Play();

					canReply=false;
					inConversation = false;
				}
				touchBegin = false;
			}
		}
	}


	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Playa"){
			inCollider = true;
			playerScript.playerText.text = "Yes.";
			blackGuyText.text = "Wanna sell some fish?\n(Swipe up to reply)";
			blackGuyTextMesh.enabled = true;

			if (!blackSource.isPlaying && blackSource.enabled){
				blackSource.Play();
			}
		}
	}

	void OnTriggerExit2D(Collider2D other){
		canReply = false; 		//pretty self explanatory, but this can't be in a != playerScript.wanttofish conditional statement 
		//because of the boat upgrade being mid-way through a conversation.
		if (other.tag == "Playa"){
			touchBegin = false;
			inCollider = false;
			playerScript.playerText.text = "Yes.";
			blackGuyTextMesh.enabled = false;
			inConversation = false;
		}
	}

	IEnumerator DelayedAudio(float time, AudioSource audio){
		yield return new WaitForSeconds(time);
		audio.Play();
	}

	IEnumerator DelayedPlayerText(float time, string text){
		yield return new WaitForSeconds(time);
		playerScript.playerText.text = text;
	}

	void OnTriggerStay2D(Collider2D other){
		if (other.tag == "Playa" && !playerScript.wantToFish && !inConversation && Input.touchCount ==1){
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began){
				touchBegin = true;
				initPos = touch.position;
			}else if (touch.phase == TouchPhase.Ended && touchBegin){
				if (touch.position.y - initPos.y >50f){
					blackGuyTextMesh.enabled = false;
					inConversation = true;
					//pop audio sources
					playerScript.popAudio.Play();
					StartCoroutine(playerScript.PlayerText());
					if (PlayerScript.currentFighter != null){
						// The price is the cube of the x scale times 10, then times 5, truncated.
						// A scale of 0.2 gives 2, cubed 8, price 40. A scale of 0.35 gives 3.5,
						// cubed 42.875, price 214.
						float fishVolume = PlayerScript.currentFighter.transform.localScale.x*10f * 
									PlayerScript.currentFighter.transform.localScale.x*10f * 
									PlayerScript.currentFighter.transform.localScale.x*10f;
						sellingPrice = (int)(fishVolume * 5f);
						StartCoroutine(DelayedAudio(2f,offerAudio));
						StartCoroutine(DudeResponds("I'll buy your current selection for " + sellingPrice + " dollars. Okay?\n(Swipe up to sell)",2f,false,true));
					}else{
						StartCoroutine(DudeResponds("Bring me some fish and we can start talking.",2f,false,false));
						StartCoroutine(DelayedPlayerText(2f, "I have fish to sell."));
						inConversation = false;
					}
					touchBegin = false;
				}
			}
		}
	}
	/// <summary>
	/// resetAfter restores the idle prompt after 3 s but leaves inConversation alone, since the
	/// sale in Update already cleared it.
	/// </summary>
	IEnumerator DudeResponds(string response, float delayTime, bool resetAfter, bool replySoon){
		blackGuyTextMesh.enabled = false;
		yield return new WaitForSeconds(delayTime);
		blackGuyText.text = response;
		blackGuyTextMesh.enabled = true;
		if (replySoon && inConversation) canReply = true;
		if (resetAfter){
			yield return new WaitForSeconds(3f);
			blackGuyText.text = "Let me know if you have more fish to sell.\n(Swipe up to reply)";
			if (inCollider){
								playerScript.playerText.text = "I want to sell more fish.";
			}
		}
	}

}
