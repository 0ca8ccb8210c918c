/*
 * Spawns Message lines under this object for game events, using NGUI colour markup such as
 * [ffffff]...[-] for highlights. After each new line, every child line whose duration is zero or
 * less is hidden, so a prompt without a timeout stays until the next message replaces it.
 */
using System.Linq;
using UnityEngine;

public class MessageLog : MonoBehaviour {

	public Message prefab;

	Message CreateMessage(string format, params object[] args) {
		var message = (Message)Instantiate(prefab);
		message.transform.parent = transform;
		// Reparenting keeps the world scale, so the local scale is divided by its z to bring z
		// back to 1, e.g. (200, 200, 2) becomes (100, 100, 1).
		message.transform.localScale /= message.transform.localScale.z;

		message.Show(string.Format(format, args));

		// The new line is a child here too and is judged by the prefab's duration, because
		// ShowAttack and ShowDefence set it to zero only after this returns.
		var hidden = transform
			.Cast<Transform>()
			.Select(t => t.GetComponent<Message>())
			.Where(m => m.duration <= 0);

		foreach (var m in hidden) {
			m.Hide();
		}

		return message;
	}

	public void ShowNewRound() {
		CreateMessage("[ffffff]New round.[-]");
	}

	public void ShowEnough(Player player) {
		CreateMessage("{0}: [ffffff]enough[-].", player.displayName);
	}

	public void ShowWinner(Player player) {
		CreateMessage("{0} wins!", player.displayName);
	}

	public void ShowAttack(Player player) {
		CreateMessage("Select fingers count for {0}.", player.displayName).duration = 0;
	}

	public void ShowDefence(Player player) {
		CreateMessage("Select fingers count for {0}.", player.displayName).duration = 0;
	}

	public void ShowTurn(Player player, Player[] players) {
		// Lists every player's fingers, e.g. "A: 3, B: 5."; the player argument is not used.
		var strings = players.Select(p => string.Format("{0}: [ffffff]{1}[-]", p.displayName, p.ThrowedFingers));

		CreateMessage(string.Join(", ", strings.ToArray()) + ".");
	}

	public void ShowPoints(Player player) {
		CreateMessage("{0} has [ffffff]{1}[-] points.", player.displayName, player.points);
	}

	/// <summary>
	/// True fades the log in, false fades it out.
	/// </summary>
	public void SetVisible(bool visible) {
		TweenAlpha.Begin(gameObject, 0.5f, visible ? 1 : 0);
	}
}
