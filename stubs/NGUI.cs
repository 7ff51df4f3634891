// Stand-in for NGUI: labels, sprites, textures, buttons with onClick delegates, tweens played
// forward and reverse on unscaled time, grids laid out on repositionNow, EventDelegate.
// Not NGUI's code: widgets hold their values; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();
	readonly Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		var found = list.FirstOrDefault(d => d.callback == callback);
		if (found != null) return found;
		var del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback) { return list.RemoveAll(d => d.callback == callback) > 0; }

	public static void Execute(List<EventDelegate> list)
	{
		foreach (var d in list.ToList()) d.callback();
	}
}

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;

	/// <summary>Snaps the widget to whole pixels at scale one.</summary>
	public virtual void MakePixelPerfect()
	{
		var p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
		transform.localScale = Vector3.one;
	}

	/// <summary>Fits the widget's 2D box collider to its size.</summary>
	public void ResizeCollider()
	{
		var box = GetComponent<BoxCollider2D>();
		if (box != null) box.size = new Vector2(width, height);
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mainTexture != null) { width = mainTexture.width; height = mainTexture.height; }
	}
}

/// <summary>OnClick (NGUI's click message) runs the onClick delegates.</summary>
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>Moves tweenFactor to 1 (forward) or 0 (reverse) over delay + duration, then runs onFinished.</summary>
public class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1;
	public float tweenFactor;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float direction;
	float waited;

	public void PlayForward() { Play(1); }
	public void PlayReverse() { Play(-1); }

	void Play(float dir)
	{
		direction = dir;
		waited = 0;
		enabled = true;
	}

	void Update()
	{
		if (direction == 0) return;
		waited += Time.unscaledDeltaTime;
		if (waited < delay) return;
		tweenFactor = Mathf.Clamp(tweenFactor + direction * Time.unscaledDeltaTime / duration, 0, 1);
		if (tweenFactor == (direction > 0 ? 1 : 0))
		{
			direction = 0;
			EventDelegate.Execute(onFinished);
		}
	}
}

/// <summary>Lays out its active children in a row of cellWidth when repositionNow is set.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200;
	public bool repositionNow;

	void Update()
	{
		if (repositionNow) Reposition();
	}

	public void Reposition()
	{
		repositionNow = false;
		int i = 0;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) child.localPosition = new Vector3(cellWidth * i++, 0, 0);
	}
}
