/*
 * Score board whose direct children are named after players. Activate tints every widget under the
 * matching child with activeColor and all others with inactiveColor. UpdatePoints writes points
 * into the label under each child's "Score" object.
 */
using System.Linq;
using UnityEngine;

public class PointsBoard : MonoBehaviour {

	public Color activeColor = Color.white;
	public Color inactiveColor = Color.gray;
	public float duration = 0.2f;
	/// <summary>
	/// Pads to two digits, so 7 points shows as "07".
	/// </summary>
	public string pointsFormat = "00";

	public void Activate(Player player) {
		var widgets = transform
			.Cast<Transform>()
			.SelectMany(t => t.GetComponentsInChildren<UIWidget>(), (t, w) => new { w.gameObject, active = t.name == player.name});

		foreach (var widget in widgets) {
			TweenColor.Begin(
				widget.gameObject,
				duration,
				widget.active ? activeColor : inactiveColor);
		}
	}

	public void UpdatePoints(Player player) {
		var labels = transform
			.Cast<Transform>()
			.Where(t => t.name == player.name)
			.Select(t => t.Find("Score").GetComponentInChildren<UILabel>());

		foreach (var label in labels) {
			label.text = player.points.ToString(pointsFormat);
		}
	}

	public void UpdatePoints(Player[] players) {
		var labels = transform
			.Cast<Transform>()
			.Select(t => new { label = t.Find("Score").GetComponentInChildren<UILabel>(), player = players.First(x => x.name == t.name) });

		foreach (var it in labels) {
			it.label.text = it.player.points.ToString(pointsFormat);
		}
	}
}
