using System;
using Xunit;

public class GameTests {
	[Fact]
	public void BootWithServerAppliesItsVars() {
		using Run run = new Run().Server(d => { d["vars"]["mainads"] = "0"; d["vars"]["timestoshowgoads"] = "4"; d["vars"]["bannerads"] = "0"; });
		string output = run.Play("wait 1");
		Assert.Contains("ads set 0 1 1 0", output);
		Assert.Equal(4, run.Pref("timestoshowgoads"));
		Assert.Equal(1, run.Pref("playedtimes"));
		Assert.Contains("level Game", output);
		Assert.DoesNotContain("ad show main", output);
	}
}
