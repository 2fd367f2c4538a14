/*
 * Drives the main scene's HUD and menus: Awake caches child UI elements and tagged scene objects,
 * and Update rewrites the distance, depth, money, rod, storage and record labels every frame from
 * PlayerScript's static state. Button handlers change that shared state (fighter choice, rod and
 * boat upgrades, money), mute audio globally, pause and resume through Time.timeScale, and fill
 * the fish and achievement lists from FishParent.instance. The static sound and bonus flags
 * outlive scene loads. Callers start DisplayAchivement as a coroutine to queue achievement
 * messages.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIScript : MonoBehaviour
{
	private Text distanceText, moneyText, currentRodText, boatStorageText, deepestCatchText, currentFighterText, biggestCatchText;
	public Text debthText, warningText, achievementsText, achievementsList, achievementsList2, fishList;
	private PlayerScript playerScript;
	private Hook hookScript;
	private int distance;
	private float debth;
	private Dude dudeScript;
	private AsianGuy asianGuyScript;
	public Image screenFader; 
	/// <summary>
	/// Static, so the mute choice survives scene loads; SoundButton flips it and Awake reads it to
	/// set the label.
	/// </summary>
	public static bool sound = true;
	private Animator anim;
	public GameObject changeFighterButton, adButton, scrollRect, scrollRectFishesCaught, menuButtons, bonusButtons;
	public bool freezePlayer;
	private TextMesh chillDudeText;
	private Text soundButtonText;
	public Button rodButton, boatButton, moneyButton;
	public Image rodButtonImage, boatButtonImage, moneyButtonImage;
	/// <summary>
	/// Each flag is set once its bonus is actually granted in BonusButtons, and nothing in this
	/// class clears them.
	/// </summary>
	public static bool rodChosen, boatChosen, moneyChosen;
	private DataPersistence dataPersistence; // save
	public Text gameSavedText; // save
	
	void Awake () {
		// The scene must contain an object tagged DataPersistence; SaveGame forwards to it.
		dataPersistence = GameObject.FindGameObjectWithTag ("DataPersistence").GetComponent<DataPersistence>(); // save

		soundButtonText = transform.Find ("SoundButton").transform.Find ("SoundButtonText").GetComponent <Text>();
		chillDudeText = GameObject.FindGameObjectWithTag ("ChillDudeText").GetComponent <TextMesh>();

		// The inspector values of bonusButtons, the three buttons and their images are replaced
		// here by lookups under the BonusButtons child.
		bonusButtons = transform.Find("BonusButtons").gameObject;
		rodButton = bonusButtons.transform.Find ("RodButton").GetComponent <Button>();
		boatButton = bonusButtons.transform.Find ("BoatButton").GetComponent <Button>();
		moneyButton = bonusButtons.transform.Find ("MoneyButton").GetComponent <Button>();
		rodButtonImage = rodButton.GetComponent <Image>();
		boatButtonImage = boatButton.GetComponent <Image>();
		moneyButtonImage = moneyButton.GetComponent <Image>();

		// fishList, the achievement lists, adButton, scrollRect, scrollRectFishesCaught,
		// menuButtons and gameSavedText are never looked up, so they must be assigned in the
		// inspector before Awake runs.
		fishList.text = string.Empty;
		achievementsList.text = string.Empty;
		achievementsList2.text = string.Empty;
		achievementsText = transform.Find ("AchievementsText").GetComponent <Text> ();
		achievementsText.text = string.Empty;
		biggestCatchText = transform.Find ("BiggestCatchText").GetComponent <Text> ();
		adButton.SetActive(false);
		changeFighterButton = transform.Find ("ChangeFighterButton").gameObject;
		
		anim = GetComponent <Animator>();
		screenFader = transform.Find ("ScreenFaderPanel").GetComponent <Image>();
		currentFighterText = GameObject.FindGameObjectWithTag ("CurrentFighterText").GetComponent <Text>();

		deepestCatchText = transform.Find ("DeepestCatchText").GetComponent <Text>();
		warningText = transform.Find ("WarningText").GetComponent <Text>();
		dudeScript = GameObject.FindGameObjectWithTag ("Dude").GetComponent <Dude>();
		asianGuyScript = GameObject.FindGameObjectWithTag ("AsianGuy").GetComponent <AsianGuy>();
		boatStorageText = transform.Find ("StorageText").GetComponent <Text>();
		moneyText = transform.Find ("MoneyText").GetComponent <Text> ();
		currentRodText = transform.Find ("RodText").GetComponent <Text>();
		distanceText = transform.Find ("DistanceText").GetComponent<Text> ();
		debthText = transform.Find ("DebthText").GetComponent<Text> ();
		debthText.enabled = false;
		playerScript = GameObject.FindGameObjectWithTag ("Playa").GetComponent <PlayerScript>();
		hookScript = playerScript.GetComponentInChildren <Hook>();
		warningText.text = string.Empty;

		if(!sound) {
			soundButtonText.text = "No Sound"; 
		}
	}

	/// <summary>
	/// Waits frame by frame while another achievement is on screen, then shows this one for 3
	/// seconds and hides the warning text meanwhile.
	/// </summary>
	public IEnumerator DisplayAchivement(string achievement) {

		while(achievementsText.text != string.Empty) {
			yield return null;
		}

		warningText.enabled = false;
		achievementsText.text = "Achievement Unlocked:\n'" + achievement + "'";
		// WaitForSeconds runs on scaled time, so while PauseTime has timeScale at 0 the message
		// stays up until play resumes.
		yield return new WaitForSeconds(3f);
		achievementsText.text = string.Empty;
		warningText.enabled = true;
	}

	void Update () {
		if(Input.GetKeyDown (KeyCode.C)) {
			warningText.text = "fjewio";
		}
		// Distance is truncated, so 12.9 becomes 12. Depth is rounded to one decimal, so -0.34
		// becomes -0.3 and is clamped to 0, and 1.04 becomes 1 and gets the singular 'meter'.
		distance = (int)playerScript.distance;
		debth = (float)System.Math.Round (hookScript.debth, 1);

		if(debth < 0) {
			debth = 0;
		}

		if(distance == 1) {
			distanceText.text = distance + " meter from shore";
		} else {
			distanceText.text = distance + " meters from shore";
		}
		if(debth == 1) {
			debthText.text = debth + " meter below water surface";
		} else {
			debthText.text = debth + " meters below water surface";
		}

		// BonusButtons raises the rod and boat indices only up to each array's last index.
		currentRodText.text = "Current rod: " + dudeScript.rods[PlayerScript.currentRodInt];
		moneyText.text = "Money: $" + PlayerScript.money;
		boatStorageText.text = "Fish Storage: " + PlayerScript.fishStorage + "/" + asianGuyScript.boatStorage[PlayerScript.currentBoatInt];

		deepestCatchText.text = "Deepest Catch: " + PlayerScript.deepestCatch + " m";
		biggestCatchText.text = "Biggest Catch: " + System.Math.Round (PlayerScript.biggestCatch, 1) + " kg";
		if(PlayerScript.currentFighter == null) {
			currentFighterText.text = "Current Selection:\nNone";
		} else {
			currentFighterText.text = "Current Selection:\n" + PlayerScript.currentFighter.name + "\n(Tap to change)";
		}
	}

	public void ReturnToMenuButton() {
		scrollRect.SetActive(false);
		scrollRectFishesCaught.SetActive(false);
		menuButtons.SetActive(true);
		// The list builders append, so clearing here stops the next open from duplicating entries.
		achievementsList.text = string.Empty;
		achievementsList2.text = string.Empty;
		fishList.text = string.Empty;
	}

	/// <summary>
	/// Steps the fighter through caughtFishes slots 0 to 5, moving on only if the next slot holds a
	/// fish and otherwise wrapping to 0. At 2 with slot 3 empty, it goes to 0. Index 5 is read when
	/// the current index is 4, so caughtFishes needs at least six entries.
	/// </summary>
	public void ChangeFighterButton() {
		if (PlayerScript.currentFighterInt < 5) {
			if(PlayerScript.caughtFishes [PlayerScript.currentFighterInt + 1] != null) {
				PlayerScript.currentFighterInt ++;
			} else {
				PlayerScript.currentFighterInt = 0;
			}
		} else {
			PlayerScript.currentFighterInt = 0;
		}
		PlayerScript.currentFighter = PlayerScript.caughtFishes [PlayerScript.currentFighterInt];
	}

	public void SoundButton() {
		if(sound == true) {
			// Pausing and zeroing the AudioListener mutes all audio in the game, not just this
			// object's sources.
			AudioListener.pause = true;
			AudioListener.volume = 0;
			sound = false;
			soundButtonText.text = "No Sound";
		} else if (sound == false) {
			AudioListener.pause = false;
			AudioListener.volume = 1; 
			sound = true; 
			soundButtonText.text = "Sound";
		}
	} 

	/// <summary>
	/// button is the string sent by the UI event, and only 'Rod', 'Boat' and 'Money' act. An
	/// upgrade needs the current index below the array's last. With 4 rods and currentRodInt 3,
	/// only the refusal line shows, the panel stays open and rodChosen stays unset.
	/// </summary>
	public void BonusButtons (string button) {
		if (button == "Rod") {
			if(PlayerScript.currentRodInt < dudeScript.rods.Length - 1) {
				PlayerScript.currentRodInt = PlayerScript.currentRodInt + 1;
				chillDudeText.text = "Enjoy your new rod, pal.\nWanna fight again? (Swipe up to reply)";
				playerScript.transform.Find ("Rod").GetComponent <SpriteRenderer>().sprite = dudeScript.rodSprites[PlayerScript.currentRodInt];
				BonusButtonPressed();
				rodChosen = true;
			} else {
				chillDudeText.text = "You already have the best rod, pal.";
			}
		}

		else if (button == "Boat") {
			if(PlayerScript.currentBoatInt < asianGuyScript.boats.Length - 1) {
				PlayerScript.currentBoatInt = PlayerScript.currentBoatInt + 1;
				chillDudeText.text = "Have fun with your new boat, pal.\nWanna fight again? (Swipe up to reply)";
				playerScript.transform.Find ("FrontBoat").GetComponent <SpriteRenderer>().sprite = asianGuyScript.boatSprites[PlayerScript.currentBoatInt];
				BonusButtonPressed();
				boatChosen = true;
			} else {
				chillDudeText.text = "You already have the best boat, pal.";
			}
		}

		else if (button == "Money") {
			// Unlike the upgrades, the money bonus has no limit and is always granted.
			PlayerScript.money = PlayerScript.money + ChillDude.earnedMoney;
			chillDudeText.text = "Here, have some extra cash, pal.\nWanna fight again? (Swipe up to reply)";
			BonusButtonPressed();
			moneyChosen = true;
		}
	}

	/// <summary>
	/// Shared by all three granted bonuses: closes the bonus choices, brings back the fighter
	/// button and plays the hook's jingle.
	/// </summary>
	private void BonusButtonPressed() {
		bonusButtons.SetActive(false);
		changeFighterButton.SetActive(true);
		hookScript.jingleSource.Play();
	}

	public void MenuButton() {

		anim.SetBool("Menu", true);
	}
	
	/// <summary>
	/// A timeScale of 0 freezes physics and scaled timers everywhere; menuPanel and freezePlayer
	/// mark the menu as open.
	/// </summary>
	public void PauseTime() {
		playerScript.menuPanel = true;
		Time.timeScale = 0;
		freezePlayer = true;
	}

	/// <summary>
	/// timeScale must be 1 before CloseMenu starts, since its scaled 0.1 second wait would never
	/// finish at 0.
	/// </summary>
	public void ResumeGameButton() {
		Time.timeScale = 1;
		anim.SetBool("Menu", false);
		playerScript.gameObject.SetActive (true);
		freezePlayer = false;
		StartCoroutine (CloseMenu());
		gameSavedText.text = string.Empty;
	}

	/// <summary>
	/// Keeps menuPanel true for 0.1 seconds after resuming instead of clearing it at once.
	/// </summary>
	private IEnumerator CloseMenu() {
		yield return new WaitForSeconds (0.1f);
		playerScript.menuPanel = false;
	}

	/// <summary>
	/// The statements after LoadLevel still run in this frame, and timeScale is global, so
	/// resetting it keeps the start scene from loading frozen.
	/// </summary>
	public void MainMenuButton() {
		Application.LoadLevel ("StartScene");
		Time.timeScale = 1;
		freezePlayer = false;
	}

	/// <summary>
	/// Appends one numbered line per fishDex entry, with empty ones shown as red '???' through rich
	/// text; index always equals i + 1.
	/// </summary>
	public void FishesCaughtButton() {
		menuButtons.SetActive (false);
		int index = 1;
		scrollRectFishesCaught.SetActive (true);
		for (int i = 0; i < FishParent.instance.fishDex.Length; i++) {
			if(FishParent.instance.fishDex [i] != string.Empty) {
				fishList.text += index + ". " + FishParent.instance.fishDex [i] + "\n";
				index ++;
			} else {
				fishList.text += index + ". " + "<color=red>???" + "</color>\n";
				index ++;
			}
		}
		gameSavedText.text = string.Empty;
	} 

	//save
	public void SaveGame() {
		// Other menu actions clear the confirmation again, such as resuming or opening a list.
		dataPersistence.SaveGame();
		gameSavedText.text = "Game Saved!";
	}

	/// <summary>
	/// One loop over the depth array fills both lists and reads the size array at the same i, so
	/// currentSizeAchievements must be at least as long. index and index2 always advance together.
	/// </summary>
	public void AchievementsButton() {
		menuButtons.SetActive (false);
		int index = 1;
		int index2 = 1;
		scrollRect.SetActive (true);
		for (int i = 0; i < FishParent.instance.currentDebthAchievements.Length; i++) {
			if (FishParent.instance.currentDebthAchievements[i] != string.Empty) {
				achievementsList.text += index + ". " + FishParent.instance.currentDebthAchievements[i] + "\n";
				index ++;
			} else {
				achievementsList.text += index + ". " + "<color=red>???" + "</color>\n";
				index ++;
			}

			if(FishParent.instance.currentSizeAchievements[i] != string.Empty) {
				achievementsList2.text += index2 + ". " + FishParent.instance.currentSizeAchievements[i] + "\n";
				index2 ++;
			} else {
				achievementsList2.text += index2 + ". " + "<color=red>???" + "</color>\n";
				index2 ++;
			}
		}
		gameSavedText.text = string.Empty;
	}
}
