// Stand-in for NGUI: only the widgets and tweens that src/ calls. Nothing is drawn; tweens move
// on by the stand-in engine's game time.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public int depth;
	public Color color = Color.white;
}

public class UILabel : UIWidget {
	public string text;
}

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
}

/// <summary>
/// Moves value from from to to over duration seconds, then disables itself.
/// </summary>
public abstract class UITweener<TSelf, T> : MonoBehaviour where TSelf : UITweener<TSelf, T> {
	public T from;
	public T to;
	public float duration;
	float elapsed;

	protected UITweener() {
		enabled = false;
	}

	protected abstract T value { get; set; }

	protected abstract T Lerp(float factor);

	public static TSelf Begin(GameObject go, float duration, T value) {
		var tween = go.GetComponent<TSelf>() ?? go.AddComponent<TSelf>();
		tween.from = tween.value;
		tween.to = value;
		tween.duration = duration;
		tween.elapsed = 0;
		tween.enabled = true;
		return tween;
	}

	public void Update() {
		elapsed += Time.deltaTime;
		value = Lerp(Math.Min(1, elapsed / duration));
		enabled = elapsed < duration;
	}
}

public class TweenPosition : UITweener<TweenPosition, Vector3> {
	protected override Vector3 value {
		get => transform.localPosition;
		set => transform.localPosition = value;
	}

	protected override Vector3 Lerp(float factor) => from + (to - from) * factor;
}

public class TweenAlpha : UITweener<TweenAlpha, float> {
	public float alpha = 1;

	protected override float value {
		get => alpha;
		set => alpha = value;
	}

	protected override float Lerp(float factor) => from + (to - from) * factor;
}

public class TweenColor : UITweener<TweenColor, Color> {
	protected override Color value {
		get => GetComponent<UIWidget>().color;
		set => GetComponent<UIWidget>().color = value;
	}

	protected override Color Lerp(float factor) => Color.Lerp(from, to, factor);
}
