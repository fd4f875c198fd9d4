/*
 * Checks the intro's control choices and that numLoads grows by one per launch, carried over
 * through saved preferences.
 */
using Xunit;

public class LaunchTests
{
	[Fact]
	public void LaunchCountsAndShowsTheIntro()
	{
		Game first = Game.Run("frames 120; screen");
		Assert.Contains("texture digital", first.Output);
		Assert.Contains("texture analogue", first.Output);
		Assert.Equal("1", first.Pref("numLoads"));
		Game second = Game.Run("frames 10", first.Prefs);
		Assert.Equal("2", second.Pref("numLoads"));
	}
}
