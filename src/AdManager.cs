/*
 * Shows an ad, pauses game time until it closes, and then opens the bonus panel on UIScript. Each
 * bonus button is enabled or disabled from the static chosen flags. ShowAd is the entry point: it
 * starts WaitForAd, which freezes and later restores Time.timeScale, and it resets
 * ChillDude.timeForAd so the count toward the next ad button starts again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour {

	UIScript UIS;
	TextMesh chillDudeText;
	Dude dudeScript;
	AsianGuy asianGuyScript;



	/// <summary>
	/// Passed to Advertisement.Initialize with true as the second argument, which turns on test
	/// mode.
	/// </summary>
	[SerializeField] string gameID = "YOUR_UNITY_ADS_GAME_ID";

	void Awake(){
		asianGuyScript = GameObject.FindGameObjectWithTag("AsianGuy").GetComponent<AsianGuy>();
		dudeScript = GameObject.FindGameObjectWithTag("Dude").GetComponent<Dude>();
		chillDudeText = GameObject.FindGameObjectWithTag("ChillDudeText").GetComponent<TextMesh>();
		UIS = GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<UIScript>();

		Advertisement.Initialize(gameID,true);
	}

	/// <summary>
	/// An empty zone becomes null so the default placement is used. If no ad is ready, nothing
	/// happens: time is not paused and the bonus panel stays closed.
	/// </summary>
	public void ShowAd(string zone=""){
		if (string.Equals(zone,string.Empty)){
			zone = null;
		}

		ShowOptions options = new ShowOptions();
		options.resultCallback = AdCallBackHandler;
		if (Advertisement.IsReady(zone)){
			Advertisement.Show(zone,options);
			StartCoroutine(WaitForAd());
			UIS.adButton.SetActive(false);
			UIS.bonusButtons.SetActive(true);

			//cursed error catcher so you can't upgrade 2 fishing stats
			if (UIScript.rodChosen && UIScript.boatChosen && UIScript.moneyChosen){
				UIScript.rodChosen = false;
				UIScript.boatChosen = false;
				UIScript.moneyChosen = false;
			}
			//bonus button checker (so you can't upgrade the same thing twice as a user)
			if (UIScript.rodChosen){
				UIS.rodButton.enabled = false;
				UIS.rodButtonImage.enabled = false;
			} else{
				UIS.rodButton.enabled = true;
				UIS.rodButtonImage.enabled = true;
			}
			if (UIScript.boatChosen){
				UIS.boatButton.enabled = false;
				UIS.boatButtonImage.enabled = false;
			} else{
				UIS.boatButton.enabled = true;
				UIS.boatButtonImage.enabled = true;
			}
			if (UIScript.moneyChosen){
				UIS.moneyButton.enabled = false;
				UIS.moneyButtonImage.enabled = false;
			} else{
				UIS.moneyButton.enabled = true;
				UIS.moneyButtonImage.enabled = true;
			}

			//safety checker
			if (PlayerScript.currentRodInt == dudeScript.rods.Length - 1){
				UIS.rodButton.enabled = false;
				UIS.rodButtonImage.enabled = false;
				UIScript.rodChosen = true;
			}
			if (PlayerScript.currentBoatInt == asianGuyScript.boats.Length - 1){
				UIS.boatButton.enabled = false;
				UIS.boatButtonImage.enabled = false;
				UIScript.boatChosen = true;
			}


			chillDudeText.text = string.Empty;
			ChillDude.timeForAd = 0;

		}
	}

	/// <summary>
	/// Only logs the outcome. ShowAd has already opened the bonus panel whatever the result.
	/// </summary>
	void AdCallBackHandler(ShowResult result){
		switch(result){
			case ShowResult.Finished:
			print("Ad finished. Rewarding player.");
			break;
			case ShowResult.Skipped:
			print("ad skipped. son im disappoointed.");
			break;
			case ShowResult.Failed:
			print("i swear this has never happened to me.");
			break;
		}
	}

	/// <summary>
	/// Yield null resumes every frame even at timeScale 0, so this loop keeps running while the
	/// game is frozen. One frame passes before isShowing is first polled.
	/// </summary>
	IEnumerator WaitForAd(){
		float currentTimeScale = Time.timeScale;
		Time.timeScale = 0f;
		yield return null;
		while (Advertisement.isShowing){
			yield return null;
		}
		Time.timeScale = currentTimeScale;
	}

}
