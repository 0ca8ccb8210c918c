/*
 * Drives a player's Animator through a single integer parameter, stateHandle. Values 0 to 10 show
 * thrown fingers, -1 is idle, -2 is ready, and the other codes select idle fidget, win or lose
 * poses. A background coroutine sometimes plays an idle fidget. The extension class picks random
 * codes, ranks players, and runs the throw and game-over animations across all players as
 * coroutines.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Random = System.Random;

public class PlayerAnimator : MonoBehaviour {

	const int IdleAction = -1;
	const int ReadyAction = -2;

	static readonly Random random = new Random();
	static readonly int IdleHash = Animator.StringToHash("Base Layer.idle");

	static readonly int[] IdleActions = new int[] { 11 };
	/// <summary>
	/// Each of these arrays has two entries, one of them IdleAction, so Get chooses plain idle half
	/// the time.
	/// </summary>
	static readonly int[] LoseActions = new int[] { IdleAction, 21 };
	static readonly int[] WinActions = new int[] {IdleAction, 31 };

	Animator animator;

	public void Start() {
		animator = GetComponent<Animator>();

		StartCoroutine(RandomIdleState());
	}

	public void ThrowFingers(int value) {
		if (value < 0 || 10 < value) {
			throw new InvalidOperationException("Invalid value " + value);
		}

		animator.SetInteger("stateHandle", value);
	}

	public void Prepare() {
		animator.SetInteger("stateHandle", ReadyAction);
	}

	public void Idle() {
		animator.SetInteger("stateHandle", IdleAction);
	}

	public void Winner() {
		animator.SetInteger("stateHandle", WinActions.Get(random));
	}

	public void Loser() {
		animator.SetInteger("stateHandle", LoseActions.Get(random));
	}

	IEnumerator RandomIdleState() {
		while (true) {
			// Next's upper bound is exclusive, so the wait is 0 to 6 whole seconds.
			yield return new WaitForSeconds(random.Next(0, 7));

			// Fidgets play only while at rest, so a throw, ready or result pose is never
			// interrupted.
			if (animator.GetInteger("stateHandle") == IdleAction) {
				animator.SetInteger("stateHandle", IdleActions.Get(random));

				// The fidget code is held for one frame so the Animator can read it, and then idle
				// is restored so the fidget does not repeat.
				yield return null;

				animator.SetInteger("stateHandle", IdleAction);
			}
		}
	}

	public bool IsIdleState {
		get {
			return animator.GetCurrentAnimatorStateInfo(0).nameHash == IdleHash;
		}
	}
}

public static class PlayerAnimatorExtension {
	public static int Get(this int[] array, Random random) {
		// Picks any index because the upper bound is exclusive; an empty array throws.
		return array[random.Next(0, array.Length)];
	}

	public static Player Winner(this Player[] players) {
		// False sorts before true, so players who are not busted come first, then the most points:
		// A 22, B 19 and C 20 gives C.
		return players
			.OrderBy(player => player.IsBusted)
			.ThenByDescending(player => player.points)
			.First();
	}

	public static IEnumerator ThrowFingersAnimation(this Player[] players) {
		var animators = players.Select(player => new { player, animator = player.GetComponent<PlayerAnimator>() })
		                       .Where(a => a.animator != null)
		                       .ToArray();

		foreach(var a in animators) {
			a.animator.Prepare();
		}

		// Waits until every animator reports the idle base state before the fingers are shown, so
		// all players throw together.
		while(animators.Any(i => !i.animator.IsIdleState)) {
			yield return new WaitForFixedUpdate();
		}

		foreach(var a in animators) {
			a.animator.ThrowFingers(a.player.ThrowedFingers);
		}

		// The finger codes are held for one frame, then idle is requested so each animator returns
		// to rest afterwards.
		yield return null;

		foreach(var a in animators) {
			a.animator.Idle();
		}
	}

	public static IEnumerator GameOverAnimation(this Player[] players) {
		// Pauses 1.5 seconds before the result poses begin.
		yield return new WaitForSeconds(1.5f);

		var iterator = players.Select(player => new { player, animator = player.GetComponent<PlayerAnimator>() })
		                      .Where(a => a.animator != null)
		                      .OrderBy(a => a.player.IsBusted)
		                      .ThenByDescending(a => a.player.points)
		                      .Select(a => a.animator)
		                      .GetEnumerator();

		// Uses the same ranking as Winner, so the first animator wins and all the rest lose.
		if (iterator.MoveNext()) {
			iterator.Current.Winner();
		}

		while (iterator.MoveNext()) {
			iterator.Current.Loser();
		}

		yield return null;

		// A fresh query is needed because the enumerator above has already been used up.
		var animators = players.Select(player => player.GetComponent<PlayerAnimator>())
		                       .Where(animator => animator != null);

		foreach (var animator in animators) {
			animator.Idle();
		}
	}
}
