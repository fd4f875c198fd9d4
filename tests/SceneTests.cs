/*
 * Checks what plays and moves inside level 7: sounds across a pause, scene pieces that bob, turn
 * and face the camera, and a dropped soldier taken from a pool. Level7 starts the level from prefs
 * that open it, optionally after a lead-in script. Vec pulls vectors out of show prints in order
 * of appearance, so a test can compare two prints of one object taken some frames apart.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The sound, and the pieces a level is built from.
/// </summary>
public class SceneTests
{
	static Game Level7(string commands, string before = "")
	{
		// Prefs levelMax=20 and badges_7=1 make level 7 open; the before script runs ahead of
		// Game.Start, so a test can look at the menu first.
		Game g = Game.Run(before + Game.Start(7) + "; " + commands, "levelMax=20\nbadges_7=1\n");
		return g;
	}

	/// <summary>
	/// The position or rotation in the i-th print of the named object by show.
	/// </summary>
	static float[] Vec(Game g, string name, string part, int i)
	{
		// The multiline ^ ties the name to a line start, so a print of another object ending in
		// the same name is not matched. For example, "coin: active True, rotation (270.0, 12.0,
		// 0.0)" with part rotation gives {270, 12, 0}.
		Match m = Regex.Matches(g.Output, "^" + Regex.Escape(name) + @": active .*?" + part + @" \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)", RegexOptions.Multiline)[i];
		float[] v = new float[3];
		for (int k = 0; k < 3; k++) {
			v[k] = float.Parse(m.Groups[k + 1].Value, CultureInfo.InvariantCulture);
		}
		return v;
	}

	[Fact]
	public void SoundsPlayOnceAPlayAndWaitOutThePause()
	{
		// Three rings at boost, then the back screen for 1500 frames and 1500 frames more of play.
		Game g = Level7("hold W; frames 30; press T; frames 80; press T; release W; hold X; frames 100; release X; press Escape; frames 1500; click continue; frames 1500");
		Assert.Contains("sound: typewriter", g.Output);
		Assert.Equal(1, g.Count("sound: engine"));
		Assert.Equal(3, g.Count("sound: pop"));
		// Between the back screen opening and closing only the button sound plays, even over 1500
		// frames, and chatter resumes after it closes.
		int open = g.Output.IndexOf("ExitMenu, Opened");
		string paused = g.Output.Substring(open, g.Output.IndexOf("ExitMenu, Menu Closed") - open);
		Assert.Single(Regex.Matches(paused, "sound: "));
		Assert.Contains("sound: button", paused);
		Assert.Contains("sound: chatter_", g.After("Menu Closed"));
	}

	[Fact]
	public void ScenePiecesBobMoveFaceAndHide()
	{
		Game g = Level7("show jeep(Clone); show start; show coin; show boat; frames 60; show coin; show boat; hold W; frames 30; press T; frames 60; show sign; show Main Camera",
			"frames 60; show sub; ");
		Assert.Matches(@"sub: active True, .*, text Seaplane Missions", g.Output);
		Assert.Contains("jeep(Clone): active True, position (-3.0, 0.2, 30.0)", g.Output);
		Assert.Matches(@"start: active True, position \(0\.0, 0\.0, 0\.0\), .*renderer False", g.Output);
		float[] coin0 = Vec(g, "coin", "rotation", 0), coin1 = Vec(g, "coin", "rotation", 1);
		Assert.Equal(270f, coin0[0]);
		// The coin turns 120 degrees about y in 60 frames; adding 360 before the modulo keeps a
		// wrap, such as 350 to 110, at 120.
		Assert.Equal(120f, (coin1[1] - coin0[1] + 360) % 360, 0);
		float[] boat0 = Vec(g, "boat", "position", 0), boat1 = Vec(g, "boat", "position", 1);
		// The boat drifts 0.6 along z in 60 frames and keeps its x.
		Assert.Equal(0.6f, boat1[2] - boat0[2], 1);
		Assert.Equal(boat0[0], boat1[0]);
		float[] sign = Vec(g, "sign", "position", 0), cam = Vec(g, "Main Camera", "position", 0);
		Assert.True(cam[2] > 2, "the camera has followed the plane");
		// This is the bearing from the sign to the camera in degrees from 0 to 360, and the sign's
		// y rotation must be within 1.5 of it, so the sign faces the camera.
		double yaw = (Math.Atan2(cam[0] - sign[0], cam[2] - sign[2]) * 180 / Math.PI + 360) % 360;
		Assert.InRange(Vec(g, "sign", "rotation", 0)[1], yaw - 1.5, yaw + 1.5);
	}

	[Fact]
	public void DroppedSoldierComesFromThePoolAndGoesBack()
	{
		Game g = Level7("hold B; frames 5; release B; frames 200; hold W; frames 30; release W; hold S; frames 40; release S; frames 30; "
			+ "hold W; frames 30; press T; hold DownArrow; frames 100; release DownArrow; show missile_POOL; press G; frames 5; show missile; frames 100; show missile; show missile_REPOOL");
		Assert.Contains("missile_POOL: active False", g.Output);
		Assert.Contains("missile: active True", g.Output);
		Assert.Contains("sound: parachute_open", g.Output);
		Assert.Contains("no object named missile\n", g.Output);
		Assert.Contains("missile_REPOOL: active False", g.Output);
	}
}
