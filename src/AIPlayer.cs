/*
 * A computer player that decides within the call: defending, it says enough once points reach
 * threshold (ThrowedFingers 0), else throws 1 to 10; attacking, it always throws 1 to 10.
 */
using Random = System.Random;

/// <summary>
/// A computer opponent that decides at once.
/// </summary>
public class AIPlayer : Player {

	static readonly Random random = new Random();

	public int threshold = 15;

	public override void DefenceDecision(Player[] players) {
		IsEnough = points >= threshold;
		ThrowedFingers = IsEnough ? 0 : random.Next(1, 11);
	}

	public override void AttackDecision(Player player, Player[] players) {
		ThrowedFingers = random.Next(1, 11);
	}

	public override bool IsDefenceDecided {
		get {
			return true;
		}
	}

	public override bool IsAttackDecided {
		get {
			return true;
		}
	}
}
