/*
 * Checks the SDK end to end. Most tests start the program through Run with server data from
 * appdata.json, optionally edited, drive it with commands, then assert on printed lines, prefs and
 * events caught through On. TournamentRules instead calls VPrizes_Tournament directly in the test
 * process with hand-built Hashtables and its own prefs file.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class SdkTests {
	/// <summary>
	/// Closes the first current tournament, for tests that need no open tournament.
	/// </summary>
	static readonly Action<JsonObject> noTournament = d => d["tournaments"]["current"][0]["ctOpen"] = "0";
	/// <summary>
	/// Expected printed request lines; redeem is followed by the typed email.
	/// </summary>
	const string redeem = "server redeem key=VPRIZES_APP_KEY token=rw1 email=";
	const string skip = "server skip key=VPRIZES_APP_KEY token=rw1";
	const string play = "server play key=VPRIZES_APP_KEY tid=t1";

	[Fact]
	public void RemoteVarsComeFromTheServer() {
		using Run run = new Run().Server(d => d["vars"]["level"] = "hard");
		// missing starts non-null so Assert.Null proves GetVar returned null for an unknown key.
		object level = null, missing = "";
		run.Play("wait 1", Do(r => { level = r.Call("VPrizes.GetVar", "level"); missing = r.Call("VPrizes.GetVar", "missing"); }));
		Assert.Equal("hard", level);
		Assert.Null(missing);
	}

	[Fact]
	public void WithoutServerThereAreNoVarsNorTournament() {
		using Run run = new Run();
		int none = 0;
		object mainads = "";
		// Without Server, VPRIZES_SERVER is cleared; the handler is attached before the wait so
		// events raised during it count.
		run.Play(Do(r => r.On("VPrizes.noTournamentAvailableEvent", () => none++)), "wait 1", Do(r => mainads = r.Call("VPrizes.GetVar", "mainads")));
		Assert.Null(mainads);
		Assert.True(none > 0);
	}

	[Fact]
	public void OneTournamentWindowOpensAndPlays() {
		using Run run = new Run().Server();
		int plays = 0;
		bool shown = false;
		// The window is sampled inside the run, before btnAction closes it.
		run.Play(Do(r => r.On("VPrizes.playTournamentEvent", () => plays++)), "wait 1", Do(r => shown = r.Active("VPrizesCompeteWindow(Clone)")), "tap btnAction", "wait 1");
		Assert.True(shown);
		Assert.Equal(1, run.Count("text labelTitle: Beat the weekly hero"));
		Assert.Equal(1, run.Count(play));
		Assert.Equal(1, plays);
		// Active after Play inspects the final state of the last loaded program.
		Assert.False(run.Active("VPrizesCompeteWindow(Clone)"));
	}

	[Fact]
	public void TournamentWindowButtonsAndClosedTournament() {
		using Run run = new Run().Server();
		int closes = 0;
		run.Play(Do(r => r.On("VPrizes.dontPlayTournamentEvent", () => closes++)), "wait 1", "tap btnTerms", "tap btnDravoDor", "tap btnClose", "wait 1");
		Assert.Equal(1, run.Count("url http://dravodor.example/terms/?s=game&t=Compete"));
		Assert.Equal(1, run.Count("url http://dravodor.example/?s=game"));
		Assert.Equal(1, closes);
		Assert.DoesNotContain("server play", run.Output);
		Assert.False(run.Active("VPrizesCompeteWindow(Clone)"));

		using Run closed = new Run().Server(noTournament);
		int none = 0;
		bool shown = true;
		closed.Play(Do(r => r.On("VPrizes.noTournamentAvailableEvent", () => none++)), "wait 1", Do(r => shown = r.Active("VPrizesCompeteWindow(Clone)")));
		Assert.False(shown);
		Assert.True(none > 0);

		using Run noImage = new Run().Server(d => d["tournaments"]["current"][0]["ctImg"] = "");
		int closedWithoutImage = 0;
		noImage.Play(Do(r => r.On("VPrizes.dontPlayTournamentEvent", () => closedWithoutImage++)), "wait 1", "tap btnClose", "wait 1");
		Assert.Equal(1, closedWithoutImage);
		Assert.False(noImage.Active("VPrizesCompeteWindow(Clone)"));
	}

	[Fact]
	public void TournamentRules() {
		// Its own prefs file goes through the environment, since VPrizes_Tournament runs here
		// rather than inside a Run.
		string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Invariant culture keeps the decimal point in "2.5 days left".
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		try {
			// a is open and b closed; a becomes current, and selecting b makes the current
			// tournament closed.
			Tournaments(TimeSpan.Zero, T("a", "1", TimeSpan.FromHours(5), ""), T("b", "0", TimeSpan.FromHours(5), ""));
			Assert.True(VPrizes_Tournament.IsCurrentTournamentOpen());
			Assert.Equal("a", PlayerPrefs.GetString("ntCurrentTournament"));
			VPrizes_Tournament.SetCurrentTournament("b");
			Assert.Equal("b", PlayerPrefs.GetString("ntCurrentTournament"));
			Assert.False(VPrizes_Tournament.IsCurrentTournamentOpen());
			Tournaments(TimeSpan.Zero, T("c", "1", TimeSpan.FromMinutes(-1), ""));
			Assert.False(VPrizes_Tournament.IsCurrentTournamentOpen());
			// The server clock is two hours ahead, so an end one hour from local now has already
			// passed by server time.
			Tournaments(TimeSpan.FromHours(2), T("d", "1", TimeSpan.FromHours(1), ""));
			Assert.False(VPrizes_Tournament.IsCurrentTournamentOpen());
			// The server is a day behind, so 1d 0h30m left locally is 2d 0h30m by server time,
			// shown as "2d 0h".
			Tournaments(TimeSpan.FromDays(-1), T("e", "1", new TimeSpan(1, 0, 30, 0), "{0}d {1}h"));
			Assert.Equal("2d 0h", VPrizes_Tournament.GetCurrentTournamentTimeleftWithFormat());
			Tournaments(TimeSpan.Zero, T("f", "1", new TimeSpan(2, 12, 1, 0), ""));
			// 2 days 12 hours 1 minute with no format gives the default text.
			Assert.Equal("2.5 days left", VPrizes_Tournament.GetCurrentTournamentTimeleftWithFormat());
			Assert.Null(VPrizes_Tournament.GetLastEndedTournamentName());
			Hashtable ended = new Hashtable { ["ptName"] = "Spring", ["ptPoints"] = "40", ["ptWinnerPoints"] = "90", ["ptPlayed"] = "1" };
			// The first past entry is the last ended one; the empty Hashtable still counts toward
			// the two ended tournaments.
			VPrizes_Tournament.SetTournaments(new Hashtable { ["stime"] = Time(TimeSpan.Zero), ["current"] = new ArrayList(), ["past"] = new ArrayList { ended, new Hashtable() } });
			Assert.Equal("Spring", VPrizes_Tournament.GetLastEndedTournamentName());
			Assert.Equal(40, VPrizes_Tournament.GetLastEndedTournamentPoints());
			Assert.Equal(90, VPrizes_Tournament.GetLastEndedTournamentWinnerPoints());
			Assert.True(VPrizes_Tournament.PlayedLastEndedTournamentOpen());
			Assert.Equal(2, VPrizes_Tournament.GetAllEndedTournaments().Count);
		} finally {
			CultureInfo.CurrentCulture = culture;
			File.Delete(prefs);
		}
	}

	[Fact]
	public void RewardBarLeftAloneIsSkipped() {
		using Run run = new Run().Server(noTournament);
		bool shown = false;
		// The bar is sampled after one second; wait 12 then leaves it untouched, and one skip
		// request is expected.
		run.Play("wait 1", Do(r => shown = r.Active("notifbg")), "wait 12");
		Assert.True(shown);
		Assert.Equal(1, run.Count("text labelTitle: You won a prize!"));
		Assert.Equal(1, run.Count(skip));
		Assert.False(run.Active("VPrizesNotificationBar(Clone)"));
	}

	[Fact]
	public void RewardRedeemsWithAValidEmail() {
		using Run run = new Run().Server(noTournament);
		bool shown = false;
		// The screen point 220 206 is tapped before each type command.
		run.Play("wait 1", "tap notifbg", "wait 1", Do(r => shown = r.Active("VPrizesRewardWindow(Clone)")), "tap 220 206", "type you@example.com", "tap btnAction", "wait 1");
		Assert.True(shown);
		Assert.Equal(1, run.Count(redeem + "you@example.com"));
		Assert.False(run.Active("VPrizesRewardWindow(Clone)"));
	}

	[Fact]
	public void RewardWindowKeepsABadEmailAndClosesWithASkip() {
		using Run run = new Run().Server(noTournament);
		bool kept = false;
		// First an empty email, then one with no dot after @; neither may send a redeem, and the
		// window stays open.
		run.Play("wait 1", "tap notifbg", "wait 1", "tap 220 206", "type", "tap btnAction", "tap 220 206", "type you@example", "tap btnAction", "wait 1",
			Do(r => kept = r.Active("VPrizesRewardWindow(Clone)")), "tap btnTerms", "tap btnClose", "wait 1");
		Assert.True(kept);
		Assert.DoesNotContain("server redeem", run.Output);
		Assert.Equal(1, run.Count("url http://dravodor.example/rewardterms/?s=game&t=Reward"));
		Assert.Equal(1, run.Count(skip));
		Assert.False(run.Active("VPrizesRewardWindow(Clone)"));
	}

	[Fact]
	public void VirtualCurrencyBalances() {
		using Run run = new Run().Server();
		double fromServer = 0, credited = 0, debited = 0, created = 0;
		run.Play("wait 1", Do(r => {
			// Call does not convert arguments, so amounts are passed as double.
			Func<string, double> balance = c => (double)r.Call("VPrizes_VirtualCurrency.GetBalance", c);
			fromServer = balance("coins");
			r.Call("VPrizes_VirtualCurrency.CreditBalance", "coins", 5.5);
			credited = balance("coins");
			// A negative debit still lowers the balance: 105.5 becomes 95.5.
			r.Call("VPrizes_VirtualCurrency.DebitBalance", "coins", -10.0);
			debited = balance("coins");
			// Crediting a currency not yet known starts it from 0.
			r.Call("VPrizes_VirtualCurrency.CreditBalance", "gems", 3.0);
			created = balance("gems");
		}));
		Assert.Equal(100, fromServer);
		Assert.Equal(105.5, credited);
		Assert.Equal(95.5, debited);
		Assert.Equal(3, created);

		using Run offline = new Run();
		double beforeAnyList = 0;
		offline.Play("wait 1", Do(r => {
			r.Call("VPrizes_VirtualCurrency.CreditBalance", "coins", 2.0);
			r.Call("VPrizes_VirtualCurrency.CreditBalance", "coins", 1.0);
			beforeAnyList = (double)r.Call("VPrizes_VirtualCurrency.GetBalance", "coins");
		}));
		Assert.Equal(3, beforeAnyList);
	}

	[Fact]
	public void SocialAndScorePostedHandlers() {
		using Run run = new Run().Server();
		bool[] valid = null;
		run.Play("wait 1", Do(r => {
			r.Call("VPrizes.PostSocialTournament");
			r.Call("VPrizes.SaveEmailName", "ann@example.com", "Ann");
			r.Call("VPrizes.PlayAgainEmailName", "cy@example.com", "Cy");
			r.Call("VPrizes.CloseScorePosted");
			r.Call("VPrizes.CloseSocialTournament");
			valid = Array.ConvertAll(new[] { "a@b.co", "a@b", "a b@c.de", "", null }, e => (bool)r.Call("VPrizes.isValidEmail", e));
		}), "wait 1");
		// The social URL carries the local server's dynamic port; \r? allows CRLF output.
		Assert.Matches(@"(?m)^url http://127\.0\.0\.1:\d+/social/post\r?$", run.Output);
		Assert.Equal(1, run.Count("server register key=VPRIZES_APP_KEY email=ann@example.com name=Ann"));
		Assert.Equal(1, run.Count("server register key=VPRIZES_APP_KEY email=cy@example.com name=Cy"));
		Assert.Equal(1, run.Count(play));
		// Prefs keep the last email and name registered.
		Assert.Equal("cy@example.com", run.PrefString("vpEmail"));
		Assert.Equal("Cy", run.PrefString("vpName"));
		Assert.Equal(1, run.Count("log VPrizes: score window closed"));
		Assert.Equal(1, run.Count("log VPrizes: social tournament closed"));
		Assert.Equal(new[] { true, false, false, false, false }, valid);
	}

	/// <summary>
	/// Gives a lambda the Action&lt;Run&gt; type that Steps casts to; passed straight into params
	/// object[] it would have no delegate type.
	/// </summary>
	static Action<Run> Do(Action<Run> step) {
		return step;
	}

	static Hashtable T(string id, string open, TimeSpan left, string format) {
		// ctEnddate is local time offset from now by left.
		return new Hashtable { ["ctID"] = id, ["ctOpen"] = open, ["ctEnddate"] = Time(left), ["ctTFormat"] = format };
	}

	static string Time(TimeSpan fromNow) {
		return DateTime.Now.Add(fromNow).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
	}

	static void Tournaments(TimeSpan serverAhead, params Hashtable[] current) {
		// stime is the server's current time, offset from local now by serverAhead.
		VPrizes_Tournament.SetTournaments(new Hashtable { ["stime"] = Time(serverAhead), ["current"] = new ArrayList(current) });
	}
}
