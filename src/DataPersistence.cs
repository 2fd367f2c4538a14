/*
 * Keeps one object alive across scenes that saves the game's static state as JSON in
 * persistentDataPath/playerInfo.dat when destroyed. ContinueGameButton restores that state and
 * then loads MainScene. PlayerData mirrors those statics field by field, so new saved state needs
 * a field there plus a line in both SaveGame and ContinueGameButton.
 */
using System.IO;
using UnityEngine;

public class DataPersistence : MonoBehaviour {

	public static DataPersistence instance = null;

	/// <summary>
	/// The first instance becomes the singleton, and any later copy destroys its own object.
	/// </summary>
	void Awake(){
		if (instance == null){
			instance = this;
		}
		else if (instance != this){
			Destroy(gameObject);
		}
		DontDestroyOnLoad(this.gameObject);
	}

	void OnDestroy(){
		SaveGame();
	}



	public void SaveGame(){
		//serializes what we need to load later.
		//includes the statistics, the ad timer, the opponent info and the bonus choices.
		PlayerData data = new PlayerData();

		data.currentBoatInt = PlayerScript.currentBoatInt;
		data.currentRodInt = PlayerScript.currentRodInt;

		data.money = PlayerScript.money;

		data.deepestCatch = PlayerScript.deepestCatch;
		data.biggestCatch = PlayerScript.biggestCatch;

		data.firstScene = PlayerScript.firstScene;
		data.timeForAd = ChillDude.timeForAd;
		data.opponentKg = ChillDude.opponentKg;
		data.firstLoad = ChillDude.firstLoad;

		data.rodChosen = UIScript.rodChosen;
		data.boatChosen = UIScript.boatChosen;
		data.moneyChosen = UIScript.moneyChosen;

		// Overwrites any earlier save. JsonUtility writes the public fields of the Serializable
		// PlayerData.
		File.WriteAllText(Application.persistentDataPath + "/playerInfo.dat", JsonUtility.ToJson(data));
	}

	public void ContinueGameButton(){
		// Without a save, only the message changes: no static is touched and no scene loads.
		if (File.Exists(Application.persistentDataPath + "/playerInfo.dat")){
			StartSceneCanvas.pleaseWaitText.text = "Please Wait...";

			//deserializes all the things we need to load this data.
			PlayerData data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat"));



			PlayerScript.currentBoatInt = data.currentBoatInt;
			PlayerScript.currentRodInt = data.currentRodInt;

			PlayerScript.money = data.money;

			PlayerScript.deepestCatch = data.deepestCatch;
			PlayerScript.biggestCatch = data.biggestCatch;

			PlayerScript.firstScene = data.firstScene;
			ChillDude.timeForAd = data.timeForAd;
			ChillDude.opponentKg = data.opponentKg;
			ChillDude.firstLoad = data.firstLoad;

			UIScript.moneyChosen = data.moneyChosen;
			UIScript.rodChosen = data.rodChosen;
			UIScript.boatChosen = data.boatChosen;

			Application.LoadLevel("MainScene");

		}else{
			StartSceneCanvas.pleaseWaitText.text = "You don't have a saved game.";
		}
	}

}

[System.Serializable]
class PlayerData{
	public int currentBoatInt;
	public int currentRodInt;

	public int money;

	public float deepestCatch;
	public float biggestCatch;

	public string[] caughtFishesNames = new string[6];

	public bool firstScene;
	public int timeForAd;
	public float opponentKg;
	public bool firstLoad;

	public bool moneyChosen;
	public bool rodChosen;
	public bool boatChosen;
	

}
