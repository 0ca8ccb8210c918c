/*
 * Keeps session wins, losses and score, shows wins and score on labels, and reports each game's
 * result through KongregateApi.
 */
using System.Linq;
using UnityEngine;

public class StatsBoard : MonoBehaviour {

	int wins;
	int loses;
	int score;

	public UILabel winsLabel;
	public UILabel scoreLabel;

	public void Submit(Player[] players) {
		var winnerPlayer = players.Winner();
		if (winnerPlayer is LocalPlayer) {
			// On a win the score grows by the winner's points: 30 plus 18 shows "SCORE 0048".
			winsLabel.text = string.Format("WINS {0:000}", ++wins);
			scoreLabel.text = string.Format("SCORE {0:0000}", score += winnerPlayer.points);

			KongregateApi.SubmitStatistic("totalWins", 1);
			KongregateApi.SubmitStatistic("sessionWins", wins);
			KongregateApi.SubmitStatistic("score", score);
		} else {
			// On a loss the score drops by the highest points at the table but never below zero:
			// 30 minus 25 gives 5, 10 minus 25 gives 0.
			scoreLabel.text = string.Format("SCORE {0:0000}", score = Mathf.Max(0, score - players.Max(x => x.points)));

			KongregateApi.SubmitStatistic("totalLoses", 1);
			KongregateApi.SubmitStatistic("sessionLoses", ++loses);
			KongregateApi.SubmitStatistic("score", score);
		}
	}
}
