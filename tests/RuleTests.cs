/*
 * Checks the game's rules closely by driving runs step by step and reaching into its objects:
 * character order and unlocks, medals, best score, ads and menu buttons over several game overs,
 * when the rate and share prompts appear, when a tap may start a run, what still moves after a
 * game over, and that the shop waits for the biller. GameOver forces a game over at a chosen score
 * without reaching a hurdle. Press calls a window's button by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class RuleTests {
	/// <summary>
	/// Starts from the menu, so a caller's first steps must include the boot wait. It runs
	/// whileOver while the game-over window is up, then presses OK and waits 1 s back to the menu.
	/// </summary>
	static object[] GameOver(int score, params object[] whileOver) {
		List<object> steps = new List<object> {
			"send GameManager PressPlay", "wait 0.5", "tap",
			(Action<Run>)(r => {
				r.Set("GameManager.instance.currentScore", score);
				r.Call("GameManager.instance.OnCollidedWithObstacle");
			}),
			"wait 2.5"
		};
		steps.AddRange(whileOver);
		steps.Add("send GameOver PressOK");
		steps.Add("wait 1");
		return steps.ToArray();
	}

	// A button of a window called as the scene's button would, even while the window is hidden.
	static void Press(Run r, string window, string component, string button) {
		object go = r.Get("GameManager.instance." + window);
		// Both GetComponent(Type) and the component type are found by reflection in the game's
		// assembly, since the tests do not reference game types directly.
		object c = go.GetType().GetMethod("GetComponent", new[] { typeof(Type) }).Invoke(go, new object[] { go.GetType().Assembly.GetType(component) });
		c.GetType().GetMethod(button).Invoke(c, null);
	}

	[Fact]
	public void NextCharacterSkipsLockedOnesWrapsAndEachUnlockSetOpensItsOwn() {
		using Run run = new Run();
		List<string> cycles = new List<string>();
		// Follows GetNextCharacter from character 0 until it comes back to 0, recording each
		// index. The 12-character cap stops a cycle that never returns.
		Action<Run> cycle = r => {
			string s = string.Empty;
			int c = 0;
			do {
				r.Call("Characters.instance.SetCurrentCharacter", c);
				c = (int)r.Call("Characters.instance.GetNextCharacter");
				s += c;
			} while (c != 0 && s.Length < 12);
			cycles.Add(s);
		};
		run.Play("wait 1", cycle,
			(Action<Run>)(r => r.Call("Characters.instance.UnlockRateCharacters")), cycle,
			(Action<Run>)(r => r.Call("Characters.instance.UnlockShareCharacters")), cycle,
			(Action<Run>)(r => r.Call("Characters.instance.UnlockVillains")), cycle);
		// Only character 0 is open at first. The rate set adds 1 to 3, the share set adds 4, 5 and
		// 9, and the villains add 6 to 8.
		Assert.Equal(new[] { "0", "1230", "1234590", "1234567890" }, cycles);
	}

	[Fact]
	public void EachGameOverGivesMedalBestScoreAdCountAndTheOtherMenuButton() {
		using Run run = new Run().Prefs(("bestscore", 11)).Server(d => d["vars"]["timestoshowgoads"] = "3");
		List<bool> banner = new List<bool>();
		List<string> menu = new List<string>();
		Action<Run> shown = r => menu.Add((r.Active("btnRate") ? "Rate" : "") + (r.Active("btnFree") ? "Free" : ""));
		Action<Run> isNew = r => banner.Add(r.Active("bannerNew"));
		List<object> steps = new List<object> { "wait 1", shown };
		foreach (int score in new[] { 10, 11, 21, 20 }) {
			steps.AddRange(GameOver(score, isNew));
			steps.Add(shown);
		}
		string output = run.Play(steps.ToArray());

		Func<string, IEnumerable<string>> after = prefix => output.Split('\n').Where(l => l.StartsWith(prefix)).Select(l => l.Substring(prefix.Length).Trim());
		Assert.Equal(new[] { "none", "silver", "gold", "silver" }, after("anim medal: "));
		Assert.Equal(new[] { false, false, true, false }, banner);
		// Eight best-score lines for four game overs. The shown best moves from 11 to 21 during
		// the third.
		Assert.Equal(new[] { "11", "11", "11", "11", "11", "21", "21", "21" }, after("text textGameOverBestScore: "));
		Assert.Equal(21, run.Pref("bestscore"));
		Assert.Equal(21, run.Get("Game.highScore"));
		// With timestoshowgoads at 3, the third game over shows the ad and restarts the count, so
		// the fourth leaves it at 1.
		Assert.Equal(1, run.Count("ad show gameover"));
		Assert.Equal(1, run.Pref("timesgameover"));
		// Each return to the menu swaps the rate and free buttons, starting with rate.
		Assert.Equal(new[] { "Rate", "Free", "Rate", "Free", "Rate" }, menu);
	}

	[Fact]
	public void RateThenSharePromptOnEveryEighthGameOverOnlyInGoldtime() {
		using Run run = new Run().Prefs(("ptrt", 6), ("ptsh", 7)).Server(d => d["vars"]["goldtime"] = "1");
		List<string> windows = new List<string>();
		// stray presses the hidden rate window's buttons during the first game over. The single
		// store link and the missing cancel event show those presses did nothing.
		Action<Run> shown = r => windows.Add((r.Active("RateWindow") ? "rate" : "") + (r.Active("ShareWindow") ? "share" : ""));
		Action<Run> stray = r => {
			Press(r, "rateWindow", "RateWindow", "PressRate");
			Press(r, "rateWindow", "RateWindow", "PressCancel");
		};
		// While the rate window is up, the share counter stays at its preset 7 and rating is not
		// yet recorded.
		Action<Run> rateOnly = r => Assert.Equal((7, 0), (r.Pref("ptsh"), r.Pref("asrt")));
		Action<Run> shareOnly = r => Assert.Equal(0, r.Pref("ptrt"));
		List<object> steps = new List<object> { "wait 1" };
		steps.AddRange(GameOver(0, shown, stray));
		steps.AddRange(GameOver(0, shown, rateOnly, "send RateWindow PressRate"));
		steps.AddRange(GameOver(0, shown, shareOnly, "send ShareWindow PressShare"));
		steps.AddRange(GameOver(0, shown));
		run.Play(steps.ToArray());
		Assert.Equal(new[] { "", "rate", "share", "" }, windows);
		Assert.Equal(1, run.Count("url https://play.google.com/store/apps/details?id=com.obvinor.tinyfathero"));
		Assert.Equal(0, run.Count("analytics event CANCEL RATE to unlock characters"));
		Assert.Equal(0, run.Pref("ptrt"));
		Assert.Equal(0, run.Pref("ptsh"));

		using Run noGold = new Run().Prefs(("ptrt", 7)).Server(d => d["vars"]["goldtime"] = "0");
		Action<Run> none = r => Assert.False(r.Active("RateWindow"));
		noGold.Play(new object[] { "wait 1" }.Concat(GameOver(0, none)).ToArray());
		Assert.Equal(7, noGold.Pref("ptrt"));
	}

	[Fact]
	public void TapStartsARunOnlyAfterTheDelayOnlyFromStartAndOnlyBelowThePauseArea() {
		using Run run = new Run();
		List<string> states = new List<string>();
		Action<Run> state = r => states.Add(r.Get("Game.gameState").ToString());
		// The first tap is too soon after Play, and the tap at 320, 800 falls in the pause area,
		// so only the third starts the run. After the game over neither a tap nor StartGame
		// restarts it.
		run.Play("wait 1", "send GameManager PressPlay", "wait 0.2", "tap", state, "wait 0.2", "tap 320 800", state, "tap", state,
			(Action<Run>)(r => r.Call("GameManager.instance.OnCollidedWithObstacle")), "wait 1", "tap",
			(Action<Run>)(r => r.Call("GameManager.instance.StartGame")), state);
		Assert.Equal(new[] { "Start", "Start", "Playing", "GameOver" }, states);
		// Printed once because only one run started.
		Assert.Equal(1, run.Count("text textScore: 0"));
	}

	[Fact]
	public void AfterGameOverOnlySmashedHurdlesKeepFalling() {
		using Run run = new Run();
		List<List<(float x, float y)>> snapshots = new List<List<(float x, float y)>>();
		Action<Run> snapshot = r => snapshots.Add(r.Positions("Hurdle(Clone)"));
		// The hurdle smashed 0.5 s before the forced game over is the only one that moves:
		// straight down, by more than 100.
		run.Play("wait 1", "send GameManager PressPlay", "wait 0.5", "tap", "wait 3", "tap", "wait 0.5",
			(Action<Run>)(r => r.Call("GameManager.instance.OnCollidedWithObstacle")), snapshot, "wait 0.5", snapshot);
		Assert.Contains("text textScore: 1", run.Output);
		List<(float x, float y)> before = snapshots[0], after = snapshots[1];
		Assert.True(before.Count > 1);
		Assert.Equal(before.Count, after.Count);
		int[] moved = Enumerable.Range(0, before.Count).Where(i => before[i] != after[i]).ToArray();
		Assert.Single(moved);
		Assert.Equal(before[moved[0]].x, after[moved[0]].x);
		Assert.True(after[moved[0]].y < before[moved[0]].y - 100);
	}

	[Fact]
	public void ShopCannotBuyBeforeTheBillerIsReady() {
		using Run run = new Run();
		// Offline the stand-in store knows no items and stays silent, so the store here is up and only the biller isn't ready.
		run.Play("wait 1", "send GameManager PressVillains", (Action<Run>)(r => {
			// canBuy is forced off while a paid answer is queued, so only the biller check can
			// stop the buy.
			r.Set("InAppPurchase.canBuy", false);
			r.Call("Unibiller.AnswerNextPurchasePaid");
		}), "send Shop BuyVillainsPack", "wait 0.5");
		Assert.Contains("tween Shop: ShowIn", run.Output);
		Assert.DoesNotContain("billing", run.Output);
		Assert.Equal(0, run.Pref("bvillainspack"));
	}
}
