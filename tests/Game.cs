using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Runs the example program as a player would: a fresh process with its own preferences file,
/// commands on standard input; gives back what it printed and what it saved.
/// </summary>
public class Game
{
	public string Output;
	public string Prefs;

	/// <summary>
	/// Commands one a line; prefs, when given, is the saved-preferences file to start from
	/// ("key=value" lines). Extra settings are environment variables such as GAME_PLATFORM.
	/// </summary>
	public static Game Run(string commands, string prefs = null, params string[] settings)
	{
		string file = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N") + ".prefs");
		if (prefs != null) {
			File.WriteAllText(file, prefs);
		}
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\"");
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.UseShellExecute = false;
		info.Environment["GAME_PREFS"] = file;
		for (int i = 0; i + 1 < settings.Length; i += 2) {
			info.Environment[settings[i]] = settings[i + 1];
		}
		Game game = new Game();
		using (Process p = Process.Start(info)) {
			p.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
			p.StandardInput.Close();
			game.Output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
		}
		game.Prefs = File.Exists(file) ? File.ReadAllText(file) : string.Empty;
		File.Delete(file);
		Assert.DoesNotContain("exception:", game.Output);
		return game;
	}

	/// <summary>
	/// The n-th line that `show name` printed (0 = the first).
	/// </summary>
	public string Show(string name, int n = 0)
	{
		return Output.Split('\n').Where(l => l.StartsWith(name + ": active")).ElementAt(n).TrimEnd();
	}

	public bool Has(string text)
	{
		return Output.Contains(text);
	}

	/// <summary>
	/// The value saved under key, or null.
	/// </summary>
	public string Pref(string key)
	{
		foreach (string line in Prefs.Split('\n')) {
			if (line.StartsWith(key + "=")) {
				return line.Substring(key.Length + 1).Trim();
			}
		}
		return null;
	}

	/// <summary>
	/// The output after the last line holding marker (a command's print, such as "text hud:").
	/// </summary>
	public string After(string marker)
	{
		int at = Output.LastIndexOf(marker);
		return at < 0 ? string.Empty : Output.Substring(at);
	}

	public int Count(string text)
	{
		int n = 0;
		for (int at = Output.IndexOf(text); at >= 0; at = Output.IndexOf(text, at + text.Length)) {
			n++;
		}
		return n;
	}

	/// <summary>
	/// Commands that open level n's brief from a fresh start: intro, digital controls, the level
	/// button; with testing mode on (F4) first when the level is still locked.
	/// </summary>
	public static string Brief(int n, bool unlockAll = false)
	{
		return "frames 120; click digital; frames 60; " + (unlockAll ? "press F4; frames 2; " : "") + "click " + n + "; frames 30";
	}

	/// <summary>
	/// Brief, Return, and the frames until the level plays.
	/// </summary>
	public static string Start(int n, bool unlockAll = false)
	{
		return Brief(n, unlockAll) + "; press Return; frames 300";
	}
}
