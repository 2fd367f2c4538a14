/*
 * Covers fishing in MainScene: rowing, wrapping at the world's ends, casting and depth limits,
 * fish spawning, biting, reeling and landing, the deep tile rows, achievements and debug keys.
 * Hooked, Bite and Caught build on each other, and FightTests reuses them, so their timings set
 * the state those tests start from. In a touch command the last number is read as how long the
 * touch is held; x 200 is on the left half of the 1280-wide screen and x 1000 on the right half.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class FishingTests
{
	// A game in MainScene with the hook let down 2 units, once a fish bites.
	internal static Game Hooked(int seed = 1)
	{
		Game game = new Game("LoadScene", seed);
		game.Run("wait 0.1", "swipe 640 500 300", "wait 0.1");
		return Bite(game);
	}

	// Lets the hook down 2 units and waits until a fish bites.
	internal static Game Bite(Game game)
	{
		game.Run("touch 200 360 2");
		dynamic hook = game.Component("Hook", "Hook");
		// Reads fishOnHook live through dynamic on each pass and gives up after 300 waits of 0.1
		// s, or 30 s of game time, leaving the assert to fail.
		for (int i = 0; i < 300 && !hook.fishOnHook; i++) game.Run("wait 0.1");
		Assert.True(hook.fishOnHook);
		return game;
	}

	// Reels a hooked fish up while the arrow is still inside the window, and lands it.
	internal static Game Caught(int seed = 1)
	{
		Game game = Hooked(seed);
		game.Run("touch 1000 360 2.3", "wait 0.1");
		return game;
	}

	/// <summary>
	/// Parses the x of the first "(x," in the text, so in multi-line where output only the first
	/// object counts; with no match it throws FormatException.
	/// </summary>
	static float X(string where) => float.Parse(Regex.Match(where, @": \((-?[\d.]+),").Groups[1].Value);

	[Fact]
	public void TouchesRowTheBoatAndLiftingStopsTheRowing()
	{
		Game game = new Game("LoadScene");
		game.Run("wait 0.1");
		float start = X(game.Run("where Playa"));
		string right = game.Run("touch 1000 360 2", "where Playa", "look");
		Assert.True(X(right) > start + 2);
		Assert.Contains("DistanceText: 9 meters from shore", right);
		dynamic anim = game.Component("Playa", "Animator");
		Assert.False(anim.GetBool("RowingRight"));
		Assert.True(X(game.Run("wait 2", "touch 200 360 4", "wait 1", "where Playa")) < start);
		Assert.False(anim.GetBool("RowingLeft"));
	}

	[Fact]
	public void PastTheEndsTheBoatWrapsAndTheWorldMovesWithIt()
	{
		Game game = new Game("LoadScene");
		game.Run("wait 0.1");
		string before = game.Run("where Main Camera");
		string after = game.Run("touch 200 360 10", "where Playa", "where Main Camera", "where WaterGroups");
		// Ten seconds of rowing left carries the boat past the world's left end, which puts it at
		// x 40 to 45 and the water groups at 75.
		Assert.InRange(X(after), 40f, 45f);
		Assert.Contains("WaterGroups: (75.00, 0.00, 0.00)", after);
		Assert.True(X(after.Split('\n')[1]) > X(before) + 40);
	}

	[Fact]
	public void SwipeDownCastsAndTheRodLimitsTheDepth()
	{
		Game game = new Game("LoadScene");
		string cast = game.Run("wait 0.1", "swipe 640 500 300", "wait 0.1", "look");
		Assert.Contains("DebthText: 0 meters below water surface", cast);
		string down = game.Run("touch 200 360 6", "look");
		// The default rod stops at 5 m although the hook was held down for 6 s, and a warning says
		// so.
		Assert.Contains("DebthText: 5 meters below water surface", down);
		Assert.Contains("WarningText: Your current rod doesn't reach further.", down);
		Assert.Contains("DebthText: 3 meters below water surface", game.Run("touch 1000 360 2", "look"));
		// Reeling up the rest and swiping down again ends fishing, so the depth text disappears.
		Assert.DoesNotContain("DebthText:", game.Run("touch 1000 360 3", "swipe 640 500 300", "wait 0.1", "look"));
	}

	[Fact]
	public void FishSpawnEveryThreeSecondsAndSwimAcrossToTheFarEdge()
	{
		Game game = new Game("LoadScene");
		Assert.Equal("", game.Run("wait 2.9", "where Fish"));
		string spawned = game.Run("wait 0.2", "where Fish");
		// Near the surface only the first three kinds, and none above 1 kg.
		Assert.Matches(@"^(0\.\d|1) kg (Cod|Salmon|Ladyfish): \(", spawned);
		string name = spawned.Substring(0, spawned.IndexOf(':'));
		float x = X(spawned);
		float later = X(game.Run("wait 1", "where " + name));
		// A fish swims about 3 units a second; precision 1 compares the two values rounded to one
		// decimal.
		Assert.Equal(3f, System.Math.Abs(later - x), 1);
		// Four have spawned by now; the first swam past the far edge and is gone.
		string all = game.Run("wait 9", "where Fish");
		// Spawns at 3, 6, 9 and 12 s give four fish by 12.1 s, and with the first one gone three
		// remain.
		Assert.Equal(3, all.Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Length);
		// The allowed range is -22 to 5, which is 13.5 units either side of x -8.5.
		foreach (Match m in Regex.Matches(all, @": \((-?[\d.]+),"))
			Assert.InRange(float.Parse(m.Groups[1].Value), -8.5f - 13.5f, -8.5f + 13.5f);
	}

	[Fact]
	public void DeeperHooksMeetMoreKindsOfLargerFish()
	{
		Game game = new Game("LoadScene");
		game.Run("wait 0.1", "swipe 640 500 300", "wait 0.1", "touch 200 360 6");
		string names = string.Concat(Enumerable.Range(0, 10).Select(i => game.Run("wait 3", "where Fish")));
		// At least one weight must be 1.1 kg or more: either a leading digit from 2 to 9, or "1."
		// followed by a digit from 1 to 9.
		Assert.Matches(@"(^|\n)([2-9]|1\.[1-9])[\d.]* kg ", names);
	}

	[Fact]
	public void TheEdgeCollidersMoveTheWaterAhead()
	{
		Game game = new Game("LoadScene");
		string moved = game.Run("wait 0.1", "touch 200 360 4", "wait 2", "where WaterGroup1", "where WaterGroup0", "where Main Camera");
		Assert.Contains("WaterGroup1: (-28.00, 0.00, 0.00)", moved);
		Assert.Contains("WaterGroup0: (-14.00, 0.00, 0.00)", moved);
		Assert.InRange(X(moved.Split('\n')[2]), -22f, -16f);
	}

	[Fact]
	public void ADeepHookMovesEachRowOfDeepTilesDownOnceAndReelingMovesItBack()
	{
		Game game = new Game("LoadScene");
		game["PlayerScript.currentRodInt"] = 5;
		// Rod 5 lets the hook go below the default rod's 5 m limit.
		game.Run("wait 0.1", "swipe 640 500 300", "wait 0.1");
		// At 30 m row F has moved down once, from -12, and row E twice, from -10.
		string down = game.Run("touch 200 360 32", "where WaterBottomE", "where WaterBottomF");
		// Two tiles share each row name, so both must match. Each move is 12 units, so row E went
		// from -10 to -22 to -34, and row F from -12 to -24.
		Assert.Equal(2, Regex.Matches(down, @"WaterBottomE: \(-?\d+\.00, -34\.00,").Count);
		Assert.Equal(2, Regex.Matches(down, @"WaterBottomF: \(-?\d+\.00, -24\.00,").Count);
		string up = game.Run("touch 1000 360 4", "where WaterBottomE");
		// Reeling for 4 s lifts row E once, from -34 back to -22.
		Assert.Equal(2, Regex.Matches(up, @"WaterBottomE: \(-?\d+\.00, -22\.00,").Count);
	}

	[Fact]
	public void ReelingALandedFishStoresAndRecordsIt()
	{
		Game game = Caught();
		string look = game.Run("look");
		// In this verbatim pattern \\n matches the literal backslash and n that look prints for a
		// line break.
		Assert.Matches(@"KeepOrThrowText: \\nYou caught a [\d.]+ kg \w+!", look);
		Assert.Contains("StorageText: Fish Storage: 1/1", look);
		Assert.Contains("WarningText: You can't store more fish in your current boat.", look);
		Assert.DoesNotContain("Biggest Catch: 0 kg", look);
		Assert.DoesNotContain("Deepest Catch: 0 m", look);
		string name = Regex.Match(look, @"You caught a ([^!]+)!").Groups[1].Value;
		Assert.Contains(@"CurrentFighterText: Current Selection:\n" + name, look);
		Assert.Contains(name + ": (0.00, 40.00, ", game.Run("where " + name));
		Assert.Contains("Not null", game.Run("key U"));
		Assert.Matches(@"FishList: 1\. (Cod|Salmon|Ladyfish)|FishList: .*\\n\d\. (Cod|Salmon|Ladyfish)", game.Run("press MenuButton", "press FishesCaughtButton", "look"));
	}

	[Fact]
	public void ReelingWhileTheArrowIsOutsideTheLinesLetsTheFishGo()
	{
		Game game = Hooked();
		// The arrow leaves the window 3 s after the bite, for 0.4 s.
		game.Run("wait 3.06", "touch 1000 360 0.1");
		Assert.False(((dynamic)game.Component("Hook", "Hook")).fishOnHook);
		Assert.Contains("StorageText: Fish Storage: 0/1", game.Run("wait 0.1", "look"));
	}

	[Fact]
	public void DeepAndHeavyCatchesUnlockAchievementsOneAfterAnother()
	{
		Game game = new Game("LoadScene");
		game.Run("wait 0.1");
		// Depth 10.5 and weight 90 pass three thresholds at once; the messages then show one after
		// another, about 3 s each.
		game.Call("Playa", "PlayerScript", "CheckForAchievements", 10.5f, 90f);
		Assert.Contains(@"AchievementsText: Achievement Unlocked:\n'Going deep (5m)'", game.Run("look"));
		Assert.Contains(@"AchievementsText: Achievement Unlocked:\n'On deep water (10m)'", game.Run("wait 3.02", "look"));
		Assert.Contains(@"AchievementsText: Achievement Unlocked:\n'Size matters (80kg)'", game.Run("wait 3.02", "look"));
		Assert.DoesNotContain("AchievementsText", game.Run("wait 3.02", "look"));
		// A second call with the same values shows nothing, since all three achievements are
		// already unlocked.
		game.Call("Playa", "PlayerScript", "CheckForAchievements", 10.5f, 90f);
		Assert.DoesNotContain("AchievementsText", game.Run("wait 0.1", "look"));
	}

	[Fact]
	public void DebugKeysListTheSlotsAndSetTheWarning()
	{
		Game game = new Game("LoadScene");
		// A new game prints Null for each of its six slots.
		Assert.Equal(6, Regex.Matches(game.Run("wait 0.1", "key U"), "^Null$", RegexOptions.Multiline).Count);
		Assert.Contains("WarningText: fjewio", game.Run("key C", "look"));
	}
}
