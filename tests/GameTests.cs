using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {

	static bool Shown(string text) => UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.text == text);

	/// <summary>
	/// 5000 frames at 0.02 s give 100 s of game time before the test fails.
	/// </summary>
	static void Until(Func<bool> done, params KeyCode[] keys) {
		Engine.Frame(keys);
		for (var i = 0; i < 5000 && !done(); i++) {
			Engine.Frame();
		}
		Assert.True(done());
	}

	static void Wait(float seconds) {
		for (var end = Time.time + seconds; Time.time < end;) {
			Engine.Frame();
		}
	}

	/// <summary>
	/// Start runs only for enabled behaviours, so the rounds never begin and the tests call
	/// components directly.
	/// </summary>
	static GameController Idle() {
		var game = Program.BuildScene();
		game.enabled = false;
		Engine.Frame();
		return game;
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ExamplePlaysFromStandardInputAndSubmitsStatisticsOnlyForAUser(bool user) {
		var output = new StringWriter();
		Console.SetOut(output);
		// "1" throws one finger for the first defender, the empty line says enough, and the rest
		// feed later prompts. When input runs out, ReadLine gives null and Main returns.
		Console.SetIn(new StringReader("1\n\n" + string.Concat(Enumerable.Repeat("1\n", 60))));
		Program.Main(user ? new[] { "7|alice|token" } : new string[0]);

		Assert.Contains("Log Message: You: enough.", output.ToString());
		Assert.Contains(" wins!", output.ToString());
		Assert.Equal(user, output.ToString().Contains("page: kongregate.stats.submit(\"score\", "));
		var api = UnityEngine.Object.FindObjectsOfType<KongregateApi>()[0];
		Assert.Equal(user ? 7 : 0, api.userId);
		Assert.Equal(user ? "alice" : "Guest", api.userName);
	}

	[Fact]
	public void RoundAddsEveryThrowToTheDefenderUntilEnoughOrBustThenNamesTheWinner() {
		var game = Program.BuildScene();
		var players = game.players;
		var you = (LocalPlayer)players[0];
		Until(() => you.ThrowedFingers == -1);
		Until(() => you.points > 0, KeyCode.Alpha1);

		Assert.Equal(players.Sum(p => p.ThrowedFingers), you.points);
		// For example, "You: [ffffff]1[-], Computer 1: [ffffff]4[-], Computer 2: [ffffff]9[-].";
		// the numbers vary.
		Assert.True(Shown(string.Join(", ", players.Select(p => p.displayName + ": [ffffff]" + p.ThrowedFingers + "[-]")) + "."));
		Until(() => you.ThrowedFingers == -1);
		Engine.Frame(KeyCode.Return);
		Assert.True(Shown("You: [ffffff]enough[-]."));
		for (var i = 0; i < 20000 && !Shown(players.Winner().displayName + " wins!"); i++) {
			// 0 is no named key, so such a frame presses nothing.
			Engine.Frame(you.ThrowedFingers == -1 ? KeyCode.Alpha1 : 0);
		}

		Assert.All(players.Skip(1), p => Assert.True(p.points >= 15));
		Assert.StartsWith("SCORE ", game.statsBoard.scoreLabel.text);
		Until(() => Shown("[ffffff]New round.[-]") && you.points == 0);
	}

	[Fact]
	public void LocalPlayerKeysAndButtons() {
		var you = (LocalPlayer)Program.BuildScene().players[0];
		Func<string> buttons = () => string.Concat(you.keypad.GetComponentsInChildren<UIButton>().Select(b => b.isEnabled ? 1 : 0));
		Until(() => you.ThrowedFingers == -1);
		Assert.Equal("11111111111", buttons());

		Engine.Frame(KeyCode.Return);
		Assert.True(you.IsEnough);
		Assert.Equal("00000000000", buttons());
		Until(() => you.ThrowedFingers == -1);
		// There is one digit per keypad button in child order, Enough first. As an attacker,
		// Enough stays off, since stopping is no attack.
		Assert.Equal("01111111111", buttons());

		Engine.Frame(KeyCode.KeypadEnter);
		Assert.Equal(-1, you.ThrowedFingers);
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<UILabel>().Count(l => l.text == "Select fingers count for Computer 1."));

		Engine.Frame(KeyCode.Keypad0);
		// The keypad's 0 key stands for ten fingers.
		Assert.Equal(10, you.ThrowedFingers);
		Assert.False(you.IsEnough);
		Assert.Equal("00000000000", buttons());
	}

	[Fact]
	public void MessageLogTimesMessagesKeepsPromptsAndFades() {
		var game = Idle();
		var log = game.message;
		log.ShowPoints(game.players[0]);
		log.ShowDefence(game.players[0]);
		var messages = log.GetComponentsInChildren<Message>();
		// At 5.1 s the points message is past its 4 s duration and gone, while the defence prompt
		// is still alive until the new round replaces it.
		Wait(log.prefab.duration + 1.1f);

		Assert.False(messages[0]);
		Assert.True(messages[1]);
		log.ShowNewRound();
		Wait(1.1f);
		Assert.False(messages[1]);

		log.SetVisible(false);
		Wait(0.6f);
		Assert.Equal(0, log.GetComponent<TweenAlpha>().alpha);
		log.SetVisible(true);
		Wait(0.6f);
		Assert.Equal(1, log.GetComponent<TweenAlpha>().alpha);
	}

	[Fact]
	public void PointsBoardPadsScoresAndColoursTheActiveRow() {
		var game = Program.BuildScene();
		Func<string, UILabel> score = name => game.pointsBoard.transform.Find(name).Find("Score").GetComponent<UILabel>();
		Wait(0.3f);

		Assert.Equal("00", score("Computer 1").text);
		Assert.Equal(Color.white, score("You").color);
		Assert.Equal(Color.gray, score("Computer 2").color);
		Until(() => game.players[0].points > 0, KeyCode.Alpha1);
		Assert.Equal(game.players[0].points.ToString("00"), score("You").text);
	}

	[Fact]
	public void StatsBoardAddsAWinAndTakesTheBestOffOnALoss() {
		var game = Idle();
		var players = game.players;
		players[0].points = 20;
		players[1].points = 25;
		// Computer 1's 25 loses to You's 20 here, so You gets a win and a score of 20.
		game.statsBoard.Submit(players);
		Assert.Equal("WINS 001", game.statsBoard.winsLabel.text);
		Assert.Equal("SCORE 0020", game.statsBoard.scoreLabel.text);

		// Computer 1 now wins with 18, which is taken off the score: 20 drops to 2, and the next
		// loss stops at 0 instead of going lower.
		players[1].points = 18;
		players[0].points = 10;
		game.statsBoard.Submit(players);
		Assert.Equal("SCORE 0002", game.statsBoard.scoreLabel.text);
		game.statsBoard.Submit(players);
		Assert.Equal("SCORE 0000", game.statsBoard.scoreLabel.text);
	}

	[Fact]
	public void PlayerAnimatorRejectsBadThrowsAndWinnerPutsTheBustedLast() {
		var players = Idle().players;
		Assert.Throws<InvalidOperationException>(() => players[1].GetComponent<PlayerAnimator>().ThrowFingers(11));

		players[0].points = 22;
		players[1].points = 12;
		players[2].points = 9;
		// 22 loses to both 12 and 9, so it counts as busted and goes last.
		Assert.Same(players[1], players.Winner());
	}
}
