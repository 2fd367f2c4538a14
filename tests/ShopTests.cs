/*
 * Rows to each of the three dock traders with a touch of set length and talks to them with upward
 * swipes. Dude sells rods, AsianGuy sells boats, and BlackGuy buys the selected fish. Each test
 * reads the trader's text and the money, rod and storage lines through look. Waits of 2.1 s and 3
 * s give the dialogue time to move on before the next swipe. Further tests check that an offer
 * cannot be taken after rowing away, and that the dock people change their idle animations.
 */
using Xunit;

public class ShopTests
{
	// Rows from ChillDude to the dock person that the touch length reaches, and lets the boat stop.
	static Game At(string seconds, int money = 0)
	{
		// Money is set before the scene loads, and the closing 2 s wait lets the boat come to rest
		// by the trader.
		Game game = new Game("LoadScene");
		game["PlayerScript.money"] = money;
		game.Run("wait 0.1", "touch 1000 360 " + seconds, "wait 2");
		return game;
	}

	/// <summary>
	/// Touch lengths in seconds: the longer the touch, the further the boat rows.
	/// </summary>
	const string Dude = "5.4", AsianGuy = "3.6", BlackGuy = "1.8";

	[Fact]
	public void DudeOffersTheNextRodAndSellsItForItsPrice()
	{
		Game game = At(Dude, 100);
		// The upward swipe "swipe 640 300 500" is the reply that every prompt asks for.
		Assert.Contains(@"DudeText: Wanna upgrade your rod?\n(Swipe up to reply)", game.Run("look"));
		string asked = game.Run("swipe 640 300 500", "look");
		Assert.Contains("PlayerText: Yes.", asked);
		Assert.DoesNotContain("DudeText", asked);
		// From the starting rod, the next offer is the Lucky Rod at $50, so $100 leaves $50.
		Assert.Contains(@"DudeText: I can offer you a Lucky Rod\n for $50, deal? (Swipe up to buy)", game.Run("wait 2", "look"));
		string bought = game.Run("swipe 640 300 500", "wait 0.1", "look");
		Assert.Contains("DudeText: There you go!", bought);
		Assert.Contains("MoneyText: Money: $50", bought);
		Assert.Contains("RodText: Current rod: Lucky Rod", bought);
		dynamic rod = game.Component("Rod", "SpriteRenderer");
		// Buying also swaps the rod sprite, here to rod1.
		Assert.Equal("rod1", (string)rod.sprite.name);
		Assert.Contains(@"DudeText: Anything else you want?\n(Swipe up to reply)", game.Run("wait 3", "look"));
		// The next offer costs more than is left.
		game.Run("swipe 640 300 500", "wait 2.1", "swipe 640 300 500", "wait 0.1");
		Assert.Contains("DudeText: You don't have enough money, dude!", game.Run("look"));
		// Touching at x 200 rows back the other way, and the trader's text clears.
		Assert.DoesNotContain("DudeText", game.Run("touch 200 360 2", "wait 1", "look"));
	}

	[Fact]
	public void DudeHasNothingBetterThanTheLastRod()
	{
		Game game = new Game("LoadScene");
		// Rod index 27 counts as the last rod, so Dude has nothing to offer.
		game["PlayerScript.currentRodInt"] = 27;
		game.Run("wait 0.1", "touch 1000 360 " + Dude, "wait 2", "swipe 640 300 500", "wait 2.1");
		Assert.Contains(@"DudeText: Wait a minute...\nYou already have the best rod!", game.Run("look"));
	}

	[Fact]
	public void AsianGuySellsABoatThatStoresMoreFish()
	{
		Game game = At(AsianGuy, 150);
		Assert.Contains(@"AsianGuyText: Wanna upgrade your boat?\n(Swipe up to reply)", game.Run("look"));
		Assert.Contains(@"AsianGuyText: I can offer you a Quality Boat\n for $100, deal?\n(Swipe up to buy)", game.Run("swipe 640 300 500", "wait 2.1", "look"));
		string bought = game.Run("swipe 640 300 500", "wait 0.1", "look");
		Assert.Contains("AsianGuyText: There you go!", bought);
		Assert.Contains("MoneyText: Money: $50", bought);
		// The Quality Boat raises storage from 1 slot to 2.
		Assert.Contains("StorageText: Fish Storage: 0/2", bought);
		Assert.Contains(@"AsianGuyText: Let me know if you need another upgrade.\n(Swipe up to reply)", game.Run("wait 3", "look"));
		game.Run("swipe 640 300 500", "wait 2.1", "swipe 640 300 500", "wait 0.1");
		Assert.Contains("AsianGuyText: You don't have enough money, dude!", game.Run("look"));
	}

	[Fact]
	public void BlackGuyBuysTheCurrentSelection()
	{
		Game game = FishingTests.Caught();
		game.Run("swipe 640 500 300", "wait 0.1", "touch 1000 360 " + BlackGuy, "wait 2");
		string name = System.Text.RegularExpressions.Regex.Match(game.Run("look"), @"Selection:\\n([^\\]+)\\n").Groups[1].Value;
		dynamic fish = game.Component(name, "Transform");
		// The price is five times the cube of ten times the fish's x scale, cut to an int; a scale
		// of 0.2 gives 2 * 2 * 2 * 5 = 40 dollars.
		float scale = fish.localScale.x * 10f;
		int price = (int)(scale * scale * scale * 5f);
		Assert.Contains("BlackGuyText: I'll buy your current selection for " + price + " dollars. Okay?", game.Run("swipe 640 300 500", "wait 2.1", "look"));
		string sold = game.Run("swipe 640 300 500", "wait 0.1", "look");
		Assert.Contains("MoneyText: Money: $" + price, sold);
		Assert.Contains("StorageText: Fish Storage: 0/1", sold);
		Assert.Contains(@"CurrentFighterText: Current Selection:\nNone", sold);
		// A sold fish is destroyed, so where prints nothing for it.
		Assert.Equal("", game.Run("where " + name));
	}

	[Fact]
	public void BlackGuyAsksForFishWhenThereIsNone()
	{
		Game game = At(BlackGuy);
		Assert.Contains("BlackGuyText: Bring me some fish and we can start talking.", game.Run("swipe 640 300 500", "wait 2.1", "look"));
	}

	[Fact]
	public void AnOfferThatComesAfterThePlayerRowedAwayCannotBeTaken()
	{
		foreach (string at in new[] { Dude, AsianGuy })
		{
			Game game = At(at, 150);
			// The reply swipe starts the talk, then the boat rows away before the offer comes; the
			// later buy swipe must leave all $150 unspent.
			game.Run("swipe 640 300 500", "touch 200 360 1.5", "wait 2", "swipe 640 300 500", "wait 0.1");
			Assert.Contains("MoneyText: Money: $150", game.Run("look"));
		}
		// With a fighter: ChillDude is left for BlackGuy, and BlackGuy for ChillDude.
		Game caught = FishingTests.Caught();
		caught.Run("swipe 640 500 300", "wait 0.1", "swipe 640 300 500", "touch 1000 360 " + BlackGuy, "wait 2", "swipe 640 300 500",
			"touch 200 360 1.5", "wait 2", "swipe 640 300 500", "wait 1.1");
		string look = caught.Run("look");
		// Still in MainScene with the fish in storage, so neither late swipe sold it.
		Assert.Contains("scene: MainScene", look);
		Assert.Contains("StorageText: Fish Storage: 1/1", look);
	}

	[Fact]
	public void DockPeopleSwapTheirIdleAnimations()
	{
		Game game = new Game("LoadScene");
		game.Run("wait 0.02");
		dynamic dude = game.Component("Dude", "Animator"), chill = game.Component("ChillDude", "Animator");
		Assert.Equal(0, (int)dude.GetInteger("SwapAnimation"));
		// SwapAnimation starts at 0 and is set to a value from 1 to 3 within 0.4 s, with Dude and
		// ChillDude holding the same value.
		game.Run("wait 0.4");
		Assert.InRange((int)dude.GetInteger("SwapAnimation"), 1, 3);
		Assert.Equal((int)dude.GetInteger("SwapAnimation"), (int)chill.GetInteger("SwapAnimation"));
		Assert.InRange((int)((dynamic)game.Component("AsianGuy", "Animator")).GetInteger("SwapAnimation"), 1, 3);
		Assert.InRange((int)((dynamic)game.Component("BlackGuy", "Animator")).GetInteger("SwapAnimation"), 1, 3);
	}
}
