using System.Collections;
using System.Linq;
using UnityEngine;

public class GameController : MonoBehaviour {

	public Player[] players;
	public MessageLog message;
	public PointsBoard pointsBoard;
	public StatsBoard statsBoard;

	/// <summary>
	/// Plays rounds for ever: every player defends in turn, then the best total wins.
	/// </summary>
	public IEnumerator Start() {
		while (true) {
			message.ShowNewRound();

			foreach (var player in players) {
				player.points = 0;
			}

			pointsBoard.UpdatePoints(players);

			foreach (var defender in players) {
				yield return StartCoroutine(Turn(defender));
			}

			message.ShowWinner(players.Winner());
			statsBoard.Submit(players);

			yield return StartCoroutine(players.GameOverAnimation());
		}
	}

	/// <summary>
	/// Throw after throw until the defender says enough or is busted.
	/// </summary>
	IEnumerator Turn(Player defender) {
		var attackers = players.Where(player => player != defender).ToArray();

		while (!defender.IsBusted) {
			pointsBoard.Activate(defender);
			defender.DefenceDecision(players);

			while (!defender.IsDefenceDecided) {
				yield return null;
			}

			if (defender.IsEnough) {
				message.ShowEnough(defender);
				yield break;
			}

			foreach (var attacker in attackers) {
				attacker.AttackDecision(defender, players);
			}

			while (!attackers.All(attacker => attacker.IsAttackDecided)) {
				// Stopping decides no attack, so the attacker is asked again.
				foreach (var attacker in attackers.Where(attacker => attacker.ThrowedFingers == 0)) {
					attacker.AttackDecision(defender, players);
				}

				yield return null;
			}

			yield return StartCoroutine(players.ThrowFingersAnimation());

			message.ShowTurn(defender, players);
			defender.points += players.Sum(player => player.ThrowedFingers);
			pointsBoard.UpdatePoints(defender);
			message.ShowPoints(defender);

			yield return new WaitForSeconds(1);
		}
	}
}
