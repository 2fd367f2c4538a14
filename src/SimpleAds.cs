/*
 * Initializes ads in test mode, polls each frame until an ad is ready, shows it once, and ShowAd
 * shows another on demand.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

public class SimpleAds : MonoBehaviour 
{
	void Start () 
	{
		Advertisement.Initialize ("YOUR_GAME_ID",true);
		StartCoroutine(ShowAdWhenReady());
	}
	
	IEnumerator ShowAdWhenReady()
	{
		while (!Advertisement.IsReady())
		{
			yield return null;
		}
		 Advertisement.Show();
	}

	public void ShowAd() {
		 Advertisement.Show();
	}
}
