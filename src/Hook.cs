/*
 * Runs the hook's catch cycle. A fish touching the trigger is pulled onto the hook, every other
 * free fish loses its collider, and a marker sweeps back and forth between two lines beneath the
 * hook. CheckHook is called from outside to judge the marker: outside the lines while the hook is
 * below y 0.8, the fish is released with a red fade; otherwise the lines flash green. Once the
 * hook is above 0.8 with boat space left, Update records the catch into PlayerScript's static
 * totals. Flags set in one frame are consumed by Update in later frames, and they carry the state
 * between steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Hook : MonoBehaviour {
	
	public bool fishOnHook;
	bool timeToDisable, hasWiggled;
	/// <summary>
	/// randomFloat is the current wiggle offset from FixedUpdate, reused as the hooked fish's tilt;
	/// lerpTimer drives the fade to clear and lerpTimer2 the green flash.
	/// </summary>
	float randomFloat, xPosition, lerpTimer, lerpTimer2;
	bool moveLeft, xPositionSet, fadeToGreen = true;
	/// <summary>
	/// Depth of the hook, set to the negated world y each Update, so it grows as the hook sinks.
	/// </summary>
	public float debth;
	bool rotateFish, fadeLines, greenLines, canSwipe;
	/// <summary>
	/// Raised when a catch is stored and cleared again by the next Update.
	/// </summary>
	public bool keepFishing;
	bool fishCaught;
	bool fadeFromGreen;
	public Text keepOrThrowText;
	private PlayerScript playerScript;
	private GameObject[] fishes;
	private GameObject hookedFish;
	private GameObject whiteLine1, whiteLine2, whiteArrow;
	SpriteRenderer whiteLine1Renderer, whiteLine2Renderer, whiteArrowRenderer;
	Quaternion fishRotation;
	Canvas mainCanvas;
	Image plusFish;
	AsianGuy asianGuyScript;
	UIScript UIS;
	public float fishDebth;
	Transform fishParent;
	float rotateTimer;
	Vector2 initTouch;
	bool touchBegin;
	AudioSource audioSource;
	public AudioSource jingleSource;

	void Awake(){
		jingleSource = transform.Find("Worm").GetComponent<AudioSource>();
		audioSource = GetComponent<AudioSource>();
		fishParent = GameObject.FindGameObjectWithTag("FishParent").transform;
		UIS = GameObject.FindGameObjectWithTag ("MainCanvas").GetComponent<UIScript> ();
		asianGuyScript = GameObject.FindGameObjectWithTag ("AsianGuy").GetComponent<AsianGuy>();
		mainCanvas = GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<Canvas>();
		keepOrThrowText = mainCanvas.transform.Find("KeepOrThrowText").GetComponent<Text>();
		plusFish = mainCanvas.transform.Find("PlusFishImage").GetComponent<Image>();
		playerScript = transform.parent.GetComponent<PlayerScript> ();
		whiteLine1 = GameObject.FindGameObjectWithTag("WhiteLine1");
		whiteLine2 = GameObject.FindGameObjectWithTag("WhiteLine2");
		whiteArrow = GameObject.FindGameObjectWithTag("WhiteArrow");
		xPosition = whiteLine1.transform.position.x;
		whiteLine1Renderer = whiteLine1.GetComponent<SpriteRenderer>();
		whiteLine2Renderer = whiteLine2.GetComponent<SpriteRenderer>();
		whiteArrowRenderer = whiteArrow.GetComponent<SpriteRenderer>();
		HideLines();
	}

	void OnTriggerStay2D (Collider2D other){
		// Matches both free fish and the one already hooked, so the pull toward the hook continues
		// every frame the fish stays in the trigger.
		if(other.gameObject.tag.StartsWith("Fish")){
			hookedFish = other.gameObject; // Store fish for later
			// True only on first contact, since the fish is retagged below; its starting rotation
			// and depth are kept for the release and for the records.
			if(hookedFish.tag == "Fish"){
				fishRotation = hookedFish.transform.rotation;
				fishDebth = -hookedFish.transform.position.y;
				audioSource.Play();
			}
			hookedFish.transform.position = Vector3.MoveTowards(other.gameObject.transform.position, new Vector3(transform.position.x - 0.1f, transform.position.y - 0.1f, transform.position.z), Time.deltaTime * 40f); // Bring fish onto hook

			// The new tag keeps this fish out of the Fish searches here, in CheckHook and in
			// SpawnFishes.
			hookedFish.tag = "FishHooked";
			SetXPosition();
			fishOnHook = true;
			timeToDisable = true;
			playerScript.anim.SetBool ("FishOnHook", true);
			// randomFloat lies within ±0.03, so each frame tilts the fish by up to 9 degrees.
			hookedFish.transform.Rotate(-Vector3.forward * (randomFloat * 300f));
			if(timeToDisable){
				fishes = GameObject.FindGameObjectsWithTag("Fish"); // Grab all fishes
				foreach (GameObject fish in fishes)
				{
					fish.GetComponent<BoxCollider2D>().enabled = false; // Disable hook collision with fishes
				}
				timeToDisable = false;
			}
			if(fishOnHook){
				// Above y 0.8 the lines are hidden; below it the marker keeps sweeping.
				if(transform.position.y > 0.8f){
					HideLines();
				}
				else {
					WhiteLines();
				}
			}
		}
	}

	void SetXPosition(){
		// Runs once per bite; CheckHook and the catch in Update clear the flag, so the next fish
		// starts the marker at the left line again.
		if(!xPositionSet){ // if flag is inactive / false
			xPosition = whiteLine1.transform.position.x;
			xPositionSet = true;
			moveLeft = false;
		}
	}

	/// <summary>
	/// &amp;&amp; binds tighter than ||, so the escape branch needs the hook below y 0.8 and the
	/// marker either left of line one or right of line two.
	/// </summary>
	public void CheckHook (){
		if(fishOnHook){
			if(whiteArrow.transform.position.x < whiteLine1.transform.position.x && transform.position.y < 0.8f || whiteArrow.transform.position.x > whiteLine2.transform.position.x && transform.position.y < 0.8f){
				hookedFish.GetComponent<BoxCollider2D>().enabled = false;
				GameObject[] fishes2 = GameObject.FindGameObjectsWithTag("Fish");
				foreach (GameObject fish in fishes2)
				{
					fish.GetComponent<BoxCollider2D>().enabled = true;
				}
				hookedFish.tag = "Fish";
				xPositionSet = false;
				fadeLines = true;
				fishOnHook = false;
				playerScript.anim.SetBool ("FishOnHook", false);
				// The hook returns to its resting local x, and rotateFish lets Update ease the
				// freed fish back.
				transform.localPosition = new Vector3(-0.43f, transform.localPosition.y, transform.localPosition.z);
				rotateFish = true;
			}
			else {
				// A catch can be kept only above y 0.8 and while fishStorage is under the current
				// boat's capacity; at or below 0.8 a pending keep is cancelled, and above 0.8 with
				// a full boat canSwipe keeps its earlier value.
				if(transform.position.y > 0.8f && PlayerScript.fishStorage < asianGuyScript.boatStorage[PlayerScript.currentBoatInt]){
					keepOrThrowText.enabled = true;
					canSwipe = true;
				}
				else if(transform.position.y <= 0.8f){
					canSwipe = false;
				}
				greenLines = true;
			}
		}
	}

	void WhiteLines(){
		float headstart;
		// Marker speed in units per second: 1 until depth 140, then depth/100 - 0.4, so depth 200
		// gives 1.6 and both rules give 1 at 140.
		if(debth < 140f){
			headstart = 1f * Time.deltaTime;
		}
		else {
			headstart = 1f * Time.deltaTime * (debth/100 - 0.4f);
		}
		if(!moveLeft){
				xPosition += headstart;
				// The marker turns 0.2 past each line, so at each end it briefly sits outside the
				// safe span.
				if(xPosition > whiteLine2.transform.position.x + 0.2f){
					moveLeft = true;
				}
			}
			else if (moveLeft){
				xPosition -= headstart;
				if(xPosition < whiteLine1.transform.position.x - 0.2f){
					moveLeft = false;
				}
			}
			ShowLines();
			// Lines and marker follow the hook 1.7 units below it.
			whiteLine1.transform.position = new Vector3(whiteLine1.transform.position.x, transform.position.y - 1.7f, whiteLine1.transform.position.z);
			whiteLine2.transform.position = new Vector3(whiteLine2.transform.position.x, transform.position.y - 1.7f, whiteLine2.transform.position.z);

			whiteArrow.transform.position = new Vector3(xPosition, transform.position.y - 1.7f, whiteArrow.transform.position.z);	
	}

	void ShowLines(){
		whiteLine1Renderer.enabled = true;
		whiteLine2Renderer.enabled = true;
		whiteArrowRenderer.enabled = true;
	}

	void HideLines(){
		whiteLine1Renderer.enabled = false;
		whiteLine2Renderer.enabled = false;
		whiteArrowRenderer.enabled = false;
	}

	void FixedUpdate(){
		// Alternates each physics step between shifting the hook by up to ±0.15 and undoing that
		// shift, so it shakes without drifting.
		if(fishOnHook && !hasWiggled){
			randomFloat = Random.Range(-0.03f, 0.03f);
			transform.position += new Vector3(randomFloat * 5, 0f);
			hasWiggled = true;
		}
		else if(fishOnHook && hasWiggled){
			transform.position += new Vector3(-randomFloat * 5, 0f);
			hasWiggled = false;
		}
	}

	void Update(){

		if(keepFishing){
			keepFishing = false;
		}

		debth = -transform.position.y;

		if(fadeLines){
			FadeLines(Color.red);
		}

		if(greenLines){
			GreenLines();
		}
		if(fadeFromGreen){
			FadeLines(Color.green);
		}
			// Swiping to keep
		if(canSwipe){
			// Once CheckHook allows it, the catch is stored on the next Update.
			xPositionSet = false;
			fadeFromGreen = true;
			fishOnHook = false;
			keepOrThrowText.text = "\nYou caught a " + hookedFish.name + "!";
			jingleSource.Play();
			transform.localPosition = new Vector3(
				-0.43f, 0.49f, -0.94f
				);
			// Fills the first empty slot; if every slot already holds a fish, this one is not
			// listed.
			for (int i = 0; i < PlayerScript.caughtFishes.Length; i++){
				if(PlayerScript.caughtFishes[i] == null){
					PlayerScript.caughtFishes[i] = hookedFish;
					break;
				}
			}
			if(PlayerScript.currentFighter == null){
				PlayerScript.currentFighter = PlayerScript.caughtFishes[0];
			}
			hookedFish.transform.SetParent(fishParent);
			// The count never passes the current boat's capacity, and reaching it shows the
			// warning.
			if(PlayerScript.fishStorage < asianGuyScript.boatStorage[PlayerScript.currentBoatInt]){
				PlayerScript.fishStorage++;
			}
			if(PlayerScript.fishStorage >= asianGuyScript.boatStorage[PlayerScript.currentBoatInt]){
				UIS.warningText.text = "You can't store more fish in your current boat.";
			}
			if(fishDebth > PlayerScript.deepestCatch){
				// The comparison uses the unrounded depth, while the stored record is rounded to
				// one decimal.
				PlayerScript.deepestCatch = (float) System.Math.Round(fishDebth, 1);
			}
			// Weight is ten times the x scale, cubed: scale 0.15 gives 1.5 cubed = 3.375;
			// SpawnFishes names fish with the same formula.
			float weight = hookedFish.transform.localScale.x * 10 * (hookedFish.transform.localScale.x * 10) * (hookedFish.transform.localScale.x * 10);
			if(weight > PlayerScript.biggestCatch){
				PlayerScript.biggestCatch = weight;
			}
			playerScript.CheckFishDex(hookedFish);
			playerScript.CheckForAchievements(fishDebth, weight);
			plusFish.enabled = true;
			StartCoroutine("OverText");
			playerScript.anim.SetBool ("FishOnHook", false);
			canSwipe = false;
			keepFishing = true;
			hookedFish.GetComponent<Rigidbody2D>().isKinematic = true;
			hookedFish.transform.position = new Vector3(0f, 10f, 0f);
			hookedFish.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		}

		// Rotation on lift
		if (rotateFish && hookedFish != null){
			// After an escape, eases the fish back to its rotation from the bite and lowers it to
			// y -0.5 at 3 units per second; the 1.5 s timer ends this even if neither target is
			// reached.
			rotateTimer += Time.deltaTime;
			hookedFish.transform.rotation = Quaternion.Lerp(hookedFish.transform.rotation, fishRotation, Time.deltaTime * 4f);
			if (hookedFish.transform.position.y > -0.5f){
				hookedFish.transform.position = Vector2.MoveTowards(hookedFish.transform.position, new Vector2(hookedFish.transform.position.x, -0.5f), Time.deltaTime * 3f);
			}
			if(hookedFish.transform.rotation.z == 0f){
				if(hookedFish.transform.position.y <= -0.5f){
				rotateFish = false;
				}
			}
			if(rotateTimer > 1.5f){
				rotateTimer = 0f;
				rotateFish = false;
			}
		}	
	}

	/// <summary>
	/// Hides the catch text and plus image three seconds after a catch.
	/// </summary>
	public IEnumerator OverText(){
		yield return new WaitForSeconds(3f);
		keepOrThrowText.enabled = false;
		plusFish.enabled = false;
	}

	/// <summary>
	/// Color.Lerp clamps its factor, so with 3 * lerpTimer the fade reaches clear after about a
	/// third of a second; the markers are then hidden and reset to white for the next bite. The red
	/// and green fades share lerpTimer.
	/// </summary>
	void FadeLines(Color color){
		lerpTimer += Time.deltaTime;
			whiteLine1Renderer.color = Color.Lerp(color, Color.clear, 3 * lerpTimer);
			whiteLine2Renderer.color = Color.Lerp(color, Color.clear, 3 * lerpTimer);
			whiteArrowRenderer.color = Color.Lerp(color, Color.clear, 3 * lerpTimer);
			if(whiteLine1Renderer.color == Color.clear){
				lerpTimer = 0;
				HideLines();
				whiteLine1Renderer.color = Color.white;
				whiteLine2Renderer.color = Color.white;
				whiteArrowRenderer.color = Color.white;
				fadeLines = false;
				fadeFromGreen = false;
			}
	}

	void GreenLines(){
		// Waits while a red fade runs, then goes white to green and back, about a third of a
		// second each, before ending the flash.
		if(!fadeLines){
			if (fadeToGreen){
			lerpTimer2 += Time.deltaTime;
			whiteLine1Renderer.color = Color.Lerp(Color.white, Color.green, 3 * lerpTimer2);
			whiteLine2Renderer.color = Color.Lerp(Color.white, Color.green, 3 * lerpTimer2);
			whiteArrowRenderer.color = Color.Lerp(Color.white, Color.green, 3 * lerpTimer2);
				if(whiteLine1Renderer.color == Color.green){
					fadeToGreen = false;
					lerpTimer2 = 0f;
				}
			}
			else if (!fadeToGreen){
				lerpTimer2 += Time.deltaTime;
				whiteLine1Renderer.color = Color.Lerp(Color.green, Color.white, 3 * lerpTimer2);
				whiteLine2Renderer.color = Color.Lerp(Color.green, Color.white, 3 * lerpTimer2);
				whiteArrowRenderer.color = Color.Lerp(Color.green, Color.white, 3 * lerpTimer2);
				if(whiteLine1Renderer.color == Color.white){
					lerpTimer2 = 0f;
					greenLines = false;
					fadeToGreen = true;
				}
			}
		}
	}
}
