/*
 * Abstract base for a participant: it holds the name and points (busted above 21) and the decision
 * state that subclasses set and callers poll through IsDefenceDecided and IsAttackDecided.
 */
using UnityEngine;

public abstract class Player : MonoBehaviour {

	public string displayName;
	public int points;
	
	public bool IsBusted {
		get {
			return points > 21;
		}
	}

	public bool IsEnough {
		get;
		protected set;
	}

	public int ThrowedFingers {
		get;
		protected set;
	}

	public abstract void DefenceDecision(Player[] players);

	public abstract void AttackDecision(Player player, Player[] players);

	public abstract bool IsDefenceDecided {
		get;
	}

	public abstract bool IsAttackDecided {
		get;
	}
}
