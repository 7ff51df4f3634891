using UnityEngine;
using System;
using System.Collections;
using JsonFx.Json;

public class BPNetworkUtils {

	/// <summary>
	/// Downloads a JSON text and hands on the object read from it, or the error.
	/// </summary>
	public static IEnumerator DownloadTxt<T>(string url, Action<T> onDone, Action<string> onError) {
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error)) {
			onDone(JsonReader.Deserialize<T>(www.text));
		} else {
			onError(www.error);
		}
	}

	/// <summary>
	/// Downloads an image into the texture, then calls back with it.
	/// </summary>
	public static IEnumerator DownloadImage(UITexture texture, string url, Action<Texture2D> onDone) {
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error)) {
			Texture2D tex = www.texture;
			texture.mainTexture = tex;
			if (onDone != null) {
				onDone(tex);
			}
		} else {
			ScreenLogger.LogMessage(www.error);
		}
	}
}
