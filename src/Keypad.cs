/*
 * Turns the direct child buttons of this object on or off in two groups split by widget depth:
 * depth above zero for the number keys and depth zero or below for the enough button. Each direct
 * child is expected to carry both a UIWidget and a UIButton.
 */
using System.Linq;
using UnityEngine;

public class Keypad : MonoBehaviour {

	public void SetKeypadEnabled(bool enable) {
		var buttons = transform
			.Cast<Transform>()
			.Select(t => t.GetComponent<UIWidget>())
			.Where(w => w.depth > 0)
			.Select(w => w.GetComponent<UIButton>());
 
		foreach (var button in buttons) {
			button.isEnabled = enable;
		}
	}
 
	public void SetEnoughEnabled(bool enable) {
		var buttons = transform
			.Cast<Transform>()
			.Select(t => t.GetComponent<UIWidget>())
			.Where(w => w.depth <= 0)
			.Select(w => w.GetComponent<UIButton>());
 
		foreach (var button in buttons) {
			button.isEnabled = enable;
		}
	}
}
