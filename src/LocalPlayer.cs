/*
 * A human player driven by the keyboard and the on-screen keypad. AttackDecision or
 * DefenceDecision resets ThrowedFingers to -1 and enables the buttons. One digit key, keypad
 * button or Enter then records a choice and disables the buttons until the next request.
 */
using System.Linq;
using UnityEngine;

public class LocalPlayer : Player {

	public MessageLog message;
	public Keypad keypad;

	public void Start() {
		keypad.SetKeypadEnabled(false);
		keypad.SetEnoughEnabled(false);
	}

	public void Update() {
		// -1 means the player still has to choose; once a value is set, further keys are ignored.
		if (ThrowedFingers != -1) {
			return;
		}

		foreach(var i in Enumerable.Range(0, 10)) {
			if (Input.GetKeyDown(ToAlphaNum(i)) || Input.GetKeyDown(ToKeyPadNum(i))) {
				// Key 0 stands for ten fingers, so keys 1 to 9 give 1 to 9 and key 0 gives 10.
				OnKeypad(i > 0 ? i : 10);
			}
		}

		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
			OnEnough();
		}
	}

	public void OnKeypad(int value) {
		if (ThrowedFingers == -1) {
			IsEnough = false;
			ThrowedFingers = value;

			keypad.SetKeypadEnabled(false);
			keypad.SetEnoughEnabled(false);
		}
	}

	public void OnEnough() {
		if (ThrowedFingers == -1) {
			IsEnough = true;
			// Enough records zero fingers, which satisfies IsDefenceDecided (>= 0) but never
			// IsAttackDecided (> 0).
			ThrowedFingers = 0;

			keypad.SetKeypadEnabled(false);
			keypad.SetEnoughEnabled(false);
		}
	}

	public override void DefenceDecision(Player[] players) {
		message.ShowDefence(this);

		ThrowedFingers = -1;

		keypad.SetKeypadEnabled(true);
		keypad.SetEnoughEnabled(true);
	}

	public override void AttackDecision(Player player, Player[] players) {
		message.ShowAttack(player);

		ThrowedFingers = -1;

		keypad.SetKeypadEnabled(true);
		// The enough button is available only when defending, so an attack always needs one to ten
		// fingers.
		keypad.SetEnoughEnabled(false);
	}

	public override bool IsDefenceDecided {
		get {
			return ThrowedFingers >= 0;
		}
	}

	public override bool IsAttackDecided {
		get {
			return ThrowedFingers > 0;
		}
	}

	static KeyCode ToAlphaNum(int value) {
		// The top-row digit key codes follow Alpha0, so 3 gives the code for key 3.
		return KeyCode.Alpha0 + value;
	}

	static KeyCode ToKeyPadNum(int value) {
		// Numeric keypad codes follow Keypad0.
		return KeyCode.Keypad0 + value;
	}
}
