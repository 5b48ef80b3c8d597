/*
 * Shows a row of clickable icons for other games on the death screen, each showing a random game
 * entry that has an Android link. Awake assigns each button a texture, and OpenDeathScreen hides
 * the icons and reveals them one by one. Clicks are ignored until that reveal ends. A click stores
 * a flag under the entry's save name, opens its link and swaps the button to another entry.
 */
using UnityEngine;
using System.Collections;
using Debug=TorriRo.Debug;

using System.Collections.Generic;

public class GameIcons : MonoBehaviour
{
	[System.Serializable]
	public class GameIconSettings
	{
		public string saveName;
		public string iosURL;
		public string androidURL;
		public string amazonURL;
		public string windowsPhoneURL;
	}

	public GameIconSettings[] gameSettings;
	public ButtonHandler[] gameIcons;
	public ParticleSystem[] gameIconParticles;

	/// <summary>
	/// Per button, the gameSettings index it currently shows; parallel to gameIcons and
	/// gameIconParticles.
	/// </summary>
	public int[] gameIconSettingID;

	private int currentIcon;
	private bool hasFinishedAnimation = false;

	void Awake()
	{
		// Set button click events

		for(int i=0; i < gameIcons.Length; ++i){
			gameIcons[i].buttonHandlerID = i;
			gameIcons[i].buttonClickEventCustom += new ButtonHandlerClickCustom(GameIconClick);
		}

		// On 3:2 screens the whole object is switched off, and OpenDeathScreen then starts no
		// animation.
		if(NGUIResolutionManager.CurrentRatioType == NGUIResolutionManager.RatioType.r3x2){
			gameObject.SetActive(false);
		}

		for(int i=0; i < gameIcons.Length; ++i){
			gameIcons[i].gameObject.SetActive(false);
			UpdateScreen(i);
		}

		currentIcon = 0;
	}

	void GameIconClick(int buttonID)
	{
		if(hasFinishedAnimation){
			PlayerPrefs.SetInt(gameSettings[gameIconSettingID[buttonID]].saveName, 1);
			Application.OpenURL(gameSettings[gameIconSettingID[buttonID]].androidURL);				
			UpdateScreen(buttonID);
		}
	}

	void UpdateScreen(int buttonID)
	{
		hasFinishedAnimation = true;
		
		List<int> idList = new List<int>();
		for(int i=0; i < gameSettings.Length; ++i){
			string url = string.Empty;

				url = gameSettings[i].androidURL;

			if(!string.IsNullOrEmpty(url)){
				idList.Add(i);
			}
		}

		// Remove ids that are already used
		for(int i=0; i < gameIconSettingID.Length; ++i){
			for(int j=0; j < idList.Count; ++j){
				if(idList[j] == gameIconSettingID[i]){
					idList.RemoveAt(j);
				}
			}
		}

		// The integer Random.Range excludes its upper bound, so any remaining index can be picked.
		currentIcon = idList[Random.Range(0, idList.Count)];
		gameIcons[buttonID].transform.renderer.material.mainTexture = Resources.Load("CycleGameIcons/Icon" + currentIcon) as Texture;
		gameIconSettingID[buttonID] = currentIcon;
	}

	public void OpenDeathScreen()
	{
		Debug.Trace(this, "OpenDeathScreen");

		for(int i=0; i < gameIcons.Length; ++i){
			gameIcons[i].gameObject.SetActive(false);
		}

		hasFinishedAnimation = false;

		// A coroutine cannot start on an inactive object, so the reveal is skipped when this
		// object is hidden.
		if(gameObject.activeSelf){
			StartCoroutine(AnimateParticles());
		}
	}

	public void HideDeathScreen()
	{
		Debug.Trace(this, "HideDeathScreen");

		for(int i=0; i < gameIcons.Length; ++i){
			gameIcons[i].gameObject.SetActive(false);
		}
	}

	IEnumerator AnimateParticles()
	{
		// With three icons they appear at 0.5, 0.9 and 1.3 seconds, and clicks are accepted from
		// 1.7 seconds.
		yield return new WaitForSeconds(0.5f);

		for(int i=0;i < gameIcons.Length; ++i){
			Debug.Trace(this, "AnimateParticles(" + i + ")");

			gameIcons[i].gameObject.SetActive(true);
			gameIconParticles[i].Play();

			yield return new WaitForSeconds(0.4f);
		}

		hasFinishedAnimation = true;
	}
}
