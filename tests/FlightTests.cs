/*
 * Flies levels through Game.Run and checks what the program prints and saves about level start,
 * controls, water, HUD, debug keys and camera. Each test builds one command string, mostly from
 * Game.Start, and runs it in a fresh process. It then takes the n-th `show` line of an object with
 * Game.Show and parses its position or rotation with Vec, or it matches HUD, texture and sound
 * lines anywhere in the output. Most runs start from the L4 preferences. Rotations come back as
 * 0..360, so turns go through Signed before range checks; position index 1 is height and index 2
 * the forward distance the tests compare.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Level start, flying, the HUD, the camera and the in-level debug keys; most runs fly level 4,
/// which has no hints.
/// </summary>
public class FlightTests
{
	/// <summary>
	/// Starting preferences for level 4 runs: one key=value line with its newline, the form
	/// Game.Run writes to the preferences file before launch.
	/// </summary>
	const string L4 = "badges_4=1\n";

	/// <summary>
	/// The position or rotation of a `show` line.
	/// </summary>
	static float[] Vec(string shown, string what)
	{
		// The label must be followed by three numbers in parentheses: "position (0.0, 1.5, 8.0)"
		// gives 0, 1.5 and 8. The number class takes only digits, dots and a minus sign. Invariant
		// culture makes "1.5" parse the same under every machine locale. With no match the groups
		// are empty, float.Parse throws, and the test fails.
		Match m = Regex.Match(shown, what + @" \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
		return Enumerable.Range(1, 3).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
	}

	/// <summary>
	/// An angle as -180 to 180.
	/// </summary>
	static float Signed(float degrees)
	{
		// For readings in 0..360: 350 gives -10, 180 stays 180 and 181 gives -179, so a small turn
		// either way becomes a small negative or positive number.
		return degrees > 180 ? degrees - 360 : degrees;
	}

	static int Time(string hud)
	{
		// "Time: 150s" gives 150; a line with no clock leaves the group empty and int.Parse
		// throws.
		return int.Parse(Regex.Match(hud, @"Time: (\d+)s").Groups[1].Value);
	}

	[Fact]
	public void LevelStartShowsLoadingThenGaugesHudAndControls()
	{
		// Radar is shown before Return and again after 300 frames; loading is shown three frames
		// after Return and after 300. So index 0 and index 1 of each are the early and late lines.
		Game g = Game.Run(Game.Brief(1) + "; show radar; press Return; frames 3; show loading; frames 300; show loading; show radar; show speed; show altitude; screen");
		Assert.Contains("active False", g.Show("radar"));
		Assert.Contains("active True", g.Show("loading"));
		Assert.Contains("active False", g.Show("loading", 1));
		foreach (string gauge in new[] { "radar", "speed", "altitude" }) {
			// Radar's index 1 skips the line shown before Return; speed and altitude are shown
			// only once.
			Assert.Contains("active True", g.Show(gauge, gauge == "radar" ? 1 : 0));
		}
		// \t matches a tab and \\n matches a backslash followed by n, so the HUD text prints its
		// line break as those two characters.
		Assert.Matches(@"text hud: Waypoints: 0/7\t Time: \d+s\\nTargets: 0/1", g.Output);
		Assert.Contains("texture stick", g.Output);
		Assert.Contains("texture lever", g.Output);
		Assert.Contains("texture brake", g.Output);
		Assert.Contains("texture forward", g.Output);
		Assert.Contains("sound: engine", g.Output);
		// A fresh preferences file plus one level start gives numPlays 1.
		Assert.Equal("1", g.Pref("numPlays"));
	}

	[Fact]
	public void LevelAfterATimedOutOneGetsItsOwnClock()
	{
		// Start(7, true) opens level 7 through testing mode with no saved preferences; after 2150
		// frames its clock reads 0. After some flying and the menu, level 3 is opened, and 40
		// frames after Return its clock must read 85 to 90. Two level starts make numPlays 2.
		Game g = Game.Run(Game.Start(7, true) + "; frames 2150; show hud; hold W; frames 40; release W; hold B; frames 150; release B; frames 200; click menu; frames 30; click 3; frames 30; press Return; frames 40; show hud");
		Assert.Equal(0, Time(g.Show("hud")));
		Assert.InRange(Time(g.Show("hud", 1)), 85, 90);
		Assert.Equal("2", g.Pref("numPlays"));
	}

	[Fact]
	public void FlyingBrakesTaxiesSteersAndTakesOff()
	{
		// Body is shown four times: after braking with X under throttle; after 300 frames of
		// throttle alone; after 60 frames of left arrow; and after T and 60 frames of down arrow,
		// in the air. The hint comes from clicking forward while airborne.
		Game g = Game.Run(Game.Start(4) + "; hold X; hold W; frames 200; show body; release X; frames 300; show body; hold LeftArrow; frames 60; release LeftArrow; show body; press T; frames 40; hold DownArrow; frames 60; show body; click forward; frames 3; show hint", L4);
		float braked = Vec(g.Show("body"), "position")[2], taxied = Vec(g.Show("body", 1), "position")[2];
		Assert.True(braked < -0.1f, "the brake runs the engine backwards on the ground: " + braked);
		Assert.True(taxied > braked + 0.5f, "throttle alone moves forward: " + taxied);
		// Left arrow turns yaw negative: a reading of 350 is -10 after Signed, inside -30..-3.
		Assert.InRange(Signed(Vec(g.Show("body", 2), "rotation")[1]), -30, -3);
		Assert.True(Vec(g.Show("body", 3), "position")[1] > 1.2f);
		Assert.Contains("sound: gear_up", g.Output);
		Assert.EndsWith("text Must be on water or land!", g.Show("hint"));
	}

	[Fact]
	public void ReverseSwitchAndOnScreenBrakeRunBackwards()
	{
		// Clicking forward shows the reverse switch; W then runs the plane backwards, and left
		// arrow turns it the other way. Clicking reverse brings back forward. The press at 480 48
		// is never released, so it stays held with W for the last 200 frames, and the second body
		// line must be at least 0.4 further back.
		Game g = Game.Run(Game.Start(4) + "; click forward; frames 2; show reverse; hold W; frames 200; hold LeftArrow; frames 60; release LeftArrow; release W; frames 30; show body; click reverse; frames 2; show forward; mouse 480 48; down; hold W; frames 200; show body", L4);
		Assert.Contains("active True", g.Show("reverse"));
		float[] back = Vec(g.Show("body"), "position");
		Assert.True(back[2] < -0.2f);
		// Steering runs the other way while the engine runs backwards.
		Assert.InRange(Signed(Vec(g.Show("body"), "rotation")[1]), 3, 30);
		Assert.Contains("sound: typewriter", g.Output);
		Assert.Contains("active True", g.Show("forward"));
		Assert.True(Vec(g.Show("body", 1), "position")[2] < back[2] - 0.4f);
	}

	[Theory]
	[InlineData("digital", 18, 25, "WindowsPlayer")]
	[InlineData("analogue", 8, 14, "WindowsPlayer")]
	[InlineData("digital", 18, 25, "Android")]
	public void OnScreenLeverStickAndSoldierButtonFly(string controls, float minPitch, float maxPitch, string platform)
	{
		// GAME_PLATFORM and its value are passed as a name-value pair into Game.Run's environment.
		// The control set is chosen on the intro, and level 4 is clicked open and started. Three
		// mouse presses follow, each released with up before the next: the first is held through T
		// for take-off, the second for 120 frames before the first body line, and the third for 60
		// frames before the second body line and the camera.
		Game g = Game.Run("frames 30; click " + controls + "; frames 30; click 4; frames 30; press Return; frames 300; mouse 744 195; down; frames 5; press T; frames 55; up; mouse 96 66; down; frames 120; show body; up; mouse 720 240; down; frames 60; show body; show Main Camera; up", L4, "GAME_PLATFORM", platform);
		string body = g.Show("body");
		Assert.True(Vec(body, "position")[1] > 1.5f);
		// Pulled halfway back: digital pulls fully (25 degrees), analogue half.
		Assert.InRange(-Signed(Vec(body, "rotation")[0]), minPitch, maxPitch);
		// The soldier button held brings the camera up and forward to the drop camera.
		float[] plane = Vec(g.Show("body", 1), "position"), cam = Vec(g.Show("Main Camera"), "position");
		// The camera must be above the plane and less than 8.5 units behind it; on failure the
		// message prints the camera's height and distance.
		Assert.True(cam[1] > plane[1] && cam[2] > plane[2] - 8.5f, cam[1] + " " + cam[2]);
	}

	[Fact]
	public void WaterSkimmingSwapsWheelsForFloatsAndSprays()
	{
		string look = "show body; show spray_left; show float_rear_left; show wheel_rear_left";
		// Each look shows four objects, so index 0 of each is taken after 150 frames and index 1
		// after 210.
		Game g = Game.Run(Game.Start(4) + "; hold W; press T; frames 150; " + look + "; frames 60; " + look, L4);
		// The first look falls between 37 and 45, where spray and rear floats are on and the rear
		// wheel is off; 60 frames later, past 46, each has switched back.
		Assert.InRange(Vec(g.Show("body"), "position")[2], 37, 45);
		Assert.Contains("active True", g.Show("spray_left"));
		Assert.Contains("active True", g.Show("float_rear_left"));
		Assert.Contains("active False", g.Show("wheel_rear_left"));
		Assert.True(Vec(g.Show("body", 1), "position")[2] > 46);
		Assert.Contains("active False", g.Show("spray_left", 1));
		Assert.Contains("active False", g.Show("float_rear_left", 1));
		Assert.Contains("active True", g.Show("wheel_rear_left", 1));
	}

	[Fact]
	public void SlowReverseRollsOffTheWaterOntoTheGround()
	{
		// After 1300 frames of throttle, 300 frames of X and a click on the forward switch, 2400
		// frames of slow reverse must carry the plane back below 32.
		Game g = Game.Run(Game.Start(4) + "; hold W; frames 1300; release W; hold X; frames 300; release X; click forward; frames 2400; show body", L4);
		Assert.True(Vec(g.Show("body"), "position")[2] < 32);
	}

	[Fact]
	public void HudShowsDotsToastsSoldiersDropLightsNeedlesAndHides()
	{
		// G on the ground gives the too-low toast. B and 800 frames lead to the soldiers_1 line.
		// Take-off and 80 frames of down arrow move the needles and light drop_on, and G in the
		// air then drops. F7 twice hides, then shows, radar, HUD and stick, so index 0 of each is
		// hidden and index 1 shown.
		Game g = Game.Run(Game.Start(4) + "; show radarsphere; press G; frames 2; show toast; hold B; frames 200; release B; frames 800; show soldiers_1; show drop_off; hold W; press T; frames 40; hold DownArrow; frames 80; release DownArrow; show speed_needle; show altitude_needle; show drop_on; press G; frames 5; show soldiers_1; show wait_0; press F7; frames 2; show radar; show hud; show stick; press F7; frames 2; show radar; show hud; show stick", L4);
		Assert.EndsWith("material dot_grey", g.Show("radarsphere"));
		Assert.EndsWith("text Drop Height is too low!", g.Show("toast"));
		Assert.Contains("active True", g.Show("soldiers_1"));
		Assert.Contains("active True", g.Show("drop_off"));
		Assert.NotEqual(0f, Vec(g.Show("speed_needle"), "rotation")[2]);
		// The needle's z turn is read in 0..360; 300 to 358 is a turn of 2 to 60 degrees the
		// negative way from zero.
		Assert.InRange(Vec(g.Show("altitude_needle"), "rotation")[2], 300, 358);
		Assert.Contains("active True", g.Show("drop_on"));
		Assert.Contains("sound: parachute_open", g.Output);
		Assert.Contains("active False", g.Show("soldiers_1", 1));
		Assert.Contains("active True", g.Show("wait_0"));
		foreach (string ui in new[] { "radar", "hud", "stick" }) {
			Assert.Contains("active False", g.Show(ui));
			Assert.Contains("active True", g.Show(ui, 1));
		}
	}

	[Fact]
	public void LowAltitudeWarnsOnlyAfterFlyingHigh()
	{
		// Enumerable.Repeat makes 14 copies of "frames 5; show toast; ", sampling the toast every
		// 5 frames for 70 frames while the up arrow stays held after the climb.
		Game g = Game.Run(Game.Start(4) + "; hold W; press T; frames 60; hold DownArrow; frames 100; release DownArrow; hold UpArrow; frames 140; "
			+ string.Concat(Enumerable.Repeat("frames 5; show toast; ", 14)), L4);
		Assert.Contains(g.Output.Split('\n'), l => l.StartsWith("toast: active True") && l.TrimEnd().EndsWith("text Low Altitude!"));
		// IndexOf finds the first print of each sound, and the three must come in this order.
		Assert.True(g.Output.IndexOf("sound: gear_up") < g.Output.IndexOf("sound: stall"));
		Assert.True(g.Output.IndexOf("sound: stall") < g.Output.IndexOf("sound: gear_down"));
	}

	[Fact]
	public void LevelDebugKeysTurnBoostAndJump()
	{
		// Radar, Y, T and B are used in turn. The first body line must show no movement and a 180
		// turn, the second comes 30 frames after T, and the third comes after a second T and the B
		// hop.
		Game g = Game.Run(Game.Start(4) + "; click radar; frames 30; press Y; frames 5; show body; show radar; press Y; frames 5; press T; frames 30; show body; press T; frames 60; hold B; frames 60; release B; frames 100; show body", L4);
		string turned = g.Show("body");
		// Outside testing mode a click on the radar does not boost the engine.
		Assert.Equal(0f, Vec(turned, "position")[2]);
		Assert.Equal(180f, Vec(turned, "rotation")[1]);
		Assert.Equal(180f, Vec(g.Show("radar"), "rotation")[2]);
		Assert.InRange(Vec(g.Show("body", 1), "position")[2], 3, 8);
		// The B hop must leave the plane between 29 and 31, well beyond the 3 to 8 that the boost
		// alone reaches.
		Assert.InRange(Vec(g.Show("body", 2), "position")[2], 29, 31);
	}

	[Fact]
	public void CameraChasesTracksAndReturnsToTheMenuPose()
	{
		// Starts from the saved preference badges_5=1. Main Camera is shown five times: on the
		// menu, at level start, after Y turns the plane, in flight, and after crash_menu is
		// clicked.
		Game g = Game.Run("frames 30; show Main Camera; " + Game.Start(5) + "; show Main Camera; press Y; frames 120; show Main Camera; press Y; frames 120; hold W; press T; frames 100; show body; show Main Camera; release W; frames 250; click crash_menu; frames 30; show Main Camera", "badges_5=1\n");
		// The menu pose; the camera must return to it exactly after leaving the level.
		const string pose = "position (0.0, 0.0, -10.0), rotation (0.0, 0.0, 0.0)";
		Assert.EndsWith(pose, g.Show("Main Camera"));
		float[] start = Vec(g.Show("Main Camera", 1), "position");
		// At level start the camera must be above height 1 and behind the plane, between -9 and 0.
		Assert.True(start[1] > 1 && start[2] > -9 && start[2] < 0);
		string turned = g.Show("Main Camera", 2);
		Assert.True(Vec(turned, "position")[2] > 3);
		// Once Y has turned the plane, the camera must be past 3 and face about 180.
		Assert.InRange(Vec(turned, "rotation")[1], 170, 190);
		float body = Vec(g.Show("body"), "position")[2], cam = Vec(g.Show("Main Camera", 3), "position")[2];
		// In flight past 20, the camera must trail the plane by less than 15; the message prints
		// both values.
		Assert.True(body > 20 && cam > body - 15 && cam < body, cam + " " + body);
		Assert.EndsWith(pose, g.Show("Main Camera", 4));
	}
}
