/*
 * A log line that slides and fades in, stacks below the previous sibling message, and slides and
 * fades out before destroying itself. Show places it relative to the earlier sibling's tween
 * target, LateUpdate keeps it following that sibling, and Start hides it after duration seconds
 * when duration is positive.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(UILabel), typeof(TweenAlpha), typeof(TweenPosition))]
public class Message : MonoBehaviour {

	TweenPosition tween;
	Transform sibling;
	public float duration;
	public Vector3 target;
	public Vector3 offset;
	public Vector3 step;

	public IEnumerator Start() {
		// Start runs after Show and after MessageLog has had a chance to set duration to zero, so
		// those prompts never hide themselves.
		if (duration > 0) {
			yield return new WaitForSeconds(duration);

			Hide();
		}
	}

	public void LateUpdate() {
		if (sibling) {
			var position = sibling.localPosition - step;

			// A line never rises above target: a y of 5 against a target y of 3 becomes target.
			position = position.y > target.y ? target : position;

			if (tween.enabled) {
				tween.to = position;
			} else {
				transform.localPosition = position;
			}
		}
	}

	public void Show(string text) {
		tween = transform.GetComponent<TweenPosition>();
		sibling = transform.parent
				.Cast<Transform>()
				.TakeWhile(x => x != transform)
				.LastOrDefault();

		// The first line goes to target; each later one goes one step below where its predecessor
		// is heading.
		var position = sibling != null ? sibling.GetComponent<TweenPosition>().to - step : target;

		transform.localPosition = position - offset;

		TweenAlpha.Begin(gameObject, 1, 1);
		TweenPosition.Begin(gameObject, 1, position);
		GetComponent<UILabel>().text = text;
	}

	public void Hide() {
		sibling = null;

		TweenAlpha.Begin(gameObject, 1, 0);
		TweenPosition.Begin(gameObject, 1, transform.localPosition + offset);
		// Destruction waits one second, the same length as the fade-out tweens.
		Destroy(gameObject, 1);
	}
}
