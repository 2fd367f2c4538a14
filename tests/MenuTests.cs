/*
 * Drives the in-game menu through a Game object that takes text commands (press, wait, touch,
 * swipe, look, where), returns what the scene shows, and reads or sets fields through its indexer.
 * Most tests start from InMainScene, and the fish tests start from FishingTests.Caught so a fish
 * is already on hand. The tests cover pausing, sound, the achievement and fish lists, switching
 * the fighter, saving and continuing, and leaving for the start screen. All Run calls in one test
 * act on the same game, so each step sees the state the earlier ones left.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Boots from LoadScene and waits 0.1 s, which is more than the 0.02 s
	/// LoadSceneLoadsMainSceneAtOnce needs to reach MainScene.
	/// </summary>
	static Game InMainScene()
	{
		Game game = new Game("LoadScene");
		game.Run("wait 0.1");
		return game;
	}

	[Fact]
	public void TheMenuPausesTimeAndTheBoatUntilResumed()
	{
		Game game = InMainScene();
		// The short wait after the press lets the menu take effect before the time scale is read.
		game.Run("press MenuButton", "wait 0.02");
		Assert.Equal(0f, (float)game["Time.timeScale"]);
		string before = game.Run("where Playa");
		// While paused, a touch must not move the boat, so the position reported by where stays
		// the same.
		Assert.Equal(before, game.Run("touch 1000 360 1", "where Playa"));
		game.Run("press ResumeButton");
		Assert.Equal(1f, (float)game["Time.timeScale"]);
		// The menu still holds off the fishing swipe for 0.1 s; rowing works at once.
		Assert.DoesNotContain("DebthText", game.Run("swipe 200 500 300", "wait 0.1", "look"));
		Assert.NotEqual(before, game.Run("where Playa"));
		Assert.Contains("DebthText", game.Run("swipe 200 500 300", "wait 0.1", "look"));
	}

	[Fact]
	public void SoundButtonTogglesTheListener()
	{
		Game game = InMainScene();
		Assert.Contains("SoundButtonText: No Sound", game.Run("press SoundButton", "look"));
		Assert.True((bool)game["AudioListener.pause"]);
		Assert.Equal(0f, (float)game["AudioListener.volume"]);
		Assert.Contains("SoundButtonText: Sound", game.Run("press SoundButton", "look"));
		Assert.False((bool)game["AudioListener.pause"]);
		Assert.Equal(1f, (float)game["AudioListener.volume"]);
	}

	[Fact]
	public void TheListsShowWhatIsUnlockedAndReturnClearsThem()
	{
		Game game = InMainScene();
		// Calling CheckForAchievements with 5.5 and 0 unlocks only the first entry, as the
		// StartsWith check below shows.
		game.Call("Playa", "PlayerScript", "CheckForAchievements", 5.5f, 0f);
		string lists = game.Run("press MenuButton", "wait 0.02", "press AchievementsButton", "look");
		Assert.DoesNotContain("ResumeButton", lists);
		string first = Regex.Match(lists, "AchievementsList: (.*)").Groups[1].Value;
		Assert.StartsWith(@"1. Going deep (5m)\n2. <color=red>???</color>\n", first);
		// Each list is one line of text with literal \n markers: 23 markers in the first column,
		// and 23 entries still hidden in red in the second.
		Assert.Equal(23, Regex.Matches(first, @"\\n").Count);
		Assert.Equal(23, Regex.Matches(Regex.Match(lists, "AchievementsList2: (.*)").Groups[1].Value, "<color=red>").Count);
		string back = game.Run("press ReturnButton", "look");
		Assert.Contains("ResumeButton", back);
		// Returning must also empty the list text, not only bring the menu buttons back.
		Assert.Empty(((string)((dynamic)game.Component("AchievementsList", "Text")).text));
		string fish = game.Run("press FishesCaughtButton", "look");
		Assert.Equal(21, Regex.Matches(Regex.Match(fish, "FishList: (.*)").Groups[1].Value, "<color=red>").Count);
		Assert.Contains("ResumeButton", game.Run("press ReturnButton", "look"));
	}

	[Fact]
	public void ChangeFighterButtonCyclesThroughTheCaughtFish()
	{
		Game game = FishingTests.Caught();
		// Boat index 1 gives room for a second fish, as the 2/2 storage line below shows.
		game["PlayerScript.currentBoatInt"] = 1;
		// The selection label uses literal \n markers, so the regex captures the fish name up to
		// the next backslash.
		string first = Regex.Match(game.Run("look"), @"Selection:\\n([^\\]+)").Groups[1].Value;
		FishingTests.Bite(game).Run("touch 1000 360 2.3", "wait 0.1");
		Assert.Contains("StorageText: Fish Storage: 2/2", game.Run("look"));
		string second = ((string)((dynamic)game["PlayerScript.caughtFishes"])[1].name);
		// Each press moves to the next caught fish, and the second press wraps back to the first.
		Assert.Contains(@"Selection:\n" + second, game.Run("press ChangeFighterButton", "wait 0.02", "look"));
		Assert.Contains(@"Selection:\n" + first, game.Run("press ChangeFighterButton", "wait 0.02", "look"));
	}

	[Fact]
	public void SaveButtonWritesTheSavedFieldsAndContinueBringsThemBack()
	{
		Game game = InMainScene();
		// Every field set here should come back after the save is written and the game is
		// continued.
		game["PlayerScript.money"] = 321;
		game["PlayerScript.currentRodInt"] = 2;
		game["PlayerScript.currentBoatInt"] = 3;
		game["PlayerScript.deepestCatch"] = 4.5f;
		game["PlayerScript.biggestCatch"] = 12f;
		game["ChillDude.opponentKg"] = 7.5f;
		game["ChillDude.timeForAd"] = 3;
		game["UIScript.rodChosen"] = true;
		string saved = game.Run("press MenuButton", "wait 0.02", "press SaveButton", "look");
		Assert.Contains("GameSavedText: Game Saved!", saved);
		// The save is JSON text in playerInfo.dat under the game's DataPath.
		string json = File.ReadAllText(Path.Combine(game.DataPath, "playerInfo.dat"));
		Assert.Contains("\"money\":321", json);
		Assert.Contains("\"opponentKg\":7.5", json);
		// Opening another panel hides the saved notice.
		Assert.DoesNotContain("GameSavedText", game.Run("press AchievementsButton", "look"));

		// The new game starts on StartScene with the same DataPath, so Continue reads the file
		// just written.
		Game next = new Game("StartScene", 2, game.DataPath);
		// The first look sees the please-wait text before loading ends, and the second sees
		// MainScene with the loaded values.
		string loaded = next.Run("press ContinueButton", "look", "wait 0.1", "look");
		Assert.Contains("PleaseWaitText: Please Wait...", loaded);
		Assert.Contains("MoneyText: Money: $321", loaded);
		Assert.Contains("RodText: Current rod: Classic Rod", loaded);
		// With boat index 3, storage shows 4 slots and no fish.
		Assert.Contains("StorageText: Fish Storage: 0/4", loaded);
		Assert.Contains("DeepestCatchText: Deepest Catch: 4.5 m", loaded);
		Assert.Contains("BiggestCatchText: Biggest Catch: 12 kg", loaded);
		Assert.Equal(7.5f, (float)next["ChillDude.opponentKg"]);
		Assert.Equal(3, (int)next["ChillDude.timeForAd"]);
		Assert.True((bool)next["UIScript.rodChosen"]);
	}

	[Fact]
	public void ContinueWithoutASaveStaysOnTheStartScreen()
	{
		Game game = new Game();
		string look = game.Run("press ContinueButton", "wait 0.1", "look");
		Assert.Contains("PleaseWaitText: You don't have a saved game.", look);
		Assert.Contains("scene: StartScene", look);
	}

	[Fact]
	public void MainMenuButtonReturnsAtNormalTimeSavesAndDropsTheCaughtFish()
	{
		Game game = FishingTests.Caught();
		game["PlayerScript.money"] = 55;
		string name = Regex.Match(game.Run("look"), @"Selection:\\n([^\\]+)").Groups[1].Value;
		// The fish and FishParent are gone after leaving, so both where commands print nothing and
		// only the scene and buttons remain.
		string start = game.Run("press MenuButton", "wait 0.02", "press MainMenuButton", "wait 0.1", "look", "where FishParent", "where " + name);
		Assert.Equal(1f, (float)game["Time.timeScale"]);
		// The ad line is removed before comparing, because an ad may be shown on the way back.
		Assert.Equal("scene: StartScene\nbuttons: StartButton, ContinueButton\n", start.Replace("[ad] a video ad was shown\n", ""));
		// The scene's own DataPersistence steps aside for the kept one, and saves as it goes.
		Assert.Contains("\"money\":55", File.ReadAllText(Path.Combine(game.DataPath, "playerInfo.dat")));
	}
}
