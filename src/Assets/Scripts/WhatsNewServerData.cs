/*
 * Fetches version information once at startup and fills versionCode, updateDescription and
 * imageURL from the JSON reply. Start begins the download and sets isWaiting. Update polls each
 * frame and parses the reply once when the request is done, assigning a field only when its node
 * is non-null.
 */
using SimpleJSON;
using System.Collections;
using UnityEngine;

public class WhatsNewServerData : MonoBehaviour
{
	public string URLData = "http://game.example/api?_function=system/version";

	[HideInInspector]
	public string versionCode = string.Empty;

	[HideInInspector]
	public string updateDescription = string.Empty;

	[HideInInspector]
	public string imageURL = string.Empty;

	private WWW www;

	private bool isWaiting;

	private void Start()
	{
		// StartCoroutine runs DownloadData up to its first yield before returning, so www is
		// assigned before the first Update reads it.
		this.isWaiting = true;
		base.StartCoroutine(this.DownloadData());
	}

	private IEnumerator DownloadData()
	{
		this.www = new WWW(this.URLData);
		yield return this.www;
		yield break;
	}

	private void Update()
	{
		if (this.isWaiting && this.www.isDone)
		{
			this.isWaiting = false;
			try
			{
				if (this.www.error == null)
				{
					TorriRo.Debug.Trace("WhatsNewServerData", this.www.text);
					JSONNode json = JSON.Parse(this.www.text);
					if (this.www.text != null)
					{
						if (json["version"] != null)
						{
							this.versionCode = json["version"];
						}
						if (json["text"] != null)
						{
							this.updateDescription = json["text"];
						}
						if (json["image"] != null)
						{
							this.imageURL = json["image"];
						}
					}
				}
			}
			catch
			{
				base.print("Can't Load What's New Data");
			}
		}
	}
}
