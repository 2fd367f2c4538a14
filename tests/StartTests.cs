/*
 * Checks the start screen and the two ways into MainScene. Count tallies the lines of the returned
 * text that begin with a given prefix, used here for ad notices and surviving fish.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class StartTests
{
	static int Count(string text, string line) => text.Split('\n').Count(l => l.StartsWith(line));

	[Fact]
	public void StartScreenSpawnsFishThatTheEdgesDestroyAndShowsTheAdOnce()
	{
		Game game = new Game();
		Assert.Contains("buttons: StartButton, ContinueButton", game.Run("look"));
		// After 20 s, exactly one ad notice has appeared.
		string later = game.Run("wait 20", "where Fish");
		Assert.Equal(1, Count(later, "[ad] a video ad was shown"));
		// 67 fish were spawned; those that reached an edge collider are gone.
		int alive = Count(later, "Cod(Clone)");
		Assert.InRange(alive, 5, 60);
		// Every surviving clone's x must lie within ±13.6.
		foreach (Match m in Regex.Matches(later, @"Cod\(Clone\): \((-?[\d.]+),"))
			Assert.InRange(float.Parse(m.Groups[1].Value), -13.6f, 13.6f);
	}

	[Fact]
	public void StartButtonShowsPleaseWaitThenLoadsMainSceneWithItsTexts()
	{
		Game game = new Game();
		Assert.Contains("PleaseWaitText: Please Wait...", game.Run("press StartButton", "look"));
		string main = game.Run("wait 0.1", "look");
		Assert.Contains("scene: MainScene", main);
		Assert.Contains("MoneyText: Money: $0", main);
		Assert.Contains("RodText: Current rod: Casual Rod", main);
		Assert.Contains("StorageText: Fish Storage: 0/1", main);
		Assert.Contains("DistanceText: 13 meters from shore", main);
		Assert.Contains(@"CurrentFighterText: Current Selection:\nNone", main);
		Assert.Contains("InfoText:", main);
		// The info text is gone 10 s later.
		Assert.DoesNotContain("InfoText:", game.Run("wait 10", "look"));
	}

	[Fact]
	public void LoadSceneLoadsMainSceneAtOnce()
	{
		Game game = new Game("LoadScene");
		Assert.Contains("scene: LoadScene", game.Run("look"));
		// After only 0.02 s, LoadScene has already switched to MainScene.
		Assert.Contains("scene: MainScene", game.Run("wait 0.02", "look"));
	}
}
