/*
 * Drives the game through command scripts and checks what it prints for the menus: the intro
 * buttons, the level select grid and its locks, the typed mission brief, the back screen that
 * blocks input, and the debug keys. Each test runs one script through Game.Run, sometimes with
 * starting prefs as newline-separated key=value pairs or a name and value pair after them. It then
 * reads object prints with Show, searches or counts lines in Output, and reads stored prefs with
 * Pref. Show with a second argument picks a later print of the same object, so a script that shows
 * an object twice can compare before and after.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Intro, level select, mission brief and the menu's debug keys.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Cuts a show line down to what follows its text field, so "brief_title: active True, text
	/// Mission" gives "Mission"; the text comes last, so any commas inside it are kept.
	/// </summary>
	static string Text(string shown)
	{
		return shown.Substring(shown.IndexOf(", text ") + 7);
	}

	[Theory]
	[InlineData("digital", "WindowsPlayer")]
	[InlineData("analogue", "Android")]
	public void IntroControlsOpenTheLevelSelect(string button, string platform)
	{
		// Level 2 is clicked first while fresh prefs keep it locked, so the first brief print is
		// inactive and only the click on level 1 opens it.
		Game g = Game.Run("frames 30; click " + button + "; frames 30; show intro; click 2; frames 5; show brief; click 1; frames 5; show brief", null, "GAME_PLATFORM", platform);
		Assert.Contains("sound: button", g.Output);
		Assert.Contains("active False", g.Show("intro"));
		Assert.Contains("active False", g.Show("brief"));
		Assert.Contains("active True", g.Show("brief", 1));
		// The rating toast must appear on Android and must not appear on WindowsPlayer.
		Assert.Equal(platform == "Android", g.Has("toast: Don't forget to rate the game if you enjoy it!"));
	}

	[Fact]
	public void OnAPhoneUndoReturnsToTheIntro()
	{
		Game g = Game.Run("frames 30; click digital; frames 30; click undo; frames 5; show intro; show levelselect", null, "GAME_PLATFORM", "Android");
		Assert.Contains("active True", g.Show("intro"));
		Assert.Contains("active False", g.Show("levelselect"));
	}

	[Fact]
	public void ALevelBehindTheBackScreenCantBeClicked()
	{
		// The level 1 click behind the back screen is refused, and the same click after continue
		// opens Sortie 1, so numLoads reads 1 and not 2.
		Game g = Game.Run("frames 120; click digital; frames 60; press Escape; frames 30; click 1; click continue; frames 60; click 1; frames 60; show brief_title");
		Assert.Contains("can't click 1 now", g.Output);
		Assert.EndsWith("text Mission: Sortie 1", g.Show("brief_title"));
		Assert.Equal("1", g.Pref("numLoads"));
	}

	[Fact]
	public void LevelSelectLocksPicksUndoesAndUnlocks()
	{
		Game g = Game.Run("frames 30; click digital; frames 30; show 1; show 2; click 2; frames 5; show brief; click undo; frames 45; show intro; click digital; frames 30; press F4; frames 2; show 2; click 2; frames 60; show brief_title");
		// Fresh prefs show level 1 blank and level 2 locked with no collider; after F4 the second
		// print of level 2 has its lock renderer hidden and its collider back, and the click on it
		// opens Sortie 2.
		Assert.EndsWith("renderer True, material select_blank, collider True", g.Show("1"));
		Assert.EndsWith("renderer True, material select_lock, collider False", g.Show("2"));
		Assert.Contains("active False", g.Show("brief"));
		Assert.Contains("active True", g.Show("intro"));
		Assert.EndsWith("renderer False, material select_lock, collider True", g.Show("2", 1));
		Assert.EndsWith("text Mission: Sortie 2", g.Show("brief_title"));
		Assert.Equal("1", g.Pref("levelMax"));
		Assert.Equal("1", g.Pref("badges_1"));
	}

	[Fact]
	public void BadgesPickTheButtonMaterialAndLock()
	{
		// A worked case: levelMax=5 and badges 4, 3, 2, 1 give levels 1 to 4 the full, two, one
		// and blank materials. Level 5, with badges_5=7, still shows select_lock but keeps its
		// collider, while level 6, past levelMax, gets no collider. Viewing the grid leaves the
		// prefs unchanged.
		Game g = Game.Run("frames 30; click digital; frames 30; show 1; show 2; show 3; show 4; show 5; show 6",
			"levelMax=5\nbadges_1=4\nbadges_2=3\nbadges_3=2\nbadges_4=1\nbadges_5=7\n");
		string[] want = { "full, collider True", "two, collider True", "one, collider True", "blank, collider True", "lock, collider True", "lock, collider False" };
		for (int n = 1; n <= 6; n++) {
			Assert.EndsWith("material select_" + want[n - 1], g.Show(n.ToString()));
		}
		Assert.Equal("4", g.Pref("badges_1"));
		Assert.Equal("5", g.Pref("levelMax"));
	}

	[Fact]
	public void BriefTypesWrapsAndGoLoadsTheLevel()
	{
		// The first brief_text print catches the typing part way through, and the second, 500
		// frames later, holds the whole wrapped text.
		Game g = Game.Run(Game.Brief(1) + "; show brief_text; frames 500; show brief_title; show brief_text; click go; frames 3; show loading; show brief");
		string early = Text(g.Show("brief_text")), text = Text(g.Show("brief_text", 1));
		Assert.InRange(early.Length, 1, 40);
		Assert.StartsWith(early, text);
		Assert.EndsWith("text Mission: Sortie 1", g.Show("brief_title"));
		// The printed text carries the two-character escape backslash n, not real line breaks, so
		// it is split on that pair.
		string[] lines = text.Split(new[] { "\\n" }, System.StringSplitOptions.None);
		Assert.True(lines.Length > 1);
		for (int i = 0; i < lines.Length; i++) {
			// 80% of 800 pixels at 8 pixels a character: a line holds 80, and the next word did not fit.
			Assert.InRange(lines[i].Length, 1, 80);
			if (i + 1 < lines.Length) {
				// Each line but the last must exceed 80 when the next line's first word is added,
				// so a break happens only when that word would not fit.
				Assert.True(lines[i].Length + lines[i + 1].Split(' ')[0].Length > 80, lines[i]);
			}
		}
		// One typewriter sound plays for each typed character, with the line break escapes not
		// counted.
		Assert.Equal(text.Replace("\\n", "").Length, g.Count("sound: typewriter"));
		Assert.Contains("active True", g.Show("loading"));
		Assert.Contains("active False", g.Show("brief"));
	}

	[Fact]
	public void BriefTypingWaitsBehindTheBackScreen()
	{
		// Escape stops the typing, so two prints 100 frames apart match; after continue, 60 frames
		// add more than 10 characters.
		Game g = Game.Run(Game.Brief(1) + "; press Escape; frames 5; show brief_text; frames 100; show brief_text; click continue; frames 60; show brief_text");
		string a = Text(g.Show("brief_text")), b = Text(g.Show("brief_text", 1)), c = Text(g.Show("brief_text", 2));
		Assert.Equal(a, b);
		Assert.StartsWith(b, c);
		Assert.True(c.Length > b.Length + 10);
	}

	[Fact]
	public void ButtonsTakeNoClickOrKeyInTheirFirst20Frames()
	{
		// The click at frame 10 and the Return just after level 1 is clicked are both ignored; the
		// same inputs repeated 20 or more frames later take effect.
		Game g = Game.Run("frames 10; click digital; frames 2; show levelselect; frames 20; click digital; frames 2; show levelselect; click 1; press Return; frames 5; show loading; frames 20; press Return; frames 2; show loading");
		Assert.Contains("active False", g.Show("levelselect"));
		Assert.Contains("active True", g.Show("levelselect", 1));
		Assert.Contains("active False", g.Show("loading"));
		Assert.Contains("active True", g.Show("loading", 1));
	}

	[Theory]
	[InlineData("click analogue; frames 30; click undo; frames 45; ", true)]
	[InlineData("", false)]
	public void UndoSequenceTurnsMoreGamesIntoTestingMode(string more, bool testing)
	{
		// In the first case, undo is pressed on both control screens before more games, and the
		// store search link does not open while level 5 becomes clickable. Without the analogue
		// round the link opens and level 5 keeps its lock with no collider.
		Game g = Game.Run("frames 30; click digital; frames 30; click undo; frames 45; " + more + "click moregames; frames 5; click digital; frames 30; show 5");
		Assert.Equal(!testing, g.Has("url: market://search?q=pub:"));
		Assert.EndsWith(testing ? "renderer False, material select_lock, collider True" : "renderer True, material select_lock, collider False", g.Show("5"));
	}

	[Fact]
	public void DebugKeysWipePrefsLogControlsAndTest()
	{
		// The starting prefs open level 5 with badges, but the F9 press at the start leaves
		// badges_5 and numLoads null and levelMax at 1. F8 logs ANALOGUE False before the analogue
		// click and True after it, and level 5 gains its collider only after F6.
		Game g = Game.Run("frames 30; press F9; press F8; click digital; frames 30; show 5; click undo; frames 45; press F6; click analogue; frames 30; show 5; press F8; click 4; frames 30; press Return; frames 300; click radar; frames 30; show body",
			"levelMax=5\nbadges_5=2\n");
		Assert.Contains("log: ANALOGUE False", g.Output);
		Assert.Contains("log: ANALOGUE True", g.Output);
		Assert.EndsWith("renderer True, material select_lock, collider False", g.Show("5"));
		Assert.EndsWith("renderer False, material select_lock, collider True", g.Show("5", 1));
		Assert.Null(g.Pref("badges_5"));
		Assert.Null(g.Pref("numLoads"));
		Assert.Equal("1", g.Pref("levelMax"));
		// In testing mode a click on the radar boosts the engine.
		string z = Regex.Match(g.Show("body"), @"position \([^,]+, [^,]+, ([-\d.]+)\)").Groups[1].Value;
		// The printed position uses a dot for decimals, so it is parsed with the invariant
		// culture.
		Assert.True(float.Parse(z, CultureInfo.InvariantCulture) > 1, z);
	}
}
