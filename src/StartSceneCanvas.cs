/*
 * Shows a wait message and loads MainScene when StartGame is triggered.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartSceneCanvas : MonoBehaviour
{
	public static Text pleaseWaitText;
	
	void Awake () {
		pleaseWaitText = transform.Find ("PleaseWaitText").GetComponent <Text> ();
	}

	public void StartGame () {
		pleaseWaitText.text = "Please Wait...";
		Application.LoadLevel("MainScene");
	}
}
