/*
 * Checks the rewarded-ad flow through the Game harness. Each test starts from FifthWin, drives the
 * game with text commands such as press, touch and wait, and then checks the printed look output
 * and static fields of the scripts. Button assertions go through Buttons, so they depend on the
 * single "buttons: " line that look prints.
 */
using System.Text.RegularExpressions;
using Xunit;

public class AdTests
{
	// MainScene with the fifth win since the last ad about to be reported at ChillDude.
	static Game FifthWin()
	{
		Game game = new Game("LoadScene");
		game["ChillDude.timeForAd"] = 4;
		game["Trigger.normalWinLose"] = 1;
		game.Run("wait 0.1");
		return game;
	}

	/// <summary>
	/// Takes the rest of the line after "buttons: " and stops at the newline, because . does not
	/// match it; with no such line the failed match gives an empty string, so Contains checks fail
	/// and DoesNotContain checks pass.
	/// </summary>
	static string Buttons(string look) => Regex.Match(look, "buttons: (.*)").Groups[1].Value;

	[Fact]
	public void AfterFiveWinsTheAdButtonStandsInWhileTheBoatIsAtChillDude()
	{
		Game game = FifthWin();
		string at = game.Run("look");
		Assert.Contains("Well done!", at);
		Assert.Contains("AdButton", Buttons(at));
		Assert.DoesNotContain("ChangeFighterButton", Buttons(at));
		// Holding a touch on the right half rows the boat away, and 2 s later the ad offer has
		// given way to the fight button.
		string away = game.Run("touch 1000 360 1.8", "wait 2", "look");
		Assert.DoesNotContain("AdButton", Buttons(away));
		Assert.Contains("ChangeFighterButton", Buttons(away));
	}

	[Fact]
	public void TheAdPausesTimeThenOffersTheBonusesAndTheRodBonusGivesTheNextRod()
	{
		Game game = FifthWin();
		string shown = game.Run("press AdButton");
		Assert.Equal("[ad] a video ad was shown\nAd finished. Rewarding player.\n", shown);
		Assert.Equal(0f, (float)game["Time.timeScale"]);
		string look = game.Run("wait 0.04", "look");
		Assert.Equal(1f, (float)game["Time.timeScale"]);
		Assert.Equal("SoundButton, MenuButton, RodButton, BoatButton, MoneyButton, ResumeButton, MainMenuButton, AchievementsButton, FishesCaughtButton, SaveButton", Buttons(look));
		Assert.DoesNotContain("ChillDudeText", look);
		Assert.Equal(0, (int)game["ChillDude.timeForAd"]);

		string rod = game.Run("press RodButton", "wait 0.02", "look");
		Assert.Contains(@"ChillDudeText: Enjoy your new rod, pal.\nWanna fight again? (Swipe up to reply)", rod);
		Assert.Contains("RodText: Current rod: Lucky Rod", rod);
		Assert.Equal("rod1", (string)((dynamic)game.Component("Rod", "SpriteRenderer")).sprite.name);
		Assert.Contains("ChangeFighterButton", Buttons(rod));
		Assert.DoesNotContain("MoneyButton", Buttons(rod));

	}

	[Fact]
	public void ChoicesMadeBeforeAndTheBestBoatAreLeftOutAndMoneyPaysTheLastFightAgain()
	{
		Game game = FifthWin();
		game["UIScript.rodChosen"] = true;
		game["PlayerScript.currentBoatInt"] = 5;
		int earned = (int)game["ChillDude.earnedMoney"];
		string look = game.Run("press AdButton", "wait 0.04", "look");
		// Picks the button just before ResumeButton, which is the last bonus in the list; it must
		// be MoneyButton once the rod and boat bonuses are both left out.
		Assert.Equal("MoneyButton", Regex.Match(Buttons(look), @"\w+Button(?=, ResumeButton)").Value);
		Assert.DoesNotContain("RodButton", Buttons(look));
		Assert.DoesNotContain("BoatButton", Buttons(look));
		Assert.True((bool)game["UIScript.boatChosen"]);
		Assert.Contains("BoatButton cannot be pressed", game.Run("press BoatButton"));
		string money = game.Run("press MoneyButton", "wait 0.02", "look");
		Assert.Contains("MoneyText: Money: $" + 2 * earned, money);
		Assert.Contains("ChillDudeText: Here, have some extra cash, pal.", money);
	}
}
