/*
 * Plays levels end to end through Game.Run and checks the printed HUD, hints, toasts, sounds,
 * menus and saved preferences. Level starts a level from the preferences levelMax=20 and
 * badges_n=1, unless a test passes its own, then runs the test's commands. The snippets Pickup,
 * Exit, Rings, Lever and Ram are chained in sequence, so each relies on where the one before left
 * the plane. Clock, Line and InOrder read the output back as HUD times in print order, the first
 * line with a given start, and texts that must appear one after another.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Waypoints, passengers, soldier drop, crashes, level passed, back screen, rate screen and
/// hints; with the rules they rest on.
/// </summary>
public class LevelTests
{
	// B onto the pickup zone, boarding skipped by a throttle wiggle, lever back down: in flight.
	const string Pickup = "hold B; frames 5; release B; frames 200; hold W; frames 30; release W; hold S; frames 40; release S; frames 30";
	// B in flight: onto the exit zone, where the plane stands still.
	const string Exit = "hold B; frames 3; release B; frames 200";
	// Engine boost (T) through the three rings, then braked short of the pickup zone.
	const string Rings = "hold W; frames 30; press T; frames 80; press T; release W; hold X; frames 100; release X";
	// Level 1's first hint taken away by the lever, the lever back down.
	const string Lever = "hold W; frames 40; release W; hold S; frames 60; release S";
	// Level 5: taxiing at boost into the target that stands on the runway.
	const string Ram = "hold B; frames 5; release B; frames 100; hold W; frames 30; press T; release W; frames 180";

	/// <summary>
	/// Null selects the default preferences; an empty string does not, so Level(1, ..., "") starts
	/// from an empty file. Level(7, cmds) starts from "levelMax=20\nbadges_7=1\n".
	/// </summary>
	static Game Level(int n, string commands, string prefs = null)
	{
		// The "; " joiner matters because Game.Run turns each "; " into a line break; without it
		// the last start command and the first test command would run together.
		Game g = Game.Run(Game.Start(n) + "; " + commands, prefs ?? "levelMax=20\nbadges_" + n + "=1\n");
		return g;
	}

	/// <summary>
	/// The clock of every HUD line printed by screen, in order.
	/// </summary>
	static List<int> Clock(Game g)
	{
		List<int> t = new List<int>();
		// Each match is one HUD text line printed by `screen`; . does not cross a newline, so the
		// match stays on that line. "Time: 150s" adds 150. Callers index t[0] to t[2], so they
		// need three screens.
		foreach (Match m in Regex.Matches(g.Output, @"text hud: .*Time: (\d+)s")) {
			t.Add(int.Parse(m.Groups[1].Value));
		}
		return t;
	}

	/// <summary>
	/// The first printed line that starts with start.
	/// </summary>
	static string Line(Game g, string start)
	{
		// Multiline lets ^ and $ anchor at each line, and Escape makes "7: active True" match
		// literally; with no such line Value is empty, and the EndsWith checks fail.
		return Regex.Match(g.Output, "^" + Regex.Escape(start) + ".*$", RegexOptions.Multiline).Value;
	}

	static void InOrder(Game g, params string[] texts)
	{
		// Each search starts just past the previous match, so texts must appear in the given order
		// without overlapping: "a" then "b" fails on output "ba".
		int at = 0;
		foreach (string s in texts) {
			int i = g.Output.IndexOf(s, at);
			Assert.True(i >= 0, "missing in order: " + s);
			at = i + s.Length;
		}
	}

	[Fact]
	public void WaypointsLightInOrderAndPop()
	{
		// Level 1's outer ring starts at z 8 and lit. After 600 frames of throttle, one pop has
		// sounded, the outer ring has moved to z 14, and the inner one stays at 8 unlit.
		Game g = Level(1, "show outer; screen; hold W; frames 600; show outer; show inner; screen");
		Assert.Matches(@"outer: active True, position \(0\.0, 1\.5, 8\.0\).*loop_enabled", g.Output);
		Assert.Contains("Waypoints: 0/7", g.Output);
		Assert.Equal(1, g.Count("sound: pop"));
		Assert.Matches(@"outer: active True, position \(0\.0, 1\.5, 14\.0\).*loop_enabled", g.Output);
		Assert.Matches(@"inner: active True, position \(0\.0, 1\.5, 8\.0\).*loop_disabled", g.Output);
		// The HUD line after that show must count one waypoint.
		Assert.Contains("text hud: Waypoints: 1/7", g.After("outer: active True, position (0.0, 1.5, 14.0)"));
	}

	[Fact]
	public void RingsPassedOutOfOrderDoNothing()
	{
		// Turned round at the pickup zone, the plane crosses rings 2 and 1 first, then ring 0.
		Game g = Level(7, Pickup + "; press Y; frames 5; hold W; frames 800; screen; frames 300; screen");
		// Everything printed before the first pop must still count 0 of 3, so the rings crossed
		// out of order counted nothing.
		string first = g.Output.Substring(0, g.Output.IndexOf("sound: pop"));
		Assert.Contains("text hud: Waypoints: 0/3", first);
		Assert.Equal(1, g.Count("sound: pop"));
		Assert.Contains("text hud: Waypoints: 1/3", g.Output);
	}

	[Fact]
	public void PassengersBoardAndTheExitCompletes()
	{
		// The jeep is shown after Lever. B reaches the pickup zone and boarding begins, and the
		// soldier is shown twice 100 frames apart. After 1300 more frames, the plane flies to the
		// exit without passing rings, which gives the off-course penalty.
		Game g = Level(1, Lever + "; show jeep(Clone); hold B; frames 3; release B; frames 100; screen; show soldier; frames 100; show soldier;"
			+ " frames 1300; screen; show soldier; show jeep(Clone); hold W; frames 60; release W; hold S; frames 60; release S; " + Exit + "; screen", "");
		Assert.Contains("jeep(Clone): active True, position (-3.0, 0.2, 30.0)", g.Output);
		Assert.Contains("text hint: Passengers are boarding...", g.Output);
		MatchCollection walk = Regex.Matches(g.Output, @"soldier: active True, position (\([^)]*\))");
		Assert.Equal(2, walk.Count);
		// The two parenthesised positions must differ, so the soldier walked in those 100 frames.
		Assert.NotEqual(walk[0].Groups[1].Value, walk[1].Groups[1].Value);
		string boarded = g.After("text hint: Passengers");
		Assert.Contains("texture soldiers_1", boarded);
		// "no object named" is what `show` prints for a name that no longer exists, so soldier and
		// jeep are gone once boarding ends.
		Assert.Contains("no object named soldier", boarded);
		Assert.Contains("no object named jeep(Clone)", boarded);
		Assert.Contains("text win_text: Penalty: Went off course!", boarded);
		Assert.Equal("1", g.Pref("hasViewedLevel1"));
	}

	[Fact]
	public void JeepTurnsTheShortWayAcrossTheSeam()
	{
		// With the plane turned round, the jeep turns from heading 66 to 180 and on over the seam.
		Game g = Level(7, "press Y; frames 5; hold B; frames 3; release B; frames 325; " + string.Concat(Enumerable.Repeat("frames 3; show jeep(Clone); ", 25)));
		// Captures the second rotation component, the yaw, of each jeep line; the pattern has no
		// minus sign because angles read back in 0..360.
		List<float> yaw = Regex.Matches(g.Output, @"jeep\(Clone\): active True, position \([^)]*\), rotation \([^,]*, ([\d.]+)").Select(m => float.Parse(m.Groups[1].Value)).ToList();
		Assert.Equal(25, yaw.Count);
		// A reading above 180 shows the jeep carried on across 180 rather than turning back
		// through 0.
		Assert.Contains(yaw, y => y > 180);
		// Once it heads past 135 degrees it stays headed about 180, with no spin round.
		Assert.All(yaw.SkipWhile(y => y < 135), y => Assert.InRange(y, 135, 225));
	}

	// The first visit of level 1 records hasViewedLevel1 as boarding begins, which already lets a
	// wiggle skip it, so only the later visits' skip is checked.
	[Theory]
	[InlineData(1, "", "Passengers are boarding...")]
	[InlineData(1, "hasViewedLevel1=1\n", "Wiggle to skip...")]
	[InlineData(3, "", "Wiggle to skip...")]
	public void WigglingSkipsBoarding(int n, string seen, string hint)
	{
		// Level 1 needs Lever first to clear its opening hint. B reaches the pickup zone; 30
		// frames of W are the wiggle, and 100 frames later the second screen shows the result.
		Game g = Level(n, (n == 1 ? Lever + "; " : "") + "hold B; frames 5; release B; frames 100; screen; hold W; frames 30; release W; frames 100; screen",
			"levelMax=20\nbadges_" + n + "=1\n" + seen);
		Assert.Contains("text hint: " + hint, g.Output);
		// Only level 1 records hasViewedLevel1; for level 3 the key is absent, so Pref returns
		// null.
		Assert.Equal(n == 1 ? "1" : null, g.Pref("hasViewedLevel1"));
		if (hint.StartsWith("Wiggle")) {
			// soldiers_1 after the hint means the wiggle skipped boarding.
			Assert.Contains("texture soldiers_1", g.After("text hint: " + hint));
		}
	}

	[Fact]
	public void SoldierDropBlowsUpTheTarget()
	{
		// After Pickup, the plane boosts and climbs with down arrow for 100 frames before
		// soldiers_1 is clicked. Passing level 7 must save badges_8=1.
		Game g = Level(7, Pickup + "; hold W; frames 30; press T; hold DownArrow; frames 100; release DownArrow; click soldiers_1; frames 5; show missile; frames 100; screen; frames 300; screen");
		InOrder(g, "sound: parachute_open", "missile: active True", "Targets: 1/1", "text hint: Level complete!", "text win_text:");
		Assert.Contains("texture next", g.Output);
		Assert.Equal("1", g.Pref("badges_8"));
	}

	[Fact]
	public void DropsAreRefusedWhenLowTooSoonOrEmpty()
	{
		// G in the first climb is refused as too low. After a 200-frame climb, G drops; G again 10
		// frames later gets Wait..., and G after 130 more frames finds no soldiers left.
		Game g = Level(7, "hold B; frames 5; release B; frames 200; hold W; frames 30; press G; screen; press T; hold DownArrow; frames 200; release DownArrow;"
			+ " press G; frames 10; press G; screen; frames 130; press G; screen");
		InOrder(g, "text toast: Drop Height is too low!", "sound: parachute_open", "text toast: Wait...", "text toast: No soldiers left!");
		// Only the one accepted drop plays the parachute.
		Assert.Equal(1, g.Count("sound: parachute_open"));
	}

	[Fact]
	public void CrashShowsTheScreenAndThrottleRestarts()
	{
		// W ten frames after the crash is too soon; after thirty it restarts, as do R and retry.
		Game g = Level(5, Ram + "; show crash_text; press W; frames 20; show crash_text; frames 20; press W; frames 30; show crash_text; screen; "
			+ Ram + "; press R; frames 30; show crash_text; " + Ram + "; click retry; frames 30; show crash_text");
		// The crash screen text must appear at exactly this spot.
		Assert.Contains("crash_text: active True, position (0.5, 0.6, 0.0), rotation (0.0, 0.0, 0.0), text Crashed!", g.Output);
		// The five crash_text lines come right after the first crash, after W at 20 frames, after
		// W at 40 frames, after R and after retry: True True False False False.
		string shown = string.Join(" ", Regex.Matches(g.Output, @"crash_text: active (\w+)").Select(m => m.Groups[1].Value));
		Assert.Equal("True True False False False", shown);
		// Each of the three Ram runs must crash with crash_2.
		Assert.Equal(3, g.Count("sound: crash_2"));
		// The screen after the W restart must show the clock back at 150 s.
		Assert.Contains("text hud: Waypoints: 0/3\t Time: 150s", g.Output);
		// The first start plus the restarts by W, R and retry make four plays.
		Assert.Equal("4", g.Pref("numPlays"));
	}

	[Fact]
	public void NoseDownTouchdownIsACrashLanding()
	{
		// Boosted, with up arrow held for 110 frames and throttle released, the plane must touch
		// down as a crash landing.
		Game g = Level(7, "hold W; frames 30; press T; hold UpArrow; frames 110; release W; frames 40; screen");
		Assert.Contains("text crash_text: Crash Landing!", g.Output);
		Assert.Contains("sound: crash", g.Output);
	}

	[Fact]
	public void NoFlyZoneCountsDownToOutOfBounds()
	{
		// Boost for 490 frames carries the plane out of the allowed area; S and X are then held,
		// and screens come at 100, 200, 1300 and 1420 frames.
		Game g = Level(7, "hold B; frames 5; release B; frames 100; hold W; frames 30; press T; frames 490; press T; release W; hold S; hold X;"
			+ " frames 100; screen; frames 100; screen; frames 1100; screen; frames 120; screen");
		// The toast must count down from 10 to 0 before the level ends out of bounds.
		InOrder(g, "text toast: Turn back! (10)", "text toast: No fly zone! (9)", "text toast: Turn back! (0)", "text crash_text: Out of bounds!");
	}

	[Fact]
	public void LevelPassedSavesStarsAndGoesOn()
	{
		// The three rings give three pops. Pickup then removes the rings and the pickup zone from
		// the radar, and Exit passes the level with every objective met.
		Game g = Level(7, Rings + "; " + Pickup + "; show radarsphere; " + Exit + "; screen; click next; frames 30; screen", "levelMax=7\nbadges_7=1\n");
		Assert.Equal(3, g.Count("sound: pop"));
		// The rings and the pickup zone are off the radar; the target's dot is left.
		Assert.EndsWith("material dot_red", g.Show("radarsphere"));
		Assert.Contains("text win_text: Full completion!", g.Output);
		Assert.Contains("texture left_wing", g.Output);
		Assert.Contains("texture right_wing", g.Output);
		// Full completion stores 4 for the level, writes 1 for the next and raises levelMax from 7
		// to 8.
		Assert.Equal("4", g.Pref("badges_7"));
		Assert.Equal("1", g.Pref("badges_8"));
		Assert.Equal("8", g.Pref("levelMax"));
		// After the click on next, the large ad and level 8's brief must show, not the in-level
		// controls.
		string next = g.After("sound: button");
		Assert.Contains("ad: large", next);
		Assert.Contains("text brief_title: Mission:", next);
		Assert.Contains("texture go", next);
		Assert.DoesNotContain("texture forward", next);
	}

	[Theory]
	[InlineData(Pickup + "; " + Exit, "Penalty: Went off course!", true, false)]
	[InlineData(Rings + "; " + Pickup + "; frames 1900; " + Exit, "Penalty: Late arrival!", false, true)]
	public void PenaltiesCostAWingAndAStar(string commands, string text, bool left, bool right)
	{
		// Each penalty case shows one wing and must store 3, not 4.
		Game g = Level(7, commands + "; screen");
		Assert.Contains("text win_text: " + text, g.Output);
		Assert.Equal(left, g.Has("texture left_wing"));
		Assert.Equal(right, g.Has("texture right_wing"));
		Assert.Equal("3", g.Pref("badges_7"));
	}

	[Fact]
	public void StarsOnlyRiseAndOnlyTheFurthestLevelUnlocks()
	{
		// The pass is off course, so it would store 3. But saved stars never go down: badges_7
		// stays 4, badges_8 stays 3 instead of 1, and levelMax stays 10 instead of 8.
		Game g = Level(7, Pickup + "; " + Exit + "; click menu; frames 30; show 7; show 8; show 11", "levelMax=10\nbadges_7=4\nbadges_8=3\n");
		Assert.Equal("4", g.Pref("badges_7"));
		Assert.Equal("3", g.Pref("badges_8"));
		Assert.Equal("10", g.Pref("levelMax"));
		// On the menu, 4 shows select_full and 3 shows select_two, and level 11, past levelMax, is
		// locked with no collider.
		Assert.EndsWith("material select_full, collider True", Line(g, "7: active True"));
		Assert.EndsWith("material select_two, collider True", Line(g, "8: active True"));
		Assert.EndsWith("material select_lock, collider False", Line(g, "11: active True"));
	}

	[Fact]
	public void LastLevelHasItsOwnScreen()
	{
		// shownRateScreen=1 keeps the rate screen away. The last level has no next button, keeps
		// levelMax at 20, and leads back to a clickable level 20.
		Game g = Level(20, Pickup + "; " + Exit + "; screen; click last_next; frames 30; show 20", "levelMax=20\nbadges_20=1\nshownRateScreen=1\n");
		Assert.Contains("text last_text: Every mission flown!", g.Output);
		Assert.DoesNotContain("texture next", g.Output);
		Assert.Equal("20", g.Pref("levelMax"));
		Assert.EndsWith("collider True", Line(g, "20: active True"));
	}

	[Theory]
	[InlineData(11, "", false)]
	[InlineData(12, "", true)]
	[InlineData(12, "shownRateScreen=1\n", false)]
	public void NextShowsTheRateScreenOnceFromLevel12(int n, string seen, bool rate)
	{
		Game g = Level(n, Pickup + "; " + Exit + "; click next; frames 30; screen", "levelMax=20\nbadges_" + n + "=1\n" + seen);
		// The rate screen must appear only for level 12 with the flag unset, and the brief
		// otherwise.
		Assert.Equal(rate, g.Has("texture no_rate"));
		Assert.Equal(!rate, g.Has("texture go"));
		// Showing the rate screen saves the flag, so it appears once.
		Assert.Equal(n == 12 ? "1" : null, g.Pref("shownRateScreen"));
	}

	[Fact]
	public void RateScreenButtonsAndStoreLinks()
	{
		const string rate = Pickup + "; " + Exit + "; click next; frames 30; ";
		// yes_enjoy leads to yes_rate, then no_rate goes on to the brief with no store link. A
		// yes_rate click opens a link and returns to the menu. On the intro, moregames and rateme
		// each open their own link in that order.
		Game no = Level(12, rate + "click yes_enjoy; frames 30; screen; click no_rate; frames 30; screen");
		InOrder(no, "texture yes_rate", "text brief_title: Mission:", "texture go");
		Assert.DoesNotContain("url:", no.Output);
		Game yes = Level(12, rate + "click yes_rate; frames 30; show 12");
		Assert.Contains("url: market://details?id=com.example.seaplane", yes.Output);
		Assert.Contains("12: active True", yes.Output);
		Game intro = Game.Run("frames 120; click moregames; frames 50; click rateme; frames 10");
		InOrder(intro, "url: market://search?q=pub:com.example", "url: market://details?id=com.example.seaplane");
	}

	[Fact]
	public void BackScreenPausesContinuesAndQuits()
	{
		// While paused, two screens 300 frames apart must show the same time; after continue, the
		// clock must have run down. Exit must print quit last.
		Game g = Level(7, "press Escape; frames 30; screen; frames 300; screen; click continue; frames 300; screen; press Escape; frames 30; click exit; frames 10");
		Assert.Contains("texture continue", g.Output);
		Assert.Contains("texture exit", g.Output);
		List<int> t = Clock(g);
		Assert.Equal(t[0], t[1]);
		Assert.True(t[2] < t[1]);
		Assert.EndsWith("quit\n", g.Output);
	}

	[Fact]
	public void EscapeClosesTheBackScreenOnlyOnceItsButtonsWake()
	{
		// The second Escape, 5 frames after opening, must not close the screen, so continue is
		// still shown. The Escape after 30 more frames closes it, and Menu Closed prints once.
		Game g = Level(7, "press Escape; frames 5; press Escape; frames 5; show continue; frames 30; press Escape; frames 5; show continue");
		InOrder(g, "continue: active True", "continue: active False");
		Assert.Equal(1, g.Count("Menu Closed"));
	}

	[Theory]
	[InlineData(1, "badges_1=1\nhasViewedLevel1=1\n", "hold S; frames 50; release S; frames 2; show hint; frames 560; press G; frames 300")]
	[InlineData(2, "levelMax=2\nbadges_2=1\n", "hold S; frames 70; release S; frames 2; show hint; frames 200; hold UpArrow; frames 30; release UpArrow; frames 1100; click forward; frames 300")]
	public void ClimbOutRingsAskToReduceSpeedAndTheLevelStillCompletes(int n, string prefs, string finish)
	{
		// Plain controls: taxi through rings 0 to 2, stop in the pickup zone, take off through rings 3 to 5.
		Game g = Level(n, "frames 70; hold W; frames 1020; release W; frames 200; hold W; frames 480; hold DownArrow; frames 240; release DownArrow;"
			+ " frames 560; screen; show body; frames 60; show body; show hint; release W; " + finish + "; screen", prefs);
		Assert.Contains("text hud: Waypoints: 6/7", g.Output);
		Assert.Equal(g.Show("body"), g.Show("body", 1));
		Assert.EndsWith("text Start reducing speed!", g.Show("hint"));
		// The hint must be gone after the level's own finish: G for level 1, and up arrow plus the
		// forward switch for level 2.
		Assert.Contains("active False", g.Show("hint", 1));
		Assert.Contains("text win_text: Full completion!", g.Output);
	}

	[Fact]
	public void TutorialHintPausesTheClock()
	{
		// Level 1's hint must stop the clock between the first two screens; after Lever clears it,
		// the clock moves.
		Game g = Level(1, "screen; frames 300; screen; " + Lever + "; frames 200; screen");
		List<int> t = Clock(g);
		Assert.Equal(t[0], t[1]);
		Assert.True(t[2] < t[1]);
		// Only the two screens before Lever print the hint.
		Assert.Equal(2, g.Count("text hint: Throttle up to the boarding area."));
	}

	[Theory]
	[InlineData(2, "Follow the radar to the landing zone.", true)]
	[InlineData(3, "Stop in the pickup zone ahead.", false)]
	[InlineData(6, "Find pickup area on radar (Green Dot)", true)]
	[InlineData(7, null, false)]
	public void HintsByLevelAndWhichOnesPause(int n, string hint, bool pauses)
	{
		// A 10-frame throttle blip comes between the second and third screens; after it, every
		// level's clock must be running.
		Game g = Level(n, "screen; frames 300; screen; hold W; frames 10; release W; frames 100; screen");
		Assert.Equal(hint != null, g.Has("text hint: "));
		if (hint != null) {
			Assert.Contains("text hint: " + hint, g.Output);
		}
		List<int> t = Clock(g);
		// The two screens 300 frames apart must match only for levels whose hint pauses the clock.
		Assert.Equal(pauses, t[0] == t[1]);
		Assert.True(t[2] < t[1]);
	}
}
