/*
 * Plays the Examples scene and counts pooled spawns and despawns in three time windows from the
 * printed lines. It also checks how the spawned sounds' pitches are spread.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;

public class ExampleTests {
	[Fact]
	public void ExampleScriptsSpawnAndDespawnFromTheirPoolsOnTime() {
		using Run run = new Run();
		// Every Set call writes the whole file immediately here. Unity keeps changes in memory
		// until Save or a normal quit.
		Action<Run> mark = r => Console.WriteLine("mark");
		// Fixed at 640 by 960 here, unlike Unity, which reports the real screen or window size.
		string[][] windows = run.PlayScene("Examples", "wait 1", mark, "wait 3.5", mark, "wait 2.5", mark, "wait 200")
			.Split("mark\n").Take(3).Select(w => w.Split('\n')).ToArray();
		// Audio every 2 s (0, 2, 4, 6); particles every 3 s (0, 3, 6) plus the wait test's (0.25, 3.25 once the
		// first is done, 5.25 after the 2 s despawn of the second, 5.5 on the next round).
		Assert.Equal(new[] { "1 1 2 0 1", "2 2 2 0 0", "1 1 3 1 0" }, windows.Select(w => string.Join(" ",
			w.Count(l => l == "log OnSpawnedExample | OnSpawned running for 'AudioPrefab(Clone)' in pool 'Audio'."),
			w.Count(l => l.StartsWith("sound spawn pitch ")),
			w.Count(l => l == "log OnSpawnedExample | OnSpawned running for 'ParticlePrefab(Clone)' in pool 'Particles'."),
			w.Count(l => l.StartsWith("log OnSpawnedExample | OnDespawned") && l.EndsWith("'ParticlePrefab(Clone)' in pool 'Particles'.")),
			w.Count(l => l == "log Delegate ran for pool Audio"))));
		// 18 is the length of "sound spawn pitch ", so the rest of the line is the pitch.
		float[] pitches = run.Output.Split('\n').Where(l => l.StartsWith("sound spawn pitch "))
			.Select(l => float.Parse(l.Substring(18), CultureInfo.InvariantCulture)).ToArray();
		Assert.All(pitches, p => Assert.InRange(p, 0.7f, 1.4f));
		Assert.True(pitches.Min() < 0.8f && pitches.Max() > 1.3f);
	}
}
