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
					TorriRo.Debug.Trace("WhatsNewServerData", this.www.text, new object[0]);
					JSONNode jsonnode = JSON.Parse(this.www.text);
					if (this.www.text != null)
					{
						if (jsonnode["version"] != null)
						{
							this.versionCode = (string)jsonnode["version"];
						}
						if (jsonnode["text"] != null)
						{
							this.updateDescription = (string)jsonnode["text"];
						}
						if (jsonnode["image"] != null)
						{
							this.imageURL = (string)jsonnode["image"];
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
