/*
 * End-to-end checks of the game. Each test builds a Run, sometimes with preset prefs, offline, or
 * with a local server whose init data a delegate may edit first. It plays the Run through a list
 * of steps and asserts on printed lines, saved prefs and live objects. In a step list, strings
 * drive the game (waits in seconds, taps, keys, messages to named objects), while Action<Run>
 * delegates inspect or change state at that point. The shared step arrays build on one another, so
 * changing one shifts the timing of every test that uses it.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class GameTests {
	/// <summary>
	/// Boot, press Play, then wait 0.5 s so the tap comes after the short delay during which a tap
	/// cannot start a run.
	/// </summary>
	static readonly object[] startRun = { "wait 1", "send GameManager PressPlay", "wait 0.5", "tap" };
	/// <summary>
	/// Tapping 3 s into the run attacks the first hurdle as it arrives. The last 0.5 s lets the
	/// smash play out.
	/// </summary>
	static readonly object[] smashFirst = startRun.Concat(new object[] { "wait 3", "tap", "wait 0.5" }).ToArray();
	/// <summary>
	/// With no attack, 3.5 s into the run the first hurdle has ended it.
	/// </summary>
	static readonly object[] dieAtFirst = startRun.Concat(new object[] { "wait 3.5" }).ToArray();

	[Fact]
	public void BootWithServerAppliesItsVars() {
		using Run run = new Run().Server(d => { d["vars"]["mainads"] = "0"; d["vars"]["timestoshowgoads"] = "4"; d["vars"]["bannerads"] = "0"; });
		string output = run.Play("wait 1");
		Assert.Contains("ads set 0 1 1 0", output);
		// The server's timestoshowgoads is copied into prefs, and the first boot counts as one
		// play.
		Assert.Equal(4, run.Pref("timestoshowgoads"));
		Assert.Equal(1, run.Pref("playedtimes"));
		Assert.Contains("analytics start", output);
		Assert.Contains("level Game", output);
		// With mainads at "0" no main ad shows, whereas a boot with no server shows one.
		Assert.DoesNotContain("ad show main", output);
	}

	[Fact]
	public void BootWithoutServerStillLoadsTheGame() {
		using Run run = new Run();
		Assert.Contains("level Game", run.Play("wait 1"));
		// With no server answer the prefs keep a default of 5 videos a day.
		Assert.Equal(5, run.Pref("maxvideosperday"));
		Assert.Equal(1, run.Count("ad show main"));
	}

	[Fact]
	public void PushTokenIsKeptAndSent() {
		using Run run = new Run().Server();
		// A token that reaches Boot before the game level and one that reaches GameManager after
		// it are both sent as push calls. The pref keeps the later one.
		string output = run.Play("send Boot remoteRegistrationSucceeded tok1", "wait 1", "send GameManager remoteRegistrationSucceeded tok2");
		Assert.Contains("server push key=VPRIZES_APP_KEY pt=tok1", output);
		Assert.Contains("server push key=VPRIZES_APP_KEY pt=tok2", output);
		Assert.Equal("tok2", run.PrefString("pt"));
	}

	[Fact]
	public void MainMenuShowsWhatThePrefsAndServerSay() {
		using Run run = new Run().Prefs(("bvillainspack", 1), ("soundoff", 1), ("shownrate", 1)).Server();
		// Each preset pref shows up in a check below: the bought pack hides the villains button,
		// shownrate swaps the rate button for the free one, and soundoff shows the music-off
		// button.
		string output = run.Play("wait 1", (Action<Run>)(r => {
			Assert.False(r.Active("btnVillains"));
			Assert.False(r.Active("btnRate"));
			Assert.True(r.Active("btnFree"));
			Assert.True(r.Active("btnMusicOFF"));
			// On the menu the character is shown as its title object, not the playable one.
			Assert.False(r.Active("Fatman(Clone)"));
			Assert.True(r.Active("FatmanTitle(Clone)"));
			Assert.True(r.Active("VPrizesCompeteWindow(Clone)"));
		}));
		Assert.Contains("music off", output);
		Assert.Contains("ad show banner", output);
	}

	[Fact]
	public void PlayThenTapStartsARun() {
		using Run run = new Run();
		// The delegate is cast to object so it can join the object[] step list.
		run.Play(startRun.Append((object)(Action<Run>)(r => {
			Assert.False(r.Active("mainMenu"));
			Assert.Equal("Playing", r.Get("Game.gameState").ToString());
			Assert.Equal(3, r.Positions("Hurdle(Clone)").Count);
		})).ToArray());
		Assert.Contains("text textScore: 0", run.Output);
	}

	[Fact]
	public void WorldScrollsAndPiecesComeBack() {
		using Run run = new Run();
		// Before any run the seven ground pieces keep scrolling and being reused, and no hurdles
		// exist. Then taps at 3 s and 5.5 s into the run smash two hurdles.
		run.Play("wait 1", (Action<Run>)(r => Assert.Equal(7, r.Positions("Ground(Clone)").Count)), "wait 10", (Action<Run>)(r => {
			Assert.Equal(7, r.Positions("Ground(Clone)").Count);
			Assert.Contains(r.Positions("Ground(Clone)"), p => p.x > 320);
			Assert.Empty(r.Positions("Hurdle(Clone)"));
		}), "send GameManager PressPlay", "wait 0.5", "tap", "wait 3", "tap", "wait 2.5", "tap", "wait 0.5");
		Assert.Equal(2, run.Get("GameManager.instance.currentScore"));
		Assert.Equal(5, run.Count("anim obstacle: Idle"));
		Assert.Equal(3, run.Positions("Hurdle(Clone)").Count);
		Assert.Contains(run.Positions("Hurdle(Clone)"), p => p.x > 320);
	}

	[Fact]
	public void AttackRunsItsChainOnce() {
		using Run run = new Run();
		// The second tap comes 0.1 s into the attack and must not start another one.
		run.Play(startRun.Concat(new object[] { "wait 0.5", "tap", "wait 0.1", "tap", "wait 0.6" }).ToArray());
		Assert.Equal(1, run.Count("anim Fatman(Clone): Attack"));
		Assert.Equal(1, run.Count("sound attack1"));
		int attack = run.Output.IndexOf("anim Fatman(Clone): Attack");
		// IndexOf on the whole output checks the order: Attack, then AttackRecovery, then Walk.
		Assert.True(run.Output.IndexOf("anim Fatman(Clone): AttackRecovery") > attack);
		Assert.True(run.Output.IndexOf("anim Fatman(Clone): Walk") > run.Output.IndexOf("anim Fatman(Clone): AttackRecovery"));
	}

	[Fact]
	public void AttackingHurdleSmashesIt() {
		using Run run = new Run();
		run.Play(smashFirst);
		Assert.Contains("text textScore: 1", run.Output);
		Assert.Contains("anim obstacle: Die", run.Output);
		// The smashed hurdle drops below the height the others keep.
		Assert.Contains(run.Positions("Hurdle(Clone)"), p => p.y < 171);
		Assert.Equal("Playing", run.Get("Game.gameState").ToString());
	}

	[Fact]
	public void CoinCounts() {
		using Run run = new Run();
		// 2.7 s into the run the first coin has been picked up, before the first hurdle arrives.
		run.Play(startRun.Append("wait 2.7").ToArray());
		Assert.Equal(1, run.Get("GameManager.instance.currentCoins"));
		Assert.Equal(1, run.Count("sound coin7"));
	}

	[Fact]
	public void MissedHurdleEndsTheRun() {
		using Run run = new Run();
		// The second hurdle ends the run. The OK button is still hidden 2.5 s after the smash step
		// and shown 2 s later.
		run.Play(smashFirst.Concat(new object[] { "wait 2.5", (Action<Run>)(r => Assert.False(r.Active("btnOK"))), "wait 2" }).ToArray());
		Assert.Equal("GameOver", run.Get("Game.gameState").ToString());
		Assert.Equal(1, run.Get("Game.highScore"));
		Assert.Contains("anim Fatman(Clone): Die", run.Output);
		Assert.Contains("camera CenterCam offset 0 0", run.Output);
		Assert.Contains("tween GameOver: ScrollUp", run.Output);
		Assert.Contains("anim medal: none", run.Output);
		Assert.Contains("text textGameOverScore: 1", run.Output);
		// The single smashed hurdle gives score 1. With no earlier best score this is a new best,
		// which the banner shows.
		Assert.Equal(1, run.Pref("bestscore"));
		Assert.True(run.Active("bannerNew"));
		Assert.True(run.Active("btnOK"));
		Assert.True(run.Active("btnShare"));
	}

	[Fact]
	public void GameOverOkBringsTheNextCharacter() {
		using Run run = new Run();
		// Unlocking the rate set first makes character 1 the next open one, so OK brings its
		// title.
		run.Play(dieAtFirst.Concat(new object[] { (Action<Run>)(r => r.Call("Characters.instance.UnlockRateCharacters")), "send GameOver PressOK", "wait 1" }).ToArray());
		Assert.Contains("tween GameOver: ScrollDown", run.Output);
		Assert.True(run.Active("mainMenu"));
		Assert.True(run.Active("BurgermanTitle(Clone)"));
		Assert.False(run.Active("FatmanTitle(Clone)"));
		Assert.Equal(1, run.Count("ad show gameover"));
	}

	[Fact]
	public void ShareScoreOpensTheFeedDialog() {
		using Run run = new Run();
		run.Play(dieAtFirst.Concat(new object[] { "send GameOver PressShare", "send GameManager PressShareGameOver" }).ToArray());
		// Both share buttons open the feed dialog. Spaces in the description are encoded as '+'
		// and '@' as %40.
		Assert.Equal(2, run.Output.Split('\n').Count(l => l.StartsWith("webview https://www.facebook.com/dialog/feed?") && l.Contains("description=My+Tiny+Fat+Hero+score+is+0+%40studiogames+%40GooglePlay")));
	}

	[Fact]
	public void RatePromptOnTheEighthGameOver() {
		using Run run = new Run().Prefs(("ptrt", 7)).Server();
		run.Play(dieAtFirst.Concat(new object[] { "send RateWindow PressRate", "send GameOver PressOK", "wait 1" }).ToArray());
		Assert.Contains("tween RateWindow: ShowIn", run.Output);
		Assert.Contains("url https://play.google.com/store/apps/details?id=com.obvinor.tinyfathero", run.Output);
		Assert.Equal(1, run.Pref("asrt"));
		Assert.False(run.Active("RateWindow"));
		Assert.True(run.Active("BurgermanTitle(Clone)"));
	}

	[Fact]
	public void SharePromptUnlocksTheShareCharacters() {
		using Run run = new Run().Prefs(("asrt", 1), ("ptsh", 7)).Server();
		run.Play(dieAtFirst.Concat(new object[] { "send ShareWindow PressShare", "send GameOver PressOK", "wait 1" }).ToArray());
		Assert.Contains("tween ShareWindow: ShowIn", run.Output);
		Assert.Contains(run.Output.Split('\n'), l => l.StartsWith("webview https://www.facebook.com/dialog/feed?"));
		Assert.Equal(1, run.Pref("assh"));
		Assert.True(run.Active("SpiderfartTitle(Clone)"));
		using Run cancel = new Run().Prefs(("asrt", 1), ("ptsh", 7)).Server();
		cancel.Play(dieAtFirst.Concat(new object[] { "send ShareWindow PressCancel" }).ToArray());
		Assert.False(cancel.Active("ShareWindow"));
		Assert.Equal(0, cancel.Pref("assh"));
		Assert.DoesNotContain("webview", cancel.Output);
	}

	[Fact]
	public void ShopSellsTheVillainsOnlyWhenPaid() {
		using Run run = new Run();
		// The first buy and the restore are answered as cancelled. AnswerNextPurchasePaid makes
		// only the following buy succeed, which closes the shop and hides the villains button.
		run.Play("wait 1", "send GameManager PressVillains", "send Shop BuyVillainsPack", "send Shop PressRestore",
			(Action<Run>)(r => { Assert.Equal(0, r.Pref("bvillainspack")); r.Call("Unibiller.AnswerNextPurchasePaid"); }),
			"send Shop BuyVillainsPack");
		Assert.Contains("tween Shop: ShowIn", run.Output);
		Assert.Contains("billing tinyfatherovillainspack cancelled", run.Output);
		Assert.Contains("billing tinyfatherovillainspack paid", run.Output);
		Assert.Equal(1, run.Pref("bvillainspack"));
		Assert.False(run.Active("Shop"));
		Assert.False(run.Active("btnVillains"));
		Assert.Equal(6, run.Call("Characters.instance.GetNextCharacter"));
	}

	[Fact]
	public void MusicSettingLastsAcrossRuns() {
		using Run run = new Run();
		run.Play("wait 1", "send GameManager PressMusic");
		Assert.Equal(1, run.Pref("soundoff"));
		Assert.True(run.Active("btnMusicOFF"));
		Assert.False(run.Active("btnMusicON"));
		// The second Play boots again on the same prefs file. Clearing the output leaves only the
		// second boot's music lines: off from the saved pref, then on from the press.
		run.Output = string.Empty;
		run.Play("wait 1", (Action<Run>)(r => Assert.True(r.Active("btnMusicOFF"))), "send GameManager PressMusic");
		Assert.Equal(new[] { "music off", "music on" }, run.Output.Split('\n').Where(l => l.StartsWith("music")));
		Assert.Equal(0, run.Pref("soundoff"));
	}

	[Fact]
	public void MenuButtonsActOnlyWhileTheMenuIsOnTop() {
		string[] buttons = { "send GameManager PressRate", "send GameManager PressFREE", "send GameManager PressMoregames", "send GameManager PressHighscore" };
		using Run run = new Run();
		// The menu buttons are pressed once with the menu on top and again with the shop open over
		// it. Only the first round acts.
		run.Play(new[] { "wait 1" }.Concat(buttons).Append("send GameManager PressVillains").Concat(buttons).ToArray<object>());
		Assert.Equal(1, run.Count("url https://play.google.com/store/apps/details?id=com.obvinor.tinyfathero"));
		// Two main ads: one at boot and one from PressFREE.
		Assert.Equal(2, run.Count("ad show main"));
		Assert.Equal(1, run.Count("webview http://studio.example/androidgames.php?from=tinyfathero"));
		Assert.Equal(1, run.Count("analytics event Press Leaderboards"));
		using Run offline = new Run().Offline();
		// Offline, more games opens no web view.
		Assert.DoesNotContain("webview", offline.Play("wait 1", "send GameManager PressMoregames"));
	}

	[Fact]
	public void EscapeQuits() {
		using Run run = new Run();
		// After Escape quits, the rate button opens nothing.
		run.Play("wait 1", "key escape", "send GameManager PressRate");
		Assert.Contains("analytics end", run.Output);
		Assert.Contains("log VPrizes: app quit", run.Output);
		Assert.DoesNotContain("url", run.Output);
	}

	[Fact]
	public void InAppPurchaseNeedsItsInventoryAndTheNetwork() {
		using Run online = new Run();
		online.Play("wait 1");
		Assert.True((bool)online.Call("InAppPurchase.CanBuy"));
		using Run offline = new Run().Offline();
		offline.Play("wait 1");
		Assert.False((bool)offline.Call("InAppPurchase.CanBuy"));
		string inventory = Path.Combine(AppContext.BaseDirectory, "Resources", "unibillInventory.json");
		// Without the inventory file the in-app purchase object turns itself off. The finally
		// block puts the file back, since later runs read it.
		File.Move(inventory, inventory + ".away");
		try {
			using Run missing = new Run();
			Assert.Contains("error You must define your purchasable inventory within the inventory editor!", missing.Play("wait 1"));
			Assert.False(missing.Active("InAppPurchase"));
			Assert.False((bool)missing.Call("InAppPurchase.CanBuy"));
		} finally {
			File.Move(inventory + ".away", inventory);
		}
	}
}
